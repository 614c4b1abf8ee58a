using System.Collections.Generic;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Studies of linked patients share one int link ID, obtained from GetPatientLinkId.
    /// DetachLinkedPatients returns how many studies it changed, so 0 means none were detached.
    /// GetPatientGroups returns an IEnumerable that may be evaluated lazily; copy it to a list
    /// before counting or walking it twice.
    /// </summary>
    public interface IPatientLinkManager
    {
        /// <summary>
        /// Checks whether a number of studies can be linked together
        /// </summary>
        /// <param name="studies">The studies to check</param>
        /// <returns>True if the studies can be linked together, false when not</returns>
        bool CanStudiesBeLinked(List<PacsStudy> studies);
        
        /// <summary>
        /// Determines whether a set of studies can be detached from each other
        /// </summary>
        /// <param name="studies"></param>
        bool CanStudiesBeDetached(List<PacsStudy> studies);

        /// <summary>
        /// Gets the Link ID that is used for linking/detaching the patient.
        /// </summary>
        /// <param name="patientId"></param>
        int GetPatientLinkId(PatientIdentifier patientId);

        /// <summary>
        /// Gets the patient IDs that are linked to the given patient ID
        /// </summary>
        /// <param name="patientId"></param>
        List<PatientIdentifier> GetLinkedPatientsIds(PatientIdentifier patientId);

        /// <summary>
        /// Checks whether the two patient IDs are linked to each other
        /// </summary>
        /// <param name="leftPatientId"></param>
        /// <param name="rightPatientId"></param>
        bool ArePatientIdsLinked(PatientIdentifier leftPatientId, PatientIdentifier rightPatientId);

        /// <summary>
        /// These events use delegate types nested in PatientLinkManager, so implementers and
        /// subscribers both depend on that class. AddPatientLinks raises this one so the server
        /// side follows a client-side change.
        /// </summary>
        event PatientLinkManager.AddPatientLinksEvent addPatientLinksEvent;
        
        /// <summary>
        /// Raised by RemovePatientLinks, the counterpart of addPatientLinksEvent.
        /// </summary>
        event PatientLinkManager.RemovePatientLinksEvent removePatientLinksEvent;

        void Cleanup();

        /// <summary>
        /// Checks that the patients are no longer linked with any other patient.
        /// Primarily used to check if logging off is effected by existing links.
        /// </summary>
        /// <param name="patientIds"></param>
        bool CanPatientsBeLinked(List<PatientIdentifier> patientIds);

        /// <summary>
        /// Raises the AddPatientLinksEvent, used when removing a study so that the
        /// server side is synchronized with the client
        /// </summary>
        /// <param name="linkId"></param>
        /// <param name="patientIds"></param>
        void AddPatientLinks(int linkId, List<PatientIdentifier> patientIds);

        /// <summary>
        /// Raises the RemovePatientLinksEvent, used when removing a study so that the
        /// server side is synchronized with the client
        /// </summary>
        /// <param name="linkId"></param>
        /// <param name="patientIds"></param>
        void RemovePatientLinks(int linkId, List<PatientIdentifier> patientIds);

        /// <summary>
        /// Used during an upgrade or when reconnecting to the server. Before the links are
        /// synchronized, this event is used to check for duplicate assignment of patient links.
        /// </summary>
        event PatientLinkManager.CanPatientsBeLinkedEvent canPatientsBeLinkedEvent;
        
        /// <summary>
        /// Links the given studies together with the given LinkId
        /// </summary>
        /// <param name="linkId"></param>
        /// <param name="studies"></param>
        void LinkPatients(int linkId, List<PacsStudy> studies);

        /// <summary>
        /// Reset all linked studies to reflect the true patient identifier
        /// Returns number of detached studies.
        /// </summary>
        /// <param name="studies">List of studies</param>
        int DetachLinkedPatients(List<PacsStudy> studies);

        /// <summary>
        /// Used for the Patient Link Finder to get the list of LinkedPatientGroup objects
        /// </summary>
        IEnumerable<LinkedPatientGroup> GetPatientGroups();
    }
}
