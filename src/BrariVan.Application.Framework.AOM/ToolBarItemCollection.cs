using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection of ToolBarItems.
    /// </summary>
    public class ToolBarItemCollection : Dictionary<string, ToolBarItem>
    {
        public event EventHandler<ToolBarItemEventArgs> ItemAdded;
        public event EventHandler<ToolBarItemEventArgs> ItemRemoved;
        private ToolBarItem _parent;

        /// <summary>
        /// Gets the parent ToolBarItem to a ToolBarItemCollection.
        /// </summary>
        public ToolBarItem Parent
        {
            get { return _parent; }

        }
        /// <summary>
        /// Construct an empty collection, with no parent.
        /// </summary>
        public ToolBarItemCollection() : base()
        {
        }

        /// <summary>
        /// Construct an empty collection, with a parent
        /// </summary>
        /// <param name="parent">The ToolBarItem that contains this collection as its child.</param>
        public ToolBarItemCollection(ToolBarItem parent)
            : base()
        {
            _parent = parent;
        }

        /// <summary>
        /// Add a ToolBarItem to the collection.
        /// </summary>
        /// <param name="item">The ToolBarItem to add.</param>
        /// <returns>The ToolBarItem that was added (provided for convenience purposes like setting the property of an Item when adding it to the collection.</returns>
        public ToolBarItem Add(ToolBarItem item)
        {
            ValueUtility.AssertNotNullObject("item", item);

            // Keyed on item.Name. A duplicate throws before ItemAdded fires.
            Add(item.Name, item);

            if (ItemAdded != null)
            {
                ToolBarItemEventArgs e = new ToolBarItemEventArgs(item);
                ItemAdded(this, e);
            }

            return item;
        }

        /// <summary>
        /// Convenience method to add an item to the collection.
        /// </summary>
        /// <param name="itemName">String specifiing the name of the item to add. This needs to be unique within parent item.</param>
        /// <param name="control">The object to be added to the toolbar.</param>
        /// <returns>The ToolBarItem that was added</returns>
        public ToolBarItem Add(string itemName, Control control)
        {
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);
            // Unlike the other item collections, a null control is rejected here.
            ValueUtility.AssertNotNullObject("control", control);

            // The item inherits this collection's Parent, which is null for a parentless
            // collection.
            ToolBarItem item = new ToolBarItem(itemName, control, Parent);

            Add(item);

            return item;
        }

        /// <summary>
        /// remove the toolbar item with tool name
        /// </summary>
        public bool Remove(string itemName)
        {
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);

            ToolBarItem item = null;

            if (ContainsKey(itemName))
            {
                // The item is captured before removal so ItemRemoved can still pass it to
                // handlers.
                item = this[itemName];
            }
            else
            {
                // A missing name returns true without raising ItemRemoved, so true does not prove
                // that anything was removed.
                return true;
            }

            bool removed = base.Remove(itemName);

            if (removed && ItemRemoved != null)
            {
                ToolBarItemEventArgs e = new ToolBarItemEventArgs(item);
                ItemRemoved(this, e);
            }

            return removed;
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Items are disposed before Clear. Their Dispose must not change this collection while
            // it is being enumerated.
            foreach (ToolBarItem item in this.Values)
            {
                item.Dispose();
            }
            Clear();
            // Both event lists and the parent are dropped after disposal.
            ItemAdded = null;
            ItemRemoved = null;
            _parent = null;
        }

    }
}
