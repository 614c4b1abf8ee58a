#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class WYSIWYGConfigData : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class DOSR_STUDYRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ADMITTING_DIAG_DESCRIPTION {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.ADMITTING_DIAG_DESCRIPTIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ADMITTING_DIAG_DESCRIPTION\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.ADMITTING_DIAG_DESCRIPTIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_AGE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PATIENT_AGEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_AGE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PATIENT_AGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_COMMENTS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_COMMENTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_HISTORY {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PATIENT_HISTORYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_HISTORY\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PATIENT_HISTORYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REASON_FOR_STUDY {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REASON_FOR_STUDYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REASON_FOR_STUDY\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REASON_FOR_STUDYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERENCED_STUDY_UIDS {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REFERENCED_STUDY_UIDSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERENCED_STUDY_UIDS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REFERENCED_STUDY_UIDSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PERFORMING_PHYSICIAN {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PERFORMING_PHYSICIANColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PERFORMING_PHYSICIAN\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PERFORMING_PHYSICIANColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OPERATOR_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.OPERATOR_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OPERATOR_NAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.OPERATOR_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PHYSICIAN_READING_STUDY {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PHYSICIAN_READING_STUDYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PHYSICIAN_READING_STUDY\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PHYSICIAN_READING_STUDYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STATION_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STATION_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATION_NAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STATION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string INSTITUTION_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.INSTITUTION_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INSTITUTION_NAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.INSTITUTION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string INSTITUTIONAL_DEPARTMENT_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.INSTITUTIONAL_DEPARTMENT_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INSTITUTIONAL_DEPARTMENT_NAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.INSTITUTIONAL_DEPARTMENT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DEPARTMENT_REF {
                get {
                    try {
                        return ((long)(this[this.tableDOSR_STUDY.DEPARTMENT_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DEPARTMENT_REF\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.DEPARTMENT_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MILITARY_RANK {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.MILITARY_RANKColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MILITARY_RANK\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.MILITARY_RANKColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BRANCH_OF_SERVICE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.BRANCH_OF_SERVICEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BRANCH_OF_SERVICE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.BRANCH_OF_SERVICEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_PRIORITY_ID {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_PRIORITY_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_PRIORITY_ID\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_PRIORITY_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BODY_PART_EXAMINED {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.BODY_PART_EXAMINEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BODY_PART_EXAMINED\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.BODY_PART_EXAMINEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SOURCE_CALLING_TITLE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.SOURCE_CALLING_TITLEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SOURCE_CALLING_TITLE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.SOURCE_CALLING_TITLEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SOURCE_CALLED_TITLE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.SOURCE_CALLED_TITLEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SOURCE_CALLED_TITLE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.SOURCE_CALLED_TITLEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MODALITY {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.MODALITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODALITY\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.MODALITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_IMAGES {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_IMAGESColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_IMAGES\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_IMAGESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_OBJECTS {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_OBJECTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_OBJECTS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_OBJECTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_FRAMES {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_FRAMESColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_FRAMES\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_FRAMESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HAS_MULTIFRAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.HAS_MULTIFRAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HAS_MULTIFRAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.HAS_MULTIFRAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_TAGGED_OBJECTS {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_TAGGED_OBJECTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_TAGGED_OBJECTS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_TAGGED_OBJECTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_STATUS_ID {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_STATUS_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_STATUS_ID\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_STATUS_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATE_TIME_VERIFIED {
                get {
                    return ((int)(this[this.tableDOSR_STUDY.DATE_TIME_VERIFIEDColumn]));
                }
                set {
                    this[this.tableDOSR_STUDY.DATE_TIME_VERIFIEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATE_TIME_CLOSED {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.DATE_TIME_CLOSEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DATE_TIME_CLOSED\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.DATE_TIME_CLOSEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATE_TIME_PROTECTED_EXPIRES {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.DATE_TIME_PROTECTED_EXPIRESColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DATE_TIME_PROTECTED_EXPIRES\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.DATE_TIME_PROTECTED_EXPIRESColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STATUS {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STATUSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATUS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STATUSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long GROUP_REF {
                get {
                    try {
                        return ((long)(this[this.tableDOSR_STUDY.GROUP_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GROUP_REF\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.GROUP_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SUMMARY_SERIES_REF {
                get {
                    try {
                        return ((long)(this[this.tableDOSR_STUDY.SUMMARY_SERIES_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SUMMARY_SERIES_REF\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.SUMMARY_SERIES_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IS_CACHED {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.IS_CACHEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_CACHED\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.IS_CACHEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ARCHIVE_FLAG {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.ARCHIVE_FLAGColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ARCHIVE_FLAG\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.ARCHIVE_FLAGColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ARCHIVE_MULTIFRAME {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.ARCHIVE_MULTIFRAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ARCHIVE_MULTIFRAME\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.ARCHIVE_MULTIFRAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_PENDING_STORAGE_COMMIT {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_PENDING_STORAGE_COMMITColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_PENDING_STORAGE_COMMIT\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_PENDING_STORAGE_COMMITColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_FAILED_STORAGE_COMMIT {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_FAILED_STORAGE_COMMITColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_FAILED_STORAGE_COMMIT\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_FAILED_STORAGE_COMMITColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NUM_CONFLICTS {
                get {
                    try {
                        return ((int)(this[this.tableDOSR_STUDY.NUM_CONFLICTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NUM_CONFLICTS\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.NUM_CONFLICTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SPECIFIC_CHARACTER_SET {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.SPECIFIC_CHARACTER_SETColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SPECIFIC_CHARACTER_SET\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.SPECIFIC_CHARACTER_SETColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CONFIDENTIALITY_CODE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.CONFIDENTIALITY_CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CONFIDENTIALITY_CODE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.CONFIDENTIALITY_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FACILITY_CODE {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.FACILITY_CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FACILITY_CODE\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.FACILITY_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_ACCOUNT_NUMBER {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PATIENT_ACCOUNT_NUMBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_ACCOUNT_NUMBER\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PATIENT_ACCOUNT_NUMBERColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IS_SUMMARY_STUDY {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.IS_SUMMARY_STUDYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_SUMMARY_STUDY\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.IS_SUMMARY_STUDYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_PATIENT_LOCATION {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_PATIENT_LOCATIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_PATIENT_LOCATION\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_PATIENT_LOCATIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_NAME_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_NAME_UTF8\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_NAME_UTF8_ENC {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8_ENCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_NAME_UTF8_ENC\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8_ENCColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_DESCRIPTION_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_DESCRIPTION_UTF8\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_DESCRIPTION_UTF8_ENC {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8_ENCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_DESCRIPTION_UTF8_ENC\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8_ENCColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_UTF8\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_UTF8_ENC {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8_ENCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_UTF8_ENC\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8_ENCColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_UTF8\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_UTF8_ENC {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8_ENCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_UTF8_ENC\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8_ENCColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PERFORMING_PHYSICIAN_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PERFORMING_PHYSICIAN_UTF8\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PERFORMING_PHYSICIAN_UTF8_ENC {
                get {
                    try {
                        return ((string)(this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8_ENCColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PERFORMING_PHYSICIAN_UTF8_ENC\' in table \'DOSR_STUDY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8_ENCColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
