using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when an explorer event occurs.  
    /// </summary>
    public class ExplorerEventArgs : EventArgs
    {

        #region Instance Variables

        /// <summary>
        /// Private instance variable for the explorer property.
        /// </summary>
        private IExplorer _explorer;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/Sets the explorer.
        /// </summary>
        public IExplorer Explorer
        {
            get { return _explorer; }
            set { _explorer = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stored as given; a null explorer is not rejected.
        /// </summary>
        public ExplorerEventArgs(IExplorer explorer)
        {
            // Set the references
            Explorer = explorer;
        }

        #endregion

    }
}
