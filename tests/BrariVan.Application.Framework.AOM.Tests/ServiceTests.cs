/*
 * Exercises TDE's session, licensing and security services with fixed test logins: a technician
 * with some grants, an administrator, and a login with no roles. Each test opens a TestEnvironment
 * and then logs in through TDE.Session.Open before querying TDE.Security or TDE.Licensing, since
 * most answers depend on the current credentials. The registration test also reads the
 * security.xml file found in the environment's folder, and the last test checks a module's own
 * permission helper against the same grants.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.ClientSession;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Core.SessionManagement;
using BrariVan.Framework.ErrorHandling;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// The user's session, licence queries and authorization through TDE.
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void Session_OpensReopensAndCloses()
        {
            using (new TestEnvironment())
            {
                // With a false second argument, Open must not displace an existing session.
                TDE.Session.Open(new LoginInfo("bob", "secret") { FullName = "Bob Tech" }, false);
                ClientSessionIdentifier first = TDE.Session.Identifier;

                Assert.Equal("bob", TDE.Credentials.LoginName);
                Assert.Equal("Bob Tech", TDE.Session.ClientFullName);
                Assert.True(TDE.Session.IsValid());
                // A second non-forced open while a session exists throws, even when it comes from
                // a new ApplicationSession object.
                Assert.Throws<ClientSessionAlreadyOpenedException>(() => new ApplicationSession().Open(new LoginInfo("bob", ""), false));

                ApplicationSession other = new ApplicationSession();
                // Opening with true takes over: the new session gets its own identifier, and TDE's
                // session stops being valid.
                other.Open(new LoginInfo("bob", ""), true);
                Assert.NotSame(first, other.Identifier);
                Assert.False(TDE.Session.IsValid());
                other.Close();

                // Once the forcing session has closed, TDE.Session can open again, and closing it
                // clears the credentials.
                TDE.Session.Open(new LoginInfo("bob", ""), false);
                TDE.Session.Close();
                Assert.Null(TDE.Credentials);
            }
        }

        [Fact]
        public void Licensing_RefusedLicenceGivesNullFalseAndZero()
        {
            using (new TestEnvironment())
            {
                TDE.Session.Open(new LoginInfo("alice", ""), false);
                LicenseItemName item = new LicenseItemName("Inventory");

                // With the licence refused, every query returns an empty answer instead of
                // throwing, including a quantity asked for a null item name.
                Assert.Null(TDE.Licensing.GetLicense());
                Assert.False(TDE.Licensing.IsItemLicensed(item));
                Assert.Equal(0, TDE.Licensing.GetItemQuantity(item));
                Assert.Equal(0, TDE.Licensing.GetItemQuantity((LicenseItemName)null));
            }
        }

        [Fact]
        public void Security_AuthorizesOperationsAndDataScopesFromTheGrants()
        {
            using (new TestEnvironment())
            {
                SecurableOperation newAsset = new SecurableOperation("Inventory.NewAsset");
                SecurableOperation deleteAsset = new SecurableOperation("Inventory.DeleteAsset");
                TDE.Session.Open(new LoginInfo("bob", ""), false);

                // This login is granted NewAsset but not DeleteAsset. The Is methods return a
                // bool, while the Authorize methods either return quietly or throw a BaseException
                // whose message names the operation.
                Assert.True(TDE.Security.IsAuthorizedForExecution(newAsset));
                Assert.False(TDE.Security.IsAuthorizedForExecution(deleteAsset));
                TDE.Security.AuthorizeForExecution(newAsset);
                BaseException refused = Assert.Throws<BaseException>(() => TDE.Security.AuthorizeForExecution(deleteAsset));
                Assert.Contains("Inventory.DeleteAsset", refused.Message);

                // Data grants depend on both values: only the IT and HQ pair allows modification,
                // and a match on one value alone is refused.
                Assert.True(TDE.Security.IsAuthorizedForDataModification("IT", "HQ"));
                Assert.False(TDE.Security.IsAuthorizedForDataModification("IT", "Branch"));
                Assert.False(TDE.Security.IsAuthorizedForDataModification("Sales", "HQ"));
                Assert.False(TDE.Security.IsAuthorizedForDataDeletion("IT", "HQ"));
                TDE.Security.AuthorizeForDataModification("IT", "HQ");
                Assert.Throws<BaseException>(() => TDE.Security.AuthorizeForDataDeletion("IT", "HQ"));

                SecurableData it = new SecurableData(SecureDataField.Department, "IT");
                SecurableDataPermissionDictionary data = TDE.Security.GetPermissions(TDE.Credentials, new[] { it });
                // Asked about the IT department alone, the grants report both Modify and Delete,
                // although deletion for IT with HQ is refused above.
                Assert.Equal(SecurableDataPermission.Modify | SecurableDataPermission.Delete, data[it]);
                SecurableOperationPermissionDictionary operations = TDE.Security.GetPermissions(TDE.Credentials, new[] { newAsset, deleteAsset });
                Assert.Equal(SecurableOperationPermission.Enabled, operations["Inventory.NewAsset"]);
                Assert.Equal(SecurableOperationPermission.None, operations["Inventory.DeleteAsset"]);

                Assert.False(TDE.Security.IsAdministrator());
                // The technician login belongs to exactly one role.
                Assert.Equal(new[] { "Technicians" }, TDE.Security.GetUserRoles().Keys.ToArray());
            }
        }

        [Fact]
        public void Security_AdministratorHasEveryGrantAndAnUnknownUserNone()
        {
            using (new TestEnvironment())
            {
                SecurableOperation deleteAsset = new SecurableOperation("Inventory.DeleteAsset");
                // With no session open, authorization returns false instead of throwing.
                Assert.False(TDE.Security.IsAuthorizedForExecution(deleteAsset));

                TDE.Session.Open(new LoginInfo("alice", ""), false);
                // The administrator passes every check made here, including deletion for Sales
                // with Branch.
                Assert.True(TDE.Security.IsAdministrator());
                Assert.True(TDE.Security.GetUserRoles()["Administrators"].IsAdministrator);
                Assert.True(TDE.Security.IsAuthorizedForExecution(deleteAsset));
                Assert.True(TDE.Security.IsAuthorizedForDataDeletion("Sales", "Branch"));
                TDE.Session.Close();

                // A login with no roles is refused and lists no roles.
                TDE.Session.Open(new LoginInfo("mallory", ""), false);
                Assert.False(TDE.Security.IsAuthorizedForDataModification("IT", "HQ"));
                Assert.Empty(TDE.Security.GetUserRoles());
            }
        }

        [Fact]
        public void RegisterSecurableOperations_ListsEachOperationOnce()
        {
            using (TestEnvironment environment = new TestEnvironment())
            {
                SecurableOperation[] operations = { new SecurableOperation("Inventory.NewAsset"), new SecurableOperation("Inventory.Audit") };

                TDE.Security.RegisterSecurableOperations(operations);
                // Registering the same two operations twice must still list each one once, in
                // first-registered order, in the environment's security.xml.
                TDE.Security.RegisterSecurableOperations(operations);

                IEnumerable<string> listed = XDocument.Load(Path.Combine(environment.Folder, "security.xml"))
                    .Root.Elements("securableOperation").Select(e => (string)e.Attribute("name"));
                Assert.Equal(new[] { "Inventory.NewAsset", "Inventory.Audit" }, listed);
            }
        }

        [Fact]
        public void HasOperationPermission_FollowsTheGrants()
        {
            using (new TestEnvironment())
            {
                InventoryModule module = new InventoryModule(new InventoryAddIn());
                // Registration runs before login. The module then checks its operations through
                // the protected HasOperationPermission, whose answers follow the same grants as
                // TDE.Security.
                module.RegisterSecureableOperations();
                TDE.Session.Open(new LoginInfo("bob", ""), false);

                Assert.True(module.HasPermission("Inventory.NewAsset"));
                Assert.False(module.HasPermission("Inventory.DeleteAsset"));
            }
        }
    }
}
