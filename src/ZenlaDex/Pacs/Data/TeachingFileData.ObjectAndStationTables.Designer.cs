namespace ZenlaDex.Pacs.Data {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TeachingFileData : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DOSR_OBJECTDataTable : global::System.Data.TypedTableBase<DOSR_OBJECTRow> {
            
            private global::System.Data.DataColumn columnOBJECT_REF;
            
            private global::System.Data.DataColumn columnSTUDY_REF;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_OBJECTDataTable() {
                this.TableName = "DOSR_OBJECT";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DOSR_OBJECTDataTable(global::System.Data.DataTable table) {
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
            protected DOSR_OBJECTDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OBJECT_REFColumn {
                get {
                    return this.columnOBJECT_REF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STUDY_REFColumn {
                get {
                    return this.columnSTUDY_REF;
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
            public DOSR_OBJECTRow this[int index] {
                get {
                    return ((DOSR_OBJECTRow)(this.Rows[index]));
                }
            }
            
            public event DOSR_OBJECTRowChangeEventHandler DOSR_OBJECTRowChanging;
            
            public event DOSR_OBJECTRowChangeEventHandler DOSR_OBJECTRowChanged;
            
            public event DOSR_OBJECTRowChangeEventHandler DOSR_OBJECTRowDeleting;
            
            public event DOSR_OBJECTRowChangeEventHandler DOSR_OBJECTRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDOSR_OBJECTRow(DOSR_OBJECTRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_OBJECTRow AddDOSR_OBJECTRow(long OBJECT_REF, long STUDY_REF) {
                DOSR_OBJECTRow rowDOSR_OBJECTRow = ((DOSR_OBJECTRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        OBJECT_REF,
                        STUDY_REF};
                rowDOSR_OBJECTRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDOSR_OBJECTRow);
                return rowDOSR_OBJECTRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DOSR_OBJECTDataTable cln = ((DOSR_OBJECTDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DOSR_OBJECTDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnOBJECT_REF = base.Columns["OBJECT_REF"];
                this.columnSTUDY_REF = base.Columns["STUDY_REF"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnOBJECT_REF = new global::System.Data.DataColumn("OBJECT_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOBJECT_REF);
                this.columnSTUDY_REF = new global::System.Data.DataColumn("STUDY_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTUDY_REF);
                this.columnOBJECT_REF.AllowDBNull = false;
                this.columnSTUDY_REF.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_OBJECTRow NewDOSR_OBJECTRow() {
                return ((DOSR_OBJECTRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DOSR_OBJECTRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DOSR_OBJECTRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DOSR_OBJECTRowChanged != null)) {
                    this.DOSR_OBJECTRowChanged(this, new DOSR_OBJECTRowChangeEvent(((DOSR_OBJECTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DOSR_OBJECTRowChanging != null)) {
                    this.DOSR_OBJECTRowChanging(this, new DOSR_OBJECTRowChangeEvent(((DOSR_OBJECTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DOSR_OBJECTRowDeleted != null)) {
                    this.DOSR_OBJECTRowDeleted(this, new DOSR_OBJECTRowChangeEvent(((DOSR_OBJECTRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DOSR_OBJECTRowDeleting != null)) {
                    this.DOSR_OBJECTRowDeleting(this, new DOSR_OBJECTRowChangeEvent(((DOSR_OBJECTRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDOSR_OBJECTRow(DOSR_OBJECTRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class BANNED_STATION_DATADataTable : global::System.Data.TypedTableBase<BANNED_STATION_DATARow> {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BANNED_STATION_REFColumn {
                get {
                    return this.columnBANNED_STATION_REF;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CLUSTER_IDColumn {
                get {
                    return this.columnCLUSTER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_BANNEDColumn {
                get {
                    return this.columnIS_BANNED;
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
            public BANNED_STATION_DATARow this[int index] {
                get {
                    return ((BANNED_STATION_DATARow)(this.Rows[index]));
                }
            }
            
            public event BANNED_STATION_DATARowChangeEventHandler BANNED_STATION_DATARowChanging {
                add {
                    this.dp += value;
                }
                remove {
                    this.dp -= value;
                }
            }
            
            public event BANNED_STATION_DATARowChangeEventHandler BANNED_STATION_DATARowChanged {
                add {
                    this.dq += value;
                }
                remove {
                    this.dq -= value;
                }
            }
            
            public event BANNED_STATION_DATARowChangeEventHandler BANNED_STATION_DATARowDeleting {
                add {
                    this.dr += value;
                }
                remove {
                    this.dr -= value;
                }
            }
            
            public event BANNED_STATION_DATARowChangeEventHandler BANNED_STATION_DATARowDeleted {
                add {
                    this.ds += value;
                }
                remove {
                    this.ds -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBANNED_STATION_DATARow(BANNED_STATION_DATARow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATARow AddBANNED_STATION_DATARow(long STATION_REF, string STATION_NAME, string ALIAS, long DEPARTMENT_REF, string DEPARTMENT_NAME, string INSTITUTION_NAME, long BANNED_STATION_REF, string CLUSTER_ID, string IS_BANNED) {
                BANNED_STATION_DATARow rowBANNED_STATION_DATARow = ((BANNED_STATION_DATARow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        STATION_REF,
                        STATION_NAME,
                        ALIAS,
                        DEPARTMENT_REF,
                        DEPARTMENT_NAME,
                        INSTITUTION_NAME,
                        BANNED_STATION_REF,
                        CLUSTER_ID,
                        IS_BANNED};
                rowBANNED_STATION_DATARow.ItemArray = columnValuesArray;
                this.Rows.Add(rowBANNED_STATION_DATARow);
                return rowBANNED_STATION_DATARow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATARow FindBySTATION_REF(long STATION_REF) {
                return ((BANNED_STATION_DATARow)(this.Rows.Find(new object[] {
                            STATION_REF})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BANNED_STATION_DATADataTable cln = ((BANNED_STATION_DATADataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BANNED_STATION_DATADataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSTATION_REF = base.Columns["STATION_REF"];
                this.columnSTATION_NAME = base.Columns["STATION_NAME"];
                this.columnALIAS = base.Columns["ALIAS"];
                this.columnDEPARTMENT_REF = base.Columns["DEPARTMENT_REF"];
                this.columnDEPARTMENT_NAME = base.Columns["DEPARTMENT_NAME"];
                this.columnINSTITUTION_NAME = base.Columns["INSTITUTION_NAME"];
                this.columnBANNED_STATION_REF = base.Columns["BANNED_STATION_REF"];
                this.columnCLUSTER_ID = base.Columns["CLUSTER_ID"];
                this.columnIS_BANNED = base.Columns["IS_BANNED"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSTATION_REF = new global::System.Data.DataColumn("STATION_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATION_REF);
                this.columnSTATION_NAME = new global::System.Data.DataColumn("STATION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATION_NAME);
                this.columnALIAS = new global::System.Data.DataColumn("ALIAS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnALIAS);
                this.columnDEPARTMENT_REF = new global::System.Data.DataColumn("DEPARTMENT_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEPARTMENT_REF);
                this.columnDEPARTMENT_NAME = new global::System.Data.DataColumn("DEPARTMENT_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDEPARTMENT_NAME);
                this.columnINSTITUTION_NAME = new global::System.Data.DataColumn("INSTITUTION_NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINSTITUTION_NAME);
                this.columnBANNED_STATION_REF = new global::System.Data.DataColumn("BANNED_STATION_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBANNED_STATION_REF);
                this.columnCLUSTER_ID = new global::System.Data.DataColumn("CLUSTER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCLUSTER_ID);
                this.columnIS_BANNED = new global::System.Data.DataColumn("IS_BANNED", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_BANNED);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("TeachingFileDataKey3", new global::System.Data.DataColumn[] {
                                this.columnSTATION_REF}, true));
                this.columnSTATION_REF.AllowDBNull = false;
                this.columnSTATION_REF.Unique = true;
                this.columnSTATION_NAME.AllowDBNull = false;
                this.columnALIAS.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BANNED_STATION_DATARow NewBANNED_STATION_DATARow() {
                return ((BANNED_STATION_DATARow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BANNED_STATION_DATARow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BANNED_STATION_DATARow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.dq != null)) {
                    this.dq(this, new BANNED_STATION_DATARowChangeEvent(((BANNED_STATION_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.dp != null)) {
                    this.dp(this, new BANNED_STATION_DATARowChangeEvent(((BANNED_STATION_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ds != null)) {
                    this.ds(this, new BANNED_STATION_DATARowChangeEvent(((BANNED_STATION_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.dr != null)) {
                    this.dr(this, new BANNED_STATION_DATARowChangeEvent(((BANNED_STATION_DATARow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveBANNED_STATION_DATARow(BANNED_STATION_DATARow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType tableType = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence particleSequence = new global::System.Xml.Schema.XmlSchemaSequence();
                TeachingFileData dataSet = new TeachingFileData();
                global::System.Xml.Schema.XmlSchemaAny schemaAny = new global::System.Xml.Schema.XmlSchemaAny();
                schemaAny.Namespace = "http://www.w3.org/2001/XMLSchema";
                schemaAny.MinOccurs = new decimal(0);
                schemaAny.MaxOccurs = decimal.MaxValue;
                schemaAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                particleSequence.Items.Add(schemaAny);
                global::System.Xml.Schema.XmlSchemaAny diffgramAny = new global::System.Xml.Schema.XmlSchemaAny();
                diffgramAny.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                diffgramAny.MinOccurs = new decimal(1);
                diffgramAny.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                particleSequence.Items.Add(diffgramAny);
                global::System.Xml.Schema.XmlSchemaAttribute namespaceAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = dataSet.Namespace;
                tableType.Attributes.Add(namespaceAttribute);
                global::System.Xml.Schema.XmlSchemaAttribute tableTypeAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                tableTypeAttribute.FixedValue = "BANNED_STATION_DATADataTable";
                tableType.Attributes.Add(tableTypeAttribute);
                tableType.Particle = particleSequence;
                global::System.Xml.Schema.XmlSchema dataSetSchema = dataSet.GetSchemaSerializable();
                if (xs.Contains(dataSetSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream ownStream = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream otherStream = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema existingSchema = null;
                        dataSetSchema.Write(ownStream);
                        global::System.Collections.IEnumerator schemas = xs.Schemas(dataSetSchema.TargetNamespace).GetEnumerator();
                        while (schemas.MoveNext()) {
                            existingSchema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            otherStream.SetLength(0);
                            existingSchema.Write(otherStream);
                            if ((ownStream.Length == otherStream.Length)) {
                                ownStream.Position = 0;
                                otherStream.Position = 0;
                                while (((ownStream.Position != ownStream.Length) 
                                            && (ownStream.ReadByte() == otherStream.ReadByte()))) {
                                }
                                if ((ownStream.Position == ownStream.Length)) {
                                    return tableType;
                                }
                            }
                        }
                    }
                    finally {
                        if ((ownStream != null)) {
                            ownStream.Close();
                        }
                        if ((otherStream != null)) {
                            otherStream.Close();
                        }
                    }
                }
                xs.Add(dataSetSchema);
                return tableType;
            }
        }
    }
}
