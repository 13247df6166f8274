/*
 * Maps names to EventHandler delegates. Dispose only clears the map and does not detach the
 * handlers from any event.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class EventHandlerCollection : Dictionary<String, EventHandler>
    {
        #region Constructor
        public EventHandlerCollection()
        {
        }
        #endregion

        #region Methods
        public void Dispose()
        {
            this.Clear();
        }
        #endregion
    }
}
