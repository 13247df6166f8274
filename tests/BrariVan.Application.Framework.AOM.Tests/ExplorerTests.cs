/*
 * Drives explorers through the navigation-bar items of a test console and checks what TDE reports
 * afterwards: the active explorer, the explorer list and the order of its explorer events. It also
 * checks the integration facade's lookups of add-ins, modules and commands. Each test first adds
 * modules with ConsoleForm.AddModule, which gives each item the console's command bars. It then
 * either clicks the items or calls explorer methods directly, and its assertions fix the expected
 * lifecycle calls.
 */
using System;
using System.Collections.Generic;
using BrariVan.Application.TechnicianClient.AddIn.Dashboard;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Explorers opened from the navigation bar, and the integration facade.
    /// </summary>
    public class ExplorerTests
    {
        [Fact]
        public void NavigationBarItems_CreateActivateAndSwitchExplorers()
        {
            using (new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                InventoryAddIn addIn = new InventoryAddIn();
                InventoryModule inventory = new InventoryModule(addIn);
                // A second module on the same add-in, registered under the help-desk name, so that
                // clicking its item yields a different explorer from the inventory one.
                InventoryModule helpDesk = new InventoryModule(ApplicationIntegration.HelpDeskModuleName, addIn) { LocalizedName = "Help desk" };
                NavigationBarItem inventoryItem = console.AddModule(inventory);
                NavigationBarItem helpDeskItem = console.AddModule(helpDesk);
                List<string> events = new List<string>();
                // These handlers record the three active-explorer events in the order raised. The
                // test expects Changing first, then Before and Changed, each carrying the new
                // explorer's window name.
                TDE.ActiveExplorerChanging += (s, e) => events.Add("Changing");
                TDE.BeforeActiveExplorerChanged += (s, e) => events.Add("Before:" + e.Explorer.WindowName);
                TDE.ActiveExplorerChanged += (s, e) => events.Add("Changed:" + e.Explorer.WindowName);

                // The item is clicked twice. The second click on an already active explorer must
                // create nothing and raise nothing, since exactly one Initialize, one Activate and
                // one set of three events are expected below.
                inventoryItem.Clicked(console, EventArgs.Empty);
                InventoryExplorer first = (InventoryExplorer)TDE.ActiveExplorer;
                inventoryItem.Clicked(console, EventArgs.Empty);

                Assert.Same(first, inventoryItem.Explorer);
                Assert.Equal(new[] { "Initialize", "Activate" }, first.Calls);
                Assert.True(first.IsActivated);
                Assert.Equal(new[] { "Changing", "Before:Assets", "Changed:Assets" }, events);
                Assert.Equal(new IExplorer[] { first }, TDE.Explorers);
                // The module keeps the bars passed to CreateExplorer, and they must be the
                // console's own collection that AddModule put on the item.
                Assert.Same(console.CommandBars, inventory.ExplorerCommandBars);

                // Switching modules deactivates the first explorer and leaves only the new one
                // listed in TDE.Explorers. The first explorer records no Close or Dispose call.
                helpDeskItem.Clicked(console, EventArgs.Empty);

                Assert.Same(helpDeskItem.Explorer, TDE.ActiveExplorer);
                Assert.False(first.IsActivated);
                Assert.Equal(new[] { "Initialize", "Activate", "Deactivate" }, first.Calls);
                Assert.Equal(new[] { helpDeskItem.Explorer }, TDE.Explorers);
            }
        }

        [Fact]
        public void ActiveExplorerChanging_CanKeepTheCurrentExplorer()
        {
            using (new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                InventoryAddIn addIn = new InventoryAddIn();
                NavigationBarItem inventoryItem = console.AddModule(new InventoryModule(addIn));
                NavigationBarItem helpDeskItem = console.AddModule(new InventoryModule(ApplicationIntegration.HelpDeskModuleName, addIn) { LocalizedName = "Help desk" });
                inventoryItem.Clicked(console, EventArgs.Empty);
                // Setting Cancel in an ActiveExplorerChanging handler vetoes the switch. The
                // help-desk click must therefore leave the inventory explorer active and its own
                // explorer not activated.
                TDE.ActiveExplorerChanging += (s, e) => e.Cancel = true;

                helpDeskItem.Clicked(console, EventArgs.Empty);

                Assert.Same(inventoryItem.Explorer, TDE.ActiveExplorer);
                Assert.False(helpDeskItem.Explorer.IsActivated);
            }
        }

        [Fact]
        public void Explorer_DeactivatesChangesCaptionAndCloses()
        {
            using (new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                NavigationBarItem item = console.AddModule(new InventoryModule(new InventoryAddIn()));
                item.Clicked(console, EventArgs.Empty);
                InventoryExplorer explorer = (InventoryExplorer)item.Explorer;
                List<string> events = new List<string>();
                explorer.Deactivated += (s, e) => events.Add("Deactivated");
                explorer.CaptionChanged += (s, e) => events.Add("Caption:" + e.NewCaption);
                explorer.Closed += (s, e) => events.Add("Closed");

                // Deactivating the explorer directly, rather than by clicking another item, leaves
                // TDE with no active explorer at all.
                explorer.Deactivate();
                Assert.Null(TDE.ActiveExplorer);
                Assert.False(explorer.IsActivated);

                // The same caption is set twice, but only one CaptionChanged event is expected, so
                // setting an unchanged caption must raise nothing.
                explorer.WindowCaption = "Assets (3)";
                explorer.WindowCaption = "Assets (3)";
                explorer.Close();

                Assert.Equal(new[] { "Deactivated", "Caption:Assets (3)", "Closed" }, events);
                // Close is expected to run through to the explorer's DisposeCore, which logs
                // Dispose.
                Assert.Contains("Dispose", explorer.Calls);
            }
        }

        [Fact]
        public void Integration_FindsNamedAddInsModulesAndCommandsAndClicksHelpAbout()
        {
            using (new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                // Before any add-in is registered, the facade's lookups return null instead of
                // throwing.
                Assert.Null(TDE.Integration.InventoryAddIn);
                Assert.Null(TDE.Integration.NewAssetCommand);

                InventoryAddIn addIn = new InventoryAddIn();
                addIn.Initialize(new BrariVan.Core.Configuration.ConfigurationSection("Inventory"));
                TDE.AddIns.Add(addIn);
                // An add-in that is registered but has not loaded its modules still yields no
                // NewAsset command, because the command belongs to a module.
                Assert.Null(TDE.Integration.NewAssetCommand);
                addIn.LoadModules();
                NavigationBarItem item = console.AddModule(TDE.Integration.InventoryModule);
                item.Clicked(console, EventArgs.Empty);
                int clicks = 0;
                // A Help menu with a Help.About item is added by hand, and ShowHelpAboutDialog is
                // expected to raise that item's Click exactly once.
                console.MainMenuBar.Add("Help", "Help").Add("Help.About", "About").Click += (s, e) => clicks++;

                Assert.Same(addIn, TDE.Integration.InventoryAddIn);
                Assert.Null(TDE.Integration.HelpDeskAddIn);
                Assert.Null(TDE.Integration.HomePageModule);
                // DashboardAddIn loads its module under the home-page name, which is what the
                // facade's HomePageModule lookup returns.
                DashboardAddIn dashboard = new DashboardAddIn();
                dashboard.Initialize(new BrariVan.Core.Configuration.ConfigurationSection("Dashboard"));
                TDE.AddIns.Add(dashboard);
                dashboard.LoadModules();
                Assert.Same(dashboard.Modules[ApplicationIntegration.HomePageModuleName], TDE.Integration.HomePageModule);
                Assert.Equal("NewAsset", TDE.Integration.NewAssetCommand.Name);
                // Each read of NewAssetCommand yields a new instance, so two reads cannot be
                // compared by reference.
                Assert.NotSame(TDE.Integration.NewAssetCommand, TDE.Integration.NewAssetCommand);
                TDE.Integration.ShowHelpAboutDialog();
                Assert.Equal(1, clicks);
            }
        }
    }
}
