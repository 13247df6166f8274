using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection of compound (composite) commands, keyed by the command name.
    /// </summary>
    public class CompoundCommandDictionary : Dictionary<string, ApplicationCommand>
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompoundCommandDictionary()
        {

        }

        #endregion
    }
}
