/*
 * Event arguments naming a study by UID plus an int monitor value to show it on. Both are fixed at
 * construction because their setters are private.
 */
namespace ZenlaDex.Framework
{
    public class ActivateStudyInDisplayWithStudyUidEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// Hands the full class name, not a shorter event name, to the base class.
        /// </summary>
        public ActivateStudyInDisplayWithStudyUidEventArgs(string studyUid, int displayStudyInSpecifiedMonitor)
            : base("ActivateStudyInDisplayWithStudyUidEventArgs")
        {
            StudyUid = studyUid;
            DisplayStudyInSpecifiedMonitor = displayStudyInSpecifiedMonitor;
        }

        public string StudyUid
        {
            get;
            private set;
        }

        public int DisplayStudyInSpecifiedMonitor
        {
            get;
            private set;
        }
    }
}
