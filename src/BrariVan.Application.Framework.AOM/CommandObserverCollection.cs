using System.Collections.Generic;
using System.Windows.Forms;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection containing all the CommandObservers of a Form
    /// </summary>
    public class CommandObserverCollection : Dictionary<string, CommandObserver>
    {
        /// <summary>
        /// No arg constructor.
        /// </summary>
        public CommandObserverCollection() : base()
        {
        }

        /// <summary>
        /// Add an <EM>ICommandObserver</EM> to the list of Observers for the command.
        /// </summary>
        /// <param name="command">The ApplicationCommand object to which the ICommandObserver is attached.</param>
        /// <param name="iObserver"><EM>ICommandObserver</EM> object to attach to command.</param>
        public void Add(ApplicationCommand command, ICommandObserver iObserver)
        {
            CommandObserver commandObserver = null;

            // One CommandObserver per key. Later calls append the observer to the existing one and
            // ignore the command passed in.
            if (ContainsKey(command.Name))
            {
                commandObserver = this[command.Name];
            }
            else
            {
                commandObserver = new CommandObserver(command);
                this.Add(command.Name, commandObserver);
            }

            commandObserver.Add(iObserver);
        }

        /// <summary>
        /// Keyed by the caller rather than the command name, so one command can have separate
        /// observer groups, such as one per console key from FormatMenuCommandKey.
        /// </summary>
        public void Add(string commandKey, ApplicationCommand command, ICommandObserver iObserver)
        {
            CommandObserver commandObserver = null;

            if (ContainsKey(commandKey))
            {
                commandObserver = this[commandKey];
            }
            else
            {
                commandObserver = new CommandObserver(command);
                this.Add(commandKey, commandObserver);
            }

            commandObserver.Add(iObserver);
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Each observer is disposed before the dictionary is cleared; the collection can be
            // reused afterwards.
            foreach (CommandObserver commandObserver in Values)
            {
                commandObserver.Dispose();
            }
            Clear();
        }

    }

}
