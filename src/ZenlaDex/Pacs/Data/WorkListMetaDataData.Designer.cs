#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("WorkListMetaDataData")]
    public partial class WorkListMetaDataData : global::System.Data.DataSet {

        private WorkListMetaDataDataTable tableWorkListMetaData;

        private UserListColumnDataTable tableUserListColumn;

        private UserListDataTable tableUserList;

        private ListGroupDataTable tableListGroup;

        private ListOrdinalsDataTable tableListOrdinals;

        private PriorityRuleSetDataTable tablePriorityRuleSet;

        private PriorityRulesDataTable tablePriorityRules;

        private global::System.Data.DataRelation relationWorkListMetaDataUserListColumn;

        private global::System.Data.DataRelation relationWorkListMetaDataUserList;

        private global::System.Data.DataRelation relationWorkListMetaDataListGroup;

        private global::System.Data.DataRelation relationWorkListMetaDataListOrdinals;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WorkListMetaDataData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected WorkListMetaDataData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["WorkListMetaData"] != null)) {
                    base.Tables.Add(new WorkListMetaDataDataTable(ds.Tables["WorkListMetaData"]));
                }
                if ((ds.Tables["UserListColumn"] != null)) {
                    base.Tables.Add(new UserListColumnDataTable(ds.Tables["UserListColumn"]));
                }
                if ((ds.Tables["UserList"] != null)) {
                    base.Tables.Add(new UserListDataTable(ds.Tables["UserList"]));
                }
                if ((ds.Tables["ListGroup"] != null)) {
                    base.Tables.Add(new ListGroupDataTable(ds.Tables["ListGroup"]));
                }
                if ((ds.Tables["ListOrdinals"] != null)) {
                    base.Tables.Add(new ListOrdinalsDataTable(ds.Tables["ListOrdinals"]));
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
        public WorkListMetaDataDataTable WorkListMetaData {
            get {
                return this.tableWorkListMetaData;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UserListColumnDataTable UserListColumn {
            get {
                return this.tableUserListColumn;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UserListDataTable UserList {
            get {
                return this.tableUserList;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ListGroupDataTable ListGroup {
            get {
                return this.tableListGroup;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ListOrdinalsDataTable ListOrdinals {
            get {
                return this.tableListOrdinals;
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
            WorkListMetaDataData cln = ((WorkListMetaDataData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            WorkListMetaDataData ds = new WorkListMetaDataData();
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
            this.tableWorkListMetaData = ((WorkListMetaDataDataTable)(base.Tables["WorkListMetaData"]));
            if ((this.tableWorkListMetaData != null)) {
                this.tableWorkListMetaData.InitVars();
            }
            this.tableUserListColumn = ((UserListColumnDataTable)(base.Tables["UserListColumn"]));
            if ((this.tableUserListColumn != null)) {
                this.tableUserListColumn.InitVars();
            }
            this.tableUserList = ((UserListDataTable)(base.Tables["UserList"]));
            if ((this.tableUserList != null)) {
                this.tableUserList.InitVars();
            }
            this.tableListGroup = ((ListGroupDataTable)(base.Tables["ListGroup"]));
            if ((this.tableListGroup != null)) {
                this.tableListGroup.InitVars();
            }
            this.tableListOrdinals = ((ListOrdinalsDataTable)(base.Tables["ListOrdinals"]));
            if ((this.tableListOrdinals != null)) {
                this.tableListOrdinals.InitVars();
            }
            this.tablePriorityRuleSet = ((PriorityRuleSetDataTable)(base.Tables["PriorityRuleSet"]));
            if ((this.tablePriorityRuleSet != null)) {
                this.tablePriorityRuleSet.InitVars();
            }
            this.tablePriorityRules = ((PriorityRulesDataTable)(base.Tables["PriorityRules"]));
            if ((this.tablePriorityRules != null)) {
                this.tablePriorityRules.InitVars();
            }
            this.relationWorkListMetaDataUserListColumn = this.Relations["WorkListMetaDataUserListColumn"];
            this.relationWorkListMetaDataUserList = this.Relations["WorkListMetaDataUserList"];
            this.relationWorkListMetaDataListGroup = this.Relations["WorkListMetaDataListGroup"];
            this.relationWorkListMetaDataListOrdinals = this.Relations["WorkListMetaDataListOrdinals"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "WorkListMetaDataData";
            this.Namespace = "http://www.tempuri.org/WorkListMetaDataData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableWorkListMetaData = new WorkListMetaDataDataTable();
            base.Tables.Add(this.tableWorkListMetaData);
            this.tableUserListColumn = new UserListColumnDataTable();
            base.Tables.Add(this.tableUserListColumn);
            this.tableUserList = new UserListDataTable();
            base.Tables.Add(this.tableUserList);
            this.tableListGroup = new ListGroupDataTable();
            base.Tables.Add(this.tableListGroup);
            this.tableListOrdinals = new ListOrdinalsDataTable();
            base.Tables.Add(this.tableListOrdinals);
            this.tablePriorityRuleSet = new PriorityRuleSetDataTable();
            base.Tables.Add(this.tablePriorityRuleSet);
            this.tablePriorityRules = new PriorityRulesDataTable();
            base.Tables.Add(this.tablePriorityRules);
            this.relationWorkListMetaDataUserListColumn = new global::System.Data.DataRelation("WorkListMetaDataUserListColumn", new global::System.Data.DataColumn[] {
                        this.tableWorkListMetaData.ListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserListColumn.ListRefColumn}, false);
            this.Relations.Add(this.relationWorkListMetaDataUserListColumn);
            this.relationWorkListMetaDataUserList = new global::System.Data.DataRelation("WorkListMetaDataUserList", new global::System.Data.DataColumn[] {
                        this.tableWorkListMetaData.ListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserList.ListRefColumn}, false);
            this.Relations.Add(this.relationWorkListMetaDataUserList);
            this.relationWorkListMetaDataListGroup = new global::System.Data.DataRelation("WorkListMetaDataListGroup", new global::System.Data.DataColumn[] {
                        this.tableWorkListMetaData.ListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableListGroup.ListRefColumn}, false);
            this.Relations.Add(this.relationWorkListMetaDataListGroup);
            this.relationWorkListMetaDataListOrdinals = new global::System.Data.DataRelation("WorkListMetaDataListOrdinals", new global::System.Data.DataColumn[] {
                        this.tableWorkListMetaData.ListRefColumn}, new global::System.Data.DataColumn[] {
                        this.tableListOrdinals.ListRefColumn}, false);
            this.Relations.Add(this.relationWorkListMetaDataListOrdinals);
        }

        public delegate void WorkListMetaDataRowChangeEventHandler(object sender, WorkListMetaDataRowChangeEvent e);

        public delegate void UserListColumnRowChangeEventHandler(object sender, UserListColumnRowChangeEvent e);

        public delegate void UserListRowChangeEventHandler(object sender, UserListRowChangeEvent e);

        public delegate void ListGroupRowChangeEventHandler(object sender, ListGroupRowChangeEvent e);

        public delegate void ListOrdinalsRowChangeEventHandler(object sender, ListOrdinalsRowChangeEvent e);

        public delegate void PriorityRuleSetRowChangeEventHandler(object sender, PriorityRuleSetRowChangeEvent e);

        public delegate void PriorityRulesRowChangeEventHandler(object sender, PriorityRulesRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class WorkListMetaDataDataTable : global::System.Data.TypedTableBase<WorkListMetaDataRow> {

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnListUid;

            private global::System.Data.DataColumn columnListType;

            private global::System.Data.DataColumn columnCaption;

            private global::System.Data.DataColumn columnCriteria;

            private global::System.Data.DataColumn columnActiveSort;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnSourceType;

            private global::System.Data.DataColumn columnCreatedDate;

            private global::System.Data.DataColumn columnDefaultSortColumnsXml;

            private global::System.Data.DataColumn columnExpireDate;

            private global::System.Data.DataColumn columnScheduledListRef;

            private global::System.Data.DataColumn columnScheduledListUid;

            private global::System.Data.DataColumn columnScheduledDate;

            private global::System.Data.DataColumn columnListPropertiesXml;

            private global::System.Data.DataColumn columnLastUpdated;

            private global::System.Data.DataColumn columnLastUpdatedUser;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataDataTable() {
                this.TableName = "WorkListMetaData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WorkListMetaDataDataTable(global::System.Data.DataTable table) {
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
            protected WorkListMetaDataDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn ListUidColumn {
                get {
                    return this.columnListUid;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListTypeColumn {
                get {
                    return this.columnListType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaptionColumn {
                get {
                    return this.columnCaption;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CriteriaColumn {
                get {
                    return this.columnCriteria;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ActiveSortColumn {
                get {
                    return this.columnActiveSort;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceTypeColumn {
                get {
                    return this.columnSourceType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CreatedDateColumn {
                get {
                    return this.columnCreatedDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultSortColumnsXmlColumn {
                get {
                    return this.columnDefaultSortColumnsXml;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpireDateColumn {
                get {
                    return this.columnExpireDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListRefColumn {
                get {
                    return this.columnScheduledListRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledListUidColumn {
                get {
                    return this.columnScheduledListUid;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ScheduledDateColumn {
                get {
                    return this.columnScheduledDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListPropertiesXmlColumn {
                get {
                    return this.columnListPropertiesXml;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdatedColumn {
                get {
                    return this.columnLastUpdated;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LastUpdatedUserColumn {
                get {
                    return this.columnLastUpdatedUser;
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
            public WorkListMetaDataRow this[int index] {
                get {
                    return ((WorkListMetaDataRow)(this.Rows[index]));
                }
            }
            
            public event WorkListMetaDataRowChangeEventHandler WorkListMetaDataRowChanging;
            
            public event WorkListMetaDataRowChangeEventHandler WorkListMetaDataRowChanged;
            
            public event WorkListMetaDataRowChangeEventHandler WorkListMetaDataRowDeleting;
            
            public event WorkListMetaDataRowChangeEventHandler WorkListMetaDataRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWorkListMetaDataRow(WorkListMetaDataRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow AddWorkListMetaDataRow(string ListUid, int ListType, string Caption, string Criteria, bool ActiveSort, long AeRef, int SourceType, global::System.DateTime CreatedDate, string DefaultSortColumnsXml, global::System.DateTime ExpireDate, long ScheduledListRef, string ScheduledListUid, global::System.DateTime ScheduledDate, string ListPropertiesXml, global::System.DateTime LastUpdated, string LastUpdatedUser) {
                WorkListMetaDataRow rowWorkListMetaDataRow = ((WorkListMetaDataRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        ListUid,
                        ListType,
                        Caption,
                        Criteria,
                        ActiveSort,
                        AeRef,
                        SourceType,
                        CreatedDate,
                        DefaultSortColumnsXml,
                        ExpireDate,
                        ScheduledListRef,
                        ScheduledListUid,
                        ScheduledDate,
                        ListPropertiesXml,
                        LastUpdated,
                        LastUpdatedUser};
                rowWorkListMetaDataRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWorkListMetaDataRow);
                return rowWorkListMetaDataRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow FindByListRef(long ListRef) {
                return ((WorkListMetaDataRow)(this.Rows.Find(new object[] {
                            ListRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WorkListMetaDataDataTable cln = ((WorkListMetaDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WorkListMetaDataDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListRef = base.Columns["ListRef"];
                this.columnListUid = base.Columns["ListUid"];
                this.columnListType = base.Columns["ListType"];
                this.columnCaption = base.Columns["Caption"];
                this.columnCriteria = base.Columns["Criteria"];
                this.columnActiveSort = base.Columns["ActiveSort"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnSourceType = base.Columns["SourceType"];
                this.columnCreatedDate = base.Columns["CreatedDate"];
                this.columnDefaultSortColumnsXml = base.Columns["DefaultSortColumnsXml"];
                this.columnExpireDate = base.Columns["ExpireDate"];
                this.columnScheduledListRef = base.Columns["ScheduledListRef"];
                this.columnScheduledListUid = base.Columns["ScheduledListUid"];
                this.columnScheduledDate = base.Columns["ScheduledDate"];
                this.columnListPropertiesXml = base.Columns["ListPropertiesXml"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
                this.columnLastUpdatedUser = base.Columns["LastUpdatedUser"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
                this.columnListUid = new global::System.Data.DataColumn("ListUid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListUid);
                this.columnListType = new global::System.Data.DataColumn("ListType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListType);
                this.columnCaption = new global::System.Data.DataColumn("Caption", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption);
                this.columnCriteria = new global::System.Data.DataColumn("Criteria", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCriteria);
                this.columnActiveSort = new global::System.Data.DataColumn("ActiveSort", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActiveSort);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnSourceType = new global::System.Data.DataColumn("SourceType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceType);
                this.columnCreatedDate = new global::System.Data.DataColumn("CreatedDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedDate);
                this.columnDefaultSortColumnsXml = new global::System.Data.DataColumn("DefaultSortColumnsXml", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultSortColumnsXml);
                this.columnExpireDate = new global::System.Data.DataColumn("ExpireDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpireDate);
                this.columnScheduledListRef = new global::System.Data.DataColumn("ScheduledListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListRef);
                this.columnScheduledListUid = new global::System.Data.DataColumn("ScheduledListUid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListUid);
                this.columnScheduledDate = new global::System.Data.DataColumn("ScheduledDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledDate);
                this.columnListPropertiesXml = new global::System.Data.DataColumn("ListPropertiesXml", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListPropertiesXml);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.columnLastUpdatedUser = new global::System.Data.DataColumn("LastUpdatedUser", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdatedUser);
                this.columnListRef.AutoIncrement = true;
                this.columnListRef.AutoIncrementSeed = -1;
                this.columnListRef.AutoIncrementStep = -1;
                this.Constraints.Add(new global::System.Data.UniqueConstraint("WorkListMetaDataDataKeyWorkListMetaData", new global::System.Data.DataColumn[] {
                                this.columnListRef}, true));
                this.columnListRef.AllowDBNull = false;
                this.columnListRef.Unique = true;
                this.columnListType.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow NewWorkListMetaDataRow() {
                return ((WorkListMetaDataRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WorkListMetaDataRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WorkListMetaDataRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.WorkListMetaDataRowChanged != null)) {
                    this.WorkListMetaDataRowChanged(this, new WorkListMetaDataRowChangeEvent(((WorkListMetaDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.WorkListMetaDataRowChanging != null)) {
                    this.WorkListMetaDataRowChanging(this, new WorkListMetaDataRowChangeEvent(((WorkListMetaDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.WorkListMetaDataRowDeleted != null)) {
                    this.WorkListMetaDataRowDeleted(this, new WorkListMetaDataRowChangeEvent(((WorkListMetaDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.WorkListMetaDataRowDeleting != null)) {
                    this.WorkListMetaDataRowDeleting(this, new WorkListMetaDataRowChangeEvent(((WorkListMetaDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWorkListMetaDataRow(WorkListMetaDataRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class UserListColumnDataTable : global::System.Data.TypedTableBase<UserListColumnRow> {

            private global::System.Data.DataColumn columnListColumnRef;

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnListType;

            private global::System.Data.DataColumn columnAttributeClass;

            private global::System.Data.DataColumn columnAttributeName;

            private global::System.Data.DataColumn columnOrdinal;

            private global::System.Data.DataColumn columnWidth;

            private global::System.Data.DataColumn columnDisplayText;

            private global::System.Data.DataColumn columnLastUpdated;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnDataTable() {
                this.TableName = "UserListColumn";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UserListColumnDataTable(global::System.Data.DataTable table) {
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
            protected UserListColumnDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListColumnRefColumn {
                get {
                    return this.columnListColumnRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ListRefColumn {
                get {
                    return this.columnListRef;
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
            public UserListColumnRow this[int index] {
                get {
                    return ((UserListColumnRow)(this.Rows[index]));
                }
            }
            
            public event UserListColumnRowChangeEventHandler UserListColumnRowChanging;
            
            public event UserListColumnRowChangeEventHandler UserListColumnRowChanged;
            
            public event UserListColumnRowChangeEventHandler UserListColumnRowDeleting;
            
            public event UserListColumnRowChangeEventHandler UserListColumnRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddUserListColumnRow(UserListColumnRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRow AddUserListColumnRow(WorkListMetaDataRow parentWorkListMetaDataRowByWorkListMetaDataUserListColumn, int ListType, string AttributeClass, string AttributeName, int Ordinal, int Width, string DisplayText, global::System.DateTime LastUpdated) {
                UserListColumnRow rowUserListColumnRow = ((UserListColumnRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        ListType,
                        AttributeClass,
                        AttributeName,
                        Ordinal,
                        Width,
                        DisplayText,
                        LastUpdated};
                if ((parentWorkListMetaDataRowByWorkListMetaDataUserListColumn != null)) {
                    columnValuesArray[1] = parentWorkListMetaDataRowByWorkListMetaDataUserListColumn[0];
                }
                rowUserListColumnRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowUserListColumnRow);
                return rowUserListColumnRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRow FindByListColumnRef(long ListColumnRef) {
                return ((UserListColumnRow)(this.Rows.Find(new object[] {
                            ListColumnRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                UserListColumnDataTable cln = ((UserListColumnDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new UserListColumnDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListColumnRef = base.Columns["ListColumnRef"];
                this.columnListRef = base.Columns["ListRef"];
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
                this.columnListColumnRef = new global::System.Data.DataColumn("ListColumnRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListColumnRef);
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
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
                this.columnListColumnRef.AutoIncrement = true;
                this.columnListColumnRef.AutoIncrementSeed = -1;
                this.columnListColumnRef.AutoIncrementStep = -1;
                this.Constraints.Add(new global::System.Data.UniqueConstraint("WorkListMetaDataDataKeyUserListColumn", new global::System.Data.DataColumn[] {
                                this.columnListColumnRef}, true));
                this.columnListColumnRef.AllowDBNull = false;
                this.columnListColumnRef.Unique = true;
                this.columnListRef.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRow NewUserListColumnRow() {
                return ((UserListColumnRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserListColumnRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(UserListColumnRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.UserListColumnRowChanged != null)) {
                    this.UserListColumnRowChanged(this, new UserListColumnRowChangeEvent(((UserListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.UserListColumnRowChanging != null)) {
                    this.UserListColumnRowChanging(this, new UserListColumnRowChangeEvent(((UserListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.UserListColumnRowDeleted != null)) {
                    this.UserListColumnRowDeleted(this, new UserListColumnRowChangeEvent(((UserListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.UserListColumnRowDeleting != null)) {
                    this.UserListColumnRowDeleting(this, new UserListColumnRowChangeEvent(((UserListColumnRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveUserListColumnRow(UserListColumnRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class UserListDataTable : global::System.Data.TypedTableBase<UserListRow> {

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnUserID;

            private global::System.Data.DataColumn columnActive;

            private global::System.Data.DataColumn columnExpanded;

            private global::System.Data.DataColumn columnLastUpdated;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListDataTable() {
                this.TableName = "UserList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UserListDataTable(global::System.Data.DataTable table) {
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
            protected UserListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn UserIDColumn {
                get {
                    return this.columnUserID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ActiveColumn {
                get {
                    return this.columnActive;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpandedColumn {
                get {
                    return this.columnExpanded;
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
            public UserListRow this[int index] {
                get {
                    return ((UserListRow)(this.Rows[index]));
                }
            }
            
            public event UserListRowChangeEventHandler UserListRowChanging;
            
            public event UserListRowChangeEventHandler UserListRowChanged;
            
            public event UserListRowChangeEventHandler UserListRowDeleting;
            
            public event UserListRowChangeEventHandler UserListRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddUserListRow(UserListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListRow AddUserListRow(WorkListMetaDataRow parentWorkListMetaDataRowByWorkListMetaDataUserList, string UserID, bool Active, bool Expanded, global::System.DateTime LastUpdated) {
                UserListRow rowUserListRow = ((UserListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        UserID,
                        Active,
                        Expanded,
                        LastUpdated};
                if ((parentWorkListMetaDataRowByWorkListMetaDataUserList != null)) {
                    columnValuesArray[0] = parentWorkListMetaDataRowByWorkListMetaDataUserList[0];
                }
                rowUserListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowUserListRow);
                return rowUserListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                UserListDataTable cln = ((UserListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new UserListDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListRef = base.Columns["ListRef"];
                this.columnUserID = base.Columns["UserID"];
                this.columnActive = base.Columns["Active"];
                this.columnExpanded = base.Columns["Expanded"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnActive = new global::System.Data.DataColumn("Active", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActive);
                this.columnExpanded = new global::System.Data.DataColumn("Expanded", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpanded);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.columnListRef.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListRow NewUserListRow() {
                return ((UserListRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserListRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(UserListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.UserListRowChanged != null)) {
                    this.UserListRowChanged(this, new UserListRowChangeEvent(((UserListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.UserListRowChanging != null)) {
                    this.UserListRowChanging(this, new UserListRowChangeEvent(((UserListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.UserListRowDeleted != null)) {
                    this.UserListRowDeleted(this, new UserListRowChangeEvent(((UserListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.UserListRowDeleting != null)) {
                    this.UserListRowDeleting(this, new UserListRowChangeEvent(((UserListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveUserListRow(UserListRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ListGroupDataTable : global::System.Data.TypedTableBase<ListGroupRow> {

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnGroupSecurityID;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupDataTable() {
                this.TableName = "ListGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListGroupDataTable(global::System.Data.DataTable table) {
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
            protected ListGroupDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public ListGroupRow this[int index] {
                get {
                    return ((ListGroupRow)(this.Rows[index]));
                }
            }
            
            public event ListGroupRowChangeEventHandler ListGroupRowChanging;
            
            public event ListGroupRowChangeEventHandler ListGroupRowChanged;
            
            public event ListGroupRowChangeEventHandler ListGroupRowDeleting;
            
            public event ListGroupRowChangeEventHandler ListGroupRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddListGroupRow(ListGroupRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupRow AddListGroupRow(WorkListMetaDataRow parentWorkListMetaDataRowByWorkListMetaDataListGroup, string GroupSecurityID) {
                ListGroupRow rowListGroupRow = ((ListGroupRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        GroupSecurityID};
                if ((parentWorkListMetaDataRowByWorkListMetaDataListGroup != null)) {
                    columnValuesArray[0] = parentWorkListMetaDataRowByWorkListMetaDataListGroup[0];
                }
                rowListGroupRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowListGroupRow);
                return rowListGroupRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ListGroupDataTable cln = ((ListGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ListGroupDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListRef = base.Columns["ListRef"];
                this.columnGroupSecurityID = base.Columns["GroupSecurityID"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
                this.columnGroupSecurityID = new global::System.Data.DataColumn("GroupSecurityID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupSecurityID);
                this.columnListRef.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupRow NewListGroupRow() {
                return ((ListGroupRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ListGroupRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ListGroupRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ListGroupRowChanged != null)) {
                    this.ListGroupRowChanged(this, new ListGroupRowChangeEvent(((ListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ListGroupRowChanging != null)) {
                    this.ListGroupRowChanging(this, new ListGroupRowChangeEvent(((ListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ListGroupRowDeleted != null)) {
                    this.ListGroupRowDeleted(this, new ListGroupRowChangeEvent(((ListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ListGroupRowDeleting != null)) {
                    this.ListGroupRowDeleting(this, new ListGroupRowChangeEvent(((ListGroupRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveListGroupRow(ListGroupRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ListOrdinalsDataTable : global::System.Data.TypedTableBase<ListOrdinalsRow> {

            private global::System.Data.DataColumn columnListRef;

            private global::System.Data.DataColumn columnStudyUID;

            private global::System.Data.DataColumn columnOrdinal;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsDataTable() {
                this.TableName = "ListOrdinals";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListOrdinalsDataTable(global::System.Data.DataTable table) {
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
            protected ListOrdinalsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
            public global::System.Data.DataColumn StudyUIDColumn {
                get {
                    return this.columnStudyUID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrdinalColumn {
                get {
                    return this.columnOrdinal;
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
            public ListOrdinalsRow this[int index] {
                get {
                    return ((ListOrdinalsRow)(this.Rows[index]));
                }
            }
            
            public event ListOrdinalsRowChangeEventHandler ListOrdinalsRowChanging;
            
            public event ListOrdinalsRowChangeEventHandler ListOrdinalsRowChanged;
            
            public event ListOrdinalsRowChangeEventHandler ListOrdinalsRowDeleting;
            
            public event ListOrdinalsRowChangeEventHandler ListOrdinalsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddListOrdinalsRow(ListOrdinalsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsRow AddListOrdinalsRow(WorkListMetaDataRow parentWorkListMetaDataRowByWorkListMetaDataListOrdinals, string StudyUID, string Ordinal) {
                ListOrdinalsRow rowListOrdinalsRow = ((ListOrdinalsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        StudyUID,
                        Ordinal};
                if ((parentWorkListMetaDataRowByWorkListMetaDataListOrdinals != null)) {
                    columnValuesArray[0] = parentWorkListMetaDataRowByWorkListMetaDataListOrdinals[0];
                }
                rowListOrdinalsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowListOrdinalsRow);
                return rowListOrdinalsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ListOrdinalsDataTable cln = ((ListOrdinalsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ListOrdinalsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnListRef = base.Columns["ListRef"];
                this.columnStudyUID = base.Columns["StudyUID"];
                this.columnOrdinal = base.Columns["Ordinal"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnListRef = new global::System.Data.DataColumn("ListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListRef);
                this.columnStudyUID = new global::System.Data.DataColumn("StudyUID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStudyUID);
                this.columnOrdinal = new global::System.Data.DataColumn("Ordinal", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrdinal);
                this.columnListRef.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsRow NewListOrdinalsRow() {
                return ((ListOrdinalsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ListOrdinalsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ListOrdinalsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ListOrdinalsRowChanged != null)) {
                    this.ListOrdinalsRowChanged(this, new ListOrdinalsRowChangeEvent(((ListOrdinalsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ListOrdinalsRowChanging != null)) {
                    this.ListOrdinalsRowChanging(this, new ListOrdinalsRowChangeEvent(((ListOrdinalsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ListOrdinalsRowDeleted != null)) {
                    this.ListOrdinalsRowDeleted(this, new ListOrdinalsRowChangeEvent(((ListOrdinalsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ListOrdinalsRowDeleting != null)) {
                    this.ListOrdinalsRowDeleting(this, new ListOrdinalsRowChangeEvent(((ListOrdinalsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveListOrdinalsRow(ListOrdinalsRow row) {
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
                this.Constraints.Add(new global::System.Data.UniqueConstraint("WorkListMetaDataDataKeyPriorityRules", new global::System.Data.DataColumn[] {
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
        public partial class WorkListMetaDataRow : global::System.Data.DataRow {
            
            private WorkListMetaDataDataTable tableWorkListMetaData;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WorkListMetaDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWorkListMetaData = ((WorkListMetaDataDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tableWorkListMetaData.ListRefColumn]));
                }
                set {
                    this[this.tableWorkListMetaData.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ListUid {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.ListUidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ListUid\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ListUidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ListType {
                get {
                    return ((int)(this[this.tableWorkListMetaData.ListTypeColumn]));
                }
                set {
                    this[this.tableWorkListMetaData.ListTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.CaptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Caption\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.CaptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Criteria {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.CriteriaColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Criteria\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.CriteriaColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ActiveSort {
                get {
                    try {
                        return ((bool)(this[this.tableWorkListMetaData.ActiveSortColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ActiveSort\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ActiveSortColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableWorkListMetaData.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SourceType {
                get {
                    try {
                        return ((int)(this[this.tableWorkListMetaData.SourceTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SourceType\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.SourceTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime CreatedDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWorkListMetaData.CreatedDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CreatedDate\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.CreatedDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DefaultSortColumnsXml {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.DefaultSortColumnsXmlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultSortColumnsXml\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.DefaultSortColumnsXmlColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime ExpireDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWorkListMetaData.ExpireDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExpireDate\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ExpireDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledListRef {
                get {
                    try {
                        return ((long)(this[this.tableWorkListMetaData.ScheduledListRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScheduledListRef\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ScheduledListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ScheduledListUid {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.ScheduledListUidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScheduledListUid\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ScheduledListUidColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime ScheduledDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWorkListMetaData.ScheduledDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScheduledDate\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ScheduledDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ListPropertiesXml {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.ListPropertiesXmlColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ListPropertiesXml\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.ListPropertiesXmlColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWorkListMetaData.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.LastUpdatedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LastUpdatedUser {
                get {
                    try {
                        return ((string)(this[this.tableWorkListMetaData.LastUpdatedUserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdatedUser\' in table \'WorkListMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkListMetaData.LastUpdatedUserColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsListUidNull() {
                return this.IsNull(this.tableWorkListMetaData.ListUidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetListUidNull() {
                this[this.tableWorkListMetaData.ListUidColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableWorkListMetaData.CaptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableWorkListMetaData.CaptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCriteriaNull() {
                return this.IsNull(this.tableWorkListMetaData.CriteriaColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCriteriaNull() {
                this[this.tableWorkListMetaData.CriteriaColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActiveSortNull() {
                return this.IsNull(this.tableWorkListMetaData.ActiveSortColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActiveSortNull() {
                this[this.tableWorkListMetaData.ActiveSortColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableWorkListMetaData.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableWorkListMetaData.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceTypeNull() {
                return this.IsNull(this.tableWorkListMetaData.SourceTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceTypeNull() {
                this[this.tableWorkListMetaData.SourceTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCreatedDateNull() {
                return this.IsNull(this.tableWorkListMetaData.CreatedDateColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCreatedDateNull() {
                this[this.tableWorkListMetaData.CreatedDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultSortColumnsXmlNull() {
                return this.IsNull(this.tableWorkListMetaData.DefaultSortColumnsXmlColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultSortColumnsXmlNull() {
                this[this.tableWorkListMetaData.DefaultSortColumnsXmlColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpireDateNull() {
                return this.IsNull(this.tableWorkListMetaData.ExpireDateColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpireDateNull() {
                this[this.tableWorkListMetaData.ExpireDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsScheduledListRefNull() {
                return this.IsNull(this.tableWorkListMetaData.ScheduledListRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetScheduledListRefNull() {
                this[this.tableWorkListMetaData.ScheduledListRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsScheduledListUidNull() {
                return this.IsNull(this.tableWorkListMetaData.ScheduledListUidColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetScheduledListUidNull() {
                this[this.tableWorkListMetaData.ScheduledListUidColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsScheduledDateNull() {
                return this.IsNull(this.tableWorkListMetaData.ScheduledDateColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetScheduledDateNull() {
                this[this.tableWorkListMetaData.ScheduledDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsListPropertiesXmlNull() {
                return this.IsNull(this.tableWorkListMetaData.ListPropertiesXmlColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetListPropertiesXmlNull() {
                this[this.tableWorkListMetaData.ListPropertiesXmlColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedNull() {
                return this.IsNull(this.tableWorkListMetaData.LastUpdatedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedNull() {
                this[this.tableWorkListMetaData.LastUpdatedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedUserNull() {
                return this.IsNull(this.tableWorkListMetaData.LastUpdatedUserColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedUserNull() {
                this[this.tableWorkListMetaData.LastUpdatedUserColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRow[] GetUserListColumnRows() {
                if ((this.Table.ChildRelations["WorkListMetaDataUserListColumn"] == null)) {
                    return new UserListColumnRow[0];
                }
                else {
                    return ((UserListColumnRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListMetaDataUserListColumn"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListRow[] GetUserListRows() {
                if ((this.Table.ChildRelations["WorkListMetaDataUserList"] == null)) {
                    return new UserListRow[0];
                }
                else {
                    return ((UserListRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListMetaDataUserList"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupRow[] GetListGroupRows() {
                if ((this.Table.ChildRelations["WorkListMetaDataListGroup"] == null)) {
                    return new ListGroupRow[0];
                }
                else {
                    return ((ListGroupRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListMetaDataListGroup"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsRow[] GetListOrdinalsRows() {
                if ((this.Table.ChildRelations["WorkListMetaDataListOrdinals"] == null)) {
                    return new ListOrdinalsRow[0];
                }
                else {
                    return ((ListOrdinalsRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListMetaDataListOrdinals"])));
                }
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UserListColumnRow : global::System.Data.DataRow {
            
            private UserListColumnDataTable tableUserListColumn;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UserListColumnRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserListColumn = ((UserListColumnDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListColumnRef {
                get {
                    return ((long)(this[this.tableUserListColumn.ListColumnRefColumn]));
                }
                set {
                    this[this.tableUserListColumn.ListColumnRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tableUserListColumn.ListRefColumn]));
                }
                set {
                    this[this.tableUserListColumn.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ListType {
                get {
                    try {
                        return ((int)(this[this.tableUserListColumn.ListTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ListType\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.ListTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    try {
                        return ((string)(this[this.tableUserListColumn.AttributeClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeClass\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.AttributeClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    try {
                        return ((string)(this[this.tableUserListColumn.AttributeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AttributeName\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.AttributeNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Ordinal {
                get {
                    try {
                        return ((int)(this[this.tableUserListColumn.OrdinalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Ordinal\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.OrdinalColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Width {
                get {
                    try {
                        return ((int)(this[this.tableUserListColumn.WidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Width\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.WidthColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayText {
                get {
                    try {
                        return ((string)(this[this.tableUserListColumn.DisplayTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayText\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.DisplayTextColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUserListColumn.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'UserListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserListColumn.LastUpdatedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow WorkListMetaDataRow {
                get {
                    return ((WorkListMetaDataRow)(this.GetParentRow(this.Table.ParentRelations["WorkListMetaDataUserListColumn"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WorkListMetaDataUserListColumn"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsListTypeNull() {
                return this.IsNull(this.tableUserListColumn.ListTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetListTypeNull() {
                this[this.tableUserListColumn.ListTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeClassNull() {
                return this.IsNull(this.tableUserListColumn.AttributeClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeClassNull() {
                this[this.tableUserListColumn.AttributeClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttributeNameNull() {
                return this.IsNull(this.tableUserListColumn.AttributeNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttributeNameNull() {
                this[this.tableUserListColumn.AttributeNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrdinalNull() {
                return this.IsNull(this.tableUserListColumn.OrdinalColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrdinalNull() {
                this[this.tableUserListColumn.OrdinalColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWidthNull() {
                return this.IsNull(this.tableUserListColumn.WidthColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWidthNull() {
                this[this.tableUserListColumn.WidthColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayTextNull() {
                return this.IsNull(this.tableUserListColumn.DisplayTextColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayTextNull() {
                this[this.tableUserListColumn.DisplayTextColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedNull() {
                return this.IsNull(this.tableUserListColumn.LastUpdatedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedNull() {
                this[this.tableUserListColumn.LastUpdatedColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class UserListRow : global::System.Data.DataRow {
            
            private UserListDataTable tableUserList;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal UserListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserList = ((UserListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tableUserList.ListRefColumn]));
                }
                set {
                    this[this.tableUserList.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UserID {
                get {
                    try {
                        return ((string)(this[this.tableUserList.UserIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserID\' in table \'UserList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserList.UserIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Active {
                get {
                    try {
                        return ((bool)(this[this.tableUserList.ActiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Active\' in table \'UserList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserList.ActiveColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Expanded {
                get {
                    try {
                        return ((bool)(this[this.tableUserList.ExpandedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expanded\' in table \'UserList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserList.ExpandedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUserList.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'UserList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserList.LastUpdatedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow WorkListMetaDataRow {
                get {
                    return ((WorkListMetaDataRow)(this.GetParentRow(this.Table.ParentRelations["WorkListMetaDataUserList"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WorkListMetaDataUserList"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserIDNull() {
                return this.IsNull(this.tableUserList.UserIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUserIDNull() {
                this[this.tableUserList.UserIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActiveNull() {
                return this.IsNull(this.tableUserList.ActiveColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActiveNull() {
                this[this.tableUserList.ActiveColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpandedNull() {
                return this.IsNull(this.tableUserList.ExpandedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpandedNull() {
                this[this.tableUserList.ExpandedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedNull() {
                return this.IsNull(this.tableUserList.LastUpdatedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedNull() {
                this[this.tableUserList.LastUpdatedColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ListGroupRow : global::System.Data.DataRow {
            
            private ListGroupDataTable tableListGroup;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableListGroup = ((ListGroupDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tableListGroup.ListRefColumn]));
                }
                set {
                    this[this.tableListGroup.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GroupSecurityID {
                get {
                    try {
                        return ((string)(this[this.tableListGroup.GroupSecurityIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GroupSecurityID\' in table \'ListGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableListGroup.GroupSecurityIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow WorkListMetaDataRow {
                get {
                    return ((WorkListMetaDataRow)(this.GetParentRow(this.Table.ParentRelations["WorkListMetaDataListGroup"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WorkListMetaDataListGroup"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGroupSecurityIDNull() {
                return this.IsNull(this.tableListGroup.GroupSecurityIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGroupSecurityIDNull() {
                this[this.tableListGroup.GroupSecurityIDColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ListOrdinalsRow : global::System.Data.DataRow {
            
            private ListOrdinalsDataTable tableListOrdinals;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ListOrdinalsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableListOrdinals = ((ListOrdinalsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ListRef {
                get {
                    return ((long)(this[this.tableListOrdinals.ListRefColumn]));
                }
                set {
                    this[this.tableListOrdinals.ListRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyUID {
                get {
                    try {
                        return ((string)(this[this.tableListOrdinals.StudyUIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyUID\' in table \'ListOrdinals\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableListOrdinals.StudyUIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Ordinal {
                get {
                    try {
                        return ((string)(this[this.tableListOrdinals.OrdinalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Ordinal\' in table \'ListOrdinals\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableListOrdinals.OrdinalColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow WorkListMetaDataRow {
                get {
                    return ((WorkListMetaDataRow)(this.GetParentRow(this.Table.ParentRelations["WorkListMetaDataListOrdinals"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WorkListMetaDataListOrdinals"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyUIDNull() {
                return this.IsNull(this.tableListOrdinals.StudyUIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyUIDNull() {
                this[this.tableListOrdinals.StudyUIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrdinalNull() {
                return this.IsNull(this.tableListOrdinals.OrdinalColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrdinalNull() {
                this[this.tableListOrdinals.OrdinalColumn] = global::System.Convert.DBNull;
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
        public class WorkListMetaDataRowChangeEvent : global::System.EventArgs {
            
            private WorkListMetaDataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRowChangeEvent(WorkListMetaDataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListMetaDataRow Row {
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
        public class UserListColumnRowChangeEvent : global::System.EventArgs {
            
            private UserListColumnRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRowChangeEvent(UserListColumnRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListColumnRow Row {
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
        public class UserListRowChangeEvent : global::System.EventArgs {
            
            private UserListRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListRowChangeEvent(UserListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UserListRow Row {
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
        public class ListGroupRowChangeEvent : global::System.EventArgs {
            
            private ListGroupRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupRowChangeEvent(ListGroupRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListGroupRow Row {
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
        public class ListOrdinalsRowChangeEvent : global::System.EventArgs {
            
            private ListOrdinalsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsRowChangeEvent(ListOrdinalsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ListOrdinalsRow Row {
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