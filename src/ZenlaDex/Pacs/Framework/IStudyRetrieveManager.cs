using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// MarkRetrieved ends the retrieving state after both success and timeout, so IsRetrieving
    /// turning false does not show the study arrived. CyclePatientList is write-only; callers keep
    /// their own copy if they need it again.
    /// </summary>
    public interface IStudyRetrieveManager
    {
        /// <summary>
        /// Delegate types are nested in StudyRetrieveManager, so subscribers depend on that
        /// concrete class.
        /// </summary>
        event StudyRetrieveManager.StartRetrieveJobDelegate startingRetrieveJobEvent;
        event StudyRetrieveManager.RetrievingStudies retrievingStudies;
        event StudyRetrieveManager.PreparingStudies preparingStudies;

        bool IsRetrievingStudies {get;}

        /// <summary>
        /// Sets the current cycle list as the PatientStudyList objects
        /// that span the data range expected for the current list.
        /// </summary>
        List<PatientStudyList> CyclePatientList { set; }
        
        void Cleanup();

        /// <summary>
        /// Calls RetrievePatient, which checks autoretrieve rules and retrieves
        /// studies for the given patient object (the studies stored if necessary)
        /// </summary>
        void SetAsidePatient(PatientStudyList patient);

        /// <summary>
        /// Iinterates thru the list and calls setAsidePatient on each item
        /// </summary>
        /// <param name="patientsToRetrieve">Array of PatientStudyList objects</param>
        void SetAsidePatients(IList patientsToRetrieve);

        /// <summary>
        /// Tell Study Retrieve Manager which patient the client is on for look behind/ahead retrieves
        /// </summary>
        /// <param name="patient"></param>
        void SetCurrentPatient(PatientStudyList patient);

        /// <summary>
        /// Check worklist item to see if study preread and then schedule the 
        /// retrieve of the study (if necessary).
        /// </summary>
        /// <param name="study">Is a PacsStudy from the active worklist for the user</param>
        /// <param name="forceRetrieve">Whether or not to force a retrieve over automatically checking rules</param>
        void MakeStudyAvailable(PacsStudy study, bool forceRetrieve);
        

        /// <summary>
        /// Returns true if the study is currently being retrieved
        /// </summary>
        /// <param name="study"></param>
        bool IsRetrieving(PacsStudy study);
        
        
        /// <summary>
        /// Returns true if the study is currently being retrieved via GlobalStudyID
        /// </summary>
        /// <param name="gsid"></param>
        bool IsRetrieving(GlobalStudyId gsid);
        
        /// <summary>
        /// Marks a study as no longer being retrieved. This may be due to a successful
        /// retrieve/archiving or a timeout.
        /// </summary>
        void MarkRetrieved(PacsStudy study);
    }
}
