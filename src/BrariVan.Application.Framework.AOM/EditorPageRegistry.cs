/*
 * Registers editor pages keyed by PageName and rejects null pages.
 */
using System;
using System.Collections.ObjectModel;


namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Registry class that hold registered editor pages
    /// </summary>
    public class EditorPageRegistry : KeyedCollection<string, IEditorPage>
    {
        #region Constructors
        public EditorPageRegistry()
        {
        }
        #endregion

        #region KeyedCollection implementation
        /// <summary>
        /// KeyedCollection calls this on insertion. A null page throws ArgumentNullException here,
        /// and the base collection rejects a page whose name is already present.
        /// </summary>
        protected override string GetKeyForItem(IEditorPage page)
        {
            if (page == null)
            {                
                throw new ArgumentNullException("Editor Page");
            }
            return page.PageName;
        }
        #endregion
    }
}
