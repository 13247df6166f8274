/*
 * Exercises module commands end to end through an InventoryModule: commands are fetched by name,
 * executed, disabled, observed and associated with a menu item. The module counts its LoadCommands
 * calls and NewAsset executions. The assertions use those counts to show that loading happens once
 * and that a handler runs only when its command may execute. The last test opens a session so that
 * ValidateCommandsState can apply per-operation security grants.
 */
using System;
using System.Windows.Forms;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.Security;
using BrariVan.Core.SessionManagement;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Module commands, their handlers, observers and associated items.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// A minimal observer that records the last enabled and visible state the command pushed to
        /// it.
        /// </summary>
        private sealed class Observer : ICommandObserver
        {
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
        }

        [Fact]
        public void Commands_LoadOnceAndExecuteTheirHandler()
        {
            InventoryModule module = new InventoryModule(new InventoryAddIn());

            ApplicationCommand command = module.Commands["NewAsset"];
            command.Execute(this);

            Assert.Equal(1, module.NewAssetExecutions);
            // The module defines two commands, NewAsset and Failing.
            Assert.Equal(2, module.Commands.Count);
            Assert.Equal(1, module.LoadCommandsCalls);
            // Each indexer access returns a fresh command instance while LoadCommands still ran
            // only once. State set on one instance therefore does not carry over to the next.
            Assert.NotSame(command, module.Commands["NewAsset"]);
            // An unknown name throws instead of returning null, and the exception message includes
            // that name.
            CommandException missing = Assert.Throws<CommandException>(() => module.Commands["Unknown"]);
            Assert.Same(CommandErrorCode.CommandNotFound, missing.ErrorCode);
            Assert.Contains("Unknown", missing.Message);
        }

        [Fact]
        public void Execute_RefusesADisabledCommandAndWrapsAFailingHandler()
        {
            InventoryModule module = new InventoryModule(new InventoryAddIn());
            ApplicationCommand command = module.Commands["NewAsset"];
            command.Enabled = false;

            CommandException disabled = Assert.Throws<CommandException>(() => command.Execute(this));
            Assert.Same(CommandErrorCode.CommandDisabled, disabled.ErrorCode);
            Assert.Equal(0, module.NewAssetExecutions);
            // A freshly fetched NewAsset is enabled again, because Enabled belongs to the instance
            // that was disabled above.
            Assert.True(module.Commands["NewAsset"].Enabled);

            CommandException failed = Assert.Throws<CommandException>(() => module.Commands["Failing"].Execute(this));
            Assert.Same(CommandErrorCode.CouldNotExecuteCommand, failed.ErrorCode);
            // The handler's own exception is kept as the InnerException.
            Assert.Equal("boom", failed.InnerException.Message);
        }

        [Fact]
        public void CommandState_ReachesObserversAndAssociatedItems()
        {
            InventoryModule module = new InventoryModule(new InventoryAddIn());
            ApplicationCommand command = module.Commands["NewAsset"];
            Observer observer = new Observer();
            module.MenuItemsCommandObservers.Add(command, observer);
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            MenuBarItem item = new MenuBarItem("NewAsset", "New asset", menuItem, null);
            item.AssociateCommand(command);

            // The observer was registered for this command and already holds its enabled state
            // before any change is made.
            Assert.True(observer.Enabled);
            // Clicking the associated item executes the command, which NewAssetExecutions counts.
            item.Clicked(this, EventArgs.Empty);
            Assert.Equal(1, module.NewAssetExecutions);

            command.Enabled = false;
            command.Visible = false;
            Assert.False(observer.Enabled);
            Assert.False(observer.Visible);
            Assert.False(menuItem.Enabled);
            Assert.False(menuItem.Available);
            // Once the command is disabled, a click surfaces the refusal as a CommandException.
            Assert.Throws<CommandException>(() => item.Clicked(this, EventArgs.Empty));
        }

        [Fact]
        public void ValidateCommandsState_AppliesTheSecurityGrants()
        {
            using (new TestEnvironment())
            {
                InventoryModule module = new InventoryModule(new InventoryAddIn());
                ApplicationCommand newAsset = module.Commands["NewAsset"];
                // Each command is tied to a securable operation. As the assertions show, the
                // session's grants allow the NewAsset operation but not the DeleteAsset one.
                newAsset.Operation = new SecurableOperation("Inventory.NewAsset");
                ApplicationCommand failing = module.Commands["Failing"];
                failing.Operation = new SecurableOperation("Inventory.DeleteAsset");
                CommandInstanceCollection commands = new CommandInstanceCollection { newAsset, failing };
                TDE.Session.Open(new LoginInfo("bob", ""), false);

                // Validation reads the grants through the session opened above, so the session
                // must be open first.
                commands.ValidateCommandsState();

                Assert.True(newAsset.Enabled);
                Assert.False(failing.Enabled);
                // Re-enabling the command by hand does not bypass the check: Execute still refuses
                // it with CommandNotAuthorized.
                failing.Enabled = true;
                CommandException refused = Assert.Throws<CommandException>(() => failing.Execute(this));
                Assert.Same(CommandErrorCode.CommandNotAuthorized, refused.ErrorCode);
            }
        }
    }
}
