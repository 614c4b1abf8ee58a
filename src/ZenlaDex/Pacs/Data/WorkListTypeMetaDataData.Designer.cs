#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("WorkListTypeMetaDataData")]
    public partial class WorkListTypeMetaDataData : global::System.Data.DataSet {

        private ListTypeDataTable tableListType;

        private DefaultListColumnDataTable tableDefaultListColumn;

        private global::System.Data.DataRelation relationListTypeDefaultListColumn;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WorkListTypeMetaDataData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected WorkListTypeMetaDataData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["ListType"] != null)) {
                    base.Tables.Add(new ListTypeDataTable(ds.Tables["ListType"]));
                }
                if ((ds.Tables["DefaultListColumn"] != null)) {
                    base.Tables.Add(new DefaultListColumnDataTable(ds.Tables["DefaultListColumn"]));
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
        public ListTypeDataTable ListType {
            get {
                return this.tableListType;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public DefaultListColumnDataTable DefaultListColumn {
            get {
                return this.tableDefaultListColumn;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            WorkListTypeMetaDataData cln = ((WorkListTypeMetaDataData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            WorkListTypeMetaDataData ds = new WorkListTypeMetaDataData();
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
            this.tableListType = ((ListTypeDataTable)(base.Tables["ListType"]));
            if ((this.tableListType != null)) {
                this.tableListType.InitVars();
            }
            this.tableDefaultListColumn = ((DefaultListColumnDataTable)(base.Tables["DefaultListColumn"]));
            if ((this.tableDefaultListColumn != null)) {
                this.tableDefaultListColumn.InitVars();
            }
            this.relationListTypeDefaultListColumn = this.Relations["ListTypeDefaultListColumn"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "WorkListTypeMetaDataData";
            this.Namespace = "http://www.tempuri.org/WorkListTypeMetaDataData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableListType = new ListTypeDataTable();
            base.Tables.Add(this.tableListType);
            this.tableDefaultListColumn = new DefaultListColumnDataTable();
            base.Tables.Add(this.tableDefaultListColumn);
            this.relationListTypeDefaultListColumn = new global::System.Data.DataRelation("ListTypeDefaultListColumn", new global::System.Data.DataColumn[] {
                        this.tableListType.ListTypeColumn}, new global::System.Data.DataColumn[] {
                        this.tableDefaultListColumn.ListTypeColumn}, false);
            this.Relations.Add(this.relationListTypeDefaultListColumn);
        }

        public delegate void ListTypeRowChangeEventHandler(object sender, ListTypeRowChangeEvent e);

        public delegate void DefaultListColumnRowChangeEventHandler(object sender, DefaultListColumnRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ListTypeDataTable : global::System.Data.TypedTableBase<ListTypeRow> {

            private global::System.Data.DataColumn columnListType;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeDataTable() {
                this.TableName = "ListType";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListTypeDataTable(global::System.Data.DataTable table) {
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
            protected ListTypeDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListTypeColumn {
                get {
                    return this.columnListType;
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
            public ListTypeRow this[int index] {
                get {
                    return ((ListTypeRow)(this.Rows[index]));
                }
            }
            
            public event ListTypeRowChangeEventHandler ListTypeRowChanging;
            
            public event ListTypeRowChangeEventHandler ListTypeRowChanged;
            
            public event ListTypeRowChangeEventHandler ListTypeRowDeleting;
            
            public event ListTypeRowChangeEventHandler ListTypeRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddListTypeRow(ListTypeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRow AddListTypeRow(int ListType) {
                ListTypeRow rowListTypeRow = ((ListTypeRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ListType};
                rowListTypeRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowListTypeRow);
                return rowListTypeRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRow FindByListType(int ListType) {
                return ((ListTypeRow)(this.Rows.Find(new object[] {
                            ListType})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ListTypeDataTable cln = ((ListTypeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ListTypeDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListType = base.Columns["ListType"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListType = new global::System.Data.DataColumn("ListType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("WorkListTypeMetaDataDataKeyListType", new global::System.Data.DataColumn[] {
                                this.columnListType}, true));
                this.columnListType.AllowDBNull = false;
                this.columnListType.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRow NewListTypeRow() {
                return ((ListTypeRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ListTypeRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ListTypeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ListTypeRowChanged != null)) {
                    this.ListTypeRowChanged(this, new ListTypeRowChangeEvent(((ListTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ListTypeRowChanging != null)) {
                    this.ListTypeRowChanging(this, new ListTypeRowChangeEvent(((ListTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ListTypeRowDeleted != null)) {
                    this.ListTypeRowDeleted(this, new ListTypeRowChangeEvent(((ListTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ListTypeRowDeleting != null)) {
                    this.ListTypeRowDeleting(this, new ListTypeRowChangeEvent(((ListTypeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveListTypeRow(ListTypeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class DefaultListColumnDataTable : global::System.Data.TypedTableBase<DefaultListColumnRow> {

            private global::System.Data.DataColumn columnListType;

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnOrdinal;

            private global::System.Data.DataColumn columnWidth;

            private global::System.Data.DataColumn columnDisplayText;

            private global::System.Data.DataColumn columnLastUpdated;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnDataTable() {
                this.TableName = "DefaultListColumn";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DefaultListColumnDataTable(global::System.Data.DataTable table) {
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
            protected DefaultListColumnDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListTypeColumn {
                get {
                    return this.columnListType;
                }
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
            public global::System.Data.DataColumn OrdinalColumn {
                get {
                    return this.columnOrdinal;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WidthColumn {
                get {
                    return this.columnWidth;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DisplayTextColumn {
                get {
                    return this.columnDisplayText;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdatedColumn {
                get {
                    return this.columnLastUpdated;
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
            public DefaultListColumnRow this[int index] {
                get {
                    return ((DefaultListColumnRow)(this.Rows[index]));
                }
            }
            
            public event DefaultListColumnRowChangeEventHandler DefaultListColumnRowChanging;
            
            public event DefaultListColumnRowChangeEventHandler DefaultListColumnRowChanged;
            
            public event DefaultListColumnRowChangeEventHandler DefaultListColumnRowDeleting;
            
            public event DefaultListColumnRowChangeEventHandler DefaultListColumnRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDefaultListColumnRow(DefaultListColumnRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnRow AddDefaultListColumnRow(int ListType, string AttributeClass, string AttributeName, int Ordinal, int Width, string DisplayText, global::System.DateTime LastUpdated) {
                DefaultListColumnRow rowDefaultListColumnRow = ((DefaultListColumnRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ListType,
                        AttributeClass,
                        AttributeName,
                        Ordinal,
                        Width,
                        DisplayText,
                        LastUpdated};
                rowDefaultListColumnRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowDefaultListColumnRow);
                return rowDefaultListColumnRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DefaultListColumnDataTable cln = ((DefaultListColumnDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DefaultListColumnDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListType = base.Columns["ListType"];
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnOrdinal = base.Columns["Ordinal"];
                this.columnWidth = base.Columns["Width"];
                this.columnDisplayText = base.Columns["DisplayText"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListType = new global::System.Data.DataColumn("ListType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListType);
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnOrdinal = new global::System.Data.DataColumn("Ordinal", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrdinal);
                this.columnWidth = new global::System.Data.DataColumn("Width", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWidth);
                this.columnDisplayText = new global::System.Data.DataColumn("DisplayText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayText);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.columnListType.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnRow NewDefaultListColumnRow() {
                return ((DefaultListColumnRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DefaultListColumnRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(DefaultListColumnRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.DefaultListColumnRowChanged != null)) {
                    this.DefaultListColumnRowChanged(this, new DefaultListColumnRowChangeEvent(((DefaultListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.DefaultListColumnRowChanging != null)) {
                    this.DefaultListColumnRowChanging(this, new DefaultListColumnRowChangeEvent(((DefaultListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.DefaultListColumnRowDeleted != null)) {
                    this.DefaultListColumnRowDeleted(this, new DefaultListColumnRowChangeEvent(((DefaultListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.DefaultListColumnRowDeleting != null)) {
                    this.DefaultListColumnRowDeleting(this, new DefaultListColumnRowChangeEvent(((DefaultListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDefaultListColumnRow(DefaultListColumnRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ListTypeRow : global::System.Data.DataRow {
            
            private ListTypeDataTable tableListType;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableListType = ((ListTypeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ListType {
                get {
                    return ((int)(this[this.tableListType.ListTypeColumn]));
                }
                set {
                    this[this.tableListType.ListTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnRow[] GetDefaultListColumnRows() {
                if ((this.Table.ChildRelations["ListTypeDefaultListColumn"] == null)) {
                    return new DefaultListColumnRow[0];
                }
                else {
                    return ((DefaultListColumnRow[])(base.GetChildRows(this.Table.ChildRelations["ListTypeDefaultListColumn"])));
                }
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class DefaultListColumnRow : global::System.Data.DataRow {
            
            private DefaultListColumnDataTable tableDefaultListColumn;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DefaultListColumnRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDefaultListColumn = ((DefaultListColumnDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ListType {
                get {
                    return ((int)(this[this.tableDefaultListColumn.ListTypeColumn]));
                }
                set {
                    this[this.tableDefaultListColumn.ListTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    try {
                        return ((string)(this[this.tableDefaultListColumn.AttributeClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeClass\' in table \'DefaultListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultListColumn.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    try {
                        return ((string)(this[this.tableDefaultListColumn.AttributeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeName\' in table \'DefaultListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultListColumn.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Ordinal {
                get {
                    try {
                        return ((int)(this[this.tableDefaultListColumn.OrdinalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Ordinal\' in table \'DefaultListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultListColumn.OrdinalColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayText {
                get {
                    try {
                        return ((string)(this[this.tableDefaultListColumn.DisplayTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayText\' in table \'DefaultListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDefaultListColumn.DisplayTextColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRow ListTypeRow {
                get {
                    return ((ListTypeRow)(this.GetParentRow(this.Table.ParentRelations["ListTypeDefaultListColumn"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ListTypeDefaultListColumn"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeClassNull() {
                return this.IsNull(this.tableDefaultListColumn.AttributeClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeClassNull() {
                this[this.tableDefaultListColumn.AttributeClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeNameNull() {
                return this.IsNull(this.tableDefaultListColumn.AttributeNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeNameNull() {
                this[this.tableDefaultListColumn.AttributeNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrdinalNull() {
                return this.IsNull(this.tableDefaultListColumn.OrdinalColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrdinalNull() {
                this[this.tableDefaultListColumn.OrdinalColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayTextNull() {
                return this.IsNull(this.tableDefaultListColumn.DisplayTextColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayTextNull() {
                this[this.tableDefaultListColumn.DisplayTextColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ListTypeRowChangeEvent : global::System.EventArgs {
            
            private ListTypeRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRowChangeEvent(ListTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListTypeRow Row {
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
        public class DefaultListColumnRowChangeEvent : global::System.EventArgs {
            
            private DefaultListColumnRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnRowChangeEvent(DefaultListColumnRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DefaultListColumnRow Row {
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