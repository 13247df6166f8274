using System;
using System.ComponentModel;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Event arguments containing information that needs to be 
    /// passed around when an EditableObject changed.  
    /// </summary>
    public class EditableObjectChangeEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Private instance variable for the EditableObjectChangeType property.
        /// </summary>
        private EditableObjectChangeType _editableObjectChangeType;

        /// <summary>
        /// Private instance variable for the EditableObject property.
        /// </summary>
        private IEditableObject _editableObject;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets/Sets the change type.
        /// </summary>
        public EditableObjectChangeType EditableObjectChangeType
        {
            // Writable, and the one instance is shared by all handlers, so a handler can alter
            // what later handlers see.
            get { return _editableObjectChangeType; }
            set { _editableObjectChangeType = value; }
        }

        /// <summary>
        /// Gets/Sets the EditableObject that was changed.
        /// </summary>
        public IEditableObject EditableObject
        {
            get { return _editableObject; }
            set { _editableObject = value; }
        }

        #endregion

        #region Constructors
        
        /// <summary>
        /// The fields are set directly without checks; a null editable object reaches handlers as
        /// null.
        /// </summary>
        public EditableObjectChangeEventArgs(IEditableObject editableObject, EditableObjectChangeType editableObjectChangeType)
        {
            // Set the references
            _editableObject = editableObject;
            _editableObjectChangeType = editableObjectChangeType;
        }
        
        #endregion

    }
}
