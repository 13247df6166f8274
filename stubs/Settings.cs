// Stand-in helper (not a product assembly): reads the replacements' settings from the running program's appSettings.
using System;
using System.Configuration;
using System.IO;

namespace BrariVan
{
    /// <summary>
    /// Reads the settings of the replacements in stubs/ from the running program's appSettings.
    /// </summary>
    internal static class Settings
    {
        #region Public Methods

        /// <summary>
        /// Gets a setting, or null when it is not set.
        /// </summary>
        /// <param name="key">Setting key.</param>
        /// <returns>The setting's value or null.</returns>
        public static string Get(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// Gets a required setting.
        /// </summary>
        /// <param name="key">Setting key.</param>
        /// <returns>The setting's value.</returns>
        public static string GetRequired(string key)
        {
            string value = Get(key);
            if (value == null)
            {
                throw new ConfigurationErrorsException(string.Format("The appSettings key '{0}' is not set.", key));
            }
            return value;
        }

        /// <summary>
        /// Gets a required setting naming a path; a relative path is relative to the application's base directory.
        /// </summary>
        /// <param name="key">Setting key.</param>
        /// <returns>The full path.</returns>
        public static string GetPath(string key)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetRequired(key));
        }

        /// <summary>
        /// Gets a required setting naming an existing file.
        /// </summary>
        /// <param name="key">Setting key.</param>
        /// <returns>The full path of the file.</returns>
        public static string GetFile(string key)
        {
            string path = GetPath(key);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(string.Format("The file named by the appSettings key '{0}' does not exist.", key), path);
            }
            return path;
        }

        #endregion
    }
}
