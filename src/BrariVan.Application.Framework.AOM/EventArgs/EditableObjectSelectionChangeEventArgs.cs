using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when an EditableObject changed.  
    /// </summary>
    public class EditableObjectSelectionChangeEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Private instance variable for the SelectedObjectsIds property.
        /// </summary>
        private EditableObjectIdCollection _selectedObjectsIds;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/Sets a collection of Ids for the EditableObjects to work on.
        /// </summary>
        public EditableObjectIdCollection SelectedObjectIds
        {
            get { return _selectedObjectsIds; }
            set { _selectedObjectsIds = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with an empty collection so Add and SelectedObjectIds can be used at once.
        /// </summary>
        public EditableObjectSelectionChangeEventArgs()
        {
            _selectedObjectsIds = new EditableObjectIdCollection();
        }

        /// <summary>
        /// The caller's collection is kept, not copied, so a later Add also changes it; a null is
        /// replaced by a new collection on the first Add.
        /// </summary>
        public EditableObjectSelectionChangeEventArgs(EditableObjectIdCollection selectedObjectsIds)
        {
            _selectedObjectsIds = selectedObjectsIds;
        }

        #endregion

        #region Instance Operations

        public void Add(int objectId)
        {
            // Covers a null passed to the constructor or set through SelectedObjectIds.
            if (_selectedObjectsIds == null)
            {
                _selectedObjectsIds = new EditableObjectIdCollection();
            }
            _selectedObjectsIds.Add(objectId);
        }

        #endregion

    }
}
