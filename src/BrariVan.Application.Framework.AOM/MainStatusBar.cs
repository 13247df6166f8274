using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents a status bar enabling the display of general status messages.
    /// </summary>
    public class MainStatusBar : ICommandBar
    {
        #region Custom Event

        /// <summary>
        /// Occurs when a status message has been set.
        /// </summary>
        public event EventHandler<StatusMessageEventArgs> StatusMessageSet;

        #endregion

        #region Fields

        /// <summary>
        /// Status items, with no parent item.
        /// </summary>
        private StatusBarItemCollection _items;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainStatusBar()
        {
            // Null means the items have no parent.
            _items = new StatusBarItemCollection(null);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the status bar, that was used to register the status bar in the <see cref="T:CommandBarCollection"/>.
        /// </summary>
        public string Name
        {
            // The enum member name is the key the bar is registered under in CommandBarCollection.
            get { return Enum.GetName(typeof(CommandBarName), CommandBarName.StatusBar); }
        }

        /// <summary>
        /// Raises the "StatusMessageSet" event to notify subscribers of the new status message value.
        /// </summary>
        public string Message
        {
            // The message is not stored. With no subscribers it is dropped, and there is no getter
            // to read it back.
            set
            {
                // Checked before raising, because invoking an event with no subscribers would
                // throw NullReferenceException.
                if (StatusMessageSet != null)
                {
                    StatusMessageSet(this, new StatusMessageEventArgs(value));
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the menu item to the <see cref="MainStatusBar"/>.
        /// </summary>
        public void Add(StatusBarItem menuItem)
        {
            this.Items.Add(menuItem);
        }

        /// <summary>
        /// Adds a new <see cref="StatusBarItem"/> with specified properties to the <see cref="MainStatusBar"/>, and 
        /// returns the added item.
        /// </summary>
        public StatusBarItem Add(string itemName, string itemCaption, string itemMessage)
        {
            // Forwards to Items, which builds the item from the name, caption and message.
            return this.Items.Add(itemName, itemCaption, itemMessage);
        }
        /// <summary>
        /// Gets the collection of items included in the status bar.
        /// </summary>
        public StatusBarItemCollection Items
        {
            get { return _items; }
        }
        /// <summary>
        /// Gets the <see cref="StatusBarItem"/> with the specified name.
        /// </summary>
        public StatusBarItem this[string name]
        {
            get
            {
                // Returns null for an unknown name rather than throwing.
                StatusBarItem statusBarItem = null;

                if (_items.ContainsKey(name))
                {
                    statusBarItem = _items[name];
                }

                return statusBarItem;
            }
        }
        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        public void Dispose()
        {
            // for each registered item call dispose
            foreach (StatusBarItem statusBarItem in _items.Values)
            {
                // Each item is disposed before the collection is cleared.
                statusBarItem.Dispose();
            }

            // remove all items
            _items.Clear();
        }

        #endregion
    }
}
