/*
 * Exercises CustomToolStripCommand, a user-defined command that launches a program or opens a web
 * address. Execute fills placeholders in Parameters from the entity of the active module, so the
 * tests that run it first add the inventory module to a ConsoleForm and click it. Program launches
 * are observed through a shell script that writes its arguments to a file, and address launches
 * through the logged command path. The remaining tests cover how CommandName is derived, edit
 * transactions with change notification and cloning, and lookup by name in the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Custom tool-strip commands launching programs and addresses with bindings from the active module's entity.
    /// </summary>
    public class CustomToolStripCommandTests
    {
        private static void ActivateInventoryExplorer(ConsoleForm console)
        {
            // AddModule returns the module's item. Clicking it activates the module, whose entity
            // then supplies the placeholder values.
            console.AddModule(new InventoryModule(new InventoryAddIn())).Clicked(console, EventArgs.Empty);
        }

        [Fact]
        public void Execute_LaunchesTheProgramWithResolvedArguments()
        {
            using (TestEnvironment environment = new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                ActivateInventoryExplorer(console);
                string record = Path.Combine(environment.Folder, "arguments.txt");
                // The script writes all of its arguments to the record file, so the test can read
                // back exactly what Execute passed.
                string program = environment.Write("record.sh", "#!/bin/sh\necho \"$@\" > '" + record + "'\n");
                // Marks the script executable, and waits for that to finish, so it can be launched
                // as a program.
                Process.Start(new ProcessStartInfo("chmod", "+x '" + program + "'") { UseShellExecute = false }).WaitForExit();
                // Known placeholders are replaced with the entity's values and the unknown one
                // with nothing, so "{Unknown}x" becomes "x" in the asserted text.
                CustomToolStripCommand command = new CustomToolStripCommand { CommandPath = program, Parameters = "--asset {DisplayName} --owner {Owner} --note {Unknown}x" };

                // Execute returns once the process has started, not when it ends, which is why the
                // loop below polls.
                Assert.True(command.Execute());
                // Polls up to 100 times at 50 ms, about five seconds, for the script to create the
                // file. It then waits a little longer so the write has finished before the file is
                // read.
                for (int i = 0; i < 100 && !File.Exists(record); i++)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(100);

                Assert.Equal("--asset Laptop 7 --owner bob --note x", File.ReadAllText(record).Trim());
                // A path with no program behind it makes Execute return false instead of throwing.
                Assert.False(new CustomToolStripCommand { CommandPath = Path.Combine(environment.Folder, "missing") }.Execute());
            }
        }

        [Fact]
        public void Execute_AppendsTheArgumentsToAnAddressAsAnEncodedQuery()
        {
            using (new TestEnvironment())
            using (ConsoleForm console = new ConsoleForm())
            {
                ActivateInventoryExplorer(console);
                // For an address, Execute logs the final path, and the assertions inspect that
                // log.
                string logged = TestEnvironment.CaptureLog(() =>
                {
                    new CustomToolStripCommand { CommandPath = "http://localhost:1/assets", Parameters = "name={DisplayName}" }.Execute();
                    // When the path already has a query, parameters starting with "&" are appended
                    // directly; otherwise "?" is inserted first.
                    new CustomToolStripCommand { CommandPath = "http://localhost:1/assets?a=1", Parameters = "&name={DisplayName}" }.Execute();
                    new CustomToolStripCommand { CommandPath = "https://localhost:1/assets", Parameters = "name={DisplayName}" }.Execute();
                });

                // The space in the display name is percent-encoded as %20.
                Assert.Contains("Command Path = 'http://localhost:1/assets?name=Laptop%207'", logged);
                Assert.Contains("Command Path = 'http://localhost:1/assets?a=1&name=Laptop%207'", logged);
                Assert.Contains("Command Path = 'https://localhost:1/assets?name=Laptop%207'", logged);
            }
        }

        [Fact]
        public void CommandName_ComesFromThePathOfAProgramOrAnAddress()
        {
            // For a file path the name is the file name with its extension. For an http or https
            // address it is the last path segment, with its case kept.
            Assert.Equal("audit.exe", new CustomToolStripCommand { CommandPath = @"C:\Tools\audit.exe" }.CommandName);
            Assert.Equal("lookup", new CustomToolStripCommand { CommandPath = "http://intranet/tools/lookup" }.CommandName);
            Assert.True(new CustomToolStripCommand { CommandPath = "http://intranet/tools/lookup" }.IsWebURL());
            Assert.Equal("lookup", new CustomToolStripCommand { CommandPath = "https://intranet/tools/lookup" }.CommandName);
            Assert.Equal("Lookup", new CustomToolStripCommand { CommandPath = "HTTP://Intranet/Tools/Lookup" }.CommandName);
            // An explicitly set CommandName takes precedence over a name derived from the path.
            Assert.Equal("Named", new CustomToolStripCommand { CommandName = "Named", CommandPath = @"C:\Tools\audit.exe" }.CommandName);
        }

        [Fact]
        public void EditingCancelsRestoresAndNotifies()
        {
            CustomToolStripCommand command = new CustomToolStripCommand { CommandName = "Audit", Parameters = "-a", CommandTooltip = "Audit tool" };
            List<string> changed = new List<string>();
            command.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            command.BeginEdit();
            command.Parameters = "-b";
            command.ImagePath = "audit.png";
            // CancelEdit restores the values saved by BeginEdit without raising PropertyChanged.
            // Setting Parameters back to its current value raises nothing either, so only the two
            // edits are recorded.
            command.CancelEdit();
            command.Parameters = "-a";

            Assert.Equal("-a", command.Parameters);
            Assert.Null(command.ImagePath);
            Assert.Equal(new[] { "Parameters", "ImagePath" }, changed);

            command.BeginEdit();
            command.Parameters = "-c";
            command.EndEdit();
            // After EndEdit there is no pending edit, so CancelEdit leaves "-c" in place.
            command.CancelEdit();
            Assert.Equal("-c", command.Parameters);

            int commandId = command.CommandId;
            // Clone copies the name, the parameters, the tooltip and the CommandId.
            CustomToolStripCommand clone = command.Clone();
            Assert.Equal("Audit", clone.CommandName);
            Assert.Equal("-c", clone.Parameters);
            Assert.Equal("Audit tool", clone.CommandTooltip);
            Assert.Equal(commandId, clone.CommandId);
        }

        [Fact]
        public void Collection_FindsCommandsByNameAndRefusesAnUnknownOne()
        {
            CustomToolStripCommandCollection commands = new CustomToolStripCommandCollection
            {
                new CustomToolStripCommand { CommandPath = @"C:\Tools\audit.exe" }
            };

            // The collection indexer matches on CommandName, which here is derived from the path.
            Assert.Equal(@"C:\Tools\audit.exe", commands["audit.exe"].CommandPath);
            CommandException missing = Assert.Throws<CommandException>(() => commands["ping.exe"]);
            Assert.Same(CommandErrorCode.CommandNotFound, missing.ErrorCode);
        }
    }
}
