/*
 * Holds editors already built for one editor type, together with the capacity that
 * PrecreatedEditorsCache uses to decide how many to build.
 */
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class PrecreatedEditorCollection : List<IEditor>
    {
        #region Fields
        /// <summary>
        /// Stays 0 until MaximumSize is set. A collection made with the parameterless constructor
        /// therefore reports IsFull at once, even when empty.
        /// </summary>
        private int _maximumSize = 0;
        #endregion

        #region Properties
        public int MaximumSize
        {
            get
            {
                return _maximumSize;
            }
            set
            {
                // Zero or negative values become 1; for example, a requested size of -3 is stored
                // as 1.
                if (value <= 0)
                {
                    _maximumSize = 1; // At least one...
                }
                else
                {
                    _maximumSize = value;
                }
            }
        }
        #endregion

        #region Constructor
        public bool IsFull()
        {
            // Add does not consult this check, so the list can hold more than MaximumSize editors.
            return (this.Count >= _maximumSize);
        }

        public PrecreatedEditorCollection()
            : base()
        {
        }

        public PrecreatedEditorCollection(int maximumSize)
            : base()
        {
            this.MaximumSize = maximumSize;
        }
        #endregion
    }
}
