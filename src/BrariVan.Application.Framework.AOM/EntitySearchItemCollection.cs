using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrariVan.Application.Framework.AOM
{
    public class EntitySearchItemCollection : KeyedCollection<string, EntitySearchItem> 
    {
        #region Constructors
        public EntitySearchItemCollection()
            : base()
        {

        }
        #endregion

        #region KeyedCollection implementation

        /// <summary>
        /// Key comes from the item's Key property.
        /// </summary>
        protected override string GetKeyForItem(EntitySearchItem item)
        {
            return item.Key;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieve an <see cref="EntitySearchItem"/> by its <see cref="EntitySearchItem.DisplayName"/>
        /// </summary>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public EntitySearchItem GetSearchItemByDisplayName(string displayName)
        {
            // Linear scan with ordinal string equality; returns the first match, or null when none
            // matches.
            foreach (EntitySearchItem searchItem in this.Items)
            {
                if (searchItem.DisplayName == displayName)
                {
                    return searchItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a <see cref="EntitySearchItem"/> to the collection.
        /// </summary>
        /// <param name="item"></param>
        public new void Add(EntitySearchItem item)
        {
            // Adding replaces any item with the same key. The new item goes to the end, not to the
            // replaced item's position.
            string key = this.GetKeyForItem(item);

            // Delete existing item by key
            if (this.Contains(key))
            {
                this.Remove(key);
            }
            // Add the item
            base.Add(item);
        }

        #endregion
    }
}
