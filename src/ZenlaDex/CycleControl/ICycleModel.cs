using ZenlaDex;
using ZenlaDex.Framework;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CycleControl
{
    /// <summary>
    /// The main interface for a service to work with lists of patients and studies.
    /// </summary>
    public interface ICycleModel : IModel
    {
        /// <summary>
        /// Must run before the lists are used; the events below fire only for changes made
        /// afterwards.
        /// </summary>
        void Initialize();

        event CycleModel.SetAsideRestored setAsideRestored;
        event CycleModel.PatientsRemoved patientsRemoved;
        event CycleModel.CurrentPatientChanged currentPatientChanged;
        event SetAsidePatientAdded setAsidePatientAdded;
        event SetAsidePatientRemoved setAsidePatientRemoved;
        event SetAsideAllPatientsRemoved setAsideAllPatientsRemoved;
        event SetAsideUpdateStatus setAsideUpdateStatus;
        event CycleModel.CycleListChanged cycleListChanged;
        event CycleModel.RequestCurrentPatientUpdateHandler RequestCurrentPatientUpdate;

        /// <summary>
        /// Patients currently in the cycle, in the order the reader steps through them.
        /// </summary>
        System.Collections.Generic.List<PatientStudyList> CyclePatients { get; }
        System.Collections.Generic.List<PacsStudy> CycleStudies { get; }
        System.Collections.Generic.List<PatientStudyList> SetAsidePatients { get; }
        /// <summary>
        /// Untyped list of recently used patients, so callers must cast each entry they read.
        /// </summary>
        System.Collections.ArrayList MruPatients { get; }

        bool HasPatients { get; }
        /// <summary>
        /// The patient on display, which may come from either the cycle or the set-aside list.
        /// </summary>
        PatientStudyList CurrentPatient { get; set; }
        /// <summary>
        /// Only the cycle list position is tracked here, separate from the displayed patient.
        /// </summary>
        PatientStudyList CurrentCyclePatient { get; set; }

        void SetPendingSelectedStudy(PacsStudy study, EventContext eventContext);

        void ClearCycleList();
        void ClearSetAsideList();

        /// <summary>
        /// Position of the patient in the set-aside list, kept separate from its cycle index.
        /// </summary>
        int GetSetAsideIndex(PatientStudyList patient);
        int GetCycleIndex(PatientStudyList patient);
        void RebuildCyclePatientList();
        void AddCycleStudies(List<PacsStudy> studies);

        void AddSetAsideStudies(ICollection studies);
        /// <summary>
        /// When resetIsCurrentItemState is left at its default the current-item state of the added
        /// studies is reset.
        /// </summary>
        void AddSetAsideStudies(ICollection studies, AddItemAction addItemAction, bool resetIsCurrentItemState = true);
        /// <summary>
        /// Retrieves the patient indicated by the Patient ID.
        /// </summary>
        /// <param name="patientId">patient ID</param>
        PatientStudyList GetPatient(PatientIdentifier patientId);
        PatientStudyList GetCycledPatient(PatientIdentifier patientId);
        PatientStudyList GetSetAsidePatient(PatientIdentifier patientId);

        /// <summary>
        /// Searches for a patient with the passed Patient-UID in the cycle list and the setaside list
        /// </summary>
        /// <param name="patientId">Patient ID to search for</param>
        /// <returns>true if found, false else</returns>
        bool ContainsPatient(PatientIdentifier patientId);
        /// <summary>
        /// Any of the three attributes can identify the study, so callers pass what they have.
        /// </summary>
        PacsStudy GetStudyByAttributes(string studyUid, PatientIdentifier patientId, string accessionNumber);
       bool UpdateStudy(PacsStudy study);
        bool RemoveItem(PacsStudy item);
        /// <summary>
        /// Unlike RemoveItem, this variant is meant to remove the study even when the normal checks
        /// would keep it.
        /// </summary>
        bool RemoveItemForced(PacsStudy item);

        bool RemoveItems(List<PacsStudy> items);

        /// <summary>
        /// Removes Items from StudyList when all images are deleted and 
        /// thus study has no more images.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="popupBusyEditReport">Popup report if user tries to 
        /// remove a study being edited</param>
        bool RemoveItems(List<PacsStudy> items, bool popupBusyEditReport, bool forceActivate);

        /// <summary>
        /// The event context is passed on with the resulting removal notifications.
        /// </summary>
        bool RemoveItems(List<PacsStudy> items, bool popupBusyEditReport, bool forceActivate,
                         EventContext eventContext);

        /// <summary>
        /// With forceActivate set, another patient may be made active after removal.
        /// </summary>
        bool RemovePatient(PatientIdentifier patientToRemove, bool forceActivate);

        /// <summary>
        /// Find a study within the managed studies.
        /// </summary>
        /// <param name="gsid">The study's reporting identifiers</param>
        /// <returns>Null if not found</returns>
        PacsStudy GetStudy(GlobalStudyId gsid);

        /// <summary>
        /// Closes both the cycle and the set-aside list at once.
        /// </summary>
        void CloseAllLists();
    }
}
