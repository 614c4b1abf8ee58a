#pragma warning disable 1591

namespace ZenlaDex.User.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlRootAttribute("StationListData")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class StationListData : global::System.Data.DataSet {

        private StationListDataTable tableStationList;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public StationListData() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected StationListData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["StationList"] != null)) {
                    base.Tables.Add(new StationListDataTable(ds.Tables["StationList"]));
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
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StationListDataTable StationList {
            get {
                return this.tableStationList;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            StationListData cln = ((StationListData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["StationList"] != null)) {
                    base.Tables.Add(new StationListDataTable(ds.Tables["StationList"]));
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
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableStationList = ((StationListDataTable)(base.Tables["StationList"]));
            if ((initTable == true)) {
                if ((this.tableStationList != null)) {
                    this.tableStationList.InitVars();
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "StationListData";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/StationListData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableStationList = new StationListDataTable();
            base.Tables.Add(this.tableStationList);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeStationList() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public delegate void StationListRowChangeEventHandler(object sender, StationListRowChangeEvent e);

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class StationListDataTable : global::System.Data.TypedTableBase<StationListRow> {

            private global::System.Data.DataColumn columnID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnDataSrcName;

            private global::System.Data.DataColumn columnDescription;

            private global::System.Data.DataColumn columnObjectClass;

            private global::System.Data.DataColumn columnParentID;

            private global::System.Data.DataColumn columnParentDataSrcName;

            private global::System.Data.DataColumn columnIsConfigured;

            private global::System.Data.DataColumn columnIsParentConfig;

            private global::System.Data.DataColumn columnIsDefaultStationContainer;

            private global::System.Data.DataColumn columnApplicationServer;

            private global::System.Data.DataColumn columnClientVersion;

            private global::System.Data.DataColumn columnClientVersionLastConfirmedTime;

            private global::System.Data.DataColumn columnLoggedOnUser;

            public event StationListRowChangeEventHandler StationListRowChanging;

            public event StationListRowChangeEventHandler StationListRowChanged;

            public event StationListRowChangeEventHandler StationListRowDeleting;

            public event StationListRowChangeEventHandler StationListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListDataTable() {
                this.TableName = "StationList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StationListDataTable(global::System.Data.DataTable table) {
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
            protected StationListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataSrcNameColumn {
                get {
                    return this.columnDataSrcName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectClassColumn {
                get {
                    return this.columnObjectClass;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ParentIDColumn {
                get {
                    return this.columnParentID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ParentDataSrcNameColumn {
                get {
                    return this.columnParentDataSrcName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsConfiguredColumn {
                get {
                    return this.columnIsConfigured;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsParentConfigColumn {
                get {
                    return this.columnIsParentConfig;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsDefaultStationContainerColumn {
                get {
                    return this.columnIsDefaultStationContainer;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ApplicationServerColumn {
                get {
                    return this.columnApplicationServer;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClientVersionColumn {
                get {
                    return this.columnClientVersion;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClientVersionLastConfirmedTimeColumn {
                get {
                    return this.columnClientVersionLastConfirmedTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LoggedOnUserColumn {
                get {
                    return this.columnLoggedOnUser;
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
            public StationListRow this[int index] {
                get {
                    return ((StationListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddStationListRow(StationListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListRow AddStationListRow(string Name, string DataSrcName, string Description, string ObjectClass, int ParentID, string ParentDataSrcName, bool IsConfigured, bool IsParentConfig, bool IsDefaultStationContainer, string ApplicationServer, string ClientVersion, string ClientVersionLastConfirmedTime, string LoggedOnUser) {
                StationListRow rowStationListRow = ((StationListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Name,
                DataSrcName,
                Description,
                ObjectClass,
                ParentID,
                ParentDataSrcName,
                IsConfigured,
                IsParentConfig,
                IsDefaultStationContainer,
                ApplicationServer,
                ClientVersion,
                ClientVersionLastConfirmedTime,
                LoggedOnUser};
                rowStationListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowStationListRow);
                return rowStationListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListRow FindByID(int ID) {
                return ((StationListRow)(this.Rows.Find(new object[] {
                            ID})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                StationListDataTable cln = ((StationListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new StationListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnID = base.Columns["ID"];
                this.columnName = base.Columns["Name"];
                this.columnDataSrcName = base.Columns["DataSrcName"];
                this.columnDescription = base.Columns["Description"];
                this.columnObjectClass = base.Columns["ObjectClass"];
                this.columnParentID = base.Columns["ParentID"];
                this.columnParentDataSrcName = base.Columns["ParentDataSrcName"];
                this.columnIsConfigured = base.Columns["IsConfigured"];
                this.columnIsParentConfig = base.Columns["IsParentConfig"];
                this.columnIsDefaultStationContainer = base.Columns["IsDefaultStationContainer"];
                this.columnApplicationServer = base.Columns["ApplicationServer"];
                this.columnClientVersion = base.Columns["ClientVersion"];
                this.columnClientVersionLastConfirmedTime = base.Columns["ClientVersionLastConfirmedTime"];
                this.columnLoggedOnUser = base.Columns["LoggedOnUser"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnID = new global::System.Data.DataColumn("ID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnDataSrcName = new global::System.Data.DataColumn("DataSrcName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSrcName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnObjectClass = new global::System.Data.DataColumn("ObjectClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectClass);
                this.columnParentID = new global::System.Data.DataColumn("ParentID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentID);
                this.columnParentDataSrcName = new global::System.Data.DataColumn("ParentDataSrcName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentDataSrcName);
                this.columnIsConfigured = new global::System.Data.DataColumn("IsConfigured", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsConfigured);
                this.columnIsParentConfig = new global::System.Data.DataColumn("IsParentConfig", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsParentConfig);
                this.columnIsDefaultStationContainer = new global::System.Data.DataColumn("IsDefaultStationContainer", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDefaultStationContainer);
                this.columnApplicationServer = new global::System.Data.DataColumn("ApplicationServer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplicationServer);
                this.columnClientVersion = new global::System.Data.DataColumn("ClientVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientVersion);
                this.columnClientVersionLastConfirmedTime = new global::System.Data.DataColumn("ClientVersionLastConfirmedTime", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClientVersionLastConfirmedTime);
                this.columnLoggedOnUser = new global::System.Data.DataColumn("LoggedOnUser", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLoggedOnUser);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("StationListDataStationListKey", new global::System.Data.DataColumn[] {
                            this.columnID}, true));
                this.columnID.AutoIncrement = true;
                this.columnID.AutoIncrementSeed = -1;
                this.columnID.AutoIncrementStep = -1;
                this.columnID.AllowDBNull = false;
                this.columnID.Unique = true;
                this.columnIsConfigured.DefaultValue = ((bool)(false));
                this.columnIsParentConfig.DefaultValue = ((bool)(false));
                this.columnIsDefaultStationContainer.DefaultValue = ((bool)(false));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListRow NewStationListRow() {
                return ((StationListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StationListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(StationListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.StationListRowChanged != null)) {
                    this.StationListRowChanged(this, new StationListRowChangeEvent(((StationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.StationListRowChanging != null)) {
                    this.StationListRowChanging(this, new StationListRowChangeEvent(((StationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.StationListRowDeleted != null)) {
                    this.StationListRowDeleted(this, new StationListRowChangeEvent(((StationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.StationListRowDeleting != null)) {
                    this.StationListRowDeleting(this, new StationListRowChangeEvent(((StationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveStationListRow(StationListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class StationListRow : global::System.Data.DataRow {

            private StationListDataTable tableStationList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StationListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableStationList = ((StationListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ID {
                get {
                    return ((int)(this[this.tableStationList.IDColumn]));
                }
                set {
                    this[this.tableStationList.IDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableStationList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataSrcName {
                get {
                    try {
                        return ((string)(this[this.tableStationList.DataSrcNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSrcName\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.DataSrcNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableStationList.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ObjectClass {
                get {
                    try {
                        return ((string)(this[this.tableStationList.ObjectClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ObjectClass\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ObjectClassColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ParentID {
                get {
                    try {
                        return ((int)(this[this.tableStationList.ParentIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentID\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ParentIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ParentDataSrcName {
                get {
                    try {
                        return ((string)(this[this.tableStationList.ParentDataSrcNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentDataSrcName\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ParentDataSrcNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigured {
                get {
                    try {
                        return ((bool)(this[this.tableStationList.IsConfiguredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsConfigured\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.IsConfiguredColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentConfig {
                get {
                    try {
                        return ((bool)(this[this.tableStationList.IsParentConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsParentConfig\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.IsParentConfigColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultStationContainer {
                get {
                    try {
                        return ((bool)(this[this.tableStationList.IsDefaultStationContainerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsDefaultStationContainer\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.IsDefaultStationContainerColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ApplicationServer {
                get {
                    try {
                        return ((string)(this[this.tableStationList.ApplicationServerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ApplicationServer\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ApplicationServerColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClientVersion {
                get {
                    try {
                        return ((string)(this[this.tableStationList.ClientVersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ClientVersion\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ClientVersionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClientVersionLastConfirmedTime {
                get {
                    try {
                        return ((string)(this[this.tableStationList.ClientVersionLastConfirmedTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ClientVersionLastConfirmedTime\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.ClientVersionLastConfirmedTimeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LoggedOnUser {
                get {
                    try {
                        return ((string)(this[this.tableStationList.LoggedOnUserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LoggedOnUser\' in table \'StationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationList.LoggedOnUserColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableStationList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableStationList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSrcNameNull() {
                return this.IsNull(this.tableStationList.DataSrcNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSrcNameNull() {
                this[this.tableStationList.DataSrcNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableStationList.DescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableStationList.DescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsObjectClassNull() {
                return this.IsNull(this.tableStationList.ObjectClassColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetObjectClassNull() {
                this[this.tableStationList.ObjectClassColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentIDNull() {
                return this.IsNull(this.tableStationList.ParentIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentIDNull() {
                this[this.tableStationList.ParentIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentDataSrcNameNull() {
                return this.IsNull(this.tableStationList.ParentDataSrcNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentDataSrcNameNull() {
                this[this.tableStationList.ParentDataSrcNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsConfiguredNull() {
                return this.IsNull(this.tableStationList.IsConfiguredColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsConfiguredNull() {
                this[this.tableStationList.IsConfiguredColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsParentConfigNull() {
                return this.IsNull(this.tableStationList.IsParentConfigColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsParentConfigNull() {
                this[this.tableStationList.IsParentConfigColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsDefaultStationContainerNull() {
                return this.IsNull(this.tableStationList.IsDefaultStationContainerColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsDefaultStationContainerNull() {
                this[this.tableStationList.IsDefaultStationContainerColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsApplicationServerNull() {
                return this.IsNull(this.tableStationList.ApplicationServerColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetApplicationServerNull() {
                this[this.tableStationList.ApplicationServerColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClientVersionNull() {
                return this.IsNull(this.tableStationList.ClientVersionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClientVersionNull() {
                this[this.tableStationList.ClientVersionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClientVersionLastConfirmedTimeNull() {
                return this.IsNull(this.tableStationList.ClientVersionLastConfirmedTimeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClientVersionLastConfirmedTimeNull() {
                this[this.tableStationList.ClientVersionLastConfirmedTimeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLoggedOnUserNull() {
                return this.IsNull(this.tableStationList.LoggedOnUserColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLoggedOnUserNull() {
                this[this.tableStationList.LoggedOnUserColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class StationListRowChangeEvent : global::System.EventArgs {

            private StationListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListRowChangeEvent(StationListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationListRow Row {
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
