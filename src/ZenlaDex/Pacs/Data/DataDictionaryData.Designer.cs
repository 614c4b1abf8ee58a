#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DataDictionaryData")]
    public partial class DataDictionaryData : global::System.Data.DataSet {

        private DataDictionaryDataTable tableDataDictionary;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DataDictionaryData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected DataDictionaryData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["DataDictionary"] != null)) {
                    base.Tables.Add(new DataDictionaryDataTable(ds.Tables["DataDictionary"]));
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
        public DataDictionaryDataTable DataDictionary {
            get {
                return this.tableDataDictionary;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            DataDictionaryData cln = ((DataDictionaryData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            DataDictionaryData ds = new DataDictionaryData();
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
            this.tableDataDictionary = ((DataDictionaryDataTable)(base.Tables["DataDictionary"]));
            if ((this.tableDataDictionary != null)) {
                this.tableDataDictionary.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "DataDictionaryData";
            this.Namespace = "http://www.tempuri.org/DataDictionaryData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableDataDictionary = new DataDictionaryDataTable();
            base.Tables.Add(this.tableDataDictionary);
        }

        public delegate void DataDictionaryRowChangeEventHandler(object sender, DataDictionaryRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class DataDictionaryDataTable : global::System.Data.TypedTableBase<DataDictionaryRow> {

            private global::System.Data.DataColumn columnClass;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnDataFormat;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnDicomTag;

            private global::System.Data.DataColumn columnConstraintSeperator;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataDictionaryDataTable() {
                this.TableName = "DataDictionary";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataDictionaryDataTable(global::System.Data.DataTable table) {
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
            protected DataDictionaryDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClassColumn {
                get {
                    return this.columnClass;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataFormatColumn {
                get {
                    return this.columnDataFormat;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DicomTagColumn {
                get {
                    return this.columnDicomTag;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConstraintSeperatorColumn {
                get {
                    return this.columnConstraintSeperator;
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
            public DataDictionaryRow this[int index] {
                get {
                    return ((DataDictionaryRow)(this.Rows[index]));
                }
            }
            
            public event DataDictionaryRowChangeEventHandler DataDictionaryRowChanging;
            
            public event DataDictionaryRowChangeEventHandler DataDictionaryRowChanged;
            
            public event DataDictionaryRowChangeEventHandler DataDictionaryRowDeleting;
            
            public event DataDictionaryRowChangeEventHandler DataDictionaryRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDataDictionaryRow(DataDictionaryRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataDictionaryRow AddDataDictionaryRow(string Class, string Name, string DataFormat, int DicomTag, string ConstraintSeperator) {
                DataDictionaryRow rowDataDictionaryRow = ((DataDictionaryRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Class,
                        Name,
                        DataFormat,
                        DicomTag,
                        ConstraintSeperator};
                rowDataDictionaryRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDataDictionaryRow);
                return rowDataDictionaryRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DataDictionaryDataTable cln = ((DataDictionaryDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DataDictionaryDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnClass = base.Columns["Class"];
                this.columnName = base.Columns["Name"];
                this.columnDataFormat = base.Columns["DataFormat"];
                this.columnType = base.Columns["Type"];
                this.columnDicomTag = base.Columns["DicomTag"];
                this.columnConstraintSeperator = base.Columns["ConstraintSeperator"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnClass = new global::System.Data.DataColumn("Class", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClass);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDataFormat = new global::System.Data.DataColumn("DataFormat", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataFormat);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnDicomTag = new global::System.Data.DataColumn("DicomTag", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDicomTag);
                this.columnConstraintSeperator = new global::System.Data.DataColumn("ConstraintSeperator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConstraintSeperator);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataDictionaryRow NewDataDictionaryRow() {
                return ((DataDictionaryRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataDictionaryRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DataDictionaryRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DataDictionaryRowChanged != null)) {
                    this.DataDictionaryRowChanged(this, new DataDictionaryRowChangeEvent(((DataDictionaryRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DataDictionaryRowChanging != null)) {
                    this.DataDictionaryRowChanging(this, new DataDictionaryRowChangeEvent(((DataDictionaryRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DataDictionaryRowDeleted != null)) {
                    this.DataDictionaryRowDeleted(this, new DataDictionaryRowChangeEvent(((DataDictionaryRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DataDictionaryRowDeleting != null)) {
                    this.DataDictionaryRowDeleting(this, new DataDictionaryRowChangeEvent(((DataDictionaryRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDataDictionaryRow(DataDictionaryRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class DataDictionaryRow : global::System.Data.DataRow {
            
            private DataDictionaryDataTable tableDataDictionary;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataDictionaryRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataDictionary = ((DataDictionaryDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Class {
                get {
                    try {
                        return ((string)(this[this.tableDataDictionary.ClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Class\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.ClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableDataDictionary.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataFormat {
                get {
                    try {
                        return ((string)(this[this.tableDataDictionary.DataFormatColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataFormat\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.DataFormatColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Type {
                get {
                    try {
                        return ((string)(this[this.tableDataDictionary.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DicomTag {
                get {
                    try {
                        return ((int)(this[this.tableDataDictionary.DicomTagColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DicomTag\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.DicomTagColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ConstraintSeperator {
                get {
                    try {
                        return ((string)(this[this.tableDataDictionary.ConstraintSeperatorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConstraintSeperator\' in table \'DataDictionary\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataDictionary.ConstraintSeperatorColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClassNull() {
                return this.IsNull(this.tableDataDictionary.ClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClassNull() {
                this[this.tableDataDictionary.ClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableDataDictionary.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableDataDictionary.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataFormatNull() {
                return this.IsNull(this.tableDataDictionary.DataFormatColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataFormatNull() {
                this[this.tableDataDictionary.DataFormatColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDicomTagNull() {
                return this.IsNull(this.tableDataDictionary.DicomTagColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDicomTagNull() {
                this[this.tableDataDictionary.DicomTagColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConstraintSeperatorNull() {
                return this.IsNull(this.tableDataDictionary.ConstraintSeperatorColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConstraintSeperatorNull() {
                this[this.tableDataDictionary.ConstraintSeperatorColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class DataDictionaryRowChangeEvent : global::System.EventArgs {
            
            private DataDictionaryRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataDictionaryRowChangeEvent(DataDictionaryRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataDictionaryRow Row {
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