#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ScheduledWorkListLibraryMetaDataData")]
    public partial class ScheduledWorkListLibraryMetaDataData : global::System.Data.DataSet {

        /// <summary>
        ///Represents the strongly named DataTable class (the part the other half of this partial class lacks).
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ScheduledListColumnDataTable {
            private global::System.Data.DataColumn columnScheduledListColumnRef;
            private global::System.Data.DataColumn columnSchedListRef;
            private global::System.Data.DataColumn columnListType;
            private global::System.Data.DataColumn columnAttributeClass;
            private global::System.Data.DataColumn columnAttributeName;
            private global::System.Data.DataColumn columnOrdinal;
            private global::System.Data.DataColumn columnWidth;
            private global::System.Data.DataColumn columnDisplayText;
            private global::System.Data.DataColumn columnLastUpdated;
            private ScheduledListColumnRowChangeEventHandler ag;
            
            private ScheduledListColumnRowChangeEventHandler ah;
            
            private ScheduledListColumnRowChangeEventHandler ai;
            
            private ScheduledListColumnRowChangeEventHandler aj;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnDataTable() {
                this.TableName = "ScheduledListColumn";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListColumnDataTable(global::System.Data.DataTable table) {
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
            protected ScheduledListColumnDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListColumnRefColumn {
                get {
                    return this.columnScheduledListColumnRef;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SchedListRefColumn {
                get {
                    return this.columnSchedListRef;
                }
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
            public ScheduledListColumnRow this[int index] {
                get {
                    return ((ScheduledListColumnRow)(this.Rows[index]));
                }
            }
            public event ScheduledListColumnRowChangeEventHandler ScheduledListColumnRowChanging {
                add {
                    this.ag = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Combine(this.ag, value)));
                }
                remove {
                    this.ag = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Remove(this.ag, value)));
                }
            }
            public event ScheduledListColumnRowChangeEventHandler ScheduledListColumnRowChanged {
                add {
                    this.ah = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Combine(this.ah, value)));
                }
                remove {
                    this.ah = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Remove(this.ah, value)));
                }
            }
            public event ScheduledListColumnRowChangeEventHandler ScheduledListColumnRowDeleting {
                add {
                    this.ai = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Combine(this.ai, value)));
                }
                remove {
                    this.ai = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Remove(this.ai, value)));
                }
            }
        }
        
        public partial class ScheduledListColumnRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayTextNull() {
                return this.IsNull(this.tableScheduledListColumn.DisplayTextColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayTextNull() {
                this[this.tableScheduledListColumn.DisplayTextColumn] = global::System.Convert.DBNull;
            }
        }

        private ScheduledListDataTable tableScheduledList;

        private ScheduledListColumnDataTable tableScheduledListColumn;

        private ScheduledListGroupDataTable tableScheduledListGroup;

        private ScheduledDayDataTable tableScheduledDay;

        private HOLIDAYSDataTable tableHOLIDAYS;

        private PriorityRuleSetDataTable tablePriorityRuleSet;

        private PriorityRulesDataTable tablePriorityRules;

        private global::System.Data.DataRelation relationScheduledListScheduledListColumn;

        private global::System.Data.DataRelation relationScheduledListScheduledListGroup;

        private global::System.Data.DataRelation relationScheduledListScheduledDay;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ScheduledWorkListLibraryMetaDataData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected ScheduledWorkListLibraryMetaDataData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["ScheduledList"] != null)) {
                    base.Tables.Add(new ScheduledListDataTable(ds.Tables["ScheduledList"]));
                }
                if ((ds.Tables["ScheduledListColumn"] != null)) {
                    base.Tables.Add(new ScheduledListColumnDataTable(ds.Tables["ScheduledListColumn"]));
                }
                if ((ds.Tables["ScheduledListGroup"] != null)) {
                    base.Tables.Add(new ScheduledListGroupDataTable(ds.Tables["ScheduledListGroup"]));
                }
                if ((ds.Tables["ScheduledDay"] != null)) {
                    base.Tables.Add(new ScheduledDayDataTable(ds.Tables["ScheduledDay"]));
                }
                if ((ds.Tables["HOLIDAYS"] != null)) {
                    base.Tables.Add(new HOLIDAYSDataTable(ds.Tables["HOLIDAYS"]));
                }
                if ((ds.Tables["PriorityRuleSet"] != null)) {
                    base.Tables.Add(new PriorityRuleSetDataTable(ds.Tables["PriorityRuleSet"]));
                }
                if ((ds.Tables["PriorityRules"] != null)) {
                    base.Tables.Add(new PriorityRulesDataTable(ds.Tables["PriorityRules"]));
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
        public ScheduledListDataTable ScheduledList {
            get {
                return this.tableScheduledList;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ScheduledListColumnDataTable ScheduledListColumn {
            get {
                return this.tableScheduledListColumn;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ScheduledListGroupDataTable ScheduledListGroup {
            get {
                return this.tableScheduledListGroup;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ScheduledDayDataTable ScheduledDay {
            get {
                return this.tableScheduledDay;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public HOLIDAYSDataTable HOLIDAYS {
            get {
                return this.tableHOLIDAYS;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PriorityRuleSetDataTable PriorityRuleSet {
            get {
                return this.tablePriorityRuleSet;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PriorityRulesDataTable PriorityRules {
            get {
                return this.tablePriorityRules;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            ScheduledWorkListLibraryMetaDataData cln = ((ScheduledWorkListLibraryMetaDataData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            ScheduledWorkListLibraryMetaDataData ds = new ScheduledWorkListLibraryMetaDataData();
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
            this.tableScheduledList = ((ScheduledListDataTable)(base.Tables["ScheduledList"]));
            if ((this.tableScheduledList != null)) {
                this.tableScheduledList.InitVars();
            }
            this.tableScheduledListColumn = ((ScheduledListColumnDataTable)(base.Tables["ScheduledListColumn"]));
            if ((this.tableScheduledListColumn != null)) {
                this.tableScheduledListColumn.InitVars();
            }
            this.tableScheduledListGroup = ((ScheduledListGroupDataTable)(base.Tables["ScheduledListGroup"]));
            if ((this.tableScheduledListGroup != null)) {
                this.tableScheduledListGroup.InitVars();
            }
            this.tableScheduledDay = ((ScheduledDayDataTable)(base.Tables["ScheduledDay"]));
            if ((this.tableScheduledDay != null)) {
                this.tableScheduledDay.InitVars();
            }
            this.tableHOLIDAYS = ((HOLIDAYSDataTable)(base.Tables["HOLIDAYS"]));
            if ((this.tableHOLIDAYS != null)) {
                this.tableHOLIDAYS.InitVars();
            }
            this.tablePriorityRuleSet = ((PriorityRuleSetDataTable)(base.Tables["PriorityRuleSet"]));
            if ((this.tablePriorityRuleSet != null)) {
                this.tablePriorityRuleSet.InitVars();
            }
            this.tablePriorityRules = ((PriorityRulesDataTable)(base.Tables["PriorityRules"]));
            if ((this.tablePriorityRules != null)) {
                this.tablePriorityRules.InitVars();
            }
            this.relationScheduledListScheduledListColumn = this.Relations["ScheduledListScheduledListColumn"];
            this.relationScheduledListScheduledListGroup = this.Relations["ScheduledListScheduledListGroup"];
            this.relationScheduledListScheduledDay = this.Relations["ScheduledListScheduledDay"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "ScheduledWorkListLibraryMetaDataData";
            this.Namespace = "http://www.tempuri.org/ScheduledWorkListLibraryMetaDataData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableScheduledList = new ScheduledListDataTable();
            base.Tables.Add(this.tableScheduledList);
            this.tableScheduledListColumn = new ScheduledListColumnDataTable();
            base.Tables.Add(this.tableScheduledListColumn);
            this.tableScheduledListGroup = new ScheduledListGroupDataTable();
            base.Tables.Add(this.tableScheduledListGroup);
            this.tableScheduledDay = new ScheduledDayDataTable();
            base.Tables.Add(this.tableScheduledDay);
            this.tableHOLIDAYS = new HOLIDAYSDataTable();
            base.Tables.Add(this.tableHOLIDAYS);
            this.tablePriorityRuleSet = new PriorityRuleSetDataTable();
            base.Tables.Add(this.tablePriorityRuleSet);
            this.tablePriorityRules = new PriorityRulesDataTable();
            base.Tables.Add(this.tablePriorityRules);
            this.relationScheduledListScheduledListColumn = new global::System.Data.DataRelation("ScheduledListScheduledListColumn", new global::System.Data.DataColumn[] {
                        this.tableScheduledList.ScheduledListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableScheduledListColumn.SchedListRefColumn}, false);
            this.Relations.Add(this.relationScheduledListScheduledListColumn);
            this.relationScheduledListScheduledListGroup = new global::System.Data.DataRelation("ScheduledListScheduledListGroup", new global::System.Data.DataColumn[] {
                        this.tableScheduledList.ScheduledListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableScheduledListGroup.ScheduledListRefColumn}, false);
            this.Relations.Add(this.relationScheduledListScheduledListGroup);
            this.relationScheduledListScheduledDay = new global::System.Data.DataRelation("ScheduledListScheduledDay", new global::System.Data.DataColumn[] {
                        this.tableScheduledList.ScheduledListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableScheduledDay.ScheduledListRefColumn}, false);
            this.Relations.Add(this.relationScheduledListScheduledDay);
        }

        public delegate void ScheduledListRowChangeEventHandler(object sender, ScheduledListRowChangeEvent e);

        public delegate void ScheduledListColumnRowChangeEventHandler(object sender, ScheduledListColumnRowChangeEvent e);

        public delegate void ScheduledListGroupRowChangeEventHandler(object sender, ScheduledListGroupRowChangeEvent e);

        public delegate void ScheduledDayRowChangeEventHandler(object sender, ScheduledDayRowChangeEvent e);

        public delegate void HOLIDAYSRowChangeEventHandler(object sender, HOLIDAYSRowChangeEvent e);

        public delegate void PriorityRuleSetRowChangeEventHandler(object sender, PriorityRuleSetRowChangeEvent e);

        public delegate void PriorityRulesRowChangeEventHandler(object sender, PriorityRulesRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ScheduledListDataTable : global::System.Data.TypedTableBase<ScheduledListRow> {

            private global::System.Data.DataColumn columnScheduledListRef;

            private global::System.Data.DataColumn columnCaption;

            private global::System.Data.DataColumn columnExpireTime;

            private global::System.Data.DataColumn columnExpireInterval;

            private global::System.Data.DataColumn columnCriteria;

            private global::System.Data.DataColumn columnLastUpdated;

            private global::System.Data.DataColumn columnDefaultSortColumnsXml;

            private global::System.Data.DataColumn columnLastUpdatedUser;

            private global::System.Data.DataColumn columnScheduledListUid;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListDataTable() {
                this.TableName = "ScheduledList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListDataTable(global::System.Data.DataTable table) {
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
            protected ScheduledListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListRefColumn {
                get {
                    return this.columnScheduledListRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaptionColumn {
                get {
                    return this.columnCaption;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpireTimeColumn {
                get {
                    return this.columnExpireTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpireIntervalColumn {
                get {
                    return this.columnExpireInterval;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CriteriaColumn {
                get {
                    return this.columnCriteria;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdatedColumn {
                get {
                    return this.columnLastUpdated;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultSortColumnsXmlColumn {
                get {
                    return this.columnDefaultSortColumnsXml;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdatedUserColumn {
                get {
                    return this.columnLastUpdatedUser;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListUidColumn {
                get {
                    return this.columnScheduledListUid;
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
            public ScheduledListRow this[int index] {
                get {
                    return ((ScheduledListRow)(this.Rows[index]));
                }
            }
            
            public event ScheduledListRowChangeEventHandler ScheduledListRowChanging;
            
            public event ScheduledListRowChangeEventHandler ScheduledListRowChanged;
            
            public event ScheduledListRowChangeEventHandler ScheduledListRowDeleting;
            
            public event ScheduledListRowChangeEventHandler ScheduledListRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddScheduledListRow(ScheduledListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow AddScheduledListRow(string Caption, int ExpireTime, string ExpireInterval, string Criteria, global::System.DateTime LastUpdated, string DefaultSortColumnsXml, string LastUpdatedUser, string ScheduledListUid) {
                ScheduledListRow rowScheduledListRow = ((ScheduledListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Caption,
                        ExpireTime,
                        ExpireInterval,
                        Criteria,
                        LastUpdated,
                        DefaultSortColumnsXml,
                        LastUpdatedUser,
                        ScheduledListUid};
                rowScheduledListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowScheduledListRow);
                return rowScheduledListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow FindByScheduledListRef(long ScheduledListRef) {
                return ((ScheduledListRow)(this.Rows.Find(new object[] {
                            ScheduledListRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ScheduledListDataTable cln = ((ScheduledListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ScheduledListDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnScheduledListRef = base.Columns["ScheduledListRef"];
                this.columnCaption = base.Columns["Caption"];
                this.columnExpireTime = base.Columns["ExpireTime"];
                this.columnExpireInterval = base.Columns["ExpireInterval"];
                this.columnCriteria = base.Columns["Criteria"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
                this.columnDefaultSortColumnsXml = base.Columns["DefaultSortColumnsXml"];
                this.columnLastUpdatedUser = base.Columns["LastUpdatedUser"];
                this.columnScheduledListUid = base.Columns["ScheduledListUid"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnScheduledListRef = new global::System.Data.DataColumn("ScheduledListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListRef);
                this.columnCaption = new global::System.Data.DataColumn("Caption", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption);
                this.columnExpireTime = new global::System.Data.DataColumn("ExpireTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpireTime);
                this.columnExpireInterval = new global::System.Data.DataColumn("ExpireInterval", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpireInterval);
                this.columnCriteria = new global::System.Data.DataColumn("Criteria", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCriteria);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.columnDefaultSortColumnsXml = new global::System.Data.DataColumn("DefaultSortColumnsXml", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultSortColumnsXml);
                this.columnLastUpdatedUser = new global::System.Data.DataColumn("LastUpdatedUser", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdatedUser);
                this.columnScheduledListUid = new global::System.Data.DataColumn("ScheduledListUid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListUid);
                this.columnScheduledListRef.AutoIncrement = true;
                this.columnScheduledListRef.AutoIncrementSeed = -1;
                this.columnScheduledListRef.AutoIncrementStep = -1;
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ScheduledWorkListLibraryMetaDataDataKeyScheduledList", new global::System.Data.DataColumn[] {
                                this.columnScheduledListRef}, true));
                this.columnScheduledListRef.AllowDBNull = false;
                this.columnScheduledListRef.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow NewScheduledListRow() {
                return ((ScheduledListRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScheduledListRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ScheduledListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ScheduledListRowChanged != null)) {
                    this.ScheduledListRowChanged(this, new ScheduledListRowChangeEvent(((ScheduledListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ScheduledListRowChanging != null)) {
                    this.ScheduledListRowChanging(this, new ScheduledListRowChangeEvent(((ScheduledListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ScheduledListRowDeleted != null)) {
                    this.ScheduledListRowDeleted(this, new ScheduledListRowChangeEvent(((ScheduledListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ScheduledListRowDeleting != null)) {
                    this.ScheduledListRowDeleting(this, new ScheduledListRowChangeEvent(((ScheduledListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveScheduledListRow(ScheduledListRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ScheduledListGroupDataTable : global::System.Data.TypedTableBase<ScheduledListGroupRow> {

            private global::System.Data.DataColumn columnScheduledListRef;

            private global::System.Data.DataColumn columnGroupSecurityID;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupDataTable() {
                this.TableName = "ScheduledListGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListGroupDataTable(global::System.Data.DataTable table) {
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
            protected ScheduledListGroupDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListRefColumn {
                get {
                    return this.columnScheduledListRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GroupSecurityIDColumn {
                get {
                    return this.columnGroupSecurityID;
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
            public ScheduledListGroupRow this[int index] {
                get {
                    return ((ScheduledListGroupRow)(this.Rows[index]));
                }
            }
            
            public event ScheduledListGroupRowChangeEventHandler ScheduledListGroupRowChanging;
            
            public event ScheduledListGroupRowChangeEventHandler ScheduledListGroupRowChanged;
            
            public event ScheduledListGroupRowChangeEventHandler ScheduledListGroupRowDeleting;
            
            public event ScheduledListGroupRowChangeEventHandler ScheduledListGroupRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddScheduledListGroupRow(ScheduledListGroupRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupRow AddScheduledListGroupRow(ScheduledListRow parentScheduledListRowByScheduledListScheduledListGroup, string GroupSecurityID) {
                ScheduledListGroupRow rowScheduledListGroupRow = ((ScheduledListGroupRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        GroupSecurityID};
                if ((parentScheduledListRowByScheduledListScheduledListGroup != null)) {
                    columnValuesArray[0] = parentScheduledListRowByScheduledListScheduledListGroup[0];
                }
                rowScheduledListGroupRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowScheduledListGroupRow);
                return rowScheduledListGroupRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ScheduledListGroupDataTable cln = ((ScheduledListGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ScheduledListGroupDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnScheduledListRef = base.Columns["ScheduledListRef"];
                this.columnGroupSecurityID = base.Columns["GroupSecurityID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnScheduledListRef = new global::System.Data.DataColumn("ScheduledListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListRef);
                this.columnGroupSecurityID = new global::System.Data.DataColumn("GroupSecurityID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupSecurityID);
                this.columnScheduledListRef.AllowDBNull = false;
                this.columnGroupSecurityID.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupRow NewScheduledListGroupRow() {
                return ((ScheduledListGroupRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScheduledListGroupRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ScheduledListGroupRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ScheduledListGroupRowChanged != null)) {
                    this.ScheduledListGroupRowChanged(this, new ScheduledListGroupRowChangeEvent(((ScheduledListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ScheduledListGroupRowChanging != null)) {
                    this.ScheduledListGroupRowChanging(this, new ScheduledListGroupRowChangeEvent(((ScheduledListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ScheduledListGroupRowDeleted != null)) {
                    this.ScheduledListGroupRowDeleted(this, new ScheduledListGroupRowChangeEvent(((ScheduledListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ScheduledListGroupRowDeleting != null)) {
                    this.ScheduledListGroupRowDeleting(this, new ScheduledListGroupRowChangeEvent(((ScheduledListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveScheduledListGroupRow(ScheduledListGroupRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ScheduledDayDataTable : global::System.Data.TypedTableBase<ScheduledDayRow> {

            private global::System.Data.DataColumn columnScheduledDayRef;

            private global::System.Data.DataColumn columnScheduledListRef;

            private global::System.Data.DataColumn columnScheduledDay;

            private global::System.Data.DataColumn columnLastUpdated;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayDataTable() {
                this.TableName = "ScheduledDay";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledDayDataTable(global::System.Data.DataTable table) {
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
            protected ScheduledDayDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledDayRefColumn {
                get {
                    return this.columnScheduledDayRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListRefColumn {
                get {
                    return this.columnScheduledListRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledDayColumn {
                get {
                    return this.columnScheduledDay;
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
            public ScheduledDayRow this[int index] {
                get {
                    return ((ScheduledDayRow)(this.Rows[index]));
                }
            }
            
            public event ScheduledDayRowChangeEventHandler ScheduledDayRowChanging;
            
            public event ScheduledDayRowChangeEventHandler ScheduledDayRowChanged;
            
            public event ScheduledDayRowChangeEventHandler ScheduledDayRowDeleting;
            
            public event ScheduledDayRowChangeEventHandler ScheduledDayRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddScheduledDayRow(ScheduledDayRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRow AddScheduledDayRow(ScheduledListRow parentScheduledListRowByScheduledListScheduledDay, short ScheduledDay, global::System.DateTime LastUpdated) {
                ScheduledDayRow rowScheduledDayRow = ((ScheduledDayRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        ScheduledDay,
                        LastUpdated};
                if ((parentScheduledListRowByScheduledListScheduledDay != null)) {
                    columnValuesArray[1] = parentScheduledListRowByScheduledListScheduledDay[0];
                }
                rowScheduledDayRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowScheduledDayRow);
                return rowScheduledDayRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRow FindByScheduledDayRef(long ScheduledDayRef) {
                return ((ScheduledDayRow)(this.Rows.Find(new object[] {
                            ScheduledDayRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ScheduledDayDataTable cln = ((ScheduledDayDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ScheduledDayDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnScheduledDayRef = base.Columns["ScheduledDayRef"];
                this.columnScheduledListRef = base.Columns["ScheduledListRef"];
                this.columnScheduledDay = base.Columns["ScheduledDay"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnScheduledDayRef = new global::System.Data.DataColumn("ScheduledDayRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledDayRef);
                this.columnScheduledListRef = new global::System.Data.DataColumn("ScheduledListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListRef);
                this.columnScheduledDay = new global::System.Data.DataColumn("ScheduledDay", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledDay);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.columnScheduledDayRef.AutoIncrement = true;
                this.columnScheduledDayRef.AutoIncrementSeed = -1;
                this.columnScheduledDayRef.AutoIncrementStep = -1;
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ScheduledWorkListLibraryMetaDataDataKeyScheduledDay", new global::System.Data.DataColumn[] {
                                this.columnScheduledDayRef}, true));
                this.columnScheduledDayRef.AllowDBNull = false;
                this.columnScheduledDayRef.Unique = true;
                this.columnScheduledListRef.AllowDBNull = false;
                this.columnScheduledDay.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRow NewScheduledDayRow() {
                return ((ScheduledDayRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScheduledDayRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ScheduledDayRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ScheduledDayRowChanged != null)) {
                    this.ScheduledDayRowChanged(this, new ScheduledDayRowChangeEvent(((ScheduledDayRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ScheduledDayRowChanging != null)) {
                    this.ScheduledDayRowChanging(this, new ScheduledDayRowChangeEvent(((ScheduledDayRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ScheduledDayRowDeleted != null)) {
                    this.ScheduledDayRowDeleted(this, new ScheduledDayRowChangeEvent(((ScheduledDayRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ScheduledDayRowDeleting != null)) {
                    this.ScheduledDayRowDeleting(this, new ScheduledDayRowChangeEvent(((ScheduledDayRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveScheduledDayRow(ScheduledDayRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class HOLIDAYSDataTable : global::System.Data.TypedTableBase<HOLIDAYSRow> {

            private global::System.Data.DataColumn columnNAME;

            private global::System.Data.DataColumn columnDATE;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HOLIDAYSDataTable() {
                this.TableName = "HOLIDAYS";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HOLIDAYSDataTable(global::System.Data.DataTable table) {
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
            protected HOLIDAYSDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATEColumn {
                get {
                    return this.columnDATE;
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
            public HOLIDAYSRow this[int index] {
                get {
                    return ((HOLIDAYSRow)(this.Rows[index]));
                }
            }
            
            public event HOLIDAYSRowChangeEventHandler HOLIDAYSRowChanging;
            
            public event HOLIDAYSRowChangeEventHandler HOLIDAYSRowChanged;
            
            public event HOLIDAYSRowChangeEventHandler HOLIDAYSRowDeleting;
            
            public event HOLIDAYSRowChangeEventHandler HOLIDAYSRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddHOLIDAYSRow(HOLIDAYSRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HOLIDAYSRow AddHOLIDAYSRow(string NAME, string DATE) {
                HOLIDAYSRow rowHOLIDAYSRow = ((HOLIDAYSRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        NAME,
                        DATE};
                rowHOLIDAYSRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowHOLIDAYSRow);
                return rowHOLIDAYSRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                HOLIDAYSDataTable cln = ((HOLIDAYSDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new HOLIDAYSDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnNAME = base.Columns["NAME"];
                this.columnDATE = base.Columns["DATE"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnDATE = new global::System.Data.DataColumn("DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATE);
                this.columnNAME.AllowDBNull = false;
                this.columnDATE.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HOLIDAYSRow NewHOLIDAYSRow() {
                return ((HOLIDAYSRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HOLIDAYSRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(HOLIDAYSRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.HOLIDAYSRowChanged != null)) {
                    this.HOLIDAYSRowChanged(this, new HOLIDAYSRowChangeEvent(((HOLIDAYSRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.HOLIDAYSRowChanging != null)) {
                    this.HOLIDAYSRowChanging(this, new HOLIDAYSRowChangeEvent(((HOLIDAYSRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.HOLIDAYSRowDeleted != null)) {
                    this.HOLIDAYSRowDeleted(this, new HOLIDAYSRowChangeEvent(((HOLIDAYSRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.HOLIDAYSRowDeleting != null)) {
                    this.HOLIDAYSRowDeleting(this, new HOLIDAYSRowChangeEvent(((HOLIDAYSRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveHOLIDAYSRow(HOLIDAYSRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class PriorityRuleSetDataTable : global::System.Data.TypedTableBase<PriorityRuleSetRow> {

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnRuleRef;

            private global::System.Data.DataColumn columnRank;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRuleSetDataTable() {
                this.TableName = "PriorityRuleSet";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PriorityRuleSetDataTable(global::System.Data.DataTable table) {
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
            protected PriorityRuleSetDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListRefColumn {
                get {
                    return this.columnListRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleRefColumn {
                get {
                    return this.columnRuleRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RankColumn {
                get {
                    return this.columnRank;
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
            public PriorityRuleSetRow this[int index] {
                get {
                    return ((PriorityRuleSetRow)(this.Rows[index]));
                }
            }
            
            public event PriorityRuleSetRowChangeEventHandler PriorityRuleSetRowChanging;
            
            public event PriorityRuleSetRowChangeEventHandler PriorityRuleSetRowChanged;
            
            public event PriorityRuleSetRowChangeEventHandler PriorityRuleSetRowDeleting;
            
            public event PriorityRuleSetRowChangeEventHandler PriorityRuleSetRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPriorityRuleSetRow(PriorityRuleSetRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRuleSetRow AddPriorityRuleSetRow(long ListRef, long RuleRef, int Rank) {
                PriorityRuleSetRow rowPriorityRuleSetRow = ((PriorityRuleSetRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ListRef,
                        RuleRef,
                        Rank};
                rowPriorityRuleSetRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPriorityRuleSetRow);
                return rowPriorityRuleSetRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PriorityRuleSetDataTable cln = ((PriorityRuleSetDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PriorityRuleSetDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListRef = base.Columns["ListRef"];
                this.columnRuleRef = base.Columns["RuleRef"];
                this.columnRank = base.Columns["Rank"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
                this.columnRuleRef = new global::System.Data.DataColumn("RuleRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleRef);
                this.columnRank = new global::System.Data.DataColumn("Rank", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRank);
                this.columnListRef.AllowDBNull = false;
                this.columnRuleRef.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRuleSetRow NewPriorityRuleSetRow() {
                return ((PriorityRuleSetRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PriorityRuleSetRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PriorityRuleSetRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PriorityRuleSetRowChanged != null)) {
                    this.PriorityRuleSetRowChanged(this, new PriorityRuleSetRowChangeEvent(((PriorityRuleSetRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PriorityRuleSetRowChanging != null)) {
                    this.PriorityRuleSetRowChanging(this, new PriorityRuleSetRowChangeEvent(((PriorityRuleSetRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PriorityRuleSetRowDeleted != null)) {
                    this.PriorityRuleSetRowDeleted(this, new PriorityRuleSetRowChangeEvent(((PriorityRuleSetRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PriorityRuleSetRowDeleting != null)) {
                    this.PriorityRuleSetRowDeleting(this, new PriorityRuleSetRowChangeEvent(((PriorityRuleSetRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePriorityRuleSetRow(PriorityRuleSetRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class PriorityRulesDataTable : global::System.Data.TypedTableBase<PriorityRulesRow> {

            private global::System.Data.DataColumn columnRuleRef;

            private global::System.Data.DataColumn columnRuleUid;

            private global::System.Data.DataColumn columnRuleName;

            private global::System.Data.DataColumn columnRuleDescription;

            private global::System.Data.DataColumn columnRuleText;

            private global::System.Data.DataColumn columnBackColor;

            private global::System.Data.DataColumn columnForeColor;

            private global::System.Data.DataColumn columnSearchType;

            private global::System.Data.DataColumn columnLastModified;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesDataTable() {
                this.TableName = "PriorityRules";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PriorityRulesDataTable(global::System.Data.DataTable table) {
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
            protected PriorityRulesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleRefColumn {
                get {
                    return this.columnRuleRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleUidColumn {
                get {
                    return this.columnRuleUid;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleNameColumn {
                get {
                    return this.columnRuleName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleDescriptionColumn {
                get {
                    return this.columnRuleDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RuleTextColumn {
                get {
                    return this.columnRuleText;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BackColorColumn {
                get {
                    return this.columnBackColor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ForeColorColumn {
                get {
                    return this.columnForeColor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SearchTypeColumn {
                get {
                    return this.columnSearchType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastModifiedColumn {
                get {
                    return this.columnLastModified;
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
            public PriorityRulesRow this[int index] {
                get {
                    return ((PriorityRulesRow)(this.Rows[index]));
                }
            }
            
            public event PriorityRulesRowChangeEventHandler PriorityRulesRowChanging;
            
            public event PriorityRulesRowChangeEventHandler PriorityRulesRowChanged;
            
            public event PriorityRulesRowChangeEventHandler PriorityRulesRowDeleting;
            
            public event PriorityRulesRowChangeEventHandler PriorityRulesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPriorityRulesRow(PriorityRulesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesRow AddPriorityRulesRow(long RuleRef, string RuleUid, string RuleName, string RuleDescription, string RuleText, int BackColor, int ForeColor, string SearchType, global::System.DateTime LastModified) {
                PriorityRulesRow rowPriorityRulesRow = ((PriorityRulesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        RuleRef,
                        RuleUid,
                        RuleName,
                        RuleDescription,
                        RuleText,
                        BackColor,
                        ForeColor,
                        SearchType,
                        LastModified};
                rowPriorityRulesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPriorityRulesRow);
                return rowPriorityRulesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesRow FindByRuleRef(long RuleRef) {
                return ((PriorityRulesRow)(this.Rows.Find(new object[] {
                            RuleRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PriorityRulesDataTable cln = ((PriorityRulesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PriorityRulesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRuleRef = base.Columns["RuleRef"];
                this.columnRuleUid = base.Columns["RuleUid"];
                this.columnRuleName = base.Columns["RuleName"];
                this.columnRuleDescription = base.Columns["RuleDescription"];
                this.columnRuleText = base.Columns["RuleText"];
                this.columnBackColor = base.Columns["BackColor"];
                this.columnForeColor = base.Columns["ForeColor"];
                this.columnSearchType = base.Columns["SearchType"];
                this.columnLastModified = base.Columns["LastModified"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRuleRef = new global::System.Data.DataColumn("RuleRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleRef);
                this.columnRuleUid = new global::System.Data.DataColumn("RuleUid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleUid);
                this.columnRuleName = new global::System.Data.DataColumn("RuleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleName);
                this.columnRuleDescription = new global::System.Data.DataColumn("RuleDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleDescription);
                this.columnRuleText = new global::System.Data.DataColumn("RuleText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleText);
                this.columnBackColor = new global::System.Data.DataColumn("BackColor", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBackColor);
                this.columnForeColor = new global::System.Data.DataColumn("ForeColor", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnForeColor);
                this.columnSearchType = new global::System.Data.DataColumn("SearchType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSearchType);
                this.columnLastModified = new global::System.Data.DataColumn("LastModified", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastModified);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ScheduledWorkListLibraryMetaDataDataKeyPriorityRules", new global::System.Data.DataColumn[] {
                                this.columnRuleRef}, true));
                this.columnRuleRef.AllowDBNull = false;
                this.columnRuleRef.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesRow NewPriorityRulesRow() {
                return ((PriorityRulesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PriorityRulesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PriorityRulesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PriorityRulesRowChanged != null)) {
                    this.PriorityRulesRowChanged(this, new PriorityRulesRowChangeEvent(((PriorityRulesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PriorityRulesRowChanging != null)) {
                    this.PriorityRulesRowChanging(this, new PriorityRulesRowChangeEvent(((PriorityRulesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PriorityRulesRowDeleted != null)) {
                    this.PriorityRulesRowDeleted(this, new PriorityRulesRowChangeEvent(((PriorityRulesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PriorityRulesRowDeleting != null)) {
                    this.PriorityRulesRowDeleting(this, new PriorityRulesRowChangeEvent(((PriorityRulesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePriorityRulesRow(PriorityRulesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PriorityRuleSetRow : global::System.Data.DataRow {
            
            private PriorityRuleSetDataTable tablePriorityRuleSet;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PriorityRuleSetRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePriorityRuleSet = ((PriorityRuleSetDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tablePriorityRuleSet.ListRefColumn]));
                }
                set {
                    this[this.tablePriorityRuleSet.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long RuleRef {
                get {
                    return ((long)(this[this.tablePriorityRuleSet.RuleRefColumn]));
                }
                set {
                    this[this.tablePriorityRuleSet.RuleRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Rank {
                get {
                    try {
                        return ((int)(this[this.tablePriorityRuleSet.RankColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Rank\' in table \'PriorityRuleSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRuleSet.RankColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRankNull() {
                return this.IsNull(this.tablePriorityRuleSet.RankColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRankNull() {
                this[this.tablePriorityRuleSet.RankColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PriorityRulesRow : global::System.Data.DataRow {
            
            private PriorityRulesDataTable tablePriorityRules;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PriorityRulesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePriorityRules = ((PriorityRulesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long RuleRef {
                get {
                    return ((long)(this[this.tablePriorityRules.RuleRefColumn]));
                }
                set {
                    this[this.tablePriorityRules.RuleRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RuleUid {
                get {
                    try {
                        return ((string)(this[this.tablePriorityRules.RuleUidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RuleUid\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.RuleUidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RuleName {
                get {
                    try {
                        return ((string)(this[this.tablePriorityRules.RuleNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RuleName\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.RuleNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RuleDescription {
                get {
                    try {
                        return ((string)(this[this.tablePriorityRules.RuleDescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RuleDescription\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.RuleDescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RuleText {
                get {
                    try {
                        return ((string)(this[this.tablePriorityRules.RuleTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RuleText\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.RuleTextColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int BackColor {
                get {
                    try {
                        return ((int)(this[this.tablePriorityRules.BackColorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BackColor\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.BackColorColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ForeColor {
                get {
                    try {
                        return ((int)(this[this.tablePriorityRules.ForeColorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ForeColor\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.ForeColorColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SearchType {
                get {
                    try {
                        return ((string)(this[this.tablePriorityRules.SearchTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SearchType\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.SearchTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime LastModified {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePriorityRules.LastModifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastModified\' in table \'PriorityRules\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePriorityRules.LastModifiedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRuleUidNull() {
                return this.IsNull(this.tablePriorityRules.RuleUidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRuleUidNull() {
                this[this.tablePriorityRules.RuleUidColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRuleNameNull() {
                return this.IsNull(this.tablePriorityRules.RuleNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRuleNameNull() {
                this[this.tablePriorityRules.RuleNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRuleDescriptionNull() {
                return this.IsNull(this.tablePriorityRules.RuleDescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRuleDescriptionNull() {
                this[this.tablePriorityRules.RuleDescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRuleTextNull() {
                return this.IsNull(this.tablePriorityRules.RuleTextColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRuleTextNull() {
                this[this.tablePriorityRules.RuleTextColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBackColorNull() {
                return this.IsNull(this.tablePriorityRules.BackColorColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBackColorNull() {
                this[this.tablePriorityRules.BackColorColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsForeColorNull() {
                return this.IsNull(this.tablePriorityRules.ForeColorColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetForeColorNull() {
                this[this.tablePriorityRules.ForeColorColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSearchTypeNull() {
                return this.IsNull(this.tablePriorityRules.SearchTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSearchTypeNull() {
                this[this.tablePriorityRules.SearchTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastModifiedNull() {
                return this.IsNull(this.tablePriorityRules.LastModifiedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastModifiedNull() {
                this[this.tablePriorityRules.LastModifiedColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ScheduledListRowChangeEvent : global::System.EventArgs {
            
            private ScheduledListRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRowChangeEvent(ScheduledListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow Row {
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
        public class ScheduledListColumnRowChangeEvent : global::System.EventArgs {
            
            private ScheduledListColumnRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRowChangeEvent(ScheduledListColumnRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRow Row {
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
        public class ScheduledListGroupRowChangeEvent : global::System.EventArgs {
            
            private ScheduledListGroupRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupRowChangeEvent(ScheduledListGroupRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupRow Row {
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
        public class ScheduledDayRowChangeEvent : global::System.EventArgs {
            
            private ScheduledDayRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRowChangeEvent(ScheduledDayRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRow Row {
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
        public class HOLIDAYSRowChangeEvent : global::System.EventArgs {
            
            private HOLIDAYSRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HOLIDAYSRowChangeEvent(HOLIDAYSRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HOLIDAYSRow Row {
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
        public class PriorityRuleSetRowChangeEvent : global::System.EventArgs {
            
            private PriorityRuleSetRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRuleSetRowChangeEvent(PriorityRuleSetRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRuleSetRow Row {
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
        public class PriorityRulesRowChangeEvent : global::System.EventArgs {
            
            private PriorityRulesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesRowChangeEvent(PriorityRulesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PriorityRulesRow Row {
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