using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Base ApplicationContext event class
    /// </summary>
    public abstract class ApplicationEventArgs : EventArgs
    {
        private bool isConsumed;
        private string name;

        /// <summary>
        /// Creates the event with the given name
        /// </summary>
        protected ApplicationEventArgs(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns true if this event is applicable for processing, otherwise returns false
        /// </summary>
        public virtual bool IsAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// The name of the application event
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets/Sets whether the event has been consumed or not
        /// </summary>
        public bool IsConsumed
        {
            get { return isConsumed; }
            set
            {
                // Once true, the flag stays true even if false is assigned later.
                if (!isConsumed) isConsumed = value;
            }
        }
    }
}
