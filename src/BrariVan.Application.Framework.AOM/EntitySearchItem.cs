using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using BrariVan.Core.Security;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Settings for one searchable entity. Most values are passive and read elsewhere. The
    /// behaviour in this class lies in the defaults set by the field initializers and in the copy
    /// made by Clone.
    /// </summary>
    public class EntitySearchItem
    {
        /// <summary>
        /// Uses the constant declared below. Constants are resolved at compile time, so the
        /// declaration order does not matter.
        /// </summary>
        private int _helpContextId = DefaultSearchHelpContextId;	
        /// <summary>
        /// As a public const, this value is built into calling assemblies at compile time, so
        /// changing it needs those assemblies rebuilt.
        /// </summary>
        public const int DefaultSearchHelpContextId = 11;
        /// <summary>
        /// Starts as an empty list, so callers can append without a null check unless the setter
        /// later assigns null.
        /// </summary>
        private ArrayList _hiddenFields = new ArrayList();
        /// <summary>
        /// The New button and visibility default to on, while every other flag defaults to false.
        /// </summary>
        private bool _showNewButtonOnEntitySearchDialog = true;
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        private string _usersSettingsKey = String.Empty;
        private bool _isVisible = true;
        private string _key;
        private string _displayName;
        private string _searchCommandName;
        private string _createCommandName;
        private string _editCommandName;
        private string _dataRowConversionCommandName;
        private string _showItemPreviewCommandName;
        private ApplicationModule _module;
        private EntitySearchMetadata _entitySearchMetadata;
        private string _gridTableName;
        private string _metaDataKey;
        private string _gridViewKey;
        private bool _allowPreviewing;
        /// <summary>
        /// Unlike HiddenFields, this starts as null until a dictionary is assigned.
        /// </summary>
        private Dictionary<string, int> _columnWidths;
        private SecurableOperation _addOnTheFlySecurableOperation;
        private SecurableOperation _viewSecurableOperation;
        private bool _showPreviewPaneWhenSearchCompleted;
        private bool _multiSelectOnEntitySearchDialog;
        private bool _showAllResultsOnStartupOnEntitySearchDialog;
        private bool _showSystemViewDropDownOnEntitySearchDialog;
        private string _defaultViewNameForSystemViewDropDownOnEntitySearchDialog;

        /// <summary>
        /// a unique identifier for this Entity Search Item
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// the help id for help button on entity search dialog
        /// </summary>
        public int HelpContextId
        {
            get
            {
                return _helpContextId;
            }
            set
            {
                _helpContextId = value;
            }
        }

        /// <summary>
        /// The display name to show on the module search page in Application Menu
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
        /// This is the command name to call to do the search
        /// </summary>
        public string SearchCommandName
        {
            get
            {
                return _searchCommandName;
            }
            set
            {
                _searchCommandName = value;
            }
        }

        /// <summary>
        /// This is the command name to call to add the entity search choosen if any. If User add the new
        /// entity during the search, the CommandArgumentForSelectedEntity will have the value
        /// of the entity
        /// </summary>
        public string CreateCommandName
        {
            get
            {
                return _createCommandName;
            }
            set
            {
                _createCommandName = value;
            }
        }
        /// <summary>
        /// This is the command name to call to edit the entity search choosen if any. If User edit 
        /// entity during the search, the CommandArgumentForSelectedEntity will have the value
        /// of the entity
        /// </summary>
        public string EditCommandName
        {
            get
            {
                return _editCommandName;
            }
            set
            {
                _editCommandName = value;
            }
        }
        /// <summary>
        /// This is the command name to call to convert the data row to the specialized row based on different entity if any.
        /// </summary>
        public string DataRowConversionCommandName
        {
            get
            {
                return _dataRowConversionCommandName;
            }
            set
            {
                _dataRowConversionCommandName = value;
            }
        }

        public string ShowItemPreviewCommandName
        {
            get
            {
                return _showItemPreviewCommandName;
            }
            set
            {
                _showItemPreviewCommandName = value;
            }
        }

        /// <summary>
        /// The application module for this entity 
        /// </summary>
        public ApplicationModule Module
        {
            get
            {
                return _module;
            }
            set
            {
                _module = value;
            }
        }

        /// <summary>
        /// The entity search metadata, the labels and buttons id must find in resource
        /// The if any id is -1, then the form won't load
        /// </summary>
        public EntitySearchMetadata EntitySearchMetadata
        {
            get
            {
                return _entitySearchMetadata;
            }
            set
            {
                _entitySearchMetadata = value;
            }
        }
        /// <summary>
        /// The grid table in the query to populate the result grid. The column's name can't have space
        /// if not we can't put the result to the grid, this column name must be unique among the only field
        /// that we retrieve out of the query. For example, there are two table in the query, we retrieve SO_Id, SO_Name from
        /// either SO or Quote, only SO_Name must be unique for the query but not 
        /// whole table (include the field that we don't retrieve by this query)
        /// If this is specified, then we would only apply grid-view to user
        /// </summary>
        public string GridTableName
        {
            get
            {
                return _gridTableName;
            }
            set
            {
                _gridTableName = value;
            }
        }

        /// <summary>
        /// The form name of the PageMetada in the database, separate by the camma
        /// If this is specified, then we would only apply combobox to user
        /// </summary>
        public string MetaDataKey
        {
            get
            {
                return _metaDataKey;
            }
            set
            {
                _metaDataKey = value;
            }
        }

        /// <summary>
        /// The key is to store user's grid view, this key must NOT be null or empty string and
        /// combine with the user id to populate the dataset after searching
        /// </summary>
        public string GridViewKey
        {
            // The setter stores any value as given, including null or empty, so keeping it
            // non-empty is up to whoever sets it.
            get
            {
                return _gridViewKey;
            }
            set
            {
                _gridViewKey = value;
            }
        }

        /// <summary>
        /// When we search the modules, we check if there is a preview command based on module in
        /// Application Commands. Explicitly say true or false.
        /// </summary>
        public bool AllowPreviewing
        {
            get
            {
                return _allowPreviewing;
            }
            set
            {
                _allowPreviewing = value;
            }
        }

        /// <summary>
        /// Optional. Setting the intitial value of column widths of the grid view for this entity when displaing for
        /// the first time user
        /// </summary>
        public Dictionary<string, int> ColumnWidths
        {
            get
            {
                return _columnWidths;
            }
            // The dictionary is stored by reference, so later edits to it show through every clone
            // that shares it.
            set
            {
                _columnWidths = value;
            }
        }

        /// <summary>
        /// Optional, hidden fields on the grid but still automatically retrieve from the database when search
        /// </summary>
        public ArrayList HiddenFields
        {
            get
            {
                return _hiddenFields;
            }
            // Assigning replaces the default empty list, and null is accepted.
            set
            {
                _hiddenFields = value;
            }
        }

        /// <summary>
        /// Show the New button on the entity search dialog if the user select to do search in Module Search
        /// </summary>
        public bool ShowNewButtonOnEntitySearchDialog
        {
            get
            {
                return _showNewButtonOnEntitySearchDialog;
            }
            set
            {
                _showNewButtonOnEntitySearchDialog = value;
            }
        }

        /// <summary>
        /// The securable operation on add on the fly, to check if user has right to create new entity 
        /// for example: check if the user has securable operation 
        /// {BrariVan.Module.SalesOrder, Sales Orders} (Add/Edit) securable operation on Add on fly
        /// create an instance of SecurableOperation({BrariVan.Module.SalesOrder, Sales Orders} (Add/Edit))
        /// </summary>
        public SecurableOperation AddOnTheFlySecurableOperation
        {
            get
            {
                return _addOnTheFlySecurableOperation;
            }
            set
            {
                _addOnTheFlySecurableOperation = value;
            }
        }

        /// <summary>
        /// The securable operation to check if the user has right or not on the view operation,
        /// if not the record won't be shown in the result grid and if the user has ticked the preview, the entity preview won't load
        /// for example: check if the user has securable operation 
        /// {BrariVan.Module.SalesOrder, Sales Orders} (Add/Edit) securable operation on preview
        /// create an instance of SecurableOperation({BrariVan.Module.SalesOrder, Sales Orders} (Add/Edit))
        /// </summary>
        public SecurableOperation ViewSecurableOperation
        {
            get
            {
                return _viewSecurableOperation;
            }
            set
            {
                _viewSecurableOperation = value;
            }
        }

        /// <summary>
        /// Optional. Used to set and get the last used internal filter definition name per user per entity.
        /// One good example is the Case entity, case module can show all cases, user's cases, and user's case types. 
        /// So if user selected one of these types, the next time user goes to this entity, we can show the module search with the same selection
        /// if we set this key.
        /// </summary>
        public string UsersSettingsKey
        {
            get
            {
                return _usersSettingsKey;
            }
            set
            {
                _usersSettingsKey = value;
            }
        }

        /// <summary>
        /// Optional. Tell the preview pane to display the result or not after search
        /// </summary>
        public bool ShowPreviewPaneWhenSearchCompleted
        {
            get
            {
                return _showPreviewPaneWhenSearchCompleted;
            }
            set
            {
                _showPreviewPaneWhenSearchCompleted = value;
            }
        }

        /// <summary>
        /// Set if this entity is the visible part or the container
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
        /// This and the next two dialog options default to false. The default view name below
        /// starts as null.
        /// </summary>
        public bool MultiSelectOnEntitySearchDialog
        {
            get
            {
                return _multiSelectOnEntitySearchDialog;
            }
            set
            {
                _multiSelectOnEntitySearchDialog = value;
            }
        }

        public bool ShowAllResultsOnStartupOnEntitySearchDialog
        {
            get
            {
                return _showAllResultsOnStartupOnEntitySearchDialog;
            }
            set
            {
                _showAllResultsOnStartupOnEntitySearchDialog = value;
            }
        }

        public bool ShowSystemViewDropDownOnEntitySearchDialog
        {
            get
            {
                return _showSystemViewDropDownOnEntitySearchDialog;
            }
            set
            {
                _showSystemViewDropDownOnEntitySearchDialog = value;
            }
        }

        public string DefaultViewNameForSystemViewDropDownOnEntitySearchDialog
        {
            get
            {
                return _defaultViewNameForSystemViewDropDownOnEntitySearchDialog;
            }
            set
            {
                _defaultViewNameForSystemViewDropDownOnEntitySearchDialog = value;
            }
        }

        /// <summary>
        /// An auto-property with no field here, so Clone copies it through the property.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Shallow copy: every field is copied, but reference values are shared with the original.
        /// These include Module, the metadata, both securable operations, ColumnWidths,
        /// HiddenFields and Image. A field added to the class must also be copied here, or clones
        /// will lose it.
        /// </summary>
        public EntitySearchItem Clone()
        {
            EntitySearchItem clonedItem = new EntitySearchItem();

            clonedItem._key = _key;
            // The new item starts with the field initializer values (help id 11, an empty hidden
            // list, two flags true, an empty settings key). Each of these must be overwritten
            // here, or a clone would silently revert to them.
            clonedItem._helpContextId = _helpContextId;
            clonedItem._displayName = _displayName;
            clonedItem._searchCommandName = _searchCommandName;
            clonedItem._createCommandName = _createCommandName;
            clonedItem._editCommandName = _editCommandName;
            clonedItem._dataRowConversionCommandName = _dataRowConversionCommandName;
            clonedItem._showItemPreviewCommandName = _showItemPreviewCommandName;
            clonedItem._module = _module;
            clonedItem._entitySearchMetadata = _entitySearchMetadata;
            clonedItem._gridTableName = _gridTableName;
            clonedItem._metaDataKey = _metaDataKey;
            clonedItem._gridViewKey = _gridViewKey;
            clonedItem._allowPreviewing = _allowPreviewing;
            clonedItem._columnWidths = _columnWidths;
            // Both items now hold the same list, so adding to HiddenFields on the clone also
            // changes the original.
            clonedItem._hiddenFields = _hiddenFields;
            clonedItem._showNewButtonOnEntitySearchDialog = _showNewButtonOnEntitySearchDialog;
            clonedItem._addOnTheFlySecurableOperation = _addOnTheFlySecurableOperation;
            clonedItem._viewSecurableOperation = _viewSecurableOperation;
            clonedItem._usersSettingsKey = _usersSettingsKey;
            clonedItem._showPreviewPaneWhenSearchCompleted = _showPreviewPaneWhenSearchCompleted;
            clonedItem._isVisible = _isVisible;
            clonedItem._multiSelectOnEntitySearchDialog = _multiSelectOnEntitySearchDialog;
            clonedItem._showAllResultsOnStartupOnEntitySearchDialog = _showAllResultsOnStartupOnEntitySearchDialog;
            clonedItem._showSystemViewDropDownOnEntitySearchDialog = _showSystemViewDropDownOnEntitySearchDialog;
            clonedItem._defaultViewNameForSystemViewDropDownOnEntitySearchDialog = _defaultViewNameForSystemViewDropDownOnEntitySearchDialog;
            clonedItem.Image = Image;
            return clonedItem;
        }
    }
}
