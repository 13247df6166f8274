using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A toolbar node wrapping a WinForms control. The same control is passed to the base as its
    /// tag and is also kept in Control, which this item disposes.
    /// </summary>
    public class ToolBarItem : ApplicationItem
    {
        #region Fields
        
        private System.Windows.Forms.Control _control;
        private ToolBarItemCollection _items;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolBarItem(string itemName, System.Windows.Forms.Control control, ToolBarItem parentItem)
            : base(itemName, control, parentItem)
        {
            Control=control;
            _items = new ToolBarItemCollection(this);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ToolBarItem(string itemName, System.Windows.Forms.Control control)
            : this(itemName, control, null)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection if sub-nodes in this <see cref="ToolBarItem"/>.
        /// </summary>
        public ToolBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets or sets the control instance to use for this <see cref="ToolBarItem"/>.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return _control; }
            set { _control = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the element to this <see cref="ToolBarItem"/>.
        /// </summary>
        public void Add(ToolBarItem item)
        {
            this.Items.Add(item);
        }

        /// <summary>
        /// Adds a tool bar item with specified properties to this <see cref="ToolBarItem"/> and
        /// returns the item.
        /// </summary>
        public ToolBarItem Add(string itemName, System.Windows.Forms.Control control)
        {
            return this.Items.Add(itemName, control);
        }

        /// <summary>
        /// Removes the element associated with the given key from the collection.
        /// </summary>
        public void Remove(string itemKey)
        {
            this.Items.Remove(itemKey);
        }

        /// <summary>
        /// Child items are disposed before being cleared, and then the control is disposed. A
        /// control shared with another item or form is therefore disposed here as well.
        /// </summary>
        protected override void DisposeCore()
        {
            // invoke dispose on all tool bar items
            foreach (ToolBarItem toolBarItem in _items.Values)
            {
                toolBarItem.Dispose();
            }

            // remove all tool bar items
            this.Items.Clear();

            if (this.Control != null)
            {
                this.Control.Dispose();
                // Set to null so that a second DisposeCore call finds nothing left to dispose.
                this.Control = null;
            }
        }

        #endregion
    }
}
