/*
 * Keeps application modules keyed by name. Adding a module through Add(ApplicationModule) raises
 * ModuleAdded, and a Remove that finds the name raises ModuleRemoved. Modules can also be read by
 * position. Dispose disposes each module and then empties the dictionary.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class ApplicationModuleCollection : Dictionary<string, ApplicationModule>
    {
        #region Events

        public event EventHandler<ModuleEventArgs> ModuleAdded;
        public event EventHandler<ModuleEventArgs> ModuleRemoved;
        #endregion

        #region Constructors
        public ApplicationModuleCollection()
        {
        }
        #endregion

        #region Indexors
        public new ApplicationModule this[string name]
        {
            get  {return base[name];}
            // The setter calls Dictionary.Add. Assigning to a name that already exists therefore
            // throws ArgumentException instead of replacing, and this path never raises
            // ModuleAdded.
            set { Add(name, value); }
        }

        /// <summary>
        /// Walks Keys in enumeration order until it reaches the requested position, so each lookup
        /// is linear. An index out of range, including a negative one, returns null rather than
        /// throwing. Dictionary does not guarantee that enumeration order matches insertion order.
        /// </summary>
        public ApplicationModule this[int index]
        {
            get 
            {
                int currentIndex = 0;
                foreach(string key in this.Keys)
                {
                    if (currentIndex == index) 
                    {
                        return base[key];
                    }
                    ++currentIndex;
                }
                return null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add a module to the collection
        /// </summary>
        /// <param name="module"></param>
        public void Add(ApplicationModule module)
        {
            // A null module is ignored. A duplicate name makes base.Add throw before the event is
            // raised.
            if (module != null)
            {
                base.Add(module.Name, module);

                if (ModuleAdded != null)
                {
                    this.ModuleAdded(this, new ModuleEventArgs(module.Name));
                }
            }
        }

        /// <summary>
        /// Remove a module
        /// </summary>
        /// <param name="moduleName"></param>
        public new bool Remove(string moduleName)
        {
            bool removeResult = base.Remove(moduleName);
            // The event fires only when a matching key was actually removed.
            if (removeResult && ModuleRemoved != null)
            {
                this.ModuleRemoved(this, new ModuleEventArgs(moduleName));
            }
            return removeResult;
        }

        /// <summary>
        /// Clear does not go through Remove, so disposal raises no ModuleRemoved events, and
        /// subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            foreach (ApplicationModule applicationModule in this.Values)
            {
                applicationModule.Dispose();
            }
            this.Clear();
        }
        #endregion
    }
}
