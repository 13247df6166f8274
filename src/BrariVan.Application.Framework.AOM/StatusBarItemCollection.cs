using System;
using System.Collections.Generic;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection of StatusBarItems.
    /// </summary>
    public class StatusBarItemCollection : Dictionary<string, StatusBarItem>
    {
        public event EventHandler<StatusBarItemEventArgs> ItemAdded;

        /// <summary>
        /// Only settable through the constructor, which still accepts null.
        /// </summary>
        private StatusBarItem _parent;
        /// <summary>
        /// Gets the parent StatusBarItem to a StatusBarItemCollection.
        /// </summary>
        public StatusBarItem Parent
        {
            get { return _parent; }

        }

        /// <summary>
        /// Construct an empty collection, with a parent
        /// </summary>
        /// <param name="parent">The StatusBarItem that contains this collection as its child.</param>
        public StatusBarItemCollection(StatusBarItem parent) : base()
        {
            _parent = parent;
        }

        /// <summary>
        /// Add a StatusBarItem to the collection.
        /// </summary>
        /// <param name="item">The StatusBarItem to add.</param>
        /// <returns>The StatusBarItem that was added (provided for convenience purposes like setting the property of an Item when adding it to the collection.</returns>
        public StatusBarItem Add(StatusBarItem item)
        {
            ValueUtility.AssertNotNullObject("item",item);

            // A duplicate Name throws here before ItemAdded is raised, so handlers never see a
            // rejected item.
            Add(item.Name, item);

            if (ItemAdded != null)
            {
                StatusBarItemEventArgs e = new StatusBarItemEventArgs(item);
                ItemAdded(this, e);
            }

            return item;
        }

        /// <summary>
        /// Convenience method to add an item to the collection.
        /// </summary>
        /// <param name="itemName">String specifiing the name of the item to add. This needs to be unique within parent item.</param>
        /// <param name="itemCaption">A string specifing the displayed caption for the item.</param>
        /// <param name="itemMessage">A string sepcifying an extended text</param>
        /// <returns>The StatusBarItem that was added</returns>
        public StatusBarItem Add(string itemName, string itemCaption, string itemMessage)
        {
            // Only the name is checked. Caption and message may be null or empty.
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);

            // The item inherits this collection's Parent.
            StatusBarItem item = new StatusBarItem(itemName, itemCaption, itemMessage, null, Parent);

            Add(item);

            return item;
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Items are disposed before clearing. An item's Dispose must not modify this
            // collection during the loop.
            foreach (StatusBarItem item in this.Values)
            {
                item.Dispose();
            }
            Clear();
            // Handlers and the parent are released so the disposed collection holds no references
            // to them.
            ItemAdded = null;
            _parent = null;
        }
    }
}
