// Stands in for BrariVan.Utility.Common.Logging: one line per entry through System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace BrariVan.Utility.Common.Logging
{
    /// <summary>
    /// Static logger writing through <see cref="Trace"/>.
    /// </summary>
    public static class Log
    {
        #region Public Methods

        /// <summary>Logs an exception.</summary>
        public static void Error(Exception exception)
        {
            Write("ERROR", exception, null, null);
        }

        /// <summary>Logs an error message.</summary>
        public static void Error(string format, params object[] args)
        {
            Write("ERROR", null, format, args);
        }

        /// <summary>Logs an exception with a message.</summary>
        public static void Error(Exception exception, string format, params object[] args)
        {
            Write("ERROR", exception, format, args);
        }

        /// <summary>Logs a warning.</summary>
        public static void Warn(string format, params object[] args)
        {
            Write("WARN", null, format, args);
        }

        /// <summary>Logs a warning with an exception.</summary>
        public static void Warn(Exception exception, string format, params object[] args)
        {
            Write("WARN", exception, format, args);
        }

        /// <summary>Logs an information message.</summary>
        public static void Info(string format, params object[] args)
        {
            Write("INFO", null, format, args);
        }

        /// <summary>Logs a debug message.</summary>
        public static void Debug(string format, params object[] args)
        {
            Write("DEBUG", null, format, args);
        }

        /// <summary>Logs a message with the elapsed time of a stopwatch.</summary>
        public static void Timing(Stopwatch stopwatch, string format, params object[] args)
        {
            Write("TIMING", null, Format(format, args) + " (" + stopwatch.ElapsedMilliseconds + " ms)", null);
        }

        /// <summary>
        /// Formats only when arguments are given; a bad format string gives the text unformatted.
        /// </summary>
        public static string Format(string format, object[] args)
        {
            if (format == null || args == null || args.Length == 0)
            {
                return format;
            }

            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }

        #endregion

        #region Private Methods

        private static void Write(string level, Exception exception, string format, object[] args)
        {
            string text = Format(format, args);
            if (exception != null)
            {
                text = (text == null ? "" : text + " ") + exception;
            }
            Trace.WriteLine(level + ": " + text);
        }

        #endregion
    }

    /// <summary>
    /// Timing helper that starts when constructed.
    /// </summary>
    public class Stopwatch
    {
        #region Private Fields

        private readonly System.Diagnostics.Stopwatch _watch = System.Diagnostics.Stopwatch.StartNew();

        #endregion

        #region Public Members

        /// <summary>
        /// Elapsed milliseconds.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return _watch.ElapsedMilliseconds; }
        }

        /// <summary>
        /// Stops the watch.
        /// </summary>
        /// <returns>This stopwatch.</returns>
        public Stopwatch Stop()
        {
            _watch.Stop();
            return this;
        }

        #endregion
    }
}
