using System;
using BrariVan.Core.DataAccess;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents an instance that is capable of editing data object instances.
    /// </summary>
    public interface IEditor : IWindow, IDisposable
    {
        #region Custom Events

        /// <summary>
        /// Occurs when a saving operation has occurred.
        /// </summary>
        event EventHandler<EditableObjectChangeEventArgs> Saved;

        /// <summary>
        /// Occurs when about to save an object for persistence.
        /// </summary>
        event EventHandler<EditableObjectChangeEventArgs> Saving;

        /// <summary>
        /// Occurs when an object has been deleted.
        /// </summary>
        event EventHandler<EditableObjectChangeEventArgs> Deleted;

        /// <summary>
        /// Occurs when validation of the object has occurred.
        /// </summary>
        event EventHandler<EditableObjectChangeEventArgs> Validated;
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the entity that this editor is editing.
        /// </summary>
        ApplicationEntity Entity { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Saves all the added or dirty pages.
        /// </summary>
        void Save();

        /// <summary>
        /// Deletes the displayed object.
        /// </summary>
        void Delete();

        /// <summary>
        /// Performs validation
        /// </summary>
        bool Validate();
        #endregion

        #region Public Flags

        /// <summary>
        /// Returns whether the underlying object being edited is dirty.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Returns whether this editor has been marked as read only.
        /// </summary>
        bool IsReadOnly { get; }

        #endregion
    }
}
