using System;

namespace ZenlaDex.Data
{
    /// <summary>Provides data for the Saving or Deleting Event</summary>
    public class SavingEventArgs
      :
        EventArgs
    {
        #region instance properties
        /// <summary>Gets the current transaction that is passed to the event</summary>
        public object Transaction { get; set;}
        #endregion
        #region constructors
        /// <param name="transaction">
        /// See <see cref="Transaction"/></param>
        public SavingEventArgs(object transaction)
        {
            // The event starts not cancelled; a handler sets Cancel to stop the save or delete,
            // and the transaction is passed through unchanged, so it may be null.
            Transaction = transaction;
        }
        #endregion 
        #region instance properties
        /// <summary>Gets/sets the flag indicating whether the event is cancelled</summary>
        public bool Cancel { get; set; }
        #endregion
    }
}
