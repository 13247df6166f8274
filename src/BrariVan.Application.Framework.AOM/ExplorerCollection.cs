/*
 * Keeps an ordered list of explorers and raises ExplorerAdded or ExplorerRemoved on Add and
 * Remove. Dispose disposes every explorer, empties the list and drops all event subscribers.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class ExplorerCollection : List<IExplorer>
    {
        #region Events
        public event EventHandler<ExplorerEventArgs> ExplorerAdded;
        public event EventHandler<ExplorerEventArgs> ExplorerRemoved;
        #endregion

        #region Constructor
        public ExplorerCollection()
        {
        }
        #endregion

        #region Methods
        public new void Add(IExplorer explorer)
        {
            base.Add(explorer);
            if (this.ExplorerAdded != null)
            {
                this.ExplorerAdded(this, new ExplorerEventArgs(explorer));
            }
        }

        public new bool Remove(IExplorer explorer)
        {
            // An explorer that is not present returns false without raising ExplorerRemoved.
            if (!this.Contains(explorer))
            {
                return false;
            }
            bool removeResult = base.Remove(explorer);
            if (removeResult && ExplorerRemoved != null)
            {
                this.ExplorerRemoved(this, new ExplorerEventArgs(explorer));
            }
            return removeResult;
        }

        /// <summary>
        /// Clear bypasses Remove, so disposal raises no ExplorerRemoved events before the
        /// subscribers are dropped.
        /// </summary>
        public void Dispose()
        {
            foreach (IExplorer explorer in this)
            {
                explorer.Dispose();
            }
            this.Clear();
            this.ExplorerAdded = null;
            this.ExplorerRemoved = null;
        }
        #endregion
    }
}
