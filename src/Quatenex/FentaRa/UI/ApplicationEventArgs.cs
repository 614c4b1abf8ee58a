using System;

namespace Quatenex.FentaRa.UI
{
    /// <summary>
    /// Summary description for ApplicationEventArgs.
    /// </summary>
    public abstract class ApplicationEventArgs : EventArgs, IApplicationEventArgs
    {
        /// <summary>
        /// Always true here; subclasses override it to restrict an event, which makes
        /// FireApplicationEvent throw.
        /// </summary>
        public virtual bool IsAllowed
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The flag holding the consumed state of the event.
        /// </summary>
        private bool m_IsConsumed;
        /// <summary>
        /// Gets/sets the consumed state of the event (once an event has been sets to "consumed", it cannot be set back).
        /// </summary>
        public bool IsConsumed
        {
            get 
            {
                return m_IsConsumed;
            }
            set 
            { 
                // Once consumed is set to true it stays true, so a later handler cannot undo it
                // and restart bubbling.
                if ( m_IsConsumed == false )
                    m_IsConsumed = value; 
            }
        }

        /// <summary>
        /// Protected constructor
        /// </summary>
        protected ApplicationEventArgs()
        {
        }
    }
}
