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

        protected override string GetKeyForItem(CustomToolStripCommand item)
        {
            return item.CommandName;
        }

        public new CustomToolStripCommand this[string name]
        {
            get
            {
                CustomToolStripCommand customCommand;

                if(!this.Contains(name))  
                { 
                    CommandErrorCode errorCode = CommandErrorCode.CommandNotFound;
                    object[] errorParameters = new object[1];
                    errorParameters[0] = name;
                    throw new CommandException(errorCode, errorParameters);
                }
                customCommand = base[name];
                return customCommand;
            }
        }
        #endregion

    }
}
