using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Represents event data passed from an asynchronously invoked service op.
    /// </summary>
    public class ServiceAgentEventArgs : System.EventArgs
    {
        #region Public Fields

        /// <summary>
        /// Represents an empty set of event data.
        /// </summary>
        private static readonly ServiceAgentEventArgs empty = new ServiceAgentEventArgs();

        #endregion

        #region Private Fields

        /// <summary>
        /// An encapsulated ServiceAgentException.
        /// </summary>
        private ServiceAgentException serviceAgentException;

        #endregion

        #region Accessors

        /// <summary>
        /// Get or set the service agent exception that was thrown by the service that event data
        /// represents.
        /// </summary>
        public ServiceAgentException Error
        {
            get
            { 
                // Null unless a service agent exception has been set.
                return serviceAgentException;
            }
            set
            {
                serviceAgentException = value;
            }
        } // Error


        /// <summary>
        /// Get an empty ServiceAgentEventArgs object.
        /// </summary>
        public static ServiceAgentEventArgs Empty
        {
            get 
            { 
                // Every caller gets this same shared instance, so setting Error on it changes what
                // all later users of Empty see.
                return empty;
            }
        } // Empty

        #endregion
    }// ServiceAgentEventArgs
}// ZenlaDex.Framework
