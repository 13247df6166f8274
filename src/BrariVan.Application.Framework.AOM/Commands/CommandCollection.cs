using System.Collections.ObjectModel;
using System.Linq;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Collection of ApplicationCommand objects. The command name is the hash key for lookups in this collection.
    /// </summary>
    public class CommandCollection : KeyedCollection<string, ApplicationCommand>
    {
        #region Constructor
        /// <summary>
        /// CommandCollection constructor.
        /// </summary>
        public CommandCollection()
        {

        }

        /// <summary>
        /// Get the key for ApplicationCommand object.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(ApplicationCommand item)
        {
            // The name is the lookup key, so adding a second command with the same name throws
            // ArgumentException from KeyedCollection.
            return item.Name;
        }

        /// <summary>
        /// Indexer. Get an ApplicationCommand object by name from the collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public new ApplicationCommand this[string name]
        {
            get
            {
                // A missing name raises CommandException carrying the name instead of
                // KeyNotFoundException. A null name throws ArgumentNullException from Contains.
                if (!Contains(name))
                    throw new CommandException(CommandErrorCode.CommandNotFound, name);

                // Each lookup returns the result of Clone, not the stored command.
                ApplicationCommand clonedCommand = (ApplicationCommand)base[name].Clone();

                return clonedCommand;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            foreach (ApplicationCommand command in this)
            {
                command.Dispose();
            }

            // Commands are disposed before the collection is emptied.
            this.ClearItems();
        }

        #endregion

    }
}
