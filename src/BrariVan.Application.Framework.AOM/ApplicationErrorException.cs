/*
 * Defines an application-level exception that carries an ErrorCode with format parameters and can
 * wrap an inner exception. Every constructor passes its arguments straight to the matching
 * BaseException constructor.
 */
using System;
using System.Runtime.Serialization;

using BrariVan.Framework.ErrorHandling;


namespace BrariVan.Application.Framework.AOM
{
    [Serializable]
    public class ApplicationErrorException : BaseException
    {

        #region Constructors
        public ApplicationErrorException()
            : base()
        { }

        public ApplicationErrorException(ErrorCode code, params object[] parameters)
            : base(code, parameters)
        { }

        public ApplicationErrorException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(wrappedException, code, parameters)
        { }

        public ApplicationErrorException(Exception wrappedException)
            : base(wrappedException)
        { }

        /// <summary>
        /// Needed alongside [Serializable] so the runtime can rebuild the exception from
        /// SerializationInfo. Restoring its state is left to BaseException.
        /// </summary>
        protected ApplicationErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
