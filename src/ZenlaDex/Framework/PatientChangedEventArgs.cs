/*
 * Carries a patient and a study collection to PatientChanged handlers. Both stay writable after
 * construction.
 */
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class PatientChangedEventArgs : ApplicationEventArgs
    {
        public IPatient Patient { get; set; }
        public StudyCollection Studies { get; set; }
        public PatientChangedEventArgs( IPatient patient, StudyCollection studies )
            : base("PatientChanged")
        {
            Patient = patient;
            Studies = studies;
        }
    }
}
