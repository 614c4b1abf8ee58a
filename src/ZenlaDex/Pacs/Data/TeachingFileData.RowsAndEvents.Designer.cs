namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TeachingFileData : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class DALTALIA_FOLDER_ITEMRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_DESCRIPTIONNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTIONColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_DESCRIPTIONNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTIONColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSPECIALTYNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.SPECIALTYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSPECIALTYNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.SPECIALTYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBODY_PARTNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.BODY_PARTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBODY_PARTNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.BODY_PARTColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_AGENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_AGEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_AGENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_AGEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_COMMENTSNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_COMMENTSNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREASON_FOR_STUDYNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREASON_FOR_STUDYNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATION_NAMENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STATION_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATION_NAMENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.STATION_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODALITYNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.MODALITYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODALITYNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.MODALITYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAME_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_NAME_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_DESCRIPTION_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTION_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_DESCRIPTION_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.STUDY_DESCRIPTION_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREASON_FOR_STUDY_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDY_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREASON_FOR_STUDY_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REASON_FOR_STUDY_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_COMMENTS_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTS_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_COMMENTS_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.STUDY_COMMENTS_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTEACHING_FILENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.TEACHING_FILEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTEACHING_FILENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.TEACHING_FILEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_HISTORYNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.PATIENT_HISTORYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_HISTORYNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.PATIENT_HISTORYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsORIGINAL_STUDY_UIDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_STUDY_UIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetORIGINAL_STUDY_UIDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.ORIGINAL_STUDY_UIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCONFIDENTIALITY_CODENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.CONFIDENTIALITY_CODEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCONFIDENTIALITY_CODENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.CONFIDENTIALITY_CODEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsINSTITUTION_NAMENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.INSTITUTION_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetINSTITUTION_NAMENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTION_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsINSTITUTIONAL_DEPARTMENT_NAMENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.INSTITUTIONAL_DEPARTMENT_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetINSTITUTIONAL_DEPARTMENT_NAMENull() {
                this[this.tableDALTALIA_FOLDER_ITEM.INSTITUTIONAL_DEPARTMENT_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIANNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIANColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIANNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIANColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_SB_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_SB_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_ID_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_ID_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_PH_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_PH_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_PH_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REFERRING_PHYSICIAN_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIANNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIANColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIANNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIANColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_SB_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_SB_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_ID_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_ID_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_PH_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_PH_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_PH_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_UTF8Null() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_UTF8Null() {
                this[this.tableDALTALIA_FOLDER_ITEM.REQUESTING_PHYSICIAN_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCURRENT_PATIENT_LOCATIONNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.CURRENT_PATIENT_LOCATIONColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCURRENT_PATIENT_LOCATIONNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.CURRENT_PATIENT_LOCATIONColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDATE_TIME_VERIFIEDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.DATE_TIME_VERIFIEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDATE_TIME_VERIFIEDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.DATE_TIME_VERIFIEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGSIDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER_ITEM.GSIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGSIDNull() {
                this[this.tableDALTALIA_FOLDER_ITEM.GSIDColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class BANNED_STATION_DATARow : global::System.Data.DataRow {
            
            private BANNED_STATION_DATADataTable tableBANNED_STATION_DATA;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BANNED_STATION_DATARow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBANNED_STATION_DATA = ((BANNED_STATION_DATADataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long STATION_REF {
                get {
                    return ((long)(this[this.tableBANNED_STATION_DATA.STATION_REFColumn]));
                }
                set {
                    this[this.tableBANNED_STATION_DATA.STATION_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STATION_NAME {
                get {
                    return ((string)(this[this.tableBANNED_STATION_DATA.STATION_NAMEColumn]));
                }
                set {
                    this[this.tableBANNED_STATION_DATA.STATION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ALIAS {
                get {
                    return ((string)(this[this.tableBANNED_STATION_DATA.ALIASColumn]));
                }
                set {
                    this[this.tableBANNED_STATION_DATA.ALIASColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DEPARTMENT_REF {
                get {
                    try {
                        return ((long)(this[this.tableBANNED_STATION_DATA.DEPARTMENT_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DEPARTMENT_REF\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.DEPARTMENT_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DEPARTMENT_NAME {
                get {
                    try {
                        return ((string)(this[this.tableBANNED_STATION_DATA.DEPARTMENT_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DEPARTMENT_NAME\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.DEPARTMENT_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string INSTITUTION_NAME {
                get {
                    try {
                        return ((string)(this[this.tableBANNED_STATION_DATA.INSTITUTION_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INSTITUTION_NAME\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.INSTITUTION_NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long BANNED_STATION_REF {
                get {
                    try {
                        return ((long)(this[this.tableBANNED_STATION_DATA.BANNED_STATION_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BANNED_STATION_REF\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.BANNED_STATION_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CLUSTER_ID {
                get {
                    try {
                        return ((string)(this[this.tableBANNED_STATION_DATA.CLUSTER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CLUSTER_ID\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.CLUSTER_IDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IS_BANNED {
                get {
                    try {
                        return ((string)(this[this.tableBANNED_STATION_DATA.IS_BANNEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IS_BANNED\' in table \'BANNED_STATION_DATA\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBANNED_STATION_DATA.IS_BANNEDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDEPARTMENT_REFNull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.DEPARTMENT_REFColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDEPARTMENT_REFNull() {
                this[this.tableBANNED_STATION_DATA.DEPARTMENT_REFColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDEPARTMENT_NAMENull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.DEPARTMENT_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDEPARTMENT_NAMENull() {
                this[this.tableBANNED_STATION_DATA.DEPARTMENT_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsINSTITUTION_NAMENull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.INSTITUTION_NAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetINSTITUTION_NAMENull() {
                this[this.tableBANNED_STATION_DATA.INSTITUTION_NAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBANNED_STATION_REFNull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.BANNED_STATION_REFColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBANNED_STATION_REFNull() {
                this[this.tableBANNED_STATION_DATA.BANNED_STATION_REFColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCLUSTER_IDNull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.CLUSTER_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCLUSTER_IDNull() {
                this[this.tableBANNED_STATION_DATA.CLUSTER_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_BANNEDNull() {
                return this.IsNull(this.tableBANNED_STATION_DATA.IS_BANNEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_BANNEDNull() {
                this[this.tableBANNED_STATION_DATA.IS_BANNEDColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DOSR_OBJECTRow : global::System.Data.DataRow {
            
            private DOSR_OBJECTDataTable tableDOSR_OBJECT;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DOSR_OBJECTRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDOSR_OBJECT = ((DOSR_OBJECTDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long OBJECT_REF {
                get {
                    return ((long)(this[this.tableDOSR_OBJECT.OBJECT_REFColumn]));
                }
                set {
                    this[this.tableDOSR_OBJECT.OBJECT_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long STUDY_REF {
                get {
                    return ((long)(this[this.tableDOSR_OBJECT.STUDY_REFColumn]));
                }
                set {
                    this[this.tableDOSR_OBJECT.STUDY_REFColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DOSR_STUDYRow : global::System.Data.DataRow {
            
            private DOSR_STUDYDataTable tableDOSR_STUDY;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DOSR_STUDYRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDOSR_STUDY = ((DOSR_STUDYDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long STUDY_REF {
                get {
                    return ((long)(this[this.tableDOSR_STUDY.STUDY_REFColumn]));
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_REFColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STUDY_UID {
                get {
                    return ((string)(this[this.tableDOSR_STUDY.STUDY_UIDColumn]));
                }
                set {
                    this[this.tableDOSR_STUDY.STUDY_UIDColumn] = value;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DALTALIA_FOLDERRowChangeEvent : global::System.EventArgs {
            
            private DALTALIA_FOLDERRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDERRowChangeEvent(DALTALIA_FOLDERRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDERRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DALTALIA_FOLDER_ITEMRowChangeEvent : global::System.EventArgs {
            
            private DALTALIA_FOLDER_ITEMRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMRowChangeEvent(DALTALIA_FOLDER_ITEMRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BANNED_STATION_DATARowChangeEvent : global::System.EventArgs {
            
            private BANNED_STATION_DATARow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATARowChangeEvent(BANNED_STATION_DATARow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATARow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DOSR_OBJECTRowChangeEvent : global::System.EventArgs {
            
            private DOSR_OBJECTRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_OBJECTRowChangeEvent(DOSR_OBJECTRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_OBJECTRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DOSR_STUDYRowChangeEvent : global::System.EventArgs {
            
            private DOSR_STUDYRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRowChangeEvent(DOSR_STUDYRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void BANNED_STATION_DATARowChangeEventHandler(object sender, BANNED_STATION_DATARowChangeEvent e);
        
        public delegate void DOSR_OBJECTRowChangeEventHandler(object sender, DOSR_OBJECTRowChangeEvent e);
        
        public delegate void DOSR_STUDYRowChangeEventHandler(object sender, DOSR_STUDYRowChangeEvent e);
        
        public delegate void DALTALIA_FOLDERRowChangeEventHandler(object sender, DALTALIA_FOLDERRowChangeEvent e);
        
        public delegate void DALTALIA_FOLDER_ITEMRowChangeEventHandler(object sender, DALTALIA_FOLDER_ITEMRowChangeEvent e);
    }
}

#pragma warning restore 1591
