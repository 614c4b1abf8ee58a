namespace ZenlaDex.Pacs.Data {
    
    
    public partial class TeachingFileData : global::System.Data.DataSet {
        
        public partial class DALTALIA_FOLDER_ITEMRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ITEM_COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.ITEM_COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ITEM_COMMENTS\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ITEM_COMMENTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ORIGINAL_REF {
                get {
                    return ((long)(this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REFColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ORIGINAL_PATIENT_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_PATIENT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ORIGINAL_PATIENT_ID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_PATIENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TF_COMMENT {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.TF_COMMENTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TF_COMMENT\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.TF_COMMENTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CLUSTER_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.CLUSTER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CLUSTER_ID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.CLUSTER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ORIGINAL_REF_CLUSTER_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REF_CLUSTER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ORIGINAL_REF_CLUSTER_ID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REF_CLUSTER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_UID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STUDY_UIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_UID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STUDY_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_NAME\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_ID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_UID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_UIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_UID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_BIRTH_DATE {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_BIRTH_DATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_BIRTH_DATE\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_BIRTH_DATEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_SEX {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_SEXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_SEX\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_SEXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_DESCRIPTION {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_DESCRIPTION\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SPECIALTY {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.SPECIALTYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SPECIALTY\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.SPECIALTYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BODY_PART {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.BODY_PARTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BODY_PART\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.BODY_PARTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_AGE {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_AGEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_AGE\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_AGEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_COMMENTS\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REASON_FOR_STUDY {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REASON_FOR_STUDY\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STATION_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STATION_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATION_NAME\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STATION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MODALITY {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.MODALITYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODALITY\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.MODALITYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_NAME_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAME_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_NAME_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAME_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_DESCRIPTION_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTION_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_DESCRIPTION_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTION_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REASON_FOR_STUDY_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDY_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REASON_FOR_STUDY_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDY_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_COMMENTS_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTS_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STUDY_COMMENTS_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTS_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TEACHING_FILE {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.TEACHING_FILEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TEACHING_FILE\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.TEACHING_FILEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PATIENT_HISTORY {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_HISTORYColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATIENT_HISTORY\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_HISTORYColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ORIGINAL_STUDY_UID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_STUDY_UIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ORIGINAL_STUDY_UID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_STUDY_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CONFIDENTIALITY_CODE {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.CONFIDENTIALITY_CODEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CONFIDENTIALITY_CODE\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.CONFIDENTIALITY_CODEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string INSTITUTION_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTION_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INSTITUTION_NAME\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string INSTITUTIONAL_DEPARTMENT_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTIONAL_DEPARTMENT_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INSTITUTIONAL_DEPARTMENT_NAME\' in table \'DALTALIA_FOLDER_ITEM\' is" +
                                " DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTIONAL_DEPARTMENT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIANColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIANColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_SB_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_SB_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_SB_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_SB_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_ID_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_ID_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_ID_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_ID_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_PH_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_PH_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_PH_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_PH_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REFERRING_PHYSICIAN_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REFERRING_PHYSICIAN_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIANColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIANColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_SB_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_SB_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_SB_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' i" +
                                "s DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_SB_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_ID_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_ID_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_ID_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' i" +
                                "s DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_ID_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_PH_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_PH_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_PH_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' i" +
                                "s DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_PH_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string REQUESTING_PHYSICIAN_UTF8 {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_UTF8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'REQUESTING_PHYSICIAN_UTF8\' in table \'DALTALIA_FOLDER_ITEM\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_UTF8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CURRENT_PATIENT_LOCATION {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.CURRENT_PATIENT_LOCATIONColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CURRENT_PATIENT_LOCATION\' in table \'DALTALIA_FOLDER_ITEM\' is D" +
                                "BNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.CURRENT_PATIENT_LOCATIONColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DATE_TIME_VERIFIED {
                get {
                    try {
                        return ((int)(this[this.tableDALTALIA_FOLDER_ITEM.DATE_TIME_VERIFIEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DATE_TIME_VERIFIED\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.DATE_TIME_VERIFIEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GSID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.GSIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GSID\' in table \'DALTALIA_FOLDER_ITEM\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.GSIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsITEM_COMMENTSNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.ITEM_COMMENTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetITEM_COMMENTSNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.ITEM_COMMENTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsORIGINAL_PATIENT_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_PATIENT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetORIGINAL_PATIENT_IDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_PATIENT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTF_COMMENTNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.TF_COMMENTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTF_COMMENTNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.TF_COMMENTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCLUSTER_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.CLUSTER_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCLUSTER_IDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.CLUSTER_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsORIGINAL_REF_CLUSTER_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REF_CLUSTER_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetORIGINAL_REF_CLUSTER_IDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_REF_CLUSTER_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_UIDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STUDY_UIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_UIDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.STUDY_UIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAMENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAMENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_IDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_UIDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_UIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_UIDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_UIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_BIRTH_DATENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_BIRTH_DATEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_BIRTH_DATENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_BIRTH_DATEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_SEXNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_SEXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_SEXNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_SEXColumn] = global::System.Convert.DBNull;
            }
        }
    }
}

#pragma warning restore 1591
