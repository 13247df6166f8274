// Stands in for BrariVan.Core.SessionManagement, the sign-in service: a plain stand-in that keeps one
// session per login in this process and checks no password.
using System;
using System.Collections.Generic;
using System.Globalization;
using BrariVan.Core.ClientSession;
using BrariVan.Core.Credential;

namespace BrariVan.Core.SessionManagement
{
    /// <summary>
    /// Login data handed to the sign-in service.
    /// </summary>
    public class LoginInfo
    {
        /// <summary>Constructor.</summary>
        public LoginInfo(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }

        /// <summary>Login name.</summary>
        public string LoginName { get; private set; }
        /// <summary>Password.</summary>
        public string Password { get; private set; }
        /// <summary>Full name.</summary>
        public string FullName { get; set; }
        /// <summary>E-mail address.</summary>
        public string EmailAddress { get; set; }
        /// <summary>Application name.</summary>
        public string Application { get; set; }
    }

    /// <summary>
    /// Thrown when a session is already open for the login.
    /// </summary>
    [Serializable]
    public class ClientSessionAlreadyOpenedException : Exception
    {
        /// <summary>Constructor.</summary>
        public ClientSessionAlreadyOpenedException(string loginName)
            : base(string.Format("A session is already open for '{0}'.", loginName))
        {
        }
    }

    /// <summary>
    /// Builds the sign-in service client.
    /// </summary>
    public static class SessionManagementFactory
    {
        /// <summary>The service.</summary>
        public static SessionManagement GetInstance()
        {
            return new SessionManagement();
        }
    }

    /// <summary>
    /// Sign-in service: opens and validates client sessions.
    /// </summary>
    public class SessionManagement : IDisposable
    {
        private static readonly Dictionary<string, ClientSession> _openSessions = new Dictionary<string, ClientSession>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Opens a session; throws while one is open for the same login.</summary>
        public IClientSession OpenSession(LoginInfo loginInfo)
        {
            lock (_openSessions)
            {
                if (_openSessions.ContainsKey(loginInfo.LoginName))
                {
                    throw new ClientSessionAlreadyOpenedException(loginInfo.LoginName);
                }
                ClientSession session = new ClientSession(loginInfo);
                _openSessions.Add(loginInfo.LoginName, session);
                return session;
            }
        }

        /// <summary>Closes the login's open session, then opens a new one.</summary>
        public IClientSession CloseExistingAndOpenNewSession(LoginInfo loginInfo)
        {
            ClientSession existing;
            lock (_openSessions)
            {
                _openSessions.TryGetValue(loginInfo.LoginName, out existing);
            }
            if (existing != null)
            {
                existing.Close();
            }
            return OpenSession(loginInfo);
        }

        /// <summary>Whether that session is open.</summary>
        public bool IsValidSession(ClientSessionIdentifier identifier)
        {
            lock (_openSessions)
            {
                foreach (ClientSession session in _openSessions.Values)
                {
                    if (session.Identifier == identifier)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }

        private sealed class ClientSession : IClientSession
        {
            private readonly LoginInfo _loginInfo;
            private readonly SecurityCredentials _credentials;
            private readonly ClientSessionIdentifier _identifier = new ClientSessionIdentifier();
            private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();
            private readonly DateTime _creationTime = DateTime.Now;
            private DateTime _lastAccessTime = DateTime.Now;

            public ClientSession(LoginInfo loginInfo)
            {
                _loginInfo = loginInfo;
                _credentials = new SecurityCredentials(loginInfo.LoginName);
            }

            public string Application { get { return _loginInfo.Application; } }
            public SecurityCredentials ClientCredentials { get { return _credentials; } }
            public string PrincipalName { get { return _loginInfo.LoginName; } }
            public string ClientFullName { get { return _loginInfo.FullName; } }
            public string ClientLoginName { get { return _loginInfo.LoginName; } }
            public string ClientPassword { get { return _loginInfo.Password; } }
            public string ClientEmailAddress { get { return _loginInfo.EmailAddress; } }
            public int ClientIdentifier { get { return _identifier.GetHashCode(); } }
            public SessionType SessionType { get { return SessionType.Client; } }
            public DateTime CreationTime { get { return _creationTime; } }
            public string Hostname { get { return Environment.MachineName; } }
            public ClientSessionIdentifier Identifier { get { return _identifier; } }
            public string UserCultureName { get { return CultureInfo.CurrentUICulture.Name; } }
            public string DefaultCultureName { get { return CultureInfo.InstalledUICulture.Name; } }
            public DateTime LastAccessTime { get { return _lastAccessTime; } }
            public int MaximumInactiveInterval { get { return 0; } }

            public object GetAttribute(string attributeName)
            {
                object value;
                return _attributes.TryGetValue(attributeName, out value) ? value : null;
            }

            public string[] GetAttributesNames()
            {
                return new List<string>(_attributes.Keys).ToArray();
            }

            public void RemoveAttribute(string attributeName)
            {
                _attributes.Remove(attributeName);
            }

            public void SetAttribute(string attributeName, object attributeValue)
            {
                _attributes[attributeName] = attributeValue;
            }

            public bool IsValid()
            {
                lock (_openSessions)
                {
                    ClientSession open;
                    return _openSessions.TryGetValue(_loginInfo.LoginName, out open) && open == this;
                }
            }

            public void KeepAlive()
            {
                _lastAccessTime = DateTime.Now;
            }

            public void Validate()
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("The client session is closed.");
                }
            }

            public void Close()
            {
                lock (_openSessions)
                {
                    if (IsValid())
                    {
                        _openSessions.Remove(_loginInfo.LoginName);
                    }
                }
            }
        }
    }
}
