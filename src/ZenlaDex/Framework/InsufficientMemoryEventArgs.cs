namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class used when sending the OnInsufficientMemoryEvent.
    /// </summary>
    public class InsufficientMemoryEventArgs : ApplicationEventArgs
	{
		#region constructor

		/// <summary>
        /// Constructor: builds and inits
		/// </summary>
        public InsufficientMemoryEventArgs() : base( "InsufficientMemory" )
		{
        }
        #endregion
    }
}
