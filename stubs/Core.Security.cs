// Stands in for BrariVan.Core.Security: authorization evaluated from the grants file named by the
// BrariVan.SecurityFile setting (users, roles, operation and data-scope grants, administrator role).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using BrariVan.Core.Credential;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Security
{
    /// <summary>Operation permission bits; Enabled is the full grant.</summary>
    [Flags]
    public enum SecurableOperationPermission
    {
        /// <summary>No permission.</summary>
        None = 0,
        /// <summary>May execute.</summary>
        Execute = 1,
        /// <summary>The full grant.</summary>
        Enabled = Execute
    }

    /// <summary>Data-scope permission bits.</summary>
    [Flags]
    public enum SecurableDataPermission
    {
        /// <summary>No permission.</summary>
        None = 0,
        /// <summary>May modify.</summary>
        Modify = 1,
        /// <summary>May delete.</summary>
        Delete = 2
    }

    /// <summary>Which data-scope field a <see cref="SecurableData"/> refers to.</summary>
    public enum SecureDataField
    {
        /// <summary>Department.</summary>
        Department,
        /// <summary>Location.</summary>
        Location
    }

    /// <summary>A named operation subject to permission checks.</summary>
    public class SecurableOperation
    {
        /// <summary>Constructor.</summary>
        public SecurableOperation(string name)
        {
            Name = name;
        }

        /// <summary>Operation name.</summary>
        public string Name { get; private set; }
    }

    /// <summary>A data-scope value subject to permission checks.</summary>
    public class SecurableData
    {
        /// <summary>Constructor.</summary>
        public SecurableData(SecureDataField field, string value)
        {
            Field = field;
            Value = value;
        }

        /// <summary>The field.</summary>
        public SecureDataField Field { get; private set; }

        /// <summary>The value.</summary>
        public string Value { get; private set; }

        /// <summary>Field=Value</summary>
        public override string ToString()
        {
            return Field + "=" + Value;
        }
    }

    /// <summary>Securable operations keyed by name.</summary>
    public class SecurableOperationCollection : KeyedCollection<string, SecurableOperation>
    {
        /// <summary>The key of an operation.</summary>
        protected override string GetKeyForItem(SecurableOperation item)
        {
            return item.Name;
        }
    }

    /// <summary>Permissions keyed by operation name.</summary>
    public class SecurableOperationPermissionDictionary : Dictionary<string, SecurableOperationPermission>
    {
    }

    /// <summary>Permissions keyed by data scope.</summary>
    public class SecurableDataPermissionDictionary : Dictionary<SecurableData, SecurableDataPermission>
    {
    }

    /// <summary>A security role.</summary>
    public class SecurityRole
    {
        internal SecurityRole(string name, bool isAdministrator)
        {
            Name = name;
            IsAdministrator = isAdministrator;
        }

        /// <summary>Role name.</summary>
        public string Name { get; private set; }

        /// <summary>Whether the role is an administrator role.</summary>
        public bool IsAdministrator { get; private set; }
    }

    /// <summary>Roles keyed by name.</summary>
    public class SecurityRoleDictionary : Dictionary<string, SecurityRole>
    {
    }

    /// <summary>Security error codes.</summary>
    public sealed class SecurityErrorCode : ErrorCode
    {
        private SecurityErrorCode(string code) : base(code)
        {
        }

        /// <summary>Not authorized.</summary>
        [DefaultErrorMessage("Not authorized: {0}")]
        public static readonly SecurityErrorCode NotAuthorized = new SecurityErrorCode("Security.001");
    }

    /// <summary>Builds the security client.</summary>
    public static class SecurityFactory
    {
        /// <summary>A security client over the grants file.</summary>
        public static Security GetInstance()
        {
            return new Security(Settings.GetFile("BrariVan.SecurityFile"));
        }
    }

    /// <summary>
    /// Security client: permissions from the grants file.
    /// </summary>
    public class Security : IDisposable
    {
        private readonly string _path;
        private readonly XDocument _document;

        internal Security(string path)
        {
            _path = path;
            _document = XDocument.Load(path);
        }

        #region Authorization

        /// <summary>Whether every desired bit is granted.</summary>
        public bool IsAuthorized(SecurityCredentials credentials, SecurableOperation operation, SecurableOperationPermission desiredPermission)
        {
            return (GetPermissions(credentials, operation) & desiredPermission) == desiredPermission;
        }

        /// <summary>Whether every desired bit is granted.</summary>
        public bool IsAuthorized(SecurityCredentials credentials, SecurableData data, SecurableDataPermission desiredPermission)
        {
            return (GetPermissions(credentials, data) & desiredPermission) == desiredPermission;
        }

        /// <summary>Throws when not authorized.</summary>
        public void Authorize(SecurityCredentials credentials, SecurableOperation operation, SecurableOperationPermission desiredPermission)
        {
            if (!IsAuthorized(credentials, operation, desiredPermission))
            {
                throw new BaseException(SecurityErrorCode.NotAuthorized, operation.Name);
            }
        }

        /// <summary>Throws when not authorized.</summary>
        public void Authorize(SecurityCredentials credentials, SecurableData data, SecurableDataPermission desiredPermission)
        {
            if (!IsAuthorized(credentials, data, desiredPermission))
            {
                throw new BaseException(SecurityErrorCode.NotAuthorized, data);
            }
        }

        /// <summary>The OR of the grants of the user's roles.</summary>
        public SecurableOperationPermission GetPermissions(SecurityCredentials credentials, SecurableOperation operation)
        {
            SecurableOperationPermission permission = SecurableOperationPermission.None;
            foreach (XElement role in GetRoleElements(credentials))
            {
                if (IsAdministratorRole(role))
                {
                    permission |= SecurableOperationPermission.Enabled;
                }
                foreach (XElement grant in role.Elements("operation").Where(g => (string)g.Attribute("name") == operation.Name))
                {
                    permission |= (SecurableOperationPermission)Enum.Parse(typeof(SecurableOperationPermission), (string)grant.Attribute("permissions"));
                }
            }
            return permission;
        }

        /// <summary>The OR of the grants of the user's roles.</summary>
        public SecurableDataPermission GetPermissions(SecurityCredentials credentials, SecurableData data)
        {
            SecurableDataPermission permission = SecurableDataPermission.None;
            foreach (XElement role in GetRoleElements(credentials))
            {
                if (IsAdministratorRole(role))
                {
                    permission |= SecurableDataPermission.Modify | SecurableDataPermission.Delete;
                }
                foreach (XElement grant in role.Elements("data").Where(g => (string)g.Attribute("field") == data.Field.ToString() && (string)g.Attribute("value") == data.Value))
                {
                    permission |= (SecurableDataPermission)Enum.Parse(typeof(SecurableDataPermission), (string)grant.Attribute("permissions"));
                }
            }
            return permission;
        }

        /// <summary>Permissions keyed by operation name.</summary>
        public SecurableOperationPermissionDictionary GetPermissions(SecurityCredentials credentials, IEnumerable<SecurableOperation> operations)
        {
            SecurableOperationPermissionDictionary permissions = new SecurableOperationPermissionDictionary();
            foreach (SecurableOperation operation in operations)
            {
                permissions[operation.Name] = GetPermissions(credentials, operation);
            }
            return permissions;
        }

        /// <summary>Permissions keyed by data scope.</summary>
        public SecurableDataPermissionDictionary GetPermissions(SecurityCredentials credentials, IEnumerable<SecurableData> data)
        {
            SecurableDataPermissionDictionary permissions = new SecurableDataPermissionDictionary();
            foreach (SecurableData item in data)
            {
                permissions[item] = GetPermissions(credentials, item);
            }
            return permissions;
        }

        #endregion

        #region Registration and Roles

        /// <summary>Lists the operations not yet registered and saves the file.</summary>
        public void RegisterSecurableOperations(IEnumerable<SecurableOperation> operations)
        {
            foreach (SecurableOperation operation in operations)
            {
                if (!_document.Root.Elements("securableOperation").Any(e => (string)e.Attribute("name") == operation.Name))
                {
                    _document.Root.Add(new XElement("securableOperation", new XAttribute("name", operation.Name)));
                }
            }
            _document.Save(_path);
        }

        /// <summary>Whether one of the user's roles is an administrator role.</summary>
        public bool IsAdministrator(SecurityCredentials credentials)
        {
            return GetRoleElements(credentials).Any(IsAdministratorRole);
        }

        /// <summary>The user's roles keyed by name.</summary>
        public SecurityRoleDictionary GetRolesForCredentials(SecurityCredentials credentials)
        {
            SecurityRoleDictionary roles = new SecurityRoleDictionary();
            foreach (XElement role in GetRoleElements(credentials))
            {
                SecurityRole securityRole = new SecurityRole((string)role.Attribute("name"), IsAdministratorRole(role));
                roles[securityRole.Name] = securityRole;
            }
            return roles;
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }

        #endregion

        #region Private Methods

        private IEnumerable<XElement> GetRoleElements(SecurityCredentials credentials)
        {
            XElement user = credentials == null ? null :
                _document.Root.Elements("user").FirstOrDefault(u => string.Equals((string)u.Attribute("login"), credentials.LoginName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                return Enumerable.Empty<XElement>();
            }
            string[] roleNames = ((string)user.Attribute("roles") ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return _document.Root.Elements("role").Where(r => roleNames.Contains((string)r.Attribute("name")));
        }

        private static bool IsAdministratorRole(XElement role)
        {
            return (bool?)role.Attribute("administrator") == true;
        }

        #endregion
    }
}
