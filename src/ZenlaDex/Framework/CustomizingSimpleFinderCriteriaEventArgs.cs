/*
 * Reports, through a flag fixed at construction, whether configuration of the simple finder
 * criteria is in progress.
 */
namespace ZenlaDex.Framework
{
    public class CustomizingSimpleFinderCriteriaEventArgs : ApplicationEventArgs
    {
        public CustomizingSimpleFinderCriteriaEventArgs(bool configInProgress)
            : base("CustomizingSimpleFinderCriteria")
        {
            InProgress = configInProgress;
        }

        public bool InProgress { get; private set; }
    }
}
