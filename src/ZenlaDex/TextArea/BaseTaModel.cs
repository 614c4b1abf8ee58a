using System;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Base model for the text area components.
    /// </summary>
    public class BaseTaModel : BaseModel, Quatenex.FentaRa.UI.IModel
    {
        /// <summary>
        /// Raised only after UpdateData is called.  Clients can use Clearing flag in ModelChangedEventArgs 
        /// to determine if data was refreshed with existing data or is being cleared from the control.
        /// </summary>
        public event EventHandler ModelChanged;

        /// <summary>
        /// Fire the ModelChanged event.
        /// </summary>
        /// <param name="clearing">Indicates that new data was retrieved or the control is being cleared.</param>
        protected virtual void OnModelChanged(bool clearing)
        {
            // The null check avoids invoking an event that has no subscribers.
            if (ModelChanged != null)
            {
                ModelChanged(this, new ModelChangedEventArgs(clearing));
            }
        }

        /// <summary>
        /// Provides custom event args for the controls ModelChanged event.
        /// </summary>
        public class ModelChangedEventArgs : EventArgs
        {
            #region Public Members

            /// <summary>
            /// True when the control is being cleared. False when it was refreshed with retrieved
            /// data.
            /// </summary>
            public bool Clearing;

            public ModelChangedEventArgs( bool clearing )
                : base()
            {
                Clearing = clearing;
            }
            #endregion
        }
    }
}
