#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    public partial class WYSIWYGConfigData {
        private DOSR_STUDYDataTable tableDOSR_STUDY;

        private FilmSizesDataTable tableFilmSizes;

        private OrientationDataTable tableOrientation;

        private TemplateMatrixDataTable tableTemplateMatrix;

        private TemplatePrintersDataTable tableTemplatePrinters;

        private TemplatesDataTable tableTemplates;

        private TextAreaAttribuesDataTable tableTextAreaAttribues;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WYSIWYGConfigData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected WYSIWYGConfigData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["DOSR_STUDY"] != null)) {
                    base.Tables.Add(new DOSR_STUDYDataTable(ds.Tables["DOSR_STUDY"]));
                }
                if ((ds.Tables["FilmSizes"] != null)) {
                    base.Tables.Add(new FilmSizesDataTable(ds.Tables["FilmSizes"]));
                }
                if ((ds.Tables["Orientation"] != null)) {
                    base.Tables.Add(new OrientationDataTable(ds.Tables["Orientation"]));
                }
                if ((ds.Tables["TemplateMatrix"] != null)) {
                    base.Tables.Add(new TemplateMatrixDataTable(ds.Tables["TemplateMatrix"]));
                }
                if ((ds.Tables["TemplatePrinters"] != null)) {
                    base.Tables.Add(new TemplatePrintersDataTable(ds.Tables["TemplatePrinters"]));
                }
                if ((ds.Tables["Templates"] != null)) {
                    base.Tables.Add(new TemplatesDataTable(ds.Tables["Templates"]));
                }
                if ((ds.Tables["TextAreaAttribues"] != null)) {
                    base.Tables.Add(new TextAreaAttribuesDataTable(ds.Tables["TextAreaAttribues"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DOSR_STUDYDataTable DOSR_STUDY {
            get {
                return this.tableDOSR_STUDY;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FilmSizesDataTable FilmSizes {
            get {
                return this.tableFilmSizes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OrientationDataTable Orientation {
            get {
                return this.tableOrientation;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TemplateMatrixDataTable TemplateMatrix {
            get {
                return this.tableTemplateMatrix;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TemplatePrintersDataTable TemplatePrinters {
            get {
                return this.tableTemplatePrinters;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TemplatesDataTable Templates {
            get {
                return this.tableTemplates;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TextAreaAttribuesDataTable TextAreaAttribues {
            get {
                return this.tableTextAreaAttribues;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            WYSIWYGConfigData cln = ((WYSIWYGConfigData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            WYSIWYGConfigData ds = new WYSIWYGConfigData();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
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

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.tableDOSR_STUDY = ((DOSR_STUDYDataTable)(base.Tables["DOSR_STUDY"]));
            if ((this.tableDOSR_STUDY != null)) {
                this.tableDOSR_STUDY.InitVars();
            }
            this.tableFilmSizes = ((FilmSizesDataTable)(base.Tables["FilmSizes"]));
            if ((this.tableFilmSizes != null)) {
                this.tableFilmSizes.InitVars();
            }
            this.tableOrientation = ((OrientationDataTable)(base.Tables["Orientation"]));
            if ((this.tableOrientation != null)) {
                this.tableOrientation.InitVars();
            }
            this.tableTemplateMatrix = ((TemplateMatrixDataTable)(base.Tables["TemplateMatrix"]));
            if ((this.tableTemplateMatrix != null)) {
                this.tableTemplateMatrix.InitVars();
            }
            this.tableTemplatePrinters = ((TemplatePrintersDataTable)(base.Tables["TemplatePrinters"]));
            if ((this.tableTemplatePrinters != null)) {
                this.tableTemplatePrinters.InitVars();
            }
            this.tableTemplates = ((TemplatesDataTable)(base.Tables["Templates"]));
            if ((this.tableTemplates != null)) {
                this.tableTemplates.InitVars();
            }
            this.tableTextAreaAttribues = ((TextAreaAttribuesDataTable)(base.Tables["TextAreaAttribues"]));
            if ((this.tableTextAreaAttribues != null)) {
                this.tableTextAreaAttribues.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "WYSIWYGConfigData";
            this.Namespace = "http://www.tempuri.org/WYSIWYGConfigData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableDOSR_STUDY = new DOSR_STUDYDataTable();
            base.Tables.Add(this.tableDOSR_STUDY);
            this.tableFilmSizes = new FilmSizesDataTable();
            base.Tables.Add(this.tableFilmSizes);
            this.tableOrientation = new OrientationDataTable();
            base.Tables.Add(this.tableOrientation);
            this.tableTemplateMatrix = new TemplateMatrixDataTable();
            base.Tables.Add(this.tableTemplateMatrix);
            this.tableTemplatePrinters = new TemplatePrintersDataTable();
            base.Tables.Add(this.tableTemplatePrinters);
            this.tableTemplates = new TemplatesDataTable();
            base.Tables.Add(this.tableTemplates);
            this.tableTextAreaAttribues = new TextAreaAttribuesDataTable();
            base.Tables.Add(this.tableTextAreaAttribues);
        }

        public partial class DOSR_STUDYDataTable {
            private global::System.Data.DataColumn columnSTUDY_REF;

            private global::System.Data.DataColumn columnDATE_TIME_CREATED;

            private global::System.Data.DataColumn columnDATE_TIME_MODIFIED;

            private global::System.Data.DataColumn columnPATIENT_ID;

            private global::System.Data.DataColumn columnPATIENT_UID;

            private global::System.Data.DataColumn columnPATIENT_NAME;

            private global::System.Data.DataColumn columnPATIENT_BIRTH_DATE;

            private global::System.Data.DataColumn columnPATIENT_SEX;

            private global::System.Data.DataColumn columnOTHER_PATIENT_IDS;

            private global::System.Data.DataColumn columnGLOBAL_PATIENT_ID;

            private global::System.Data.DataColumn columnCURRENT_PATIENT_LOCATION;

            private global::System.Data.DataColumn columnSTUDY_UID;

            private global::System.Data.DataColumn columnSTUDY_ID;

            private global::System.Data.DataColumn columnREQUESTED_PROCEDURE_ID;

            private global::System.Data.DataColumn columnSTUDY_DATE;

            private global::System.Data.DataColumn columnSTUDY_TIME;

            private global::System.Data.DataColumn columnPARENT_STUDY_DATE;

            private global::System.Data.DataColumn columnPARENT_STUDY_TIME;

            private global::System.Data.DataColumn columnACCESSION_NUMBER;

            private global::System.Data.DataColumn columnDEPARTMENT_VISIT_NUMBER;

            private global::System.Data.DataColumn columnSTUDY_DESCRIPTION;

            private global::System.Data.DataColumn columnREQUESTED_PROCEDURE_CODE;

            private global::System.Data.DataColumn columnSPECIALTY;

            private global::System.Data.DataColumn columnBODY_PART;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN;

            private global::System.Data.DataColumn columnREQUESTING_SERVICE;

            private global::System.Data.DataColumn columnADMITTING_DIAG_DESCRIPTION;

            private global::System.Data.DataColumn columnPATIENT_AGE;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS;

            private global::System.Data.DataColumn columnPATIENT_HISTORY;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY;

            private global::System.Data.DataColumn columnREFERENCED_STUDY_UIDS;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN;

            private global::System.Data.DataColumn columnOPERATOR_NAME;

            private global::System.Data.DataColumn columnPHYSICIAN_READING_STUDY;

            private global::System.Data.DataColumn columnSTATION_NAME;

            private global::System.Data.DataColumn columnINSTITUTION_NAME;

            private global::System.Data.DataColumn columnINSTITUTIONAL_DEPARTMENT_NAME;

            private global::System.Data.DataColumn columnDEPARTMENT_REF;

            private global::System.Data.DataColumn columnMILITARY_RANK;

            private global::System.Data.DataColumn columnBRANCH_OF_SERVICE;

            private global::System.Data.DataColumn columnSTUDY_PRIORITY_ID;

            private global::System.Data.DataColumn columnBODY_PART_EXAMINED;

            private global::System.Data.DataColumn columnSOURCE_CALLING_TITLE;

            private global::System.Data.DataColumn columnSOURCE_CALLED_TITLE;

            private global::System.Data.DataColumn columnMODALITY;

            private global::System.Data.DataColumn columnNUM_IMAGES;

            private global::System.Data.DataColumn columnNUM_OBJECTS;

            private global::System.Data.DataColumn columnNUM_FRAMES;

            private global::System.Data.DataColumn columnHAS_MULTIFRAME;

            private global::System.Data.DataColumn columnNUM_TAGGED_OBJECTS;

            private global::System.Data.DataColumn columnSTUDY_STATUS_ID;

            private global::System.Data.DataColumn columnDATE_TIME_VERIFIED;

            private global::System.Data.DataColumn columnDATE_TIME_CLOSED;

            private global::System.Data.DataColumn columnDATE_TIME_PROTECTED_EXPIRES;

            private global::System.Data.DataColumn columnSTATUS;

            private global::System.Data.DataColumn columnGROUP_REF;

            private global::System.Data.DataColumn columnSUMMARY_SERIES_REF;

            private global::System.Data.DataColumn columnIS_CACHED;

            private global::System.Data.DataColumn columnARCHIVE_FLAG;

            private global::System.Data.DataColumn columnARCHIVE_MULTIFRAME;

            private global::System.Data.DataColumn columnNUM_PENDING_STORAGE_COMMIT;

            private global::System.Data.DataColumn columnNUM_FAILED_STORAGE_COMMIT;

            private global::System.Data.DataColumn columnNUM_CONFLICTS;

            private global::System.Data.DataColumn columnSPECIFIC_CHARACTER_SET;

            private global::System.Data.DataColumn columnCONFIDENTIALITY_CODE;

            private global::System.Data.DataColumn columnFACILITY_CODE;

            private global::System.Data.DataColumn columnPATIENT_ACCOUNT_NUMBER;

            private global::System.Data.DataColumn columnIS_SUMMARY_STUDY;

            private global::System.Data.DataColumn columnSTUDY_PATIENT_LOCATION;

            private global::System.Data.DataColumn columnPATIENT_NAME_UTF8;

            private global::System.Data.DataColumn columnPATIENT_NAME_UTF8_ENC;

            private global::System.Data.DataColumn columnSTUDY_DESCRIPTION_UTF8;

            private global::System.Data.DataColumn columnSTUDY_DESCRIPTION_UTF8_ENC;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_UTF8_ENC;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_UTF8_ENC;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN_UTF8;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN_UTF8_ENC;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY_UTF8;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS_UTF8;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY_UTF8_ENC;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY_VERIFIED;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS_UTF8_ENC;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS_VERIFIED;

            private global::System.Data.DataColumn columnTEACHING_FILE;

            private global::System.Data.DataColumn columnSTUDY_LOCKED;

            private global::System.Data.DataColumn columnLOSSY_COMPRESSED_STATUS;

            private global::System.Data.DataColumn columnPATIENT_NAME_SB_UTF8;

            private global::System.Data.DataColumn columnPATIENT_NAME_ID_UTF8;

            private global::System.Data.DataColumn columnPATIENT_NAME_PH_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_SB_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_ID_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_PH_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_SB_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_ID_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_PH_UTF8;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN_SB_UTF8;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN_ID_UTF8;

            private global::System.Data.DataColumn columnPERFORMING_PHYSICIAN_PH_UTF8;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYDataTable() {
                this.TableName = "DOSR_STUDY";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DOSR_STUDYDataTable(global::System.Data.DataTable table) {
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
            protected DOSR_STUDYDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_REFColumn {
                get {
                    return this.columnSTUDY_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_CREATEDColumn {
                get {
                    return this.columnDATE_TIME_CREATED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_MODIFIEDColumn {
                get {
                    return this.columnDATE_TIME_MODIFIED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_IDColumn {
                get {
                    return this.columnPATIENT_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_UIDColumn {
                get {
                    return this.columnPATIENT_UID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAMEColumn {
                get {
                    return this.columnPATIENT_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_BIRTH_DATEColumn {
                get {
                    return this.columnPATIENT_BIRTH_DATE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_SEXColumn {
                get {
                    return this.columnPATIENT_SEX;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OTHER_PATIENT_IDSColumn {
                get {
                    return this.columnOTHER_PATIENT_IDS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GLOBAL_PATIENT_IDColumn {
                get {
                    return this.columnGLOBAL_PATIENT_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CURRENT_PATIENT_LOCATIONColumn {
                get {
                    return this.columnCURRENT_PATIENT_LOCATION;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_UIDColumn {
                get {
                    return this.columnSTUDY_UID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_IDColumn {
                get {
                    return this.columnSTUDY_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTED_PROCEDURE_IDColumn {
                get {
                    return this.columnREQUESTED_PROCEDURE_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_DATEColumn {
                get {
                    return this.columnSTUDY_DATE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_TIMEColumn {
                get {
                    return this.columnSTUDY_TIME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARENT_STUDY_DATEColumn {
                get {
                    return this.columnPARENT_STUDY_DATE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARENT_STUDY_TIMEColumn {
                get {
                    return this.columnPARENT_STUDY_TIME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ACCESSION_NUMBERColumn {
                get {
                    return this.columnACCESSION_NUMBER;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEPARTMENT_VISIT_NUMBERColumn {
                get {
                    return this.columnDEPARTMENT_VISIT_NUMBER;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_DESCRIPTIONColumn {
                get {
                    return this.columnSTUDY_DESCRIPTION;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTED_PROCEDURE_CODEColumn {
                get {
                    return this.columnREQUESTED_PROCEDURE_CODE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECIALTYColumn {
                get {
                    return this.columnSPECIALTY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BODY_PARTColumn {
                get {
                    return this.columnBODY_PART;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIANColumn {
                get {
                    return this.columnREFERRING_PHYSICIAN;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIANColumn {
                get {
                    return this.columnREQUESTING_PHYSICIAN;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_SERVICEColumn {
                get {
                    return this.columnREQUESTING_SERVICE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ADMITTING_DIAG_DESCRIPTIONColumn {
                get {
                    return this.columnADMITTING_DIAG_DESCRIPTION;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_AGEColumn {
                get {
                    return this.columnPATIENT_AGE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_COMMENTSColumn {
                get {
                    return this.columnSTUDY_COMMENTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_HISTORYColumn {
                get {
                    return this.columnPATIENT_HISTORY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REASON_FOR_STUDYColumn {
                get {
                    return this.columnREASON_FOR_STUDY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERENCED_STUDY_UIDSColumn {
                get {
                    return this.columnREFERENCED_STUDY_UIDS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIANColumn {
                get {
                    return this.columnPERFORMING_PHYSICIAN;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OPERATOR_NAMEColumn {
                get {
                    return this.columnOPERATOR_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PHYSICIAN_READING_STUDYColumn {
                get {
                    return this.columnPHYSICIAN_READING_STUDY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATION_NAMEColumn {
                get {
                    return this.columnSTATION_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn INSTITUTION_NAMEColumn {
                get {
                    return this.columnINSTITUTION_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn INSTITUTIONAL_DEPARTMENT_NAMEColumn {
                get {
                    return this.columnINSTITUTIONAL_DEPARTMENT_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DEPARTMENT_REFColumn {
                get {
                    return this.columnDEPARTMENT_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MILITARY_RANKColumn {
                get {
                    return this.columnMILITARY_RANK;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BRANCH_OF_SERVICEColumn {
                get {
                    return this.columnBRANCH_OF_SERVICE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_PRIORITY_IDColumn {
                get {
                    return this.columnSTUDY_PRIORITY_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BODY_PART_EXAMINEDColumn {
                get {
                    return this.columnBODY_PART_EXAMINED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SOURCE_CALLING_TITLEColumn {
                get {
                    return this.columnSOURCE_CALLING_TITLE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SOURCE_CALLED_TITLEColumn {
                get {
                    return this.columnSOURCE_CALLED_TITLE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODALITYColumn {
                get {
                    return this.columnMODALITY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_IMAGESColumn {
                get {
                    return this.columnNUM_IMAGES;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_OBJECTSColumn {
                get {
                    return this.columnNUM_OBJECTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_FRAMESColumn {
                get {
                    return this.columnNUM_FRAMES;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HAS_MULTIFRAMEColumn {
                get {
                    return this.columnHAS_MULTIFRAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_TAGGED_OBJECTSColumn {
                get {
                    return this.columnNUM_TAGGED_OBJECTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_STATUS_IDColumn {
                get {
                    return this.columnSTUDY_STATUS_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_VERIFIEDColumn {
                get {
                    return this.columnDATE_TIME_VERIFIED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_CLOSEDColumn {
                get {
                    return this.columnDATE_TIME_CLOSED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_PROTECTED_EXPIRESColumn {
                get {
                    return this.columnDATE_TIME_PROTECTED_EXPIRES;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATUSColumn {
                get {
                    return this.columnSTATUS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GROUP_REFColumn {
                get {
                    return this.columnGROUP_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SUMMARY_SERIES_REFColumn {
                get {
                    return this.columnSUMMARY_SERIES_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_CACHEDColumn {
                get {
                    return this.columnIS_CACHED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ARCHIVE_FLAGColumn {
                get {
                    return this.columnARCHIVE_FLAG;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ARCHIVE_MULTIFRAMEColumn {
                get {
                    return this.columnARCHIVE_MULTIFRAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_PENDING_STORAGE_COMMITColumn {
                get {
                    return this.columnNUM_PENDING_STORAGE_COMMIT;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_FAILED_STORAGE_COMMITColumn {
                get {
                    return this.columnNUM_FAILED_STORAGE_COMMIT;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NUM_CONFLICTSColumn {
                get {
                    return this.columnNUM_CONFLICTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SPECIFIC_CHARACTER_SETColumn {
                get {
                    return this.columnSPECIFIC_CHARACTER_SET;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CONFIDENTIALITY_CODEColumn {
                get {
                    return this.columnCONFIDENTIALITY_CODE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FACILITY_CODEColumn {
                get {
                    return this.columnFACILITY_CODE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_ACCOUNT_NUMBERColumn {
                get {
                    return this.columnPATIENT_ACCOUNT_NUMBER;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_SUMMARY_STUDYColumn {
                get {
                    return this.columnIS_SUMMARY_STUDY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_PATIENT_LOCATIONColumn {
                get {
                    return this.columnSTUDY_PATIENT_LOCATION;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_UTF8Column {
                get {
                    return this.columnPATIENT_NAME_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_UTF8_ENCColumn {
                get {
                    return this.columnPATIENT_NAME_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_DESCRIPTION_UTF8Column {
                get {
                    return this.columnSTUDY_DESCRIPTION_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_DESCRIPTION_UTF8_ENCColumn {
                get {
                    return this.columnSTUDY_DESCRIPTION_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_UTF8Column {
                get {
                    return this.columnREFERRING_PHYSICIAN_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_UTF8_ENCColumn {
                get {
                    return this.columnREFERRING_PHYSICIAN_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_UTF8Column {
                get {
                    return this.columnREQUESTING_PHYSICIAN_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_UTF8_ENCColumn {
                get {
                    return this.columnREQUESTING_PHYSICIAN_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIAN_UTF8Column {
                get {
                    return this.columnPERFORMING_PHYSICIAN_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIAN_UTF8_ENCColumn {
                get {
                    return this.columnPERFORMING_PHYSICIAN_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REASON_FOR_STUDY_UTF8Column {
                get {
                    return this.columnREASON_FOR_STUDY_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_COMMENTS_UTF8Column {
                get {
                    return this.columnSTUDY_COMMENTS_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REASON_FOR_STUDY_UTF8_ENCColumn {
                get {
                    return this.columnREASON_FOR_STUDY_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REASON_FOR_STUDY_VERIFIEDColumn {
                get {
                    return this.columnREASON_FOR_STUDY_VERIFIED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_COMMENTS_UTF8_ENCColumn {
                get {
                    return this.columnSTUDY_COMMENTS_UTF8_ENC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_COMMENTS_VERIFIEDColumn {
                get {
                    return this.columnSTUDY_COMMENTS_VERIFIED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TEACHING_FILEColumn {
                get {
                    return this.columnTEACHING_FILE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_LOCKEDColumn {
                get {
                    return this.columnSTUDY_LOCKED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LOSSY_COMPRESSED_STATUSColumn {
                get {
                    return this.columnLOSSY_COMPRESSED_STATUS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_SB_UTF8Column {
                get {
                    return this.columnPATIENT_NAME_SB_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_ID_UTF8Column {
                get {
                    return this.columnPATIENT_NAME_ID_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_PH_UTF8Column {
                get {
                    return this.columnPATIENT_NAME_PH_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_SB_UTF8Column {
                get {
                    return this.columnREFERRING_PHYSICIAN_SB_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_ID_UTF8Column {
                get {
                    return this.columnREFERRING_PHYSICIAN_ID_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_PH_UTF8Column {
                get {
                    return this.columnREFERRING_PHYSICIAN_PH_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_SB_UTF8Column {
                get {
                    return this.columnREQUESTING_PHYSICIAN_SB_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_ID_UTF8Column {
                get {
                    return this.columnREQUESTING_PHYSICIAN_ID_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_PH_UTF8Column {
                get {
                    return this.columnREQUESTING_PHYSICIAN_PH_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIAN_SB_UTF8Column {
                get {
                    return this.columnPERFORMING_PHYSICIAN_SB_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIAN_ID_UTF8Column {
                get {
                    return this.columnPERFORMING_PHYSICIAN_ID_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PERFORMING_PHYSICIAN_PH_UTF8Column {
                get {
                    return this.columnPERFORMING_PHYSICIAN_PH_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRow this[int index] {
                get {
                    return ((DOSR_STUDYRow)(this.Rows[index]));
                }
            }

        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class FilmSizesDataTable : global::System.Data.TypedTableBase<FilmSizesRow> {

            private global::System.Data.DataColumn columnguiValue;

            private global::System.Data.DataColumn columndbValue;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesDataTable() {
                this.TableName = "FilmSizes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FilmSizesDataTable(global::System.Data.DataTable table) {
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
            protected FilmSizesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn guiValueColumn {
                get {
                    return this.columnguiValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn dbValueColumn {
                get {
                    return this.columndbValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesRow this[int index] {
                get {
                    return ((FilmSizesRow)(this.Rows[index]));
                }
            }
            
            public event FilmSizesRowChangeEventHandler FilmSizesRowChanging;
            
            public event FilmSizesRowChangeEventHandler FilmSizesRowChanged;
            
            public event FilmSizesRowChangeEventHandler FilmSizesRowDeleting;
            
            public event FilmSizesRowChangeEventHandler FilmSizesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFilmSizesRow(FilmSizesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesRow AddFilmSizesRow(string guiValue, string dbValue) {
                FilmSizesRow rowFilmSizesRow = ((FilmSizesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        guiValue,
                        dbValue};
                rowFilmSizesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFilmSizesRow);
                return rowFilmSizesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FilmSizesDataTable cln = ((FilmSizesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FilmSizesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnguiValue = base.Columns["guiValue"];
                this.columndbValue = base.Columns["dbValue"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnguiValue = new global::System.Data.DataColumn("guiValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnguiValue);
                this.columndbValue = new global::System.Data.DataColumn("dbValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndbValue);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FilmSizesRow NewFilmSizesRow() {
                return ((FilmSizesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FilmSizesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FilmSizesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FilmSizesRowChanged != null)) {
                    this.FilmSizesRowChanged(this, new FilmSizesRowChangeEvent(((FilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FilmSizesRowChanging != null)) {
                    this.FilmSizesRowChanging(this, new FilmSizesRowChangeEvent(((FilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FilmSizesRowDeleted != null)) {
                    this.FilmSizesRowDeleted(this, new FilmSizesRowChangeEvent(((FilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FilmSizesRowDeleting != null)) {
                    this.FilmSizesRowDeleting(this, new FilmSizesRowChangeEvent(((FilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveFilmSizesRow(FilmSizesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class OrientationDataTable : global::System.Data.TypedTableBase<OrientationRow> {

            private global::System.Data.DataColumn columnguiValue;

            private global::System.Data.DataColumn columndbValue;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationDataTable() {
                this.TableName = "Orientation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OrientationDataTable(global::System.Data.DataTable table) {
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
            protected OrientationDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn guiValueColumn {
                get {
                    return this.columnguiValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn dbValueColumn {
                get {
                    return this.columndbValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationRow this[int index] {
                get {
                    return ((OrientationRow)(this.Rows[index]));
                }
            }
            
            public event OrientationRowChangeEventHandler OrientationRowChanging;
            
            public event OrientationRowChangeEventHandler OrientationRowChanged;
            
            public event OrientationRowChangeEventHandler OrientationRowDeleting;
            
            public event OrientationRowChangeEventHandler OrientationRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOrientationRow(OrientationRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationRow AddOrientationRow(string guiValue, string dbValue) {
                OrientationRow rowOrientationRow = ((OrientationRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        guiValue,
                        dbValue};
                rowOrientationRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOrientationRow);
                return rowOrientationRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OrientationDataTable cln = ((OrientationDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OrientationDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnguiValue = base.Columns["guiValue"];
                this.columndbValue = base.Columns["dbValue"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnguiValue = new global::System.Data.DataColumn("guiValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnguiValue);
                this.columndbValue = new global::System.Data.DataColumn("dbValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndbValue);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OrientationRow NewOrientationRow() {
                return ((OrientationRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OrientationRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OrientationRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OrientationRowChanged != null)) {
                    this.OrientationRowChanged(this, new OrientationRowChangeEvent(((OrientationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OrientationRowChanging != null)) {
                    this.OrientationRowChanging(this, new OrientationRowChangeEvent(((OrientationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OrientationRowDeleted != null)) {
                    this.OrientationRowDeleted(this, new OrientationRowChangeEvent(((OrientationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OrientationRowDeleting != null)) {
                    this.OrientationRowDeleting(this, new OrientationRowChangeEvent(((OrientationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveOrientationRow(OrientationRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class TemplateMatrixDataTable : global::System.Data.TypedTableBase<TemplateMatrixRow> {

            private global::System.Data.DataColumn columnX;

            private global::System.Data.DataColumn columnY;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixDataTable() {
                this.TableName = "TemplateMatrix";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplateMatrixDataTable(global::System.Data.DataTable table) {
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
            protected TemplateMatrixDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn XColumn {
                get {
                    return this.columnX;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn YColumn {
                get {
                    return this.columnY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixRow this[int index] {
                get {
                    return ((TemplateMatrixRow)(this.Rows[index]));
                }
            }
            
            public event TemplateMatrixRowChangeEventHandler TemplateMatrixRowChanging;
            
            public event TemplateMatrixRowChangeEventHandler TemplateMatrixRowChanged;
            
            public event TemplateMatrixRowChangeEventHandler TemplateMatrixRowDeleting;
            
            public event TemplateMatrixRowChangeEventHandler TemplateMatrixRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTemplateMatrixRow(TemplateMatrixRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixRow AddTemplateMatrixRow(int X, int Y) {
                TemplateMatrixRow rowTemplateMatrixRow = ((TemplateMatrixRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        X,
                        Y};
                rowTemplateMatrixRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTemplateMatrixRow);
                return rowTemplateMatrixRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TemplateMatrixDataTable cln = ((TemplateMatrixDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TemplateMatrixDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnX = base.Columns["X"];
                this.columnY = base.Columns["Y"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnX = new global::System.Data.DataColumn("X", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnX);
                this.columnY = new global::System.Data.DataColumn("Y", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnY);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplateMatrixRow NewTemplateMatrixRow() {
                return ((TemplateMatrixRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TemplateMatrixRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TemplateMatrixRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TemplateMatrixRowChanged != null)) {
                    this.TemplateMatrixRowChanged(this, new TemplateMatrixRowChangeEvent(((TemplateMatrixRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TemplateMatrixRowChanging != null)) {
                    this.TemplateMatrixRowChanging(this, new TemplateMatrixRowChangeEvent(((TemplateMatrixRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TemplateMatrixRowDeleted != null)) {
                    this.TemplateMatrixRowDeleted(this, new TemplateMatrixRowChangeEvent(((TemplateMatrixRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TemplateMatrixRowDeleting != null)) {
                    this.TemplateMatrixRowDeleting(this, new TemplateMatrixRowChangeEvent(((TemplateMatrixRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTemplateMatrixRow(TemplateMatrixRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class TemplatePrintersDataTable : global::System.Data.TypedTableBase<TemplatePrintersRow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatePrintersDataTable() {
                this.TableName = "TemplatePrinters";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplatePrintersDataTable(global::System.Data.DataTable table) {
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
            protected TemplatePrintersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatePrintersRow this[int index] {
                get {
                    return ((TemplatePrintersRow)(this.Rows[index]));
                }
            }
            
            public event TemplatePrintersRowChangeEventHandler TemplatePrintersRowChanging;
            
            public event TemplatePrintersRowChangeEventHandler TemplatePrintersRowChanged;
            
            public event TemplatePrintersRowChangeEventHandler TemplatePrintersRowDeleting;
            
            public event TemplatePrintersRowChangeEventHandler TemplatePrintersRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTemplatePrintersRow(TemplatePrintersRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatePrintersRow AddTemplatePrintersRow() {
                TemplatePrintersRow rowTemplatePrintersRow = ((TemplatePrintersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        };
                rowTemplatePrintersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTemplatePrintersRow);
                return rowTemplatePrintersRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TemplatePrintersDataTable cln = ((TemplatePrintersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TemplatePrintersDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatePrintersRow NewTemplatePrintersRow() {
                return ((TemplatePrintersRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TemplatePrintersRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TemplatePrintersRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TemplatePrintersRowChanged != null)) {
                    this.TemplatePrintersRowChanged(this, new TemplatePrintersRowChangeEvent(((TemplatePrintersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TemplatePrintersRowChanging != null)) {
                    this.TemplatePrintersRowChanging(this, new TemplatePrintersRowChangeEvent(((TemplatePrintersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TemplatePrintersRowDeleted != null)) {
                    this.TemplatePrintersRowDeleted(this, new TemplatePrintersRowChangeEvent(((TemplatePrintersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TemplatePrintersRowDeleting != null)) {
                    this.TemplatePrintersRowDeleting(this, new TemplatePrintersRowChangeEvent(((TemplatePrintersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTemplatePrintersRow(TemplatePrintersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class TemplatesDataTable : global::System.Data.TypedTableBase<TemplatesRow> {

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnXMLString;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesDataTable() {
                this.TableName = "Templates";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplatesDataTable(global::System.Data.DataTable table) {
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
            protected TemplatesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn XMLStringColumn {
                get {
                    return this.columnXMLString;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesRow this[int index] {
                get {
                    return ((TemplatesRow)(this.Rows[index]));
                }
            }
            
            public event TemplatesRowChangeEventHandler TemplatesRowChanging;
            
            public event TemplatesRowChangeEventHandler TemplatesRowChanged;
            
            public event TemplatesRowChangeEventHandler TemplatesRowDeleting;
            
            public event TemplatesRowChangeEventHandler TemplatesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTemplatesRow(TemplatesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesRow AddTemplatesRow(string Name, string XMLString) {
                TemplatesRow rowTemplatesRow = ((TemplatesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Name,
                        XMLString};
                rowTemplatesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTemplatesRow);
                return rowTemplatesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TemplatesDataTable cln = ((TemplatesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TemplatesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnXMLString = base.Columns["XMLString"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnXMLString = new global::System.Data.DataColumn("XMLString", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnXMLString);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TemplatesRow NewTemplatesRow() {
                return ((TemplatesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TemplatesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TemplatesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TemplatesRowChanged != null)) {
                    this.TemplatesRowChanged(this, new TemplatesRowChangeEvent(((TemplatesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TemplatesRowChanging != null)) {
                    this.TemplatesRowChanging(this, new TemplatesRowChangeEvent(((TemplatesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TemplatesRowDeleted != null)) {
                    this.TemplatesRowDeleted(this, new TemplatesRowChangeEvent(((TemplatesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TemplatesRowDeleting != null)) {
                    this.TemplatesRowDeleting(this, new TemplatesRowChangeEvent(((TemplatesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTemplatesRow(TemplatesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class TextAreaAttribuesDataTable : global::System.Data.TypedTableBase<TextAreaAttribuesRow> {

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnAttributeMessageIndex;

            private global::System.Data.DataColumn columnAttributeMessageIdentifier;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesDataTable() {
                this.TableName = "TextAreaAttribues";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TextAreaAttribuesDataTable(global::System.Data.DataTable table) {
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
            protected TextAreaAttribuesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeClassColumn {
                get {
                    return this.columnAttributeClass;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeNameColumn {
                get {
                    return this.columnAttributeName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeMessageIndexColumn {
                get {
                    return this.columnAttributeMessageIndex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeMessageIdentifierColumn {
                get {
                    return this.columnAttributeMessageIdentifier;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesRow this[int index] {
                get {
                    return ((TextAreaAttribuesRow)(this.Rows[index]));
                }
            }
            
            public event TextAreaAttribuesRowChangeEventHandler TextAreaAttribuesRowChanging;
            
            public event TextAreaAttribuesRowChangeEventHandler TextAreaAttribuesRowChanged;
            
            public event TextAreaAttribuesRowChangeEventHandler TextAreaAttribuesRowDeleting;
            
            public event TextAreaAttribuesRowChangeEventHandler TextAreaAttribuesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTextAreaAttribuesRow(TextAreaAttribuesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesRow AddTextAreaAttribuesRow(string AttributeClass, string AttributeName, int AttributeMessageIndex, string AttributeMessageIdentifier) {
                TextAreaAttribuesRow rowTextAreaAttribuesRow = ((TextAreaAttribuesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AttributeClass,
                        AttributeName,
                        AttributeMessageIndex,
                        AttributeMessageIdentifier};
                rowTextAreaAttribuesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTextAreaAttribuesRow);
                return rowTextAreaAttribuesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TextAreaAttribuesDataTable cln = ((TextAreaAttribuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TextAreaAttribuesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnAttributeMessageIndex = base.Columns["AttributeMessageIndex"];
                this.columnAttributeMessageIdentifier = base.Columns["AttributeMessageIdentifier"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnAttributeMessageIndex = new global::System.Data.DataColumn("AttributeMessageIndex", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeMessageIndex);
                this.columnAttributeMessageIdentifier = new global::System.Data.DataColumn("AttributeMessageIdentifier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeMessageIdentifier);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TextAreaAttribuesRow NewTextAreaAttribuesRow() {
                return ((TextAreaAttribuesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TextAreaAttribuesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TextAreaAttribuesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TextAreaAttribuesRowChanged != null)) {
                    this.TextAreaAttribuesRowChanged(this, new TextAreaAttribuesRowChangeEvent(((TextAreaAttribuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TextAreaAttribuesRowChanging != null)) {
                    this.TextAreaAttribuesRowChanging(this, new TextAreaAttribuesRowChangeEvent(((TextAreaAttribuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TextAreaAttribuesRowDeleted != null)) {
                    this.TextAreaAttribuesRowDeleted(this, new TextAreaAttribuesRowChangeEvent(((TextAreaAttribuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TextAreaAttribuesRowDeleting != null)) {
                    this.TextAreaAttribuesRowDeleting(this, new TextAreaAttribuesRowChangeEvent(((TextAreaAttribuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTextAreaAttribuesRow(TextAreaAttribuesRow row) {
                this.Rows.Remove(row);
            }
        }

        public partial class DOSR_STUDYRow {
            private DOSR_STUDYDataTable tableDOSR_STUDY;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DOSR_STUDYRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDOSR_STUDY = ((DOSR_STUDYDataTable)(this.Table));
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FilmSizesRow : global::System.Data.DataRow {
            
            private FilmSizesDataTable tableFilmSizes;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FilmSizesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFilmSizes = ((FilmSizesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string guiValue {
                get {
                    try {
                        return ((string)(this[this.tableFilmSizes.guiValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'guiValue\' in table \'FilmSizes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilmSizes.guiValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string dbValue {
                get {
                    try {
                        return ((string)(this[this.tableFilmSizes.dbValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'dbValue\' in table \'FilmSizes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilmSizes.dbValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsguiValueNull() {
                return this.IsNull(this.tableFilmSizes.guiValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetguiValueNull() {
                this[this.tableFilmSizes.guiValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsdbValueNull() {
                return this.IsNull(this.tableFilmSizes.dbValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetdbValueNull() {
                this[this.tableFilmSizes.dbValueColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class OrientationRow : global::System.Data.DataRow {
            
            private OrientationDataTable tableOrientation;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OrientationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOrientation = ((OrientationDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string guiValue {
                get {
                    try {
                        return ((string)(this[this.tableOrientation.guiValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'guiValue\' in table \'Orientation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOrientation.guiValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string dbValue {
                get {
                    try {
                        return ((string)(this[this.tableOrientation.dbValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'dbValue\' in table \'Orientation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOrientation.dbValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsguiValueNull() {
                return this.IsNull(this.tableOrientation.guiValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetguiValueNull() {
                this[this.tableOrientation.guiValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsdbValueNull() {
                return this.IsNull(this.tableOrientation.dbValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetdbValueNull() {
                this[this.tableOrientation.dbValueColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TemplateMatrixRow : global::System.Data.DataRow {
            
            private TemplateMatrixDataTable tableTemplateMatrix;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplateMatrixRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTemplateMatrix = ((TemplateMatrixDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int X {
                get {
                    try {
                        return ((int)(this[this.tableTemplateMatrix.XColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'X\' in table \'TemplateMatrix\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTemplateMatrix.XColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Y {
                get {
                    try {
                        return ((int)(this[this.tableTemplateMatrix.YColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Y\' in table \'TemplateMatrix\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTemplateMatrix.YColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsXNull() {
                return this.IsNull(this.tableTemplateMatrix.XColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetXNull() {
                this[this.tableTemplateMatrix.XColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsYNull() {
                return this.IsNull(this.tableTemplateMatrix.YColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetYNull() {
                this[this.tableTemplateMatrix.YColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TemplatePrintersRow : global::System.Data.DataRow {
            
            private TemplatePrintersDataTable tableTemplatePrinters;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplatePrintersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTemplatePrinters = ((TemplatePrintersDataTable)(this.Table));
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TemplatesRow : global::System.Data.DataRow {
            
            private TemplatesDataTable tableTemplates;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TemplatesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTemplates = ((TemplatesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableTemplates.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Templates\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTemplates.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string XMLString {
                get {
                    try {
                        return ((string)(this[this.tableTemplates.XMLStringColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'XMLString\' in table \'Templates\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTemplates.XMLStringColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableTemplates.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableTemplates.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsXMLStringNull() {
                return this.IsNull(this.tableTemplates.XMLStringColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetXMLStringNull() {
                this[this.tableTemplates.XMLStringColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TextAreaAttribuesRow : global::System.Data.DataRow {
            
            private TextAreaAttribuesDataTable tableTextAreaAttribues;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TextAreaAttribuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTextAreaAttribues = ((TextAreaAttribuesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    try {
                        return ((string)(this[this.tableTextAreaAttribues.AttributeClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeClass\' in table \'TextAreaAttribues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTextAreaAttribues.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    try {
                        return ((string)(this[this.tableTextAreaAttribues.AttributeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeName\' in table \'TextAreaAttribues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTextAreaAttribues.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AttributeMessageIndex {
                get {
                    try {
                        return ((int)(this[this.tableTextAreaAttribues.AttributeMessageIndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeMessageIndex\' in table \'TextAreaAttribues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTextAreaAttribues.AttributeMessageIndexColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeMessageIdentifier {
                get {
                    try {
                        return ((string)(this[this.tableTextAreaAttribues.AttributeMessageIdentifierColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeMessageIdentifier\' in table \'TextAreaAttribues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTextAreaAttribues.AttributeMessageIdentifierColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeClassNull() {
                return this.IsNull(this.tableTextAreaAttribues.AttributeClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeClassNull() {
                this[this.tableTextAreaAttribues.AttributeClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeNameNull() {
                return this.IsNull(this.tableTextAreaAttribues.AttributeNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeNameNull() {
                this[this.tableTextAreaAttribues.AttributeNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeMessageIndexNull() {
                return this.IsNull(this.tableTextAreaAttribues.AttributeMessageIndexColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeMessageIndexNull() {
                this[this.tableTextAreaAttribues.AttributeMessageIndexColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeMessageIdentifierNull() {
                return this.IsNull(this.tableTextAreaAttribues.AttributeMessageIdentifierColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeMessageIdentifierNull() {
                this[this.tableTextAreaAttribues.AttributeMessageIdentifierColumn] = global::System.Convert.DBNull;
            }

        }

    }

}

#pragma warning restore 1591
