#region Using Directives
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
#endregion

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// This class defines a common interface to access the items
	/// inside the application.  
	/// </summary>
	/// <remarks>
	/// Since we have a common way to define our PDE the ability to be
	/// able to clearly access the different item types within the 
	/// the application was challenging.  Providing the ability
	/// to manage a hiearchy's hide/show/visible state, and the ability
	/// to provide events for that control lead to develop of this 
	/// interface.  The interface is expected to be inherited from in
	/// subsequent development.
	/// </remarks>
	public abstract class ApplicationItem : IDisposable
	{
        #region Fields

        #region State
        /// <summary>
        /// Set on the first Dispose call from either path, so later calls do nothing.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Events
        /// <summary>
        /// The events use explicit delegate fields so ReleaseResources can drop every subscriber at
        /// once by nulling them.
        /// </summary>
        private EventHandler<ItemEventArgs> _click;
        private EventHandler<ItemVisibilityEventArgs> _visibilityChange;
        private EventHandler<ItemEnableEventArgs> _stateChange;
        #endregion
        
        #region Properties
        private Form _form;
        private string _formKey;
        private ApplicationItem _parent;
        private string _name;
        private string _caption;
        private bool _isSeparator;
        private ICommandObserver _commandObserver;
        private object _windowsTag;
        private object _icon;
        #endregion
        #endregion

        #region Destructors
        /// <summary>
        /// Destructor for the ApplicationItem class
        /// </summary>
        ~ApplicationItem()
        {
            // The finalizer passes false, so DisposeCore and the WindowsTag component are never
            // touched on the finalizer thread. Only the disposed flag is set.
            Dispose(false);
        }
        #endregion

        #region Destructor implementation

        /// <summary>
        /// Implement this method to dispose what the customization manager 
        /// has created
        /// </summary>
        protected abstract void DisposeCore();

        /// <summary>
        /// Calls <see cref="ApplicationItem.Dispose(bool)"/> with disposing = true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The managed cleanup has already run, so the finalizer has nothing left to do and is
            // skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If disposing equals true, dispose all managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Only dispose once
            if (!_isDisposed)
            {
                // Cleanup runs only on an explicit Dispose, and only the first time it is called.
                if (disposing)
                {
                    // Dispose all IDisposable members 
                    ReleaseResources();
                }
            }

            // This sits outside the check so the finalizer path also marks the item as disposed.
            _isDisposed = true;
        }
        #endregion

		#region Private Methods
        /// <summary>
        /// Free all IDisposable members
        /// </summary>
		private void ReleaseResources()
		{
            // Let inheriting classes free they resources first
            DisposeCore();

            // free any references we have to native controls.
            Component component = this.WindowsTag as Component;
            // WindowsTag may hold any object; only Component instances are disposed. The item
            // therefore owns any component passed to it as the tag.
            if (component != null)
            {
                component.Dispose();
            }
            // Once the tag is cleared, Enabled and Visible read false and their setters no longer
            // raise events.
            this.WindowsTag = null;

            // Clearing these also drops the anonymous handlers added by AssociateCommand, which
            // cannot be removed any other way.
            _click = null;
            _visibilityChange = null;
            _stateChange = null;
            // Parent and WindowsTag go through virtual setters, so a subclass override also runs
            // during disposal.
            this.Parent = null;
            this.Form = null;
            this.CommandObserver = null;
            this.Icon = null;
		}
        #endregion
		
		#region Events
		/// <summary>
		/// Define an OnClick event for the menu item.
		/// </summary>
        public virtual event EventHandler<ItemEventArgs> Click
        {
            // Combine ignores a null handler, while the same handler added twice is invoked twice.
            // Remove leaves the list unchanged when the handler is absent.
            add { _click = (EventHandler<ItemEventArgs>)EventHandler<ItemEventArgs>.Combine(_click, value); }
            remove { _click = (EventHandler<ItemEventArgs>)EventHandler<ItemEventArgs>.Remove(_click, value); }
        }

		/// <summary>
		/// Define a OnVisibilityChange for the item so that child hierarichies 
		/// can find out when the hide/show status has changed and effect the 
		/// parent
		/// </summary>
		public virtual event EventHandler<ItemVisibilityEventArgs> VisibilityChangeEvent
        {
            add { _visibilityChange = (EventHandler<ItemVisibilityEventArgs>)EventHandler<ItemVisibilityEventArgs>.Combine(_visibilityChange, value); }
            remove { _visibilityChange = (EventHandler<ItemVisibilityEventArgs>)EventHandler<ItemVisibilityEventArgs>.Remove(_visibilityChange, value); }
        }

		/// <summary>
		/// Define a OnStateChange for the item so that child hierarichies 
		/// can find out when the enable/disable status has changed and effect the 
		/// parent
		/// </summary>
		public virtual event EventHandler<ItemEnableEventArgs> StateChangeEvent
        {
            add { _stateChange = (EventHandler<ItemEnableEventArgs>)EventHandler<ItemEnableEventArgs>.Combine(_stateChange, value); }
            remove { _stateChange = (EventHandler<ItemEnableEventArgs>)EventHandler<ItemEnableEventArgs>.Remove(_stateChange, value); }
        }
		#endregion

		#region Constructors
		/// <summary>
		/// Istantiates an instance of the ApplicationItem
		/// </summary>
		protected ApplicationItem() { }

		/// <summary>
		/// Istantiates an instance of the ApplicationItem with the associated name.
		/// </summary>
		/// <param name="itemName">string</param>
		public ApplicationItem(string itemName) : this(itemName, null, null) { }

		/// <summary>
		/// Istantiates an instance of the ApplicationItem with the associated name
		/// and parent.
		/// </summary>
		/// <param name="itemName">string</param>
		/// <param name="parent">ApplicationItem</param>
		public ApplicationItem(string itemName, ApplicationItem parent) : this(itemName, null, parent) { }

		/// <summary>
		/// Istantiates an instance of the ApplicationItem with the associated name,
		/// parent, and tag object.
		/// </summary>
		/// <param name="itemName">string</param>
		/// <param name="tag">object</param>
		/// <param name="parent">ApplicationItem</param>
		public ApplicationItem(string itemName, object tag, ApplicationItem parent)
		{
			//Store off the tag
			this.WindowsTag = tag;

			//Store off the parent reference
			this.Parent = parent;

			//Create the item reference
			this.Name = itemName;
		}
		#endregion

		#region Properties
		/// <summary>
		/// This property provides access to the windows form assigned 
		/// to this ApplicationItem.  It can be used to store the next level
		/// in a hierarchy if the ApplicationItem represents a single item
		/// and the form holds multiple ApplicationItem references.
		/// </summary>
        public Form Form
        {
            get { return _form; }
            set { _form = value; }
        }

		/// <summary>
		/// This property provides access to the form key argument passed when
		/// the command was originally invoked.
		/// </summary>
        public string FormKey
        {
            get { return _formKey; }
            set { _formKey = value; }
        }



		/// <summary>
		/// This property provides hierarchical tracking of ApplicationItems
		/// to track show/hide/visible within the structure
		/// </summary>
        public virtual ApplicationItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

		/// <summary>
		/// This property allows the setting and accessing of a string representation
		/// of the ApplicationItem
		/// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The full name of the application item. It contains the parent name and the item name
        /// separated by a '.'. 
        /// </summary>
        public string FullName
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Check if this is a sub item                
                if (Parent == null)
                {
                    // Name can be null here; the caller gets null back.
                    return Name;
                }
                else
                {
                    // Only the immediate parent's Name is used, not its FullName. A grandchild
                    // "Open" under "File" under "Menu" gives "File.Open". A null parent Name gives
                    // ".Open".
                    return Parent.Name + "." + Name;
                }
            }
        }

		/// <summary>
		/// This property allows the setting and accessing of a caption representation
		/// of the ApplicationItem
		/// </summary>
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

		/// <summary>
		/// This property allows the setting and accessing of whether the Application
		/// Item represents a separator or non-selectable item
		/// </summary>
        public bool IsSeparator
        {
            get { return _isSeparator; }
            set { _isSeparator = value; }
        }

		/// <summary>
		/// This property allows the setting of a command observer onto the item
		/// so that the items are changed appropriately
		/// </summary>
        public ICommandObserver CommandObserver
        {
            get { return _commandObserver; }
            set { _commandObserver = value; }
        }

		/// <summary>
		/// This property allows access to the windows control to 
		/// perform actions that have not been provide to the interface
		/// </summary>
        public virtual object WindowsTag
        {
            get { return _windowsTag; }
            set { _windowsTag = value; }
        }

        /// <summary>
        /// This property allows the setting and accessing of a icon representation
        /// of the ApplicationItem
        /// </summary>
        public object Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

		/// <summary>
		/// This property allows the setting of the child hierarchy to determine
		/// if the item should be enabled.  The setting of this property can
		/// effect a cascading change throughout the hiearchy.
		/// </summary>
		public bool Enabled
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// This reads false whenever the tag is not a ToolStripItem, null included,
				// whatever the associated command's state.
				return (WindowsTag is ToolStripItem) && ((ToolStripItem)WindowsTag).Enabled;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (WindowsTag is ToolStripItem)
				{
					((ToolStripItem)WindowsTag).Enabled = value;
					// The event fires after the control is updated, and fires even when the value
					// did not change. With no ToolStripItem tag, nothing fires.
					OnStateChange(this, new ItemEnableEventArgs(value));
				}
			}
		}

		/// <summary>
		/// This property allows the setting of the child hierarchy to determine
		/// if the item should be visible.  The setting of this property can
		/// effect a cascading change throughout the hiearchy.
		/// </summary>
		public bool Visible
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// ToolStripItem.Visible reports whether the item is actually shown, so it can read
				// false right after being set true while its owner is hidden.
				return (WindowsTag is ToolStripItem) && ((ToolStripItem)WindowsTag).Visible;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (WindowsTag is ToolStripItem)
				{
					((ToolStripItem)WindowsTag).Visible = value;
					OnVisibilityChange(this, new ItemVisibilityEventArgs(value));
				}
			}
		}
		#endregion

		#region Actions
		/// <summary>
		/// This method invokes the implementers Click event if one has been 
		/// attached.
		/// </summary>
		public virtual void Clicked(object sender, EventArgs args)
		{
			//Check to see if the item has been clicked and an OnClick handler
			//has been set
            if (_click != null)
            {
				//Check to see if this is a MenuItem
				if (sender is ToolStripMenuItem) {
					//Hide the drop down
					//See issue ClinicalEHR-8403 and torneDor-107766 for the detail 
					((ToolStripMenuItem)sender).HideDropDown();

					//Allow the app to process windows messages                    
					System.Windows.Forms.Application.DoEvents();
				}

				//Define the event sargs for the click
				ItemEventArgs eventArgs = new ItemEventArgs(this);

				//Fire the OnClick event
				_click(sender, eventArgs);
			}
		}

		/// <summary>
		/// This method invokes the OnVisibilityChange handler with the indicted 
		/// request for application item visibility
		/// </summary>
		public void OnVisibilityChange(object sender, ItemVisibilityEventArgs args)
		{
			//Check to see if the visibility event has been attached
			if (_visibilityChange != null)
			{
				//Fire the OnVisibilityChange event
				_visibilityChange(sender, args);
			}
		}

		/// <summary>
		/// This method invokes the OnStateChange handler with the indicated
		/// request for application item enable status
		/// </summary>
		public void OnStateChange(object sender, ItemEnableEventArgs args)
		{
			//Check to see if the state change event has been attached
			if (_stateChange != null)
			{
				//Fire the OnStateChange event
				_stateChange(sender, args);
			}
		}
		#endregion

		#region Command Observer Methods
		/// <summary>
		/// Associates the passed command to the underlying command objects.
		/// </summary>
		/// <param name="command"></param>
		public void AssociateCommand(ApplicationCommand command)
		{
			// Each call adds new anonymous handlers, so associating the same command twice runs it
			// twice per click. The command's events also keep this item reachable for as long as
			// the command lives.
			Click += delegate(object sender, ItemEventArgs e) { command.Execute(sender); };
			command.CommandStateChange += delegate(object sender, ItemEnableEventArgs e) { Enabled = e.IsEnabled; };
			command.CommandVisibilityChange += delegate(object sender, ItemVisibilityEventArgs e) { Visible = e.IsVisible; };
			// The current state is copied after subscribing so that later command changes are
			// tracked. With no ToolStripItem tag these assignments have no effect.
			Enabled = command.Enabled;
			Visible = command.Visible;
		}
		#endregion

		#region Static Methods

        /// <summary>
        /// Returns an item key that the BaseForm will use to determine if
        /// only 1 "instance" of a particular object can be open at any given time.
        /// </summary>
        /// <param name="bo">The object to get a key for.</param>
        public static string CreateKey(object bo)
        {
            // The time is captured once so the date and time parts come from the same instant. The
            // format "yyyyMMdd-HHmmss.ff" gives eight digits, a hyphen, six digits, a dot and two
            // digits of hundredths. Invariant culture keeps the digits the same under any locale.
            // A null bo throws here.
            DateTime now = System.DateTime.Now;

            // Name of the object's type
            string fullName = bo.GetType().Name;

            // Retrieve the text after the last "."
            int lastDotPos = fullName.LastIndexOf('.');
            // Type.Name carries no namespace, so for most types no dot is found and the name
            // passes through unchanged. Two calls for the same object within one hundredth of a
            // second return the same key.
            string cleanName = lastDotPos >= 0 ? fullName.Substring(lastDotPos + 1) : fullName;
            
            // return the key
            return cleanName + "::" + bo.GetHashCode() + "::" +
                now.ToString("yyyyMMdd", CultureInfo.InvariantCulture.DateTimeFormat) + 
                now.ToString("-HHmmss.ff", CultureInfo.InvariantCulture.DateTimeFormat);
        }
		#endregion

		/// <summary>
		/// This method implements the show on available interface.  It
		/// can also be used directly to force the item to show, however,
		/// be mindful that popups can lead to bugs.
		/// </summary>
		public virtual void Show() { }

		/// <summary>
		/// This method implements the close on available interface.  It
		/// can also be used directly to manually close the application item
		/// </summary>
		public virtual void Close() { }
	}
}
