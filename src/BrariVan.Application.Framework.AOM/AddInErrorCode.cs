/*
 * Defines the fixed set of add-in error codes as static instances of a sealed ErrorCode subclass,
 * each pairing an identifier string with a default message template. The explorer's Activate, for
 * example, throws ApplicationErrorException with ExplorerNotInitialized and the module name, which
 * fills the {0} placeholder.
 */
using System.Resources;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
    public sealed class AddInErrorCode : ErrorCode
    {
        /// <summary>
        /// Because the constructor is private, the nine static fields below are the only instances
        /// that can exist, and callers pass these fields around.
        /// </summary>
        private AddInErrorCode(string code) : base(code)
        {
        }

        /// <summary>
        /// Identifiers run from AOM.AddIn.001 to 009 in declaration order. Each template with {0}
        /// expects one formatting argument where the code is thrown, while
        /// UnexpectedErrorSavingForm (005) takes none.
        /// </summary>
        [DefaultErrorMessage("Could not create add-in instance {0}.")]
        public static readonly AddInErrorCode AddInCreationFailed = new AddInErrorCode("AOM.AddIn.001");

        [DefaultErrorMessage("Could not load Add-In: {0}")]
        public static readonly AddInErrorCode AddInLoadError = new AddInErrorCode("AOM.AddIn.002");

        [DefaultErrorMessage("Add-in class not found: {0}")]
        public static readonly AddInErrorCode AddInClassNotFound = new AddInErrorCode("AOM.AddIn.003");

        [DefaultErrorMessage("Method named '{0}' not found in service.")]
        public static readonly AddInErrorCode ServiceMethodNotFound = new AddInErrorCode("AOM.AddIn.004");

        [DefaultErrorMessage("An unexpected problem occured while saving.")]
        public static readonly AddInErrorCode UnexpectedErrorSavingForm = new AddInErrorCode("AOM.AddIn.005");

        [DefaultErrorMessage("Attempt to access uninitialized module: {0}")]
        public static readonly AddInErrorCode ModuleNotInitialized = new AddInErrorCode("AOM.AddIn.006");

        [DefaultErrorMessage("Failed to load modules for add-in: {0}")]
        public static readonly AddInErrorCode ModuleLoadError = new AddInErrorCode("AOM.AddIn.007");

        [DefaultErrorMessage("Failed initialization of modules for add-in: {0}")]
        public static readonly AddInErrorCode ModuleInitializationError = new AddInErrorCode("AOM.AddIn.008");

        [DefaultErrorMessage("Attempt to activate uninitialized explorer for module: {0}")]
        public static readonly AddInErrorCode ExplorerNotInitialized = new AddInErrorCode("AOM.AddIn.009");
    }
}
