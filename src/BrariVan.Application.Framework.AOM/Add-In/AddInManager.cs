using System;
using BrariVan.Core.Configuration;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// AOM manager.  Responsible for loading add-ins.
	/// </summary>
	internal static class AddInManager
	{
		/// <summary>
		/// Add-in configuration root section name.
		/// </summary>
		internal const string AddInConfigurationRootSectionName = "BrariVan.Application.TechnicianClient.AddIn";

		/// <summary>
		/// Name of the per-add-in configuration parameter holding the type name given to
		/// Type.GetType. That name must resolve from this assembly or be assembly-qualified.
		/// </summary>
		private const string AddInClassNameParam = "ClassName";

		private static readonly object _addInsLoadingLock = new object(); // Private synchronization lock for AddIns loading.
		private static readonly object _modulesLoadingLock = new object();
        
        #region Public Properties
	

		#region Private Fields

		private static bool _addInsLoaded; // True when add-ins are loaded.

		private static bool _errorLoadingAddInsConfiguration; // True if there was an error loading add-ins configuration.

		#endregion

		#region Public Properties

		/// <summary>
		/// True when add-ins are loaded.
		/// </summary>
		public static bool AddInsLoaded
		{
			get { return _addInsLoaded; }
			private set { _addInsLoaded = value; }
		}

		/// <summary>
		/// True if there was an error loading add-ins configuration settings.
		/// </summary>
		public static bool ErrorLoadingAddInsConfiguration
		{
			get { return _errorLoadingAddInsConfiguration; }
			private set { _errorLoadingAddInsConfiguration = value; }
		}

		#endregion

		

		/// <summary>
		/// Load the configured add-ins and their modules.
		/// </summary>
		public static void LoadAddIns()
		{
			// Test once before we lock.
			if (AddInsLoaded) return;

			// Only one thread loads add-ins. A thread that waited on this lock finds AddInsLoaded
			// true and returns without loading them again.
			lock (_addInsLoadingLock)
			{
				// Test again as we're now locked
				if (AddInsLoaded) return;

				ConfigurationSection addInsConfiguration = GetAddInsConfiguration();

				if (addInsConfiguration == null)
				{
					Log.Error("Could not find add-ins configuration information.");
					// Set even on failure, because InitializeAddInsModules spins until this is
					// true. The error flag tells it to show a dialog instead of initializing
					// modules.
					AddInsLoaded = true;
					ErrorLoadingAddInsConfiguration = true;
					return;
				}

				foreach (ConfigurationSection addInConfiguration in addInsConfiguration.GetSubsections().Values)
				{
					//let's isolate each Add-In's loading, so that one tanking, won't affect the others. 
					try
					{
						// Null means the type was not found or the add-in is unlicensed. Neither
						// case is added to TDE.AddIns or treated as an exception.
						ApplicationAddIn addIn = LoadAddIn(addInConfiguration);

						if (addIn != null)
						{
							TDE.AddIns.Add(addIn);
						}
					}
					catch (Exception ex)
					{
						// The class name is read again here because the one inside LoadAddIn is
						// out of scope.
						string className = addInConfiguration.GetStringParameterValue(AddInClassNameParam);

						Log.Error(ex, "Could not load add-in {0}", className);
					}
				}

				try
				{
					// Runs only after every add-in has been added, so modules load with the full
					// add-in list in place.
					LoadAddInsModules();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "Errors loading modules");
				}

				// Set last, so InitializeAddInsModules does not start until module loading has
				// finished or failed.
				AddInsLoaded = true;
			}
		}

		private static ApplicationAddIn LoadAddIn(ConfigurationSection addInConfiguration)
		{
			ApplicationAddIn addIn = null;

			string className = addInConfiguration.GetStringParameterValue(AddInClassNameParam);

			// An unknown class name yields null rather than throwing, so it is logged and skipped.
			Type addInType = Type.GetType(className);

			if (addInType == null)
			{
				Log.Error("Add-in class not found: " + className);
				return null;
			}
			else
			{
				// A type that is not an ApplicationAddIn throws InvalidCastException here, which
				// LoadAddIns catches and logs with the class name.
				addIn = (ApplicationAddIn)Activator.CreateInstance(addInType);
			}

			if (addIn == null)
			{
				throw new ApplicationErrorException(AddInErrorCode.AddInCreationFailed, className);
			}
			else
			{
				// Licensing is checked before Initialize, so an unlicensed add-in is never
				// initialized.
				if (!addIn.IsLicensed)
				{
					// silent load
					Log.Warn("No valid license for Add-in: {0}", addIn.GetType().FullName);

					return null;
				}
				addIn.Initialize(addInConfiguration);
			}

			return addIn;
		}

		private static void LoadAddInsModules()
		{
			foreach (ApplicationAddIn addIn in TDE.AddIns)
			{
				try
				{
					addIn.LoadModules();
				}
				catch (Exception ex)
				{
					// A module failure is reported for that add-in only, and the loop goes on with
					// the next one.
					TDE.ShowErrorDialog(ex, AddInErrorCode.ModuleLoadError, addIn.FriendlyName);
				}
			}
		}
		
		/// <summary>
		/// Initialize the modules of the loaded add-ins.
		/// </summary>
		public static void InitializeAddInsModules()
		{
			Stopwatch timer = new Stopwatch();

			// Precondition: LoadAddIns must run on some thread, or this loop never ends.
			while (!AddInsLoaded) //ensure that core modules are already loaded as the foundation for others
			{
				SystemUtility.Sleep(1);
			}

			if (ErrorLoadingAddInsConfiguration)
			{
				// Show error dialog in the UI thread. As we're in the main thread we can just show the message.
				TDE.ShowErrorDialog(AddInErrorCode.ModuleInitializationError, "Could not load add-ins configuration.");
			}
			else
			{
				foreach (ApplicationAddIn addIn in TDE.AddIns)
				{
					try
					{
						addIn.InitializeModules();
					}
					catch (Exception ex)
					{
						TDE.ShowErrorDialog(ex, AddInErrorCode.ModuleInitializationError, addIn.FriendlyName);
					}
				}
			}

			Log.Timing(timer.Stop(), "Modules initialization.");
		}

		/// <summary>
		/// Get add-ins configuration.
		/// </summary>
		/// <returns>Add-ins configuration section.</returns>
		public static ConfigurationSection GetAddInsConfiguration()
		{
			// Any failure here is logged and turned into a null return, which LoadAddIns treats as
			// a configuration error.
			try
			{
				ConfigurationLocator locator = ConfigurationLocatorFactory.GetAddInConfigurationLocator(AddInConfigurationRootSectionName);

				using (Configuration configuration = ConfigurationFactory.GetInstance())
				{
					ConfigurationSection addInsSection = configuration.GetRootSection(locator);

					return addInsSection;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Error getting add-in configuration");
			}

			return null;
		}
		#endregion
	}
}
