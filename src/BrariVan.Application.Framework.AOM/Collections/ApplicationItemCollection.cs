using System;
using System.Collections.ObjectModel;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Defines the <see cref="ApplicationItemCollection" /> class.
    /// </summary>
    public class ApplicationItemCollection : KeyedCollection<string, ApplicationItem>
    {
        private EventHandler<ItemEventArgs> _itemAdded;

        /// <summary>
        /// Defines the <see cref="ItemAdded" /> event.
        /// </summary>
        public event EventHandler<ItemEventArgs> ItemAdded
        {
            add { _itemAdded += value; }

            remove { _itemAdded -= value; }

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationItemCollection" /> class.
        /// </summary>
        public ApplicationItemCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationItemCollection" /> class.
        /// </summary>
        /// <param name="parent">The owner of the collection.</param>
        public ApplicationItemCollection(object parent)
        {
            _parent = parent;
        }

        private object _parent;
        /// <summary>
        /// Gets or sets the Owner of the collection.
        /// </summary>
        /// <value>The Owner.</value>
        public object Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(ApplicationItem item)
        {
            // Contains(ApplicationItem) here is the Collection<T> overload, which compares items
            // rather than names. An item already present is skipped with no event. A different
            // item with the same Name still reaches base.Add, which throws for the duplicate key.
            if (!this.Contains(item))
            {
                base.Add(item);

                // Handlers run only after the item is stored, so they can look it up by name.
                // Adding through a Collection<T> reference bypasses this method and the event.
                if (_itemAdded != null)
                {
                    _itemAdded(this, new ItemEventArgs(item));
                }
            }
        }

        /// <summary>
        /// Gets the key for the item.
        /// </summary>
        protected override string GetKeyForItem(ApplicationItem item)
        {
            // The lookup key is read when the item is added. Renaming an item later does not
            // re-key it.
            return item.Name;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting managed resources.
        /// </summary>
        public void Dispose()
        {
            // Items are disposed before they are removed, since ClearItems only drops references.
            foreach (ApplicationItem item in this)
            {
                item.Dispose();
            }

            this.ClearItems();
        }

    }
}
