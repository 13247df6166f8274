/*
 * Supplies the objects that the framework's add-in, module, explorer and window contracts call
 * into. The console's AddModule gives its command bars to each navigation item, and the module's
 * CreateExplorer keeps those bars and builds an InventoryExplorer. That explorer logs each core
 * hook in Calls, so tests can check the order in which the framework drives it. The module also
 * counts its lifecycle hooks, registers secured operations and commands, and sets static signals
 * when its background tasks run. The editor form stands in for a window the framework activates
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BrariVan.Application.Framework.AOM;
using BrariVan.Core.Security;

// What an add-in writer and a host supply: add-ins, modules, explorers, an editor form and a console form.
namespace BrariVan.Application.TechnicianClient.AddIn.Inventory
{
    public class InventoryAddIn : ApplicationAddIn
    {
        public override int NameMetadataId { get { return 100; } }

        /// <summary>
        /// Counts InitializeCore calls, so tests can check how often the base class runs it.
        /// </summary>
        public int InitializeCoreCalls { get; private set; }

        protected override void InitializeCore() { InitializeCoreCalls++; }

        protected override void DisposeCore() { }

        /// <summary>
        /// Loads exactly one module under the inventory module name. DashboardAddIn overrides this
        /// to load a home-page module instead.
        /// </summary>
        public override void LoadModules()
        {
            AddModule(new InventoryModule(this));
        }
    }

    public class UnlicensedAddIn : InventoryAddIn
    {
        /// <summary>
        /// Reports itself unlicensed while keeping all other inventory behaviour.
        /// </summary>
        public override bool IsLicensed { get { return false; } }
    }

    public class InventoryModule : ApplicationModule, IPreLoginBackgroundTaskRunnable, IPostLoginBackgroundTaskRunnable
    {
        /// <summary>
        /// Process-wide signals set by the background task methods. They start unset and nothing
        /// here resets them, so once a task has run they stay signalled for later tests.
        /// </summary>
        public static readonly ManualResetEvent PreLoginRan = new ManualResetEvent(false);
        public static readonly ManualResetEvent PostLoginRan = new ManualResetEvent(false);

        /// <summary>
        /// Defaults to the inventory module name. The two-argument constructor lets the same class
        /// register under other names, such as help desk or home page.
        /// </summary>
        public InventoryModule(ApplicationAddIn addIn) : this(ApplicationIntegration.InventoryModuleName, addIn) { }

        public InventoryModule(string name, ApplicationAddIn addIn) : base(name, addIn) { }

        public int InitializeCoreCalls;
        public int RegisterCalls;
        public int LoadCommandsCalls;
        public int NewAssetExecutions;
        public CommandBarCollection ExplorerCommandBars;

        public override int NameMetadataId { get { return 201; } }
        public override int MenuNameMetadataId { get { return 201; } }
        /// <summary>
        /// A nested anonymous object, so the bindings below can map both a top-level property and
        /// the dotted path Owner.Name.
        /// </summary>
        public override object EntityObject { get { return new { DisplayName = "Laptop 7", Owner = new { Name = "bob" } }; } }
        public override CustomCommandArgumentBinding[] EntityArgumentBindings
        {
            // Each binding pairs a name with a property path on EntityObject, and the second one
            // reaches into the nested Owner object.
            get { return new[] { new CustomCommandArgumentBinding("DisplayName", "DisplayName"), new CustomCommandArgumentBinding("Owner", "Owner.Name") }; }
        }

        protected override void InitializeCore() { InitializeCoreCalls++; }
        protected override void DisposeCore() { }

        public override void RegisterSecureableOperations()
        {
            RegisterCalls++;
            // Adds the two operations only on the first call, so repeated registration does not
            // duplicate them in the module's collection. Every call still passes the collection to
            // TDE.Security.
            if (!SecureableOperations.Contains("Inventory.NewAsset"))
            {
                SecureableOperations.Add(new SecurableOperation("Inventory.NewAsset"));
                SecureableOperations.Add(new SecurableOperation("Inventory.DeleteAsset"));
            }
            TDE.Security.RegisterSecurableOperations(SecureableOperations);
        }

        /// <summary>
        /// This method and LoadBindings expose protected base helpers so tests can call them.
        /// </summary>
        public bool HasPermission(string operation) { return HasOperationPermission(operation); }

        public static CustomCommandArgumentBinding[] LoadBindings(BrariVan.Core.Configuration.ConfigurationSection section)
        {
            return LoadEntityArgumentBindings(section);
        }

        public override IExplorer CreateExplorer(CommandBarCollection commandBars)
        {
            // Keeps the bars it received so a test can check they are the console's own
            // collection.
            ExplorerCommandBars = commandBars;
            return new InventoryExplorer(this, commandBars);
        }

        /// <summary>
        /// Passes null for the bars, which ConsoleForm.AddModule assigns afterwards.
        /// </summary>
        public override NavigationBarItem CreateNavigationBarItem() { return new NavigationBarItem(this, null); }

        protected override void LoadCommands()
        {
            LoadCommandsCalls++;
            // The command names match the CommandHandler attributes below. One handler is public
            // and counts executions, and the other is private and throws, giving tests both a
            // succeeding and a failing command.
            Commands.Add(new ApplicationCommand("NewAsset", this));
            Commands.Add(new ApplicationCommand("Failing", this));
        }

        [CommandHandler("NewAsset")]
        public void OnNewAsset(object sender, CommandExecutionEventArgs e) { NewAssetExecutions++; }

        [CommandHandler("Failing")]
        private void OnFailing(object sender, CommandExecutionEventArgs e) { throw new InvalidOperationException("boom"); }

        public void ExecutePreLoginBackgroundTasks() { PreLoginRan.Set(); }
        public void PreLoginBackgroundTaskCompleted() { }
        public void ExecutePostLoginBackgroundTasks() { PostLoginRan.Set(); }
        public void PostLoginBackgroundTaskCompleted() { }
        /// <summary>
        /// Explicit implementation, so the background-task interfaces read the module's own Name.
        /// </summary>
        string IBackgroundTaskRunnable.Name { get { return Name; } }
    }

    public class InventoryExplorer : ApplicationExplorer
    {
        public InventoryExplorer(ApplicationModule module, CommandBarCollection commandBars) : base(module, commandBars) { }

        /// <summary>
        /// Ordered log of the core hooks that the base explorer calls.
        /// </summary>
        public List<string> Calls = new List<string>();

        /// <summary>
        /// Views, entities and controls are all null, because these tests exercise only the
        /// explorer lifecycle.
        /// </summary>
        public override UserControl NavigationBarPanel { get { return null; } }
        public override EntityCollection SelectedEntities { get { return null; } }
        public override EntityCollection Entities { get { return null; } }
        public override ExplorerViewCollection Views { get { return null; } }
        public override UserControl BrowseControl { get { return null; } }
        public override object BrowseGrid { get { return null; } }
        protected override void InitializeCore() { Calls.Add("Initialize"); }
        protected override void ActivateCore() { Calls.Add("Activate"); }
        protected override void DeactivateCore() { Calls.Add("Deactivate"); }
        protected override void CloseCore() { Calls.Add("Close"); }
        protected override void DisposeCore() { Calls.Add("Dispose"); }
    }

    public class ConsoleForm : Form, IApplicationConsole
    {
        public ConsoleForm()
        {
            // The form owns this collection and adds the four main bars to it. AddModule hands
            // this same object to every navigation item.
            CommandBars = new CommandBarCollection(this);
            CommandBars.Add(MainMenuBar);
            CommandBars.Add(MainToolBar);
            CommandBars.Add(MainStatusBar);
            CommandBars.Add(MainNavigationBar);
        }

        public string Identifier { get { return "Console"; } }
        /// <summary>
        /// Delegates to TDE instead of tracking its own value, so the console and TDE report the
        /// same explorer.
        /// </summary>
        public IExplorer ActiveExplorer { get { return TDE.ActiveExplorer; } }
        public CommandBarCollection CommandBars { get; private set; }
        public MainMenuBar MainMenuBar { get; } = new MainMenuBar();
        public MainNavigationBar MainNavigationBar { get; } = new MainNavigationBar();
        public MainStatusBar MainStatusBar { get; } = new MainStatusBar();
        public MainToolBar MainToolBar { get; } = new MainToolBar();
        public Form ConsoleWindowForm { get { return this; } }
        /// <summary>
        /// These host hooks do nothing, because the tests open explorers through navigation items
        /// and not through the console.
        /// </summary>
        public void ActivateModule(ApplicationModule applicationModule) { }
        public IExplorer GetExplorer(ApplicationModule applicationModule) { return null; }

        /// <summary>Adds a module's navigation-bar item, as the host does.</summary>
        public NavigationBarItem AddModule(ApplicationModule module)
        {
            NavigationBarItem item = module.CreateNavigationBarItem();
            // Set before the item can be clicked, because ExplorerTests expects the explorer to
            // receive exactly this collection.
            item.CommandBars = CommandBars;
            MainNavigationBar.Add(item);
            return item;
        }
    }

    public class AssetEntity : ApplicationEntity
    {
        public AssetEntity(object asset) : base(asset, EditableObjectChangeType.Create) { }

        public int EditorsCreated;

        protected override IEditor CreateEditorCore()
        {
            EditorsCreated++;
            // Counts each editor built and names it after the wrapped object's text, so a test can
            // match an editor to its entity.
            return new AssetEditor { Identifier = BomObject.ToString() };
        }
    }

    public class AssetEditor : Form, IEditor
    {
        public string Identifier { get; set; }
        public bool RefuseClose { get; set; }

        /// <summary>
        /// Events with empty accessors: handlers can be attached, but they are dropped and never
        /// raised.
        /// </summary>
        public event EventHandler<EditableObjectChangeEventArgs> Saved { add { } remove { } }
        public event EventHandler<EditableObjectChangeEventArgs> Saving { add { } remove { } }
        public event EventHandler<EditableObjectChangeEventArgs> Deleted { add { } remove { } }
        public event EventHandler<EditableObjectChangeEventArgs> Validated { add { } remove { } }
        public event EventHandler Deactivated { add { } remove { } }
        public event EventHandler<CaptionChangeEventArgs> CaptionChanged { add { } remove { } }

        public ApplicationEntity Entity { get { return null; } }
        public bool IsDirty { get { return false; } }
        public bool IsReadOnly { get { return false; } }
        public string WindowName { get; set; }
        public string WindowIdentifier { get { return Identifier; } set { Identifier = value; } }
        public string WindowCaption { get { return Text; } set { Text = value; } }
        public bool IsActivated { get; private set; }
        public CommandBarCollection CommandBars { get { return null; } }
        public Point WindowLocation { get { return Location; } set { Location = value; } }

        public void Save() { }
        public void Delete() { }

        /// <summary>
        /// If an Activated handler calls back into Activate, this flag makes the nested call return
        /// at once instead of recursing.
        /// </summary>
        private bool _activating;

        /// <summary>Shows the form and raises Activated, as a window system does on activation.</summary>
        void IWindow.Activate()
        {
            if (_activating) return;
            _activating = true;
            Show();
            OnActivated(EventArgs.Empty);
            IsActivated = true;
            _activating = false;
        }

        /// <summary>
        /// These overloads only change IsActivated. They neither show the form nor raise events,
        /// whatever the flag argument says.
        /// </summary>
        public void Activate(bool raiseActivatedEvent) { IsActivated = true; }
        void IWindow.Deactivate() { IsActivated = false; }
        public void Deactivate(bool raiseDeactivatedEvent) { IsActivated = false; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Lets a test make the editor refuse to close by setting RefuseClose before calling
            // Close.
            e.Cancel = RefuseClose;
            base.OnFormClosing(e);
        }
    }
}

namespace BrariVan.Application.TechnicianClient.AddIn.Dashboard
{
    /// <summary>
    /// Reuses the inventory add-in but loads one module under the home-page name, which the
    /// integration facade returns as HomePageModule.
    /// </summary>
    public class DashboardAddIn : Inventory.InventoryAddIn
    {
        public override void LoadModules()
        {
            AddModule(new Inventory.InventoryModule(ApplicationIntegration.HomePageModuleName, this));
        }
    }
}
