/*
 * Exercises the command-bar object model through its public members only. Each test builds a bar
 * or an item, subscribes to its collection events, adds and removes entries, then checks both the
 * returned objects and the recorded event arguments. Menu items are added by caption or by a
 * numeric label id, with a position, an order or a neighbour name. Tool, status and navigation
 * bars are checked for lookup and removal by name, and the bar collection is read through a
 * ConsoleForm. The last test drives an item's enabled, visible and click state through the
 * ToolStripMenuItem it wraps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Menu, tool, status and navigation bars, the console's bar collection, application items.
    /// </summary>
    public class CommandBarTests
    {
        [Fact]
        public void MenuBar_AddsByCaptionAndLabelIdWithPlacementAndRemoves()
        {
            MainMenuBar menuBar = new MainMenuBar();
            List<MenuBarItemEventArgs> added = new List<MenuBarItemEventArgs>();
            List<string> removed = new List<string>();
            // The handlers are attached before any Add so that every event, including the first,
            // lands in the lists that the assertions index by position.
            menuBar.Items.ItemAdded += (s, e) => added.Add(e);
            menuBar.Items.ItemRemoved += (s, e) => removed.Add(e.Item.Name);

            MenuBarItem file = menuBar.Add("File", "File");
            // Adding by numeric id with an order gives the item that id as its MetadataId and, as
            // asserted below, an empty Caption.
            MenuBarItem tools = menuBar.Add("Tools", 4726, 3);
            menuBar.Add("Help", "Help", ItemPosition.Last);
            menuBar.AddAfter("View", "View", "File");
            menuBar.AddBefore("Window", 4725, "Help");

            // Adding a name that already exists returns the existing item, ignores the new caption
            // and raises no ItemAdded. That is why the count stays at five, one per distinct name.
            Assert.Same(file, menuBar.Add("File", "Another caption"));
            Assert.Equal(5, added.Count);
            // added[0] is File, which was added with no position argument, so the default
            // placement recorded in its event args is Last.
            Assert.Equal(ItemPosition.Last, added[0].Position);
            Assert.Equal(3, added[1].Order);
            Assert.Equal(4726, added[1].MetadataId);
            Assert.Equal(4726, tools.MetadataId);
            Assert.Equal("", tools.Caption);
            // The adds run in the order File, Tools, Help, View, Window, so index 3 is the
            // AddAfter call and carries its neighbour name, and index 4 is the AddBefore call.
            Assert.Equal("File", added[3].AfterItemName);
            Assert.Equal("Help", added[4].BeforeItemName);
            // The indexer returns null for an unknown name rather than throwing.
            Assert.Null(menuBar["Missing"]);
            // An empty item name is refused.
            Assert.Throws<ArgumentException>(() => menuBar.Add("", "Empty"));

            Assert.True(menuBar.Items.Remove("View"));
            // View is removed twice, but only one ItemRemoved is recorded; the second call raises
            // no further event.
            Assert.True(menuBar.Items.Remove("View"));
            Assert.Equal(new[] { "View" }, removed);
        }

        [Fact]
        public void MenuBarItem_HoldsSubItemsAndSeparators()
        {
            MenuBarItem help = new MainMenuBar().Add("Help", "Help");
            List<MenuBarItemEventArgs> added = new List<MenuBarItemEventArgs>();
            help.Items.ItemAdded += (s, e) => added.Add(e);

            MenuBarItem about = help.Add("Help.About", "About", 2);
            // The separator is placed First and is the second add on this item, so added[1]
            // describes it.
            MenuBarItem separator = help.AddSeparator("Help.Separator", ItemPosition.First);
            help.Add("Help.Contents", 4723);

            Assert.Same(about, help["Help.About"]);
            // FullName joins the parent's name and the item's own name with a dot. The child's
            // name already starts with "Help.", which produces the doubled prefix.
            Assert.Equal("Help.Help.About", about.FullName);
            Assert.True(separator.IsSeparator);
            Assert.True(added[1].IsSeparator);
            Assert.Equal(ItemPosition.First, added[1].Position);
            // Remove on an item drops the sub-item from the item's name lookup.
            help.Remove("Help.About");
            Assert.Null(help["Help.About"]);
        }

        [Fact]
        public void ToolStatusAndNavigationBars_KeepTheirItems()
        {
            MainToolBar toolBar = new MainToolBar();
            List<string> toolEvents = new List<string>();
            toolBar.Items.ItemAdded += (s, e) => toolEvents.Add("+" + e.Item.Name);
            toolBar.Items.ItemRemoved += (s, e) => toolEvents.Add("-" + e.Item.Name);
            ToolBarItem search = toolBar.Add("Search", new TextBox());
            Assert.Same(search, toolBar["Search"]);
            toolBar.Remove("Search");
            Assert.Null(toolBar["Search"]);
            Assert.Equal(new[] { "+Search", "-Search" }, toolEvents);
            // A null control is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => toolBar.Add("Empty", null));

            MainStatusBar statusBar = new MainStatusBar();
            StatusBarItem user = statusBar.Add("User", "User", "Signed in as bob");
            Assert.Same(user, statusBar["User"]);
            Assert.Equal("Signed in as bob", user.Message);

            MainNavigationBar navigationBar = new MainNavigationBar();
            // An empty navigation bar reports no first item.
            Assert.Null(navigationBar.FirstItem);
            InventoryAddIn addIn = new InventoryAddIn();
            // This module is built without a name, yet the lookup by InventoryModuleName below
            // finds it, so that is the name it receives. The second module is given the help-desk
            // name explicitly.
            NavigationBarItem first = new NavigationBarItem(new InventoryModule(addIn), null);
            navigationBar.Add(first);
            navigationBar.Add(new NavigationBarItem(new InventoryModule(ApplicationIntegration.HelpDeskModuleName, addIn), null));
            List<NavigationBarItem> containers = new List<NavigationBarItem>();
            // The handler is attached after both Add calls, so the list records only
            // container-control events.
            navigationBar.ContainerControlAdded += (s, e) => containers.Add(e.Item);
            Panel panel = new Panel();
            navigationBar.AddContainerControl(first, panel);
            // Passing null clears the container control without raising ContainerControlAdded. The
            // single-entry list and the null ContainerControl below show this.
            navigationBar.AddContainerControl(first, null);

            Assert.Same(first, navigationBar.FirstItem);
            Assert.Same(first, navigationBar[ApplicationIntegration.InventoryModuleName]);
            Assert.Equal(new[] { first }, containers);
            Assert.Null(first.ContainerControl);
        }

        [Fact]
        public void CommandBarCollection_FindsBarsByNameAndKnowsItsConsole()
        {
            // ConsoleForm is disposable, so each test creates it inside a using block to release
            // its window resources.
            using (ConsoleForm console = new ConsoleForm())
            {
                Assert.Same(console.MainMenuBar, console.CommandBars[CommandBarName.MenuBar]);
                // A bar can be looked up either by CommandBarName or by the matching string.
                Assert.Same(console.MainNavigationBar, console.CommandBars["NavigationBar"]);
                Assert.Same(console.MainStatusBar, console.CommandBars[CommandBarName.StatusBar]);
                Assert.Equal("Console", console.CommandBars.ConsoleIdentifier);
                Assert.Same(console, console.CommandBars.ParentForm);
                // The console already holds a main menu bar, so adding another one is refused with
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => console.CommandBars.Add(new MainMenuBar()));
            }
        }

        [Fact]
        public void ApplicationItem_FollowsItsToolStripItemAndRaisesItsEvents()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            MenuBarItem parent = new MenuBarItem("Tools", "Tools");
            // This item wraps menuItem and has parent as its parent; FullName is built from that
            // parent.
            MenuBarItem item = new MenuBarItem("Audit", "Audit", menuItem, parent);
            List<string> events = new List<string>();
            item.StateChangeEvent += (s, e) => events.Add("Enabled=" + e.IsEnabled);
            item.VisibilityChangeEvent += (s, e) => events.Add("Visible=" + e.IsVisible);
            item.Click += (s, e) => events.Add("Click:" + e.Item.Name);

            // Setting Enabled and then Visible writes through to the wrapped menu item. It raises
            // the state event and then the visibility event, before Clicked raises Click.
            item.Enabled = false;
            item.Visible = false;
            item.Clicked(this, EventArgs.Empty);

            Assert.False(menuItem.Enabled);
            Assert.False(item.Enabled);
            // Hiding the item maps to the ToolStripItem's Available property.
            Assert.False(menuItem.Available);
            Assert.Equal(new[] { "Enabled=False", "Visible=False", "Click:Audit" }, events);
            Assert.Equal("Tools.Audit", item.FullName);
            Assert.Equal("Tools", parent.FullName);

            // An item created without a ToolStripItem keeps reporting Enabled as false, even after
            // it is set to true.
            MenuBarItem untagged = new MenuBarItem("Plain", "Plain");
            untagged.Enabled = true;
            Assert.False(untagged.Enabled);

            // CreateKey joins the type name, the hash code and today's date with "::". It ends
            // with a dash, six digits, a dot and two digits, as the two assertions check.
            string key = ApplicationItem.CreateKey(item);
            Assert.StartsWith("MenuBarItem::" + item.GetHashCode() + "::" + DateTime.Now.ToString("yyyyMMdd"), key);
            Assert.Matches(@"-\d{6}\.\d{2}$", key);
        }
    }
}
