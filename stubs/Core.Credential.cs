// Stands in for BrariVan.Core.Credential: the signed-in user's credentials handed out by the sign-in stand-in.
namespace BrariVan.Core.Credential
{
    /// <summary>
    /// Credentials of a client session.
    /// </summary>
    public class SecurityCredentials
    {
        /// <summary>Constructor.</summary>
        public SecurityCredentials(string loginName)
        {
            LoginName = loginName;
        }

        /// <summary>The login name of the user.</summary>
        public string LoginName { get; private set; }
    }
}
