using System;
using System.Collections.Generic;
using System.Collections;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// This class orchestrates adding and removing teaching
    /// files to and from the display system. 
    /// Teaching files are worklist item pacs studies
    /// but are specially flagged to indicate user's intention to display them
    /// as teaching files and are not related to the current patient.
    /// When Teaching files are added to the display items, this class tries to 
    /// link them to the current patient so that he displays are related (e.g. synchronise
    /// number of images on the same grid type). When the teaching files are removed from the 
    /// displays, we unlink them from the patient.
    /// </summary>
    public class TeachingFileHandler :  IHandle<WorklistPatientRemovedEvent>,
                                        IHandle<WorklistStudyRemovedEvent>,
                                        IHandle<WorklistClearedEvent>
    {
        #region Private members

        private static readonly ILog log = LogManager.GetLogger(typeof(TeachingFileHandler));

        /// <summary>
        /// Class to keep data needed to remove links from patients.
        /// </summary>
        private class LinkInfo 
        {
            public LinkInfo(PatientIdentifier openPatientID, List<PatientIdentifier> teachingFilePatientIDs)
            {
                OpenPatientID = openPatientID;
                TeachingFilePatientIDs = teachingFilePatientIDs;
            }

            public PatientIdentifier OpenPatientID { get; private set; }
            public List<PatientIdentifier> TeachingFilePatientIDs { get; private set; }
        }

        /// <summary>
        /// This is the display controller that will actually control the addition an removal
        /// of TeachingFiles to and and from the display.
        /// </summary>
        private readonly IDisplayController displayController;

        /// <summary>
        /// The event aggregator will give us callbacks when worklist items are removed from the
        /// worklist. Then we can unlink tht removed teaching files.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Maps a link id to the open patient and the teaching-file patients joined under that id.
        /// </summary>
        private readonly Dictionary<int, LinkInfo> linkInfoTable = new Dictionary<int, LinkInfo>();
        /// <summary>
        /// Reverse index from a teaching-file patient to its link id. A patient found here counts
        /// as already linked.
        /// </summary>
        private readonly Dictionary<PatientIdentifier, int> patientIDTable = new Dictionary<PatientIdentifier, int>();
        /// <summary>
        /// Static, so link ids stay unique across all handler instances. The first id issued is
        /// 100.
        /// </summary>
        private static int sNextPatientLinkID = 100;
        #endregion

        #region Public properties
        
        /// <summary>
        /// Getter for a unique patient link id
        /// </summary>
        public static int NextPatientLinkID 
        { 
            get
            {
                // Post-increment returns the current value, then advances it. Every read uses up
                // an id. The counter is not synchronised.
                return sNextPatientLinkID++;
            }
        }
        #endregion


        /// <summary>
        /// Create a new instance of this class and associate it with the given display controller.
        /// </summary>
        /// <param name="controller">the display controller being controlled by this instance</param>
        /// <param name="aggregator">The event aggregator which wilr trigger worklst studies removed events</param>
        public TeachingFileHandler(IDisplayController controller, IEventAggregator aggregator)
        {
            if(controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            if(aggregator == null)
            {
                throw new ArgumentNullException("aggregator");
            }

            this.displayController = controller;
            this.eventAggregator = aggregator;
            // Subscribes in the constructor; ShutDown must be called, or the aggregator keeps
            // delivering events to this instance.
            aggregator.Subscribe(this);
        }

        /// <summary>
        /// Shut down this handler so that we do not get any more events about worklist modifications.
        /// </summary>
        public void ShutDown()
        {
            if (eventAggregator != null)
            {
                eventAggregator.Unsubscribe(this);
            }
        }


        /// <summary>
        /// Add the given teaching files to the current patient in the display.
        /// Before adding, we link the teaching files in the list to the current patient.
        /// </summary>
        /// <param name="teachingFileItems">a list of PacsStudies tagged with WorkflowSource = DisplayTeachingFile</param>
        public void AddTeachingFileItemsToCurrentPatient(List<PacsStudy> teachingFileItems)
        {
            if (teachingFileItems == null)
            {
                log.Error("AddTeachingFileItemsToCurrentPatient: Teaching file list is null.");
                return;
            }

            PatientStudyList currentPatient = displayController.CurrentPatient;
            if (currentPatient == null)
            {
                log.Debug("AddTeachingFileItemsToCurrentPatient: No current patient in the image area. " +
                            "Unable to add teaching files");
                return;
            }

            if (currentPatient.ThisPatient == null)
            {
                log.Debug("AddTeachingFileItemsToCurrentPatient: Current patient ThisPatient value is null. " +
                            "Unable to add teaching file items to current patient.");
                return;
            }

            List<PatientIdentifier> teachingFilePatientIDs = new List<PatientIdentifier>();
            IPatientLinkManager linkManager = PatientLinkManager.Instance;

            // We will set the study flags so that they are considered TeachingFile worklist items.
            // Then we will take list of patient ids so that we can link them to the current patient.
            foreach (PacsStudy item in teachingFileItems)
            {
                PatientIdentifier tfPI = item.PatientId;
                if (tfPI != null)
                {
                    // Patients already linked are skipped to avoid a second link, but their
                    // studies are still flagged and displayed.
                    if (!patientIDTable.ContainsKey( tfPI) && !teachingFilePatientIDs.Contains(tfPI))
                    {
                        teachingFilePatientIDs.Add(item.PatientId);
                    }
                    item.WorkflowSource = WorkflowSources.DisplayTeachingFile;
                }
            }

            if (teachingFilePatientIDs.Count > 0 && linkManager.CanPatientsBeLinked(teachingFilePatientIDs))
            {
                PatientIdentifier currentPatientID = currentPatient.ThisPatient.PatientId;

                int linkID = linkManager.GetPatientLinkId(currentPatientID);
                // Reuses the open patient's existing link id so that all teaching files for the
                // patient share one group.
                if (linkID <= 0) // not linked.. create a new link id
                {
                    linkID = TeachingFileHandler.NextPatientLinkID;
                }

                // Use the patient link id for the current patient and all teaching file patient ids.
                foreach (PatientIdentifier tfPatientID in teachingFilePatientIDs)
                {
                    patientIDTable[tfPatientID] = linkID;
                }


                LinkInfo linkInfo;
                // The new LinkInfo keeps a reference to teachingFilePatientIDs. The open patient's
                // id is added to that list later, so it ends up stored as a teaching-file id.
                if (!linkInfoTable.TryGetValue(linkID, out linkInfo))
                {
                    linkInfo = new LinkInfo(currentPatientID, teachingFilePatientIDs);
                }
                else // add these teaching files to the list of linked ids.
                {
                    foreach (PatientIdentifier tfPatientID in teachingFilePatientIDs)
                    {
                        if (!linkInfo.TeachingFilePatientIDs.Contains(tfPatientID))
                        {
                            linkInfo.TeachingFilePatientIDs.Add(tfPatientID);
                        }
                    }
                }
                // save the link info away so we can remove id later.
                linkInfoTable[linkID] = linkInfo;

                // ad the current patient into the info as well as the set of link ids for linkManager to handle.
                teachingFilePatientIDs.Add(currentPatientID);

                //
                // We have a new link! now you can find out whether two patients are linked or not
                linkManager.AddPatientLinks(linkID, teachingFilePatientIDs);
            }
            else
            {
                log.Debug("AddTeachingFileItemsToCurrentPatient: " +
                            "Unable to link teaching files to the current patient. Showing separately");
            }

            // Add the teaching files to the display.
            displayController.AddItems(teachingFileItems, new ShowTeachingFileStudyInViewContextClass(this));
        }

        /// <summary>
        /// Remove the given teaching file items from the display
        /// </summary>
        /// <param name="teachingFileItems">The list of teaching files that need to be removed from the display.</param>
        public void RemoveTeachingFileItems(List<PacsStudy> teachingFileItems)
        {
            if (teachingFileItems == null)
            {
                log.Error("AddTeachingFileItemsToCurrentPatient: Teaching file list is null.");
                return;
            }

            displayController.RemoveItems(teachingFileItems);

        }

        /// <summary>
        /// Look for teaching files linked to the given open patient and remove links
        /// from the patient. We need to do three things 1) remove patient links from the linkManager,
        /// 2) remove patient ids from our patient id table and 3) remove the patient link info entries.
        /// </summary>
        /// <param name="patientID">the open pati</param>
        private void RemoveLinksToPatient (PatientIdentifier patientID)
        {
            // An id found in the teaching-file table is a teaching file, not an open patient, so
            // no links are removed for it.
            if (patientIDTable.ContainsKey(patientID))
            { 
                log.DebugFormat("{0}Unable to remove links to given patient ID {1} - it is a teaching file",
                                "RemoveLinksToPatient: ", patientID);
                return;
            }


            IPatientLinkManager linkManager = PatientLinkManager.Instance;
            // Link ids are gathered first because removing dictionary entries while enumerating
            // them would throw.
            ArrayList linkIDsRemoved = new ArrayList();
            foreach ( KeyValuePair<int,LinkInfo> kvp  in linkInfoTable)
            {
                int linkID = kvp.Key;
                LinkInfo linkInfo = kvp.Value;
                if (patientID.Equals(linkInfo.OpenPatientID))
                {
                    // Remove the patient links 
                    linkManager.RemovePatientLinks(linkID, linkInfo.TeachingFilePatientIDs);

                    // Remove the patient id entries 
                    foreach (PatientIdentifier tfPatientID in linkInfo.TeachingFilePatientIDs)
                    {
                        patientIDTable.Remove(tfPatientID);
                    }

                    // save link info so we can remove entry later.
                    linkIDsRemoved.Add(linkID);
                }
            }

            // remove linkinfo entries
            foreach (int linkID in linkIDsRemoved)
            {
                linkInfoTable.Remove(linkID);
            }
        }
        
        /// <summary>
        /// Remove any links associated with the given teaching file patient id. We need to do three things 1) remove patient links
        /// from the linkmanger, which holds list of linked patient ids.  2) Remove entry from patient id table. 3) Remove link info
        /// for the teaching file patient id.
        /// </summary>
        /// <param name="teachingFilePatientID"></param>
        private void RemoveLinkedItem(PatientIdentifier teachingFilePatientID)
        {
            int link;
            if (!patientIDTable.TryGetValue(teachingFilePatientID, out link))
            {
                log.DebugFormat("{0}Given teaching file patient id {1} is not a linked teaching file.  Unable to remove",
                                "RemoveLinkedItem: ", teachingFilePatientID);
                return;
            }

            // Remove the teachingFilePatientID from the patient id table.
            patientIDTable.Remove(teachingFilePatientID);

            // Remove teachingFilePatientID from the linksreleated to the open patient id
            IPatientLinkManager linkManager = PatientLinkManager.Instance;
            List<PatientIdentifier> idsToRemove = new List<PatientIdentifier>();

            // Remove link info for the teaching file patient id to do 3)
            LinkInfo linkInfo = linkInfoTable[link];
            linkInfo.TeachingFilePatientIDs.Remove(teachingFilePatientID);
            idsToRemove.Add(teachingFilePatientID);

            // A count of 1 or less means only the open patient's id remains, since it was stored
            // in the same list. That entry is removed too and the link is dropped.
            if (linkInfo.TeachingFilePatientIDs.Count <= 1)
            {
                // removing the last teaching file. Have to remove the open patient linked id and this teaching file id.
                idsToRemove.AddRange(linkInfo.TeachingFilePatientIDs);
                linkInfoTable.Remove(link);
            }

            // For example, with the list [tfA, tfB, open], removing tfA leaves [tfB, open] and
            // only tfA is unlinked. Removing tfB next leaves [open], and then both tfB and open
            // are unlinked.
            linkManager.RemovePatientLinks(link, idsToRemove);
        }

        /// <summary>
        /// Removes all the patient links - in preparation for clearing the worklist.
        /// </summary>
        private void RemoveAllPatientLinks()
        {
            IPatientLinkManager linkManager = PatientLinkManager.Instance;
            foreach (KeyValuePair<int, LinkInfo> kvp in linkInfoTable)
            {
                int linkID = kvp.Key;
                LinkInfo linkInfo = kvp.Value;
                // The stored lists include the open patient id, so the open patient is unlinked as
                // well.
                linkManager.RemovePatientLinks(linkID, linkInfo.TeachingFilePatientIDs);
            }

            // Cleared only after the loop finishes, because a dictionary cannot change while it is
            // being enumerated.
            linkInfoTable.Clear();
            patientIDTable.Clear();
        }

        #region IHandle Implementation (for worklist events)

        /// <summary>
        /// Handle the worklist patient removed event.
        /// </summary>
        /// <param name="arg">the argument bundle containing the newly removed patient studies.</param>
        public void HandleEvent(WorklistPatientRemovedEvent arg)
        {
            PatientStudyList patStudies = arg.Patient;
            if (null != patStudies && null != patStudies.ThisPatient)
            {
                // Fires for any removed patient; patients that never opened teaching files match
                // no LinkInfo, so nothing happens.
                RemoveLinksToPatient(patStudies.ThisPatient.PatientId);
            }
        }

        /// <summary>
        /// Handle the worklist study removed event.
        /// </summary>
        /// <param name="arg">the argument bundle containing the newly removed worklist items.</param>
        public void HandleEvent(WorklistStudyRemovedEvent arg)
        {
            PacsStudy removedStudy = arg.Study;
            if (removedStudy != null && removedStudy.PatientId != null)
            {
                // Only the study's patient id is passed on. Removing one study unlinks that whole
                // teaching-file patient even if other studies remain.
                RemoveLinkedItem(removedStudy.PatientId);
            }
        }

        /// <summary>
        /// Handle request to clear the worklist.
        /// </summary>
        /// <param name="arg">the argument bundle that does nothing</param>
        public void HandleEvent(WorklistClearedEvent arg)
        {
            RemoveAllPatientLinks();
        }
        #endregion

    }
}
