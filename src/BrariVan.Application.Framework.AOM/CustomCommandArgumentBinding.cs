using System;
using System.Reflection;
using BrariVan.Core.Localization;
using BrariVan.Core.Configuration;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Maps an alias shown to users (DisplayName) to a property path that is read from an entity
    /// object.
    /// </summary>
    public class CustomCommandArgumentBinding
    {
        #region Variable Declarations

        // Argument Binding Display Name
        private const string ArgumentBindingDisplayName = "displayName";
        private const string ArgumentBindingMetadataId = "metadataId";

        //ArgumentBinding IsSpecial
        private const string ArgumentBindingIsSpecial = "isSpecial";
        private const string TrueString = "True";

        private string _displayName;
        private string _propertyName;
        private string _localizedName;
        private bool _isSpecial;

        #endregion
        #region Properties
        /// <summary>
        /// This will show on the dialog for users to map to. If this is linked to a metadate field you need 
        /// Both the Metadata_ID value for this arg binding and this Display name must match to the MetadataField_Number 
        /// and the MetadataField_Name in the MetadataFieldProperties table.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// This is what will be used to get the data dynamically from the focused record. This is the Yellow No-Doc FieldProperty.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                _propertyName = value;
            }
        }


        public bool IsSpecial
        {
            get
            {
                return _isSpecial;
            }
            set
            {
                _isSpecial = value;
            }
        }

        /// <summary>
        /// This is a localized version of the DisplayName. If a Meta Data Id exists when defining this 
        /// return the true Metadata field name, else return the DisplayName
        /// </summary>
        public string LocalizedName
        {
            get
            {
                return _localizedName;
            }
        }

        #endregion
        #region Constructors

        public CustomCommandArgumentBinding(string name, string propertyName)
        {
            _displayName = name;
            _propertyName = propertyName;
            _localizedName = name;
        }

        /// <summary>
        /// With an id, LocalizedName comes from the default localizer, and the passed name is used
        /// only as DisplayName.
        /// </summary>
        public CustomCommandArgumentBinding(string name, int nameId, string propertyName)
        {
            _displayName = name;

            _localizedName = Localization.GetDefaultLocalizer().GetLabelLocalized(nameId);

            _propertyName = propertyName;
        }

        public CustomCommandArgumentBinding(string name, string propertyName, bool isSpecial)
        {
            _displayName = name;
            _propertyName = propertyName;
            _isSpecial = isSpecial;
            _localizedName = name;
        }

        public CustomCommandArgumentBinding(string name, int nameId, string propertyName, bool isSpecial)
        {
            _displayName = name;

            _localizedName = Localization.GetDefaultLocalizer().GetLabelLocalized(nameId);

            _propertyName = propertyName;
            _isSpecial = isSpecial;
        }

        #endregion
        #region Methods

        public static CustomCommandArgumentBinding LoadFromConfigParam(ConfigurationParameter param)
        {
            // The parameter's own name becomes PropertyName; the attributes supply display name,
            // metadata id and the special flag.
            string name = param.GetAttributeValue(ArgumentBindingDisplayName);
            string metadataID = param.GetAttributeValue(ArgumentBindingMetadataId);
            string sIsSpecial = param.GetAttributeValue(ArgumentBindingIsSpecial);

            // True only for "true" in any letter case; a missing attribute or any other text gives
            // false.
            bool isSpecial = String.Equals(TrueString, sIsSpecial, StringComparison.InvariantCultureIgnoreCase);

            int argMetadataId;
            CustomCommandArgumentBinding argBind;
            // A missing or non-numeric metadataId falls back to the constructor without an id,
            // where LocalizedName equals the display name.
            if (!String.IsNullOrEmpty(metadataID) && Int32.TryParse(metadataID, out argMetadataId))
            {
                argBind = new CustomCommandArgumentBinding(name, argMetadataId, param.Name, isSpecial);
            }
            else
            {
                argBind = new CustomCommandArgumentBinding(name, param.Name, isSpecial);
            }

            return argBind;
        }

        /// <summary>
        /// This will return the data value of the focused record
        /// based off the property name
        /// </summary>
        public string GetValue(object targetObject)
        {
            // Returns null for a null target, an empty property name, or any missing or null step
            // in the path.
            if (targetObject == null || string.IsNullOrEmpty(this._propertyName)) return null;

            object value = GetDottedValue(targetObject, this._propertyName);

            if (value == null) return null;

            return value.ToString();
        }

        /// <summary>
        /// Example: "Customer.Address.City" reads Customer, then Address on it, then City on that,
        /// and returns the last value's ToString.
        /// </summary>
        public string GetDottedValue(object obj, string propertyName)
        {
            if (obj == null || string.IsNullOrEmpty(propertyName)) return null;

            string remainder = null;
            string currentProperty = null;

            // index > 0 means a path starting with '.' is looked up whole, as a single property
            // name.
            int index = propertyName.IndexOf('.');

            if (index > 0)
            {
                remainder = propertyName.Substring(index + 1);
                currentProperty = propertyName.Substring(0, index);
            }
            else
            {
                currentProperty = propertyName;
            }

            object currentValObj = GetPropertyValue(obj, currentProperty);

            if (currentValObj == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(remainder))
            {
                return currentValObj.ToString();
            }
            else
            {
                return GetDottedValue(currentValObj, remainder);
            }
        }

        private object GetPropertyValue(object value, string property)
        {
            // GetProperty(string) matches public properties by exact, case-sensitive name; a
            // missing one gives null rather than an exception.
            System.Reflection.PropertyInfo propInfo = value.GetType().GetProperty(property);
            if (propInfo == null) return null;
            return propInfo.GetValue(value, null);
        }

        #endregion
    }
}
