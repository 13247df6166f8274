using System;
using System.Reflection;
using BrariVan.Core.Security;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// A named application command executed through the <see cref="CommandHandlerAttribute"/> method of its handler owner.
    /// </summary>
    public class ApplicationCommand : ICloneable, IDisposable
    {
        #region Private fields

        private string _name;
        private object _handlerOwner;
        private MethodInfo _handler;
        private bool _enabled = true;
        private bool _visible = true;
        private SecurableOperation _operation;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the command is enabled or disabled.
        /// </summary>
        public event EventHandler<ItemEnableEventArgs> CommandStateChange;

        /// <summary>
        /// Occurs when the command is shown or hidden.
        /// </summary>
        public event EventHandler<ItemVisibilityEventArgs> CommandVisibilityChange;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Command name.</param>
        /// <param name="handlerOwner">Object whose method marked [CommandHandler(name)] handles the command.</param>
        public ApplicationCommand(string name, object handlerOwner)
        {
            _name = name;
            _handlerOwner = handlerOwner;

            foreach (MethodInfo method in handlerOwner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (CommandHandlerAttribute attribute in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                {
                    if (attribute.Name == name)
                    {
                        _handler = method;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Command name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Whether the command is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (CommandStateChange != null)
                    {
                        CommandStateChange(this, new ItemEnableEventArgs(value));
                    }
                }
            }
        }

        /// <summary>
        /// Whether the command is visible.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    if (CommandVisibilityChange != null)
                    {
                        CommandVisibilityChange(this, new ItemVisibilityEventArgs(value));
                    }
                }
            }
        }

        /// <summary>
        /// The securable operation the command's state and execution follow, if any.
        /// </summary>
        public SecurableOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the command state based on the user privileges.
        /// </summary>
        public void ValidateCommandState()
        {
            if (Operation != null)
            {
                Enabled = TDE.Security.IsAuthorizedForExecution(Operation);
            }
        }

        /// <summary>
        /// Executes the command's handler.
        /// </summary>
        /// <param name="sender">The object executing the command.</param>
        public void Execute(object sender)
        {
            if (!Enabled)
            {
                throw new CommandException(CommandErrorCode.CommandDisabled, Name);
            }

            if (Operation != null && !TDE.Security.IsAuthorizedForExecution(Operation))
            {
                throw new CommandException(CommandErrorCode.CommandNotAuthorized, Name);
            }

            try
            {
                _handler.Invoke(_handlerOwner, new object[] { sender, new CommandExecutionEventArgs(Name) });
            }
            catch (Exception exception)
            {
                Exception cause = exception is TargetInvocationException ? exception.InnerException : exception;
                throw new CommandException(cause, CommandErrorCode.CouldNotExecuteCommand, Name);
            }
        }

        /// <summary>
        /// A copy with the same name, handler, operation and state, and no subscribers.
        /// </summary>
        public object Clone()
        {
            ApplicationCommand clone = (ApplicationCommand)MemberwiseClone();
            clone.CommandStateChange = null;
            clone.CommandVisibilityChange = null;
            return clone;
        }

        /// <summary>
        /// Drops the subscribers and the handler.
        /// </summary>
        public void Dispose()
        {
            CommandStateChange = null;
            CommandVisibilityChange = null;
            _handler = null;
            _handlerOwner = null;
        }

        #endregion
    }
}
