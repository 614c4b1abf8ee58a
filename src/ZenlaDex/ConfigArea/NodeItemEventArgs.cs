using System;
using System.ComponentModel;

// log4net
using log4net;

namespace ZenlaDex.ConfigArea
{
	//===========================================================================
	/// <summary>
	/// This is a cancelable event argument that is cancelable in case there is an error
    /// in the 'Validation'...
	/// </summary>
    /// <remarks>
    /// User Modification Record:
    /// ErrorType 'Validation' means the type of operation that canceled the event was a 'Validation' operation.
    /// In such case the only thing that will be executed in the event handler is the output messages. No really zaving or loading
    /// operation will happen. Those operations take place in the calling method, after the event handler processes the output messages
    /// </remarks>
    public class NodeItemEventArgs : CancelEventArgs
    {

        /// <summary>
        /// Enum describing error type ( if any )
        /// </summary>
        public enum EErrorType
        {
            ///
            /// we are cancelling the ItemChanged/VisibilityChanged event due to a Save error
            /// ie. the Validate() method returned false
            /// <summary>
            /// The last node item wasnt saved remove the event handler 
            /// </summary>
            /// <remarks>
            /// <list type="bullet">
            /// <item>Validation error during 'Saving' data.
            /// The 'Validation' method returned false, indicating there are errors on UI</description></item>
            /// </list>
            /// </remarks>
            Save = 0,
            /// <summary>
            /// The node item wasn't loaded, again cancel operation
            /// </summary>
            /// <remarks>
            /// <list type="bullet">
            /// <item>Validation error during 'Loading' data</description></item>
            /// </list>
            /// </remarks>
            Load = 1,
            /// <summary>
            /// Validation error.
            /// User Modification Record:
            /// ErrorType 'Validation' means the type of operation that canceled the event was a 'Validation' operation.
            /// In such case the only thing that will be executed in the event handler is the output messages. No really zaving or loading
            /// operation will happen. Those operations take place in the calling method, after the event handler processes the output messages
            /// </summary>
            /// <remarks>
            /// <list type="bullet">
            /// <item>Validation error</description></item>
            /// </list>
            /// </remarks>
            Validation = 2,
			/// <summary>
			/// Clear for Search
			/// </summary>
			/// <remarks>
			/// <list type="bullet">
			/// <item>Validation error</description></item>
			/// </list>
			/// </remarks>
			Clear		=3,
        }

        private NodeItemArgs nodeItemArgs;
        /// <summary>
        /// Defaults to Save, the zero value, when never set, so a handler cannot tell an unset
        /// error type from a save failure.
        /// </summary>
        private EErrorType errorType;

        //---------------------------------------------------------------
        public NodeItemArgs NodeItem
        {
            get
            {
                return this.nodeItemArgs;
            }
            set
            {
                this.nodeItemArgs = value;
            }
        }

        //---------------------------------------------------------------
        public EErrorType ErrorType
        {
            get
            {
                return this.errorType;
            }
            set
            {
                this.errorType = value;
            }
        }

        /// <summary>
        /// NodeItem stays null with this constructor until the property is assigned.
        /// </summary>
        public NodeItemEventArgs()
        {
        }

        public NodeItemEventArgs(NodeItemArgs nodeItem)
        {
            this.nodeItemArgs = nodeItem;
        }

    }
	//===========================================================================

}
