/*
 * Wraps an XML snapshot of one patient's studies. The constructor parses the text, GetStudies
 * reads each STUDY element into a GlobalStudyId, and RemoveAllStudiesExcept deletes the STUDY
 * elements whose identifier is not in a given list. All reads and edits go to the single
 * XmlDocument held by the instance, so SnapshotXml returns the text after any removals. Removal
 * needs exactly one PATIENT element, with the STUDY elements as its direct children.
 */
using ZenlaDex.Clinical.Data;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZenlaDex.Framework
{
    public class SnapshotUtility {

        private static readonly ILog log = LogManager.GetLogger(typeof(SnapshotUtility));

        private const string PatientElementName = "PATIENT";
        private const string StudyElementName = "STUDY";
        private const string StudyUIDAttributeName = "study_uid";
        private const string StudyRefAttributeName = "study_ref";
        private const string ClusterIDAttributeName = "cluster_id";
        private const string CapabilityAttributeName = "capability";
        private const string SignatureAttributeName = "signature";

        private readonly XmlDocument snapshot;

        public SnapshotUtility(string snapshotXml) {
            log.Debug("SnapshotUtility(): Snapshot XML: " + snapshotXml);
            snapshot = new XmlDocument();
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities that the
            // text refers to.
            snapshot.XmlResolver = null;
            // Malformed text makes LoadXml throw XmlException out of the constructor.
            snapshot.LoadXml(snapshotXml);
        }

        /// <summary>
        /// Returns true only if at least one STUDY element was removed. With no PATIENT element, or
        /// with more than one, nothing changes and false is returned. Membership uses
        /// List.Contains, so the result depends on how GlobalStudyId defines equality.
        /// </summary>
        public bool RemoveAllStudiesExcept(List<GlobalStudyId> gsids) {
            
            // The joined list of refs is only built when debug logging is on.
            if (log.IsDebugEnabled) {
                String studyRefStr = "";
                foreach (GlobalStudyId gs in gsids) {
                    if (studyRefStr == "") {
                        studyRefStr = gs.StudyRef.ToString();
                    } else {
                        studyRefStr = studyRefStr + ", " + gs.StudyRef.ToString();
                    }
                }

                log.Debug("RemoveAllStudiesExcept(): Starting RemoveAllStudiesExcept. The number of elements in gsids list: " + gsids.Count + ", StudyRef of in gsids list: " + studyRefStr);
            }
            
            bool elementsRemoved = false;
            XmlElement patientElement = GetPatientElement();

            if (patientElement == null) {
                log.Error("RemoveAllStudiesExcept(): Can't remove studies because patient element is null.");
                return false;
            }

            log.Debug("RemoveAllStudiesExcept(): Snapshot element: " + snapshot.InnerText);

            // Searches the whole document, not just the patient element.
            XmlNodeList studyElements = snapshot.GetElementsByTagName(StudyElementName);
            // GetElementsByTagName returns a live list, so matches are collected first and removed
            // after the loop. Removing them inside the loop would change the list being
            // enumerated.
            List<XmlElement> elementsToRemove = new List<XmlElement>();

            foreach (XmlElement studyElement in studyElements) {

                // A STUDY element without a numeric study_ref throws here, before anything has
                // been removed.
                GlobalStudyId gsid = GsidFromStudyElement(studyElement);

                log.Debug("RemoveAllStudiesExcept(): Study from study element: " + gsid.StudyRef);

                if (!gsids.Contains(gsid)) {
                    elementsToRemove.Add(studyElement);
                    elementsRemoved = true;
                    log.Debug("RemoveAllStudiesExcept(): Successfully add study " + gsid.StudyRef + " to elementsToRemove list.");
                }
            }

            foreach (XmlElement elementToRemove in elementsToRemove) {
                log.Debug("RemoveAllStudiesExcept(): Remove study element from patient element. Study element: " + elementToRemove.InnerText);
                // RemoveChild throws ArgumentException if a STUDY element is not a direct child of
                // the patient element. Elements removed earlier in this loop stay removed.
                patientElement.RemoveChild(elementToRemove);
            }

            log.Debug("RemoveAllStudiesExcept(): Finishing RemoveAllStudiesExcept.");

            return elementsRemoved;
        }

        /// <summary>
        /// Returns the STUDY elements in document order, or an empty list when there are none. A
        /// bad study_ref throws.
        /// </summary>
        public List<GlobalStudyId> GetStudies() {
            log.Debug("GetStudies(): Starting GetStudies.");

            List<GlobalStudyId> gsids = new List<GlobalStudyId>();

            XmlNodeList studyNodes = snapshot.GetElementsByTagName(StudyElementName);

            foreach (XmlElement studyElement in studyNodes) {
                log.Debug("GetStudies(): studyElement XML: " + studyElement.InnerText);
                if (studyElement != null) {
                    GlobalStudyId gsid = GsidFromStudyElement(studyElement);
                    gsids.Add(gsid);
                    log.Debug("GetStudies(): Successfully add study " + gsid.StudyRef + " to study list.");
                }
            }

            log.Debug("GetStudies(): Finishing GetStudies.");

            return gsids;
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute. The string fields then
        /// become empty, while a missing or non-numeric study_ref makes Int64.Parse throw
        /// FormatException.
        /// </summary>
        private GlobalStudyId GsidFromStudyElement(XmlElement studyElement) {
            log.Debug("GsidFromStudyElement(): The STUDY XML element in the snapshot: " + studyElement.InnerText);

            GlobalStudyId gsid = new GlobalStudyId {
                StudyRef = Int64.Parse(studyElement.GetAttribute(StudyRefAttributeName)),
                StudyUid = studyElement.GetAttribute(StudyUIDAttributeName),
                ClusterId = studyElement.GetAttribute(ClusterIDAttributeName),
                Capability = studyElement.GetAttribute(CapabilityAttributeName),
                Signature = studyElement.GetAttribute(SignatureAttributeName)
            };

            log.Debug("GsidFromStudyElement(): Successfully create a GSID from the snapshot STUDY XML element. StudyRef: " + gsid.StudyRef 
                + ", StudyUid: " + gsid.StudyUid + ", ClusterId: " + gsid.ClusterId + ", Capability: " + gsid.Capability + ", Signature: " + gsid.Signature);
            return gsid;
        }

        /// <summary>
        /// Exactly one PATIENT element is required. Zero or several give null, which
        /// RemoveAllStudiesExcept treats as failure.
        /// </summary>
        private XmlElement GetPatientElement() {
            XmlNodeList patientNodes = snapshot.GetElementsByTagName(PatientElementName);

            if (patientNodes.Count != 1) {
                log.Error("GetPatientElement():  Can't get the single patient element because the number of patient nodes is not 1. patientNodes.Count: " + patientNodes.Count);
                return null;
            }

            XmlElement patientElement = patientNodes[0] as XmlElement;

            log.Debug("GetPatientElement(): Successfully retrieved patient element: " + patientElement.InnerText);
            
            return patientElement;
        }

        /// <summary>
        /// Serializes the document as it is now, including any removals made so far.
        /// </summary>
        public string SnapshotXml {
            get { return snapshot.OuterXml; }
        }
    }
}
