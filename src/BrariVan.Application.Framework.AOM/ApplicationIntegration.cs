using System;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// This class provides a simple facade over the TDE to aid in 
	/// communication between a PDE and the TechClient App
	/// </summary>
	public class ApplicationIntegration
	{
		#region Constants
		/// <summary>
		/// These full type names are the keys looked up in TDE.AddIns. A name that differs by even
		/// one character makes the matching property return null rather than throw.
		/// </summary>
		public const string AdministrationAddInName = "BrariVan.Application.TechnicianClient.AddIn.Administration.AdministrationAddIn";
		public const string DashboardAddInName = "BrariVan.Application.TechnicianClient.AddIn.Dashboard.DashboardAddIn";
		public const string HelpDeskAddInName = "BrariVan.Application.TechnicianClient.AddIn.HelpDesk.HelpDeskAddIn";
		public const string InventoryAddInName = "BrariVan.Application.TechnicianClient.AddIn.Inventory.InventoryAddIn";
		public const string LibraryAddInName = "BrariVan.Application.TechnicianClient.AddIn.Library.LibraryAddIn";
		public const string PurchasingAddInName = "BrariVan.Application.TechnicianClient.AddIn.Purchasing.PurchasingAddIn";
		public const string SoftwareLicensingAddInName = "BrariVan.Application.TechnicianClient.AddIn.SoftwareLicensing.SoftwareLicensingAddIn";
		public const string TrainingAddInName = "BrariVan.Application.TechnicianClient.AddIn.Training.TrainingAddIn";
		/// <summary>
		/// Each module name is searched for only inside the add-in its getter uses. The Experience
		/// and SelfServiceExperience modules live in the Administration add-in, not in an add-in of
		/// their own.
		/// </summary>
		public const string AdministrationModuleName = "BrariVan.Application.TechnicianClient.AddIn.Administration.AdministrationModule";
		public const string ExperienceModuleName = "BrariVan.Application.TechnicianClient.AddIn.Administration.ExperienceModule";
		public const string ReportsModuleName = "BrariVan.Application.TechnicianClient.AddIn.Administration.ReportingModule";
		public const string SelfServiceExperienceModuleName = "BrariVan.Application.TechnicianClient.AddIn.Administration.SelfServiceExperienceModule";
		public const string DashboardModuleName = "BrariVan.Application.TechnicianClient.AddIn.Dashboard.DashboardModule";
		public const string HelpDeskModuleName = "BrariVan.Application.TechnicianClient.AddIn.HelpDesk.HelpDeskModule";
		public const string HomePageModuleName = "BrariVan.Application.TechnicianClient.AddIn.Dashboard.HomePageModule";
		public const string InventoryModuleName = "BrariVan.Application.TechnicianClient.AddIn.Inventory.InventoryModule";
		public const string LibraryModuleName = "BrariVan.Application.TechnicianClient.AddIn.Library.LibraryModule";
		public const string PurchasingModuleName = "BrariVan.Application.TechnicianClient.AddIn.Purchasing.PurchasingModule";
		public const string SoftwareLicensingModuleName = "BrariVan.Application.TechnicianClient.AddIn.SoftwareLicensing.SoftwareLicensingModule";
		public const string SolutionsModuleName = "BrariVan.Application.TechnicianClient.AddIn.HelpDesk.SolutionsModule";
		public const string TrainingModuleName = "BrariVan.Application.TechnicianClient.AddIn.Training.TrainingModule";
		public const string ChangeManagementModuleName = "BrariVan.Application.TechnicianClient.AddIn.HelpDesk.ChangeManagement";
		#endregion

		#region Private Types
		/// <summary>
		/// Names of the module commands exposed for integration
		/// </summary>
		private enum IntegrationCommandName
		{
			/// <summary>
			/// Members are turned into command keys with ToString(), so the member name itself is
			/// the key. Renaming a member changes which command is found.
			/// </summary>
			NewAsset,
			NewAssetByIdentifier,
			OpenLookupAsset,
			TakeRemoteControl,
			OpenTitle,
			OpenLookUpPurchaseOrder,
			AssignLicense,
			RevokeLicense,
			SelectSoftwareTitle
		}
		#endregion

		/// <summary>
		/// Returns the loaded AddIn with the given name, or null when
		/// it is not loaded
		/// </summary>
		private ApplicationAddIn GetAddIn(string addInName)
		{
			// Contains is checked first so that an add-in that is not loaded yields null. This
			// avoids depending on what the indexer does with an unknown key.
			if (TDE.AddIns.Contains(addInName))
			{
				return TDE.AddIns[addInName];
			}

			return null;
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Administration AddIn  
		/// </summary>
		public ApplicationAddIn AdministrationAddIn
        {
			// Nothing is cached: every read queries TDE again, so the result reflects the add-ins
			// loaded at the moment of the call.
			get { return GetAddIn(AdministrationAddInName); }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Dashboard AddIn  
		/// </summary>
		public ApplicationAddIn DashboardAddIn
        {
			get { return GetAddIn(DashboardAddInName); }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Help Desk AddIn  
		/// </summary>
		public ApplicationAddIn HelpDeskAddIn
        {
			get { return GetAddIn(HelpDeskAddInName); }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory AddIn  
		/// </summary>
		public ApplicationAddIn InventoryAddIn
        {
			get { return GetAddIn(InventoryAddInName); }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Library AddIn  
		/// </summary>
		public ApplicationAddIn LibraryAddIn
        {
			get { return GetAddIn(LibraryAddInName); }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Purchasing AddIn  
		/// </summary>
		public ApplicationAddIn PurchasingAddIn
		{
			get { return GetAddIn(PurchasingAddInName); }
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Software Licensing AddIn  
		/// </summary>
		public ApplicationAddIn SoftwareLicensingAddIn
		{
			get { return GetAddIn(SoftwareLicensingAddInName); }
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Training AddIn  
		/// </summary>
		public ApplicationAddIn TrainingAddIn
		{
			get { return GetAddIn(TrainingAddInName); }
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Administration Module 
		/// </summary>
		public ApplicationModule AdministrationModule
        {
            get
            {
				// The add-in property is read up to three times here, each a fresh TDE lookup. The
				// null check must come first because Modules is read from the add-in.
				if (AdministrationAddIn != null && AdministrationAddIn.Modules.ContainsKey(AdministrationModuleName))
                {
					return AdministrationAddIn.Modules[AdministrationModuleName];
                }

                return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Experience Module 
		/// </summary>
		public ApplicationModule ExperienceModule
		{
			get
			{
				// Looked up in the Administration add-in, so this is null whenever that add-in is
				// not loaded.
				if (AdministrationAddIn != null && AdministrationAddIn.Modules.ContainsKey(ExperienceModuleName))
				{
					return AdministrationAddIn.Modules[ExperienceModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the SelfService Experience Module 
		/// </summary>
		public ApplicationModule SelfServiceExperienceModule {
			get {
				// Like ExperienceModule, this depends on the Administration add-in being loaded.
				if (AdministrationAddIn != null && AdministrationAddIn.Modules.ContainsKey(SelfServiceExperienceModuleName)) {
					return AdministrationAddIn.Modules[SelfServiceExperienceModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Dashboard Module 
		/// </summary>
		public ApplicationModule DashboardModule
        {
            get
            {
				if (DashboardAddIn != null && DashboardAddIn.Modules.ContainsKey(DashboardModuleName))
				{
					return DashboardAddIn.Modules[DashboardModuleName];
				}

				return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the HelpDesk Module 
		/// </summary>
		public ApplicationModule HelpDeskModule
        {
            get
            {
				if (HelpDeskAddIn != null && HelpDeskAddIn.Modules.ContainsKey(HelpDeskModuleName))
				{
					return HelpDeskAddIn.Modules[HelpDeskModuleName];
				}

				return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the HomePage Module 
		/// </summary>
		public ApplicationModule HomePageModule {
			get {
				// HomePage is held by the Dashboard add-in, so it shares that add-in's null case
				// with DashboardModule.
				if (DashboardAddIn != null && DashboardAddIn.Modules.ContainsKey(HomePageModuleName)) {
					return DashboardAddIn.Modules[HomePageModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory Module 
		/// </summary>
		public ApplicationModule InventoryModule
        {
            get
            {
				if (InventoryAddIn != null && InventoryAddIn.Modules.ContainsKey(InventoryModuleName))
				{
					return InventoryAddIn.Modules[InventoryModuleName];
				}

				return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Library Module 
		/// </summary>
		public ApplicationModule LibraryModule
        {
            get
            {
				if (LibraryAddIn != null && LibraryAddIn.Modules.ContainsKey(LibraryModuleName))
				{
					return LibraryAddIn.Modules[LibraryModuleName];
				}

				return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Purchasing Module 
		/// </summary>
		public ApplicationModule PurchasingModule
		{
			get
			{
				if (PurchasingAddIn != null && PurchasingAddIn.Modules.ContainsKey(PurchasingModuleName))
				{
					return PurchasingAddIn.Modules[PurchasingModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Software Licensing Module 
		/// </summary>
		public ApplicationModule SoftwareLicensingModule
		{
			get
			{
				if (SoftwareLicensingAddIn != null && SoftwareLicensingAddIn.Modules.ContainsKey(SoftwareLicensingModuleName))
				{
					return SoftwareLicensingAddIn.Modules[SoftwareLicensingModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Solutions Module 
		/// </summary>
		public ApplicationModule SolutionsModule
		{
			get
			{
				// Solutions is held by the HelpDesk add-in, not by an add-in of its own.
				if (HelpDeskAddIn != null && HelpDeskAddIn.Modules.ContainsKey(SolutionsModuleName))
				{
					return HelpDeskAddIn.Modules[SolutionsModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Training Module 
		/// </summary>
		public ApplicationModule TrainingModule
		{
			get
			{
				if (TrainingAddIn != null && TrainingAddIn.Modules.ContainsKey(TrainingModuleName))
				{
					return TrainingAddIn.Modules[TrainingModuleName];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory Module Command 
		/// "New Asset" 
		/// </summary>
		public ApplicationCommand NewAssetCommand
        {
            get
            {
				// Only the module is null-checked. The command key goes straight to the Commands
				// indexer without a prior lookup, so a missing command behaves however that
				// collection handles an unknown key.
				if (InventoryModule != null)
				{
					return InventoryModule.Commands[IntegrationCommandName.NewAsset.ToString()];
				}

                return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory Module Command 
		/// "New Asset by Identifier" 
		/// </summary>
		public ApplicationCommand NewAssetByIdentifierCommand
        {
            get
            {
				if (InventoryModule != null)
				{
					return InventoryModule.Commands[IntegrationCommandName.NewAssetByIdentifier.ToString()];
				}

                return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory Module Command 
		/// "Open/Lookup Asset" 
		/// </summary>
		public ApplicationCommand OpenLookupAssetCommand
        {
            get
            {
				if (InventoryModule != null)
				{
					return InventoryModule.Commands[IntegrationCommandName.OpenLookupAsset.ToString()];
				}

                return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Inventory Module Command 
		/// "Take Control" 
		/// </summary>
		public ApplicationCommand TakeControlCommand
        {
            get
            {
				if (InventoryModule != null)
				{
					// The key is "TakeRemoteControl", the enum member's name, not the property
					// name TakeControlCommand.
					return InventoryModule.Commands[IntegrationCommandName.TakeRemoteControl.ToString()];
				}

                return null;
            }
        }

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the SoftwareLicensing Module Command 
		/// "Open/Lookup Software Title" 
		/// </summary>
		public ApplicationCommand OpenSoftwareTitleCommand {
			get {
				if (SoftwareLicensingModule != null) {
					// The key is "OpenTitle", even though the property is named
					// OpenSoftwareTitleCommand.
					return SoftwareLicensingModule.Commands[IntegrationCommandName.OpenTitle.ToString()];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the SoftwareLicensing Module Command 
		/// "Assign License" 
		/// </summary>
		public ApplicationCommand AssignLicenseCommand {
			get {
				if (SoftwareLicensingModule != null) {
					return SoftwareLicensingModule.Commands[IntegrationCommandName.AssignLicense.ToString()];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the SoftwareLicensing Module Command 
		/// "Select Software Title" 
		/// </summary>
		public ApplicationCommand SelectSoftwareTitleCommand {
			get {
				if (SoftwareLicensingModule != null) {
					return SoftwareLicensingModule.Commands[IntegrationCommandName.SelectSoftwareTitle.ToString()];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the SoftwareLicensing Module Command 
		/// "Revoke License" 
		/// </summary>
		public ApplicationCommand RevokeLicenseCommand {
			get {
				if (SoftwareLicensingModule != null) {
					return SoftwareLicensingModule.Commands[IntegrationCommandName.RevokeLicense.ToString()];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call get a reference the ApplicationItem 
		/// representation of the Purchasing Module Command 
		/// "Open/Lookup Purchase Order" 
		/// </summary>
		public ApplicationCommand OpenLookupPurchaseOrderCommand
		{
			get
			{
				if (PurchasingModule != null)
				{
					// The key keeps the enum's spelling "OpenLookUpPurchaseOrder", with a capital
					// U, which differs from this property's name.
					return PurchasingModule.Commands[IntegrationCommandName.OpenLookUpPurchaseOrder.ToString()];
				}

				return null;
			}
		}

		/// <summary>
		/// Use this call to simulate a user selecting the 
		/// Help -> About menu item
		/// </summary>
		public void ShowHelpAboutDialog()
		{
			//Get the explorer
			IExplorer explorer = TDE.Explorers[0];

			//Get the main menu
			MainMenuBar mainMenu = (MainMenuBar)explorer.CommandBars[CommandBarName.MenuBar];

			//Get the Help Menu
			MenuBarItem helpMenu = mainMenu[MenuBarKeys.HelpMenu];

			//Get the Help/About Menu Item
			MenuBarItem helpAboutMenuItem = helpMenu[MenuBarKeys.HelpAbout];

			//Fake the click of the About Item
			helpAboutMenuItem.Clicked(this, EventArgs.Empty);

			//We clicked About so leave this method
			return;
		}
	}
}
