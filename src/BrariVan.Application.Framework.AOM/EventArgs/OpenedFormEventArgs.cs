using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when a editor/explorer changed events occur.  
    /// </summary>
    public class OpenedFormEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Private instance variable for the FormKey property.
        /// </summary>
        private string _formKey;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/sets the form key.
        /// </summary>
        public string FormKey
        {
            get { return _formKey; }
            set { _formKey = value; }
        }

        #endregion

        #region Constructors

        public OpenedFormEventArgs(string formKey)
        {
            // Stored as given; a null or empty key is not rejected.
            _formKey = formKey;
        }

        #endregion
    }
}
