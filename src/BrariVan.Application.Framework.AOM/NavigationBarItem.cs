/*
 * Models one navigation bar entry that links an application module to an explorer and a container
 * control. An item built from a module creates its explorer the first time Explorer is read: it
 * passes in the item's CommandBars and initializes the explorer. A click also triggers that
 * creation and then resets command state for zero selected items. Items built through the internal
 * constructors have no module, so their Explorer stays null. Disposal disposes the container
 * control and drops the explorer reference.
 */
using System;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Common;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    public class NavigationBarItem : ApplicationItem
    {
        #region Fields

        private System.Windows.Forms.Control _containerControl;
        private ApplicationModule _module;
        private IExplorer _explorer;
        private CommandBarCollection _commandBars;
        private string _menuCaption;
        /// <summary>
        /// Set by the constructors that take a metadata id, including the module-based one;
        /// otherwise it stays 0.
        /// </summary>
        private int _menuMetadataId;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the container control.
        /// </summary>
        public System.Windows.Forms.Control ContainerControl
        {
            get { return _containerControl; }
            set { _containerControl = value; }
        }

        /// <summary>
        /// Gets the application module.
        /// </summary>
        public ApplicationModule Module
        {
            get
            {
                return _module;
            }
            private set
            {
                _module = value;
            }
        }

        /// <summary>
        /// Gets the explorer, creating it on first access.
        /// </summary>
        public IExplorer Explorer
        {
            get
            {
                // The explorer is created once, and only for module-backed items. Assign
                // CommandBars before the first read, because its value at that moment is handed to
                // the module.
                if (_explorer == null && Module != null)
                {
                    Stopwatch sw = new Stopwatch();
                    _explorer = Module.CreateExplorer(CommandBars);
                    _explorer.Initialize();
                    // Logs the time taken to create and initialize the explorer, labelled with the
                    // module's localized name.
                    Log.Timing(sw.Stop(), "Created {0} explorer", Module.LocalizedName);
                }

                return _explorer;
            }
            private set
            {
                _explorer = value;
            }
        }

        /// <summary>
        /// Gets or sets the command bars.
        /// </summary>
        public CommandBarCollection CommandBars
        {
            get { return _commandBars; }
            set { _commandBars = value; }
        }

        public string MenuCaption
        {
            get { return _menuCaption; }
            set { _menuCaption = value; }
        }

        public int MenuMetadataId
        {
            get { return _menuMetadataId; }
            set { _menuMetadataId = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal NavigationBarItem(string itemName, string itemCaption, string menuCaption, object elementTag, Object icon, 
                    Control containerControl, NavigationBarItem parentItem) 
            : base(itemName, elementTag, parentItem)
        {
            this.Caption = itemCaption;
            this.Icon = icon;

            this.ContainerControl = containerControl;

            this.MenuCaption = menuCaption;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal NavigationBarItem(string itemName, string itemCaption, int menuMetadataId, object elementTag,
                    Object icon, Control containerControl, NavigationBarItem parentItem)
            : base(itemName, elementTag, parentItem)
        {
            this.Caption = itemCaption;
            this.Icon = icon;

            this.ContainerControl = containerControl;

            this.MenuMetadataId = menuMetadataId;
        }

        /// <summary>
        /// Uses the module's name as the item name, its localized name as the caption and its menu
        /// name metadata id. No tag, container or parent is set, and MenuCaption stays null. A null
        /// module throws when its Name is read.
        /// </summary>
        public NavigationBarItem(ApplicationModule module, Object icon)
            : this(module.Name, module.LocalizedName, module.MenuNameMetadataId, null, icon, null, null)
        {
            this.Module = module;
        }

        #endregion

        #region Public Methods (ApplicationItem)

        /// <summary>
        /// Process click.
        /// </summary>
        public override void Clicked(object sender, EventArgs args)
        {
            base.Clicked(sender, args);

            // Reading Explorer here creates the explorer on the first click.
            // ValidateCommandsState(0) then sets command state as if no items were selected.
            if (Explorer != null)
            {
                Explorer.ValidateCommandsState(0);
            }

        }

        #endregion

        #region Public Methods (ApplicationElement)

        /// <summary>
        /// Clears the explorer reference and disposes the container control, nulling both so a
        /// repeated call has nothing left to release.
        /// </summary>
        protected override void DisposeCore()
        {

            if (this._explorer!=null)
            {
                this._explorer = null;
            }

            if (_containerControl != null)
            {
                _containerControl.Dispose();
                _containerControl = null;
            }

        }

        #endregion
    }
}
