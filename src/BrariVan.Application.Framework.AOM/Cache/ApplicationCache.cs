using System;
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Thread safe application cache.
	/// </summary>
	public sealed class ApplicationCache : Dictionary<string, Object>
	{
		#region Public Fields

		/// <summary>
		/// Lock object.
		/// </summary>
		public readonly Object Lock = new Object();

		#endregion

		#region Constructor

		/// <summary>
		/// ApplicationCache object constructor.
		/// </summary>
		public ApplicationCache()
			: base()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Removes the record with the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <returns>true if the record was removed; otherwise, false.</returns>
		public new bool Remove(string key)
		{
			// Only Remove, ContainsKey and the indexer take Lock. Other Dictionary members, and
			// calls made through a Dictionary or IDictionary reference, bypass these hidden
			// members. Callers needing check-then-read must hold Lock themselves.
			lock (Lock)
			{
				return base.Remove(key);
			}
		}

		/// <summary>
		/// Determines whether the ApplicationCache contains the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <returns>true if the ApplicationCache contains the specified key; otherwise, false.</returns>
		public new bool ContainsKey(string key)
		{
			lock (Lock)
			{
				return base.ContainsKey(key);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Cache indexer.
		/// </summary>
		public new Object this[string key]
		{
			get
			{
				lock (Lock)
				{
					// Throws KeyNotFoundException for a missing key, as Dictionary does.
					return base[key];
				}
			}
			set
			{
				lock (Lock)
				{
					// Adds the key or overwrites its value.
					base[key] = value;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Dispose the application cache.
		/// </summary>
		public void Dispose()
		{
			lock (Lock)
			{
				// Only clears entries, so the cache can still be used afterwards.
				Clear();
			}
		}

		#endregion
	}
}
