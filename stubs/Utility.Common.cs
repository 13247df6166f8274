// Stands in for BrariVan.Utility.Common (value checks, system helpers, IEditableObject support).
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Threading;

namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Null/empty checks and argument guards.
    /// </summary>
    public static class ValueUtility
    {
        #region Public Methods

        /// <summary>
        /// Whether the string is null or empty.
        /// </summary>
        public static bool IsEmptyOrNullString(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Whether the string is neither null nor empty.
        /// </summary>
        public static bool IsNotEmptyOrNullString(string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Null-safe equality.
        /// </summary>
        public static bool AreValuesEqual(object first, object second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when the value is null.
        /// </summary>
        public static void AssertNotNullObject(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Throws <see cref="ArgumentException"/> naming the argument when the value is null or empty.
        /// </summary>
        public static void AssertNotEmptyOrNullString(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(string.Format("The argument '{0}' must not be null or empty.", name), name);
            }
        }

        #endregion
    }

    /// <summary>
    /// System helpers.
    /// </summary>
    public static class SystemUtility
    {
        #region Public Methods

        /// <summary>
        /// Gets this machine's host name.
        /// </summary>
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Suspends the current thread.
        /// </summary>
        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        #endregion
    }

    /// <summary>
    /// IEditableObject support: snapshots a target's instance fields and restores them.
    /// </summary>
    public class EditableObjectHelper
    {
        #region Private Fields

        private readonly object _target;
        private Dictionary<FieldInfo, object> _snapshot;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="target">The edited object.</param>
        public EditableObjectHelper(object target)
        {
            _target = target;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Snapshots the target's instance fields, except its event subscribers (fields of delegate type).
        /// </summary>
        public void BeginEdit()
        {
            _snapshot = new Dictionary<FieldInfo, object>();
            for (Type type = _target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        _snapshot[field] = field.GetValue(_target);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the snapshot.
        /// </summary>
        public void EndEdit()
        {
            _snapshot = null;
        }

        /// <summary>
        /// Restores the snapshot, if any.
        /// </summary>
        public void CancelEdit()
        {
            if (_snapshot == null)
            {
                return;
            }

            foreach (KeyValuePair<FieldInfo, object> entry in _snapshot)
            {
                entry.Key.SetValue(_target, entry.Value);
            }
            _snapshot = null;
        }

        #endregion
    }
}
