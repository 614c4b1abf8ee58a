namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class WYSIWYGConfigData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DOSR_STUDYRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSOURCE_CALLED_TITLENull() {
                return this.IsNull(this.tableDOSR_STUDY.SOURCE_CALLED_TITLEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSOURCE_CALLED_TITLENull() {
                this[this.tableDOSR_STUDY.SOURCE_CALLED_TITLEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODALITYNull() {
                return this.IsNull(this.tableDOSR_STUDY.MODALITYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODALITYNull() {
                this[this.tableDOSR_STUDY.MODALITYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_IMAGESNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_IMAGESColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_IMAGESNull() {
                this[this.tableDOSR_STUDY.NUM_IMAGESColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_OBJECTSNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_OBJECTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_OBJECTSNull() {
                this[this.tableDOSR_STUDY.NUM_OBJECTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_FRAMESNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_FRAMESColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_FRAMESNull() {
                this[this.tableDOSR_STUDY.NUM_FRAMESColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHAS_MULTIFRAMENull() {
                return this.IsNull(this.tableDOSR_STUDY.HAS_MULTIFRAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHAS_MULTIFRAMENull() {
                this[this.tableDOSR_STUDY.HAS_MULTIFRAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_TAGGED_OBJECTSNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_TAGGED_OBJECTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_TAGGED_OBJECTSNull() {
                this[this.tableDOSR_STUDY.NUM_TAGGED_OBJECTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_STATUS_IDNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_STATUS_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_STATUS_IDNull() {
                this[this.tableDOSR_STUDY.STUDY_STATUS_IDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDATE_TIME_CLOSEDNull() {
                return this.IsNull(this.tableDOSR_STUDY.DATE_TIME_CLOSEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDATE_TIME_CLOSEDNull() {
                this[this.tableDOSR_STUDY.DATE_TIME_CLOSEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDATE_TIME_PROTECTED_EXPIRESNull() {
                return this.IsNull(this.tableDOSR_STUDY.DATE_TIME_PROTECTED_EXPIRESColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDATE_TIME_PROTECTED_EXPIRESNull() {
                this[this.tableDOSR_STUDY.DATE_TIME_PROTECTED_EXPIRESColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATUSNull() {
                return this.IsNull(this.tableDOSR_STUDY.STATUSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATUSNull() {
                this[this.tableDOSR_STUDY.STATUSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGROUP_REFNull() {
                return this.IsNull(this.tableDOSR_STUDY.GROUP_REFColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGROUP_REFNull() {
                this[this.tableDOSR_STUDY.GROUP_REFColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSUMMARY_SERIES_REFNull() {
                return this.IsNull(this.tableDOSR_STUDY.SUMMARY_SERIES_REFColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSUMMARY_SERIES_REFNull() {
                this[this.tableDOSR_STUDY.SUMMARY_SERIES_REFColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_CACHEDNull() {
                return this.IsNull(this.tableDOSR_STUDY.IS_CACHEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_CACHEDNull() {
                this[this.tableDOSR_STUDY.IS_CACHEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsARCHIVE_FLAGNull() {
                return this.IsNull(this.tableDOSR_STUDY.ARCHIVE_FLAGColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetARCHIVE_FLAGNull() {
                this[this.tableDOSR_STUDY.ARCHIVE_FLAGColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsARCHIVE_MULTIFRAMENull() {
                return this.IsNull(this.tableDOSR_STUDY.ARCHIVE_MULTIFRAMEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetARCHIVE_MULTIFRAMENull() {
                this[this.tableDOSR_STUDY.ARCHIVE_MULTIFRAMEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_PENDING_STORAGE_COMMITNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_PENDING_STORAGE_COMMITColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_PENDING_STORAGE_COMMITNull() {
                this[this.tableDOSR_STUDY.NUM_PENDING_STORAGE_COMMITColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_FAILED_STORAGE_COMMITNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_FAILED_STORAGE_COMMITColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_FAILED_STORAGE_COMMITNull() {
                this[this.tableDOSR_STUDY.NUM_FAILED_STORAGE_COMMITColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNUM_CONFLICTSNull() {
                return this.IsNull(this.tableDOSR_STUDY.NUM_CONFLICTSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNUM_CONFLICTSNull() {
                this[this.tableDOSR_STUDY.NUM_CONFLICTSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSPECIFIC_CHARACTER_SETNull() {
                return this.IsNull(this.tableDOSR_STUDY.SPECIFIC_CHARACTER_SETColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSPECIFIC_CHARACTER_SETNull() {
                this[this.tableDOSR_STUDY.SPECIFIC_CHARACTER_SETColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCONFIDENTIALITY_CODENull() {
                return this.IsNull(this.tableDOSR_STUDY.CONFIDENTIALITY_CODEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCONFIDENTIALITY_CODENull() {
                this[this.tableDOSR_STUDY.CONFIDENTIALITY_CODEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFACILITY_CODENull() {
                return this.IsNull(this.tableDOSR_STUDY.FACILITY_CODEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFACILITY_CODENull() {
                this[this.tableDOSR_STUDY.FACILITY_CODEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_ACCOUNT_NUMBERNull() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_ACCOUNT_NUMBERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_ACCOUNT_NUMBERNull() {
                this[this.tableDOSR_STUDY.PATIENT_ACCOUNT_NUMBERColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIS_SUMMARY_STUDYNull() {
                return this.IsNull(this.tableDOSR_STUDY.IS_SUMMARY_STUDYColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIS_SUMMARY_STUDYNull() {
                this[this.tableDOSR_STUDY.IS_SUMMARY_STUDYColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_PATIENT_LOCATIONNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_PATIENT_LOCATIONColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_PATIENT_LOCATIONNull() {
                this[this.tableDOSR_STUDY.STUDY_PATIENT_LOCATIONColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_NAME_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_UTF8Null() {
                this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_NAME_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.PATIENT_NAME_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_DESCRIPTION_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_DESCRIPTION_UTF8Null() {
                this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_DESCRIPTION_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_DESCRIPTION_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.STUDY_DESCRIPTION_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_UTF8Null() {
                this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_UTF8Null() {
                this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPERFORMING_PHYSICIAN_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPERFORMING_PHYSICIAN_UTF8Null() {
                this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPERFORMING_PHYSICIAN_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPERFORMING_PHYSICIAN_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREASON_FOR_STUDY_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REASON_FOR_STUDY_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREASON_FOR_STUDY_UTF8Null() {
                this[this.tableDOSR_STUDY.REASON_FOR_STUDY_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_COMMENTS_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_COMMENTS_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_COMMENTS_UTF8Null() {
                this[this.tableDOSR_STUDY.STUDY_COMMENTS_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREASON_FOR_STUDY_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.REASON_FOR_STUDY_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREASON_FOR_STUDY_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.REASON_FOR_STUDY_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREASON_FOR_STUDY_VERIFIEDNull() {
                return this.IsNull(this.tableDOSR_STUDY.REASON_FOR_STUDY_VERIFIEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREASON_FOR_STUDY_VERIFIEDNull() {
                this[this.tableDOSR_STUDY.REASON_FOR_STUDY_VERIFIEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_COMMENTS_UTF8_ENCNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_COMMENTS_UTF8_ENCColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_COMMENTS_UTF8_ENCNull() {
                this[this.tableDOSR_STUDY.STUDY_COMMENTS_UTF8_ENCColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_COMMENTS_VERIFIEDNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_COMMENTS_VERIFIEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_COMMENTS_VERIFIEDNull() {
                this[this.tableDOSR_STUDY.STUDY_COMMENTS_VERIFIEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTEACHING_FILENull() {
                return this.IsNull(this.tableDOSR_STUDY.TEACHING_FILEColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTEACHING_FILENull() {
                this[this.tableDOSR_STUDY.TEACHING_FILEColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTUDY_LOCKEDNull() {
                return this.IsNull(this.tableDOSR_STUDY.STUDY_LOCKEDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTUDY_LOCKEDNull() {
                this[this.tableDOSR_STUDY.STUDY_LOCKEDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLOSSY_COMPRESSED_STATUSNull() {
                return this.IsNull(this.tableDOSR_STUDY.LOSSY_COMPRESSED_STATUSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLOSSY_COMPRESSED_STATUSNull() {
                this[this.tableDOSR_STUDY.LOSSY_COMPRESSED_STATUSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_SB_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_NAME_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_SB_UTF8Null() {
                this[this.tableDOSR_STUDY.PATIENT_NAME_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_ID_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_NAME_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_ID_UTF8Null() {
                this[this.tableDOSR_STUDY.PATIENT_NAME_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIENT_NAME_PH_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PATIENT_NAME_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIENT_NAME_PH_UTF8Null() {
                this[this.tableDOSR_STUDY.PATIENT_NAME_PH_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_SB_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REFERRING_PHYSICIAN_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_SB_UTF8Null() {
                this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_ID_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REFERRING_PHYSICIAN_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_ID_UTF8Null() {
                this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREFERRING_PHYSICIAN_PH_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REFERRING_PHYSICIAN_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREFERRING_PHYSICIAN_PH_UTF8Null() {
                this[this.tableDOSR_STUDY.REFERRING_PHYSICIAN_PH_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_SB_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_SB_UTF8Null() {
                this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_ID_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_ID_UTF8Null() {
                this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsREQUESTING_PHYSICIAN_PH_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetREQUESTING_PHYSICIAN_PH_UTF8Null() {
                this[this.tableDOSR_STUDY.REQUESTING_PHYSICIAN_PH_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPERFORMING_PHYSICIAN_SB_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_SB_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPERFORMING_PHYSICIAN_SB_UTF8Null() {
                this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_SB_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPERFORMING_PHYSICIAN_ID_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_ID_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPERFORMING_PHYSICIAN_ID_UTF8Null() {
                this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_ID_UTF8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPERFORMING_PHYSICIAN_PH_UTF8Null() {
                return this.IsNull(this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_PH_UTF8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPERFORMING_PHYSICIAN_PH_UTF8Null() {
                this[this.tableDOSR_STUDY.PERFORMING_PHYSICIAN_PH_UTF8Column] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FilmSizesRowChangeEvent : global::System.EventArgs {
            
            private FilmSizesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesRowChangeEvent(FilmSizesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesRow Row {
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
        public class TemplatesRowChangeEvent : global::System.EventArgs {
            
            private TemplatesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesRowChangeEvent(TemplatesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesRow Row {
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
        public class TextAreaAttribuesRowChangeEvent : global::System.EventArgs {
            
            private TextAreaAttribuesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesRowChangeEvent(TextAreaAttribuesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesRow Row {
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
        public class TemplateMatrixRowChangeEvent : global::System.EventArgs {
            
            private TemplateMatrixRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixRowChangeEvent(TemplateMatrixRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixRow Row {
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
        public class OrientationRowChangeEvent : global::System.EventArgs {
            
            private OrientationRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationRowChangeEvent(OrientationRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationRow Row {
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
    }
}
#pragma warning restore 1591
