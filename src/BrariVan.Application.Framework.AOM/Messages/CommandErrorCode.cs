using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Error codes for Command.
    /// </summary>
    public sealed class CommandErrorCode : ErrorCode
    {
        /// <summary>
        /// Private, so these static fields are the only command codes. CommandCollection raises
        /// CommandNotFound with the command name as its single parameter, matching the {0} in that
        /// message.
        /// </summary>
        private CommandErrorCode(string code) : base(code)
        {
        }

        /// <summary>
        /// Command not found. Make sure add-in is loading the command in LoadCommands() method.
        /// </summary>
		[DefaultErrorMessage("Command not found. Make sure add-in is loading the command in LoadCommands() method.  Command name: {0}")]
        public static readonly CommandErrorCode CommandNotFound = new CommandErrorCode("AOM.Command.001");

        /// <summary>
        /// Invalid property value.
        /// </summary>
		[DefaultErrorMessage("Invalid property value.")]
        public static readonly CommandErrorCode InvalidPropertyValue = new CommandErrorCode("AOM.Command.002");

        /// <summary>
        /// Command execution failed.
        /// </summary>
		[DefaultErrorMessage("Command execution failed: {Command name}")]
        public static readonly CommandErrorCode ExecutionFailed = new CommandErrorCode("AOM.Command.003");

        /// <summary>
        /// Could not execute command.
        /// </summary>
		[DefaultErrorMessage("Could not execute command: {0}")]
        public static readonly CommandErrorCode CouldNotExecuteCommand = new CommandErrorCode("AOM.Command.004");

		/// <summary>
		/// Command disabled, can't be executed.
		/// </summary>
		[DefaultErrorMessage("Command not executed because it is disabled.  Command name: {0}")]
		public static readonly CommandErrorCode CommandDisabled = new CommandErrorCode("AOM.Command.005");

        /// <summary>
        /// Command not authorized, cannot be executed.
        /// </summary>
        [DefaultErrorMessage("Command is not authorized.  Command name: {0}")]
        public static readonly CommandErrorCode CommandNotAuthorized = new CommandErrorCode("AOM.Command.006");
    }
}
