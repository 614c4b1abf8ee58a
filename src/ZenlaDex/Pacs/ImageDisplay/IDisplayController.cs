using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;

using ZenlaDex.Clinical.Data;
using System.Drawing;
using ZenlaDex.CycleControl;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Selects whether popups are shown or hidden.
    /// </summary>
    public enum Popups
    {
        Show,
        Hide,

        // Settings of the main controller that no member above means
        All = 2,
        None = 3,
    }

    public interface IDisplayController : IScriptDisplay, IController
    {
        /// <summary>
        /// Write-only switch that turns strict worklist handling on or off.
        /// </summary>
        bool StrictWorklist { set; }
        PatientStudyList CurrentPatient { get; }

        /// <summary>
        /// Mirrors the cycle list held by the cycle model.
        /// </summary>
        List<PatientStudyList> CycledPatientStudyList { get; }
        List<PatientStudyList> SetAsidePatientStudyList { get; }

        /// <summary>
        /// Has no effect when a patient is already active.
        /// </summary>
        void ActivateFirstPatientInCycleListIfNoneActive();
        void ActivateLastPositionIfPriorityBumped();
        /// <summary>
        /// Returns whether the patient was removed; forceActivate lets another patient become
        /// active.
        /// </summary>
        bool RemovePatient(PatientStudyList patientStudyList, bool forceActivate);
        void RemoveItems(List<PacsStudy> items);
        void RemoveItem(PacsStudy item);
        void RemoveItemForced(PacsStudy item);

        /// <summary>
        /// Passes the worklist item's new status on to the dictation tools.
        /// </summary>
        void UpdateDictationToolStatus(IWorkListItem item, ZenlaDex.Clinical.Data.PacsStudyStatus status);

        /// <summary>
        /// Returns whether the studies were added; the priors out list is filled with the prior
        /// studies that were added.
        /// </summary>
        bool AddStudyUidsAndPriorsToDisplayList(ArrayList studyUids, StudyOpenActions openAction, out List<PacsStudy> priors);

        /// <summary>
        /// Works from the study that was just updated.
        /// </summary>
        void DoAutoStudyNavigation(PacsStudy studyUpdated);
        /// <summary>
        /// The context is passed along with the resulting list events.
        /// </summary>
        void AddItems(List<PacsStudy> workList, EventContext context);
    }

    /// <summary>
    ///   Represents a model in the Image Display module.
    /// </summary>
    public interface IDisplayModel : IModel
    {
        event DisplayModel.ModelChangedHandler ModelChanged;

        /// <summary>
        /// Screen numbers used by the properties below are expected to fall within this count.
        /// </summary>
        int NumberOfScreens { get; set; }
        PatientStudyList CurrentPatient { get; set; }
        int ShowImageDisplayOnWhichScreen { get; set; }
        int ShowListOnWhichScreen { get; set; }
        /// <summary>
        /// Marks that a teaching file, not a clinical study, is selected.
        /// </summary>
        bool TeachingFileSelected { get; set; }

        // whether the Searching and Voice Control should sync to the current study or not
        bool SyncVoiceControllerToCurrentStudy{ get;}

        /// <summary>
        ///     Determines through a query to the server whether we have any image studies for the
        ///     selected patient.
        /// </summary>
        /// <returns></returns>
        List<PacsStudy> QueryForStudy(string constraint, StudyOpenActions openAction, bool bEmergency, string sReason);

        /// <summary>
        ///     Determines whether any of the patient's studies are hidden.
        /// </summary>
        /// <param name="constraint"></param>
        bool IsAnyStudyHidden(string constraint);

       Uri WorkListServiceUrl { get; set; }

       GlobalStudyId CurrentReportStudyGsid { get; set; }
       /// <summary>
       /// One entry per screen, indexed by screen number.
       /// </summary>
       PacsStudy[] SelectedStudyOnScreen { get; set; }
       List<PacsStudy> VisibleStudies { get; }

       /// <summary>
       /// Untyped list, so entries must be cast by the reader.
       /// </summary>
       ArrayList StudiesInTalk { get; set; }

       /// <summary>
       /// Returns whether the voice controller took the new study.
       /// </summary>
       bool UpdateVoiceController(PacsStudy study);
    }
}
