using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when an editor event occurs.  
    /// </summary>
    public class EditorEventArgs : EventArgs
    {

        #region Instance Variables

        /// <summary>
        /// Private instance variable for the editor property.
        /// </summary>
        private IEditor _editor;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/Sets the editor.
        /// </summary>
        public IEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        #endregion

        #region Constructors

        public EditorEventArgs(IEditor editor)
        {
            // Stored as given; a null editor is not rejected.
            Editor = editor;
        }

        #endregion

    }
}
