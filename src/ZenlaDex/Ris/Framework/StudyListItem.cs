/*
 * Wraps a clinical study record as a work-list item. The constructors that take a study copy its
 * fields into the inherited Attributes map under fixed string keys. Derived properties classify
 * the study as a report, remote, a teaching file, or by availability. Availability is worked out
 * on every read from the study's location, PACS status and AE title against the user's compression
 * preference, and IsAvailable reduces that to yes or no. A static column catalogue, built once by
 * the static initializer, pairs attribute names with LR label constants held in StudyInfoColumn.
 * Equality matches other items by study ID text and can also match a PacsStudy by its study UID.
 */
using System;
using System.Collections;

using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Ris.Framework
{
    public class StudyListItem : ZenlaDex.Framework.WorkListItem
    {
        /// <summary>
        /// These public names are keys that BuildAttributes writes into Attributes, except the two
        /// "study." TextArea names and AttributePatientID, which BuildAttributes never writes.
        /// AttributePatientID carries the same string as Patient.PatientIdAttribute.
        /// </summary>
        public const string AttributeBodyPart = "BodyPart";
        public const string AttributeStatus = "PacsStatus";
        public const string AttributeModalityScheduled = "ModalityScheduled";
        public const string AttributeStudyDate = "StudyDate";
        public const string AttributeStudyTime = "StudyTime";
        public const string AttributeStudyDateTextArea = "study.StudyDate";
        public const string AttributeStudyTimeTextArea = "study.StudyTime";
        public const string AttributeOperatorName = "OperatorName";
        public const string AttributeStudyDescription = "StudyDescription";
        public const string AttributeRelevancy = "Relevancy";
        public const string AttributePriorityID = "PriorityID";
        public const string AttributePatientID = "patient.patient_id";

        /// <summary>
        /// These private keys are used only by BuildAttributes and the column catalogue. They
        /// always get an entry, empty when the source value is missing, whenever studyInfo is not
        /// null.
        /// </summary>
        private const string AttributeGlobalPatientId = "GlobalPatientId";
        private const string AttributePatientIdString = "PatientId";

        /// <summary>
        /// The wrapped study. It can be null through the property setter or a constructor argument.
        /// IsReport, IsRemote and GlobalStudyId check for that, and BuildAttributes stops early on
        /// it.
        /// </summary>
        ZenlaDex.Clinical.Data.StudyInfo studyInfo;
        /// <summary>
        /// Defaults to false. When true, Availability reports Available without looking at the
        /// study location.
        /// </summary>
        bool studyIsOnCD; 
        
        /// <summary>
        /// Hashes the ID object itself, while Equals compares the ID's IdText.
        /// </summary>
        public override int GetHashCode()
        {
            return StudyInfo.ID.GetHashCode();
        }

        /// <summary>
        /// Between two StudyListItems, equal IdText strings mean equal, and a missing ID on either
        /// side hands the decision to WorkListItem.Equals. A PacsStudy matches when this item's
        /// IdText equals the PacsStudy's GlobalStudyId.StudyUid. Any other type goes to the base
        /// comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            StudyListItem studyListItem = obj as StudyListItem;
            if (studyListItem != null)
            {
                if (StudyInfo.ID == null || studyListItem.StudyInfo.ID == null)
                {
                    return base.Equals(obj);
                }
                return StudyInfo.ID.IdText == studyListItem.StudyInfo.ID.IdText;
            }
            else
            {
                // Only this item's ID is checked for null here. The PacsStudy's GlobalStudyId is
                // read directly.
                ZenlaDex.Pacs.Framework.PacsStudy pacsStudy = obj as ZenlaDex.Pacs.Framework.PacsStudy;
                if(pacsStudy != null)
                {
                    if(StudyInfo.ID == null)
                    {
                        return base.Equals(obj);
                    }
                    return StudyInfo.ID.IdText == pacsStudy.GlobalStudyId.StudyUid;
                }
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Starts with an empty StudyInfo but never calls BuildAttributes, so this constructor adds
        /// nothing to Attributes.
        /// </summary>
        public StudyListItem() 
        {
            studyInfo = new StudyInfo();

        }

        /// <summary>
        /// Declared above availableColumns on purpose. Static initializers run in textual order, so
        /// the logger exists before LoadAvailableColumns calls log.Info. Moving this below
        /// availableColumns would leave log null at that call.
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.Pacs.Framework.StudyListItem");

        /// <summary>
        /// studyInfo must be assigned before BuildAttributes, which reads only this field.
        /// </summary>
        public StudyListItem(ZenlaDex.Clinical.Data.StudyInfo study)
        {
            studyInfo = study;
            BuildAttributes();
        }

        /// <summary>
        /// Same as the single-argument constructor, but also records the CD flag. BuildAttributes
        /// does not use the flag; only Availability does.
        /// </summary>
        public StudyListItem(ZenlaDex.Clinical.Data.StudyInfo study, bool onCD)
        {
            studyInfo = study;
            studyIsOnCD = onCD;
            BuildAttributes();
        }

        public bool StudyIsOnCD
        {
            get { return studyIsOnCD; }
            set { studyIsOnCD = value; }
        }

        /// <summary>
        /// Attributes are filled only by the constructors that take a study. Setting a new
        /// StudyInfo here does not refill them, so Attributes keep describing the earlier study.
        /// </summary>
        public ZenlaDex.Clinical.Data.StudyInfo StudyInfo
        {
            get { return studyInfo; }
            set { studyInfo = value; }
        }

        /// <summary>
        /// A report is a study with zero images and no AE title. A study with zero images but an AE
        /// title counts as remote instead.
        /// </summary>
        public bool IsReport
        {
            get { return ((studyInfo != null) && (studyInfo.NrOfImages == 0) && (String.IsNullOrEmpty(studyInfo.AETitle))); }
        }

        /// <summary>
        /// True whenever the study carries a non-empty AE title, whatever its image count.
        /// </summary>
        public bool IsRemote
        {
            get { return ((studyInfo != null) && !String.IsNullOrEmpty(studyInfo.AETitle)); }
        }

        /// <summary>
        /// The identifier comes from the WorkListItem base. A null identifier yields false rather
        /// than an exception.
        /// </summary>
        public override bool IsATeachingFile
        {
            get
            {
                return ((this.PatientId != null) && this.PatientId.IsATeachingFilePatient);
            }
        }

        /// <summary>
        /// Built once per type by the static initializer and shared by every instance.
        /// AvailableColumns returns this same ArrayList, so any change a caller makes is seen
        /// everywhere.
        /// </summary>
        private static readonly ArrayList availableColumns = LoadAvailableColumns();
        public static ArrayList AvailableColumns
        {
            get
            {
                return availableColumns;
            }
        }

        /// <summary>
        /// Counts Available, AvailableNeedsRetrieve and AvailableWado as available. NeedsPrepare,
        /// Unavailable and any other state count as not available.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                // Reads Availability once, so the user preference is consulted a single time for
                // all three comparisons.
                ZenlaDex.Pacs.Framework.StudyAvailability availability = Availability;
                return (availability == ZenlaDex.Pacs.Framework.StudyAvailability.Available ||
                        availability == ZenlaDex.Pacs.Framework.StudyAvailability.AvailableNeedsRetrieve ||
                        availability == ZenlaDex.Pacs.Framework.StudyAvailability.AvailableWado);
            }
        }

        /// <summary>
        /// Recomputed on every read. A change to UserPreferences.CompressionType or to the study's
        /// location takes effect without rebuilding the item. A CD study short-circuits to
        /// Available before studyInfo is touched.
        /// </summary>
        public ZenlaDex.Pacs.Framework.StudyAvailability Availability
        {
            get
            {
                if (StudyIsOnCD)
                {
                    return ZenlaDex.Pacs.Framework.StudyAvailability.Available;
                }

                ZenlaDex.Pacs.Framework.StudyAvailability availabilityState;

                // if we are not using full web
                if (ZenlaDex.Framework.UserPreferences.CompressionType != ZenlaDex.Pacs.Framework.CompressionTypes.Web)
                {
                    // Outside web compression, StorageCommit, Online and RisStudyAvailable are
                    // plainly available. Near needs a retrieve, and NearWeb is served by WADO.
                    switch (studyInfo.StudyLocation)
                    {
                        case StudyLocation.StorageCommit:
                        case StudyLocation.Online:
                        case StudyLocation.RisStudyAvailable:
                            {
                                availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.Available;
                                break;
                            }
                        case StudyLocation.OnlinePartially:
                            {
                                // A partially online study is usable only if the PACS reports some
                                // images. Example: OnlinePartially with PacsStatus NoImages gives
                                // Unavailable, and any other status gives Available.
                                if (studyInfo.PacsStatus == PacsStudyStatus.NoImages)
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.Unavailable;
                                }
                                else
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.Available;
                                }
                                break;
                            }
                        case StudyLocation.Near:
                            {
                                availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.AvailableNeedsRetrieve;
                                break;
                            }
                        case StudyLocation.NearWeb:
                            {
                                availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.AvailableWado;
                                break;
                            }
                        default:
                            {
                                // For any location not listed, the AE title decides. An empty
                                // title gives Unavailable, and a set one means the study can be
                                // retrieved from that source, giving AvailableNeedsRetrieve.
                                if (string.IsNullOrEmpty(studyInfo.AETitle))
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.Unavailable;
                                }
                                else
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.AvailableNeedsRetrieve;
                                }
                                break;

                            }
                    }
                }
                else // we are using full web
                {

                    // In web mode, locations that IsFullyWeb accepts are usable at once and skip
                    // the switch below.
                    if (studyInfo.StudyLocation.IsFullyWeb())
                    {
                        return ZenlaDex.Pacs.Framework.StudyAvailability.Available;
                    }

                    // Online and NearInProgress map to NeedsPrepare only in web mode. Outside web
                    // mode Online is Available, so the same study can change state when the
                    // preference changes.
                    switch (studyInfo.StudyLocation)
                    {
                        case StudyLocation.Online:
                        case StudyLocation.NearInProgress:
                            {
                                availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.NeedsPrepare;
                                break;
                            }
                        case StudyLocation.NearWeb:
                            {
                                availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.AvailableWado;
                                break;
                            }
                        default:
                            {
                                // Same AE-title rule as the non-web default. Example: a location
                                // not listed above with IsFullyWeb false and an AE title set gives
                                // AvailableNeedsRetrieve.
                                if (string.IsNullOrEmpty(studyInfo.AETitle))
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.Unavailable;
                                }
                                else
                                {
                                    availabilityState = ZenlaDex.Pacs.Framework.StudyAvailability.AvailableNeedsRetrieve;
                                }
                                break;
                            }
                    }
                }

                return availabilityState;
            }
        }
        
        /// <summary>
        /// Pairs each column name with an LR constant, in the order written here. Most names are
        /// the same keys BuildAttributes writes, such as AttributeBodyPart mapping to "BodyPart".
        /// Both private-field columns share one LR constant.
        /// </summary>
        private static ArrayList LoadAvailableColumns()
        {
            log.Info("LoadAvailableColumns: loading available study list item columns");

            return new ArrayList() {
            	new StudyInfoColumn("AccessionNumber", "LR_ACC_NUMBER"),
            	new StudyInfoColumn("AcquisitionLocation", "LR_ACQUISITION_LOCATION"),
            	new StudyInfoColumn("AETitle", "LR_AE_TITLE"),
            	new StudyInfoColumn("ArchiveFlag", "LR_ARCHIVE_FLAG"),
            	new StudyInfoColumn(AttributeBodyPart, "LR_BODY_PART"),
            	new StudyInfoColumn("BranchOfService", "LR_BRANCH_OF_SERVICE"),
            	new StudyInfoColumn("ConfidentialityCode", "LR_CONFIDENTIALITY"),
            	new StudyInfoColumn("Conflicts", "LR_CONFLICTS"),
            	new StudyInfoColumn("DateTimeClosed", "LR_DATECLOSED"),
            	new StudyInfoColumn("DateTimeCreated", "LR_DATE_CREATED"),
            	new StudyInfoColumn("DateTimeModified", "LR_DATE_TIME_MODIFIED"),
            	new StudyInfoColumn("DateTimeProtectionExpires", "LR_PROTECTION_EXPIRES_AT"),
            	new StudyInfoColumn("DictationAvailable", "LR_DICTATED"),
            	new StudyInfoColumn("ExaminedBodyPart", "LR_EXAMINED_BODY_PART"),
            	new StudyInfoColumn(AttributeGlobalPatientId, "LR_GLOBAL_PATIENT_ID"),
            	new StudyInfoColumn("Institution", "LR_INSTITUTION"),
            	new StudyInfoColumn("IsSummaryStudy", "LR_SUMMARY_STUDY"),
            	new StudyInfoColumn("IsVerified", "LR_STUDY_VERIFIED"),
            	new StudyInfoColumn(AttributeModalityScheduled, "LR_SCHEDULED_ON_MODALITY"),
            	new StudyInfoColumn("ModalityPerformed", "LR_MODALITY"),
            	new StudyInfoColumn("NrOfFailedStorageCommits", "LR_NUMBER_OF_FAILED_STORAGE_COMMITS"),
            	new StudyInfoColumn("NrOfImages", "LR_NUMBER_OF_IMAGES"),
            	new StudyInfoColumn("NrOfPendingStorageCommits", "LR_NUMBER_OF_PENDING_STORAGE_COMMITS"),
            	new StudyInfoColumn("NrOfSeries", "LR_NUMBER_OF_SERIES"),
            	new StudyInfoColumn("NrOfTaggedObjects", "LR_NUMBER_OF_TAGGED_OBJECTS"),
            	new StudyInfoColumn(AttributeOperatorName, "LR_TECHNOLOGIST"),
            	new StudyInfoColumn("Operators", "LR_TECHNOLOGISTS"),
                new StudyInfoColumn(AttributePatientIdString, "LR_PATIENT_ID"),
            	new StudyInfoColumn("PatientAge", "LR_PATIENT_AGE"),
            	new StudyInfoColumn("PatientLocation", "LR_PATIENT_LOCATION"),
            	new StudyInfoColumn("PerformingPhysician", "LR_PERFORMING_PHYSICIAN"),
            	new StudyInfoColumn("PerformingPhysicianIdeographicAttribute", "LR_PERFORMING_PHYSICIAN_IDEOGRAPHIC"),
            	new StudyInfoColumn("PerformingPhysicianPhoneticAttribute", "LR_PERFORMING_PHYSICIAN_PHONETIC"),
            	new StudyInfoColumn("PhysicianReadingStudy", "LR_RADIOLOGIST"),
            	new StudyInfoColumn(AttributePriorityID, "LR_PRIORITY"),
            	new StudyInfoColumn("PrivateStudyField1", "LR_PRIVATE_STUDY_FIELDS"),
            	new StudyInfoColumn("PrivateStudyField2", "LR_PRIVATE_STUDY_FIELDS"),
            	new StudyInfoColumn("Protected", "LR_PROTECTED"),
            	new StudyInfoColumn("ReasonForStudy", "LR_REASON_FOR_STUDY"),
            	new StudyInfoColumn(AttributeRelevancy, "LR_RELEVANCE"),
            	new StudyInfoColumn("RequestedProcedureCode", "LR_REQUESTED_PROCEDURE_CODE"),
            	new StudyInfoColumn("RequestedProcedureId", "LR_REQUESTED_PROCEDURE_ID"),
            	new StudyInfoColumn("Specialty", "LR_SPECIALTY"),
            	new StudyInfoColumn("StationName", "LR_STATION"),
            	new StudyInfoColumn(AttributeStatus, "LR_STUDY_STATUS"),
            	new StudyInfoColumn("RisStatus", "LR_RIS_STATUS"),
            	new StudyInfoColumn(AttributeStudyDate, "LR_STUDY_DATE"),
            	new StudyInfoColumn(AttributeStudyDescription, "LR_STUDY_DESCRIPTION"),
            	new StudyInfoColumn("StudyLocation", "LR_STUDY_LOCATION"),
            	new StudyInfoColumn(AttributeStudyTime, "LR_STUDY_TIME"),
            	new StudyInfoColumn("SummarySeriesAvailable", "LR_SUMMARY_SERIES"),
            	};
        }

        /// <summary>
        /// Returns null instead of throwing when no study is attached.
        /// </summary>
        public override ZenlaDex.Clinical.Data.GlobalStudyId GlobalStudyId
        {
            get
            {
                if (StudyInfo == null)
                {
                    return null;
                }
                return StudyInfo.GlobalStudyId;
            }
        }

        /// <summary>
        /// Every study list item reports itself displayable, whatever its study's state.
        /// </summary>
        public override bool IsDisplayable
        {
            get { return true; }
        }

        /// <summary>
        /// Fills Attributes from studyInfo. It clears first, so only the current study's values
        /// remain.
        /// </summary>
        private void BuildAttributes()
        {
            this.Attributes.Clear();
            // A null study leaves Attributes empty, with none of the keys below present.
            if (this.studyInfo == null)
            {
                return;
            }
            // AccessionNumber, PatientId and GlobalPatientId always end up present, with ""
            // standing in whenever the order, the patient, an identifier or its text is missing.
            // Callers can therefore read these three keys without checking for them.
            if (this.studyInfo.Order != null)
            {
                this.Attributes.Add("AccessionNumber", this.studyInfo.Order.AccessionNumber ?? "" );

                if (this.studyInfo.Order.Patient != null)
                {
                    if (this.studyInfo.Order.Patient.Id != null && this.studyInfo.Order.Patient.Id.IdText != null)
                    {
                        this.Attributes.Add(AttributePatientIdString, this.studyInfo.Order.Patient.Id.IdText);
                    }
                    else
                    {
                        this.Attributes.Add(AttributePatientIdString, "");
                    }

                    // Looks through the patient's other identifiers for the one in the
                    // "GLOBALDOMAIN" domain.
                    if (this.studyInfo.Order.Patient.OtherIds != null && this.studyInfo.Order.Patient.OtherIds.Length > 0)
                    {
                        foreach(var id in this.studyInfo.Order.Patient.OtherIds)
                        {
                            // The break keeps only the first match. Example: with other ids [LOCAL
                            // "A1", GLOBALDOMAIN "G7", GLOBALDOMAIN "G8"], GlobalPatientId becomes
                            // "G7".
                            if(id.IdDomain == "GLOBALDOMAIN")
                            {
                                var idText = "";
                                if( id.IdText != null)
                                {
                                    idText = id.IdText;
                                }
                                this.Attributes.Add(AttributeGlobalPatientId, idText);
                                break;
                            }
                        }

                        // Covers the loop finishing without any GLOBALDOMAIN entry, so the key
                        // still exists with "".
                        if (!this.Attributes.Contains(AttributeGlobalPatientId))
                        {
                            this.Attributes.Add(AttributeGlobalPatientId, "");
                        }
                    }
                    else
                    {
                        this.Attributes.Add(AttributeGlobalPatientId, "");
                    }
                }
                else
                {
                    this.Attributes.Add(AttributePatientIdString, "");
                    this.Attributes.Add(AttributeGlobalPatientId, "");
                }

            }
            else
            {
                this.Attributes.Add("AccessionNumber", "");
                this.Attributes.Add(AttributePatientIdString, "");
                this.Attributes.Add(AttributeGlobalPatientId, "");
            }


            // From here on each study property is stored as-is under its key, and nulls are not
            // replaced by "". Properties with a Specified companion store that flag under the same
            // name plus "Specified".
            this.Attributes.Add("AcquisitionLocation", this.studyInfo.AcquisitionLocation);
            this.Attributes.Add("AETitle", this.studyInfo.AETitle);
            this.Attributes.Add("ArchiveFlag", this.studyInfo.ArchiveFlag);
            this.Attributes.Add("ArchiveMultiFrame", this.studyInfo.ArchiveMultiFrame);
            this.Attributes.Add(AttributeBodyPart, this.studyInfo.BodyPart);
            this.Attributes.Add("BranchOfService", this.studyInfo.BranchOfService);
            this.Attributes.Add("ConfidentialityCode", this.studyInfo.ConfidentialityCode);
            this.Attributes.Add("Conflicts", this.studyInfo.Conflicts);
            this.Attributes.Add("ConflictsSpecified", this.studyInfo.ConflictsSpecified);
            this.Attributes.Add("DateTimeClosed", this.studyInfo.DateTimeClosed);
            this.Attributes.Add("DateTimeClosedSpecified", this.studyInfo.DateTimeClosedSpecified);
            this.Attributes.Add("DateTimeCreated", this.studyInfo.DateTimeCreated);
            this.Attributes.Add("DateTimeCreatedSpecified", this.studyInfo.DateTimeCreatedSpecified);
            this.Attributes.Add("DateTimeModified", this.studyInfo.DateTimeModified);
            this.Attributes.Add("DateTimeModifiedSpecified", this.studyInfo.DateTimeModifiedSpecified);
            this.Attributes.Add("DateTimeProtectionExpires", this.studyInfo.DateTimeProtectionExpires);
            this.Attributes.Add("DateTimeProtectionExpiresSpecified", this.studyInfo.DateTimeProtectionExpiresSpecified);
            this.Attributes.Add("DictationAvailable", this.studyInfo.DictationAvailable);
            this.Attributes.Add("DictationAvailableSpecified", this.studyInfo.DictationAvailableSpecified);
            this.Attributes.Add("ExaminedBodyPart", this.studyInfo.ExaminedBodyPart);
            this.Attributes.Add("GenericAttachments", this.studyInfo.GenericAttachments);
            // Holds the GlobalStudyId object; the GlobalStudyId property reads it fresh from
            // StudyInfo instead.
            this.Attributes.Add("GlobalStudyId", this.studyInfo.GlobalStudyId);
            this.Attributes.Add("ID", this.studyInfo.ID);
            this.Attributes.Add("Identifiers", this.studyInfo.Identifiers);
            this.Attributes.Add("Institution", this.studyInfo.Institution);
            this.Attributes.Add("InstitutionalDepartment", this.studyInfo.InstitutionalDepartment);
            this.Attributes.Add("Keywords", this.studyInfo.Keywords);
            this.Attributes.Add(AttributeModalityScheduled, this.studyInfo.ModalityScheduled);
            this.Attributes.Add("ModalityPerformed", this.studyInfo.ModalityPerformed);
            this.Attributes.Add("NrOfFailedStorageCommits", this.studyInfo.NrOfFailedStorageCommits);
            this.Attributes.Add("NrOfFailedStorageCommitsSpecified", this.studyInfo.NrOfFailedStorageCommitsSpecified);
            this.Attributes.Add("NrOfImages", this.studyInfo.NrOfImages);
            this.Attributes.Add("NrOfImagesSpecified", this.studyInfo.NrOfImagesSpecified);
            this.Attributes.Add("NrOfPendingStorageCommits", this.studyInfo.NrOfPendingStorageCommits);
            this.Attributes.Add("NrOfPendingStorageCommitsSpecified", this.studyInfo.NrOfPendingStorageCommitsSpecified);
            this.Attributes.Add("NrOfSeries", this.studyInfo.NrOfSeries);
            this.Attributes.Add("NrOfSeriesSpecified", this.studyInfo.NrOfSeriesSpecified);
            this.Attributes.Add("NrOfTaggedObjects", this.studyInfo.NrOfTaggedObjects);
            this.Attributes.Add("NrOfTaggedObjectsSpecified", this.studyInfo.NrOfTaggedObjectsSpecified);
            // Stores the whole Order object as well, next to the accession number and patient
            // values drawn from it above.
            this.Attributes.Add("Order", this.studyInfo.Order);
            this.Attributes.Add("Operators", this.studyInfo.Operators);
            this.Attributes.Add(AttributeOperatorName, this.studyInfo.OperatorName);
            this.Attributes.Add("PatientAge", this.studyInfo.PatientAge);
            this.Attributes.Add("PatientLocation", this.studyInfo.PatientLocation);
            this.Attributes.Add("PerformingPhysician", this.studyInfo.PerformingPhysician);
            this.Attributes.Add("PhysicianReadingStudy", this.studyInfo.PhysicianReadingStudy);
            this.Attributes.Add(AttributePriorityID, this.studyInfo.PriorityID);
            this.Attributes.Add("PrivateStudyField1", this.studyInfo.PrivateStudyField1);
            this.Attributes.Add("PrivateStudyField2", this.studyInfo.PrivateStudyField2);
            this.Attributes.Add("Protected", this.studyInfo.Protected);
            this.Attributes.Add("ProtectedSpecified", this.studyInfo.ProtectedSpecified);
            this.Attributes.Add("ReasonForStudy", this.studyInfo.ReasonForStudy);
            this.Attributes.Add("RequestedProcedureCode", this.studyInfo.RequestedProcedureCode);
            this.Attributes.Add("RequestedProcedureId", this.studyInfo.RequestedProcedureId);
            this.Attributes.Add("Specialty", this.studyInfo.Specialty);
            this.Attributes.Add("StationName", this.studyInfo.StationName);
            // PacsStatus is stored under the key "PacsStatus" through AttributeStatus, which the
            // column catalogue also uses.
            this.Attributes.Add(AttributeStatus, this.studyInfo.PacsStatus);
            this.Attributes.Add("PacsStatusSpecified", this.studyInfo.PacsStatusSpecified);
            this.Attributes.Add("RisStatus", this.studyInfo.RisStatus);
            this.Attributes.Add("StatusID", this.studyInfo.StatusID);
            this.Attributes.Add("PacsStudyComments", this.studyInfo.PacsStudyComments);
            this.Attributes.Add("RisStudyComments", this.studyInfo.RisStudyComments);
            this.Attributes.Add(AttributeStudyDate, this.studyInfo.StudyDate);
            this.Attributes.Add("StudyDateSpecified", this.studyInfo.StudyDateSpecified);
            this.Attributes.Add(AttributeStudyDescription, this.studyInfo.StudyDescription);
            this.Attributes.Add("StudyLocation", this.studyInfo.StudyLocation);
            this.Attributes.Add("StudyLocationSpecified", this.studyInfo.StudyLocationSpecified);
            this.Attributes.Add(AttributeStudyTime, this.studyInfo.StudyTime);
            this.Attributes.Add("StudyTimeSpecified", this.studyInfo.StudyTimeSpecified);
            this.Attributes.Add("SummarySeriesAvailable", this.studyInfo.SummarySeriesAvailable);
            this.Attributes.Add("SummarySeriesAvailableSpecified", this.studyInfo.SummarySeriesAvailableSpecified);
            this.Attributes.Add("SummarySeriesLocation", this.studyInfo.SummarySeriesLocation);
            this.Attributes.Add("SummarySeriesLocationSpecified", this.studyInfo.SummarySeriesLocationSpecified);
            this.Attributes.Add("IsSummaryStudy", this.studyInfo.IsSummaryStudy);
            this.Attributes.Add("IsSummaryStudySpecified", this.studyInfo.IsSummaryStudySpecified);
            this.Attributes.Add("TechnologistComments", this.studyInfo.TechnologistComments);
            this.Attributes.Add("UDPs", this.studyInfo.UDPs);
            this.Attributes.Add("IsVerified", this.studyInfo.IsVerified);
            this.Attributes.Add("IsVerifiedSpecified", this.studyInfo.IsVerifiedSpecified);
        }
    }

    /// <summary>
    /// The name pair kept in AvailableColumns. ColumnName is the attribute key and LrConstant is
    /// the LR string shown with it. Both stay settable after construction.
    /// </summary>
    public class StudyInfoColumn
    {
        public string ColumnName { get; set; }

        public string LrConstant { get; set; }

        public StudyInfoColumn(string columnName, string lrConstant)
        {
            ColumnName = columnName;
            LrConstant = lrConstant;
        }
    }
}
