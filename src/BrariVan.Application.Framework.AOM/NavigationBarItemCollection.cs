using System;
using System.Collections.Generic;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection of NavigationBarItems.
    /// </summary>
    public class NavigationBarItemCollection : Dictionary<string, NavigationBarItem>
    {
        public event EventHandler<NavigationBarItemEventArgs> ItemAdded;

        /// <summary>
        /// Null when the collection is built with the no-arg constructor, and always null after
        /// Dispose.
        /// </summary>
        private NavigationBarItem _parent;
        /// <summary>
        /// Gets the parent NavigationBarItem to a NavigationBarItemCollection.
        /// </summary>
        public NavigationBarItem Parent
        {
            get { return _parent; }

        }

        /// <summary>
        /// Construct an empty collection, with no parent. I
        /// </summary>
        public NavigationBarItemCollection() : base()
        {
        }

        /// <summary>
        /// Construct an empty collection, with a parent
        /// </summary>
        /// <param name="parent">The NavigationBarItem that contains this collection as its child.</param>
        public NavigationBarItemCollection(NavigationBarItem parent) : base()
        {
            _parent = parent;
        }

        /// <summary>
        /// Add a NavigationBarItem to the collection.
        /// </summary>
        /// <param name="item">The NavigationBarItem to add.</param>
        /// <returns>The NavigationBarItem that was added (provided for convenience purposes like setting the property of an Item when adding it to the collection.</returns>
        public NavigationBarItem Add(NavigationBarItem item)
        {
            ValueUtility.AssertNotNullObject("item", item);

            // Keyed on item.Name. A duplicate Name throws here before ItemAdded fires, so a failed
            // add raises no event and leaves the collection unchanged.
            Add(item.Name, item);

            // Handlers run after the item is stored, so they can already find it in the
            // collection.
            if (ItemAdded != null)
            {
                NavigationBarItemEventArgs e = new NavigationBarItemEventArgs(item);
                ItemAdded(this, e);
            }

            return item;
        }

        /// <summary>
        /// Convenience method to add an item to the collection.
        /// </summary>
        /// <param name="itemName">String specifiing the name of the item to add. This needs to be unique within parent item.</param>
        /// <param name="itemCaption">A string specifing the displayed caption for the item.</param>
        /// <returns>The NavigationBarItem that was added</returns>
        protected NavigationBarItem Add(string itemName, string itemCaption)
        {
            // Menu caption, icon and container control are all passed as null.
            return Add(itemName, itemCaption, null, null, null);
        }

        /// <summary>
        /// Convenience method to add an item to the collection.
        /// </summary>
        /// <param name="itemName">String specifiing the name of the item to add. This needs to be unique within parent item.</param>
        /// <param name="itemCaption">A string specifing the displayed caption for the item.</param>
        /// <param name="menuCaption">A string specifing the displayed caption for the Menu Item added the Application Main Menu when adding a module.</param>
        /// <param name="icon">a 16 * 16 image for the icon of this command.</param>
        /// <param name="containerControl">The form or user control that the toolbar and the menu should dock:
        ///                                 for toolbar, dock the items to the top of the container control,
        ///                                 for viewmenu, start a group at the top.</param>
        /// <returns>The NavigationBarItem that was added</returns>
        public NavigationBarItem Add(string itemName, string itemCaption, string menuCaption, object icon, System.Windows.Forms.Control containerControl)
        {
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);
            // Only empty or null captions are rejected here. The other captions, the icon and the
            // container may be null.
            ValueUtility.AssertNotEmptyOrNullString("itemText", itemCaption);

            // The new item gets this collection's Parent, which is null for a collection built
            // without one.
            NavigationBarItem item = new NavigationBarItem(itemName, itemCaption, menuCaption, null, icon, containerControl, Parent);
            item.Icon = icon;

            return Add(item);
        }

        /// <summary>
        /// Disposes all the items in the collection and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Items are disposed while the values are enumerated. If an item's Dispose changes
            // this collection, the enumeration throws.
            foreach (NavigationBarItem item in this.Values)
            {
                item.Dispose();
            }
            Clear();
            // Handlers and the parent are dropped so the collection keeps no references to them
            // after disposal.
            ItemAdded = null;
            _parent = null;
        }


    }
}
