/*
 * Tests the add-in framework end to end against a configuration store built for each test. Each
 * test opens a TestEnvironment from XML add-in sections inside a using block, loads the add-ins
 * through TDE, and checks what loading, running, argument bindings, saving and localization
 * produce. LoadInventory is the shared entry point. It passes TestEnvironment.BehindLicenseCheck
 * before calling TDE.LoadAddIns, which is what separates a normal load from the refused load in
 * the second test. The wait handles on InventoryModule are static, so tests reset them first;
 * without that, a signal left by an earlier test could pass an assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.Configuration;
using BrariVan.Core.SessionManagement;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Add-ins loaded from the configuration store, run, localized and saved.
    /// </summary>
    public class AddInTests
    {
        /// <summary>
        /// Assembly-qualified, so the ClassName parameter below names a type in this test assembly;
        /// SaveConfiguration_WritesTheAddInSectionAndRefusesAForeignOne also expects this exact
        /// string to be written back.
        /// </summary>
        private static readonly string InventoryClass = typeof(InventoryAddIn).AssemblyQualifiedName;

        /// <summary>
        /// Three sections: a loadable add-in with a name, a description and a module parameter
        /// carrying displayOrder 2; one whose class does not exist; and one whose class is
        /// UnlicensedAddIn. Assert.Single on TDE.AddIns expects only Inventory to survive loading,
        /// so the other two must be skipped without making the whole load fail.
        /// </summary>
        private static readonly string AddIns =
            "<section name='Inventory'><parameter name='ClassName' value='" + InventoryClass + "' />" +
            "<parameter name='FriendlyName' value='Inventory' /><parameter name='Description' value='Assets and stock' />" +
            "<parameter name='InventoryModule' value='' displayOrder='2' /></section>" +
            "<section name='Missing'><parameter name='ClassName' value='Sample.MissingAddIn, Sample' /></section>" +
            "<section name='Unlicensed'><parameter name='ClassName' value='" + typeof(UnlicensedAddIn).AssemblyQualifiedName + "' /></section>";

        /// <summary>
        /// The add-in is looked up by its type's FullName, not by the section name 'Inventory'.
        /// Skipping BehindLicenseCheck makes the load throw ApplicationNotInitialized.
        /// </summary>
        private static InventoryAddIn LoadInventory()
        {
            TestEnvironment.BehindLicenseCheck();
            TDE.LoadAddIns();
            return (InventoryAddIn)TDE.AddIns[typeof(InventoryAddIn).FullName];
        }

        [Fact]
        public void LoadAddIns_CreatesConfiguredAddInsAndModulesAndStartsPreLoginTasks()
        {
            using (new TestEnvironment(AddIns))
            {
                // Reset before loading so that the wait below only sees a signal from this load.
                InventoryModule.PreLoginRan.Reset();

                InventoryAddIn addIn = LoadInventory();

                Assert.Single(TDE.AddIns);
                Assert.Equal("Inventory", addIn.FriendlyName);
                Assert.Equal("Assets and stock", addIn.Description);
                // A count of 1 shows that loading initializes the add-in exactly once.
                Assert.Equal(1, addIn.InitializeCoreCalls);
                // The module the add-in creates is the same instance that TDE registers globally.
                Assert.Same(addIn.Modules[ApplicationIntegration.InventoryModuleName], TDE.Modules[ApplicationIntegration.InventoryModuleName]);
                Assert.True(TDE.AddInsLoaded);
                // Pre-login tasks run asynchronously, so the test waits up to five seconds for the
                // signal instead of checking at once.
                Assert.True(InventoryModule.PreLoginRan.WaitOne(5000));
            }
        }

        [Fact]
        public void LoadAddIns_BeforeInitializeIsRefused()
        {
            using (new TestEnvironment(AddIns))
            {
                // There is no BehindLicenseCheck here, so the load must be refused with
                // ApplicationNotInitialized and leave TDE.AddIns empty. Assert.Same compares the
                // error code by instance.
                ApplicationErrorException error = Assert.Throws<ApplicationErrorException>(() => TDE.LoadAddIns());
                Assert.Same(ApplicationErrorCode.ApplicationNotInitialized, error.ErrorCode);
                Assert.Empty(TDE.AddIns);
            }
        }

        [Fact]
        public void Run_InitializesModulesRegistersOperationsAppliesDisplayOrderAndStartsPostLoginTasks()
        {
            using (TestEnvironment environment = new TestEnvironment(AddIns))
            {
                InventoryModule.PostLoginRan.Reset();
                // Counts ApplicationRunning raises; Run must raise it exactly once.
                int running = 0;
                TDE.ApplicationRunning += delegate { running++; };
                InventoryModule module = (InventoryModule)LoadInventory().Modules[ApplicationIntegration.InventoryModuleName];
                // Post-login tasks start only with an open session.
                // Run_WithoutSessionStartsNoPostLoginTask omits this call and expects no signal.
                TDE.Session.Open(new LoginInfo("bob", ""), false);

                TDE.Run();

                Assert.True(TDE.IsRunning);
                Assert.Equal(1, running);
                Assert.Equal(1, module.InitializeCoreCalls);
                Assert.Equal(1, module.RegisterCalls);
                // The value 2 comes from the displayOrder attribute on the InventoryModule
                // parameter in AddIns.
                Assert.Equal(2, module.DisplayOrder);
                // Run writes the operations registered by the module to security.xml in the
                // environment folder, and Inventory.NewAsset must appear there as a
                // securableOperation name.
                Assert.Contains("Inventory.NewAsset", XDocument.Load(Path.Combine(environment.Folder, "security.xml"))
                    .Root.Elements("securableOperation").Select(e => (string)e.Attribute("name")));
                Assert.True(InventoryModule.PostLoginRan.WaitOne(5000));
            }
        }

        [Fact]
        public void Run_WithoutSessionStartsNoPostLoginTask()
        {
            using (new TestEnvironment(AddIns))
            {
                InventoryModule.PostLoginRan.Reset();
                LoadInventory();

                TDE.Run();

                // Half a second with no signal is taken as 'never started'. This holds only
                // because the handle was reset first.
                Assert.False(InventoryModule.PostLoginRan.WaitOne(500));
            }
        }

        [Fact]
        public void LoadEntityArgumentBindings_ReadsBindingsAndResolvesDottedValues()
        {
            // Each parameter becomes a binding: its name is a dotted property path, displayName is
            // the shown text, and metadataId and isSpecial are optional.
            using (TestEnvironment environment = new TestEnvironment(
                "<section name='Bindings'><parameter name='Owner.Name' displayName='Owner' />" +
                "<parameter name='Tag' displayName='Asset tag' metadataId='201' isSpecial='true' /></section>"))
            {
                ConfigurationSection section;
                // The section is read through the add-in configuration locator, and the
                // configuration is disposed once the section has been taken from it.
                using (Configuration configuration = ConfigurationFactory.GetInstance())
                {
                    section = configuration.GetRootSection(ConfigurationLocatorFactory.GetAddInConfigurationLocator(TestEnvironment.AddInSection))
                        .GetSubsections()["Bindings"];
                }

                CustomCommandArgumentBinding[] bindings = InventoryModule.LoadBindings(section);

                Assert.Equal(2, bindings.Length);
                Assert.Equal("Owner", bindings[0].DisplayName);
                Assert.Equal("Owner.Name", bindings[0].PropertyName);
                Assert.False(bindings[0].IsSpecial);
                // Without a metadataId, the localized name falls back to the display name. With
                // metadataId 201, the second binding's name becomes 'Assets'.
                Assert.Equal("Owner", bindings[0].LocalizedName);
                Assert.True(bindings[1].IsSpecial);
                Assert.Equal("Assets", bindings[1].LocalizedName);
                // GetValue walks 'Owner.Name' one step at a time. A null Owner or an object with
                // no Owner yields null instead of throwing.
                Assert.Equal("bob", bindings[0].GetValue(new { Owner = new { Name = "bob" } }));
                Assert.Null(bindings[0].GetValue(new { Owner = (object)null }));
                Assert.Null(bindings[0].GetValue(new { Other = 1 }));
                // A null section gives an empty array, not null.
                Assert.Empty(InventoryModule.LoadBindings(null));
            }
        }

        [Fact]
        public void SaveConfiguration_WritesTheAddInSectionAndRefusesAForeignOne()
        {
            using (TestEnvironment environment = new TestEnvironment(AddIns))
            {
                InventoryAddIn addIn = LoadInventory();
                // The add-in's own section is changed in place by adding a Layout subsection
                // before it is saved.
                ConfigurationSection section = addIn.Configuration;
                section.SetSubsection(new ConfigurationSection("Layout"));

                addIn.SaveConfiguration(section);

                // configuration.xml nests the Inventory section inside the AddInSection section.
                // The checks confirm that Layout was written and that the first parameter,
                // ClassName, kept its value.
                XElement saved = XDocument.Load(Path.Combine(environment.Folder, "configuration.xml")).Root.Elements("section")
                    .Single(e => (string)e.Attribute("name") == TestEnvironment.AddInSection)
                    .Elements("section").Single(e => (string)e.Attribute("name") == "Inventory");
                Assert.Contains(saved.Elements("section"), e => (string)e.Attribute("name") == "Layout");
                Assert.Equal(InventoryClass, (string)saved.Elements("parameter").First().Attribute("value"));

                // Only the add-in's own section is accepted. A subsection of it, a new section
                // that merely shares the name 'Inventory', and null are all refused.
                ConfigurationException foreign = Assert.Throws<ConfigurationException>(() => addIn.SaveConfiguration(section.GetSubsections()["Layout"]));
                Assert.Same(ConfigurationErrorCode.InvalidConfigurationSection, foreign.ErrorCode);
                Assert.Throws<ConfigurationException>(() => addIn.SaveConfiguration(new ConfigurationSection("Inventory")));
                Assert.Throws<ConfigurationException>(() => addIn.SaveConfiguration(null));
            }
        }

        [Fact]
        public void StatusMessages_AreLocalizedAndReachTheStatusBar()
        {
            using (new TestEnvironment(AddIns))
            {
                InventoryAddIn addIn = LoadInventory();
                string shown = null;
                // Status text reaches listeners through TDE.StatusMessageChanged. The status bar
                // is checked separately through its own StatusMessageSet event.
                TDE.StatusMessageChanged += (sender, e) => shown = e.Message;
                MainStatusBar statusBar = new MainStatusBar();
                string set = null;
                statusBar.StatusMessageSet += (sender, e) => set = e.Message;

                // Message 200 with argument 3 must format as 'Saved 3 assets'. ClearStatus then
                // sends a single space rather than an empty string.
                addIn.ShowStatus(200, 3);
                Assert.Equal("Saved 3 assets", shown);
                addIn.ClearStatus();
                Assert.Equal(" ", shown);
                statusBar.Message = "Ready";
                Assert.Equal("Ready", set);
            }
        }

        [Fact]
        public void ShowDialog_ShowsTheLocalizedMessageWithThePrefix()
        {
            using (new TestEnvironment(AddIns))
            {
                InventoryAddIn addIn = LoadInventory();
                // The prefix is global on TDE, so the finally block resets it to keep it from
                // reaching other tests.
                TDE.MessageDialogTextPrefix = "TC - ";
                try
                {
                    string caption = null, text = null;
                    // ModalDialog.Handle finds the dialog whose title starts with the prefix and
                    // reads its caption and text while ShowDialog runs. Caption 201 becomes
                    // 'Assets', and text 200 with argument 5 becomes 'Saved 5 assets'.
                    ModalDialog.Handle(f => f.Text.StartsWith("TC - "), f => { caption = f.Text; text = ModalDialog.AllText(f); },
                        () => addIn.ShowDialog(200, 201, MessageBoxButtons.OK, MessageBoxIcon.Information, 5));
                    Assert.Equal("TC - Assets", caption);
                    Assert.Contains("Saved 5 assets", text);

                    // TDE.ShowDialog with plain strings gets the same prefix on its caption.
                    ModalDialog.Handle(f => f.Text.StartsWith("TC - "), f => caption = f.Text, () => TDE.ShowDialog("Plain", "Caption"));
                    Assert.Equal("TC - Caption", caption);
                }
                finally
                {
                    TDE.MessageDialogTextPrefix = string.Empty;
                }
            }
        }

        [Fact]
        public void LocalizedName_ComesFromTheNameLabel()
        {
            using (new TestEnvironment(AddIns))
            {
                InventoryAddIn addIn = LoadInventory();

                // The add-in and its module localize separately: the add-in gives 'Inventory
                // add-in' and the module gives 'Assets'.
                Assert.Equal("Inventory add-in", addIn.LocalizedName);
                Assert.Equal("Assets", addIn.Modules[ApplicationIntegration.InventoryModuleName].LocalizedName);
            }
        }
    }
}
