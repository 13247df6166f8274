using System;
using System.Windows.Forms;
using System.Drawing;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A window hosted by the console. It inherits IDisposable, so every implementer, editors
    /// included, releases its resources through Dispose. WindowName holds the unlocalized name, and
    /// WindowCaption holds the text shown to the user. WindowIdentifier tells apart two windows
    /// that share a WindowName, and it prefixes their action commands. Activate(false) and
    /// Deactivate(false) change the active state without raising Activated or Deactivated.
    /// </summary>
    public interface IWindow : IDisposable
    {
        #region Custom Events

        /// <summary>
        /// Occurs when the window is activated.
        /// </summary>
        event EventHandler Activated;

        /// <summary>
        /// Occurs when the window is deactivated
        /// </summary>
        event EventHandler Deactivated;

        /// <summary>
        /// Occurs when this <see cref="IWindow"/> is closing.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Occurs when the window's caption has changed.
        /// </summary>
        event EventHandler<CaptionChangeEventArgs> CaptionChanged;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the window without localization
        /// </summary>
        string WindowName { get; set;}

        /// <summary>
        /// Gets or sets the name of the window an identifier string (usually the Entity Key).
        /// This is used to discern one window from another. Action commands will be prepended
        /// with this identifier when appropriate.
        /// </summary>
        string WindowIdentifier { get; set;}

        /// <summary>
        /// Gets or sets the caption text for the window.
        /// </summary>
        string WindowCaption { get; set;}

        /// <summary>
        /// Returns true if the window is currently the active window.
        /// </summary>
        bool IsActivated { get;}

        /// <summary>
        /// Gets a <see cref="CommandBarCollection"/> that is to be applied to this window.
        /// </summary>
        CommandBarCollection CommandBars { get;}

        /// <summary>
        /// Returns the main <see cref="Form"/> for this window.
        /// </summary>
        Form ParentForm { get;}
    
        /// <summary>
        /// Gets or sets the location of the window.
        /// </summary>
        Point WindowLocation { get; set;}
        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.FormWindowState"/> of the window.
        /// </summary>
        FormWindowState WindowState { get; set;}
        #endregion

        #region Public Methods

        /// <summary>
        /// Activates the window, giving it focus, displaying it visually, and making it the active window.
        /// </summary>
        void Activate();

        /// <summary>
        /// Activates the given window, giving it focus, displaying it visually, and making it the active window.
        /// </summary>
        /// <param name="raiseActivatedEvent">
        /// Parameter used to specify whether to raise the <see cref="Activated"/> event.
        /// </param>
        void Activate(bool raiseActivatedEvent);

        /// <summary>
        /// Deactivates this window.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Deactivates this window.
        /// </summary>
        /// <param name="raiseDeactivatedEvent">
        /// Parameter used to specify whether to raise the <see cref="Deactivated"/> event.
        /// </param>
        void Deactivate(bool raiseDeactivatedEvent);

        /// <summary>
        /// Closes this window.
        /// </summary>
        void Close();

        #endregion
    }
}
