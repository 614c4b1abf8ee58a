#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("AssocKeywordsData")]
    public partial class AssocKeywordsData : global::System.Data.DataSet {

        private AssocKeywordsDataTable tableAssocKeywords;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AssocKeywordsData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected AssocKeywordsData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["AssocKeywords"] != null)) {
                    base.Tables.Add(new AssocKeywordsDataTable(ds.Tables["AssocKeywords"]));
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
        public AssocKeywordsDataTable AssocKeywords {
            get {
                return this.tableAssocKeywords;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            AssocKeywordsData cln = ((AssocKeywordsData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            AssocKeywordsData ds = new AssocKeywordsData();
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
            this.tableAssocKeywords = ((AssocKeywordsDataTable)(base.Tables["AssocKeywords"]));
            if ((this.tableAssocKeywords != null)) {
                this.tableAssocKeywords.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "AssocKeywordsData";
            this.Namespace = "http://www.tempuri.org/AssocKeywordsData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAssocKeywords = new AssocKeywordsDataTable();
            base.Tables.Add(this.tableAssocKeywords);
        }

        public delegate void AssocKeywordsRowChangeEventHandler(object sender, AssocKeywordsRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AssocKeywordsDataTable : global::System.Data.TypedTableBase<AssocKeywordsRow> {

            private global::System.Data.DataColumn columnKEYWORD;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AssocKeywordsDataTable() {
                this.TableName = "AssocKeywords";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AssocKeywordsDataTable(global::System.Data.DataTable table) {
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
            protected AssocKeywordsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KEYWORDColumn {
                get {
                    return this.columnKEYWORD;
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
            public AssocKeywordsRow this[int index] {
                get {
                    return ((AssocKeywordsRow)(this.Rows[index]));
                }
            }
            
            public event AssocKeywordsRowChangeEventHandler AssocKeywordsRowChanging;
            
            public event AssocKeywordsRowChangeEventHandler AssocKeywordsRowChanged;
            
            public event AssocKeywordsRowChangeEventHandler AssocKeywordsRowDeleting;
            
            public event AssocKeywordsRowChangeEventHandler AssocKeywordsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAssocKeywordsRow(AssocKeywordsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AssocKeywordsRow AddAssocKeywordsRow(string KEYWORD) {
                AssocKeywordsRow rowAssocKeywordsRow = ((AssocKeywordsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        KEYWORD};
                rowAssocKeywordsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAssocKeywordsRow);
                return rowAssocKeywordsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AssocKeywordsDataTable cln = ((AssocKeywordsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AssocKeywordsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKEYWORD = base.Columns["KEYWORD"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKEYWORD = new global::System.Data.DataColumn("KEYWORD", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKEYWORD);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AssocKeywordsRow NewAssocKeywordsRow() {
                return ((AssocKeywordsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AssocKeywordsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AssocKeywordsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AssocKeywordsRowChanged != null)) {
                    this.AssocKeywordsRowChanged(this, new AssocKeywordsRowChangeEvent(((AssocKeywordsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AssocKeywordsRowChanging != null)) {
                    this.AssocKeywordsRowChanging(this, new AssocKeywordsRowChangeEvent(((AssocKeywordsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AssocKeywordsRowDeleted != null)) {
                    this.AssocKeywordsRowDeleted(this, new AssocKeywordsRowChangeEvent(((AssocKeywordsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AssocKeywordsRowDeleting != null)) {
                    this.AssocKeywordsRowDeleting(this, new AssocKeywordsRowChangeEvent(((AssocKeywordsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAssocKeywordsRow(AssocKeywordsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AssocKeywordsRow : global::System.Data.DataRow {
            
            private AssocKeywordsDataTable tableAssocKeywords;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AssocKeywordsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAssocKeywords = ((AssocKeywordsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string KEYWORD {
                get {
                    try {
                        return ((string)(this[this.tableAssocKeywords.KEYWORDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'KEYWORD\' in table \'AssocKeywords\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAssocKeywords.KEYWORDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKEYWORDNull() {
                return this.IsNull(this.tableAssocKeywords.KEYWORDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKEYWORDNull() {
                this[this.tableAssocKeywords.KEYWORDColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AssocKeywordsRowChangeEvent : global::System.EventArgs {
            
            private AssocKeywordsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AssocKeywordsRowChangeEvent(AssocKeywordsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AssocKeywordsRow Row {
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