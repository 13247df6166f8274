// Stands in for BrariVan.Core.Licensing, the licence server: it always refuses. GetLicense returns null
// whatever the credentials, settings or date, and nothing creates a License.
using System;
using System.Collections.Generic;
using BrariVan.Core.Credential;

namespace BrariVan.Core.Licensing
{
    /// <summary>
    /// Builds the licensing client.
    /// </summary>
    public static class LicensingFactory
    {
        /// <summary>The licensing client.</summary>
        public static Licensing GetInstance(SecurityCredentials credentials)
        {
            return new Licensing();
        }
    }

    /// <summary>
    /// Licensing client of the licence server's stand-in.
    /// </summary>
    public class Licensing : IDisposable
    {
        /// <summary>The product licence: always null, the licence server refuses.</summary>
        public License GetLicense()
        {
            return null;
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A product licence (never created by the stand-in).
    /// </summary>
    public class License
    {
        private readonly Dictionary<string, LicenseItem> _items = new Dictionary<string, LicenseItem>();

        private License()
        {
        }

        /// <summary>Whether this is a demo licence.</summary>
        public bool IsDemo { get; private set; }

        /// <summary>Whether the item is licensed.</summary>
        public bool IsItemLicensed(LicenseItemName itemName)
        {
            LicenseItem item = GetLicenseItem(itemName.Name);
            return item != null && item.Quantity > 0;
        }

        /// <summary>The licensed item, or null.</summary>
        public LicenseItem GetLicenseItem(string itemName)
        {
            LicenseItem item;
            return _items.TryGetValue(itemName, out item) ? item : null;
        }
    }

    /// <summary>
    /// Identifier of a licensable item.
    /// </summary>
    public class LicenseItemName
    {
        /// <summary>Constructor.</summary>
        public LicenseItemName(string name)
        {
            Name = name;
        }

        /// <summary>Item name.</summary>
        public string Name { get; private set; }
    }

    /// <summary>
    /// A licensed item with a quantity.
    /// </summary>
    public class LicenseItem
    {
        private LicenseItem()
        {
        }

        /// <summary>Licensed quantity.</summary>
        public int Quantity { get; private set; }
    }
}
