using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A collection containing all the CommandObservers of a Form
    /// </summary>
    internal class ICommandObserverCollection : List<ICommandObserver>
    {
        /// <summary>
        /// No arg constructor.
        /// </summary>
        public ICommandObserverCollection() : base()
        {
        }

    }
}
