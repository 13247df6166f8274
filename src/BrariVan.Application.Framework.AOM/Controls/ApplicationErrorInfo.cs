using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Describes an application error for the <see cref="ExceptionDialog"/>: summary, error id,
	/// innermost exception message, report and support-site address.
	/// </summary>
	public class ApplicationErrorInfo
	{
		#region Instance Variables

		private readonly BaseException _exception;
		private readonly ErrorCode _errorCode;
		private readonly object[] _parameters;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance from an exception.
		/// </summary>
		/// <param name="exception">The exception.</param>
		public ApplicationErrorInfo(BaseException exception)
			: this(exception, exception.ErrorCode, exception.Parameters)
		{
		}

		/// <summary>
		/// Initializes a new instance from an error code.
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="parameters">Error code parameters for formatting the error message.</param>
		public ApplicationErrorInfo(ErrorCode errorCode, params object[] parameters)
			: this(null, errorCode, parameters)
		{
		}

		/// <summary>
		/// Initializes a new instance from an exception and an error code.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="errorCode">The error code.</param>
		/// <param name="parameters">Error code parameters for formatting the error message.</param>
		public ApplicationErrorInfo(BaseException exception, ErrorCode errorCode, params object[] parameters)
		{
			_exception = exception;
			_errorCode = errorCode;
			_parameters = parameters;
		}

		#endregion

		#region Instance Properties

		/// <summary>
		/// Gets the error id: the error code.
		/// </summary>
		public string ErrorId
		{
			get { return _errorCode != null ? _errorCode.Code : null; }
		}

		/// <summary>
		/// Gets the code's default message formatted with the parameters, else the exception's message.
		/// </summary>
		public string Summary
		{
			get
			{
				string summary = _errorCode != null ? _errorCode.FormatMessage(_parameters) : null;
				return summary ?? (_exception != null ? _exception.Message : null);
			}
		}

		/// <summary>
		/// Gets the message of the innermost exception, else the summary.
		/// </summary>
		public string InnerMostExceptionMessage
		{
			get
			{
				Exception innerMost = _exception;
				while (innerMost != null && innerMost.InnerException != null)
				{
					innerMost = innerMost.InnerException;
				}
				return innerMost != null ? innerMost.Message : Summary;
			}
		}

		/// <summary>
		/// Gets the full error report with the product name and version.
		/// </summary>
		public string Report
		{
			get
			{
				return ErrorUtility.GetExceptionReport(_exception, "Error {0}: {1}", ErrorId, Summary) + Environment.NewLine +
					"Product: " + TDE.ProductName + " " + TDE.ProductVersion;
			}
		}

		/// <summary>
		/// Gets the support site's address.
		/// </summary>
		public string SupportURL
		{
			get { return TDE.ProductDeploymentValues.SupportURL; }
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Builds the URL-encoded query string describing the error.
		/// </summary>
		/// <param name="includeReport">Whether to include the full report.</param>
		public string BuildSupportURLQueryString(bool includeReport)
		{
			string queryString = "errorId=" + Uri.EscapeDataString(ErrorId ?? "") +
				"&summary=" + Uri.EscapeDataString(Summary ?? "") +
				"&product=" + Uri.EscapeDataString(TDE.ProductName) +
				"&version=" + Uri.EscapeDataString(TDE.ProductVersion.ToString());

			if (includeReport)
			{
				queryString += "&report=" + Uri.EscapeDataString(Report);
			}

			return queryString;
		}

		/// <summary>
		/// Builds the support site's address with the short query string.
		/// </summary>
		public string BuildSupportURL()
		{
			return SupportURL + "?" + BuildSupportURLQueryString(false);
		}

		#endregion
	}
}
