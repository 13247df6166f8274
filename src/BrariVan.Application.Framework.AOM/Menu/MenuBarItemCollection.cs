using System;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Collection of MenuBarItem objects. 
    /// </summary>
    public class MenuBarItemCollection : Dictionary<string, MenuBarItem>
    {
        #region Public Events

        /// <summary>
        /// This event is fired after a new menu has been added.
        ///
        /// It identifies the Item being added and the items it is added
        /// In front of eg. the next highest order number.
        /// </summary>
        public event EventHandler<MenuBarItemEventArgs> ItemAdded;

        /// <summary>
        /// This event is triggered after an item has been successfully removed.
        /// Identifies the Item removed.
        /// </summary>
        public event EventHandler<MenuBarItemEventArgs> ItemRemoved;
        #endregion

        #region Public Method

        /// <summary>
        /// Null for the root collection. Every item added here gets this value as its Parent.
        /// </summary>
        private MenuBarItem _parent;

        /// <summary>
        /// The menu item that is the parent of this menu item.
        /// </summary>
        public MenuBarItem Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Constructor for null parent.  Only use if MenuBarItemCollection is the root.
        /// </summary>
        public MenuBarItemCollection()
        {
        }

        /// <summary>
        /// Constructor for menu item with sub-menus.
        /// </summary>
        /// <param name="parent"></param>
        public MenuBarItemCollection(MenuBarItem parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// This Methods will add a fully configured MenuBarItem, this item will hash on the name of the MenuBarItem 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="item"></param>
        public MenuBarItem Add(MenuBarItem item)
        {
            // With no order or position given, the item goes last with order -1.
            return Add(item, -1, ItemPosition.Last, null, null);
        }

        /// <summary>
        /// This Methods will add a fully configured MenuBarItem, this item will hash on the name of the MenuBarItem 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="order"></param>
        public MenuBarItem Add(MenuBarItem item, int order)
        {
            // An explicit order is sent with ItemPosition.NotDefined instead of a position.
            return Add(item, order, ItemPosition.NotDefined, null, null);
        }

        /// <summary>
        /// This Methods will add a fully configured MenuBarItem, this item will hash on the name of the MenuBarItem 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="position"></param>
        public MenuBarItem Add(MenuBarItem item, ItemPosition position)
        {
            // An explicit position is sent with order -1.
            return Add(item, -1, position, null, null);
        }

        /// <summary>
        /// This Methods will add a fully configured MenuBarItem, this item will hash on the name of the MenuBarItem 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="order"></param>
        /// <param name="position"></param>
        /// <param name="beforeItemName"></param>
        /// <param name="afterItemName"></param>
        private MenuBarItem Add(MenuBarItem item, int order, ItemPosition position, string beforeItemName, string afterItemName)
        {
            // A null item throws here before the dictionary is touched.
            ValueUtility.AssertNotNullObject("item", item);
            // Removing first lets an item with an existing name replace the old one instead of
            // throwing ArgumentException. This is Dictionary's Remove, so no ItemRemoved is raised
            // for the replaced item.
            base.Remove(item.Name);
            // Keys use the default string comparer, so names differing only in case are separate
            // entries.
            base.Add(item.Name, item);

            // Overwrites any parent the item carried, so an item reports the parent of the
            // collection it was last added to.
            item.Parent = _parent;

            // Arguments are built only when someone listens. ItemAdded also fires when an item
            // replaces one with the same name.
            if (ItemAdded != null)
            {
                MenuBarItemEventArgs args = new MenuBarItemEventArgs(item);
                args.Order = order;
                args.Position = position;
                args.BeforeItemName = beforeItemName;
                args.AfterItemName = afterItemName;
                args.IsSeparator = item.IsSeparator;
                args.MetadataId = item.MetadataId;
                this.ItemAdded(this, args);
            }

            return item;
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        public MenuBarItem Add(string itemName, string itemCaption)
        {
            return Add(itemName, itemCaption, -1, ItemPosition.Last, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, string itemCaption, object icon)
        {
            return Add(itemName, itemCaption, -1, ItemPosition.Last, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="order"></param>
        public MenuBarItem Add(string itemName, string itemCaption, int order)
        {
            return Add(itemName, itemCaption, order, ItemPosition.NotDefined, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="order"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, string itemCaption, int order, object icon)
        {
            return Add(itemName, itemCaption, order, ItemPosition.NotDefined, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="position"></param>
        public MenuBarItem Add(string itemName, string itemCaption, ItemPosition position)
        {
            return Add(itemName, itemCaption, -1, position, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="position"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, string itemCaption, ItemPosition position, object icon)
        {
            return Add(itemName, itemCaption, -1, position, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name 
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="order"></param>
        /// <param name="position"></param>
        /// <param name="beforeItemName"></param>
        /// <param name="afterItemName"></param>
        /// <param name="icon"></param>
        private MenuBarItem Add(string itemName, string itemCaption, int order, ItemPosition position, string beforeItemName, string afterItemName, object icon)
        {
            // Both name and caption must be non-empty, so an empty caption throws here.
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);
            ValueUtility.AssertNotEmptyOrNullString("itemText", itemCaption);
            MenuBarItem item = null;

            // Check to see if it is allready in the collection
            if (this.ContainsKey(itemName))
            {
                // An existing name returns the stored item unchanged. Caption, icon, order and
                // position are ignored, and no ItemAdded is raised.
                return this[itemName];
            }

            // The new item takes this collection's parent, and the private Add sets it again.
            item = new MenuBarItem(itemName, itemCaption, null, this.Parent);
            item.Icon = icon;

            Add(item, order, position, beforeItemName, afterItemName);

            return item;
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly after the one
        /// with the same name as passed in afterItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="afterItemName"></param>
        public MenuBarItem AddAfter(string itemName, string itemCaption, string afterItemName)
        {
            // The after-target name is passed to ItemAdded as given and is not checked against
            // this collection.
            return Add(itemName, itemCaption, -1, ItemPosition.NotDefined, null, afterItemName, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly after the one
        /// with the same name as passed in afterItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="afterItemName"></param>
        /// <param name="icon"></param>
        public MenuBarItem AddAfter(string itemName, string itemCaption, string afterItemName, object icon)
        {
            return Add(itemName, itemCaption, -1, ItemPosition.NotDefined, null, afterItemName, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly before the one
        /// with the same name as passed in beforeItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="beforeItemName"></param>
        public MenuBarItem AddBefore(string itemName, string itemCaption, string beforeItemName)
        {
            // The before-target name is passed to ItemAdded as given and is not checked against
            // this collection.
            return Add(itemName, itemCaption, -1, ItemPosition.NotDefined, beforeItemName, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly before the one
        /// with the same name as passed in beforeItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="itemCaption"></param>
        /// <param name="beforeItemName"></param>
        /// <param name="icon"></param>
        public MenuBarItem AddBefore(string itemName, string itemCaption, string beforeItemName, object icon)
        {
            return Add(itemName, itemCaption, -1, ItemPosition.NotDefined, beforeItemName, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        public MenuBarItem Add(string itemName, int metadataId)
        {
            return Add(itemName, metadataId, -1, ItemPosition.Last, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, int metadataId, object icon)
        {
            return Add(itemName, metadataId, -1, ItemPosition.Last, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="order"></param>
        public MenuBarItem Add(string itemName, int metadataId, int order)
        {
            return Add(itemName, metadataId, order, ItemPosition.NotDefined, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="order"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, int metadataId, int order, object icon)
        {
            return Add(itemName, metadataId, order, ItemPosition.NotDefined, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="position"></param>
        public MenuBarItem Add(string itemName, int metadataId, ItemPosition position)
        {
            return Add(itemName, metadataId, -1, position, null, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="position"></param>
        /// <param name="icon"></param>
        public MenuBarItem Add(string itemName, int metadataId, ItemPosition position, object icon)
        {
            return Add(itemName, metadataId, -1, position, null, null, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem, this item will hash on the name
        /// which must be unique per MenuBarItemCollection.
        /// Just its position in the menu tree. IE it would add the option as the main options menu or Session if item.Parent
        /// is described.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="order"></param>
        /// <param name="position"></param>
        /// <param name="beforeItemName"></param>
        /// <param name="afterItemName"></param>
        /// <param name="icon"></param>
        private MenuBarItem Add(string itemName, int metadataId, int order, ItemPosition position, string beforeItemName, string afterItemName, object icon)
        {
            // Only the name is checked here. The caption is left empty and the item carries
            // metadataId instead.
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);
            MenuBarItem item = null;

            // Check to see if it is allready in the collection
            if (this.ContainsKey(itemName))
            {
                // As in the caption overload, an existing name wins and metadataId, icon, order
                // and position are ignored.
                return this[itemName];
            }

            item = new MenuBarItem(itemName, string.Empty, null, this.Parent);
            item.Icon = icon;
            // Copied into MenuBarItemEventArgs.MetadataId when ItemAdded fires.
            item.MetadataId = metadataId;

            Add(item, order, position, beforeItemName, afterItemName);

            return item;
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly after the one
        /// with the same name as passed in afterItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="afterItemName"></param>
        public MenuBarItem AddAfter(string itemName, int metadataId, string afterItemName)
        {
            return Add(itemName, metadataId, -1, ItemPosition.NotDefined, null, afterItemName, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly after the one
        /// with the same name as passed in afterItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="afterItemName"></param>
        /// <param name="icon"></param>
        public MenuBarItem AddAfter(string itemName, int metadataId, string afterItemName, object icon)
        {
            return Add(itemName, metadataId, -1, ItemPosition.NotDefined, null, afterItemName, icon);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly before the one
        /// with the same name as passed in beforeItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="beforeItemName"></param>
        public MenuBarItem AddBefore(string itemName, int metadataId, string beforeItemName)
        {
            return Add(itemName, metadataId, -1, ItemPosition.NotDefined, beforeItemName, null, null);
        }

        /// <summary>
        /// This Methods will add a MenuBarItem with the position of the item explicitly before the one
        /// with the same name as passed in beforeItemName.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="metadataId"></param>
        /// <param name="beforeItemName"></param>
        /// <param name="icon"></param>
        public MenuBarItem AddBefore(string itemName, int metadataId, string beforeItemName, object icon)
        {
            return Add(itemName, metadataId, -1, ItemPosition.NotDefined, beforeItemName, null, icon);
        }

        /// <summary>
        /// This Methods will remove a fully configured MenuBarItem, based on its name.
        /// </summary>
        /// <param name="itemName"></param>
        public Boolean Remove(string itemName)
        {
            // A null or empty name throws. A name that is absent returns true.
            ValueUtility.AssertNotEmptyOrNullString("itemName", itemName);

            MenuBarItem menuItem = null;

            if (this.ContainsKey(itemName))
            {
                menuItem = this[itemName];
            }
            else
            {
                // An absent item counts as removed, so callers can remove unconditionally. No
                // event is raised in that case.
                return true; // Nothing to remove - OK
            }

            // Remove the menu item
            Boolean result = base.Remove(itemName);

            // Clean Up
            if (result && ItemRemoved != null)
            {
                // The event carries only the item. Order and MetadataId stay -1, and the neighbour
                // names stay null.
                MenuBarItemEventArgs args = new MenuBarItemEventArgs(menuItem);
                this.ItemRemoved(this, args);
            }

            return result;
        }

        /// <summary>
        /// This Methods will Clean up the Collection of MenuBarItems
        /// </summary>
        public new void Clear()
        {
            // Hides Dictionary.Clear so every item goes through Remove and raises ItemRemoved.
            // Clear called through a Dictionary reference skips those events.
            List<string> keysToRemove = new List<string>();

            // The keys are copied first, as the collection can't be modified while it is enumerated.
            foreach (string itemName in this.Keys)
            {
                keysToRemove.Add(itemName);
            }

            foreach (string keyToRemove in keysToRemove)
            {
                Remove(keyToRemove);
            }
        }

        /// <summary>
        /// This Method will cleanup all the Loaded MenuBarItems to this Collection as well as remove
        /// All the Callback references.
        /// </summary>
        public void Dispose()
        {
            foreach (MenuBarItem item in this.Values)
            {
                // Items are disposed before they are removed, so ItemRemoved handlers in the
                // following Clear receive already disposed items.
                item.Dispose();
            }

            // Runs while handlers are still attached, so listeners see each removal before the
            // events are dropped.
            this.Clear();

            // Dropping the handlers releases the references this collection holds to its
            // subscribers.
            ItemAdded = null;
            ItemRemoved = null;
            _parent = null;
        }
        #endregion
    }
}
