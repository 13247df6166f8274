/*
 * Carries the application item that an event is about, adds a settable IsProgramatic flag, and
 * inherits cancel support from CancelableEventArgs.
 */
using System;

namespace BrariVan.Application.Framework.AOM
{
    public class ItemEventArgs : CancelableEventArgs
    {
        #region Fields

        private ApplicationItem _item;
        private Boolean isProgramatic;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the application element.
        /// </summary>
        public ApplicationItem Item
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Stays false unless set, because the constructor assigns only the item.
        /// </summary>
        public Boolean IsProgramatic
        {
            get { return isProgramatic; }
            set { isProgramatic = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemEventArgs(ApplicationItem item)
        {
            _item = item;
        }
        #endregion
    }
}
