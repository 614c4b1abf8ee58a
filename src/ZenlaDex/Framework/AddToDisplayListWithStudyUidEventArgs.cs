/*
 * Carries a study UID, a StudyOpenActions value and a monitor number to handlers of the
 * add-to-display-list event. All three stay writable after construction.
 */
using ZenlaDex.Scripting;

namespace ZenlaDex.Framework
{
    public class AddToDisplayListWithStudyUidEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// Without a monitor argument, Monitor reads -1.
        /// </summary>
        public AddToDisplayListWithStudyUidEventArgs(string studyUid, StudyOpenActions openAction)
            : base("AddToDisplayListWithStudyUidEventArgs")
        {
            StudyUid = studyUid;
            StudyOpenAction = openAction;

            monitor = -1;
        }

        /// <summary>
        /// Stores the given monitor as is. No range check is made, so any int, negatives included,
        /// passes through.
        /// </summary>
        public AddToDisplayListWithStudyUidEventArgs(string studyUid, StudyOpenActions openAction, int monitor)
            : base("AddToDisplayListWithStudyUidEventArgs")
        {
            StudyUid = studyUid;
            StudyOpenAction = openAction;

            this.monitor = monitor;
        }

        public string StudyUid { get; set; }
        public StudyOpenActions StudyOpenAction { get; set; }

        /// <summary>
        /// The field already holds -1 before either constructor body runs.
        /// </summary>
        private int monitor = -1;
        public int Monitor
        {
            get
            {
                return monitor;
            }
            set
            {
                monitor = value;
            }
        }

    }
}
