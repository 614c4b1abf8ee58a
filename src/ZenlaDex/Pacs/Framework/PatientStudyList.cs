#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using log4net;

#endregion

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Data structure to contain a patient and a list of studies.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("PatientStudyList for patient ID : {ThisPatient.PatientId.PatientId}")]
    public class PatientStudyList
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PatientStudyList));

        readonly IPacsStudyCache pacsStudyCache;

        readonly StudyCollection studyList;

        public PatientStudyList() : this(PacsStudyCache.GetInstance())
        {
            
        }

        public PatientStudyList(IPacsStudyCache pacsStudyCache)
        {
            this.pacsStudyCache = pacsStudyCache;

            if (StatWorkflow.EnableStatWorkflow)
            {
                // With the stat workflow on, studies are ordered by priority and then study date;
                // otherwise the default invariant comparer is used.
                studyList = new StudyCollection(StudyPriorityStudyDateComparer.Default);
            }
            else
            {
                studyList = new StudyCollection(System.Collections.Comparer.DefaultInvariant);
            }
        }

        public ZenlaDex.Framework.Patient ThisPatient { get; set; }

        private string currentSnapshot = "";
        public String CurrentSnapshot
        {
            get { return currentSnapshot; }
            // Every assigned snapshot is checked and enriched first, so the getter returns either
            // an empty string or XML that passed these checks.
            set { currentSnapshot = UpdateSnapshot(value); }
        }
        
        private string UpdateSnapshot(string snapshot)
        {
            if (string.IsNullOrEmpty(snapshot))
            {
                return string.Empty;
            }

            try
            {
                var xmlDoc = new XmlDocument();
                // External entities and DTDs are not resolved, so loading a snapshot never reaches
                // outside the given string.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(snapshot);

                // One STUDY node from another cluster discards the whole snapshot, not just that
                // study.
                XmlNodeList studyNodes = xmlDoc.GetElementsByTagName("STUDY");
                //if there are no study nodes, the snapshot is ignored.
                if (studyNodes.Count == 0)
                {
                    log.Debug("UpdateSnapshot: Ignoring the snapshot since it doesn't contain any study: " + snapshot);
                    return string.Empty;
                }

                foreach (XmlNode studyNode in studyNodes)
                {
                    // A missing cluster_id or study_uid attribute makes Attributes[...] null,
                    // which throws NullReferenceException; that is caught below and the snapshot
                    // is discarded.
                    var clusterId = studyNode.Attributes["cluster_id"].Value;

                    //if the snapshot doesn't belong to the current cluster, it will be ignored
                    //note that this also causes ignoring the snapshots without a cluster_id attribute (e.g. for a snapshot from an older version)
                    if (!IsCurrentCluster(clusterId))
                    {
                        log.Debug("UpdateSnapshot: Dismissing the snapshot since it does not belong to the current cluster. Snapshot cluster id: " + clusterId);
                        return string.Empty;
                    }

                    var studyUid = studyNode.Attributes["study_uid"].Value;

                    PacsStudy pacsStudy = null;
                    // An empty study_uid is kept in the snapshot but gets no capability or
                    // signature from the cache.
                    if (!string.IsNullOrEmpty(studyUid))
                    {
                        var globalUid = new GlobalStudyId {StudyUid = studyUid};
                        pacsStudy = pacsStudyCache.GetPacsStudy(globalUid);
                    }

                    //add or update capability/signature attributes based on the info in the cache
                    if (pacsStudy != null)
                    {
                        // Appending an attribute that already has the same name replaces the old
                        // one, so values from the cache overwrite any capability or signature
                        // already in the snapshot.
                        var capability = xmlDoc.CreateAttribute("capability");
                        var signature = xmlDoc.CreateAttribute("signature");
                        capability.Value = pacsStudy.GlobalStudyId.Capability;
                        signature.Value = pacsStudy.GlobalStudyId.Signature;
                        studyNode.Attributes.Append(capability);
                        studyNode.Attributes.Append(signature);
                    }
                }

                return xmlDoc.OuterXml;
            }
            catch (XmlException xmlEx)
            {
                log.Debug("UpdateSnapshot: Ignoring invalid snapshot xml: " + snapshot, xmlEx);
                return string.Empty;
            }
            catch (NullReferenceException nullEx)
            {
                log.Debug("UpdateSnapshot: Ignoring invalid snapshot since it doesn't contain a required attribute: " + snapshot, nullEx);
                return string.Empty;
            }
            catch (Exception ex)
            {
                log.Debug("UpdateSnapshot: Failed to process the snapshot xml. Ignoring: " + snapshot, ex);
                return string.Empty;
            }
        }

        static bool IsCurrentCluster(string clusterId)
        {
            // An empty-string and a null cluster id compare as different here.
            return clusterId == ApplicationConfiguration.Current.SiteInformation.ClusterId;
        }

        /// <summary>
        /// Returns the list of studies
        /// </summary>
        public StudyCollection StudyList { get { return studyList; } }

        /// <summary>
        /// Studies taken out of the list are remembered so their current-item state can still be
        /// checked and reset.
        /// </summary>
        readonly List<PacsStudy> removedStudies = new List<PacsStudy>();

        public void RemoveStudy(PacsStudy study)
        {
            studyList.Remove(study);
            removedStudies.Add(study);
        }

        public void AddStudies(IEnumerable<PacsStudy> additionalStudies)
        {
            foreach (var study in additionalStudies)
            {
                // Re-adding a study that was removed earlier takes it off the removed list, so a
                // study is never on both lists through these methods.
                if (!studyList.Contains(study))
                {
                    studyList.Add(study);
                    removedStudies.Remove(study);
                }
            }
        }


        private List<PacsStudy> visibleStudyList = new List<PacsStudy>();

        public List<PacsStudy> VisibleStudyList
        {
            get { return visibleStudyList; }
            set { visibleStudyList = value; }
        }

        /// <summary>
        /// Indicates whether the list includes any studies that are not considered available in the current application mode
        /// </summary>
        public bool HasUnavailableStudies
        {
            get
            {
                foreach (PacsStudy study in studyList)
                {
                    // If the list is empty, both this property and HasAvailableStudies return
                    // false.
                    if (!study.IsAvailable)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Indicates whether the list includes any studies that are considered available in the current application mode
        /// </summary>
        public bool HasAvailableStudies
        {
            get
            {
                foreach (PacsStudy study in studyList)
                {
                    if (study.IsAvailable)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Indicates, for the patient search datagrid, whether this study list has been focused (even for 1 second), i.e. whether a series of studies has been loaded.
        /// A study that is in the currently-loaded study list, but for which a series load as not been attempted, will have IsPatientViewed=false.
        /// </summary>
        public bool IsPatientViewed { get; set; }

        /// <summary>
        /// Returns true if the list contains the specified PacsStudy object
        /// </summary>
        public bool ContainsStudy(PacsStudy study)
        {
            // Throws NullReferenceException when study is null.
            return ContainsStudy(study.GlobalStudyId);
        }

        /// <summary>
        /// Returns true if the list contains the study which matches the specified GlobalStudyId
        /// </summary>
        public bool ContainsStudy(GlobalStudyId gsid)
        {
            return studyList.Any(item => item.GlobalStudyId.Equals(gsid));
        }

        /// <summary>
        /// Returns the PacsStudy from the list with matching GlobalStudyId or null if no match exists.
        /// </summary>
        public PacsStudy GetStudy(GlobalStudyId gsid)
        {
            if (gsid == null)
            {
                return null;
            }

            foreach (PacsStudy s in studyList)
            {
                if (s.GlobalStudyId.Equals(gsid))
                {
                    // The cached copy is preferred, presumably because it has newer capability
                    // data; the list entry is used when the cache has none.
                    var cachedPacsStudy = pacsStudyCache.GetPacsStudy(gsid);
                    return cachedPacsStudy ?? s;
                }
            }

            return null;
        }

        public bool HasCurrentStudies()
        {
            // A removed study that is still the current item counts, so the patient stays current
            // after its study is removed.
            PacsStudy removedStudy = removedStudies.FirstOrDefault(s => s.IsCurrentItem);
            if (removedStudy != null)
            {
                return true;
            }

            PacsStudy study = studyList.FirstOrDefault(s => s.IsCurrentItem);
            return study != null;
        }

        public void ResetCurrentItemState()
        {
            // Removed studies are included so that none is left marked current.
            foreach (PacsStudy study in StudyList.Concat(removedStudies))
            {
                study.IsCurrentItem = false;
            }
        }
    }
}
