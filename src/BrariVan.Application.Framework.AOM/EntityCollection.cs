/*
 * Maps string keys to application entities. The indexer only forwards to Dictionary, so reading a
 * missing key throws and assigning replaces.
 */
using System.Collections.Generic;


namespace BrariVan.Application.Framework.AOM
{
    public class EntityCollection : Dictionary<string, ApplicationEntity>
    {
        #region Indexor
        public new ApplicationEntity this[string key]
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
