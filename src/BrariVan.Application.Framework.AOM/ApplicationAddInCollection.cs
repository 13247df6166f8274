using System.Collections.ObjectModel;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Holds the list of ApplicationAddIns. The Collection is keyed on the Name of the ApplicationAddIn
    /// </summary>
    public class ApplicationAddInCollection : KeyedCollection<string, ApplicationAddIn>
    {
        public ApplicationAddInCollection():base()
        {
        }

        protected override string GetKeyForItem(ApplicationAddIn item)
        {
            // Items are keyed by Name, so adding a second add-in with the same Name throws instead
            // of replacing the first.
            return item.Name;
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            foreach(ApplicationAddIn addin in this)
            {
                addin.Dispose();
            }
            // Every add-in is disposed before the list is emptied.
            ClearItems();
        }

    }
}
