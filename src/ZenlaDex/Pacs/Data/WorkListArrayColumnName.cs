/*
 * Maps worklist column keys to the table-qualified column names used in worklist criteria. A
 * companion class gives a type name for some of those same keys, under matching member names.
 */
namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Most values are lowercase table.column strings; Gsid, Gfid and ClusterId are bare keys with
    /// no table prefix.
    /// </summary>
    public class WorkListArrayColumnName
    {
        public const string Gsid = "GSID";
        public const string Gfid = "GFID";
        public const string StationName = "study.station_name";
        public const string ClusterId = "ClusterId";
        public const string StudyUid = "study.study_uid";
        public const string StudyId = "study.study_id";
        public const string Modality = "study.modality";
        public const string StudyRef = "study.study_ref";
        public const string BestLocation = "study_location.best_location";
        public const string FolderRef = "mitra_folder_item.folder_ref";
        public const string OwnerId = "mitra_folder.owner_id";
        public const string NumObjects = "study.num_objects";
        /// <summary>
        /// These ten constants read from study_location_view, while NumObjects above reads the
        /// study table.
        /// </summary>
        public const string NumCacheObjects = "study_location_view.num_cache_objects";
        public const string NumWebObjects = "study_location_view.num_web_objects";
        public const string NumCdrObjects = "study_location_view.num_cdr_objects";
        public const string NumDvdObjects = "study_location_view.num_dvd_objects";
        public const string NumModObjects = "study_location_view.num_mod_objects";
        public const string NumTapeObjects = "study_location_view.num_tape_objects";
        public const string NumHsmObjects = "study_location_view.num_hsm_objects";
        public const string NumPacsObjects = "study_location_view.num_pacs_objects";
        public const string NumOfflineObjects = "study_location_view.num_offline_objects";
        public const string NumDosrStudyDetailRowsColumn = "study_location_view.num_dosr_object_detail_rows";
        public const string ConfidentialityCode = "study.confidentiality_code";
        public const string CurrentPatientLocation = "patient.current_patient_location";
        public const string InstitutionName = "study.institution_name";
        public const string InstitutionalDepartmentName = "study.institutional_department_name";
        public const string PatientId = "patient.patient_id";
        public const string GlobalPatientId = "patient.global_patient_id";
        public const string ReferringPhysician = "study.referring_physician_name";

        /// <summary>
        /// Each physician has plain, id_utf8, ph_utf8, sb_utf8 and utf8 column variants that differ
        /// only by suffix.
        /// </summary>
        public const string ReferringPhysicianIdUtf8 = "study.referring_physician_id_utf8";
        public const string ReferringPhysicianPhUtf8 = "study.referring_physician_ph_utf8";
        public const string ReferringPhysicianSbUtf8 = "study.referring_physician_sb_utf8";
        public const string ReferringPhysicianUtf8 = "study.referring_physician_utf8";
        public const string ReportStudyInstanceUid = "report.study_instance_uid";
        public const string RequestingPhysician = "study.requesting_physician";

        public const string RequestingPhysicianIdUtf8 = "study.requesting_physician_id_utf8";
        public const string RequestingPhysicianPhUtf8 = "study.requesting_physician_ph_utf8";
        public const string RequestingPhysicianSbUtf8 = "study.requesting_physician_sb_utf8";
        public const string RequestingPhysicianUtf8 = "study.requesting_physician_utf8";

        /// <summary>
        /// These reuse the study and patient column names under the ris prefix, so only the prefix
        /// tells them apart from StudyUid, PatientId and GlobalPatientId.
        /// </summary>
        public const string RisStudyUid = "ris.study_uid";
        public const string RisPatientId = "ris.patient_id";
        public const string RisGlobalPatientId = "ris.global_patient_id";

        public const string StudyPatientLocation = "study.study_patient_location";
        public const string Verified = "study.date_time_verified";
        public const string CacheStudyData = "study.cache_study_data";
        public const string Status = "study.status";
    }

    // class for holding type names, DO NOT LOCALIZE!
    public class WorkListArrayColumnType
    {
        /// <summary>
        /// Every member except DicomString shares its name with a WorkListArrayColumnName constant,
        /// so a column key's type can be found under the same name.
        /// </summary>
        public const string BestLocation = "long";

        public const string DicomString = "dicom_string";

        /// <summary>
        /// Gsid, Gfid and CacheStudyData are static readonly rather than const because
        /// typeof(...).FullName is evaluated at run time. Their values are namespace-qualified type
        /// names, not the short tokens used by the other members.
        /// </summary>
        public static readonly string Gsid = typeof (ZenlaDex.Clinical.Data.GlobalStudyId).FullName;

        public static readonly string Gfid = typeof (GlobalFolderId).FullName;

        public const string StudyUid = "dicom_uid";

        public const string StudyRef = "long64";

        public const string PatientId = "dicom_id";

        /// <summary>
        /// PatientId and GlobalPatientId share dicom_id, and RisStudyUid shares dicom_uid with
        /// StudyUid.
        /// </summary>
        public const string GlobalPatientId = "dicom_id";

        public const string RisStudyUid = "dicom_uid";

        public static readonly string CacheStudyData = typeof (ZenlaDex.Pacs.Data.CacheStudyData).FullName;
    }
}
