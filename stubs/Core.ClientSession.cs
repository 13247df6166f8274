// Stands in for BrariVan.Core.ClientSession: the client session contract of the sign-in service.
using System;
using BrariVan.Core.Credential;

namespace BrariVan.Core.ClientSession
{
    /// <summary>
    /// Kind of session.
    /// </summary>
    public enum SessionType
    {
        /// <summary>A client application's session.</summary>
        Client
    }

    /// <summary>
    /// Identifier of a client session.
    /// </summary>
    public sealed class ClientSessionIdentifier
    {
        private readonly Guid _value = Guid.NewGuid();

        /// <summary>The identifier's text.</summary>
        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>
    /// A signed-in client session.
    /// </summary>
    public interface IClientSession
    {
        /// <summary>Application name.</summary>
        string Application { get; }
        /// <summary>Credentials.</summary>
        SecurityCredentials ClientCredentials { get; }
        /// <summary>Principal name.</summary>
        string PrincipalName { get; }
        /// <summary>Full name.</summary>
        string ClientFullName { get; }
        /// <summary>Login name.</summary>
        string ClientLoginName { get; }
        /// <summary>Password.</summary>
        string ClientPassword { get; }
        /// <summary>E-mail address.</summary>
        string ClientEmailAddress { get; }
        /// <summary>Client identifier.</summary>
        int ClientIdentifier { get; }
        /// <summary>Session type.</summary>
        SessionType SessionType { get; }
        /// <summary>Creation time.</summary>
        DateTime CreationTime { get; }
        /// <summary>Gets an attribute.</summary>
        object GetAttribute(string attributeName);
        /// <summary>Attribute names.</summary>
        string[] GetAttributesNames();
        /// <summary>Host name.</summary>
        string Hostname { get; }
        /// <summary>Session identifier.</summary>
        ClientSessionIdentifier Identifier { get; }
        /// <summary>User culture.</summary>
        string UserCultureName { get; }
        /// <summary>Default culture.</summary>
        string DefaultCultureName { get; }
        /// <summary>Whether the session is open.</summary>
        bool IsValid();
        /// <summary>Updates the last access time.</summary>
        void KeepAlive();
        /// <summary>Last access time.</summary>
        DateTime LastAccessTime { get; }
        /// <summary>Maximum inactive interval, in seconds.</summary>
        int MaximumInactiveInterval { get; }
        /// <summary>Removes an attribute.</summary>
        void RemoveAttribute(string attributeName);
        /// <summary>Sets an attribute.</summary>
        void SetAttribute(string attributeName, object attributeValue);
        /// <summary>Throws when the session is not open.</summary>
        void Validate();
        /// <summary>Ends the session.</summary>
        void Close();
    }
}
