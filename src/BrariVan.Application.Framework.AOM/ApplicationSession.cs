/*
 * Wraps a client session obtained from the session management service and forwards each
 * IClientSession member to it. Open must succeed before the forwarded members are used. All of
 * them except ClientCredentials dereference the inner session directly. Close closes the inner
 * session and drops the reference, logging any failure instead of throwing it. Open can optionally
 * replace a session that the service reports as already open.
 */
using System;
using System.Windows.Forms;

using BrariVan.Core.ClientSession;
using BrariVan.Core.Credential;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Core.SessionManagement;
using BrariVan.Utility.Common.Logging;


namespace BrariVan.Application.Framework.AOM
{
    public class ApplicationSession : IClientSession
    {
        #region Fields
        /// <summary>
        /// Null until Open succeeds, and null again after a Close that succeeds.
        /// </summary>
        private IClientSession _clientSession = null;
        #endregion

        #region Methods

        public void Open(LoginInfo loginInformation, bool doReopen)
        {
            IClientSession session = null;
            // The SessionManagement instance is disposed as soon as the session is obtained, while
            // the returned session is kept in the field.
            using (SessionManagement sessionManagement = SessionManagementFactory.GetInstance())
            {
                try
                {
                    session = sessionManagement.OpenSession(loginInformation);
                }
                catch (ClientSessionAlreadyOpenedException)
                {
                    // With doReopen true, the existing session is closed and a new one is opened.
                    // Otherwise the already-open exception is rethrown with its original stack
                    // trace.
                    if (doReopen)
                    {
                        session = sessionManagement.CloseExistingAndOpenNewSession(loginInformation);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            // This assignment runs only after opening succeeds. A failed Open therefore leaves any
            // previously held session reference unchanged.
            this._clientSession = session;
        }

        /// <summary>
        /// Does nothing when no session is held. If the inner Close throws, the exception is logged
        /// as a warning and the reference is kept, so a later Close tries again.
        /// </summary>
        public void Close()
        {
            if (_clientSession != null)
            {
                try
                {
                    _clientSession.Close();
                    _clientSession = null;
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, "Error closing Client Session during application shutdown.");
                }
            }
        }
        #endregion

        #region IClientSession Members

        public String Application
        {
            // Like every forwarding member except ClientCredentials, this throws
            // NullReferenceException before Open or after Close.
            get { return _clientSession.Application; }
        }

        public SecurityCredentials ClientCredentials
        {
            get
            {
                // The only member that tolerates a missing session: it returns null instead of
                // dereferencing.
                if (_clientSession == null)
                {
                    return null;
                }
                return _clientSession.ClientCredentials;
            }
        }

        public String PrincipalName
        {
            get {return _clientSession.PrincipalName; }
        }

        public String ClientFullName
        {
            get { return _clientSession.ClientFullName; }
        }

        public String ClientLoginName
        {
            get { return _clientSession.ClientLoginName; }
        }

        public String ClientPassword
        {
            get { return _clientSession.ClientPassword; }
        }

        public String ClientEmailAddress
        {
            get { return _clientSession.ClientEmailAddress; }
        }

        public Int32 ClientIdentifier
        {
            get { return _clientSession.ClientIdentifier; }
        }

        public SessionType SessionType
        {
            get { return _clientSession.SessionType; }
        }

        public DateTime CreationTime
        {
            get { return _clientSession.CreationTime; }
        }

        /// <summary>
        /// Attribute storage lives entirely in the inner session. The wrapper keeps no state
        /// besides the reference.
        /// </summary>
        public Object GetAttribute(String attributeName)
        {
            return _clientSession.GetAttribute(attributeName);
        }

        public String[] GetAttributesNames()
        {
            return _clientSession.GetAttributesNames();      
        }

        public String Hostname
        {
            get { return _clientSession.Hostname; }
        }

        public ClientSessionIdentifier Identifier
        {
            get { return _clientSession.Identifier; }
        }

        public String UserCultureName
        {
            get { return _clientSession.UserCultureName; }
        }

        public String DefaultCultureName
        {
            get { return _clientSession.DefaultCultureName; }
        }

        public Boolean IsValid()
        {
            return _clientSession.IsValid();
        }

        public void KeepAlive()
        {
            _clientSession.KeepAlive();
        }

        public DateTime LastAccessTime
        {
            get { return _clientSession.LastAccessTime; }
        }

        public Int32 MaximumInactiveInterval
        {
            get { return _clientSession.MaximumInactiveInterval; }
        }

        public void RemoveAttribute(String attributeName)
        {
            _clientSession.RemoveAttribute(attributeName);
        }

        public void SetAttribute(String attributeName, Object attributeValue)
        {
            _clientSession.SetAttribute(attributeName, attributeValue);
        }

        public void Validate()
        {
            _clientSession.Validate();
        }

        #endregion

}
}
