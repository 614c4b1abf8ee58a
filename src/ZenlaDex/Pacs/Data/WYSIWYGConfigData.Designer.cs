#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("WYSIWYGConfigData")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class WYSIWYGConfigData : global::System.Data.DataSet {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class DOSR_STUDYDataTable : global::System.Data.TypedTableBase<DOSR_STUDYRow> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSTUDY_REF = new global::System.Data.DataColumn("STUDY_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_REF);
                this.columnDATE_TIME_CREATED = new global::System.Data.DataColumn("DATE_TIME_CREATED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_CREATED);
                this.columnDATE_TIME_MODIFIED = new global::System.Data.DataColumn("DATE_TIME_MODIFIED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_MODIFIED);
                this.columnPATIENT_ID = new global::System.Data.DataColumn("PATIENT_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_ID);
                this.columnPATIENT_UID = new global::System.Data.DataColumn("PATIENT_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_UID);
                this.columnPATIENT_NAME = new global::System.Data.DataColumn("PATIENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME);
                this.columnPATIENT_BIRTH_DATE = new global::System.Data.DataColumn("PATIENT_BIRTH_DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_BIRTH_DATE);
                this.columnPATIENT_SEX = new global::System.Data.DataColumn("PATIENT_SEX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_SEX);
                this.columnOTHER_PATIENT_IDS = new global::System.Data.DataColumn("OTHER_PATIENT_IDS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOTHER_PATIENT_IDS);
                this.columnGLOBAL_PATIENT_ID = new global::System.Data.DataColumn("GLOBAL_PATIENT_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGLOBAL_PATIENT_ID);
                this.columnCURRENT_PATIENT_LOCATION = new global::System.Data.DataColumn("CURRENT_PATIENT_LOCATION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCURRENT_PATIENT_LOCATION);
                this.columnSTUDY_UID = new global::System.Data.DataColumn("STUDY_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_UID);
                this.columnSTUDY_ID = new global::System.Data.DataColumn("STUDY_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_ID);
                this.columnREQUESTED_PROCEDURE_ID = new global::System.Data.DataColumn("REQUESTED_PROCEDURE_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTED_PROCEDURE_ID);
                this.columnSTUDY_DATE = new global::System.Data.DataColumn("STUDY_DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DATE);
                this.columnSTUDY_TIME = new global::System.Data.DataColumn("STUDY_TIME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_TIME);
                this.columnPARENT_STUDY_DATE = new global::System.Data.DataColumn("PARENT_STUDY_DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARENT_STUDY_DATE);
                this.columnPARENT_STUDY_TIME = new global::System.Data.DataColumn("PARENT_STUDY_TIME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARENT_STUDY_TIME);
                this.columnACCESSION_NUMBER = new global::System.Data.DataColumn("ACCESSION_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnACCESSION_NUMBER);
                this.columnDEPARTMENT_VISIT_NUMBER = new global::System.Data.DataColumn("DEPARTMENT_VISIT_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEPARTMENT_VISIT_NUMBER);
                this.columnSTUDY_DESCRIPTION = new global::System.Data.DataColumn("STUDY_DESCRIPTION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DESCRIPTION);
                this.columnREQUESTED_PROCEDURE_CODE = new global::System.Data.DataColumn("REQUESTED_PROCEDURE_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTED_PROCEDURE_CODE);
                this.columnSPECIALTY = new global::System.Data.DataColumn("SPECIALTY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECIALTY);
                this.columnBODY_PART = new global::System.Data.DataColumn("BODY_PART", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBODY_PART);
                this.columnREFERRING_PHYSICIAN = new global::System.Data.DataColumn("REFERRING_PHYSICIAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN);
                this.columnREQUESTING_PHYSICIAN = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN);
                this.columnREQUESTING_SERVICE = new global::System.Data.DataColumn("REQUESTING_SERVICE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_SERVICE);
                this.columnADMITTING_DIAG_DESCRIPTION = new global::System.Data.DataColumn("ADMITTING_DIAG_DESCRIPTION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnADMITTING_DIAG_DESCRIPTION);
                this.columnPATIENT_AGE = new global::System.Data.DataColumn("PATIENT_AGE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_AGE);
                this.columnSTUDY_COMMENTS = new global::System.Data.DataColumn("STUDY_COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS);
                this.columnPATIENT_HISTORY = new global::System.Data.DataColumn("PATIENT_HISTORY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_HISTORY);
                this.columnREASON_FOR_STUDY = new global::System.Data.DataColumn("REASON_FOR_STUDY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY);
                this.columnREFERENCED_STUDY_UIDS = new global::System.Data.DataColumn("REFERENCED_STUDY_UIDS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERENCED_STUDY_UIDS);
                this.columnPERFORMING_PHYSICIAN = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN);
                this.columnOPERATOR_NAME = new global::System.Data.DataColumn("OPERATOR_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOPERATOR_NAME);
                this.columnPHYSICIAN_READING_STUDY = new global::System.Data.DataColumn("PHYSICIAN_READING_STUDY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPHYSICIAN_READING_STUDY);
                this.columnSTATION_NAME = new global::System.Data.DataColumn("STATION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATION_NAME);
                this.columnINSTITUTION_NAME = new global::System.Data.DataColumn("INSTITUTION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINSTITUTION_NAME);
                this.columnINSTITUTIONAL_DEPARTMENT_NAME = new global::System.Data.DataColumn("INSTITUTIONAL_DEPARTMENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINSTITUTIONAL_DEPARTMENT_NAME);
                this.columnDEPARTMENT_REF = new global::System.Data.DataColumn("DEPARTMENT_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEPARTMENT_REF);
                this.columnMILITARY_RANK = new global::System.Data.DataColumn("MILITARY_RANK", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMILITARY_RANK);
                this.columnBRANCH_OF_SERVICE = new global::System.Data.DataColumn("BRANCH_OF_SERVICE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBRANCH_OF_SERVICE);
                this.columnSTUDY_PRIORITY_ID = new global::System.Data.DataColumn("STUDY_PRIORITY_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_PRIORITY_ID);
                this.columnBODY_PART_EXAMINED = new global::System.Data.DataColumn("BODY_PART_EXAMINED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBODY_PART_EXAMINED);
                this.columnSOURCE_CALLING_TITLE = new global::System.Data.DataColumn("SOURCE_CALLING_TITLE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSOURCE_CALLING_TITLE);
                this.columnSOURCE_CALLED_TITLE = new global::System.Data.DataColumn("SOURCE_CALLED_TITLE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSOURCE_CALLED_TITLE);
                this.columnMODALITY = new global::System.Data.DataColumn("MODALITY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODALITY);
                this.columnNUM_IMAGES = new global::System.Data.DataColumn("NUM_IMAGES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_IMAGES);
                this.columnNUM_OBJECTS = new global::System.Data.DataColumn("NUM_OBJECTS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_OBJECTS);
                this.columnNUM_FRAMES = new global::System.Data.DataColumn("NUM_FRAMES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_FRAMES);
                this.columnHAS_MULTIFRAME = new global::System.Data.DataColumn("HAS_MULTIFRAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHAS_MULTIFRAME);
                this.columnNUM_TAGGED_OBJECTS = new global::System.Data.DataColumn("NUM_TAGGED_OBJECTS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_TAGGED_OBJECTS);
                this.columnSTUDY_STATUS_ID = new global::System.Data.DataColumn("STUDY_STATUS_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_STATUS_ID);
                this.columnDATE_TIME_VERIFIED = new global::System.Data.DataColumn("DATE_TIME_VERIFIED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_VERIFIED);
                this.columnDATE_TIME_CLOSED = new global::System.Data.DataColumn("DATE_TIME_CLOSED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_CLOSED);
                this.columnDATE_TIME_PROTECTED_EXPIRES = new global::System.Data.DataColumn("DATE_TIME_PROTECTED_EXPIRES", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_PROTECTED_EXPIRES);
                this.columnSTATUS = new global::System.Data.DataColumn("STATUS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATUS);
                this.columnGROUP_REF = new global::System.Data.DataColumn("GROUP_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGROUP_REF);
                this.columnSUMMARY_SERIES_REF = new global::System.Data.DataColumn("SUMMARY_SERIES_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSUMMARY_SERIES_REF);
                this.columnIS_CACHED = new global::System.Data.DataColumn("IS_CACHED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_CACHED);
                this.columnARCHIVE_FLAG = new global::System.Data.DataColumn("ARCHIVE_FLAG", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnARCHIVE_FLAG);
                this.columnARCHIVE_MULTIFRAME = new global::System.Data.DataColumn("ARCHIVE_MULTIFRAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnARCHIVE_MULTIFRAME);
                this.columnNUM_PENDING_STORAGE_COMMIT = new global::System.Data.DataColumn("NUM_PENDING_STORAGE_COMMIT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_PENDING_STORAGE_COMMIT);
                this.columnNUM_FAILED_STORAGE_COMMIT = new global::System.Data.DataColumn("NUM_FAILED_STORAGE_COMMIT", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_FAILED_STORAGE_COMMIT);
                this.columnNUM_CONFLICTS = new global::System.Data.DataColumn("NUM_CONFLICTS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNUM_CONFLICTS);
                this.columnSPECIFIC_CHARACTER_SET = new global::System.Data.DataColumn("SPECIFIC_CHARACTER_SET", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECIFIC_CHARACTER_SET);
                this.columnCONFIDENTIALITY_CODE = new global::System.Data.DataColumn("CONFIDENTIALITY_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCONFIDENTIALITY_CODE);
                this.columnFACILITY_CODE = new global::System.Data.DataColumn("FACILITY_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFACILITY_CODE);
                this.columnPATIENT_ACCOUNT_NUMBER = new global::System.Data.DataColumn("PATIENT_ACCOUNT_NUMBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_ACCOUNT_NUMBER);
                this.columnIS_SUMMARY_STUDY = new global::System.Data.DataColumn("IS_SUMMARY_STUDY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_SUMMARY_STUDY);
                this.columnSTUDY_PATIENT_LOCATION = new global::System.Data.DataColumn("STUDY_PATIENT_LOCATION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_PATIENT_LOCATION);
                this.columnPATIENT_NAME_UTF8 = new global::System.Data.DataColumn("PATIENT_NAME_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_UTF8);
                this.columnPATIENT_NAME_UTF8_ENC = new global::System.Data.DataColumn("PATIENT_NAME_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_UTF8_ENC);
                this.columnSTUDY_DESCRIPTION_UTF8 = new global::System.Data.DataColumn("STUDY_DESCRIPTION_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DESCRIPTION_UTF8);
                this.columnSTUDY_DESCRIPTION_UTF8_ENC = new global::System.Data.DataColumn("STUDY_DESCRIPTION_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DESCRIPTION_UTF8_ENC);
                this.columnREFERRING_PHYSICIAN_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_UTF8);
                this.columnREFERRING_PHYSICIAN_UTF8_ENC = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_UTF8_ENC);
                this.columnREQUESTING_PHYSICIAN_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_UTF8);
                this.columnREQUESTING_PHYSICIAN_UTF8_ENC = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_UTF8_ENC);
                this.columnPERFORMING_PHYSICIAN_UTF8 = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN_UTF8);
                this.columnPERFORMING_PHYSICIAN_UTF8_ENC = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN_UTF8_ENC);
                this.columnREASON_FOR_STUDY_UTF8 = new global::System.Data.DataColumn("REASON_FOR_STUDY_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY_UTF8);
                this.columnSTUDY_COMMENTS_UTF8 = new global::System.Data.DataColumn("STUDY_COMMENTS_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS_UTF8);
                this.columnREASON_FOR_STUDY_UTF8_ENC = new global::System.Data.DataColumn("REASON_FOR_STUDY_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY_UTF8_ENC);
                this.columnREASON_FOR_STUDY_VERIFIED = new global::System.Data.DataColumn("REASON_FOR_STUDY_VERIFIED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY_VERIFIED);
                this.columnSTUDY_COMMENTS_UTF8_ENC = new global::System.Data.DataColumn("STUDY_COMMENTS_UTF8_ENC", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS_UTF8_ENC);
                this.columnSTUDY_COMMENTS_VERIFIED = new global::System.Data.DataColumn("STUDY_COMMENTS_VERIFIED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS_VERIFIED);
                this.columnTEACHING_FILE = new global::System.Data.DataColumn("TEACHING_FILE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTEACHING_FILE);
                this.columnSTUDY_LOCKED = new global::System.Data.DataColumn("STUDY_LOCKED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_LOCKED);
                this.columnLOSSY_COMPRESSED_STATUS = new global::System.Data.DataColumn("LOSSY_COMPRESSED_STATUS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLOSSY_COMPRESSED_STATUS);
                this.columnPATIENT_NAME_SB_UTF8 = new global::System.Data.DataColumn("PATIENT_NAME_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_SB_UTF8);
                this.columnPATIENT_NAME_ID_UTF8 = new global::System.Data.DataColumn("PATIENT_NAME_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_ID_UTF8);
                this.columnPATIENT_NAME_PH_UTF8 = new global::System.Data.DataColumn("PATIENT_NAME_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_PH_UTF8);
                this.columnREFERRING_PHYSICIAN_SB_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_SB_UTF8);
                this.columnREFERRING_PHYSICIAN_ID_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_ID_UTF8);
                this.columnREFERRING_PHYSICIAN_PH_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_PH_UTF8);
                this.columnREQUESTING_PHYSICIAN_SB_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_SB_UTF8);
                this.columnREQUESTING_PHYSICIAN_ID_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_ID_UTF8);
                this.columnREQUESTING_PHYSICIAN_PH_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_PH_UTF8);
                this.columnPERFORMING_PHYSICIAN_SB_UTF8 = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN_SB_UTF8);
                this.columnPERFORMING_PHYSICIAN_ID_UTF8 = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN_ID_UTF8);
                this.columnPERFORMING_PHYSICIAN_PH_UTF8 = new global::System.Data.DataColumn("PERFORMING_PHYSICIAN_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPERFORMING_PHYSICIAN_PH_UTF8);
                this.columnSTUDY_REF.AllowDBNull = false;
                this.columnDATE_TIME_CREATED.AllowDBNull = false;
                this.columnDATE_TIME_MODIFIED.AllowDBNull = false;
                this.columnSTUDY_UID.AllowDBNull = false;
                this.columnDATE_TIME_VERIFIED.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRow NewDOSR_STUDYRow() {
                return ((DOSR_STUDYRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DOSR_STUDYRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DOSR_STUDYRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DOSR_STUDYRowChanged != null)) {
                    this.DOSR_STUDYRowChanged(this, new DOSR_STUDYRowChangeEvent(((DOSR_STUDYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DOSR_STUDYRowChanging != null)) {
                    this.DOSR_STUDYRowChanging(this, new DOSR_STUDYRowChangeEvent(((DOSR_STUDYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DOSR_STUDYRowDeleted != null)) {
                    this.DOSR_STUDYRowDeleted(this, new DOSR_STUDYRowChangeEvent(((DOSR_STUDYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DOSR_STUDYRowDeleting != null)) {
                    this.DOSR_STUDYRowDeleting(this, new DOSR_STUDYRowChangeEvent(((DOSR_STUDYRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDOSR_STUDYRow(DOSR_STUDYRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                WYSIWYGConfigData ds = new WYSIWYGConfigData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "DOSR_STUDYDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
    }
}

#pragma warning restore 1591
