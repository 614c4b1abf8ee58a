using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
#if OLDER_PATIENT_LINK_MANAGER_INTERFACE // older copy of IPatientLinkManager; IPatientLinkManager.cs (with the events and Cleanup its callers use) is built
    /// <summary>
    /// Contract for grouping patient ids under a positive link id; a patient id belongs to at most
    /// one link at a time.
    /// </summary>
    public interface IPatientLinkManager
    {
        /// <summary>
        /// Adds patients to a selected link
        /// </summary>
        /// <param name="linkId">identifier of the link which we add patients</param>
        /// <param name="patientIds">a list of patientIds that will be added to the link</param>
        void AddPatientLinks(int linkId, List<PatientIdentifier> patientIds);

        /// <summary>
        /// Removes patients from a selected link
        /// </summary>
        /// <param name="linkId">identifier of the link which we remove patients from</param>
        /// <param name="patientIds">a list of patientIds that will be removed from the link</param>
        void RemovePatientLinks(int linkId, List<PatientIdentifier> patientIds);

        /// <summary>
        /// Checks if the Vendor Patient Ids on the list are "compatible", which exclude
        /// non-comparison Vendor Patient Ids, like teaching files for example
        /// </summary>
        /// <param name="patientIds">a list of PatientIdentifiers that will be checked</param>
        /// <returns>true if the patients can be linked, false if one of the Vendor PatientIds is not comparable</returns>
        bool CanPatientsBeLinked(List<PatientIdentifier> patientIds);

        /// <summary>
        /// Gets the patient link id for the selected PatientIdentifier
        /// </summary>
        /// <param name="patientId">the PatientIdentifier to look he patient link id for</param>
        /// <returns>the id of the patient link, 0 if the PatientIdentifier is not linked</returns>
        int GetPatientLinkId(PatientIdentifier patientId);

        /// <summary>Checks, if the studies belonging to the patients
        /// can be linked or not.</summary>
        /// <param name="studies">List of PacsStudies</param>
        /// <returns>Returns true, if the studies can be linked, false otherwise</returns>
        bool CanStudiesBeLinked(List<PacsStudy> studies);

        /// <summary>Checks, if the selected studies can be detached or not.</summary>
        /// <param name="studies">List of PacsStudies</param>
        /// <returns>Returns true, if the studies can be detached, false otherwise</returns>
        bool CanStudiesBeDetached(List<PacsStudy> studies);

        /// <summary>Links the patients of the selected studies with the given id.</summary>
        /// <param name="linkId">Id of the link</param>
        /// <param name="studies">List of PacsStudies</param>
        void LinkPatients(int linkId, List<PacsStudy> studies);

        /// <summary>Detaches the patients of the selected studies.</summary>
        /// <param name="studies">List of PacsStudies</param>
        /// <returns>the link id of the detached patients, 0 if the studies could not be detached</returns>
        int DetachLinkedPatients(List<PacsStudy> studies);

        /// <summary>
        /// Checks, if the given PatientIds are linked or not.
        /// </summary>
        /// <param name="leftPatientId">Left PatientId</param>
        /// <param name="rightPatientId">Right PatientId</param>
        /// <returns>Returns true, if the PatientIds are linked, false otherwise.</returns>
        bool ArePatientIdsLinked(PatientIdentifier leftPatientId, PatientIdentifier rightPatientId);

        /// <summary>
        /// Returns all patient ids that are linked to the selected patient id
        /// </summary>
        /// <param name="patientId">the patient id to get all the linked ids for</param>
        /// <returns>a list of the linked patient ids, empty list if the selected patient id is not linked at all (that includes the selected id too)</returns>
        List<PatientIdentifier> GetLinkedPatientsIds(PatientIdentifier patientId);

        /// <summary>
        /// Returns a  list of patient link groups of the patient ids. 
        /// Every group contains patient links into one of the indexes. 
        /// If a group contains two or more patient ids it means that this patients are linked.
        /// </summary> 
        IEnumerable<LinkedPatientGroup> GetPatientGroups();
    }

#endif

    /// <summary>
    /// Singleton that keeps links in memory only, as a map from patient id to link id; a patient
    /// that is not linked has no entry at all.
    /// </summary>
    public class PatientLinkManager : IPatientLinkManager
    {
        /// <summary>
        /// Returns a  list of patient link groups of the patient ids. 
        /// Every group contains patient links into one of the indexes. 
        /// If a group contains two or more patient ids it means that this patients are linked.
        /// </summary>         
        public IEnumerable<LinkedPatientGroup> GetPatientGroups()
        {
            // Entries are grouped by their link id, so each group holds every patient id that
            // shares one link.
            var groups = patientIdTable.GroupBy(entry => entry.Value);
            // The query is lazy: it runs when the result is enumerated and sees the table as it is
            // at that moment, not when this method was called.
            var patientGroups = from @group in groups
                                select new LinkedPatientGroup(@group.Key.GetHashCode(), 
                                          from e in @group select e.Key);
            return patientGroups;
        }

        public delegate void AddPatientLinksEvent(object sender, int linkId, List<PatientIdentifier> patientIds);
        /// <summary>
        /// Event that gets raised when patients are added to a specific link
        /// </summary>
        public event AddPatientLinksEvent addPatientLinksEvent;

        public delegate void RemovePatientLinksEvent(object sender, int linkId, List<PatientIdentifier> patientIds);
        /// <summary>
        /// Event that gets raised when patients are removed from a specific link
        /// </summary>
        public event RemovePatientLinksEvent removePatientLinksEvent;

        public delegate bool CanPatientsBeLinkedEvent(object sender, List<PatientIdentifier> patientIds);
        /// <summary>
        /// Event that gets raised when we need to verify if patients can belinked
        /// </summary>
        public event CanPatientsBeLinkedEvent canPatientsBeLinkedEvent;

        /// <summary>
        /// Maps each linked patient id to the id of its link
        /// </summary>
        private readonly Dictionary<PatientIdentifier, int> patientIdTable = new Dictionary<PatientIdentifier, int>();

        /// <summary>
        /// Private constructor to avoid external instantiation
        /// </summary>
        private PatientLinkManager()
        { }

        /// <summary>
        /// Static constructor to instantiate the singleton
        /// </summary>
        static PatientLinkManager()
        {
            // Created once by the static constructor; Cleanup resets this instance rather than
            // replacing it.
            Instance = new PatientLinkManager();
        }

        /// <summary>
        /// Singleton instance of PatientLinkManager
        /// </summary>
        public static IPatientLinkManager Instance
        { get; private set; }

        /// <summary>
        /// Its necessary to call this method when the Instance of this object wants to be recreated!
        /// After the cleanup the patient link manager is in the initial state with no patients linked.
        /// (which is important or we can get stale data)
        /// </summary>
        public void Cleanup()
        {
            // Handlers are dropped together with the table so that a recreated owner does not get
            // callbacks into stale subscribers.
            addPatientLinksEvent = null;
            removePatientLinksEvent = null;
            canPatientsBeLinkedEvent = null;

            patientIdTable.Clear();
        }

        /// <summary>
        /// Adds patients to a selected link
        /// </summary>
        /// <param name="linkId">identifier of the link which we add patients</param>
        /// <param name="patientIds">a list of patientIds that will be added to the link</param>
        public void AddPatientLinks(int linkId, List<PatientIdentifier> patientIds)
        {
            // Zero is reserved to mean "not linked" in GetPatientLinkId and DetachLinkedPatients,
            // so only positive ids can be stored.
            if (linkId <= 0)
            {
                throw new ArgumentOutOfRangeException("linkId", linkId, "linkId must be a positive integer");
            }
            if (patientIds == null)
            {
                return;
            }
            // Indexer assignment moves a patient that already sits in another link into this one
            // instead of throwing on a duplicate key.
            foreach (PatientIdentifier id in patientIds)
            {
                patientIdTable[id] = linkId;
            }
            // Subscribers get the full list passed in, including ids that were already in this
            // link.
            if (addPatientLinksEvent != null)
            {
                addPatientLinksEvent(this, linkId, patientIds);
            }
        }

        /// <summary>
        /// Removes patients from a selected link
        /// </summary>
        /// <param name="linkId">identifier of the link which we remove patients from</param>
        /// <param name="patientIds">a list of patientIds that will be removed from the link</param>
        public void RemovePatientLinks(int linkId, List<PatientIdentifier> patientIds)
        {
            if (patientIds == null)
            {
                return;
            }
            List<PatientIdentifier> removedIds = new List<PatientIdentifier>();
            foreach (PatientIdentifier id in patientIds)
            {
                int idlinkId;
                // An id is removed only when it is stored under this exact link id; ids that sit
                // in other links or in none are left alone.
                if (patientIdTable.TryGetValue(id, out idlinkId))
                {
                    if (idlinkId == linkId)
                    {
                        patientIdTable.Remove(id);
                        removedIds.Add(id);
                    }
                }
            }
            // The event carries only the ids that were actually removed and is not raised when
            // nothing changed.
            if (removePatientLinksEvent != null && removedIds.Any())
            {
                removePatientLinksEvent(this, linkId, removedIds);
            }
        }

        /// <summary>
        /// Checks if the Vendor Patient Ids on the list are "compatible", which exclude
        /// non-comparison Vendor Patient Ids, like teaching files for example
        /// </summary>
        /// <param name="patientIds">a list of PatientIdentifiers that will be checked</param>
        /// <returns>true if the patients can be linked, false if one of the Vendor PatientIds is not comparable</returns>
        public bool CanPatientsBeLinked(List<PatientIdentifier> patientIds)
        {
            // With no subscriber, any set of patients counts as linkable.
            bool canBeLinked = true;
            if (canPatientsBeLinkedEvent != null)
            {
                canBeLinked = canPatientsBeLinkedEvent(this, patientIds);
            }
            return canBeLinked;
        }

        /// <summary>
        /// Gets the patient link id for the selected PatientIdentifier
        /// </summary>
        /// <param name="patientId">the PatientIdentifier to look he patient link id for</param>
        /// <returns>the id of the patient link, 0 if the PatientIdentifier is not linked</returns>
        public int GetPatientLinkId(PatientIdentifier patientId)
        {
            int linkId;
            if (patientId != null && patientIdTable.TryGetValue(patientId, out linkId))
            {
                return linkId;
            }

            return 0;
        }

        /// <summary>
        /// Skips null studies and studies without a patient id, and keeps each patient id once,
        /// using PatientIdentifier.Equals.
        /// </summary>
        private List<PatientIdentifier> GetPatientIdsFromStudies(IEnumerable<PacsStudy> studies)
        {
            List<PatientIdentifier> patientIds = new List<PatientIdentifier>();
            foreach (PacsStudy s in studies)
            {
                if (s != null && s.PatientId != null && !patientIds.Contains(s.PatientId))
                {
                    patientIds.Add(s.PatientId);
                }
            }
            return patientIds;
        }

        /// <summary>
        /// Linking needs at least two distinct patients, none of which is already in any link, and
        /// a positive answer from the linkable check.
        /// </summary>
        public bool CanStudiesBeLinked(List<PacsStudy> studies)
        {
            if (studies == null)
            {
                return false;
            }

            // extern teaching files are not allowed to be linked
            foreach (var teachingFileStudy in studies.OfType<TeachingFileStudy>())
            {
                // A single teaching file folder in the selection blocks the whole link.
                if (teachingFileStudy.IsFolder)
                {
                    return false;
                }
            }

            List<PatientIdentifier> patientIds = GetPatientIdsFromStudies(studies);
            if (patientIds.Count < 2)
            {
                return false;
            }
            if (!CanPatientsBeLinked(patientIds))
            {
                return false;
            }
            foreach (PatientIdentifier pid in patientIds)
            {
                if (patientIdTable.ContainsKey(pid))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Detaching needs at least two distinct patients that all sit in the same link as the
        /// first one.
        /// </summary>
        public bool CanStudiesBeDetached(List<PacsStudy> studies)
        {
            if (studies == null)
            {
                return false;
            }

            List<PatientIdentifier> patientIds = GetPatientIdsFromStudies(studies);
            if (patientIds.Count < 2)
            {
                return false;
            }
            if (!CanPatientsBeLinked(patientIds))
            {
                return false;
            }
            int linkId;
            if (!patientIdTable.TryGetValue(patientIds[0], out linkId))
            {
                return false;
            }
            // Counts the selected patients found in the table; a selected patient missing from the
            // table leaves the count short, and the check fails.
            int nrVendorPatientsWithinLinkId = 0;
            foreach (KeyValuePair<PatientIdentifier, int> entry in patientIdTable)
            {
                if (patientIds.Contains(entry.Key))
                {
                    if (entry.Value != linkId)
                    {
                        return false;
                    }
                    nrVendorPatientsWithinLinkId++;
                }
            }
            return (nrVendorPatientsWithinLinkId == patientIds.Count);
        }

        public void LinkPatients(int linkId, List<PacsStudy> studies)
        {
            // An empty selection is ignored before linkId is checked, so a bad id with no studies
            // does not throw.
            if (studies == null || !studies.Any())
            {
                return;
            }
            if (linkId <= 0)
            {
                throw new ArgumentOutOfRangeException("linkId", linkId, "linkId must be a positive integer");
            }
            List<PatientIdentifier> patientIds = GetPatientIdsFromStudies(studies);
            AddPatientLinks(linkId, patientIds);
        }

        /// <summary>
        /// The link is chosen from the first distinct patient id; the other ids are removed only if
        /// they are in that same link.
        /// </summary>
        public int DetachLinkedPatients(List<PacsStudy> studies)
        {
            int linkId = 0;
            if (studies == null || !studies.Any())
            {
                return linkId;
            }

            List<PatientIdentifier> patientIds = GetPatientIdsFromStudies(studies);
            // The list is empty when every study is null or has no patient id, and then nothing
            // is detached.
            if (!patientIds.Any())
            {
                return linkId;
            }
            PatientIdentifier patId = patientIds[0];
            if (patientIdTable.TryGetValue(patId, out linkId))
            {
                RemovePatientLinks(linkId, patientIds);
            }
            return linkId;
        }

        public bool ArePatientIdsLinked(PatientIdentifier leftPatientId, PatientIdentifier rightPatientId)
        {
            if (leftPatientId == null || rightPatientId == null)
            {
                return false;
            }
            // A patient counts as linked to itself even when it is in no link.
            if (leftPatientId.Equals(rightPatientId))
            {
                return true;
            }
            int leftLinkId, rightLinkId;
            if (!patientIdTable.TryGetValue(leftPatientId, out leftLinkId) || !patientIdTable.TryGetValue(rightPatientId, out rightLinkId))
            {
                return false;
            }
            return (leftLinkId == rightLinkId);
        }

        /// <summary>
        /// Returns all patient ids that are linked to the selected patient id
        /// </summary>
        /// <param name="patientId">the patient id to get all the linked ids for</param>
        /// <returns>a list of the linked patient ids, empty list if the selected patient id is not linked at all (that includes the selected id too)</returns>
        public List<PatientIdentifier> GetLinkedPatientsIds(PatientIdentifier patientId)
        {
            int linkId;
            List<PatientIdentifier> linkedPatientIds = new List<PatientIdentifier>();
            if (patientId == null || !patientIdTable.TryGetValue(patientId, out linkId))
            {
                return linkedPatientIds;
            }
            // The result includes the patient id passed in, because it shares its own link id.
            return 
                patientIdTable.Where(entry => entry.Value == linkId).Select(pid => pid.Key).ToList();
        }
    }
}
