using System.Windows;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents an UI application console.
    /// </summary>
    public interface IApplicationConsole
    {
        #region Public Properties

        /// <summary>
        /// Returns the user friendly name of the console.
        /// </summary>
        string Identifier { get;}

        #endregion

        #region Public Methods

        /// <summary>
        /// Makes the given module the active one in this console. The explorer shown for a module
        /// is reached through ActiveExplorer or GetExplorer. Both may yield no explorer, because a
        /// module need not have one in every console, so callers should expect that case.
        /// </summary>
        void ActivateModule(ApplicationModule applicationModule);

        /// <summary>
        /// Gets the currently active explorer for this <see cref="IApplicationConsole"/>, if any.
        /// </summary>
        IExplorer ActiveExplorer { get; }

        /// <summary>
        /// Retrieves the explorer associated with the <see cref="ApplicationModule"/>, if that explorer exists for this console.
        /// </summary>
        IExplorer GetExplorer(ApplicationModule applicationModule);

        #endregion

        #region UI Bars

        /// <summary>
        /// Returns the console's command bar collection.
        /// </summary>
        CommandBarCollection CommandBars { get; }

        /// <summary>
        /// Gets the <see cref="ICommandBar"/> used to display the application menu.
        /// </summary>
        MainMenuBar MainMenuBar { get; }

        /// <summary>
        /// Gets the <see cref="ICommandBar"/> used to display the application navigation bar.
        /// </summary>
        MainNavigationBar MainNavigationBar { get; }

        /// <summary>
        /// Gets the <see cref="ICommandBar"/> used to display the application status bar.
        /// </summary>
        MainStatusBar MainStatusBar { get; }
        
        /// <summary>
        /// Gets the <see cref="ICommandBar"/> used to display the application toolbar.
        /// </summary>
        MainToolBar MainToolBar { get; }

        #endregion

        #region Container Form

        /// <summary>
        /// Returns the main container form for this console instance.
        /// </summary>
        Form ConsoleWindowForm { get; }

        #endregion
    }
}
