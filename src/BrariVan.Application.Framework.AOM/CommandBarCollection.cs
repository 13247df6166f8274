/*
 * Holds one console's command bars keyed by name and exposes that console's identifier and window
 * form. A bar can be looked up by string or by CommandBarName, in which case the enum member's
 * name is the key. Dispose disposes every bar, empties the collection and drops the console
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    public class CommandBarCollection : Dictionary<String, ICommandBar>
    {
        #region Properties
        public String ConsoleIdentifier
        {
            // Both properties read the console reference, so they throw after Dispose has set it
            // to null.
            get { return _parentApplicationConsole.Identifier; }
        }

        public Form ParentForm
        {
            get { return _parentApplicationConsole.ConsoleWindowForm; }
        }
        #endregion

        #region Fields
        private IApplicationConsole _parentApplicationConsole = null;
        #endregion

        #region Constructors
        public CommandBarCollection(IApplicationConsole parentApplicationConsole)
        {
            _parentApplicationConsole = parentApplicationConsole;
        }
        #endregion

        #region Methods
        public void Add(ICommandBar commandBar)
        {
            // Keys the bar by its Name, and a duplicate name throws from Dictionary.Add.
            Add(commandBar.Name, commandBar);
        }
        public new ICommandBar this[string name]
        {
            get { return base[name]; }
            // Assigning to an existing name throws ArgumentException instead of replacing the bar.
            set { Add(name, value); }
        }

        public ICommandBar this[CommandBarName name]
        {
            get
            {
                // For a value that is not a defined CommandBarName member, Enum.GetName returns
                // null, and the dictionary lookup then throws ArgumentNullException.
                string key = Enum.GetName(typeof(CommandBarName), name);
                return this[key];
            }
            set
            {
                string key = Enum.GetName(typeof(CommandBarName), name);
                Add(key, value);
            }
        }

        public void Dispose()
        {
            foreach (ICommandBar commandBar in this.Values)
            {
                commandBar.Dispose();
            }
            this.Clear();
            _parentApplicationConsole = null;
        }
        #endregion
    }
}
