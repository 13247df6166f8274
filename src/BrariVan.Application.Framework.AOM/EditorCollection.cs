/*
 * Keeps an ordered list of editors and raises EditorAdded or EditorRemoved when editors pass
 * through this type's Add or Remove. Calls made through a List<IEditor> reference, as well as
 * Insert or Clear, reach the base methods and raise nothing.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Generic Collection of Editor objects
    /// </summary>
    public class EditorCollection : List<IEditor>
    {
        #region Events
        public event EventHandler<EditorEventArgs> EditorAdded;

        public event EventHandler<EditorEventArgs> EditorRemoved;
        #endregion

        #region Constructor
        public EditorCollection()
            : base()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add a editor to the collection
        /// </summary>
        /// <param name="editor"></param>
        public new void Add(IEditor editor)
        {
            // Null and duplicate editors are accepted, as in List.
            base.Add(editor);
            if (this.EditorAdded != null)
            {
                this.EditorAdded(this, new EditorEventArgs(editor));
            }
        }

        /// <summary>
        /// Remove a editor
        /// </summary>
        /// <param name="editor"></param>
        public new bool Remove(IEditor editor)
        {
            // Returns false for an editor that is not present, so no event fires. When an editor
            // appears more than once, only its first occurrence is removed.
            if (!this.Contains(editor))
            {
                return false;
            }
            bool removeResult = base.Remove(editor);
            if (removeResult && EditorRemoved != null)
            {
                this.EditorRemoved(this, new EditorEventArgs(editor));
            }
            return removeResult;
        }

        /// <summary>
        /// Makes a shallow copy that shares the same editor instances. The new collection has no
        /// subscribers, so its Add calls raise no events.
        /// </summary>
        public EditorCollection Clone()
        {
            EditorCollection editorCollection = new EditorCollection();
            foreach (IEditor editor in this)
            {
                editorCollection.Add(editor);
            }
            return editorCollection;
        }
        #endregion
    }
}
