//-----------------------------------------------------------------------
// <summary>
//   Add-In module base class.
// </summary>
//-----------------------------------------------------------------------
using System;
using System.Collections.Generic;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.Security;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Add-In module base class.
    /// </summary>
    public abstract class ApplicationModule : IDisposable
    {
        /// <summary>
        /// Not used by any code in this file.
        /// </summary>
        public const string NewWindowIdentifierPrefix = "New";
        public const string CommandKeySeparator = "-";

        #region Private and Protected Data Members

        /// <summary>
        /// Commands associated with this module.
        /// </summary>
        private CommandCollection _commands = new CommandCollection();

        private CommandInstanceCollection _menuItemsCommands = new CommandInstanceCollection();
        private CommandObserverCollection _menuItemsCommandObservers = new CommandObserverCollection();

        private EventHandlerCollection _eventHandlers = new EventHandlerCollection();
        private bool _isDisposed;

        private bool _isVisible = true;

        #endregion Private and Protected Data Members

        #region Abstract Methods

        /// <summary>
        /// Perform Dispose operations on module instance.
        /// </summary>
        protected abstract void DisposeCore();

        /// <summary>
        /// Perform Initialization operations on application module - Invoked upon application start up
        /// and whenever a new authenticated session is logon by the same operator.
        /// </summary>
        protected abstract void InitializeCore();

        #endregion Abstract Methods

        #region Properties

        /// <summary>
        /// Gets the Name Metadata Id fr this application module.
        /// </summary>
        public abstract int NameMetadataId { get; }

        /// <summary>
        /// Gets the MenuName Metadata Id for this application module.
        /// </summary>
        public abstract int MenuNameMetadataId { get; }

        #endregion

        #region Abstract Public Methods

        /// <summary>
        /// Performs securable operation initialization tasks.
        /// </summary>
        public abstract void RegisterSecureableOperations();

        /// <summary>
        /// Creates explorer for specific module.
        /// </summary>
        /// <param name="commandBars">CommandBarCollection instance.</param>
        /// <returns>Explorer user control.</returns>
        public abstract IExplorer CreateExplorer(CommandBarCollection commandBars);

        ///<summary>
        /// Creates a navigation bar item to be added to the navigation bar.
        ///</summary>
        public abstract NavigationBarItem CreateNavigationBarItem();

        /// <summary>
        /// Loads commands related to a specific applicationo module.
        /// </summary>
        protected abstract void LoadCommands();

        #endregion Abstract Public Methods

        #region Private and Protected Methods

        /// <summary>
        /// The finalizer passes false, so nothing reachable from managed references (collections,
        /// AddIn, DisposeCore) is touched on the finalizer thread.
        /// </summary>
        ~ApplicationModule()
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
            // Once managed resources are released there is nothing left for the finalizer to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call with disposing true releases anything. The flag is set even when
        /// disposing is false, so every later call does nothing.
        /// </summary>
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

        /// <summary>
        /// DisposeCore runs first, while AddIn and all collections are still set, so overrides can
        /// still use them. Afterwards the command collections are null, and reading Commands after
        /// Dispose throws.
        /// </summary>
        private void ReleaseResources()
        {
            DisposeCore();

            AddIn = null;

            EventHandlers.Clear();
            // These getters create an empty collection when none exists, so clearing never meets
            // null here.
            SecureableOperations.Clear();
            EntitySearchItems.Clear();

            // Commands is read through its lazy getter, so if the collection is empty LoadCommands
            // is called once more before it is disposed.
            Commands.Dispose();
            Commands = null;

            MenuItemsCommands.Dispose();
            MenuItemsCommands = null;

            MenuItemsCommandObservers.Dispose();
            MenuItemsCommandObservers = null;
        }

        #endregion Private and Protected Methods

        #region Constructor

        /// <summary>
        /// Default public constructor.
        /// </summary>
        /// <param name="name">Add-In name.</param>
        /// <param name="addIn">Application AddIn instance.</param>
        public ApplicationModule(string name, ApplicationAddIn addIn)
        {
            _name = name;
            _addIn = addIn;
        }
        #endregion Constructor
        #region Public Methods

        /// <summary>
        /// Performs application module initialization.
        /// </summary>
        public void Initialize()
        {
            // Per the InitializeCore contract, this may run again on the same instance for a new
            // session, so overrides should tolerate repeated calls.
            InitializeCore();
        }

        /// <summary>
        /// Adds Add-in common menu item.
        /// </summary>
        /// <param name="commandBars">CommandBarCollection instance.</param>
        public virtual void AddCommonMenuItems(CommandBarCollection commandBars)
        {
            // do nothing as by default the add-in does not have any items to add.
        }

        #endregion Public Methods
        #region Public Virtual Properties

        /// <summary>
        /// Gets the .NET type assocoated with the ar_entity_definition_id
        /// representing the business entity managed by this module.
        /// </summary>
        public virtual Type EntityType => null;

        /// <summary>
        /// Gets the ConfigXmlContainer representing the entity represented
        /// by the results entity.
        /// </summary>
        public virtual object EntityObject => null;

        /// <summary>
        /// Gets The list of CustomCommandArgumentBinding instances to resolve.
        /// </summary>
        public virtual CustomCommandArgumentBinding[] EntityArgumentBindings => null;

        #endregion

        #region Protected Helper Methods

        /// <summary>
        /// Gets whether the user has permission for the specified operation.
        /// </summary>
        /// <param name="name">Presentataion operation identifier.</param>
        /// <returns>True if privileges, otherwise False.</returns>
        protected bool HasOperationPermission(string name)
        {
            // The name must match an operation added to SecureableOperations, normally in
            // RegisterSecureableOperations.
            SecurableOperation operation = SecureableOperations[name];
            SecurityCredentials securityCredentials = TDE.Credentials;

            // A new Security instance is obtained and disposed on every call; nothing is cached
            // between checks.
            using (Security security = SecurityFactory.GetInstance())
            {
                SecurableOperationPermission permission = security.GetPermissions(securityCredentials, operation);

                // Only Enabled grants access; every other permission value yields false.
                return permission.Equals(SecurableOperationPermission.Enabled);
            }
        }

        /// <summary>
        /// Resolves specific CustomCommand argument based on the object type managed by the module.
        /// Method is expected to be inherited and overriden if necessary in the module implementation.
        /// </summary>
        /// <param name="obj">Object whose Id is targeted.</param>
        /// <param name="propertyName">Argument name.</param>
        /// <returns>Extracted ID or null.</returns>
        public virtual string ResolveCustomCommandArgumentBinding(object obj, string propertyName)
        {
            return null;
        }

        /// <summary>
        /// Processes a configuration section of arity [list-of-name/value-pairs]
        /// to produce an array of [CustomCommandArgumentBinding] instances.
        /// </summary>
        /// <param name="bindingConfiguration">ConfigurationSection of kind [CustomCommandArgumentBindings].</param>
        /// <returns>The extracted CustomCommandArgumentBinding instances.</returns>
        protected static CustomCommandArgumentBinding[] LoadEntityArgumentBindings(ConfigurationSection bindingConfiguration)
        {
            // Never returns null: a null section, or one without parameters, gives an empty array.
            List<CustomCommandArgumentBinding> customCommandArgumentBindings = new List<CustomCommandArgumentBinding>();

            if (bindingConfiguration != null)
            {
                // iterate thru the configuration parameters (ArgumentBindings)
                ConfigurationParametersDictionary parameters = bindingConfiguration.GetParameters();
                foreach (ConfigurationParameter param in parameters.Values)
                {
                    // One binding per configuration parameter, in the order the dictionary yields
                    // its values.
                    CustomCommandArgumentBinding custBinding = CustomCommandArgumentBinding.LoadFromConfigParam(param);
                    customCommandArgumentBindings.Add(custBinding);
                }
            }

            return customCommandArgumentBindings.ToArray();
        }

        /// <summary>
        /// Formats a command key agains a console identifier.
        /// </summary>
        /// <param name="consoleIdentifier">Console identifier.</param>
        /// <param name="commandIdentifier">Command identifier.</param>
        /// <returns>Formatted command key.</returns>
        public string FormatMenuCommandKey(string consoleIdentifier, string commandIdentifier)
        {
            // Example: console "Main" and command "Open" give "Main-Open". Such keys suit
            // CommandObserverCollection.Add(string, ...), which keeps separate observers per key.
            return consoleIdentifier + CommandKeySeparator + commandIdentifier;
        }

        #endregion Protected Helper Methods

        #region Properties

        private string _name;
        private string _localizedName;
        private string _localizedMenuName;
        private ApplicationAddIn _addIn;
        private SecurableOperationCollection _secureableOperations;
        private bool _loadingCommands;
        private EntitySearchItemCollection _entitySearchItems;
        private int _displayOrder;

        /// <summary>
        /// Gets or sets the application module name.
        /// </summary>
        public string Name
        {
            get => _name;
            protected set => _name = value;
        }

        /// <summary>
        /// Gets the localized module name.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                if (_localizedName == null)
                {
                    // Looked up on first read and cached; a null result is looked up again on the
                    // next read. Needs AddIn, which is null after Dispose. A value assigned
                    // through the setter skips the lookup.
                    _localizedName = AddIn.Localizer.GetLabelLocalized(NameMetadataId, Name);
                }
                return _localizedName;
            }
            set => _localizedName = value;
        }

        /// <summary>
        /// Gets the localized module Menu name.
        /// </summary>
        public string LocalizedMenuName
        {
            get
            {
                if (_localizedMenuName == null)
                {
                    // Same caching as LocalizedName, but using MenuNameMetadataId.
                    _localizedMenuName = AddIn.Localizer.GetLabelLocalized(MenuNameMetadataId, Name);
                }
                return _localizedMenuName;
            }
            set => _localizedMenuName = value;
        }

        /// <summary>
        /// Gets the AddIn associated with this module.
        /// </summary>
        public ApplicationAddIn AddIn
        {
            get => _addIn;
            protected set => _addIn = value;
        }

        /// <summary>
        /// Gets the ApplicationModule SecureableOperationCollection instance.
        /// </summary>
        public SecurableOperationCollection SecureableOperations
        {
            get
            {
                if (_secureableOperations == null)
                {
                    // Created on first access, so readers see null only if null has been assigned
                    // through the setter.
                    _secureableOperations = new SecurableOperationCollection();
                }
                return _secureableOperations;
            }
            set => _secureableOperations = value;
        }

        /// <summary>
        /// Gets a CommandCollection instance containing any commands associated with this module.
        /// </summary>
        public CommandCollection Commands
        {
            get
            {
                // Commands load on the first read that finds the collection empty. If LoadCommands
                // adds nothing, every later read calls it again.
                if (_commands.Count == 0 && !_loadingCommands)
                {
                    // Stops recursion when LoadCommands itself reads Commands, for example to add
                    // to it; during loading the getter just returns the collection.
                    _loadingCommands = true;
                    try
                    {
                        LoadCommands();
                    }
                    finally
                    {
                        // Reset in finally, so a LoadCommands that throws leaves the flag clear
                        // and the next read retries.
                        _loadingCommands = false;
                    }
                }
                return _commands;
            }
            // Assigning a non-empty collection means LoadCommands is never called for it.
            set => _commands = value;
        }

        /// <summary>
        /// Unlike Commands, this is never filled lazily; it holds whatever callers add and is
        /// disposed with the module.
        /// </summary>
        public CommandInstanceCollection MenuItemsCommands
        {
            get => _menuItemsCommands;
            set => _menuItemsCommands = value;
        }

        public CommandObserverCollection MenuItemsCommandObservers
        {
            get => _menuItemsCommandObservers;
            set => _menuItemsCommandObservers = value;
        }

        /// <summary>
        /// Gets the EventHandlerCollection for this module.
        /// </summary>
        public EventHandlerCollection EventHandlers => _eventHandlers;

        /// <summary>
        /// Gets or sets the EntitySearchItemCollection this module provides.
        /// </summary>
        public EntitySearchItemCollection EntitySearchItems
        {
            get
            {
                if (_entitySearchItems == null)
                {
                    _entitySearchItems = new EntitySearchItemCollection();
                }
                return _entitySearchItems;
            }
            set => _entitySearchItems = value;
        }

        /// <summary>
        /// Gets the module display order.
        /// </summary>
        public int DisplayOrder
        {
            get => _displayOrder;
            set => _displayOrder = value;
        }

        /// <summary>
        /// Gets whether the module should be displayed.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            protected set => _isVisible = value;
        }

        #endregion Properties
    }
}
