using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// One saved image layout: its name, creator, layout XML and the studies read from that XML,
    /// ordered by Index and then by name within one study.
    /// </summary>
    public class SnapshotInfo : IComparable
    {
        /// <summary>
        /// Logger for this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SnapshotInfo));

        public const int COMMENT_MAX_LENGTH = 1024;
        /// <summary>
        /// Longer names and creators are cut to these lengths by their setters.
        /// </summary>
        public const int NAME_MAX_LENGTH = 64;
        private const int CREATOR_MAX_LENGTH = 64;
        /// <summary>
        /// -1 marks a ref or an index that has not been set.
        /// </summary>
        private const int INVALIDINDEX = -1;

        //name of the snapshot
        private string name = "";

        //who created this snapshot; this will probably be a user name
        private string creator = "";

        // XML that represents the images and serieses in a hanging protocol
        private string xml = "";

        //the studies that are in this snapshot and their order
        private PacsStudy[] studies = new PacsStudy[0];

        /// <summary>
        /// Looked up from studies by studyRef when first read, then cached.
        /// </summary>
        private PacsStudy mainStudy;

        // the database StudySnapshot.study_snapshot_ref 
        // for *this* snapshot.
        private long studySnapshotRef = SnapshotInfo.INVALIDINDEX;  

        private long studyRef = SnapshotInfo.INVALIDINDEX;

        //To keep the sort order
        private int index = SnapshotInfo.INVALIDINDEX;

        // the database StudySnapshot comments.
        private string comments;

        public SnapshotInfo(string snapshotName, string creatorName, string snapshotXML)
        {
            // The refs and the index start unset; the list or the caller assigns them later.
            studySnapshotRef = SnapshotInfo.INVALIDINDEX;
            studyRef = SnapshotInfo.INVALIDINDEX;
            index = SnapshotInfo.INVALIDINDEX; //-1 means invalid value
            comments = "";
            
            // The Name and Creator setters read Length, so null for either throws.
            this.Name = snapshotName;
            this.Creator = creatorName;
            this.XMLSnapshot = snapshotXML;
            // The object is still built when parsing fails; Valid is then false and Studies stays
            // empty.
            Valid=InitializeFromXML(snapshotXML);

        }

        /// <summary>
        /// Initializes the snapshot from XML.
        /// </summary>
        /// <param name="snapshotXML">The snapshot XML.</param>
        /// <returns>
        /// returns True if the snapshot was parsed; false otherwise.
        /// </returns>
        private bool InitializeFromXML(string snapshotXML)
        {
            if (String.IsNullOrEmpty(snapshotXML))
            {
                log.Error("InitializeFromXML(): Invalid snapshot XML!");
                return false;
            }
            log.Debug("InitializeFromXML(): Snapshot XML to be parsed: " + snapshotXML);

            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(snapshotXML);
            }
            catch (Exception ex)
            {
                log.Error("InitializeFromXML():  Unable to parse snapshot. Snapshot XML: " + snapshotXML, ex);
                return false;
            }

            XmlNodeList patients = document.GetElementsByTagName("PATIENT");
            
            // Exactly one PATIENT element is required; none, or more than one, rejects the XML.
            if (patients.Count == 1)
            {
                XmlElement patient = patients[0] as XmlElement;

                if (patient.Attributes["patient_id"] != null)
                {
                    if (this.PatientID != null)
                    { 
                        this.PatientID.PatientId = patient.Attributes["patient_id"].Value;
                    }
                    else
                    {
                        this.PatientID = new PatientIdentifier(patient.Attributes["patient_id"].Value);
                    }
                }
                else
                {
                    log.Error("InitializeFromXML(): patient_id attribute is missing!");
                    return false;
                }

                if (patient.Attributes["global_patient_id"] != null)
                {
                    if (this.PatientID != null)
                    {
                        this.PatientID.GlobalPatientId =
                            patient.Attributes["global_patient_id"].Value;
                    }
                    else
                    {
                        this.PatientID = new PatientIdentifier(
                            patient.Attributes["global_patient_id"].Value,"");
                    }
                }
                else
                {
                    log.Error("InitializeFromXML(): global_patient_id attribute is missing!");
                    return false;
                }
            }
            else
            {
                log.Error("InitializeFromXML(): Unable to initialize the patientId attribute. The number of patient nodes: "
                    + patients.Count);
                return false;
            }

            XmlNodeList studyElements = document.GetElementsByTagName("STUDY");
            // There is one slot per STUDY element, in document order, so the saved study order is
            // kept.
            GlobalStudyId[] gsids = new GlobalStudyId[studyElements.Count];
            Int32 i = 0;
            // add each study back in the order it was saved
            foreach (XmlElement studyElement in studyElements)
            {
                // A missing study_uid or study_ref, or a study_ref that is not a valid Int64,
                // fails the whole parse.
                try
                {
                    gsids[i] = new GlobalStudyId();
                    gsids[i].StudyUid = studyElement.Attributes["study_uid"].Value;
                    gsids[i].StudyRef = Int64.Parse(studyElement.Attributes["study_ref"].Value);
                    log.Debug("InitializeFromXML(): New GlobalStudyID. StudyUid: " 
                        + gsids[i].StudyUid + ", StudyRef: " + gsids[i].StudyRef + ", ix: " + i);
                }
                catch (Exception e)
                {
                    log.Error("InitializeFromXML(): Unable to create GlobalStudyId from XML. study_ref: "
                        + studyElement.GetAttribute("study_ref") + ", Study XML element: " + studyElement.InnerText,
                        e);
                    return false;
                }

                i++;
            } // foreach study

            log.Debug("InitializeFromXML(): The number of elements in GlobalStudyId list: " + gsids.Length);

            // Studies are set only after every element has parsed, so a failed parse leaves the
            // empty array.
            List<PacsStudy> psList = PacsStudyCache.GetInstance().GetPacsStudies(gsids);
            studies = psList.ToArray();

            return true;
        } // InitializeFromXml()


        #region Accesors

        /// <summary>
        /// Name of the snapshot
        /// </summary>
        /// <value>
        /// name of the snapshot.
        /// </value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                string newName = value;
                // For example, a 70-character name keeps its first 64 characters.
                if (newName.Length > NAME_MAX_LENGTH)
                {
                    newName = newName.Substring(0, NAME_MAX_LENGTH);
                    log.Debug("Name set: New snapshot name is too long and is truncated. Snapshot name: "
                        + value + ", truncated snapshot name: " + newName);
                }
                name = newName;
            }
        }

        /// <summary>
        /// Name of the creator of the snapshot..
        /// </summary>
        /// <value>
        /// name of the creator of the snapshot.
        /// </value>
        public string Creator
        {
            get
            {
                return creator;
            }
            set
            {
                string newCreator = value;
                if (newCreator.Length > CREATOR_MAX_LENGTH)
                {
                    newCreator = newCreator.Substring(0, CREATOR_MAX_LENGTH);
                    log.Debug("Creator set: New snapshot creator is too long and is truncated. Snapshot creator: "
                        + value + ", truncated snapshot creator: " + newCreator);
                }
                creator = newCreator;
            }
        }

        /// <summary>
        /// Gets the name of the that this snapshot displays in its window.
        /// </summary>
        /// <value>name to display to user.</value>
        public string DisplayName
        {
            get
            {
                // For example, a snapshot named Chest by user1 is shown as "Chest (user1)".
                return this.name + " (" + this.creator + ")";
            }
        }

        /// <summary>
        /// The personID that is associated with the studies in this snapshot
        /// </summary>
        public PatientIdentifier PatientID { get; private set; }

        public string XMLSnapshot
        {
            get
            {
                return xml;
            }
            set
            {
                xml =value ;
            }
        } // XMLSnapshot

        public PacsStudy[] Studies
        {
            get { return studies; }
        }

        public PacsStudy MainStudy
        {
            get
            {
                // A null result is looked up again on the next read, but a found study is not
                // looked up again if StudyRef changes later.
                if (this.mainStudy == null)
                {
                    if (this.studies != null)
                    {
                        foreach (PacsStudy ps in this.studies)
                        {
                            if (ps.GlobalStudyId.StudyRef == studyRef)
                            {
                                this.mainStudy = ps;
                                break;
                            }
                        }
                    }
                }
                return mainStudy;
            }
        }

        /// <summary>
        /// The study_snapshot_ref value from the database for *this* snapshot
        /// </summary>
        public long StudySnapshotRef
        {
            get { return studySnapshotRef; }
            set { studySnapshotRef = value; }
        }

        public long StudyRef
        {
            get { return studyRef; }
            set { studyRef = value; }
        }

        //index for sorting, according to the snapshot tab's current sort order
        public int Index
        {
            // -1 means the snapshot has not been placed yet, and StudySnapshotList then assigns
            // the next position.
            get { return index; }
            set { index = value; }
        }

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        /// <summary>
        /// False when the snapshot XML was empty or could not be parsed.
        /// </summary>
        public bool Valid { get; set; }

        #endregion

        #region  IComparable Members
        /// <summary>
        /// Snapshots with different StudyRefs are ordered by StudyRef, an unset one first, so only
        /// snapshots of the same study are ordered by Index or name.
        /// </summary>
        public int CompareTo(object obj)
        {
            SnapshotInfo otherSnapshot = obj as SnapshotInfo;
            if (otherSnapshot != null)
            {
                if (this.StudyRef != otherSnapshot.StudyRef)
                { //The two snapshots don't belong to the same study, order them by their parent study ref

                    return this.StudyRef.CompareTo(otherSnapshot.StudyRef);
                }


                //Both of the snapshots belong to the same study,will compare index or the snapshot name
                if ((index != INVALIDINDEX) && (otherSnapshot.index != INVALIDINDEX))
                {
                    return index.CompareTo(otherSnapshot.index);
                }
                return name.CompareTo(otherSnapshot.name);
            }
            else
            {
                // A null object, or one that is not a SnapshotInfo, also compares as -1.
                return SnapshotInfo.INVALIDINDEX;
            }
        }
        #endregion
    }
}
