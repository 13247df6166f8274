using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A menu entry that is also a tree node; its direct sub-items live in a MenuBarItemCollection
    /// looked up by name. The caption comes either from text or from a metadata id.
    /// </summary>
    public class MenuBarItem : ApplicationItem
    {
        #region Fields

        /// <summary>
        /// Marks an item whose caption does not come from metadata; every new item starts with this
        /// value until MetadataId is set.
        /// </summary>
        public const int NoMetadataId = -1;

        private int _order;
        private ItemPosition _position;
        private MenuBarItemCollection _items;
        private int _metadataId = NoMetadataId;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the sort order of this <see cref="MenuBarItem"/>.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Gets or sets the position of this <see cref="MenuBarItem"/>.
        /// </summary>
        public ItemPosition Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Gets or sets the metadata id for the caption of this <see cref="MenuBarItem"/>.
        /// </summary>
        public int MetadataId
        {
            get { return _metadataId; }
            set { _metadataId = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuBarItem(string itemName, string itemCaption, object elementTag, MenuBarItem parentItem)
            : base(itemName, elementTag, parentItem)
        {
            this.Caption = itemCaption;

            // The collection receives this item as its owner. It is created in the base
            // constructor chain, so Items is never null once any constructor returns.
            _items = new MenuBarItemCollection(this);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuBarItem(string itemName, string caption)
            : this(itemName, caption, null, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuBarItem(string itemName, string caption, object icon)
            : this(itemName, caption, null, null)
        {
            this.Icon = icon;

            // Only this overload pins the item to the end. The other overloads leave Position at
            // NotDefined unless they are given a position, and Order stays 0 unless it is passed
            // in.
            this.Position = ItemPosition.Last;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuBarItem(string itemName, string caption, int order)
            : this(itemName, caption, null, null)
        {
            this.Order = order;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuBarItem(string itemName, string caption, ItemPosition position)
            : this(itemName, caption, null, null)
        {
            this.Position = position;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection if sub-nodes in this <see cref="MenuBarItem"/>.
        /// </summary>
        public MenuBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the <see cref="MenuBarItem"/> with the specified name.
        /// </summary>
        /// <param name="name">Name of the item to get.</param>
        /// <returns>The item.</returns>
        public MenuBarItem this[string name]
        {
            get
            {
                MenuBarItem menuItem = null;

                // Looks only at direct children and returns null, not an exception, when no child
                // has that name.
                if (_items.ContainsKey(name))
                {
                    menuItem = _items[name];
                }

                return menuItem;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut keys associated with this menu item.
        /// </summary>
        public System.Windows.Forms.Keys ShortcutKeys
        {
            get
            {
                // Valid only once WindowsTag holds a ToolStripMenuItem. Any other object makes the
                // cast throw InvalidCastException, and a null tag gives NullReferenceException.
                // The setter has the same requirement.
                return ((System.Windows.Forms.ToolStripMenuItem)WindowsTag).ShortcutKeys;
            }
            set
            {
                ((System.Windows.Forms.ToolStripMenuItem)WindowsTag).ShortcutKeys=value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the new sub-item to the this instance.
        /// </summary>
        public void Add(MenuBarItem menuElement)
        {
            Items.Add(menuElement);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption)
        {
            // Text-caption adds that name no position or order go to the end.
            return this.Items.Add(itemName, itemCaption, ItemPosition.Last);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, object icon)
        {
            return this.Items.Add(itemName, itemCaption, ItemPosition.Last, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, int order)
        {
            return this.Items.Add(itemName, itemCaption, order);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, int order, object icon)
        {
            return this.Items.Add(itemName, itemCaption, order, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, ItemPosition position)
        {
            return this.Items.Add(itemName, itemCaption, position);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, ItemPosition position, object icon)
        {
            return this.Items.Add(itemName, itemCaption, position, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId)
        {
            // Metadata-id adds likewise go to the end when no position or order is given.
            return this.Items.Add(itemName, metadataId, ItemPosition.Last);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, object icon)
        {
            return this.Items.Add(itemName, metadataId, ItemPosition.Last, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, int order)
        {
            return this.Items.Add(itemName, metadataId, order);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, int order, object icon)
        {
            return this.Items.Add(itemName, metadataId, order, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, ItemPosition position)
        {
            return this.Items.Add(itemName, metadataId, position);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, ItemPosition position, object icon)
        {
            return this.Items.Add(itemName, metadataId, position, icon);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddAfter(string elementName, string elementText, string afterItemName)
        {
            return this.Items.AddAfter(elementName, elementText, afterItemName);
        }

        /// <summary>
        /// Adds a new node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddBefore(string elementName, string elementText, string beforeItemName)
        {
            return this.Items.AddBefore(elementName, elementText, beforeItemName);
        }

        /// <summary>
        /// Adds a new separator node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddSeparator(string separatorName)
        {
            // create separator
            MenuBarItem separator = new MenuBarItem(separatorName, "Separator", null, this);

            // make it a separator
            separator.IsSeparator = true;

            // Separators always get the fixed caption "Separator" and are parented to this item
            // before insertion. Unlike Add(MenuBarItem), these overloads return the inserted item.
            return Items.Add(separator);
        }

        /// <summary>
        /// Adds a new separator node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddSeparator(string separatorName, ItemPosition position)
        {
            // create separator
            MenuBarItem separator = new MenuBarItem(separatorName, "Separator",null, this);

            // make it a separator
            separator.IsSeparator = true;

            return Items.Add(separator, position);
        }

        /// <summary>
        /// Adds a new separator node to this element with specified properties  
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddSeparator(string separatorName, int order)
        {
            // create separator
            MenuBarItem separator = new MenuBarItem(separatorName, "Separator",null, this);

            // make it a separator
            separator.IsSeparator = true;

            return Items.Add(separator, order);
        }

        /// <summary>
        /// Removes the menu item associated with the given key from the collection.
        /// </summary>
        public void Remove(string itemKey)
        {
            this.Items.Remove(itemKey);
        }

        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        protected override void DisposeCore()
        {
            // invoke dispose on all menu items
            foreach (MenuBarItem menuItem in _items.Values)
            {
                // Children are disposed before the collection is cleared. Clearing first would
                // drop the only references to them here and leave them undisposed.
                menuItem.Dispose();
            }

            // remove all menu items
            this.Items.Clear();
        }

        #endregion
    }
}
