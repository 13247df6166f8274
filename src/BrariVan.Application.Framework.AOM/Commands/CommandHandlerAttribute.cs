using System;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Custom attribute used to identity methods that handle commands.
    /// </summary>
    /// <example>
    /// <code>
    /// [CommandHandler("SampleCommand")]
    /// public void OnSampleCommand(object sender, CommandExecutionEventArgs e)
    /// {
    ///     // Action
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : Attribute
    {
        #region Private fields
        /// <summary>
        /// AllowMultiple lets one method or class carry several of these attributes, one per
        /// command name it handles.
        /// </summary>
        private string _name;
        /// <summary>
        /// Empty rather than null when the single-argument constructor is used.
        /// </summary>
        private string _contextDescription = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Command name.</param>
        public CommandHandlerAttribute(string name)
        {
            // The name is not checked and is used as given.
            _name = name;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Command name.</param>
        /// <param name="description">Description of what this command does.</param>
        public CommandHandlerAttribute(string name, string description)
        {
            _name = name;
            _contextDescription = description;
        }

        #endregion

        #region Properties       

        /// <summary>
        /// Command name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Description of what this command does.
        /// </summary>
        public string ContextDescription
        {
            get { return _contextDescription; }
            set { _contextDescription = value; }
        }

        #endregion
    }
}
