using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when a caption changed.  
    /// </summary>
    public class CaptionChangeEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Private instance variable for CurrentWindowIdentifier property.
        /// </summary>
        private string _currentWindowIdentifier;

        /// <summary>
        /// Private instance variable for the NewWindowIdentifier property.
        /// </summary>
        private string _newWindowIdentifier;

        /// <summary>
        /// Private instance variable for the NewCaption property.
        /// </summary>
        private string _newCaption;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/sets the current window identifier.
        /// </summary>
        public string CurrentWindowIdentifier
        {
            // All three properties stay writable, and every handler gets the same instance, so a
            // change made by one handler is seen by the handlers after it.
            get { return _currentWindowIdentifier; }
            set { _currentWindowIdentifier = value; }
        }


        /// <summary>
        /// Gets/sets the new window identifier.
        /// </summary>
        public string NewWindowIdentifier
        {
            get { return _newWindowIdentifier; }
            set { _newWindowIdentifier = value; }
        }

        /// <summary>
        /// Gets/sets the new caption.
        /// </summary>
        public string NewCaption
        {
            get { return _newCaption; }
            set { _newCaption = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All three values are stored as given without checks, so null identifiers or a null
        /// caption reach handlers unchanged.
        /// </summary>
        public CaptionChangeEventArgs(string currentWindowIdentifier, string newWindowIdentifier, string newCaption)
        {
            CurrentWindowIdentifier = currentWindowIdentifier;
            NewWindowIdentifier = newWindowIdentifier;
            NewCaption = newCaption;
        }

        #endregion

    }
}
