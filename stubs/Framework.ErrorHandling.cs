// Stands in for BrariVan.Framework.ErrorHandling: error codes with default messages, the base exception and error reports.
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// Declares the default (English) composite-format message of an <see cref="ErrorCode"/> field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultErrorMessageAttribute : Attribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DefaultErrorMessageAttribute(string message)
        {
            Message = message;
        }

        /// <summary>
        /// The default message.
        /// </summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// Typed error code.
    /// </summary>
    [Serializable]
    public class ErrorCode
    {
        #region Static Codes

        /// <summary>Unknown error.</summary>
        [DefaultErrorMessage("An unknown error occurred.")]
        public static readonly ErrorCode UnknownError = new ErrorCode("ErrorHandling.001");

        /// <summary>A configuration value is missing.</summary>
        [DefaultErrorMessage("No configuration value found: {0}")]
        public static readonly ErrorCode NoConfigurationValue = new ErrorCode("ErrorHandling.002");

        #endregion

        private readonly string _code;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ErrorCode(string code)
        {
            _code = code;
        }

        /// <summary>
        /// The code.
        /// </summary>
        public string Code
        {
            get { return _code; }
        }

        /// <summary>
        /// The [DefaultErrorMessage] of the static field of this code's type that holds it, or null.
        /// </summary>
        public string DefaultMessage
        {
            get
            {
                foreach (FieldInfo field in GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
                {
                    ErrorCode value = field.GetValue(null) as ErrorCode;
                    if (value != null && value._code == _code)
                    {
                        DefaultErrorMessageAttribute attribute = (DefaultErrorMessageAttribute)Attribute.GetCustomAttribute(field, typeof(DefaultErrorMessageAttribute));
                        return attribute == null ? null : attribute.Message;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The default message formatted with the parameters, or null.
        /// </summary>
        public string FormatMessage(object[] parameters)
        {
            return Log.Format(DefaultMessage, parameters);
        }

        /// <summary>
        /// Returns the code.
        /// </summary>
        public override string ToString()
        {
            return _code;
        }
    }

    /// <summary>
    /// Framework base exception carrying an error code and its message parameters.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        #region Private Fields

        private readonly ErrorCode _errorCode;
        private readonly object[] _parameters;

        #endregion

        #region Constructors

        /// <summary>Constructor.</summary>
        public BaseException()
        {
        }

        /// <summary>Constructor.</summary>
        public BaseException(ErrorCode code, params object[] parameters)
            : this((Exception)null, code, parameters)
        {
        }

        /// <summary>Constructor.</summary>
        public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(null, wrappedException)
        {
            _errorCode = code;
            _parameters = parameters;
        }

        /// <summary>Constructor.</summary>
        public BaseException(Exception wrappedException)
            : base(null, wrappedException)
        {
        }

        /// <summary>Serialization constructor.</summary>
        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _errorCode = (ErrorCode)info.GetValue("ErrorCode", typeof(ErrorCode));
            _parameters = (object[])info.GetValue("Parameters", typeof(object[]));
        }

        #endregion

        #region Properties

        /// <summary>The error code, if any.</summary>
        public ErrorCode ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>The message parameters.</summary>
        public object[] Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The code's default message formatted with the parameters, else the wrapped exception's message.
        /// </summary>
        public override string Message
        {
            get
            {
                string message = _errorCode == null ? null : _errorCode.FormatMessage(_parameters);
                if (message == null && InnerException != null)
                {
                    message = InnerException.Message;
                }
                return message ?? base.Message;
            }
        }

        #endregion

        /// <summary>Serializes the code and parameters.</summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", _errorCode);
            info.AddValue("Parameters", _parameters);
        }
    }

    /// <summary>
    /// Error report helpers.
    /// </summary>
    public static class ErrorUtility
    {
        /// <summary>
        /// A multi-line report: the formatted message, then each exception of the inner-exception chain.
        /// </summary>
        public static string GetExceptionReport(Exception exception, string message, params object[] parameters)
        {
            StringBuilder report = new StringBuilder();
            report.AppendLine(Log.Format(message, parameters));

            for (Exception current = exception; current != null; current = current.InnerException)
            {
                report.AppendLine();
                report.AppendLine("Exception: " + current.GetType().FullName);
                BaseException baseException = current as BaseException;
                if (baseException != null && baseException.ErrorCode != null)
                {
                    report.AppendLine("Error code: " + baseException.ErrorCode);
                }
                report.AppendLine("Message: " + current.Message);
                report.AppendLine("Stack trace: " + current.StackTrace);
            }

            return report.ToString();
        }
    }
}
