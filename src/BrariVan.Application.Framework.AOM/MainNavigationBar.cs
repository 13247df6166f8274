using System;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Navigation bar. Each item added through Add gets a click handler that activates its
    /// explorer.
    /// </summary>
    public class MainNavigationBar : ICommandBar
    {

        #region Custom Event

        /// <summary>
        /// Occurs when a individual container control was added.
        /// </summary>
        public event EventHandler<NavigationBarItemEventArgs> ContainerControlAdded;

        #endregion

        #region Fields

        private NavigationBarItemCollection _items = new NavigationBarItemCollection();
        /// <summary>
        /// Holds an optional control. Dispose casts it to Control, so it must be null or a Control.
        /// </summary>
        private Object _windowsTag;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MainNavigationBar()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the navigation bar, that was used to register the navigation bar in the <see cref="T:CommandBarCollection"/>
        /// </summary>
        public string Name
        {
            get { return Enum.GetName(typeof(CommandBarName), CommandBarName.NavigationBar); }
        }

        /// <summary>
        /// Gets the first <see cref="NavigationBarItem"/> contained in this <see cref="MainNavigationBar"/>.
        /// </summary>
        public NavigationBarItem FirstItem
        {
            get
            {
                // Returns the first value the collection enumerates, or null when the bar is
                // empty.
                if (Items.Count > 0)
                {
                    foreach (NavigationBarItem item in Items.Values)
                    {
                        return item;
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Gets the collection of items included in the navigation bar.
        /// </summary>
        public NavigationBarItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the <see cref="NavigationBarItem"/> with the specified name.
        /// </summary>
        public NavigationBarItem this[string name]
        {
            get
            {
                NavigationBarItem navigationBarItem = null;

                if (_items.ContainsKey(name))
                {
                    navigationBarItem = _items[name];
                }

                return navigationBarItem;
            }
        }

        public virtual object WindowsTag
        {
            get { return _windowsTag; }
            set { _windowsTag = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the navigation bar element to the <see cref="MainNavigationBar"/>.
        /// </summary>
        public void Add(NavigationBarItem item)
        {
            // add to this navigation bar
            this.Items.Add(item);

            // add a click event
            item.Click += new EventHandler<ItemEventArgs>(NavigationBarItem_Click);
        }

        /// <summary>
        /// A null item is ignored. The item takes the control either way, but ContainerControlAdded
        /// fires only for a non-null control.
        /// </summary>
        public void AddContainerControl(NavigationBarItem item, Control containerControl)
        {
            if (item != null)
            {
                item.ContainerControl = containerControl;

                if (containerControl != null && ContainerControlAdded != null)
                {
                    NavigationBarItemEventArgs args = new NavigationBarItemEventArgs(item);
                    ContainerControlAdded(this, args);
                }
            }
        }

        /// <summary>
        /// Reading item.Explorer creates and initializes the explorer on the first click. Items
        /// without a module have no explorer and do nothing here.
        /// </summary>
        private void NavigationBarItem_Click(object sender, ItemEventArgs e)
        {
            NavigationBarItem item = e.Item as NavigationBarItem;

            if (item != null && item.Explorer != null)
            {
                item.Explorer.Activate();
            }
        }

        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        public void Dispose()
        {
            // for each stored item dispose
            foreach (NavigationBarItem item in _items.Values)
                item.Dispose();

            // Clears the items after each one has been disposed.
            _items.Clear();

            // The cast throws InvalidCastException if the tag is anything other than a Control.
            if (WindowsTag != null)
            {
                ((Control)WindowsTag).Dispose();
                // Cleared so a second Dispose does not dispose the control again.
                WindowsTag = null;
            }
        }

        #endregion
    }
}
