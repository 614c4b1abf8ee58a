using System;

namespace ZenlaDex.StudyComments
{
    /// <summary>
    /// Classifies an event of a controller for auditing: whether raising it reads or writes
    /// audited (patient) data or is unclassified.
    /// </summary>
    [AttributeUsage(AttributeTargets.Event)]
    public class EventClassificationAttribute : Attribute
    {
        public const int UNCLASSIFIED = 0;
        public const int AUDIT_READ = 1;
        public const int AUDIT_WRITE = 2;

        private readonly int classification;

        public EventClassificationAttribute(int classification)
        {
            this.classification = classification;
        }

        public int Classification
        {
            get { return classification; }
        }
    }
}
