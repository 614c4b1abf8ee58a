using ZenlaDex.Framework;
using System.Collections;

namespace ZenlaDex.Scripting
{
    /// <summary>
    /// Activate, remove and add operations each come in study UID, patient ID plus accession,
    /// global patient ID plus accession, and accession-only forms, matching StudyOpenTypes.
    /// </summary>
    public interface IScriptDisplay
    {
        void ClearCycleList(bool verifySaveCycle);

        void ClearCycleList();

        void ClearOpenImages();

        void ClearDisplay();

        void BlankDisplay();

        bool ActivateStudyInDisplayWithStudyUid(string studyUid, int displayStudyInSpecifiedMonitor);

        // we now have the ability to pass an EventContext parameter that allows
        // the Study Open Manager to make an intelligent study open decision. It decides
        // between showing the study in an existing case if we are already in a status
        // that allows this phenomena (reporting/reconstruction)
        bool ActivateStudyInDisplayWithStudyUid(string studyUid, int displayStudyInSpecifiedMonitor, EventContext context);

        bool ActivateStudyInDisplayWithPidAcn(string patientId, string accessionNumber);

        bool ActivateStudyInDisplayWithGlobalPidAcn(string globalPatientId, string accessionNumber);

        bool ActivateStudyInDisplayWithAcn(string accessionNumber);

        bool RemoveStudyFromDisplayWithStudyUid(string studyUid);

        bool RemoveStudyFromDisplayWithPidAcn(string patientId, string accessionNumber);

        bool RemoveStudyFromDisplayWithGlobalPidAcn(string globalPatientId, string accessionNumber);

        bool RemoveStudyFromDisplayWithAcn(string accessionNumber);

        bool AddToDisplayListWithAcn(string accessionNumber, StudyOpenActions openAction);

        bool AddToDisplayListWithStudyUid(string studyUid, StudyOpenActions openAction);

        /// <summary>
        /// studyUids is an untyped ArrayList, so elements are not type-checked; pass strings, as
        /// the single-UID overload takes.
        /// </summary>
        bool AddToDisplayListWithStudyUids(ArrayList studyUids, StudyOpenActions openAction);

        bool AddToDisplayListWithPidAcn(string patientId, string accessionNumber, StudyOpenActions openAction);

        bool AddToDisplayListWithGlobalPidAcn(string gpatientId, string accessionNumber, StudyOpenActions openAction);

        void NavigatePatient(NavigateDirections whichWayToNavigate);
    }
}
