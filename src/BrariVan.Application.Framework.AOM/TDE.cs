namespace BrariVan.Application.Framework.AOM
{
	#region Using Directives

	using System;
	using System.Data;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using BrariVan.Core.ClientSession;
	using BrariVan.Core.Configuration;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Core.Licensing;
	using Core.Localization;
	using BrariVan.Core.Security;
	using BrariVan.Core.SessionManagement;
	using BrariVan.Core.SystemNotification;
	using BrariVan.Deployment.Common;
	using BrariVan.Framework.ErrorHandling;
	using BrariVan.Utility.Common;
	using BrariVan.Utility.Common.Logging;
	using BrariVan.Utility.Threading;

    #endregion

	public static class TDE
	{
		private const string DefaultProductName = "BrariVan!";

        /// <summary>
        /// <b>Bypass Windows Authentication startup command parameter.</b>
        /// </summary>
        public const string BypassWindowsAuthenticationCommandParameter = "-bypassWindowsAuthentication";

        /// <summary>
        /// <b>ClickOnce update location startup command parameter.</b>
        /// </summary>
        private const string ClickOnceUpdateLocationCommandParameter = "ClickOnceUpdateLocation";

        /// <summary>
        /// <b>Name of Technician Client's Clickonce deployment manifest file.</b>
        /// </summary>
        private const string TechnicianClientManifestFileName = "technicianclient.application";

		#region Events

		/// <summary>
		/// <b>Fired prior to the active explorer changing, and is cancelable.</b>
		/// </summary>
		public static event EventHandler<CancelableEventArgs> ActiveExplorerChanging;

		/// <summary>
		/// <b>Fired after the active explorer has changed, and it is not cancelable</b>
		/// </summary>
		public static event EventHandler<ExplorerEventArgs> ActiveExplorerChanged;

        /// <summary>
        /// <b>Fired prior to an explorer changing as specified in the event arguments, but is not cancelable.</b>
        /// </summary>
        public static event EventHandler<ExplorerEventArgs> BeforeActiveExplorerChanged;

		/// <summary>
		/// <b>Fired prior to the active editor changing, and is cancelable.</b>
		/// </summary>
		public static event EventHandler<CancelableEventArgs> ActiveEditorChanging;

		/// <summary>
		/// <b>Fired after the active editor has changed, and it is not cancelable</b>
		/// </summary>
		public static event EventHandler<EditorEventArgs> ActiveEditorChanged;

		/// <summary>
		/// <b>Fired after the modules are running.</b>
		/// </summary>
		public static event EventHandler ApplicationRunning;

		/// <summary>
		/// <b>Fired when the application is about to exit, and it is cancelable.</b>
		/// </summary>
		public static event EventHandler<CancelableEventArgs> ApplicationExiting;

		/// <summary>
		/// <b>Fired when the application quits, and it is not cancelable.</b>
		/// </summary>
		public static event EventHandler ApplicationExited;

		/// <summary>
		/// <b>Fired after the status message has changed.</b>
		/// </summary>
		public static event EventHandler<StatusMessageEventArgs> StatusMessageChanged;

        /// <summary>
        /// <b>Occurs when tech preferences values for a user have been changed.</b>
        /// </summary>
        /// <remarks>
        /// Module writers should register for this event if they care about tech preference changes.
        /// </remarks>
        public static event EventHandler<TechPreferencesEventArgs> OnTechPreferencesChanged;

		#endregion

		#region Properties

        /// <summary>
        /// <b>Whether the <see cref="TDE"/> class is initialized or not.</b>
        /// </summary>
        /// <value>
        /// <b>True</b> if the <see cref="TDE"/> class is initialized.
        /// <br/>Otherwise, <b>false</b>.
        /// </value>
        /// <remarks>
        /// This property is set to <b>true</b> after the <see cref="Initialize"/> method is invoked.
        /// </remarks>
		public static bool IsInitialized
		{
			get
			{
				return _isInitialized;
			}
			private set
			{
				_isInitialized = value;
			}
		}

        /// <summary>
        /// <b>The licensed application name.</b>
        /// </summary>
        /// <remarks>
        /// This property is set to a non-empty string after the <see cref="Initialize"/> method is invoked.
        /// </remarks>
		public static string ApplicationName
		{
			get
			{
				return _applicationName;
			}
			private set
			{
				_applicationName = value;
			}
		}

        /// <summary>
        /// <b>Whether the application is running or not.</b>
        /// </summary>
        /// <remarks>
        /// This property is set to <b>true</b> after all the TDE Modules' executable logic has been initialized.
        /// </remarks>
		public static bool IsRunning
		{
			get
			{
				return _isRunning;
			}
			private set
			{
				_isRunning = value;
			}
		}

        /// <summary>
        /// <b>Whether the application is exiting or not.</b>
        /// </summary>
        /// <remarks>
        /// This property is set to <b>true</b> when the application is requested to exit.
        /// </remarks>
		public static bool IsExiting
		{
			get
			{
				return _isExiting;
			}
			private set
			{
				_isExiting = value;
			}
		}

        /// <summary>
        /// <b>The TDE notification service.</b>
        /// </summary>
        public static NotificationService Notification
        {
            get
            {
                return _notificationService;
            }
        }

        /// <summary>
        /// <b>The TDE licensing service.</b>
        /// </summary>
		public static LicensingService Licensing
		{
			get
			{
				return _licensingService;
			}
		}

        /// <summary>
        /// <b>The TDE security service.</b>
        /// </summary>
		public static UserSecurityService Security
		{
			get
			{
				return _userSecurityService;
			}
		}

        /// <summary>
        /// <b>Contains the current user's session data.</b>
        /// </summary>
		public static ApplicationSession Session
		{
			get
			{
				return _session;
			}
			private set
			{
				_session = value;
			}
		}

        /// <summary>
        /// <b>Contains the security credentials of the current user.</b>
        /// </summary>
        /// <remarks>
        /// This property's value is retrieved from the <see cref="Session"/> property.
        /// </remarks>
        public static BrariVan.Core.Credential.SecurityCredentials Credentials
        {
            get
            {
                // Null only after Close has cleared the session, because the field starts with a
                // new ApplicationSession.
                if (Session != null)
                {
                    return Session.ClientCredentials;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// <b>The collection of <see cref="IApplicationAddIn"/> objects installed in the current application.</b>
        /// </summary>
        public static ApplicationAddInCollection AddIns
		{
			get
			{
				// Created on first access, so this never returns null.
				if (_addIns == null)
				{
					_addIns = new ApplicationAddInCollection();
				}
				
				return _addIns;
			}
		}

        /// <summary>
        /// <b>Whether all the installed add-ins have been loaded or not.</b>
        /// </summary>
        public static bool AddInsLoaded
        {
            get
            {
                return AddInManager.AddInsLoaded;
            }
        }

        /// <summary>
        /// <b>The first part of the text for message box dialog's title bar.</b>
        /// </summary>
        public static string MessageDialogTextPrefix
		{
			get
			{
				return _messageDialogTextPrefix;
			}
			set
			{
				_messageDialogTextPrefix = value;
			}
		}

        /// <summary>
        /// <b>The startup module name of this application instance.</b>
        /// </summary>
        public static string StartupModuleName
		{
			get
			{
				return _startupModuleName;
			}
			set
			{
				_startupModuleName = value;
			}
		}

        /// <summary>
        /// <b>Provides property and method to exchange data with other BrariVan! applications.</b>
        /// </summary>
        public static ApplicationIntegration Integration
        {
            get
            {
                return _integration;
            }
        }

        /// <summary>
        /// <b>The name of this product.</b>
        /// </summary>
		public static string ProductName
		{
			get
			{
                return _productName;
			}
			set
			{
                _productName = value;
			}
		}

        /// <summary>
        /// <b>Retrieves the version <see cref="ProductVersion"/> of this Tech product.</b>
        /// </summary>
        /// <returns>Returns the version <see cref="ProductVersion"/> of this Tech product.</returns>
        public static BrariVan.Core.Configuration.ProductVersion ProductVersion
        {
            get
            {
                if (_productVersion.MajorNumber == 0)
                {
                    _productVersion = ProductVersion.Instance;
                }
                return _productVersion;
            }
        }

        /// <summary>
        /// <b>Retrieves the deployment values this Tech product.</b>
        /// </summary>
        /// <returns>Returns the deployment values <see cref="DeploymentValues"/> of this Tech product.</returns>
        public static DeploymentValues ProductDeploymentValues
        {
            get
            {
                // Every read opens and disposes a new Configuration, so callers that read this
                // often pay that cost each time.
                using (Configuration configuration = ConfigurationFactory.GetInstance())
                {
                    return configuration.GetProductDeploymentValues();
                }
            }
        }

        /// <summary>
        /// <b>Gets the cache root path of a Technician Client.</b>
        /// </summary>
        public static string ClientDataCacheRootPath
        {
            get { return CacheConfigurationValues.ClientDataCacheRootPath; }
        }

        /// <summary>
        /// <b>URL to use for check ClickOnce update.</b>
        /// </summary>
        /// <remarks>This is set by the TDE.exe based on the command line to update.</remarks>
        public static string ClickOnceUpdateLocation
        {
            get
            {
                return _clickOnceUpdateLocation;
            }
            set
            {
                _clickOnceUpdateLocation = value;
            }
        }

        /// <summary>
        /// <b>Whether this client is running on server host computer or not.</b>
        /// </summary>
        /// <returns>True if this client is running on server host; otherwise, false.</returns>
        public static bool IsClientRunningOnServerHost
        {
            get
            {
                // Evaluated once per process, so later deployment value changes are not picked up.
                // Both host names are upper-cased, which makes the comparison ignore case.
                if (!_isClientRunningOnServerHostInitialized)
                {
                    _isClientRunningOnServerHost = SystemUtility.GetHostName().ToUpper().Equals(ProductDeploymentValues.ServerHostName.ToUpper());
                    _isClientRunningOnServerHostInitialized = true;
                }

                return _isClientRunningOnServerHost;
            }
        }

        /// <summary>
        /// <b>Whether this client is running the Demo version and running on server host computer or not.</b>
        /// </summary>
        /// <returns>True if this client is running Demo and also running on server host; otherwise, false.</returns>
        public static bool IsDemoClientRunningOnServerHost
        {
            get
            {
                using (BrariVan.Core.Licensing.Licensing licensing = LicensingFactory.GetInstance(null))
                {
                    License license = licensing.GetLicense();
                    // The licence is read on every call. Because && short-circuits, the host check
                    // runs only for demo licences.
                    return license.IsDemo && IsClientRunningOnServerHost;
                }
            }
        }

        /// <summary>
        /// <b>The bootstrapper location for application updates.</b>
        /// </summary>
        public static string BootstrapperLocation
        {
            get
            {
                // Computed once and then cached. An empty string counts as not yet computed.
                if (ValueUtility.IsEmptyOrNullString(_bootstrapperLocation))
                {
                    //Determine the bootstrapper location - first check to see if ClickONce update location is specified. 
                    //If the bootstrapper location is not specified, assume that the bootstrapper is located in the parent folder.
                    if (ValueUtility.IsEmptyOrNullString(ClickOnceUpdateLocation))
                    {
                        string applicationPath = Path.GetDirectoryName(Application.ExecutablePath);
                        // For an executable in C:\App\Bin this gives C:\App\Bin\..\, which
                        // GetFullPath normalises to C:\App\.
                        _bootstrapperLocation = Path.Combine(applicationPath, ".." + Path.DirectorySeparatorChar);
                        _bootstrapperLocation = Path.GetFullPath(_bootstrapperLocation);
                    }
                    else
                    {
                        // The whole location is lower-cased before the manifest name is removed,
                        // so the cached result is lower-case. For example
                        // X/Deploy/TechnicianClient.application becomes x/deploy/.
                        _bootstrapperLocation = ClickOnceUpdateLocation.ToLower().Replace(TechnicianClientManifestFileName, string.Empty);
                    }
                }
                return _bootstrapperLocation;
            }
        }

        #region Properties (Windows)

        /// <summary>
        /// <b>Contains the data for the TDE's registered TechClient <see cref="ExplorerProxy"/> objects.</b>
        /// </summary>
        public static ExplorerCollection Explorers
        {
            get
            {
				return _explorers;
            }
        }

        /// <summary>
        /// <b>Contains the data for the TDE's registered TechClient <see cref="EditorProxy"/> objects.</b>
        /// </summary>
        public static EditorCollection Editors
        {
            get
            {
                return _editors;
            }
        }

        /// <summary>
        /// <b>Contains the data for the TDE's <see cref="ApplicationModule"/> supported modules.</b>
        /// </summary>
		public static ApplicationModuleCollection Modules
		{
			get
			{
				return _modules;
			}
		}

        /// <summary>
        /// <b>The TDE <see cref="IApplicationConsole"/> object that output error or message to.</b>
        /// </summary>
        public static IApplicationConsole ActiveApplicationConsole
        {
            get
            {
				return _activeApplicationConsole;
            }
            set
            {
				_activeApplicationConsole = value;
            }
        }

        /// <summary>
        /// <b>The active TDE MDI window.</b>
        /// </summary>
        public static object ActiveWindow
        {
			get
			{
				return _activeWindow;
			}
        }

        /// <summary>
        /// <b>The active explorer data.</b>
        /// </summary>
		public static IExplorer ActiveExplorer
		{
			get
			{
				return _activeExplorer;
			}
			set
			{
				IExplorer activeWindow = _activeWindow as IExplorer;
				IExplorer previousActiveExplorer = _activeExplorer;
				IExplorer newActiveExplorer = value;
				
				// If the value is already the active window, nothing happens and no event is
				// raised. An editor as active window casts to null here, so setting ActiveExplorer
				// to null while an editor is active does nothing.
				if (newActiveExplorer == activeWindow)
				{
					return;
				}

				// An explorer that already reports itself activated is taken over silently: no
				// Changing, Before or Changed events, no window lock and no Activate call.
				if (newActiveExplorer != null && newActiveExplorer.IsActivated == true)
				{
					_activeWindow = newActiveExplorer;
					_activeExplorer = newActiveExplorer;
					return;
				}


				// Handlers can veto the change through Cancel. A cancelled change leaves both
				// active fields untouched and raises no further events.
				CancelableEventArgs aboutToChangeEventArgs = new CancelableEventArgs();
				if (ActiveExplorerChanging != null)
				{
					ActiveExplorerChanging(null, aboutToChangeEventArgs);
				}

				if (aboutToChangeEventArgs.Cancel)
				{
					return;
				}


                // Lock the client window to prevent flickering.
                if (newActiveExplorer != null && newActiveExplorer.ParentForm != null)
				{
                    // The Win32 call locks one window at a time. The finally block passes
                    // IntPtr.Zero to release it even when a handler or Activate throws.
                    LockWindowUpdate(newActiveExplorer.ParentForm.Handle);
                }

                try
				{
                    // Notify the 'before' event.
                    if (BeforeActiveExplorerChanged != null)
                    {
                        BeforeActiveExplorerChanged(null, new ExplorerEventArgs(newActiveExplorer));
                    }

					// The previous explorer is deactivated and removed from Explorers only when
					// its window name differs and it shares the new one's command-bar parent form.
					// Explorers in other forms are left registered as they are.
					if (previousActiveExplorer != null && newActiveExplorer != null &&
						previousActiveExplorer.WindowName.Equals(newActiveExplorer.WindowName) == false && 
						previousActiveExplorer.CommandBars.ParentForm == newActiveExplorer.CommandBars.ParentForm)
					{
						previousActiveExplorer.Deactivate(true);
						Explorers.Remove(previousActiveExplorer);
					}


					// The explorer is put in Explorers before Activate is called, and Contains
					// keeps it from being added twice.
					if (newActiveExplorer != null && newActiveExplorer.IsActivated == false)
					{
						if (!Explorers.Contains(newActiveExplorer))
						{
							Explorers.Add(newActiveExplorer);
						}

						newActiveExplorer.Activate(true);
					}


					// Assigned only after Activate returns. An exception there leaves both fields
					// unchanged and ActiveExplorerChanged unraised.
					_activeWindow = newActiveExplorer;
					_activeExplorer = newActiveExplorer;


					if (ActiveExplorerChanged != null)
					{
						ActiveExplorerChanged(null, new ExplorerEventArgs(newActiveExplorer));
					}

                }
				finally
				{
                    // Unlock the client window.
                    LockWindowUpdate(IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// <b>The active editor data.</b>
        /// </summary>
        public static IEditor ActiveEditor
        {
            get
            {
                return _activeEditor;
            }
            set
            {
                IEditor activeWindow = _activeWindow as IEditor;
                IEditor previousActiveEditor = _activeEditor;
                IEditor newActiveEditor = value;

				// The same no-op rule as for explorers applies. Null equals null when the active
				// window is an explorer, so clearing the editor then does nothing.
				if (newActiveEditor == activeWindow)
				{
					return;
				}

                if (newActiveEditor != null && newActiveEditor.IsActivated == true)
                {
                    _activeWindow = newActiveEditor;
                    _activeEditor = newActiveEditor;
                    return;
                }


				CancelableEventArgs aboutToChangeEventArgs = new CancelableEventArgs();
				if (ActiveEditorChanging != null)
				{
					ActiveEditorChanging(null, aboutToChangeEventArgs);
				}

				if (aboutToChangeEventArgs.Cancel)
				{
					return;
				}


				// Unlike explorers, the previous editor is always deactivated and the new one
				// always activated. Neither is added to or removed from Editors here.
				if (previousActiveEditor != null)
				{
					previousActiveEditor.Deactivate();
				}


				if (newActiveEditor != null)
				{
					newActiveEditor.Activate();
				}

                
				_activeWindow = newActiveEditor;
				_activeEditor = newActiveEditor;


                if (ActiveEditorChanged != null)
				{
					ActiveEditorChanged(null, new EditorEventArgs(newActiveEditor));
				}

            }
        }

        #endregion

        #endregion

        #region Methods

        /// <param name="licensedApplicationName">The licensed application name.</param>
        public static void Initialize(string licensedApplicationName)
        {
			if (ValueUtility.IsEmptyOrNullString(licensedApplicationName))
			{
				throw new ApplicationErrorException(ApplicationErrorCode.InvalidApplicationName,
					"Application name is null.");
			}

			// This must come before ValidateLicense, which puts ApplicationName in its error. If
			// validation throws, ApplicationName keeps the new value while IsInitialized stays
			// false.
			ApplicationName = licensedApplicationName;

			ValidateLicense();

            IsInitialized = true;
        }

        public static void ValidateLicense()
        {
            // A null licence from the licensing service counts as invalid.
            if (Licensing.GetLicense() == null)
			{
				throw new ApplicationErrorException(ApplicationErrorCode.InvalidLicense,
					ApplicationName);
			}
        }

        /// <summary>
        /// <b>Notifies the listeners that the tech preferences have been changed.</b>
        /// </summary>
        public static void TechPreferencesChanged()
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler<TechPreferencesEventArgs> handler = OnTechPreferencesChanged;
            if (handler != null)
            {
                handler(null, new TechPreferencesEventArgs());
            }
        }

        /// <summary>
        /// <b>Whether the specified explorer is showing or not.</b>
        /// </summary>
        /// <param name="explorer">The explorer that is showing, hidding, or closing.</param>
        /// <returns>True if a specific explorer is showing; otherwise false.</returns>
        public static bool IsExplorerShowing(ApplicationExplorer explorer)
        {
            // Showing means the browse control exists and has a parent. Whether it is visible is
            // not checked.
            return explorer != null && explorer.BrowseControl != null && explorer.BrowseControl.Parent != null;
        }

        public static void LoadAddIns()
		{
			// Throws ApplicationNotInitialized unless Initialize has completed. Pre-login tasks
			// start for whatever Modules holds once the add-ins are loaded.
			ValidateInitialization();
			
			AddInManager.LoadAddIns();

            StartPreLoginModulesBackgroundTasks();
        }

        /// <summary>
        /// Start any background tasks required before login.
        /// </summary>
        private static void StartPreLoginModulesBackgroundTasks()
        {
            foreach (ApplicationModule module in Modules.Values)
            {
                if (module is IPreLoginBackgroundTaskRunnable)
                {
                    IPreLoginBackgroundTaskRunnable backgroundTask = (IPreLoginBackgroundTaskRunnable)module;
                    ApplicationBackgroundTask.CreatePreLoginTask(backgroundTask);
                }
            } 
        }

        /// <summary>
        /// Start any background tasks required after login.
        /// </summary>
        private static void StartPostLoginModulesBackgroundTasks()
        {
            foreach (ApplicationModule module in Modules.Values)
            {
                if (module is IPostLoginBackgroundTaskRunnable)
                {
                    IPostLoginBackgroundTaskRunnable backgroundTask = (IPostLoginBackgroundTaskRunnable)module;
                    ApplicationBackgroundTask.CreatePostLoginTask(backgroundTask, Credentials);
                }
            }
        }

        public static void Run()
		{
			ValidateInitialization();

			// Post-login tasks receive Credentials taken from Session, so this has to run once the
			// user's credentials are in the session.
			AddInManager.InitializeAddInsModules();

            StartPostLoginModulesBackgroundTasks();

            // IsRunning is set before ApplicationRunning fires, so handlers see it as true.
            // OnClosing ignores close requests until this point.
            IsRunning = true;
			
			if (ApplicationRunning != null)
			{
                ApplicationRunning(null, EventArgs.Empty);
			}
		}

		private static void ValidateInitialization()
		{
			if (IsInitialized == false)
			{
				throw new ApplicationErrorException(ApplicationErrorCode.ApplicationNotInitialized);
			}
		}

		/// <param name="cancelArgs">The arguments used to cancel the closing.</param>
		public static void OnClosing(System.ComponentModel.CancelEventArgs cancelArgs)
		{
			// Until Run has finished, closing is never vetoed here, editors are not closed and no
			// exit event is raised.
			if (IsRunning == false)
			{
				return;
			}

			IsExiting = true;


			// Loop over a copy, because the Count check below relies on Close taking editors out
			// of Editors. Changing the collection being enumerated would break the loop.
			EditorCollection editors = Editors.Clone();
			foreach (IEditor editor in editors)
			{
				editor.Close();
			}


			// Any editor still in Editors after its Close call cancels the shutdown and resets
			// IsExiting. ApplicationExiting is then not raised at all.
			if (Editors.Count > 0)
			{
				cancelArgs.Cancel = true;
				IsExiting = false;
				return;
			}


            CancelableEventArgs canceledArgs = new CancelableEventArgs();
            if (ApplicationExiting != null)
            {
                ApplicationExiting(null, canceledArgs);
            }


            // The host's cancel flag copies the handlers' decision. IsExiting stays true only when
            // no handler cancelled.
            cancelArgs.Cancel = canceledArgs.Cancel;
			if (cancelArgs.Cancel == true)
			{
				IsExiting = false;
			}
        }

        public static void Restart()
		{
            string startupParameter;

            if(!string.IsNullOrEmpty(ClickOnceUpdateLocation))
            {
                // With location L the arguments are: -bypassWindowsAuthentication
                // ClickOnceUpdateLocation="L". The quotes keep a location that contains spaces as
                // one argument.
                startupParameter = String.Format("{0} {1}=\"{2}\"", BypassWindowsAuthenticationCommandParameter,
                                                 ClickOnceUpdateLocationCommandParameter,
                                                 ClickOnceUpdateLocation);
            }
            else
            {
                startupParameter = BypassWindowsAuthenticationCommandParameter;
            }

		    // This only starts the new process. The current one keeps running until it is quit
		    // separately.
		    Process.Start(Application.ExecutablePath, startupParameter);
		}

        public static void Quit()
        {
            // IsExiting is set first, so errors that ApplicationExited handlers report through
            // ShowErrorDialog are logged rather than shown.
            IsExiting = true;
			try
			{
				if (ApplicationExited != null)
				{
					ApplicationExited(null, EventArgs.Empty);
				}
			}
			finally
			{
				// Close runs even if an ApplicationExited handler throws.
				Close();
			}
        }

		/// <summary>
		/// Close is reached both from Quit and from Application.ApplicationExit, so it can run
		/// twice. The session closers null their fields, so a second run skips them and only
		/// repeats the connection cleanup.
		/// </summary>
		private static void Close()
		{
			IsRunning = false;


			CloseApplicationSession();
			// This uses the field rather than the SharedDbSession property, so a session that was
			// never opened is not created just to be closed.
			CloseSharedDbSession();


			using (DataAccess dataAccess = DataAccessFactory.GetInstance())
			{
				dataAccess.CleanupDatabaseConnections();
			}
		}

		private static void CloseApplicationSession()
		{
			if (Session != null)
			{
				Session.Close();
				Session = null;
			}
		}

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // This EventHandler might not be executed in all cases, 
			// e.g. if a user kills the application using the Windows Task Manager End Task button.
			// The Close method should be used for all application closing routines.
			Close();
        }

        /// <summary>
        /// <b>Shows the specified message in the status bar.</b>
        /// </summary>
        /// <param name="message">The status message to show.</param>
        public static void ShowStatus(string message)
        {
            // With no subscribers the message is dropped, not stored for later.
            if (StatusMessageChanged != null)
            {
                StatusMessageEventArgs statusArgs = new StatusMessageEventArgs(message);
                StatusMessageChanged(null, statusArgs);
            }
        }

        /// <summary>
        /// <b>Clears the status bar message.</b>
        /// </summary>
        public static void ClearStatus()
        {
            if (StatusMessageChanged != null)
            {
                // A single space, not an empty string, is sent as the cleared message.
                StatusMessageEventArgs statusArgs = new StatusMessageEventArgs(" ");
                StatusMessageChanged(null, statusArgs);
            }
        }

      /// <summary>
      /// <b>The active application cache store that the client is using.</b>
      /// </summary>
      /// <value>
      /// A <see cref="ApplicationCache"/> reference that points to the active application cache store.
      /// </value>
      public static ApplicationCache Cache
      {
        get
        {
          if (_cache == null)
            _cache = new ApplicationCache();

          return _cache;
        }
      }

      /// <summary>
      /// <b>The cache of editors created ahead of their use.</b>
      /// </summary>
      public static PrecreatedEditorsCache PrecreatedEditorsCache { get; } = new PrecreatedEditorsCache();

      /// <summary>
      /// <b>Finds an opened editor by its window identifier.</b>
      /// </summary>
      /// <param name="editorIdentifier">The window identifier of the editor.</param>
      /// <returns>The opened editor if found; otherwise, <b>null</b>.</returns>
      public static IEditor FindOpenedEditor(string editorIdentifier)
      {
        // A null or empty id returns null without searching. Otherwise the first editor whose
        // WindowIdentifier equals the id is returned.
        if (ValueUtility.IsEmptyOrNullString(editorIdentifier))
        {
            return null;
        }

        foreach (IEditor editor in Editors)
        {
            if (editor.WindowIdentifier.Equals(editorIdentifier))
            {
                return editor;
            }
        }

        return null;
      }
			
      /// <summary>
      /// <b>The application error notification dialog window.</b>
      /// </summary>
      /// <param name="exception">The exception thrown.</param>
      /// <remarks>
      /// It is not guaranteed that a system wide framework is available at the time an error occurs.  Trapping an exception may happen
      /// anywhere and time in an application.  An exception here could range from not being able to use Remoting to being out of
      /// memory and not being anything can be done about it except closing the application.
      /// </remarks>
      public static void ShowErrorDialog(Exception exception)
      {
        // While exiting, the error is only logged and no dialog is opened.
        if (IsExiting)
        {
            Log.Error(exception);
            return;
        }

        // Other exceptions are wrapped with UnknownError, so the dialog always receives a
        // BaseException.
        BrariVan.Framework.ErrorHandling.BaseException baseException = exception as BrariVan.Framework.ErrorHandling.BaseException;

        if (baseException == null)
            baseException = new ApplicationErrorException(exception, ErrorCode.UnknownError);

        using (ExceptionDialog exceptionDialog = new ExceptionDialog(baseException))
        {
            exceptionDialog.ShowDialog();
        }
      }

      /// <summary>
      /// <b>The application error notification dialog window.</b>
      /// </summary>
      /// <param name="errorCode">An error code for the error.</param>
      /// <param name="parameters">A collection of parameters.</param>
      /// <remarks>
      /// It is not guaranteed that a system wide framework is available at the time this method is called.  Trapping an exception may happen
      /// anywhere and time in an application.  An exception here could range from not being able to use Remoting to being out of
      /// memory and not being anything can be done about it except closing the application.
      /// </remarks>
      public static void ShowErrorDialog(ErrorCode errorCode, params object[] parameters)
      {
        if (IsExiting)
        {
            Log.Error(string.Format("Error during application exit: {0}", errorCode), parameters);
            return;
        }

        using (ExceptionDialog exceptionDialog = new ExceptionDialog(errorCode, parameters))
        {
            exceptionDialog.ShowDialog();
        }
      }
        
      /// <summary>
      /// <b>The application error notification dialog window.</b>
      /// </summary>
      /// <param name="exception">The exception thrown.</param>
      /// <param name="errorCode">An error code for the error.</param>
      /// <param name="parameters">A collection of parameters.</param>
      /// <remarks>
      /// It is not guaranteed that a system wide framework is available at the time an error occurs.  Trapping an exception may happen
      /// anywhere and time in an application.  An exception here could range from not being able to use Remoting to being out of
      /// memory and not being anything can be done about it except closing the application.
      /// </remarks>
      public static void ShowErrorDialog(Exception exception, ErrorCode errorCode, params object[] parameters)
      {
        if (IsExiting)
        {
            Log.Error(BrariVan.Framework.ErrorHandling.ErrorUtility.GetExceptionReport(exception, "Error during application exit.", parameters));
            return;
        }

        BrariVan.Framework.ErrorHandling.BaseException baseException = exception as BrariVan.Framework.ErrorHandling.BaseException;
        
        if (baseException == null)
            baseException = new ApplicationErrorException(exception, ErrorCode.UnknownError);
        
        using (ExceptionDialog exceptionDialog = new ExceptionDialog(baseException, errorCode, parameters))
        {
            exceptionDialog.ShowDialog();
        }
      }

      /// <summary>
      /// <b>Shows a dialog box with a localized caption and a localized message.</b>
      /// </summary>
      /// <param name="localizedMessage">A localized message.</param>
      /// <param name="localizedCaption">A localized caption.</param>
      /// <param name="buttons">A <see cref="MessageBoxButtons"/> value that map the specific caption of the button to event generate.</param>
      /// <param name="icon">Specifies the predefined icon to be displayed.</param>
      /// <returns>
      /// <b>The result of the dialog box.</b>
      /// <br/><br/>
      /// Possible return values are <see cref="DialogResult.Abort"/> <see cref="DialogResult.Cancel"/> 
      /// <see cref="DialogResult.Ignore"/> <see cref="DialogResult.No"/> <see cref="DialogResult.None"/> 
      /// <see cref="DialogResult.OK"/> <see cref="DialogResult.Retry"/> <see cref="DialogResult.Yes"/>.
      /// </returns>
      public static DialogResult ShowDialog(string localizedMessage, string localizedCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
        // A prefix "App - " and caption "Save" give the title "App - Save". With the default empty
        // prefix the caption is used alone.
        return MessageBox.Show(localizedMessage, MessageDialogTextPrefix + localizedCaption, buttons, icon);
      }

      /// <summary>
      /// <b>Shows a dialog box with a localized caption and a localized message.</b>
      /// </summary>
      /// <param name="localizedMessage">A localized message.</param>
      /// <param name="localizedCaption">A localized caption.</param>
      /// <returns>
      /// <b>The result of the dialog box</b>, with possible return values of <see cref="DialogResult.Abort"/> <see cref="DialogResult.Cancel"/> 
      /// <see cref="DialogResult.Ignore"/> <see cref="DialogResult.No"/> <see cref="DialogResult.None"/> 
      /// <see cref="DialogResult.OK"/> <see cref="DialogResult.Retry"/> <see cref="DialogResult.Yes"/>.
      /// </returns>
      public static DialogResult ShowDialog(string localizedMessage, string localizedCaption)
      {
          return ShowDialog(localizedMessage, localizedCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }

      /// <summary>
      /// <b>Prints a PrintDocument.</b>
      /// </summary>
      /// <param name="documentToPrint">A PrintDocument to print.</param>
      /// <param name="documentReader">A TextReader to read a .txt file which holds content of the document.</param>
      public static void Print(PrintDocument documentToPrint, TextReader documentReader)
      {
          Print(documentToPrint, documentReader, null);
      }

      /// <summary>
      /// <b>Prints a PrintDocument.</b>
      /// </summary>
      /// <param name="documentToPrint">A PrintDocument to print.</param>
      /// <param name="documentReader">A TextReader to read a .txt file which holds content of the document.</param>
      /// <param name="printFont">The font the printed content is based on.</param>
      public static void Print(PrintDocument documentToPrint, TextReader documentReader, Font printFont)
      {
          PrintingDialog dialog = new PrintingDialog();
          dialog.Print(documentToPrint, documentReader, printFont);
      }

      /// <summary>
        /// <b>Gets the internal shared database session object.</b>
        /// </summary>
        public static DBSession SharedDbSession
        {
            get 
            { 
                // Opened on first read with the Credentials current at that time. Later credential
                // changes do not reopen it.
                if (_sharedDbSession == null)
                {
					_sharedDbSession = DBSession.OpenNew(Credentials, ConnectionType.Query);
                }

                return _sharedDbSession; 
            }
        }

        /// <summary>
        /// <b>Gets the internal shared database connection object.</b>
        /// </summary>
        public static IDbConnection GetSharedDbConnection()
        {
            return SharedDbSession.GetDatabaseConnection();
        }

        /// <summary>
        /// <b>Reconnects the internal shared database session object.</b>
        /// </summary>
        public static void ReconnectSharedDbSession()
        {
            // Every SharedDbSession access may create the session, so calling this before any use
            // first opens it. The second IsConnected check skips Connect if the session is still
            // connected after Disconnect.
            if (SharedDbSession.IsConnected)
            {
                SharedDbSession.Disconnect();
            }
            
            if (!SharedDbSession.IsConnected)
            {
                // The flag is set before Connect so the reconnect goes through the credential path
                // again.
                SharedDbSession.ForceSetCredentials = true;
                SharedDbSession.Connect();
            }
        }

        private static void CloseSharedDbSession()
        {
            if (_sharedDbSession != null)
            {
                _sharedDbSession.Close();
                _sharedDbSession = null;
            }
        }

        #endregion

        #region Private Fields

        private static bool _isInitialized;
		private static string _applicationName;
		private static bool _isRunning;
		private static bool _isExiting;
		/// <summary>
		/// Starts as an empty session, so Session and Credentials are non-null until Close clears
		/// them.
		/// </summary>
		private static ApplicationSession _session = new ApplicationSession();
		private static ApplicationAddInCollection _addIns;
		private static string _messageDialogTextPrefix = string.Empty;
		private static string _startupModuleName;
        private static ApplicationIntegration _integration = new ApplicationIntegration();
        private static string _productName = DefaultProductName;
        private static ProductVersion _productVersion = new ProductVersion(0, 0, 0, 0);
        /// <summary>
        /// The empty initial location is what the BootstrapperLocation getter treats as not
        /// specified.
        /// </summary>
        private static string _clickOnceUpdateLocation = "";
        private static bool _isClientRunningOnServerHostInitialized;
        private static bool _isClientRunningOnServerHost;
        private static string _bootstrapperLocation = "";


        private static ExplorerCollection _explorers = new ExplorerCollection();
		private static EditorCollection _editors = new EditorCollection();
		private static ApplicationModuleCollection _modules = new ApplicationModuleCollection();
		private static IApplicationConsole _activeApplicationConsole;
 		private static object _activeWindow;
		private static IExplorer _activeExplorer;
		private static IEditor _activeEditor;
        private static ApplicationCache _cache;
        private static UserSecurityService _userSecurityService = UserSecurityService.GetInstance();
        private static LicensingService _licensingService = LicensingService.GetInstance();
        private static NotificationService _notificationService = NotificationService.GetInstance();

        private static DBSession _sharedDbSession;

		#endregion

		#region Constructors and Destructor

		static TDE()
		{
            // Runs before first use of any TDE member and hooks Close to
            // Application.ApplicationExit once for the whole process.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }
        #endregion

        #region Platform Interop Invoke

        /// <summary>
        /// <b>Locks the client window.</b>
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool LockWindowUpdate(IntPtr hWndLock);
        #endregion
    }
}
