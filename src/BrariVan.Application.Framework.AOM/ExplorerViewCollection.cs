/*
 * Maps string keys to explorer views. The indexer forwards to Dictionary, so reading a missing key
 * throws and assigning replaces any existing view.
 */
using System.Collections.Generic;


namespace BrariVan.Application.Framework.AOM
{
    public class ExplorerViewCollection : Dictionary<string, ExplorerView>
    {
        #region Indexor
        public new ExplorerView this[string key]
        {
            get
            {
                return base[key];
            }
            set
            {
                base[key] = value;
            }
        }
        #endregion
    }
}
