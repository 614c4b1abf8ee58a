/*
 * Holds the column names used in work-list queries, most written as a table or view prefix, a dot
 * and a column, plus a check of which of them a constraint may restrict. The names are public
 * string constants. A private nested class copies 45 of them into a static hash table when it is
 * first used, and RestrictSupported answers by looking the given name up there. Names that are
 * declared but never added, such as the study UID, study time or sort order, report false.
 */
#region Using directives

using System.Collections;

#endregion // Using directives

namespace ZenlaDex.WorkListConstraints
{
	public class AttributeList
	{
        /// <summary>
        /// "study" and "patient" are the prefixes before the dot in most column constants below; no
        /// constant here uses the "ae" prefix.
        /// </summary>
        public const string AttributeClassStudy = "study";
        public const string AttributeClassPatient = "patient";
        public const string AttributeClassAe = "ae";

        /// <summary>
        /// Exact, case-sensitive lookup in the table built by SupportedColumns. "study.modality"
        /// gives true, while "Study.Modality" or the bare "modality" gives false. A null column
        /// makes Hashtable.ContainsKey throw ArgumentNullException.
        /// </summary>
        public static bool RestrictSupported(string column)
        {
            return SupportedColumns.RestrictSupported(column);
        }
        /// <summary>
        /// Its static constructor runs before its first use, which in the shown code comes through
        /// RestrictSupported; after that the table is only read.
        /// </summary>
        private class SupportedColumns
        {
            /// <summary>
            /// Used as a set: only keys matter and every value is null. Membership must be tested
            /// with ContainsKey, because the indexer returns null for present and absent keys
            /// alike.
            /// </summary>
            private static Hashtable restrictableColumns;

            public static bool RestrictSupported(string column)
            {
                return restrictableColumns.ContainsKey(column);
            }

            #region Constructors

            /// <summary>
            /// Assigns through the indexer, so a name listed twice would overwrite itself rather
            /// than throw as Hashtable.Add would. To make a column restrictable, add its constant
            /// here; declaring the constant alone is not enough.
            /// </summary>
            static SupportedColumns()
            {
                restrictableColumns = new Hashtable();
                restrictableColumns[DateTimeVerifiedAttribute] = null;
                restrictableColumns[ConfidentialityCode] = null;
                restrictableColumns[ModalityAttribute] = null;
                restrictableColumns[ReferringPhysicianAttribute] = null;
                restrictableColumns[ReferringPhysicianSingleByteAttribute] = null;
                restrictableColumns[ReferringPhysicianIdeographicAttribute] = null;
                restrictableColumns[ReferringPhysicianPhoneticAttribute] = null;
                restrictableColumns[RequestingPhysicianAttribute] = null;
                restrictableColumns[RequestingPhysicianSingleByteAttribute] = null;
                restrictableColumns[RequestingPhysicianIdeographicAttribute] = null;
                restrictableColumns[RequestingPhysicianPhoneticAttribute] = null;
                restrictableColumns[StationNameAttribute] = null;
                restrictableColumns[DepartmentNameAttribute] = null;
                restrictableColumns[InstitutionNameAttribute] = null;
                restrictableColumns[StudyDateAttribute] = null;
                restrictableColumns[PatientLocationAttribute] = null;
                restrictableColumns[CurrentPatientLocationAttribute] = null;
                restrictableColumns[PerformingPhysicianAttribute] = null;
                restrictableColumns[PerformingPhysicianSingleByteAttribute] = null;
                restrictableColumns[PerformingPhysicianIdeographicAttribute] = null;
                restrictableColumns[PerformingPhysicianPhoneticAttribute] = null;
                restrictableColumns[AccessionNumberAttribute] = null;
                restrictableColumns[StudyPriorityIdAttribute] = null;
                restrictableColumns[StudyDescriptionAttribute] = null;
                restrictableColumns[NumberOfImagesAttribute] = null;
                restrictableColumns[StatusAttribute] = null;
                restrictableColumns[StatusIdAttribute] = null;
                restrictableColumns[ProtectedAttribute] = null;
                restrictableColumns[OperatorNameAttribute] = null;
                restrictableColumns[PatientAgeAtAcquisitionAttribute] = null;
                restrictableColumns[BodyPartAttribute] = null;
                restrictableColumns[StudyCommentsAttribute] = null;
                restrictableColumns[RequestedProcedureIdAttribute] = null;
                restrictableColumns[SpecialtyAttribute] = null;
                restrictableColumns[AdditionalPatientHistoryAttribute] = null;
                restrictableColumns[RequestedProcedureCodeAttribute] = null;
                restrictableColumns[RequestingServiceAttribute] = null;
                restrictableColumns[KeywordsAttribute] = null;
                restrictableColumns[PatientNameAttribute] = null;
                restrictableColumns[PatientNameSBAttribute] = null;
                restrictableColumns[PatientNameIDAttribute] = null;
                restrictableColumns[PatientNamePHAttribute] = null;
                restrictableColumns[PatientSexAttribute] = null;
                restrictableColumns[PatientBirthDateAttribute] = null;
                restrictableColumns[PatientIdAttribute] = null;
            }

            #endregion

        }

        /// <summary>
        /// These are const, so other assemblies compile the text into themselves and keep the old
        /// value until they are rebuilt.
        /// </summary>
        public const string AeTitleAttribute = "client_fill_in.ae_title";
        public const string DownloadAttribute = "client_fill_in.download";
        public const string PhysiciansReadingStudyAttribute = "study.name_of_physicians_reading_study";
        /// <summary>
        /// Each physician name comes as a base column plus three variants whose suffixes _sb_utf8,
        /// _id_utf8 and _ph_utf8 match the SingleByte, Ideographic and Phonetic member names. All
        /// four forms of performing, referring and requesting physician are restrictable, but
        /// PhysiciansReadingStudyAttribute is not.
        /// </summary>
        public const string PerformingPhysicianAttribute = "study.performing_physician_name";
        public const string PerformingPhysicianSingleByteAttribute = "study.performing_physician_sb_utf8";
        public const string PerformingPhysicianIdeographicAttribute = "study.performing_physician_id_utf8";
        public const string PerformingPhysicianPhoneticAttribute = "study.performing_physician_ph_utf8";
        public const string ReferringPhysicianAttribute = "study.referring_physician_name";
        public const string ReferringPhysicianSingleByteAttribute = "study.referring_physician_sb_utf8";
        public const string ReferringPhysicianIdeographicAttribute = "study.referring_physician_id_utf8";
        public const string ReferringPhysicianPhoneticAttribute = "study.referring_physician_ph_utf8";
        public const string RequestingPhysicianAttribute = "study.requesting_physician";
        public const string RequestingPhysicianSingleByteAttribute = "study.requesting_physician_sb_utf8";
        public const string RequestingPhysicianIdeographicAttribute = "study.requesting_physician_id_utf8";
        public const string RequestingPhysicianPhoneticAttribute = "study.requesting_physician_ph_utf8";
        /// <summary>
        /// The only name here with no table prefix and dot; it is not in the restrictable set.
        /// </summary>
        public const string GlobalStudyIdAttribute = "GSID";
        public const string AccessionNumberAttribute = "study.accession_number";
        public const string StudyRefAttribute = "study.study_ref";
        public const string StudyUidAttribute = "study.study_uid";
        public const string StudyPriorityIdAttribute = "study.study_priority_id";
        public const string StudyDateAttribute = "study.study_date";
        public const string StudyTimeAttribute = "study.study_time";
        public const string ModalityAttribute = "study.modality";
        public const string StudyDescriptionAttribute = "study.study_description";
        public const string StationNameAttribute = "study.station_name";
        public const string DepartmentNameAttribute = "study.institutional_department_name";
        public const string InstitutionNameAttribute = "study.institution_name";
        public const string NumberOfImagesAttribute = "study.num_images";
        /// <summary>
        /// Uses the study_location prefix rather than study, so it names a column of a different
        /// table or view.
        /// </summary>
        public const string BestLocationAttribute = "study_location.best_location";
        public const string StatusAttribute = "study.status";
        public const string StatusIdAttribute = "study.study_status_id";
        public const string ReferencedStudyUidsAttribute = "study.referenced_study_uids";
        public const string ProtectedAttribute = "study.date_time_protected_expires";
        public const string LossyCompressedStatusAttribute = "study.lossy_compressed_status";
        public const string DateTimeVerifiedAttribute = "study.date_time_verified";
      
        public const string DateTimeClosedAttribute = "study.date_time_closed";
        public const string StudyIdAttribute = "study.study_id";
        public const string OperatorNameAttribute = "study.operator_name";
        public const string PlacerOrderNumber = "study.placer_order_number";
        public const string PatientLocationAttribute = "study.study_patient_location";
        /// <summary>
        /// Comes from study_location_view rather than the study table, yet it is in the
        /// restrictable set.
        /// </summary>
        public const string PatientAgeAtAcquisitionAttribute = "study_location_view.age_at_study";
        public const string BodyPartAttribute = "study.body_part";
        /// <summary>
        /// PatientLocationAttribute is a study column, while this one is a patient column; both are
        /// restrictable.
        /// </summary>
        public const string CurrentPatientLocationAttribute = "patient.current_patient_location";
        public const string StudyCommentsAttribute = "study.study_comments";
        public const string RequestedProcedureIdAttribute = "study.requested_procedure_id";
        public const string ScheduledProcedureStepIdAttribute = "study.scheduled_procedure_step_id";
        public const string SpecialtyAttribute = "study.specialty";
        public const string AdditionalPatientHistoryAttribute = "study.additional_patient_history";
        public const string RequestedProcedureCodeAttribute = "study.requested_procedure_code";
        public const string RequestingServiceAttribute = "study.requesting_service";
        public const string DepartmentVisitNumberAttribute = "study.department_visit_number";
        public const string KeywordsAttribute = "study_keyword.keywords";
        /// <summary>
        /// Like PlacerOrderNumber, this name has no Attribute suffix; the restrictable set refers
        /// to it by this name as it stands.
        /// </summary>
        public const string ConfidentialityCode = "study.confidentiality_code";

        public const string SortOrderAttribute = "static_study.sort_order";
        public const string PatientNameAttribute = "patient.patient_name";
        public const string PatientIdAttribute = "patient.patient_id";
        public const string GlobalPatientIdAttribute = "patient.global_patient_id";
        public const string PatientUidAttribute = "patient.patient_uid";
        /// <summary>
        /// The client_fill_in names, this one, AeTitleAttribute and DownloadAttribute, are never in
        /// the restrictable set.
        /// </summary>
        public const string PatientLinkAttribute = "client_fill_in.patient_link";
        public const string PatientNameSBAttribute = "patient.patient_name_sb_utf8";
        public const string PatientNameIDAttribute = "patient.patient_name_id_utf8";
        public const string PatientNamePHAttribute = "patient.patient_name_ph_utf8";
        public const string PatientSexAttribute = "patient.patient_sex";
        public const string PatientBirthDateAttribute = "patient.patient_birth_date";
        public const string OtherPatientIdsAttribute = "patient.other_patient_ids";
	}
}
