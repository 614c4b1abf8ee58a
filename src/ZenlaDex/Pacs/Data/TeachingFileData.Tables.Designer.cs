#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    public partial class TeachingFileData {
        private DALTALIA_FOLDERDataTable tableDALTALIA_FOLDER;

        private DALTALIA_FOLDER_ITEMDataTable tableDALTALIA_FOLDER_ITEM;

        private BANNED_STATION_DATADataTable tableBANNED_STATION_DATA;

        private DOSR_OBJECTDataTable tableDOSR_OBJECT;

        private DOSR_STUDYDataTable tableDOSR_STUDY;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TeachingFileData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected TeachingFileData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["DALTALIA_FOLDER"] != null)) {
                    base.Tables.Add(new DALTALIA_FOLDERDataTable(ds.Tables["DALTALIA_FOLDER"]));
                }
                if ((ds.Tables["DALTALIA_FOLDER_ITEM"] != null)) {
                    base.Tables.Add(new DALTALIA_FOLDER_ITEMDataTable(ds.Tables["DALTALIA_FOLDER_ITEM"]));
                }
                if ((ds.Tables["BANNED_STATION_DATA"] != null)) {
                    base.Tables.Add(new BANNED_STATION_DATADataTable(ds.Tables["BANNED_STATION_DATA"]));
                }
                if ((ds.Tables["DOSR_OBJECT"] != null)) {
                    base.Tables.Add(new DOSR_OBJECTDataTable(ds.Tables["DOSR_OBJECT"]));
                }
                if ((ds.Tables["DOSR_STUDY"] != null)) {
                    base.Tables.Add(new DOSR_STUDYDataTable(ds.Tables["DOSR_STUDY"]));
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
        public DALTALIA_FOLDERDataTable DALTALIA_FOLDER {
            get {
                return this.tableDALTALIA_FOLDER;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DALTALIA_FOLDER_ITEMDataTable DALTALIA_FOLDER_ITEM {
            get {
                return this.tableDALTALIA_FOLDER_ITEM;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BANNED_STATION_DATADataTable BANNED_STATION_DATA {
            get {
                return this.tableBANNED_STATION_DATA;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DOSR_OBJECTDataTable DOSR_OBJECT {
            get {
                return this.tableDOSR_OBJECT;
            }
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
        public override global::System.Data.DataSet Clone() {
            TeachingFileData cln = ((TeachingFileData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            TeachingFileData ds = new TeachingFileData();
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
            this.tableDALTALIA_FOLDER = ((DALTALIA_FOLDERDataTable)(base.Tables["DALTALIA_FOLDER"]));
            if ((this.tableDALTALIA_FOLDER != null)) {
                this.tableDALTALIA_FOLDER.InitVars();
            }
            this.tableDALTALIA_FOLDER_ITEM = ((DALTALIA_FOLDER_ITEMDataTable)(base.Tables["DALTALIA_FOLDER_ITEM"]));
            if ((this.tableDALTALIA_FOLDER_ITEM != null)) {
                this.tableDALTALIA_FOLDER_ITEM.InitVars();
            }
            this.tableBANNED_STATION_DATA = ((BANNED_STATION_DATADataTable)(base.Tables["BANNED_STATION_DATA"]));
            if ((this.tableBANNED_STATION_DATA != null)) {
                this.tableBANNED_STATION_DATA.InitVars();
            }
            this.tableDOSR_OBJECT = ((DOSR_OBJECTDataTable)(base.Tables["DOSR_OBJECT"]));
            if ((this.tableDOSR_OBJECT != null)) {
                this.tableDOSR_OBJECT.InitVars();
            }
            this.tableDOSR_STUDY = ((DOSR_STUDYDataTable)(base.Tables["DOSR_STUDY"]));
            if ((this.tableDOSR_STUDY != null)) {
                this.tableDOSR_STUDY.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "TeachingFileData";
            this.Namespace = "http://www.tempuri.org/TeachingFileData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableDALTALIA_FOLDER = new DALTALIA_FOLDERDataTable();
            base.Tables.Add(this.tableDALTALIA_FOLDER);
            this.tableDALTALIA_FOLDER_ITEM = new DALTALIA_FOLDER_ITEMDataTable();
            base.Tables.Add(this.tableDALTALIA_FOLDER_ITEM);
            this.tableBANNED_STATION_DATA = new BANNED_STATION_DATADataTable();
            base.Tables.Add(this.tableBANNED_STATION_DATA);
            this.tableDOSR_OBJECT = new DOSR_OBJECTDataTable();
            base.Tables.Add(this.tableDOSR_OBJECT);
            this.tableDOSR_STUDY = new DOSR_STUDYDataTable();
            base.Tables.Add(this.tableDOSR_STUDY);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class DALTALIA_FOLDERDataTable : global::System.Data.TypedTableBase<DALTALIA_FOLDERRow> {

            private global::System.Data.DataColumn columnFOLDER_REF;

            private global::System.Data.DataColumn columnPARENT_FOLDER_REF;

            private global::System.Data.DataColumn columnFOLDER_NAME;

            private global::System.Data.DataColumn columnFOLDER_COMMENTS;

            private global::System.Data.DataColumn columnOWNER_ID;

            private global::System.Data.DataColumn columnTEAM_ID;

            private global::System.Data.DataColumn columnCLUSTER_ID;

            private global::System.Data.DataColumn columnGLOBAL_FOLDER_ID;

            private global::System.Data.DataColumn columnIDENTITY_ENCRYPTION_LEVEL;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDERDataTable() {
                this.TableName = "DALTALIA_FOLDER";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DALTALIA_FOLDERDataTable(global::System.Data.DataTable table) {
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
            protected DALTALIA_FOLDERDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FOLDER_REFColumn {
                get {
                    return this.columnFOLDER_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PARENT_FOLDER_REFColumn {
                get {
                    return this.columnPARENT_FOLDER_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FOLDER_NAMEColumn {
                get {
                    return this.columnFOLDER_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FOLDER_COMMENTSColumn {
                get {
                    return this.columnFOLDER_COMMENTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OWNER_IDColumn {
                get {
                    return this.columnOWNER_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TEAM_IDColumn {
                get {
                    return this.columnTEAM_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CLUSTER_IDColumn {
                get {
                    return this.columnCLUSTER_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GLOBAL_FOLDER_IDColumn {
                get {
                    return this.columnGLOBAL_FOLDER_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDENTITY_ENCRYPTION_LEVELColumn {
                get {
                    return this.columnIDENTITY_ENCRYPTION_LEVEL;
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
            public DALTALIA_FOLDERRow this[int index] {
                get {
                    return ((DALTALIA_FOLDERRow)(this.Rows[index]));
                }
            }
            
            public event DALTALIA_FOLDERRowChangeEventHandler DALTALIA_FOLDERRowChanging;
            
            public event DALTALIA_FOLDERRowChangeEventHandler DALTALIA_FOLDERRowChanged;
            
            public event DALTALIA_FOLDERRowChangeEventHandler DALTALIA_FOLDERRowDeleting;
            
            public event DALTALIA_FOLDERRowChangeEventHandler DALTALIA_FOLDERRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDALTALIA_FOLDERRow(DALTALIA_FOLDERRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDERRow AddDALTALIA_FOLDERRow(string FOLDER_REF, string PARENT_FOLDER_REF, string FOLDER_NAME, string FOLDER_COMMENTS, string OWNER_ID, string TEAM_ID, string CLUSTER_ID, string GLOBAL_FOLDER_ID, int IDENTITY_ENCRYPTION_LEVEL) {
                DALTALIA_FOLDERRow rowDALTALIA_FOLDERRow = ((DALTALIA_FOLDERRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        FOLDER_REF,
                        PARENT_FOLDER_REF,
                        FOLDER_NAME,
                        FOLDER_COMMENTS,
                        OWNER_ID,
                        TEAM_ID,
                        CLUSTER_ID,
                        GLOBAL_FOLDER_ID,
                        IDENTITY_ENCRYPTION_LEVEL};
                rowDALTALIA_FOLDERRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDALTALIA_FOLDERRow);
                return rowDALTALIA_FOLDERRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DALTALIA_FOLDERDataTable cln = ((DALTALIA_FOLDERDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DALTALIA_FOLDERDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFOLDER_REF = base.Columns["FOLDER_REF"];
                this.columnPARENT_FOLDER_REF = base.Columns["PARENT_FOLDER_REF"];
                this.columnFOLDER_NAME = base.Columns["FOLDER_NAME"];
                this.columnFOLDER_COMMENTS = base.Columns["FOLDER_COMMENTS"];
                this.columnOWNER_ID = base.Columns["OWNER_ID"];
                this.columnTEAM_ID = base.Columns["TEAM_ID"];
                this.columnCLUSTER_ID = base.Columns["CLUSTER_ID"];
                this.columnGLOBAL_FOLDER_ID = base.Columns["GLOBAL_FOLDER_ID"];
                this.columnIDENTITY_ENCRYPTION_LEVEL = base.Columns["IDENTITY_ENCRYPTION_LEVEL"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFOLDER_REF = new global::System.Data.DataColumn("FOLDER_REF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFOLDER_REF);
                this.columnPARENT_FOLDER_REF = new global::System.Data.DataColumn("PARENT_FOLDER_REF", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPARENT_FOLDER_REF);
                this.columnFOLDER_NAME = new global::System.Data.DataColumn("FOLDER_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFOLDER_NAME);
                this.columnFOLDER_COMMENTS = new global::System.Data.DataColumn("FOLDER_COMMENTS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFOLDER_COMMENTS);
                this.columnOWNER_ID = new global::System.Data.DataColumn("OWNER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOWNER_ID);
                this.columnTEAM_ID = new global::System.Data.DataColumn("TEAM_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTEAM_ID);
                this.columnCLUSTER_ID = new global::System.Data.DataColumn("CLUSTER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCLUSTER_ID);
                this.columnGLOBAL_FOLDER_ID = new global::System.Data.DataColumn("GLOBAL_FOLDER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGLOBAL_FOLDER_ID);
                this.columnIDENTITY_ENCRYPTION_LEVEL = new global::System.Data.DataColumn("IDENTITY_ENCRYPTION_LEVEL", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIDENTITY_ENCRYPTION_LEVEL);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDERRow NewDALTALIA_FOLDERRow() {
                return ((DALTALIA_FOLDERRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DALTALIA_FOLDERRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DALTALIA_FOLDERRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DALTALIA_FOLDERRowChanged != null)) {
                    this.DALTALIA_FOLDERRowChanged(this, new DALTALIA_FOLDERRowChangeEvent(((DALTALIA_FOLDERRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DALTALIA_FOLDERRowChanging != null)) {
                    this.DALTALIA_FOLDERRowChanging(this, new DALTALIA_FOLDERRowChangeEvent(((DALTALIA_FOLDERRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DALTALIA_FOLDERRowDeleted != null)) {
                    this.DALTALIA_FOLDERRowDeleted(this, new DALTALIA_FOLDERRowChangeEvent(((DALTALIA_FOLDERRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DALTALIA_FOLDERRowDeleting != null)) {
                    this.DALTALIA_FOLDERRowDeleting(this, new DALTALIA_FOLDERRowChangeEvent(((DALTALIA_FOLDERRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDALTALIA_FOLDERRow(DALTALIA_FOLDERRow row) {
                this.Rows.Remove(row);
            }
        }

        public partial class DALTALIA_FOLDER_ITEMDataTable {
            private global::System.Data.DataColumn columnITEM_REF;

            private global::System.Data.DataColumn columnITEM_ORDINAL;

            private global::System.Data.DataColumn columnFOLDER_REF;

            private global::System.Data.DataColumn columnITEM_NAME;

            private global::System.Data.DataColumn columnOBJECT_TYPE;

            private global::System.Data.DataColumn columnOBJECT_REF;

            private global::System.Data.DataColumn columnITEM_COMMENTS;

            private global::System.Data.DataColumn columnORIGINAL_REF;

            private global::System.Data.DataColumn columnORIGINAL_PATIENT_ID;

            private global::System.Data.DataColumn columnTF_COMMENT;

            private global::System.Data.DataColumn columnCLUSTER_ID;

            private global::System.Data.DataColumn columnORIGINAL_REF_CLUSTER_ID;

            private global::System.Data.DataColumn columnSTUDY_UID;

            private global::System.Data.DataColumn columnPATIENT_NAME;

            private global::System.Data.DataColumn columnPATIENT_ID;

            private global::System.Data.DataColumn columnPATIENT_UID;

            private global::System.Data.DataColumn columnPATIENT_BIRTH_DATE;

            private global::System.Data.DataColumn columnPATIENT_SEX;

            private global::System.Data.DataColumn columnSTUDY_DESCRIPTION;

            private global::System.Data.DataColumn columnSPECIALTY;

            private global::System.Data.DataColumn columnBODY_PART;

            private global::System.Data.DataColumn columnPATIENT_AGE;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY;

            private global::System.Data.DataColumn columnSTATION_NAME;

            private global::System.Data.DataColumn columnMODALITY;

            private global::System.Data.DataColumn columnPATIENT_NAME_UTF8;

            private global::System.Data.DataColumn columnSTUDY_DESCRIPTION_UTF8;

            private global::System.Data.DataColumn columnREASON_FOR_STUDY_UTF8;

            private global::System.Data.DataColumn columnSTUDY_COMMENTS_UTF8;

            private global::System.Data.DataColumn columnTEACHING_FILE;

            private global::System.Data.DataColumn columnPATIENT_HISTORY;

            private global::System.Data.DataColumn columnORIGINAL_STUDY_UID;

            private global::System.Data.DataColumn columnCONFIDENTIALITY_CODE;

            private global::System.Data.DataColumn columnINSTITUTION_NAME;

            private global::System.Data.DataColumn columnINSTITUTIONAL_DEPARTMENT_NAME;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_SB_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_ID_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_PH_UTF8;

            private global::System.Data.DataColumn columnREFERRING_PHYSICIAN_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_SB_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_ID_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_PH_UTF8;

            private global::System.Data.DataColumn columnREQUESTING_PHYSICIAN_UTF8;

            private global::System.Data.DataColumn columnCURRENT_PATIENT_LOCATION;

            private global::System.Data.DataColumn columnDATE_TIME_VERIFIED;

            private global::System.Data.DataColumn columnGSID;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DALTALIA_FOLDER_ITEMDataTable() {
                this.TableName = "DALTALIA_FOLDER_ITEM";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DALTALIA_FOLDER_ITEMDataTable(global::System.Data.DataTable table) {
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
            protected DALTALIA_FOLDER_ITEMDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ITEM_REFColumn {
                get {
                    return this.columnITEM_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ITEM_ORDINALColumn {
                get {
                    return this.columnITEM_ORDINAL;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FOLDER_REFColumn {
                get {
                    return this.columnFOLDER_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ITEM_NAMEColumn {
                get {
                    return this.columnITEM_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OBJECT_TYPEColumn {
                get {
                    return this.columnOBJECT_TYPE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OBJECT_REFColumn {
                get {
                    return this.columnOBJECT_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ITEM_COMMENTSColumn {
                get {
                    return this.columnITEM_COMMENTS;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORIGINAL_REFColumn {
                get {
                    return this.columnORIGINAL_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORIGINAL_PATIENT_IDColumn {
                get {
                    return this.columnORIGINAL_PATIENT_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TF_COMMENTColumn {
                get {
                    return this.columnTF_COMMENT;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CLUSTER_IDColumn {
                get {
                    return this.columnCLUSTER_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORIGINAL_REF_CLUSTER_IDColumn {
                get {
                    return this.columnORIGINAL_REF_CLUSTER_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_UIDColumn {
                get {
                    return this.columnSTUDY_UID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAMEColumn {
                get {
                    return this.columnPATIENT_NAME;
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
            public global::System.Data.DataColumn STUDY_DESCRIPTIONColumn {
                get {
                    return this.columnSTUDY_DESCRIPTION;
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
            public global::System.Data.DataColumn REASON_FOR_STUDYColumn {
                get {
                    return this.columnREASON_FOR_STUDY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATION_NAMEColumn {
                get {
                    return this.columnSTATION_NAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODALITYColumn {
                get {
                    return this.columnMODALITY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_NAME_UTF8Column {
                get {
                    return this.columnPATIENT_NAME_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_DESCRIPTION_UTF8Column {
                get {
                    return this.columnSTUDY_DESCRIPTION_UTF8;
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
            public global::System.Data.DataColumn TEACHING_FILEColumn {
                get {
                    return this.columnTEACHING_FILE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PATIENT_HISTORYColumn {
                get {
                    return this.columnPATIENT_HISTORY;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORIGINAL_STUDY_UIDColumn {
                get {
                    return this.columnORIGINAL_STUDY_UID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CONFIDENTIALITY_CODEColumn {
                get {
                    return this.columnCONFIDENTIALITY_CODE;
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
            public global::System.Data.DataColumn REFERRING_PHYSICIANColumn {
                get {
                    return this.columnREFERRING_PHYSICIAN;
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
            public global::System.Data.DataColumn REFERRING_PHYSICIAN_UTF8Column {
                get {
                    return this.columnREFERRING_PHYSICIAN_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn REQUESTING_PHYSICIANColumn {
                get {
                    return this.columnREQUESTING_PHYSICIAN;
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
            public global::System.Data.DataColumn REQUESTING_PHYSICIAN_UTF8Column {
                get {
                    return this.columnREQUESTING_PHYSICIAN_UTF8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CURRENT_PATIENT_LOCATIONColumn {
                get {
                    return this.columnCURRENT_PATIENT_LOCATION;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATE_TIME_VERIFIEDColumn {
                get {
                    return this.columnDATE_TIME_VERIFIED;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GSIDColumn {
                get {
                    return this.columnGSID;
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
            public DALTALIA_FOLDER_ITEMRow this[int index] {
                get {
                    return ((DALTALIA_FOLDER_ITEMRow)(this.Rows[index]));
                }
            }

            public event DALTALIA_FOLDER_ITEMRowChangeEventHandler DALTALIA_FOLDER_ITEMRowChanging;

            public event DALTALIA_FOLDER_ITEMRowChangeEventHandler DALTALIA_FOLDER_ITEMRowChanged;

            public event DALTALIA_FOLDER_ITEMRowChangeEventHandler DALTALIA_FOLDER_ITEMRowDeleting;

            public event DALTALIA_FOLDER_ITEMRowChangeEventHandler DALTALIA_FOLDER_ITEMRowDeleted;

        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class DOSR_STUDYDataTable : global::System.Data.TypedTableBase<DOSR_STUDYRow> {

            private global::System.Data.DataColumn columnSTUDY_REF;

            private global::System.Data.DataColumn columnSTUDY_UID;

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
            public global::System.Data.DataColumn STUDY_UIDColumn {
                get {
                    return this.columnSTUDY_UID;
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
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowChanging;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowChanged;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowDeleting;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDOSR_STUDYRow(DOSR_STUDYRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRow AddDOSR_STUDYRow(long STUDY_REF, string STUDY_UID) {
                DOSR_STUDYRow rowDOSR_STUDYRow = ((DOSR_STUDYRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        STUDY_REF,
                        STUDY_UID};
                rowDOSR_STUDYRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDOSR_STUDYRow);
                return rowDOSR_STUDYRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DOSR_STUDYDataTable cln = ((DOSR_STUDYDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DOSR_STUDYDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSTUDY_REF = base.Columns["STUDY_REF"];
                this.columnSTUDY_UID = base.Columns["STUDY_UID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSTUDY_REF = new global::System.Data.DataColumn("STUDY_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_REF);
                this.columnSTUDY_UID = new global::System.Data.DataColumn("STUDY_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_UID);
                this.columnSTUDY_REF.AllowDBNull = false;
                this.columnSTUDY_UID.AllowDBNull = false;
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
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class DALTALIA_FOLDERRow : global::System.Data.DataRow {
            
            private DALTALIA_FOLDERDataTable tableDALTALIA_FOLDER;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DALTALIA_FOLDERRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDALTALIA_FOLDER = ((DALTALIA_FOLDERDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FOLDER_REF {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.FOLDER_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FOLDER_REF\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.FOLDER_REFColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PARENT_FOLDER_REF {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.PARENT_FOLDER_REFColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PARENT_FOLDER_REF\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.PARENT_FOLDER_REFColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FOLDER_NAME {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.FOLDER_NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FOLDER_NAME\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.FOLDER_NAMEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FOLDER_COMMENTS {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.FOLDER_COMMENTSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FOLDER_COMMENTS\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.FOLDER_COMMENTSColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OWNER_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.OWNER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OWNER_ID\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.OWNER_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TEAM_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.TEAM_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TEAM_ID\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.TEAM_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CLUSTER_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.CLUSTER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CLUSTER_ID\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.CLUSTER_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GLOBAL_FOLDER_ID {
                get {
                    try {
                        return ((string)(this[this.tableDALTALIA_FOLDER.GLOBAL_FOLDER_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GLOBAL_FOLDER_ID\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.GLOBAL_FOLDER_IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IDENTITY_ENCRYPTION_LEVEL {
                get {
                    try {
                        return ((int)(this[this.tableDALTALIA_FOLDER.IDENTITY_ENCRYPTION_LEVELColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IDENTITY_ENCRYPTION_LEVEL\' in table \'DALTALIA_FOLDER\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDALTALIA_FOLDER.IDENTITY_ENCRYPTION_LEVELColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFOLDER_REFNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.FOLDER_REFColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFOLDER_REFNull() {
                this[this.tableDALTALIA_FOLDER.FOLDER_REFColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPARENT_FOLDER_REFNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.PARENT_FOLDER_REFColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPARENT_FOLDER_REFNull() {
                this[this.tableDALTALIA_FOLDER.PARENT_FOLDER_REFColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFOLDER_NAMENull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.FOLDER_NAMEColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFOLDER_NAMENull() {
                this[this.tableDALTALIA_FOLDER.FOLDER_NAMEColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFOLDER_COMMENTSNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.FOLDER_COMMENTSColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFOLDER_COMMENTSNull() {
                this[this.tableDALTALIA_FOLDER.FOLDER_COMMENTSColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOWNER_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.OWNER_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOWNER_IDNull() {
                this[this.tableDALTALIA_FOLDER.OWNER_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTEAM_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.TEAM_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTEAM_IDNull() {
                this[this.tableDALTALIA_FOLDER.TEAM_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCLUSTER_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.CLUSTER_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCLUSTER_IDNull() {
                this[this.tableDALTALIA_FOLDER.CLUSTER_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGLOBAL_FOLDER_IDNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.GLOBAL_FOLDER_IDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGLOBAL_FOLDER_IDNull() {
                this[this.tableDALTALIA_FOLDER.GLOBAL_FOLDER_IDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIDENTITY_ENCRYPTION_LEVELNull() {
                return this.IsNull(this.tableDALTALIA_FOLDER.IDENTITY_ENCRYPTION_LEVELColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIDENTITY_ENCRYPTION_LEVELNull() {
                this[this.tableDALTALIA_FOLDER.IDENTITY_ENCRYPTION_LEVELColumn] = global::System.Convert.DBNull;
            }

        }

        public partial class DALTALIA_FOLDER_ITEMRow {
            private DALTALIA_FOLDER_ITEMDataTable tableDALTALIA_FOLDER_ITEM;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DALTALIA_FOLDER_ITEMRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDALTALIA_FOLDER_ITEM = ((DALTALIA_FOLDER_ITEMDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ITEM_REF {
                get {
                    return ((long)(this[this.tableDALTALIA_FOLDER_ITEM.ITEM_REFColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ITEM_REFColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ITEM_ORDINAL {
                get {
                    return ((long)(this[this.tableDALTALIA_FOLDER_ITEM.ITEM_ORDINALColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ITEM_ORDINALColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FOLDER_REF {
                get {
                    return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.FOLDER_REFColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.FOLDER_REFColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ITEM_NAME {
                get {
                    return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.ITEM_NAMEColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.ITEM_NAMEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OBJECT_TYPE {
                get {
                    return ((string)(this[this.tableDALTALIA_FOLDER_ITEM.OBJECT_TYPEColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.OBJECT_TYPEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long OBJECT_REF {
                get {
                    return ((long)(this[this.tableDALTALIA_FOLDER_ITEM.OBJECT_REFColumn]));
                }
                set {
                    this[this.tableDALTALIA_FOLDER_ITEM.OBJECT_REFColumn] = value;
                }
            }

        }

    }

}

#pragma warning restore 1591
