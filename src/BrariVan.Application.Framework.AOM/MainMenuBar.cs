using System;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Menu bar registered under the MenuBar name. Every Add overload only forwards to Items.
    /// </summary>
    public class MainMenuBar : ICommandBar
    {
        #region Fields

        private MenuBarItemCollection _items;
  
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuBar()
        {
            // The cast picks the constructor overload that takes a parent item, and the null means
            // the items have none.
            _items = new MenuBarItemCollection((MenuBarItem)null);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the menu bar, that was used to register the menu bar in the <see cref="T:CommandBarCollection"/>.
        /// </summary>
        public string Name
        {
            // The enum member name is the key the bar is registered under in CommandBarCollection.
            // Renaming the member changes the key.
            get { return Enum.GetName(typeof(CommandBarName),CommandBarName.MenuBar); }
        }
        /// <summary>
        /// Gets the collection of items included in the menu bar.
        /// </summary>
        public MenuBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the <see cref="MenuBarItem"/> with the specified name.
        /// </summary>
        public MenuBarItem this[string name]
        {
            // Returns null for an unknown name rather than throwing.
            get
            { 
                MenuBarItem menuItem = null;

                if (_items.ContainsKey(name))
                {
                    menuItem = _items[name];
                }

                return menuItem;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the element to the <see cref="MainMenuBar"/>.
        /// </summary>
        public void Add(MenuBarItem item)
        {
            // Whatever Items.Add does with duplicate names applies here too.
            Items.Add(item);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> to this <see cref="MainMenuBar"/> with specified properties and 
        /// returns the item.
        /// </summary>
        public MenuBarItem Add(string elementName, string elementText)
        {
            return this.Items.Add(elementName, elementText);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, int order)
        {
            return this.Items.Add(itemName, itemCaption, order);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item
        /// </summary>
        public MenuBarItem Add(string itemName, string itemCaption, ItemPosition position)
        {
            return this.Items.Add(itemName, itemCaption, position);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddAfter(string elementName, string elementText, string afterItemName)
        {
            return this.Items.AddAfter(elementName, elementText, afterItemName);
        }
       
        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddBefore(string elementName, string elementText, string beforeItemName)
        {
            return this.Items.AddBefore(elementName, elementText, beforeItemName);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> to this <see cref="MainMenuBar"/> with specified properties and 
        /// returns the item.
        /// </summary>
        public MenuBarItem Add(string elementName, int metadataId)
        {
            return this.Items.Add(elementName, metadataId);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, int order)
        {
            return this.Items.Add(itemName, metadataId, order);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item
        /// </summary>
        public MenuBarItem Add(string itemName, int metadataId, ItemPosition position)
        {
            return this.Items.Add(itemName, metadataId, position);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddAfter(string elementName, int metadataId, string afterItemName)
        {
            return this.Items.AddAfter(elementName, metadataId, afterItemName);
        }

        /// <summary>
        /// Adds a new <see cref="MenuBarItem"/> with specified properties to this <see cref="MainMenuBar"/> 
        /// and returns the added item.
        /// </summary>
        public MenuBarItem AddBefore(string elementName, int metadataId, string beforeItemName)
        {
            return this.Items.AddBefore(elementName, metadataId, beforeItemName);
        }
        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        public void Dispose()
        {
            // invoke dispose on all menu items
            foreach (MenuBarItem menuItem in _items.Values)
            {
                // Items are disposed before the collection is cleared, so each one is still
                // reachable while it is disposed.
                menuItem.Dispose();
            }

            // remove all menu items
            this.Items.Clear();
        }
        #endregion
    }
}
