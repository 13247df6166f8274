using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when a module event occurs.  
    /// </summary>
    public class ModuleEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Private instance variable for the name property.
        /// </summary>
        private string _name;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/sets the name of the module.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        #endregion

        #region Constructors

        public ModuleEventArgs(string name)
        {
            // Stored as given; a null or empty name is not rejected.
            _name = name;
        }

        #endregion

    }
}
