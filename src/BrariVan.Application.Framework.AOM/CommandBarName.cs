/*
 * Names the main command bars, with fixed integer values from zero through four.
 */
namespace BrariVan.Application.Framework.AOM
{
    public enum CommandBarName
    {
        MenuBar = 0,
        ToolBar = 1,
        NavigationBar = 2,
        StatusBar = 3,
        ContextMenu = 4
    }
}
