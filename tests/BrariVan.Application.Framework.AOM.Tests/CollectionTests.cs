/*
 * Tests the framework's keyed collections on their own, without a TestEnvironment: opened forms,
 * entities, explorer views, search items, editor pages, application items, modules, explorers and
 * editors. Most tests subscribe to a collection's events, record each raise in a list and compare
 * the whole list at the end, so the order and count of events are checked as well as the contents.
 * Page is a minimal IEditorPage whose localized name equals its PageName, which lets the editor
 * page registry be tested without a real editor.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.DataAccess;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// The framework's registries and collections with their events.
    /// </summary>
    public class CollectionTests
    {
        /// <summary>
        /// Every member returns a fixed value or the settable property behind it; PageName is the
        /// only one the registry test relies on.
        /// </summary>
        private sealed class Page : UserControl, IEditorPage
        {
            public string PageName { get; set; }
            public string LocalizedPageName { get { return PageName; } }
            public object EntityObject { get; set; }
            public int PositionIndex { get { return 0; } }
            public bool IsDirty { get { return false; } }
            public UserControl UserControl { get { return this; } }
            public void Save(DBSession dbSession) { }
        }

        [Fact]
        public void OpenedForms_RaiseAddedAndRemoved()
        {
            OpenedFormsCollection forms = new OpenedFormsCollection();
            List<string> events = new List<string>();
            // Raises are recorded as '+key' or '-key' so that one comparison checks their order.
            forms.OpenedFormAdded += (s, e) => events.Add("+" + e.FormKey);
            forms.OpenedFormRemoved += (s, e) => events.Add("-" + e.FormKey);
            Form form = new Form();

            forms["asset-7"] = form;
            Assert.Same(form, forms["asset-7"]);
            Assert.True(forms.Remove("asset-7"));
            // Removing an absent key returns false and adds no event to the list.
            Assert.False(forms.Remove("asset-7"));
            forms.Add("asset-8", form);
            // Dispose disposes the form still held and empties the collection, but the expected
            // list shows it raises no removed event for asset-8.
            forms.Dispose();

            Assert.Equal(new[] { "+asset-7", "-asset-7", "+asset-8" }, events);
            Assert.True(form.IsDisposed);
            Assert.Empty(forms);
        }

        [Fact]
        public void EntitiesAndExplorerViews_IndexerReplacesTheValueOfAnExistingKey()
        {
            AssetEntity replacement = new AssetEntity("asset-7b");
            // Assigning through the indexer to an existing key replaces the value, so each
            // collection ends with one entry, not two.
            EntityCollection entities = new EntityCollection { ["asset-7"] = new AssetEntity("asset-7") };
            entities["asset-7"] = replacement;
            ExplorerView view = new ExplorerView();
            ExplorerViewCollection views = new ExplorerViewCollection { ["All"] = new ExplorerView() };
            views["All"] = view;

            Assert.Same(replacement, Assert.Single(entities).Value);
            Assert.Same(view, Assert.Single(views).Value);
        }

        [Fact]
        public void EntitySearchItems_ReplaceBySameKeyAndFindByDisplayName()
        {
            EntitySearchItemCollection items = new EntitySearchItemCollection();
            EntitySearchItem first = new EntitySearchItem { Key = "Assets", DisplayName = "Assets" };
            EntitySearchItem replacement = new EntitySearchItem { Key = "Assets", DisplayName = "All assets", HelpContextId = 42 };

            // The second item has the same Key, so it replaces the first; the old display name
            // 'Assets' is then no longer found.
            items.Add(first);
            items.Add(replacement);

            Assert.Single(items);
            Assert.Same(replacement, items.GetSearchItemByDisplayName("All assets"));
            Assert.Null(items.GetSearchItemByDisplayName("Assets"));
            // Clone returns a new instance that carries Key, DisplayName and HelpContextId.
            EntitySearchItem clone = replacement.Clone();
            Assert.NotSame(replacement, clone);
            Assert.Equal("Assets", clone.Key);
            Assert.Equal("All assets", clone.DisplayName);
            Assert.Equal(42, clone.HelpContextId);
        }

        [Fact]
        public void EditorPages_AreKeyedByPageName()
        {
            // The registry keys pages by PageName and rejects a null page with
            // ArgumentNullException.
            EditorPageRegistry pages = new EditorPageRegistry { new Page { PageName = "General" } };

            Assert.Equal("General", pages["General"].PageName);
            Assert.Throws<System.ArgumentNullException>(() => pages.Add(null));
        }

        [Fact]
        public void ApplicationItems_AreAddedOnceWithAnEvent()
        {
            ApplicationItemCollection items = new ApplicationItemCollection();
            List<ApplicationItem> added = new List<ApplicationItem>();
            items.ItemAdded += (s, e) => added.Add(e.Item);
            MenuBarItem item = new MenuBarItem("Audit", "Audit");

            // Adding the same item twice stores it once, and ItemAdded fires only for the first
            // add.
            items.Add(item);
            items.Add(item);

            Assert.Single(items);
            Assert.Equal(new ApplicationItem[] { item }, added);
            Assert.Same(item, items["Audit"]);

            ItemCollectionBase<MenuBarItem> list = new ItemCollectionBase<MenuBarItem>();
            // Built with a parent and an existing list, the collection acts as a view: items added
            // to the list appear in it.
            ItemCollectionBase<MenuBarItem> view = new ItemCollectionBase<MenuBarItem>("parent", list);
            list.Add(item);
            Assert.Equal(new[] { item }, view);
            Assert.Equal("parent", view.Parent);
            MenuBarItem other = new MenuBarItem("Close", "Close");
            ItemCollectionBase<MenuBarItem> target = new ItemCollectionBase<MenuBarItem> { other };
            // CopyTo without an index inserts at the front, and with index 2 inserts at that
            // position: {other} becomes {item, other} and then {item, other, item}.
            list.CopyTo(target);
            list.CopyTo(target, 2);
            Assert.Equal(new[] { item, other, item }, target);
        }

        [Fact]
        public void ModulesExplorersAndEditors_RaiseTheirEvents()
        {
            InventoryAddIn addIn = new InventoryAddIn();
            ApplicationModuleCollection modules = new ApplicationModuleCollection();
            List<string> events = new List<string>();
            modules.ModuleAdded += (s, e) => events.Add("+" + e.Name);
            modules.ModuleRemoved += (s, e) => events.Add("-" + e.Name);
            InventoryModule inventory = new InventoryModule(addIn);
            // Both modules belong to one add-in and differ only by name.
            InventoryModule helpDesk = new InventoryModule(ApplicationIntegration.HelpDeskModuleName, addIn);
            modules.Add(inventory);
            modules.Add(helpDesk);
            // The integer indexer follows insertion order and returns null past the end instead of
            // throwing.
            Assert.Same(helpDesk, modules[1]);
            Assert.Null(modules[2]);
            // Remove works by module name; the second call returns false and raises no event.
            Assert.True(modules.Remove(ApplicationIntegration.InventoryModuleName));
            Assert.False(modules.Remove(ApplicationIntegration.InventoryModuleName));
            Assert.Equal(new[] { "+" + inventory.Name, "+" + helpDesk.Name, "-" + inventory.Name }, events);

            using (ConsoleForm console = new ConsoleForm())
            {
                ExplorerCollection explorers = new ExplorerCollection();
                // The explorer is built on the command bars of a ConsoleForm, which is disposed
                // when the explorer checks end.
                IExplorer explorer = inventory.CreateExplorer(console.CommandBars);
                explorers.ExplorerAdded += (s, e) => events.Add("explorer+");
                explorers.ExplorerRemoved += (s, e) => events.Add("explorer-");
                explorers.Add(explorer);
                Assert.True(explorers.Remove(explorer));
                Assert.False(explorers.Remove(explorer));
            }

            EditorCollection editors = new EditorCollection();
            editors.EditorAdded += (s, e) => events.Add("editor+");
            editors.EditorRemoved += (s, e) => events.Add("editor-");
            using (AssetEditor editor = new AssetEditor())
            {
                editors.Add(editor);
                // The clone is a separate collection, so removing the editor from the original
                // leaves it in the copy.
                EditorCollection copy = editors.Clone();
                Assert.True(editors.Remove(editor));
                Assert.False(editors.Remove(editor));
                Assert.Equal(new IEditor[] { editor }, copy);
            }

            // The first three entries are the module events, so entries 3 to 6 must be exactly one
            // add and one remove each for the explorer and the editor. This shows that the failed
            // removals raised nothing.
            Assert.Equal(new[] { "explorer+", "explorer-", "editor+", "editor-" }, events.GetRange(3, 4));
        }
    }
}
