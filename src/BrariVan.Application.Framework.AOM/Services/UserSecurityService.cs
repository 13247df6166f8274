using System.Collections.Generic;

using BrariVan.Core.Credential;
using BrariVan.Core.Security;

namespace BrariVan.Application.Framework.AOM
{
  /// <summary>
  /// Exposes user security services (ref/ General.SerivceExposer.UserSecurityService)
  /// </summary>
  public class UserSecurityService
  {
    #region Singleton

    /// <summary>
    /// Singleton instance holder
    /// </summary>
    private static UserSecurityService _instance;

    /// <summary>
    /// Returns the service instance
    /// </summary>
    /// <returns></returns>
    public static UserSecurityService GetInstance()
    {
      // The first call creates the instance and every later call returns that same one. Every
      // method below creates and disposes its own Security object.
      if (_instance == null)
      {
        _instance = new UserSecurityService();
      }
      return _instance;
    }

    #endregion

    #region Authorization Methods

    /// <summary>
    /// Evaluates if the current user has the ability to execute the specified securable operation
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="operation"></param>
    /// <param name="desiredPermission"></param>
    /// <returns></returns>
    public bool IsAuthorized(SecurityCredentials credentials, SecurableOperation operation, SecurableOperationPermission desiredPermission)
    {
      // A new Security object is taken from SecurityFactory for each check and disposed once the
      // answer is returned. Nothing is cached between calls, so permission changes show up on the
      // next call.
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.IsAuthorized(credentials, operation, desiredPermission);
      }
    }

    /// <summary>
    /// Evaluates if the current user has the ability to access based on the security scope
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="data"></param>
    /// <param name="desiredPermission"></param>
    /// <returns></returns>
    public bool IsAuthorized(SecurityCredentials credentials, SecurableData data, SecurableDataPermission desiredPermission)
    {
      // This is the data-scope overload. It picks SecurableData and SecurableDataPermission over
      // the operation types by parameter type alone.
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.IsAuthorized(credentials, data, desiredPermission);
      }
    }

    /// <summary>
    /// Evaluates if the current user has the ability to execute the specified securable operation
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="operation"></param>
    /// <param name="desiredPermission"></param>
    public void Authorize(SecurityCredentials credentials, SecurableOperation operation, SecurableOperationPermission desiredPermission)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        // This returns nothing. A refusal can only reach the caller through Security.Authorize
        // itself.
        security.Authorize(credentials, operation, desiredPermission);
      }
    }

    /// <summary>
    /// Evaluates if the current user has the ability to access based on the security scope
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="data"></param>
    /// <param name="desiredPermission"></param>
    public void Authorize(SecurityCredentials credentials, SecurableData data, SecurableDataPermission desiredPermission)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        security.Authorize(credentials, data, desiredPermission);
      }
    }

    /// <summary>
    /// Gets the permissions bit mask for a securable operation.
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="operation"></param>
    /// <returns></returns>
    public SecurableOperationPermission GetPermissions(SecurityCredentials credentials, SecurableOperation operation)
    {
      // The result is a permission bit mask, not a bool. Test the flag you need, for example
      // Execute, rather than comparing the whole value.
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.GetPermissions(credentials, operation);
      }
    }

    /// <summary>
    /// Gets the permissions bit mask for the securable data instance.
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public SecurableDataPermission GetPermissions(SecurityCredentials credentials, SecurableData data)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.GetPermissions(credentials, data);
      }
    }

    /// <summary>
    /// Gets the assigned securable operation with the assigned securable operation
    /// permissions for the specified credentials.
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="operations"></param>
    /// <returns></returns>
    public SecurableOperationPermissionDictionary GetPermissions(SecurityCredentials credentials, IEnumerable<SecurableOperation> operations)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        // One call covers every operation in the sequence, which avoids creating a Security object
        // per operation.
        return security.GetPermissions(credentials, operations);
      }
    }

    /// <summary>
    /// Gets the securable data and the assigned securable data permissions for the specified credentials.
    /// </summary>
    /// <param name="credentials"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public SecurableDataPermissionDictionary GetPermissions(SecurityCredentials credentials, IEnumerable<SecurableData> data)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.GetPermissions(credentials, data);
      }
    }

    /// <summary>
    /// Registers a collection of securable operations in the repository
    /// </summary>
    /// <param name="operations"></param>
    public void RegisterSecurableOperations(IEnumerable<SecurableOperation> operations)
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        // This registers operations only and grants no permissions to anyone.
        security.RegisterSecurableOperations(operations);
      }
    }

    /// <summary>
    /// Evaluates if the current user is a system administrator
    /// </summary>
    /// <returns>True if the user has the administrator role</returns>
    public bool IsAdministrator()
    {
      using (Security security = SecurityFactory.GetInstance())
      {
        // This always checks the ambient TDE.Credentials and takes no credentials argument.
        return security.IsAdministrator(TDE.Credentials);
      }
    }

    #endregion

    #region Convenient Methods

    /// <summary>
    /// Evaluates if the current user is authorized for execution of the securable operation passed in.
    /// </summary>
    /// <param name="securableOperation"></param>
    /// <returns></returns>
    public bool IsAuthorizedForExecution(SecurableOperation securableOperation)
    {
      // This always asks for Execute and always uses the ambient TDE.Credentials.
      return IsAuthorized(TDE.Credentials, securableOperation, SecurableOperationPermission.Execute);
    }

    /// <summary>
    /// Authorizes for execution the securable operation passed in.
    /// </summary>
    /// <param name="securableOperation"></param>
    /// <remarks>
    /// This will throw a securable exception if the credentials are not authorized
    /// </remarks>
    public void AuthorizeForExecution(SecurableOperation securableOperation)
    {
      // This is the throwing form of IsAuthorizedForExecution.
      Authorize(TDE.Credentials, securableOperation, SecurableOperationPermission.Execute);
    }

    /// <summary>
    /// Authorizes the user for modifying the specified department and location.
    /// </summary>
    /// <param name="departmentName"></param>
    /// <param name="locationName"></param>
    /// <returns></returns>
    public bool IsAuthorizedForDataModification(string departmentName, string locationName)
    {
      // Department scope authorization
      bool result = false;
      // This goes through TDE.Security and does not create a Security object from SecurityFactory,
      // so nothing is disposed here. Both scopes must grant Modify. With &&, the location check
      // runs only if the department check passed, so department granted and location denied gives
      // false.
      result = TDE.Security.IsAuthorized(TDE.Credentials,
        new SecurableData(SecureDataField.Department, departmentName), SecurableDataPermission.Modify);

      // Location scope authorization
      result = result && TDE.Security.IsAuthorized(TDE.Credentials,
        new SecurableData(SecureDataField.Location, locationName), SecurableDataPermission.Modify);

      // This is true only when both department and location allow Modify.
      return result;
    }

    /// <summary>
    /// Authorizes the user for modifying the specified department and location.
    /// </summary>
    /// <param name="departmentName"></param>
    /// <param name="locationName"></param>
    public void AuthorizeForDataModification(string departmentName, string locationName)
    {
      // Department scope authorization
      Authorize(TDE.Credentials,
        new SecurableData(SecureDataField.Department, departmentName), SecurableDataPermission.Modify);

      // Location scope authorization
      Authorize(TDE.Credentials,
        new SecurableData(SecureDataField.Location, locationName), SecurableDataPermission.Modify);
    }

    /// <summary>
    /// Authorizes the user for deleting the specified department and location.
    /// </summary>
    /// <param name="departmentName"></param>
    /// <param name="locationName"></param>
    /// <returns></returns>
    public bool IsAuthorizedForDataDeletion(string departmentName, string locationName)
    {
      // Department scope authorization
      bool result = false;
      // This follows the same rule as the modification check, but with Delete. Department is
      // checked first, and location only if department passed.
      result = TDE.Security.IsAuthorized(TDE.Credentials,
        new SecurableData(SecureDataField.Department, departmentName), SecurableDataPermission.Delete);

      // Location scope authorization
      result = result && TDE.Security.IsAuthorized(TDE.Credentials,
        new SecurableData(SecureDataField.Location, locationName), SecurableDataPermission.Delete);

      // This is true only when both department and location allow Delete.
      return result;
    }

    /// <summary>
    /// Authorizes the user for deleting the specified department and location.
    /// </summary>
    /// <param name="departmentName"></param>
    /// <param name="locationName"></param>
    public void AuthorizeForDataDeletion(string departmentName, string locationName)
    {
      // Department scope authorization
      Authorize(TDE.Credentials,
        new SecurableData(SecureDataField.Department, departmentName), SecurableDataPermission.Delete);

      // Location scope authorization
      Authorize(TDE.Credentials,
        new SecurableData(SecureDataField.Location, locationName), SecurableDataPermission.Delete);
    }

    /// <summary>
    /// Retrieves the roles for the user that has been assigned.
    /// </summary>
    /// <returns></returns>
    public SecurityRoleDictionary GetUserRoles()
    {
      // This always uses the ambient TDE.Credentials. The returned dictionary outlives the
      // Security object, which is disposed here.
      using (Security security = SecurityFactory.GetInstance())
      {
        return security.GetRolesForCredentials(TDE.Credentials);
      }
    }

    #endregion
  }
}
