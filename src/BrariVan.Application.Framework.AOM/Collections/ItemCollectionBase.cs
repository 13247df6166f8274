using System.Collections.ObjectModel;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Defines the <see cref="ItemCollectionBase" /> class.
    /// </summary>
    /// <typeparam name="T">The dervied class that this collection belongs to.</typeparam>
	public class ItemCollectionBase<T> : Collection<T> where T: ApplicationItem
	{
        /// <summary>
        /// Adding or removing items never changes this flag; callers maintain it.
        /// </summary>
        private bool _isDirty = false;
        private object _parent;
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCollectionBase" /> class.
        /// </summary>
        public ItemCollectionBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCollectionBase" /> class.
        /// </summary>
        public ItemCollectionBase(object parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCollectionBase" /> class.
        /// </summary>
        public ItemCollectionBase(object parent, ItemCollectionBase<T> list)
			: base(list)
        {
            // base(list) wraps the given collection rather than copying it, so adds and removes
            // through either one are seen by both.
            Parent = parent;
        }

        /// <summary>
        /// Gets or sets the Owner of the collection.
        /// </summary>
        /// <value>The Owner.</value>
        public object Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="T"/> at the specified index.
        /// </summary>
        protected new T this[int index]
        {
            // Hidden as protected; code outside the class hierarchy reads items through ItemAt or
            // by enumeration.
            get { return (base[index]); }
            set { base[index] = value; }
        }

        /// <summary>
        /// Items at.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The item.</returns>
        internal ApplicationItem ItemAt(int index)
        {
            // Returns the item typed as ApplicationItem for internal callers that do not know T.
            return this[index];
        }

        /// <summary>
        /// Copies the items in this collection to the target.
        /// </summary>
        /// <param name="col">The colletion to copy to.</param>
        /// <param name="index">The index of the item in the collection.</param>
        public virtual void CopyTo(ItemCollectionBase<T> col, int index)
        {
            // Inserts items at consecutive positions from index, shifting existing items right.
            // index must lie between 0 and col.Count, and col must not be this collection, because
            // Insert would change Items while it is being enumerated.
            foreach(T item in base.Items)
                col.Insert(index++, item);
        }

        /// <summary>
        /// Copies the items in this collection to the target.
        /// </summary>
        /// <param name="col">The colletion to copy to.</param>
        public virtual void CopyTo(ItemCollectionBase<T> col)
        {
            CopyTo(col, 0);
        }
	}
}
