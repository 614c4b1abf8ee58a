#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("EnumeratedValuesData")]
    public partial class EnumeratedValuesData : global::System.Data.DataSet {

        private EnumeratedValuesDataTable tableEnumeratedValues;

        private EnumeratedValueGroupsDataTable tableEnumeratedValueGroups;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public EnumeratedValuesData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected EnumeratedValuesData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["EnumeratedValues"] != null)) {
                    base.Tables.Add(new EnumeratedValuesDataTable(ds.Tables["EnumeratedValues"]));
                }
                if ((ds.Tables["EnumeratedValueGroups"] != null)) {
                    base.Tables.Add(new EnumeratedValueGroupsDataTable(ds.Tables["EnumeratedValueGroups"]));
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
        public EnumeratedValuesDataTable EnumeratedValues {
            get {
                return this.tableEnumeratedValues;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public EnumeratedValueGroupsDataTable EnumeratedValueGroups {
            get {
                return this.tableEnumeratedValueGroups;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            EnumeratedValuesData cln = ((EnumeratedValuesData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            EnumeratedValuesData ds = new EnumeratedValuesData();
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
            this.tableEnumeratedValues = ((EnumeratedValuesDataTable)(base.Tables["EnumeratedValues"]));
            if ((this.tableEnumeratedValues != null)) {
                this.tableEnumeratedValues.InitVars();
            }
            this.tableEnumeratedValueGroups = ((EnumeratedValueGroupsDataTable)(base.Tables["EnumeratedValueGroups"]));
            if ((this.tableEnumeratedValueGroups != null)) {
                this.tableEnumeratedValueGroups.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "EnumeratedValuesData";
            this.Namespace = "http://www.tempuri.org/EnumeratedValuesData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableEnumeratedValues = new EnumeratedValuesDataTable();
            base.Tables.Add(this.tableEnumeratedValues);
            this.tableEnumeratedValueGroups = new EnumeratedValueGroupsDataTable();
            base.Tables.Add(this.tableEnumeratedValueGroups);
        }

        public delegate void EnumeratedValuesRowChangeEventHandler(object sender, EnumeratedValuesRowChangeEvent e);

        public delegate void EnumeratedValueGroupsRowChangeEventHandler(object sender, EnumeratedValueGroupsRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class EnumeratedValuesDataTable : global::System.Data.TypedTableBase<EnumeratedValuesRow> {

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnAttributeValue;

            private global::System.Data.DataColumn columnAttributeMessageIdentifier;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesDataTable() {
                this.TableName = "EnumeratedValues";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EnumeratedValuesDataTable(global::System.Data.DataTable table) {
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
            protected EnumeratedValuesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn AttributeValueColumn {
                get {
                    return this.columnAttributeValue;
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
            public EnumeratedValuesRow this[int index] {
                get {
                    return ((EnumeratedValuesRow)(this.Rows[index]));
                }
            }
            
            public event EnumeratedValuesRowChangeEventHandler EnumeratedValuesRowChanging;
            
            public event EnumeratedValuesRowChangeEventHandler EnumeratedValuesRowChanged;
            
            public event EnumeratedValuesRowChangeEventHandler EnumeratedValuesRowDeleting;
            
            public event EnumeratedValuesRowChangeEventHandler EnumeratedValuesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddEnumeratedValuesRow(EnumeratedValuesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesRow AddEnumeratedValuesRow(string AttributeClass, string AttributeName, string AttributeValue, string AttributeMessageIdentifier) {
                EnumeratedValuesRow rowEnumeratedValuesRow = ((EnumeratedValuesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AttributeClass,
                        AttributeName,
                        AttributeValue,
                        AttributeMessageIdentifier};
                rowEnumeratedValuesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEnumeratedValuesRow);
                return rowEnumeratedValuesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesRow FindByAttributeClassAttributeNameAttributeValue(string AttributeClass, string AttributeName, string AttributeValue) {
                return ((EnumeratedValuesRow)(this.Rows.Find(new object[] {
                            AttributeClass,
                            AttributeName,
                            AttributeValue})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                EnumeratedValuesDataTable cln = ((EnumeratedValuesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new EnumeratedValuesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnAttributeValue = base.Columns["AttributeValue"];
                this.columnAttributeMessageIdentifier = base.Columns["AttributeMessageIdentifier"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnAttributeValue = new global::System.Data.DataColumn("AttributeValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeValue);
                this.columnAttributeMessageIdentifier = new global::System.Data.DataColumn("AttributeMessageIdentifier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeMessageIdentifier);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("EnumeratedValuesDataKeyEnumeratedValues", new global::System.Data.DataColumn[] {
                                this.columnAttributeClass, this.columnAttributeName, this.columnAttributeValue}, true));
                this.columnAttributeClass.AllowDBNull = false;
                this.columnAttributeName.AllowDBNull = false;
                this.columnAttributeValue.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesRow NewEnumeratedValuesRow() {
                return ((EnumeratedValuesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EnumeratedValuesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(EnumeratedValuesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EnumeratedValuesRowChanged != null)) {
                    this.EnumeratedValuesRowChanged(this, new EnumeratedValuesRowChangeEvent(((EnumeratedValuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EnumeratedValuesRowChanging != null)) {
                    this.EnumeratedValuesRowChanging(this, new EnumeratedValuesRowChangeEvent(((EnumeratedValuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EnumeratedValuesRowDeleted != null)) {
                    this.EnumeratedValuesRowDeleted(this, new EnumeratedValuesRowChangeEvent(((EnumeratedValuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EnumeratedValuesRowDeleting != null)) {
                    this.EnumeratedValuesRowDeleting(this, new EnumeratedValuesRowChangeEvent(((EnumeratedValuesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveEnumeratedValuesRow(EnumeratedValuesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class EnumeratedValueGroupsDataTable : global::System.Data.TypedTableBase<EnumeratedValueGroupsRow> {

            private global::System.Data.DataColumn columnGroupName;

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnAttributeValue;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsDataTable() {
                this.TableName = "EnumeratedValueGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EnumeratedValueGroupsDataTable(global::System.Data.DataTable table) {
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
            protected EnumeratedValueGroupsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GroupNameColumn {
                get {
                    return this.columnGroupName;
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
            public global::System.Data.DataColumn AttributeValueColumn {
                get {
                    return this.columnAttributeValue;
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
            public EnumeratedValueGroupsRow this[int index] {
                get {
                    return ((EnumeratedValueGroupsRow)(this.Rows[index]));
                }
            }
            
            public event EnumeratedValueGroupsRowChangeEventHandler EnumeratedValueGroupsRowChanging;
            
            public event EnumeratedValueGroupsRowChangeEventHandler EnumeratedValueGroupsRowChanged;
            
            public event EnumeratedValueGroupsRowChangeEventHandler EnumeratedValueGroupsRowDeleting;
            
            public event EnumeratedValueGroupsRowChangeEventHandler EnumeratedValueGroupsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddEnumeratedValueGroupsRow(EnumeratedValueGroupsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsRow AddEnumeratedValueGroupsRow(string GroupName, string AttributeClass, string AttributeName, string AttributeValue) {
                EnumeratedValueGroupsRow rowEnumeratedValueGroupsRow = ((EnumeratedValueGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        GroupName,
                        AttributeClass,
                        AttributeName,
                        AttributeValue};
                rowEnumeratedValueGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowEnumeratedValueGroupsRow);
                return rowEnumeratedValueGroupsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsRow FindByGroupNameAttributeClassAttributeNameAttributeValue(string GroupName, string AttributeClass, string AttributeName, string AttributeValue) {
                return ((EnumeratedValueGroupsRow)(this.Rows.Find(new object[] {
                            GroupName,
                            AttributeClass,
                            AttributeName,
                            AttributeValue})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                EnumeratedValueGroupsDataTable cln = ((EnumeratedValueGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new EnumeratedValueGroupsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnGroupName = base.Columns["GroupName"];
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnAttributeValue = base.Columns["AttributeValue"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnGroupName = new global::System.Data.DataColumn("GroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupName);
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnAttributeValue = new global::System.Data.DataColumn("AttributeValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeValue);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("EnumeratedValuesDataKeyEnumeratedValueGroups", new global::System.Data.DataColumn[] {
                                this.columnGroupName, this.columnAttributeClass, this.columnAttributeName, this.columnAttributeValue}, true));
                this.columnGroupName.AllowDBNull = false;
                this.columnAttributeClass.AllowDBNull = false;
                this.columnAttributeName.AllowDBNull = false;
                this.columnAttributeValue.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsRow NewEnumeratedValueGroupsRow() {
                return ((EnumeratedValueGroupsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EnumeratedValueGroupsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(EnumeratedValueGroupsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.EnumeratedValueGroupsRowChanged != null)) {
                    this.EnumeratedValueGroupsRowChanged(this, new EnumeratedValueGroupsRowChangeEvent(((EnumeratedValueGroupsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.EnumeratedValueGroupsRowChanging != null)) {
                    this.EnumeratedValueGroupsRowChanging(this, new EnumeratedValueGroupsRowChangeEvent(((EnumeratedValueGroupsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.EnumeratedValueGroupsRowDeleted != null)) {
                    this.EnumeratedValueGroupsRowDeleted(this, new EnumeratedValueGroupsRowChangeEvent(((EnumeratedValueGroupsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.EnumeratedValueGroupsRowDeleting != null)) {
                    this.EnumeratedValueGroupsRowDeleting(this, new EnumeratedValueGroupsRowChangeEvent(((EnumeratedValueGroupsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveEnumeratedValueGroupsRow(EnumeratedValueGroupsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class EnumeratedValuesRow : global::System.Data.DataRow {
            
            private EnumeratedValuesDataTable tableEnumeratedValues;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EnumeratedValuesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEnumeratedValues = ((EnumeratedValuesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    return ((string)(this[this.tableEnumeratedValues.AttributeClassColumn]));
                }
                set {
                    this[this.tableEnumeratedValues.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    return ((string)(this[this.tableEnumeratedValues.AttributeNameColumn]));
                }
                set {
                    this[this.tableEnumeratedValues.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeValue {
                get {
                    return ((string)(this[this.tableEnumeratedValues.AttributeValueColumn]));
                }
                set {
                    this[this.tableEnumeratedValues.AttributeValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeMessageIdentifier {
                get {
                    try {
                        return ((string)(this[this.tableEnumeratedValues.AttributeMessageIdentifierColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeMessageIdentifier\' in table \'EnumeratedValues\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEnumeratedValues.AttributeMessageIdentifierColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeMessageIdentifierNull() {
                return this.IsNull(this.tableEnumeratedValues.AttributeMessageIdentifierColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeMessageIdentifierNull() {
                this[this.tableEnumeratedValues.AttributeMessageIdentifierColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class EnumeratedValueGroupsRow : global::System.Data.DataRow {
            
            private EnumeratedValueGroupsDataTable tableEnumeratedValueGroups;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EnumeratedValueGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEnumeratedValueGroups = ((EnumeratedValueGroupsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GroupName {
                get {
                    return ((string)(this[this.tableEnumeratedValueGroups.GroupNameColumn]));
                }
                set {
                    this[this.tableEnumeratedValueGroups.GroupNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    return ((string)(this[this.tableEnumeratedValueGroups.AttributeClassColumn]));
                }
                set {
                    this[this.tableEnumeratedValueGroups.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    return ((string)(this[this.tableEnumeratedValueGroups.AttributeNameColumn]));
                }
                set {
                    this[this.tableEnumeratedValueGroups.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeValue {
                get {
                    return ((string)(this[this.tableEnumeratedValueGroups.AttributeValueColumn]));
                }
                set {
                    this[this.tableEnumeratedValueGroups.AttributeValueColumn] = value;
                }
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class EnumeratedValuesRowChangeEvent : global::System.EventArgs {
            
            private EnumeratedValuesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesRowChangeEvent(EnumeratedValuesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValuesRow Row {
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
        public class EnumeratedValueGroupsRowChangeEvent : global::System.EventArgs {
            
            private EnumeratedValueGroupsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsRowChangeEvent(EnumeratedValueGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EnumeratedValueGroupsRow Row {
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