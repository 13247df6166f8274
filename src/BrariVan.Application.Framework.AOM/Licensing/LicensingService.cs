using System;
using BrariVan.Core.Licensing;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Singleton class developed to allow licensing checks inside Client/Admin/Console applications
	/// </summary>
    public class LicensingService
    {

        /// <summary>
        /// Created on the first GetInstance call and then reused.
        /// </summary>
        private static LicensingService _instance;
        private const int DefaultLicenseItemQuantity = 0;
		/// <summary>
		/// Delivers Singleton Instance for Common License Checking between clients
		/// </summary>
		/// <returns></returns>
		public static LicensingService GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LicensingService();
            }

            return _instance;
        }

		/// <summary>
		/// If the ClientSession is active, it delivers a valid License object.  Otherwise, it returns a null License Object
		/// </summary>
		/// <returns></returns>
		public License GetLicense()
		{
			// A new Licensing object is obtained and disposed on every call, so each check asks
			// for the license again instead of caching it.
			using (BrariVan.Core.Licensing.Licensing licensing = LicensingFactory.GetInstance(TDE.Credentials))
			{
				return licensing.GetLicense();
			}
		}

		/// <summary>
		/// Delivers a boolean if a license item is licensed
		/// </summary>
		/// <param name="licenseItemName"></param>
		/// <returns></returns>
		public Boolean IsItemLicensed(LicenseItemName licenseItemName)
        {
            License license = GetLicense();
            
            // A missing license counts as not licensed instead of throwing.
            if (license == null) return false;

            return license.IsItemLicensed(licenseItemName);
        }
		
		/// <summary>
		/// Delivers the quantity 0 or greater
		/// </summary>
		/// <param name="licenseItemName"></param>
		/// <returns></returns>
        public int GetItemQuantity(LicenseItemName licenseItemName)
        {
            // A null name, a missing license and a missing item all give
            // DefaultLicenseItemQuantity, which is 0.
            if (licenseItemName == null) return DefaultLicenseItemQuantity;
            return GetItemQuantity(licenseItemName.Name);
        }

		/// <summary>
		/// Delivers the quantity 0 or greater
		/// </summary>
		/// <param name="licenseItemName"></param>
		/// <returns></returns>
		public int GetItemQuantity(string licenseItemName)
        {
            License license = GetLicense();
            
            if (license == null) return DefaultLicenseItemQuantity;

            LicenseItem quantity = license.GetLicenseItem(licenseItemName);

            if (quantity == null) return DefaultLicenseItemQuantity;

            // Returned as stored; no range check is applied here.
            return quantity.Quantity;
        }
    }
}
