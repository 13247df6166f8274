using System.Windows.Forms;
using BrariVan.Core.DataAccess;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// One tab of an editor. PositionIndex orders the tabs, and Save writes the page's changes
    /// through the DBSession it is given.
    /// </summary>
    public interface IEditorPage
    {
        /// <summary>
        /// Returns a string of the page name without localization.
        /// </summary>
        string PageName { get;}
    
        /// <summary>
        /// Returns a localized string of the page name.
        /// </summary>
        string LocalizedPageName { get;}
  
        /// <summary>
        /// Gets or sets the entity object 
        /// </summary>
        object EntityObject { get; set;}
         
        /// <summary>
        /// Returns the order in the tab control that this page should display on,
        /// relative to other pages.
        /// </summary>
        int PositionIndex { get; }

        /// <summary>
        /// Returns whether the underlying object being edited is dirty.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Returns the <see cref="UserControl"/> that provides the functionality for this editor page.
        /// </summary>
        UserControl UserControl { get;}
      
        /// <summary>
        /// Saves the contents of this page.
        /// </summary>
        void Save(DBSession dbSession);
    }
}
