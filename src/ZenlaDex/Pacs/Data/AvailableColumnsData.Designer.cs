#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("AvailableColumnsData")]
    public partial class AvailableColumnsData : global::System.Data.DataSet {

        private AvailableColumnsDataTable tableAvailableColumns;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public AvailableColumnsData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected AvailableColumnsData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["AvailableColumns"] != null)) {
                    base.Tables.Add(new AvailableColumnsDataTable(ds.Tables["AvailableColumns"]));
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
        public AvailableColumnsDataTable AvailableColumns {
            get {
                return this.tableAvailableColumns;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            AvailableColumnsData cln = ((AvailableColumnsData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            AvailableColumnsData ds = new AvailableColumnsData();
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
            this.tableAvailableColumns = ((AvailableColumnsDataTable)(base.Tables["AvailableColumns"]));
            if ((this.tableAvailableColumns != null)) {
                this.tableAvailableColumns.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "AvailableColumnsData";
            this.Namespace = "http://www.tempuri.org/AvailableColumnsData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAvailableColumns = new AvailableColumnsDataTable();
            base.Tables.Add(this.tableAvailableColumns);
        }

        public delegate void AvailableColumnsRowChangeEventHandler(object sender, AvailableColumnsRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AvailableColumnsDataTable : global::System.Data.TypedTableBase<AvailableColumnsRow> {

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnAttributeType;

            private global::System.Data.DataColumn columnAttributeDataFormat;

            private global::System.Data.DataColumn columnAttributeInputType;

            private global::System.Data.DataColumn columnAttributeListType;

            private global::System.Data.DataColumn columnAttributeMatchType;

            private global::System.Data.DataColumn columnAttributeMessageIdentifier;

            private global::System.Data.DataColumn columnAttributeSearchable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableColumnsDataTable() {
                this.TableName = "AvailableColumns";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailableColumnsDataTable(global::System.Data.DataTable table) {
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
            protected AvailableColumnsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn AttributeTypeColumn {
                get {
                    return this.columnAttributeType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeDataFormatColumn {
                get {
                    return this.columnAttributeDataFormat;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeInputTypeColumn {
                get {
                    return this.columnAttributeInputType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeListTypeColumn {
                get {
                    return this.columnAttributeListType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeMatchTypeColumn {
                get {
                    return this.columnAttributeMatchType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeMessageIdentifierColumn {
                get {
                    return this.columnAttributeMessageIdentifier;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AttributeSearchableColumn {
                get {
                    return this.columnAttributeSearchable;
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
            public AvailableColumnsRow this[int index] {
                get {
                    return ((AvailableColumnsRow)(this.Rows[index]));
                }
            }
            
            public event AvailableColumnsRowChangeEventHandler AvailableColumnsRowChanging;
            
            public event AvailableColumnsRowChangeEventHandler AvailableColumnsRowChanged;
            
            public event AvailableColumnsRowChangeEventHandler AvailableColumnsRowDeleting;
            
            public event AvailableColumnsRowChangeEventHandler AvailableColumnsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAvailableColumnsRow(AvailableColumnsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableColumnsRow AddAvailableColumnsRow(string AttributeClass, string AttributeName, string AttributeType, string AttributeDataFormat, int AttributeInputType, int AttributeListType, int AttributeMatchType, string AttributeMessageIdentifier, string AttributeSearchable) {
                AvailableColumnsRow rowAvailableColumnsRow = ((AvailableColumnsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AttributeClass,
                        AttributeName,
                        AttributeType,
                        AttributeDataFormat,
                        AttributeInputType,
                        AttributeListType,
                        AttributeMatchType,
                        AttributeMessageIdentifier,
                        AttributeSearchable};
                rowAvailableColumnsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAvailableColumnsRow);
                return rowAvailableColumnsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AvailableColumnsDataTable cln = ((AvailableColumnsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AvailableColumnsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnAttributeType = base.Columns["AttributeType"];
                this.columnAttributeDataFormat = base.Columns["AttributeDataFormat"];
                this.columnAttributeInputType = base.Columns["AttributeInputType"];
                this.columnAttributeListType = base.Columns["AttributeListType"];
                this.columnAttributeMatchType = base.Columns["AttributeMatchType"];
                this.columnAttributeMessageIdentifier = base.Columns["AttributeMessageIdentifier"];
                this.columnAttributeSearchable = base.Columns["AttributeSearchable"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnAttributeType = new global::System.Data.DataColumn("AttributeType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeType);
                this.columnAttributeDataFormat = new global::System.Data.DataColumn("AttributeDataFormat", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeDataFormat);
                this.columnAttributeInputType = new global::System.Data.DataColumn("AttributeInputType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeInputType);
                this.columnAttributeListType = new global::System.Data.DataColumn("AttributeListType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeListType);
                this.columnAttributeMatchType = new global::System.Data.DataColumn("AttributeMatchType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeMatchType);
                this.columnAttributeMessageIdentifier = new global::System.Data.DataColumn("AttributeMessageIdentifier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeMessageIdentifier);
                this.columnAttributeSearchable = new global::System.Data.DataColumn("AttributeSearchable", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeSearchable);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableColumnsRow NewAvailableColumnsRow() {
                return ((AvailableColumnsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AvailableColumnsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AvailableColumnsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AvailableColumnsRowChanged != null)) {
                    this.AvailableColumnsRowChanged(this, new AvailableColumnsRowChangeEvent(((AvailableColumnsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AvailableColumnsRowChanging != null)) {
                    this.AvailableColumnsRowChanging(this, new AvailableColumnsRowChangeEvent(((AvailableColumnsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AvailableColumnsRowDeleted != null)) {
                    this.AvailableColumnsRowDeleted(this, new AvailableColumnsRowChangeEvent(((AvailableColumnsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AvailableColumnsRowDeleting != null)) {
                    this.AvailableColumnsRowDeleting(this, new AvailableColumnsRowChangeEvent(((AvailableColumnsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAvailableColumnsRow(AvailableColumnsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AvailableColumnsRow : global::System.Data.DataRow {
            
            private AvailableColumnsDataTable tableAvailableColumns;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailableColumnsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAvailableColumns = ((AvailableColumnsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeClass\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeName\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeType {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeType\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeDataFormat {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeDataFormatColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeDataFormat\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeDataFormatColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AttributeInputType {
                get {
                    try {
                        return ((int)(this[this.tableAvailableColumns.AttributeInputTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeInputType\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeInputTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AttributeListType {
                get {
                    try {
                        return ((int)(this[this.tableAvailableColumns.AttributeListTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeListType\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeListTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AttributeMatchType {
                get {
                    try {
                        return ((int)(this[this.tableAvailableColumns.AttributeMatchTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeMatchType\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeMatchTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeMessageIdentifier {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeMessageIdentifierColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeMessageIdentifier\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeMessageIdentifierColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeSearchable {
                get {
                    try {
                        return ((string)(this[this.tableAvailableColumns.AttributeSearchableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeSearchable\' in table \'AvailableColumns\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableColumns.AttributeSearchableColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeClassNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeClassNull() {
                this[this.tableAvailableColumns.AttributeClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeNameNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeNameNull() {
                this[this.tableAvailableColumns.AttributeNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeTypeNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeTypeNull() {
                this[this.tableAvailableColumns.AttributeTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeDataFormatNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeDataFormatColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeDataFormatNull() {
                this[this.tableAvailableColumns.AttributeDataFormatColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeInputTypeNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeInputTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeInputTypeNull() {
                this[this.tableAvailableColumns.AttributeInputTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeListTypeNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeListTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeListTypeNull() {
                this[this.tableAvailableColumns.AttributeListTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeMatchTypeNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeMatchTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeMatchTypeNull() {
                this[this.tableAvailableColumns.AttributeMatchTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeMessageIdentifierNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeMessageIdentifierColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeMessageIdentifierNull() {
                this[this.tableAvailableColumns.AttributeMessageIdentifierColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeSearchableNull() {
                return this.IsNull(this.tableAvailableColumns.AttributeSearchableColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeSearchableNull() {
                this[this.tableAvailableColumns.AttributeSearchableColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AvailableColumnsRowChangeEvent : global::System.EventArgs {
            
            private AvailableColumnsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableColumnsRowChangeEvent(AvailableColumnsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableColumnsRow Row {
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