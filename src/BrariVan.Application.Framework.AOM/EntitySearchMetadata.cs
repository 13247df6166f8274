/*
 * Carries the integer ids that an entity search dialog uses for its form, grid label, description
 * label, search text box, buttons and two combo boxes, and an EntitySearchItem holds one through
 * its EntitySearchMetadata property. Each id lives in a private field paired with a plain get/set
 * property that stores any value without checking it or raising events. Every field starts at -1,
 * so an id a caller never assigns reads back as -1.
 */
namespace BrariVan.Application.Framework.AOM
{
    public class EntitySearchMetadata
    {
        #region Variable Declarations

        /// <summary>
        /// All twelve ids share the same -1 starting value, so a newly constructed instance has no
        /// id set to anything else.
        /// </summary>
        private int _gridLabelId = -1;
        private int _formId = -1;
        private int _searchTextBoxId = -1;
        private int _searchButtonId = -1;
        private int _helpButtonId = -1;
        private int _newButtinId = -1;
        private int _descriptionLabelId = -1;
        private int _cancelButtonId = -1;
        private int _acceptButtonIdForEntitySearch = -1;
        private int _acceptButtonIdForModuleSearch = -1;
        private int _searchInComboBoxId = -1;
        private int _gridViewComboBoxId = -1;

        #endregion
        #region Properties

        /// <summary>
        /// Separate from EntitySearchItem.HelpContextId, which starts at 11; this id starts at -1,
        /// and neither value sets the other.
        /// </summary>
        public int HelpButtonId
        {
            get
            {
                return this._helpButtonId;
            }
            set
            {
                this._helpButtonId = value;
            }
        }

        /// <summary>
        /// Kept apart from AcceptButtonIdForModuleSearch so each search mode can carry its own
        /// accept button id, and setting one leaves the other unchanged.
        /// </summary>
        public int AcceptButtonIdForEntitySearch
        {
            get
            {
                return this._acceptButtonIdForEntitySearch;
            }
            set
            {
                this._acceptButtonIdForEntitySearch = value;
            }
        }

        public int AcceptButtonIdForModuleSearch
        {
            get
            {
                return _acceptButtonIdForModuleSearch;
            }
            set
            {
                _acceptButtonIdForModuleSearch = value;
            }
        }

        public int CancelButtonId
        {
            get
            {
                return this._cancelButtonId;
            }
            set
            {
                this._cancelButtonId = value;
            }
        }

        public int DescriptionLabelId
        {
            get
            {
                return this._descriptionLabelId;
            }
            set
            {
                this._descriptionLabelId = value;
            }
        }

        public int NewButtinId
        {
            get
            {
                return this._newButtinId;
            }
            set
            {
                this._newButtinId = value;
            }
        }

        public int GridLabelId
        {
            get
            {
                return this._gridLabelId;
            }
            set
            {
                this._gridLabelId = value;
            }
        }

        /// <summary>
        /// FormId is stored like the control ids, with no link to EntitySearchItem.Key or
        /// GridViewKey.
        /// </summary>
        public int FormId
        {
            get
            {
                return this._formId;
            }
            set
            {
                this._formId = value;
            }
        }

        public int SearchTextBoxId
        {
            get
            {
                return this._searchTextBoxId;
            }
            set
            {
                this._searchTextBoxId = value;
            }
        }

        public int SearchButtonId
        {
            get
            {
                return this._searchButtonId;
            }
            set
            {
                this._searchButtonId = value;
            }
        }

        /// <summary>
        /// SearchInComboBoxId and GridViewComboBoxId are independent, so assigning one does not
        /// change the other.
        /// </summary>
        public int SearchInComboBoxId
        {
            get
            {
                return this._searchInComboBoxId;
            }
            set
            {
                this._searchInComboBoxId = value;
            }
        }

        public int GridViewComboBoxId
        {
            get
            {
                return this._gridViewComboBoxId;
            }
            set
            {
                this._gridViewComboBoxId = value;
            }
        }

        #endregion
    }
}
