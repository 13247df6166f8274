using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Main tool bar. Besides its items it can own a ToolStripContainer, which Dispose also
    /// releases.
    /// </summary>
    public class MainToolBar : ICommandBar
    {
        #region Fields

        private ToolBarItemCollection _items;
        /// <summary>
        /// Optional. When it is set, Dispose disposes its top panel's controls and then the
        /// container itself.
        /// </summary>
        private ToolStripContainer _toolStripContainer;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainToolBar()
        {
            // The cast picks the constructor overload that takes a parent item, and the null means
            // there is none.
            _items = new ToolBarItemCollection((ToolBarItem)null);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the main tool bar, that was used to register the main tool bar in the <see cref="T:CommandBarCollection"/>.
        /// </summary>
        public string Name
        {
            // The enum member name is the key the bar is registered under in CommandBarCollection.
            get { return Enum.GetName(typeof(CommandBarName), CommandBarName.ToolBar); }
        }
        /// <summary>
        /// Gets the collection of items included in the main tool bar.
        /// </summary>
        public ToolBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the <see cref="ToolBarItem"/> with the specified name.
        /// </summary>
        public ToolBarItem this[string name]
        {
            get
            {
                // Returns null for an unknown name rather than throwing.
                ToolBarItem toolBarItem = null;

                if (_items.ContainsKey(name))
                {
                    toolBarItem = _items[name];
                }

                return toolBarItem;
            }
        }

        public ToolStripContainer ToolStripContainer
        {
            get { return _toolStripContainer; }
            set { _toolStripContainer = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the tool element to the <see cref="MainToolBar"/>.
        /// </summary>
        public void Add(ToolBarItem item)
        {
            this.Items.Add(item);
        }

        /// <summary>
        /// Adds a tool bar item with specified properties to this <see cref="MainToolBar"/> and
        /// returns the item.
        /// </summary>
        public ToolBarItem Add(string itemName, Control control)
        {
            return this.Items.Add(itemName, control);
        }

        /// <summary>
        /// Removes the element associated with the given key from the collection.
        /// </summary>
        public void Remove(string itemKey)
        {
            // Removes the entry from the collection only. The item is not disposed.
            this.Items.Remove(itemKey);
        }
        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        public void Dispose()
        {
            // invoke dispose on all tool bar items
            foreach (ToolBarItem toolBarItem in _items.Values)
            {
                toolBarItem.Dispose();
            }

            // remove all tool bar items
            this.Items.Clear();

            if (this.ToolStripContainer != null)
            {
                // Only controls on the top panel are disposed explicitly before the container.
                foreach(Control c in this.ToolStripContainer.TopToolStripPanel.Controls)
                {
                    c.Dispose();
                }

                this.ToolStripContainer.Dispose();
                // Cleared so a second Dispose skips this block.
                this.ToolStripContainer=null;
            }
        }

        #endregion
    }
}
