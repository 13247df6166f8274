using System;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents a window that is capable of browsing the data of an <see cref="ApplicationModule"/>.
    /// </summary>
    public interface IExplorer : IWindow, IDisposable
    {
        /// <summary>
        /// NavigationBarItem creates explorers with the module's CreateExplorer and calls
        /// Initialize before returning them.
        /// </summary>
        ApplicationModule Module { get;}
        
        /// <summary>
        /// Both collections are get-only, so callers work on the instance the explorer returns.
        /// </summary>
        EntityCollection SelectedEntities { get;}
        EntityCollection Entities { get;}
     
        /// <summary>
        /// Returns the explorer view collection.
        /// </summary>
        ExplorerViewCollection Views { get; }
        

        /// <summary>
        /// Retrieves the user control that holds the browse user control. 
        /// Note: If the explorer is a multiple datagrid browser with a tab control.. then this would be the browse user control for the current datagrid.
        /// </summary>
        UserControl BrowseControl { get;}
        
        /// <summary>
        /// Retrieves the control with the browse grid. 
        /// </summary>
        Object BrowseGrid { get; }          

        /// <summary>
        /// Returns he help context id for the given explorer.
        /// </summary>
        int HelpContextId { get; }

        /// <summary>
        /// Initializes the explorer creating commands, properties, and user interface elements.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Validates the state for all of the explorer's menu and toolbar commands.
        /// </summary>
        void ValidateCommandsState(int selectedItemsCount);
    }
}
