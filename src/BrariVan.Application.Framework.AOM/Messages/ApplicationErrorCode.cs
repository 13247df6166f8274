using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// <c>ErrorCode</c> static class holding the common patterns used when working with AOM.
    /// </summary>
    public sealed class ApplicationErrorCode : ErrorCode
    {
        /// <summary>
        /// Private, so the only codes are the static fields of this class. Messages with {0} are
        /// meant to be raised with one parameter, such as the type name for CouldNotCreateInstance.
        /// </summary>
        private ApplicationErrorCode(string code) : base(code)
        {
        }

        /// <summary>
        /// This occures if you attempt to do a "LoadApplication()" before the application has been setup.
        /// </summary>
        [DefaultErrorMessage("Application not initialized")]
        public static readonly ApplicationErrorCode ApplicationNotInitialized = new ApplicationErrorCode("AOM.001");

        /// <summary>
        /// This occurs when the system cannot create the application instance such as a non-existed Assembly or Type name.
        /// </summary>
        [DefaultErrorMessage("Could not create instance of type: {0}")]
        public static readonly ApplicationErrorCode CouldNotCreateInstance = new ApplicationErrorCode("AOM.002");

        /// <summary>
        /// Errors in the application command 
        /// </summary>
        [DefaultErrorMessage("Error in the application command.")]
        public static readonly ApplicationErrorCode ApplicationCommandError = new ApplicationErrorCode("AOM.003");

        /// <summary>
        /// Error is used when the application license is not valid.
        /// </summary>
        [DefaultErrorMessage("Invalid application license for {0}")]
        public static readonly ApplicationErrorCode InvalidLicense = new ApplicationErrorCode("AOM.004");

        /// <summary>
        /// Error is used when the application is setup without a valid name.
        /// </summary>
        [DefaultErrorMessage("Invalid application name specified. The name is null or empty.")]
        public static readonly ApplicationErrorCode InvalidApplicationName = new ApplicationErrorCode("AOM.005");

        /// <summary>
        /// Error used when a user attempts to execute a commmand on an expired session.
        /// </summary>
        [DefaultErrorMessage("Your BrariVan! session has expired.  Please log on again.")]
        public static readonly ApplicationErrorCode InvalidSession = new ApplicationErrorCode("AOM.006");
    }
}
