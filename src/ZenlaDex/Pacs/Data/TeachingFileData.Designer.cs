namespace ZenlaDex.Pacs.Data {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TeachingFileData : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class DALTALIA_FOLDER_ITEMDataTable : global::System.Data.TypedTableBase<DALTALIA_FOLDER_ITEMRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDALTALIA_FOLDER_ITEMRow(DALTALIA_FOLDER_ITEMRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMRow AddDALTALIA_FOLDER_ITEMRow(long ITEM_REF, long ITEM_ORDINAL, string FOLDER_REF, string ITEM_NAME, string OBJECT_TYPE, long OBJECT_REF, string ITEM_COMMENTS, long ORIGINAL_REF, string ORIGINAL_PATIENT_ID, string TF_COMMENT, string CLUSTER_ID, string ORIGINAL_REF_CLUSTER_ID, string STUDY_UID, string PATIENT_NAME, string PATIENT_ID, string PATIENT_UID, string PATIENT_BIRTH_DATE, string PATIENT_SEX, string STUDY_DESCRIPTION, string SPECIALTY, string BODY_PART, string PATIENT_AGE, string STUDY_COMMENTS, string REASON_FOR_STUDY, string STATION_NAME, string MODALITY, string PATIENT_NAME_UTF8, string STUDY_DESCRIPTION_UTF8, string REASON_FOR_STUDY_UTF8, string STUDY_COMMENTS_UTF8, string TEACHING_FILE, string PATIENT_HISTORY, string ORIGINAL_STUDY_UID, string CONFIDENTIALITY_CODE, string INSTITUTION_NAME, string INSTITUTIONAL_DEPARTMENT_NAME, string REFERRING_PHYSICIAN, string REFERRING_PHYSICIAN_SB_UTF8, string REFERRING_PHYSICIAN_ID_UTF8, string REFERRING_PHYSICIAN_PH_UTF8, string REFERRING_PHYSICIAN_UTF8, string REQUESTING_PHYSICIAN, string REQUESTING_PHYSICIAN_SB_UTF8, string REQUESTING_PHYSICIAN_ID_UTF8, string REQUESTING_PHYSICIAN_PH_UTF8, string REQUESTING_PHYSICIAN_UTF8, string CURRENT_PATIENT_LOCATION, int DATE_TIME_VERIFIED, string GSID) {
                DALTALIA_FOLDER_ITEMRow rowDALTALIA_FOLDER_ITEMRow = ((DALTALIA_FOLDER_ITEMRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ITEM_REF,
                        ITEM_ORDINAL,
                        FOLDER_REF,
                        ITEM_NAME,
                        OBJECT_TYPE,
                        OBJECT_REF,
                        ITEM_COMMENTS,
                        ORIGINAL_REF,
                        ORIGINAL_PATIENT_ID,
                        TF_COMMENT,
                        CLUSTER_ID,
                        ORIGINAL_REF_CLUSTER_ID,
                        STUDY_UID,
                        PATIENT_NAME,
                        PATIENT_ID,
                        PATIENT_UID,
                        PATIENT_BIRTH_DATE,
                        PATIENT_SEX,
                        STUDY_DESCRIPTION,
                        SPECIALTY,
                        BODY_PART,
                        PATIENT_AGE,
                        STUDY_COMMENTS,
                        REASON_FOR_STUDY,
                        STATION_NAME,
                        MODALITY,
                        PATIENT_NAME_UTF8,
                        STUDY_DESCRIPTION_UTF8,
                        REASON_FOR_STUDY_UTF8,
                        STUDY_COMMENTS_UTF8,
                        TEACHING_FILE,
                        PATIENT_HISTORY,
                        ORIGINAL_STUDY_UID,
                        CONFIDENTIALITY_CODE,
                        INSTITUTION_NAME,
                        INSTITUTIONAL_DEPARTMENT_NAME,
                        REFERRING_PHYSICIAN,
                        REFERRING_PHYSICIAN_SB_UTF8,
                        REFERRING_PHYSICIAN_ID_UTF8,
                        REFERRING_PHYSICIAN_PH_UTF8,
                        REFERRING_PHYSICIAN_UTF8,
                        REQUESTING_PHYSICIAN,
                        REQUESTING_PHYSICIAN_SB_UTF8,
                        REQUESTING_PHYSICIAN_ID_UTF8,
                        REQUESTING_PHYSICIAN_PH_UTF8,
                        REQUESTING_PHYSICIAN_UTF8,
                        CURRENT_PATIENT_LOCATION,
                        DATE_TIME_VERIFIED,
                        GSID};
                rowDALTALIA_FOLDER_ITEMRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDALTALIA_FOLDER_ITEMRow);
                return rowDALTALIA_FOLDER_ITEMRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMRow FindByITEM_REF(long ITEM_REF) {
                return ((DALTALIA_FOLDER_ITEMRow)(this.Rows.Find(new object[] {
                            ITEM_REF})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DALTALIA_FOLDER_ITEMDataTable cln = ((DALTALIA_FOLDER_ITEMDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DALTALIA_FOLDER_ITEMDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnITEM_REF = base.Columns["ITEM_REF"];
                this.columnITEM_ORDINAL = base.Columns["ITEM_ORDINAL"];
                this.columnFOLDER_REF = base.Columns["FOLDER_REF"];
                this.columnITEM_NAME = base.Columns["ITEM_NAME"];
                this.columnOBJECT_TYPE = base.Columns["OBJECT_TYPE"];
                this.columnOBJECT_REF = base.Columns["OBJECT_REF"];
                this.columnITEM_COMMENTS = base.Columns["ITEM_COMMENTS"];
                this.columnORIGINAL_REF = base.Columns["ORIGINAL_REF"];
                this.columnORIGINAL_PATIENT_ID = base.Columns["ORIGINAL_PATIENT_ID"];
                this.columnTF_COMMENT = base.Columns["TF_COMMENT"];
                this.columnCLUSTER_ID = base.Columns["CLUSTER_ID"];
                this.columnORIGINAL_REF_CLUSTER_ID = base.Columns["ORIGINAL_REF_CLUSTER_ID"];
                this.columnSTUDY_UID = base.Columns["STUDY_UID"];
                this.columnPATIENT_NAME = base.Columns["PATIENT_NAME"];
                this.columnPATIENT_ID = base.Columns["PATIENT_ID"];
                this.columnPATIENT_UID = base.Columns["PATIENT_UID"];
                this.columnPATIENT_BIRTH_DATE = base.Columns["PATIENT_BIRTH_DATE"];
                this.columnPATIENT_SEX = base.Columns["PATIENT_SEX"];
                this.columnSTUDY_DESCRIPTION = base.Columns["STUDY_DESCRIPTION"];
                this.columnSPECIALTY = base.Columns["SPECIALTY"];
                this.columnBODY_PART = base.Columns["BODY_PART"];
                this.columnPATIENT_AGE = base.Columns["PATIENT_AGE"];
                this.columnSTUDY_COMMENTS = base.Columns["STUDY_COMMENTS"];
                this.columnREASON_FOR_STUDY = base.Columns["REASON_FOR_STUDY"];
                this.columnSTATION_NAME = base.Columns["STATION_NAME"];
                this.columnMODALITY = base.Columns["MODALITY"];
                this.columnPATIENT_NAME_UTF8 = base.Columns["PATIENT_NAME_UTF8"];
                this.columnSTUDY_DESCRIPTION_UTF8 = base.Columns["STUDY_DESCRIPTION_UTF8"];
                this.columnREASON_FOR_STUDY_UTF8 = base.Columns["REASON_FOR_STUDY_UTF8"];
                this.columnSTUDY_COMMENTS_UTF8 = base.Columns["STUDY_COMMENTS_UTF8"];
                this.columnTEACHING_FILE = base.Columns["TEACHING_FILE"];
                this.columnPATIENT_HISTORY = base.Columns["PATIENT_HISTORY"];
                this.columnORIGINAL_STUDY_UID = base.Columns["ORIGINAL_STUDY_UID"];
                this.columnCONFIDENTIALITY_CODE = base.Columns["CONFIDENTIALITY_CODE"];
                this.columnINSTITUTION_NAME = base.Columns["INSTITUTION_NAME"];
                this.columnINSTITUTIONAL_DEPARTMENT_NAME = base.Columns["INSTITUTIONAL_DEPARTMENT_NAME"];
                this.columnREFERRING_PHYSICIAN = base.Columns["REFERRING_PHYSICIAN"];
                this.columnREFERRING_PHYSICIAN_SB_UTF8 = base.Columns["REFERRING_PHYSICIAN_SB_UTF8"];
                this.columnREFERRING_PHYSICIAN_ID_UTF8 = base.Columns["REFERRING_PHYSICIAN_ID_UTF8"];
                this.columnREFERRING_PHYSICIAN_PH_UTF8 = base.Columns["REFERRING_PHYSICIAN_PH_UTF8"];
                this.columnREFERRING_PHYSICIAN_UTF8 = base.Columns["REFERRING_PHYSICIAN_UTF8"];
                this.columnREQUESTING_PHYSICIAN = base.Columns["REQUESTING_PHYSICIAN"];
                this.columnREQUESTING_PHYSICIAN_SB_UTF8 = base.Columns["REQUESTING_PHYSICIAN_SB_UTF8"];
                this.columnREQUESTING_PHYSICIAN_ID_UTF8 = base.Columns["REQUESTING_PHYSICIAN_ID_UTF8"];
                this.columnREQUESTING_PHYSICIAN_PH_UTF8 = base.Columns["REQUESTING_PHYSICIAN_PH_UTF8"];
                this.columnREQUESTING_PHYSICIAN_UTF8 = base.Columns["REQUESTING_PHYSICIAN_UTF8"];
                this.columnCURRENT_PATIENT_LOCATION = base.Columns["CURRENT_PATIENT_LOCATION"];
                this.columnDATE_TIME_VERIFIED = base.Columns["DATE_TIME_VERIFIED"];
                this.columnGSID = base.Columns["GSID"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnITEM_REF = new global::System.Data.DataColumn("ITEM_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnITEM_REF);
                this.columnITEM_ORDINAL = new global::System.Data.DataColumn("ITEM_ORDINAL", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnITEM_ORDINAL);
                this.columnFOLDER_REF = new global::System.Data.DataColumn("FOLDER_REF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFOLDER_REF);
                this.columnITEM_NAME = new global::System.Data.DataColumn("ITEM_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnITEM_NAME);
                this.columnOBJECT_TYPE = new global::System.Data.DataColumn("OBJECT_TYPE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOBJECT_TYPE);
                this.columnOBJECT_REF = new global::System.Data.DataColumn("OBJECT_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOBJECT_REF);
                this.columnITEM_COMMENTS = new global::System.Data.DataColumn("ITEM_COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnITEM_COMMENTS);
                this.columnORIGINAL_REF = new global::System.Data.DataColumn("ORIGINAL_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORIGINAL_REF);
                this.columnORIGINAL_PATIENT_ID = new global::System.Data.DataColumn("ORIGINAL_PATIENT_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORIGINAL_PATIENT_ID);
                this.columnTF_COMMENT = new global::System.Data.DataColumn("TF_COMMENT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTF_COMMENT);
                this.columnCLUSTER_ID = new global::System.Data.DataColumn("CLUSTER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCLUSTER_ID);
                this.columnORIGINAL_REF_CLUSTER_ID = new global::System.Data.DataColumn("ORIGINAL_REF_CLUSTER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORIGINAL_REF_CLUSTER_ID);
                this.columnSTUDY_UID = new global::System.Data.DataColumn("STUDY_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_UID);
                this.columnPATIENT_NAME = new global::System.Data.DataColumn("PATIENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME);
                this.columnPATIENT_ID = new global::System.Data.DataColumn("PATIENT_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_ID);
                this.columnPATIENT_UID = new global::System.Data.DataColumn("PATIENT_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_UID);
                this.columnPATIENT_BIRTH_DATE = new global::System.Data.DataColumn("PATIENT_BIRTH_DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_BIRTH_DATE);
                this.columnPATIENT_SEX = new global::System.Data.DataColumn("PATIENT_SEX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_SEX);
                this.columnSTUDY_DESCRIPTION = new global::System.Data.DataColumn("STUDY_DESCRIPTION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DESCRIPTION);
                this.columnSPECIALTY = new global::System.Data.DataColumn("SPECIALTY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSPECIALTY);
                this.columnBODY_PART = new global::System.Data.DataColumn("BODY_PART", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBODY_PART);
                this.columnPATIENT_AGE = new global::System.Data.DataColumn("PATIENT_AGE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_AGE);
                this.columnSTUDY_COMMENTS = new global::System.Data.DataColumn("STUDY_COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS);
                this.columnREASON_FOR_STUDY = new global::System.Data.DataColumn("REASON_FOR_STUDY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY);
                this.columnSTATION_NAME = new global::System.Data.DataColumn("STATION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATION_NAME);
                this.columnMODALITY = new global::System.Data.DataColumn("MODALITY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODALITY);
                this.columnPATIENT_NAME_UTF8 = new global::System.Data.DataColumn("PATIENT_NAME_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_NAME_UTF8);
                this.columnSTUDY_DESCRIPTION_UTF8 = new global::System.Data.DataColumn("STUDY_DESCRIPTION_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_DESCRIPTION_UTF8);
                this.columnREASON_FOR_STUDY_UTF8 = new global::System.Data.DataColumn("REASON_FOR_STUDY_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREASON_FOR_STUDY_UTF8);
                this.columnSTUDY_COMMENTS_UTF8 = new global::System.Data.DataColumn("STUDY_COMMENTS_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_COMMENTS_UTF8);
                this.columnTEACHING_FILE = new global::System.Data.DataColumn("TEACHING_FILE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTEACHING_FILE);
                this.columnPATIENT_HISTORY = new global::System.Data.DataColumn("PATIENT_HISTORY", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPATIENT_HISTORY);
                this.columnORIGINAL_STUDY_UID = new global::System.Data.DataColumn("ORIGINAL_STUDY_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORIGINAL_STUDY_UID);
                this.columnCONFIDENTIALITY_CODE = new global::System.Data.DataColumn("CONFIDENTIALITY_CODE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCONFIDENTIALITY_CODE);
                this.columnINSTITUTION_NAME = new global::System.Data.DataColumn("INSTITUTION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINSTITUTION_NAME);
                this.columnINSTITUTIONAL_DEPARTMENT_NAME = new global::System.Data.DataColumn("INSTITUTIONAL_DEPARTMENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINSTITUTIONAL_DEPARTMENT_NAME);
                this.columnREFERRING_PHYSICIAN = new global::System.Data.DataColumn("REFERRING_PHYSICIAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN);
                this.columnREFERRING_PHYSICIAN_SB_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_SB_UTF8);
                this.columnREFERRING_PHYSICIAN_ID_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_ID_UTF8);
                this.columnREFERRING_PHYSICIAN_PH_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_PH_UTF8);
                this.columnREFERRING_PHYSICIAN_UTF8 = new global::System.Data.DataColumn("REFERRING_PHYSICIAN_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREFERRING_PHYSICIAN_UTF8);
                this.columnREQUESTING_PHYSICIAN = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN);
                this.columnREQUESTING_PHYSICIAN_SB_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_SB_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_SB_UTF8);
                this.columnREQUESTING_PHYSICIAN_ID_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_ID_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_ID_UTF8);
                this.columnREQUESTING_PHYSICIAN_PH_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_PH_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_PH_UTF8);
                this.columnREQUESTING_PHYSICIAN_UTF8 = new global::System.Data.DataColumn("REQUESTING_PHYSICIAN_UTF8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnREQUESTING_PHYSICIAN_UTF8);
                this.columnCURRENT_PATIENT_LOCATION = new global::System.Data.DataColumn("CURRENT_PATIENT_LOCATION", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCURRENT_PATIENT_LOCATION);
                this.columnDATE_TIME_VERIFIED = new global::System.Data.DataColumn("DATE_TIME_VERIFIED", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE_TIME_VERIFIED);
                this.columnGSID = new global::System.Data.DataColumn("GSID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGSID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("TeachingFileDataKey2", new global::System.Data.DataColumn[] {
                                this.columnITEM_REF}, true));
                this.columnITEM_REF.AllowDBNull = false;
                this.columnITEM_REF.Unique = true;
                this.columnITEM_ORDINAL.AllowDBNull = false;
                this.columnFOLDER_REF.AllowDBNull = false;
                this.columnITEM_NAME.AllowDBNull = false;
                this.columnOBJECT_TYPE.AllowDBNull = false;
                this.columnOBJECT_REF.AllowDBNull = false;
                this.columnORIGINAL_REF.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMRow NewDALTALIA_FOLDER_ITEMRow() {
                return ((DALTALIA_FOLDER_ITEMRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DALTALIA_FOLDER_ITEMRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DALTALIA_FOLDER_ITEMRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DALTALIA_FOLDER_ITEMRowChanged != null)) {
                    this.DALTALIA_FOLDER_ITEMRowChanged(this, new DALTALIA_FOLDER_ITEMRowChangeEvent(((DALTALIA_FOLDER_ITEMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DALTALIA_FOLDER_ITEMRowChanging != null)) {
                    this.DALTALIA_FOLDER_ITEMRowChanging(this, new DALTALIA_FOLDER_ITEMRowChangeEvent(((DALTALIA_FOLDER_ITEMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DALTALIA_FOLDER_ITEMRowDeleted != null)) {
                    this.DALTALIA_FOLDER_ITEMRowDeleted(this, new DALTALIA_FOLDER_ITEMRowChangeEvent(((DALTALIA_FOLDER_ITEMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DALTALIA_FOLDER_ITEMRowDeleting != null)) {
                    this.DALTALIA_FOLDER_ITEMRowDeleting(this, new DALTALIA_FOLDER_ITEMRowChangeEvent(((DALTALIA_FOLDER_ITEMRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDALTALIA_FOLDER_ITEMRow(DALTALIA_FOLDER_ITEMRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                TeachingFileData ds = new TeachingFileData();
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
                attribute2.FixedValue = "DALTALIA_FOLDER_ITEMDataTable";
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class BANNED_STATION_DATADataTable : global::System.Data.TypedTableBase<BANNED_STATION_DATARow> {
            
            private global::System.Data.DataColumn columnSTATION_REF;
            
            private global::System.Data.DataColumn columnSTATION_NAME;
            
            private global::System.Data.DataColumn columnALIAS;
            
            private global::System.Data.DataColumn columnDEPARTMENT_REF;
            
            private global::System.Data.DataColumn columnDEPARTMENT_NAME;
            
            private global::System.Data.DataColumn columnINSTITUTION_NAME;

            private global::System.Data.DataColumn columnBANNED_STATION_REF;

            private global::System.Data.DataColumn columnCLUSTER_ID;

            private global::System.Data.DataColumn columnIS_BANNED;

            private BANNED_STATION_DATARowChangeEventHandler dp;
            
            private BANNED_STATION_DATARowChangeEventHandler dq;
            
            private BANNED_STATION_DATARowChangeEventHandler dr;
            
            private BANNED_STATION_DATARowChangeEventHandler ds;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATADataTable() {
                this.TableName = "BANNED_STATION_DATA";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BANNED_STATION_DATADataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected BANNED_STATION_DATADataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATION_REFColumn {
                get {
                    return this.columnSTATION_REF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATION_NAMEColumn {
                get {
                    return this.columnSTATION_NAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ALIASColumn {
                get {
                    return this.columnALIAS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEPARTMENT_REFColumn {
                get {
                    return this.columnDEPARTMENT_REF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEPARTMENT_NAMEColumn {
                get {
                    return this.columnDEPARTMENT_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn INSTITUTION_NAMEColumn {
                get {
                    return this.columnINSTITUTION_NAME;
                }
            }
        }
    }
}
#pragma warning restore 1591
