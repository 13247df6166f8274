using System;
using System.Runtime.Serialization;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Exception thrown by ApplicationCommand when an error occurs.
    /// </summary>
    [Serializable]
    public class CommandException : BaseException
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandException() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
		/// <param name="code">Error code.</param>
		/// <param name="parameters"></param>
		public CommandException(ErrorCode code, params object[] parameters)
			: base(code, parameters)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrappedException">Exception wrapped by this exception.</param>
		/// <param name="code">Error code.</param>
		/// <param name="parameters"></param>
		public CommandException(Exception wrappedException, ErrorCode code, params object[] parameters)
			: base(wrappedException, code, parameters)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrappedException">Exception wrapped by this exception.</param>
		public CommandException(Exception wrappedException)
			: base(wrappedException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">The source of the serialized stream.</param>
        protected CommandException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion
    }
}
