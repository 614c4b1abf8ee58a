namespace ZenlaDex.Framework
{
    public class CycleListClosedEventArgs : ApplicationEventArgs
    {
        public CycleListClosedEventArgs()
            : base("CycleListClosed")
        {
        }

        /// <summary>
        /// This specifies whether to remove from the list the cases that were reviewed
        /// </summary>
        public bool RemoveStudies { get; set; }

        /// <summary>
        /// This specifies whether to disable the cycling on this list
        /// </summary>
        public bool DisableCycle { get; set; }
    }
}
