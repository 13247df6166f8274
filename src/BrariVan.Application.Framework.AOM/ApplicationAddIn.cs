//-----------------------------------------------------------------------
// <summary>
//   Add-In interface and abstract class.
// </summary>
//-----------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Localization;
using BrariVan.Core.Security;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Add-In abstract class.
    /// </summary>
    [DesignerCategory("Code")]
    public abstract class ApplicationAddIn : Component, IDisposable
    {
        private bool loaded;
        private ConfigurationSection configuration;
        private bool isDisposed;

        #region Private and Protected Data Members

        private const string DefaultFriendlyName = "Unknown";

        private const string AddInFriendlyNameParam = "FriendlyName";
        private const string AddInDescriptionParam = "Description";

        private const string ModuleResourceLibraryParam = "resourceLibraryName";
        private const string EnableCustomizedValuesParam = "enableCustomizedValues";

        #endregion Private and Protected Data Members

        #region Abstract Methods

        /// <summary>
        /// Perform Dispose operations on add-in instance.
        /// </summary>
        protected abstract void DisposeCore();

        /// <summary>
        /// Perform Initialization operations on add-in - Invoked upon
        /// add-in activation.
        /// </summary>
        protected abstract void InitializeCore();

        /// <summary>
        /// Create the collection of application modules.
        /// </summary>
        public abstract void LoadModules();

        /// <summary>
        /// Gets the Name Metadata Id for this add-in.
        /// </summary>
        public abstract int NameMetadataId { get; }

        #endregion Abstract Methods

        #region Private and Protected Methods

        ~ApplicationAddIn()
        {
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ReleaseResources runs only on the first call made with disposing true. The flag is set
        /// on every call, and base.Dispose(disposing) is forwarded every time. From the finalizer
        /// (disposing false), managed members are not touched.
        /// </summary>
        private new void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    ReleaseResources();
                }
            }

            isDisposed = true;

            base.Dispose(disposing);
        }

        /// <summary>
        /// DisposeCore runs first so the derived add-in can still reach its modules, content item
        /// and DB session. If it ran later, derived cleanup would see an empty module collection
        /// and no session.
        /// </summary>
        private void ReleaseResources()
        {
            DisposeCore();

            foreach (ApplicationModule module in Modules.Values)
            {
                module.Dispose();
            }

            Modules.Clear();

            ContentItem = null;

            // This checks the field, not the property, because reading AddInDBSession opens a new
            // session when none exists. Using the property here would open a session only to close
            // it.
            if (_addInDBSession != null)
            {
                AddInDBSession.Close();
                // This clears the field through the setter, so a later read of AddInDBSession
                // opens a fresh session.
                AddInDBSession = null;
            }

            // Client add-in component
            base.Dispose();
        }

        #endregion Private and Protected Methods

        #region Constructor

        public ApplicationAddIn()
        {
        }

        #endregion Constructor
        #region Public Methods

        /// <summary>
        /// Add-In initialization entry point method.
        /// Called by the ApplicationManager when the add-in is
        /// deployed to complete the add-in initialization.
        /// </summary>
        /// <param name="configurationInfo">Configuration information.</param>
        public void Initialize(ConfigurationSection configurationInfo)
        {
            // set configuration
            Configuration = configurationInfo;

            // obtains a friendly name from the configuration parameters
            FriendlyName = configurationInfo.GetStringParameterValue(AddInFriendlyNameParam);

            // obtains the name from the dll namespace
            Name = GetType().FullName;

            // obtains the description from the configuration parameters
            Description = configurationInfo.GetStringParameterValue(AddInDescriptionParam);

            // InitializeCore runs last so derived code sees Configuration, FriendlyName, Name and
            // Description already set. Name is the runtime type's full name, so a subclass gets
            // its own namespace-qualified name, not this base class's.
            InitializeCore();
        }

        /// <summary>
        /// Add-In ApplicationModule initialization method.
        /// Called moments after this.Initialize();
        /// </summary>
        public void InitializeModules()
        {
            // Each module is initialized before its secureable operations are registered. The
            // display order is applied after both steps.
            foreach (ApplicationModule module in Modules.Values)
            {
                module.Initialize();
                module.RegisterSecureableOperations();

                // Hook up the display order of the module
                ConfigurationParameter modParam = Configuration.GetStringParameter(module.GetType().Name);
                if (modParam != null)
                {
                    string value = modParam.GetAttributeValue("displayOrder");
                    int displayOrder = 0;
                    // TryParse never throws, so a missing, empty or non-numeric displayOrder is
                    // skipped. For example, displayOrder="3" gives 3, while "abc" leaves the
                    // module's order unchanged.
                    if (Int32.TryParse(value, out displayOrder))
                    {
                        module.DisplayOrder = displayOrder;
                    }
                }
            }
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

        #region Protected Helper Methods

        /// <summary>
        /// Saves add-in configuration.
        /// </summary>
        /// <param name="addInConfiguration">ConfigurationSection instance holding add-in configuration.</param>
        public virtual void SaveConfiguration(ConfigurationSection addInConfiguration)
        {
            // The section must be a root section with the same Path and Name as the current
            // Configuration. Configuration is dereferenced here, so Initialize must have run
            // first. The exception carries the section name, or null when the argument itself is
            // null.
            if (addInConfiguration == null || !addInConfiguration.IsRoot ||
                !addInConfiguration.Path.Equals(Configuration.Path) || !addInConfiguration.Name.Equals(Configuration.Name))
            {
                throw new ConfigurationException(ConfigurationErrorCode.InvalidConfigurationSection,
                    addInConfiguration != null ? addInConfiguration.Name : null);
            }

            // The container class is fixed, so every add-in writes into this same container
            // section whatever its own type.
            string containerClass = "BrariVan.Application.TechnicianClient.AddIn";

            // Locate all configuration sections for Ramp and replace the ones that match
            ConfigurationLocator rampLocator = ConfigurationLocatorFactory.GetRampConfigurationLocator(containerClass);

            using (Configuration config = ConfigurationFactory.GetInstance())
            {
                // replace the entire section representing the add-in configuration
                ConfigurationSection container = config.GetRootSection(rampLocator);

                // A missing container throws instead of being created.
                if (container == null)
                {
                    throw new ConfigurationException(ErrorCode.NoConfigurationValue, containerClass);
                }

                // set the add-in configuration
                container.SetSubsection(addInConfiguration);

                // save all client configuration to the client configuration node
                config.SetSection(rampLocator, container);

                // Configuration is replaced only after SetSection returns. If saving throws, the
                // in-memory Configuration keeps the previous section.
                Configuration = addInConfiguration;
            }
        }

        /// <summary>
        /// Adds application module to the add-in module collection.
        /// </summary>
        /// <param name="module">Module instance.</param>
        /// <returns>Assigned module instance or null is something went wrong.</returns>
        protected ApplicationModule AddModule(ApplicationModule module)
        {
            // A null module is ignored and null is returned. A non-null module is added both to
            // this add-in's Modules and to TDE.Modules.
            if (module != null)
            {
                Modules.Add(module);
                TDE.Modules.Add(module);
                return module;
            }

            return null;
        }
        #endregion Protected Helper Methods
        #region Public Interface Methods

        /// <summary>
        /// Shows a dialog form, given formatting directives.
        /// </summary>
        /// <param name="messageMetadataId">Metadata identifier for the format string.</param>
        /// <param name="captionMetadataId">Metadata identifier for a caption.</param>
        /// <param name="dialogButtons">MessageBoxButtons.</param>
        /// <param name="dialogIcon">MessageBoxIcon.</param>
        /// <param name="messageArgs">Message formatting arguments.</param>
        /// <returns>DialogResult.</returns>
        public DialogResult ShowDialog(int messageMetadataId, int captionMetadataId,
            MessageBoxButtons dialogButtons, MessageBoxIcon dialogIcon, params Object[] messageArgs)
        {
            string messageFormat = Localizer[messageMetadataId];
            // The placeholders in the localized format must match messageArgs. For example, "{0}
            // of {1}" needs two arguments, otherwise String.Format throws FormatException.
            string message = String.Format(messageFormat, messageArgs);

            string captionLocalized = Localizer[captionMetadataId];
            string caption = TDE.ProductName;

            // The caption falls back to TDE.ProductName when the id is zero or negative, or when
            // the localized text is null or only whitespace.
            if (captionMetadataId > 0 && captionLocalized != null && captionLocalized.Trim().Length > 0)
            {
                caption = captionLocalized;
            }

            return TDE.ShowDialog(message, caption, dialogButtons, dialogIcon);
        }

        /// <summary>
        /// Shows a status message on the main form.
        /// </summary>
        /// <param name="statusMessageMetadataId">Metadata identifier for the format string.</param>
        /// <param name="messageArgs">Message formatting arguments.</param>
        public void ShowStatus(int statusMessageMetadataId, params Object[] messageArgs)
        {
            string messageFormat = Localizer[statusMessageMetadataId];
            string message = String.Format(messageFormat, messageArgs);

            TDE.ShowStatus(message);
        }

        /// <summary>
        /// Clears status messages from main form.
        /// </summary>
        public void ClearStatus()
        {
            TDE.ClearStatus();
        }

        #endregion Public Interface Methods

        #region Private Member Variables

        /// <summary>
        /// A local variable to store add-in modules.
        /// </summary>
        private ApplicationModuleCollection _modules = new ApplicationModuleCollection();

        /// <summary>
        /// FriendlyName stays "Unknown" until Initialize overwrites it from configuration.
        /// </summary>
        private string _friendlyName = DefaultFriendlyName;
        private string _name = "";
        private string _localizedName;
        private string _description;
        private ApplicationItem _contentItem;

        private DBSession _addInDBSession;
        private ILocalizer _localizer;

        #endregion Private Member Variables

        #region Public Properties

        /// <summary>
        /// Gets a boolean value indicating whether the add-in is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return loaded; }
            set { loaded = value; }
        }

        /// <summary>
        /// Gets the ConfigurationSection instance holding add-in configuration.
        /// </summary>
        public ConfigurationSection Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        /// <summary>
        /// Gets the ApplicationModuleCollection instance holding a list of modules supported by the add-in.
        /// </summary>
        public ApplicationModuleCollection Modules => _modules;

        /// <summary>
        /// Gets whether the contained application modules are licensed.
        /// </summary>
        public virtual bool IsLicensed => true;

        /// <summary>
        /// Gets or sets the add-in description.
        /// </summary>
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// Gets or sets the add-in friendly name.
        /// </summary>
        public string FriendlyName
        {
            get => _friendlyName;
            set => _friendlyName = value;
        }

        /// <summary>
        /// Gets the add-in name.
        /// </summary>
        public string Name
        {
            get => _name;
            internal set => _name = value;
        }

        /// <summary>
        /// Gets the localized add-in name.
        /// </summary>
        public string LocalizedName
        {
            get
            {
                // The localized name is computed on first read and cached. Later changes to
                // Localizer or Name do not refresh it. Setting it to null forces a recompute on
                // the next read.
                if (_localizedName == null)
                {
                    _localizedName = Localizer.GetLabelLocalized(NameMetadataId, Name);
                }
                return _localizedName;
            }
            set => _localizedName = value;
        }

        /// <summary>
        /// Gets or sets the content ApplicationItem instance.
        /// </summary>
        public virtual ApplicationItem ContentItem
        {
            get => _contentItem;
            set => _contentItem = value;
        }

        /// <summary>
        /// Gets the AddIn DBSession.
        /// </summary>
        public DBSession AddInDBSession
        {
            get
            {
                if (_addInDBSession == null)
                {
                    // The session is opened with TDE.Credentials on first read and stays open
                    // until ReleaseResources closes it.
                    _addInDBSession = DBSession.OpenNew(TDE.Credentials);
                }
                return _addInDBSession;
            }
            set => _addInDBSession = value;
        }

        /// <summary>
        /// Gets the ILocalizer instance.
        /// </summary>
        public virtual ILocalizer Localizer
        {
            get
            {
                if (_localizer == null)
                {
                    // The default localizer is fetched only when none has been assigned through
                    // the setter.
                    _localizer = BrariVan.Core.Localization.Localization.GetDefaultLocalizer();
                }
                return _localizer;
            }
            set => _localizer = value;
        }

        #endregion Public Properties
    }
}
