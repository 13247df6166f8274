//-----------------------------------------------------------------------
// <summary>
//   Application explorer base abstract class.
// </summary>
//-----------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Application explorer base abstract class.
    /// </summary>
    public abstract class ApplicationExplorer : IExplorer, IWindow, IDisposable
    {
        #region Private and Protected Data Members

        private bool _isDisposed;

        private MenuBarItemCollection _menuItems;
        private MenuBarItemCollection _globalMenuItems;
        private ToolBarItemCollection _toolBarItems;
        private ToolBarItemCollection _globalToolBarItems;

        private CommandInstanceCollection _explorerCommands = new CommandInstanceCollection();
        private CommandObserverCollection _explorerCommandObservers = new CommandObserverCollection();
        private int _helpContextId = -1;

        #endregion Private and Protected Data Members

        #region Events

        private EventHandler activated;

        private EventHandler deactivated;

        private EventHandler closed;

        private EventHandler<CaptionChangeEventArgs> captionChanged;

        #endregion Events

        #region Abstract Methods

        /// <summary>
        /// Perform Dispose operations on explorer instance.
        /// </summary>
        protected abstract void DisposeCore();

        #endregion Abstract Methods

        #region Private and Protected Methods
        ~ApplicationExplorer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ReleaseResources();
                }
            }

            _isDisposed = true;
        }

        private void ReleaseResources()
        {
            // Only keys that begin with the console identifier followed by the command-key
            // separator are removed from the module. Other entries stay in place.
            string commonCommandBarId = CommandBars.ConsoleIdentifier + ApplicationModule.CommandKeySeparator;

            // remove menu items shared by this application.                
            string[] commandKeys = new string[Module.MenuItemsCommands.Keys.Count];
            // The keys are copied to an array first, so entries can be removed without enumerating
            // the live key collection while it changes.
            Module.MenuItemsCommands.Keys.CopyTo(commandKeys, 0);

            foreach (string key in commandKeys)
            {
                if (key.StartsWith(commonCommandBarId))
                {
                    Module.MenuItemsCommands.Remove(key);
                }
            }

            // do the same for the menu item observers
            {
                string[] observerKeys = new string[Module.MenuItemsCommandObservers.Keys.Count];
                Module.MenuItemsCommandObservers.Keys.CopyTo(observerKeys, 0);

                foreach (string key in observerKeys)
                {
                    if (key.StartsWith(commonCommandBarId))
                    {
                        Module.MenuItemsCommandObservers.Remove(key);
                    }
                }

                // We need to unsubscribe from the Form Shown event, otherwise this instance hangs around in memory forever, and can cause defect 221.
                if (CommandBars.ParentForm != null)
                {
                    CommandBars.ParentForm.Shown -= ParentForm_Shown;
                }

                // DisposeCore runs after the shared menu entries are removed but before the item
                // collections, Module and CommandBars are cleared, so derived cleanup can still
                // use them.
                DisposeCore();

                // Clearing the handler fields drops this instance's references to its subscribers.
                activated = null;
                deactivated = null;
                closed = null;
                captionChanged = null;

                _menuItems.Dispose();
                _toolBarItems.Dispose();
                _globalMenuItems.Dispose();
                _globalToolBarItems.Dispose();

                // From here on, Module and CommandBars are null. ParentForm then returns null, and
                // WindowLocation and WindowState, which dereference CommandBars, throw.
                Module = null;

                CommandBars = null;

                ExplorerCommands.Dispose();
                ExplorerCommands = null;

                ExplorerCommandObservers.Dispose();
                ExplorerCommandObservers = null;
            }
        }

        #endregion Private and Protected Methods

        #region Public Events

        /// <summary>
        /// Occurs when the explorer has been activated.
        /// </summary>
        public event EventHandler Activated
        {
            // This is a lock-free add. It builds the combined delegate from the value it read, and
            // CompareExchange installs it only if the field still holds that value. Otherwise it
            // retries with the value returned. Concurrent adds and removes on different threads
            // therefore never lose a subscription.
            add
            {
                EventHandler oldHandler = this.activated;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.activated, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            // Delegate.Remove drops the last occurrence of the handler. Removing a handler that
            // was never added leaves the list unchanged.
            remove
            {
                EventHandler oldHandler = this.activated;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.activated, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

        /// <summary>
        /// Occurs when the explorer has been deactivated.
        /// </summary>
        public event EventHandler Deactivated
        {
            // Same compare-and-retry pattern as Activated.
            add
            {
                EventHandler oldHandler = this.deactivated;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.deactivated, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            remove
            {
                EventHandler oldHandler = this.deactivated;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.deactivated, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

        /// <summary>
        /// Occurs when the explorer has been closed.
        /// </summary>
        public event EventHandler Closed
        {
            // Same compare-and-retry pattern as Activated.
            add
            {
                EventHandler oldHandler = this.closed;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.closed, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            remove
            {
                EventHandler oldHandler = this.closed;
                EventHandler assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler newHandler = (EventHandler)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.closed, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

        /// <summary>
        /// Occurs when explorer caption changes.
        /// </summary>
        public event EventHandler<CaptionChangeEventArgs> CaptionChanged
        {
            // Same compare-and-retry pattern as Activated.
            add
            {
                EventHandler<CaptionChangeEventArgs> oldHandler = this.captionChanged;
                EventHandler<CaptionChangeEventArgs> assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler<CaptionChangeEventArgs> newHandler = (EventHandler<CaptionChangeEventArgs>)Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler<CaptionChangeEventArgs>>(ref this.captionChanged, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            remove
            {
                EventHandler<CaptionChangeEventArgs> oldHandler = this.captionChanged;
                EventHandler<CaptionChangeEventArgs> assumed;

                do
                {
                    assumed = oldHandler;
                    System.EventHandler<CaptionChangeEventArgs> newHandler = (EventHandler<CaptionChangeEventArgs>)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange<EventHandler<CaptionChangeEventArgs>>(ref this.captionChanged, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

        #endregion Public Events

        #region IApplicationExplorer Members

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the explorer is activated.
        /// </summary>
        public bool IsActivated { get; protected set; }

        /// <summary>
        /// Gets a collection of menu item objects related to the application.
        /// </summary>
        public MenuBarItemCollection MenuItems => _menuItems;

        /// <summary>
        /// Gets a collection of global menu item objects related to the application.
        /// </summary>
        public MenuBarItemCollection GlobalMenuItems => _globalMenuItems;

        /// <summary>
        /// Gets a collection of toolbar item objects related to the application.
        /// </summary>
        public ToolBarItemCollection ToolBarItems => _toolBarItems;

        /// <summary>
        /// Gets a collection of global toolbar item objects related to the application.
        /// </summary>
        public ToolBarItemCollection GlobalToolBarItems => _globalToolBarItems;

        /// <summary>
        /// Gets a navigation bar item.
        /// </summary>
        public NavigationBarItem NavigationBarItem { get; protected set; }



        public CommandInstanceCollection ExplorerCommands
        {
            get => _explorerCommands;
            set => _explorerCommands = value;
        }

        public CommandObserverCollection ExplorerCommandObservers
        {
            get => _explorerCommandObservers;
            set => _explorerCommandObservers = value;
        }

        public int HelpContextId
        {
            get => _helpContextId;
            set => _helpContextId = value;
        }

        #endregion Public Properties

        #region Public Abstract Properties

        /// <summary>
        /// Gets the navigation bar panel.
        /// UserControl associated with Browse mode of the explorer.
        /// </summary>
        public abstract UserControl NavigationBarPanel { get; }

        #endregion

        #endregion IApplicationExplorer Members

        #region Private and Protected Methods
        #region Constructor

        /// <summary>
        /// Constructor helper
        /// </summary>
        /// <param name="module">ApplicationModule instance.</param>
        /// <param name="commandBars">CommandBarCollection instance.</param>
        public ApplicationExplorer(ApplicationModule module, CommandBarCollection commandBars)
        {
            CommandBars = commandBars;
            Module = module;
            // The module must be non-null, because its LocalizedName is read here. WindowName is
            // taken once and is not updated if the module's name changes later.
            WindowName = module.LocalizedName;
        }
        #endregion Constructor

        /// <summary>
        /// Explorer initialization helper.
        /// </summary>
        protected abstract void InitializeCore();

        #endregion Private and Protected Methods
        #region Public Methods

        /// <summary>
        /// Initializes explorer.
        /// </summary>
        public void Initialize()
        {
            // A repeated call returns early, so the item collections are not recreated and
            // ParentForm_Shown is not subscribed twice.
            if (_isInitialized)
            {
                return;
            }

            _menuItems = new MenuBarItemCollection();
            _globalMenuItems = new MenuBarItemCollection();

            _toolBarItems = new ToolBarItemCollection();
            _globalToolBarItems = new ToolBarItemCollection();

            // The collections exist before InitializeCore so derived code can fill them.
            InitializeCore();

            // CommandBars and its ParentForm must be non-null at this point.
            CommandBars.ParentForm.Shown += ParentForm_Shown;

            // The flag is set last. If InitializeCore or the subscription throws, a later call
            // recreates the collections and runs both again.
            _isInitialized = true;
        }

        /// <summary>
        /// Application form Shown event handler - validate commands.
        /// </summary>
        private void ParentForm_Shown(object sender, EventArgs e)
        {
            // The form has shown for the first time.  Validate commands if HandleWindowActivate has not been called.
            if (!IsActivated)
            {
                // Commands are validated as if no items are selected.
                ValidateCommandsState(0);
            }
        }

        private bool _isInitialized;

        /// <summary>
        /// Gets whether the instance has been initialized.
        /// </summary>
        public bool IsInitialized => _isInitialized;

        #endregion Public Methods

        #region Private and Protected Data Properties

        /// <summary>
        /// Gets or sets the ApplicationModule instance related to this explorer.
        /// </summary>
        public ApplicationModule Module { get; private set; }

        #endregion Private and Protected Data Properties
        #region Public Abstract Properties

        /// <summary>
        /// Gets a EntityCollection instance containing all selected business entities.
        /// </summary>
        public abstract EntityCollection SelectedEntities { get; }

        /// <summary>
        /// Gets all entities.
        /// </summary>
        public abstract EntityCollection Entities { get; }

        /// <summary>
        /// Gets the explorer views.
        /// </summary>
        public abstract ExplorerViewCollection Views { get; }

        /// <summary>
        /// Gets the UserControl associated with the explorer browse mode.
        /// </summary>
        public abstract UserControl BrowseControl { get; }

        /// <summary>
        /// Gets the grid associated with the explorer browse mode.
        /// </summary>
        public abstract object BrowseGrid { get; }
        #endregion

        #region Public and Protected Virtual Methods (Ok to Override.)

        /// <summary>
        /// Updates commands state based on the user priviledges and selected items within the commands' containers.
        /// </summary>
        public virtual void ValidateCommandsState(int selectedItemsCount)
        {
            // The base implementation ignores selectedItemsCount. Only overrides can use it.
            ExplorerCommands.ValidateCommandsState();
        }

        #endregion Public and Protected Virtual Methods (Ok to Override.)

        #region IWindow Members

        /// <summary>
        /// Gets the window name.
        /// </summary>
        public string WindowName { get; set; }

        /// <summary>
        /// Gets the window identifier.
        /// </summary>
        public string WindowIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the window caption.
        /// </summary>
        public string WindowCaption
        {
            get => _windowCaption;
            set
            {
                // The field is always updated. The event fires only when handlers are attached and
                // the caption has effectively changed. For example, null to "" raises nothing, ""
                // to "Inbox" raises, and "A" to "A" raises nothing.
                bool raiseNotificationEvent = false;

                string oldCaption = _windowCaption;
                string newCaption = value;
                _windowCaption = value;

                if (captionChanged != null)
                {
                    // check whether caption has effectively changed 
                    if (ValueUtility.IsEmptyOrNullString(oldCaption) && !ValueUtility.IsEmptyOrNullString(newCaption))
                    {
                        raiseNotificationEvent = true;
                    }
                    else if (!ValueUtility.IsEmptyOrNullString(oldCaption) && ValueUtility.IsEmptyOrNullString(newCaption))
                    {
                        raiseNotificationEvent = true;
                    }
                    else if (oldCaption != null && !oldCaption.Equals(newCaption))
                    {
                        raiseNotificationEvent = true;
                    }

                    if (raiseNotificationEvent)
                    {
                        // Handlers run synchronously on the setter's thread, after the field
                        // already holds the new caption.
                        CaptionChangeEventArgs eventArguments = new CaptionChangeEventArgs(WindowIdentifier,
                            WindowIdentifier, newCaption);

                        captionChanged(this, eventArguments);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CommandBarCollection associated with this explorer.
        /// </summary>
        public CommandBarCollection CommandBars { get; private set; }

        /// <summary>
        /// Activates the console. This method is called by the framework.
        /// </summary>
        /// <param name="raiseActivatedEvent"></param>
        public void Activate(bool raiseActivatedEvent)
        {
            // A repeated call is a no-op. An uninitialized explorer throws with the module name.
            if (IsActivated)
            {
                return;
            }

            if (!IsInitialized)
            {
                throw new ApplicationErrorException(AddInErrorCode.ExplorerNotInitialized, Module.Name);
            }
            
            ActivateCore();

            // IsActivated is set only after ActivateCore succeeds. If ActivateCore throws, the
            // explorer stays inactive and a retry runs it again.
            IsActivated = true;

            // Activated is raised only on request, and after IsActivated is true, so handlers see
            // the activated state.
            if (raiseActivatedEvent && activated != null)
            {
                activated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Activates the console. this method may be called by components wishing to activate a console.
        /// Used when the associated application module implements a new topLevel window (e.g. new incident)
        /// and windows actication is driven by realted commands.
        /// </summary>
        public void Activate()
        {
            // This only assigns TDE.ActiveExplorer and does not call Activate(bool) itself.
            TDE.ActiveExplorer = this;
        }

        /// <summary>
        /// Deactivates the console without raising Deactivate event.
        /// </summary>
        public void Deactivate()
        {
            // ActiveExplorer is cleared only when it points at this explorer, so another active
            // explorer is left alone.
            if (TDE.ActiveExplorer == this)
            {
                TDE.ActiveExplorer = null;
            }

            // Passing true means Deactivated is raised when handlers are attached.
            Deactivate(true);
        }

        /// <summary>
        /// Deactivates the console.
        /// </summary>
        /// <param name="raiseDeactivatedEvent"></param>
        public void Deactivate(bool raiseDeactivatedEvent)
        {
            // There is no IsActivated check here, so DeactivateCore runs even when the explorer is
            // already inactive.
            DeactivateCore();

            IsActivated = false;

            if (raiseDeactivatedEvent && deactivated != null)
            {
                deactivated(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closes the explorer. Dispose is called after this method call is completed.
        /// </summary>
        public void Close()
        {
            // The order is CloseCore, mark inactive, raise Closed, then Dispose. Closed handlers
            // still see a live Module and CommandBars, and Deactivated is not raised.
            CloseCore();

            IsActivated = false;

            if (closed != null)
            {
                closed(this, EventArgs.Empty);
            }
            Dispose();
        }

        /// <summary>
        /// Window caption.
        /// </summary>
        private string _windowCaption;
        #endregion

        #region Private and Protected Abstract Methods

        /// <summary>
        /// Activate explorer helper.
        /// </summary>
        protected abstract void ActivateCore();

        /// <summary>
        /// Deactivate explorer helper.
        /// </summary>
        protected abstract void DeactivateCore();

        /// <summary>
        /// Close explorer helper.
        /// </summary>
        protected abstract void CloseCore();

        #endregion Private and Protected Abstract Methods

        #region IWindow Members

        /// <summary>
        /// Gets or sets the window location.
        /// </summary>
        public Point WindowLocation
        {
            get => CommandBars.ParentForm.Location;
            set => CommandBars.ParentForm.Location = value;
        }

        /// <summary>
        /// Gets or sets the WindowState.
        /// </summary>
        public FormWindowState WindowState
        {
            get => CommandBars.ParentForm.WindowState;
            set => CommandBars.ParentForm.WindowState = value;
        }

        public Form ParentForm
        {
            get
            {
                // This returns null once disposal has cleared CommandBars, unlike WindowLocation
                // and WindowState.
                if (CommandBars != null)
                {
                    return CommandBars.ParentForm;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
