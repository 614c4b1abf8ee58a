/*
 * Event named StudyClosed that carries the closed study's reference, fixed at construction.
 */
namespace ZenlaDex.Framework
{
    public class StudyCloseEventArgs : ApplicationEventArgs
    {
        public StudyCloseEventArgs(long studyRef)
            : base("StudyClosed")
        {
            StudyRef = studyRef;
        }

        public long StudyRef { get; private set; }
    }
}
