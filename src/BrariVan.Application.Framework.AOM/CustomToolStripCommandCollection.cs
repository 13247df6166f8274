/*
 * Keeps custom tool strip commands keyed by CommandName. A lookup by a missing name throws
 * CommandException with CommandNotFound instead of KeyNotFoundException.
 */
using System;
using System.Collections.ObjectModel;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
    public class CustomToolStripCommandCollection : KeyedCollection<string, CustomToolStripCommand>
    {
        #region Constructors
        public CustomToolStripCommandCollection() : base()
        {
        }
        #endregion

        #region KeyedCollection

        /// <summary>
        /// KeyedCollection calls this whenever an item is inserted, so each item's CommandName must
        /// be unique.
        /// </summary>
        protected override string GetKeyForItem(CustomToolStripCommand item)
        {
            return item.CommandName;
        }

        public new CustomToolStripCommand this[string name]
        {
            get
            {
                if(!this.Contains(name))  
                { 
                    throw new CommandException(CommandErrorCode.CommandNotFound, name);
                }
                return base[name];
            }
        }
        #endregion

    }
}
