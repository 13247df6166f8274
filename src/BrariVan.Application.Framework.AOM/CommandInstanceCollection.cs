/*
 * Holds application commands keyed by their Name. It can revalidate the state of every command in
 * one call, and Dispose disposes each command before emptying the collection.
 */
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class CommandInstanceCollection : Dictionary<string, ApplicationCommand>
    {
        #region Constructors
        public CommandInstanceCollection()
        {
        }
        #endregion
        #region Methods
        public void ValidateCommandsState()
        {
            foreach (ApplicationCommand applicationCommand in this.Values)
            {
                applicationCommand.ValidateCommandState();
            }
        }
        public void Add(ApplicationCommand command)
        {
            // A second command with the same Name throws ArgumentException.
            base.Add(command.Name, command);
        }
        /// <summary>
        /// Gives the same result as ContainsKey under a different name.
        /// </summary>
        public bool Contains(string applicationCommandKey)
        {
            return this.ContainsKey(applicationCommandKey);
        }

        public void Dispose()
        {
            foreach (ApplicationCommand applicationCommand in this.Values)
            {
                applicationCommand.Dispose();
            }
            this.Clear();
        }
        #endregion
    }
}
