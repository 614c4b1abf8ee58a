/*
 * Defines an exception for proxy agent failures, with each constructor passing its arguments
 * unchanged to ApplicationExceptionBase.
 */
using System;
using System.Runtime.Serialization;

using Utilities = ZenlaDex;

namespace ZenlaDex.Pacs.Web.Services.Proxy.Agent
{
    public class ProxyAgentException : ApplicationExceptionBase
    {
        #region Constructors

        public ProxyAgentException()
            : base()
        {
        }

        public ProxyAgentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps a lower-level exception as the inner cause.
        /// </summary>
        public ProxyAgentException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, used when the exception is rebuilt from serialized data.
        /// </summary>
        protected ProxyAgentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
}
