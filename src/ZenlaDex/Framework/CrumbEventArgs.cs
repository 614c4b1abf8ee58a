using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Dynamically passes in an object that will later be fitted
    /// with a specific breadcrumb type
    /// </summary>
    public class CrumbEventArgs : EventArgs
    {
        /// <summary>
        /// The item is held as a plain object with no type check, so handlers must cast it to the
        /// breadcrumb type they expect.
        /// </summary>
        private Object item;

        public CrumbEventArgs(Object item)
        {
            this.item = item;
        }

        public Object Crumb
        {
            get { return item; }
            set { item = value; }
        }
    }
}
