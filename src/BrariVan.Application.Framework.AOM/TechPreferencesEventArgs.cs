using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// TechPreferencesEventArgs
    /// </summary>
    public class TechPreferencesEventArgs : EventArgs
    {

        #region Constructors
        /// <summary>
        /// Constructor for the TechPreferencesEventArgs class
        /// </summary>
        public TechPreferencesEventArgs() : base() { }
        #endregion
    }
}
