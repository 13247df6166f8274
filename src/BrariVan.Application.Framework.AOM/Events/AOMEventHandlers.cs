using System;

namespace BrariVan.Application.Framework.AOM
{
    #region Support Class(es) To Be Used With Event Delegates
    /// <summary>
    /// Custom EventArgs base class given support for Attributes
    /// and Events.
    /// <Remarks>
    /// The Cancel property can control if a action should proceed or not. If true do not continue putting custom actions in the 
    /// subscriber. Generally it's used to do pre-exeution operations.
    /// </Remarks>
    /// </summary>
    public class CancelableEventArgs : EventArgs
    {
        #region Private fields
        /// <summary>
        /// Defaults to false, so an operation proceeds unless a subscriber sets it.
        /// </summary>
        private bool _cancel;
        #endregion

        /// <summary>
        /// Cancel Property, when true do not continue with whatever operation you are in the delegate for
        /// and throw a propper exception.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _cancel;
            }
            set
            {
                _cancel = value;
            }
        }
    }

    /// <summary>
    /// Event raised before executing a command.
    /// </summary>
    public class CommandExecutionEventArgs : CancelableEventArgs
    {
        private string _commandName;
        /// <summary>
        /// Property indicating the command name.
        /// </summary>
        public string CommandName
        {
            get { return _commandName; }
            set { _commandName = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        public CommandExecutionEventArgs(string name)
        {
            this.CommandName = name;
        }
    }

    /// <summary>
    /// Event to send informational messages to the status bar of the application.
    /// </summary>
    public class StatusMessageEventArgs : EventArgs
    {
        private string _message;
        /// <summary>
        /// Message used for a status bar.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message"></param>
        public StatusMessageEventArgs(string message)
        {
            this.Message = message;
        }
    }

    /// <summary>
    /// Custom event args for <see cref="StatusBarItem"/> changes.
    /// </summary>
    public class StatusBarItemEventArgs : EventArgs
    {
        private StatusBarItem _item;
        /// <summary>
        /// <see cref="StatusBarItem"/> for this event.
        /// </summary>
        public StatusBarItem Item
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public StatusBarItemEventArgs()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="item"></param>
        public StatusBarItemEventArgs(StatusBarItem item)
        {
            this.Item = item;
        }
    }

	/// <summary>
	/// Custom EventArgs for <see cref="ApplicationCommand"/> state change events.
	/// </summary>
	public class ItemEnableEventArgs : System.EventArgs
	{
		private Boolean _isEnabled;
		/// <summary>
		/// IsEnabled Property.
		/// </summary>
		public Boolean IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
			}
		}

		/// <summary>
		/// Constructor which sets enabled property.
		/// </summary>
		/// <param name="isEnabled"></param>
		public ItemEnableEventArgs(Boolean isEnabled)
		{
			// This is the value the command observer copies to every registered observer.
			_isEnabled = isEnabled;
		}
	}

	/// <summary>
	/// Custom EventArgs for <see cref="ApplicationCommand"/> visibility event.
	/// </summary>
	public class ItemVisibilityEventArgs : System.EventArgs
	{
		private bool _isVisible;
		/// <summary>
		/// IsVisible Property.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="isVisible"></param>
		public ItemVisibilityEventArgs(bool isVisible)
		{
			// This is the value the command observer copies to every registered observer.
			_isVisible = isVisible;
		}
	}

	/// <summary>
	/// Custom event args for <see cref="NavigationBarItem"/> changes.
	/// </summary>
	public class NavigationBarItemEventArgs : EventArgs
	{
		private NavigationBarItem _item;
		/// <summary>
		/// <see cref="NavigationBarItem"/> for this event.
		/// </summary>
		public NavigationBarItem Item
		{
			get { return _item; }
			set { _item = value; }
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public NavigationBarItemEventArgs()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="item"></param>
		public NavigationBarItemEventArgs(NavigationBarItem item)
		{
			this.Item = item;
		}
	}

	/// <summary>
	/// Custom EventArgs for the ToolBarItemCollection Events
	/// </summary>
	public class ToolBarItemEventArgs : EventArgs
	{
		private ToolBarItem _item;
		private Boolean _isSeparator;
		/// <summary>
		/// -1 means no explicit order was given.
		/// </summary>
		private int _order = -1;
		private ItemPosition _position;

		/// <summary>
		/// Toolbar item.
		/// </summary>
		public ToolBarItem Item
		{
			get { return _item; }
			set { _item = value; }
		}

		/// <summary>
		/// Flag indicating that is a separator.
		/// </summary>
		public Boolean IsSeparator
		{
			get { return _isSeparator; }
			set { _isSeparator = value; }
		}

		/// <summary>
		/// Item order.
		/// </summary>
		public int Order
		{
			get { return _order; }
			set { _order = value; }
		}

		/// <summary>
		/// Item position.
		/// </summary>
		public ItemPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolBarItemEventArgs()
		{
		}

		/// <summary>
		/// Constructor setting the order.
		/// </summary>
		/// <param name="order"></param>
		public ToolBarItemEventArgs(int order)
		{
			// Item stays null and Position keeps its default.
			Order = order;
		}

		/// <summary>
		/// Constructor setting the position.
		/// </summary>
		/// <param name="position"></param>
		public ToolBarItemEventArgs(ItemPosition position)
		{
			Position = position;
		}

		/// <summary>
		/// Constructor setting the item type.
		/// </summary>
		/// <param name="item"></param>
		public ToolBarItemEventArgs(ToolBarItem item)
		{
			this.Item = item;
		}
	}

	/// <summary>
	/// Custom EventArgs for the MenuBarItemCollection Events
	/// </summary>
	/// <remarks>
	/// This event corresponds to the changing or removal of Item in the MenuBarItemCollection collection.
	/// This argument passes the following elements: what the item is, is it a separator only 
	/// (in which case the item may be null or empty), its position and its position relative
	/// to another item if necessary.
	/// </remarks>
	public class MenuBarItemEventArgs : EventArgs
	{
		Boolean _isSeparator;
		/// <summary>
		/// -1 means no explicit order. The menu collection passes -1 from every overload that takes
		/// no order.
		/// </summary>
		int _order = -1;
		/// <summary>
		/// -1 means no metadata id. The menu collection copies the item's MetadataId here when
		/// raising ItemAdded.
		/// </summary>
		int _metadataId = -1;
		ItemPosition _position;

		MenuBarItem _item;
		/// <summary>
		/// Set only through AddBefore and AddAfter in the menu collection, which pair them with
		/// ItemPosition.NotDefined and order -1.
		/// </summary>
		string _beforeItemName;
		string _afterItemName;

		/// <summary>
		/// Flag indicating if the item is a separator.
		/// </summary>
		public Boolean IsSeparator
		{
			get { return _isSeparator; }
			set { _isSeparator = value; }
		}

		/// <summary>
		/// Order of the item in the collection.
		/// </summary>
		public int Order
		{
			get { return _order; }
			set { _order = value; }
		}

		/// <summary>
		/// Allways specify a Position of NotDefined if you use BeforeItemName and
		/// AfterItemName parameters.
		/// </summary>
		public ItemPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// the MenuBarItem of which this event is concerning
		/// </summary>
		public MenuBarItem Item
		{
			get { return _item; }
			set { _item = value; }
		}

		/// <summary>
		/// Relative position of the MenuBarItem relative to the calling item
		/// </summary>
		public string BeforeItemName
		{
			get { return _beforeItemName; }
			set { _beforeItemName = value; }
		}

		/// <summary>
		/// Relative position of the MenuBarItem relative to the calling item
		/// </summary>
		public string AfterItemName
		{
			get { return _afterItemName; }
			set { _afterItemName = value; }
		}

		/// <summary>
		/// Metadata id for this item.
		/// </summary>
		public int MetadataId
		{
			get { return _metadataId; }
			set { _metadataId = value; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public MenuBarItemEventArgs()
		{
		}

		/// <summary>
		/// Constructor that sets order.
		/// </summary>
		/// <param name="order"></param>
		public MenuBarItemEventArgs(int order)
		{
			// Other fields keep their defaults: MetadataId -1, and Item and the neighbour names
			// null.
			Order = order;
		}

		/// <summary>
		/// Constructor that sets position.
		/// </summary>
		/// <param name="position"></param>
		public MenuBarItemEventArgs(ItemPosition position)
		{
			Position = position;
		}

		/// <summary>
		/// Constructor that sets the item.
		/// </summary>
		/// <param name="item"></param>
		public MenuBarItemEventArgs(MenuBarItem item)
		{
			// MenuBarItemCollection uses this constructor for ItemRemoved, so Order and MetadataId
			// stay -1 there.
			this.Item = item;
		}
	}
	#endregion
}
