/*
 * Holds a station container's custom configuration as an in-memory DataSet of five typed tables:
 * one settings table, ServicesAccess with its child Service rows, the IP ranges, and the storage
 * groups. The constructor creates every table and the one relation between ServicesAccess and
 * Service, so a new instance can be filled or loaded from XML at once and its tables are never
 * replaced. Each table class defines its columns in its constructor and builds its own typed rows.
 * Each row class reads and writes those columns through the table it caches when it is built. A
 * Service row reaches its ServicesAccess row, and the reverse, only through the relation, which
 * both row classes look up by its name string.
 */
namespace ZenlaDex.Client.Core.Data {
    
    /// <summary>
    /// The custom configuration of a station container (a group of stations), kept as XML in the
    /// station entity: whether stations may be configured locally, the storage commitment and WADO
    /// settings, the web services of each cluster (ServicesAccess with its Service rows), the IP
    /// ranges of the container's stations and the storage groups the stations use.
    /// </summary>
    [global::System.Serializable()]
    [global::System.Xml.Serialization.XmlRootAttribute("StationContainerCustomData")]
    public partial class StationContainerCustomData : global::System.Data.DataSet {
        
        /// <summary>
        /// The table fields are assigned once in the constructor and exposed only through read-only
        /// properties, so callers always get the same table objects that are registered in Tables.
        /// </summary>
        private StationContainerCustomDataTable tableStationContainerCustom;
        private ServicesAccessDataTable tableServicesAccess;
        private ServiceDataTable tableService;
        private IPScopeDataTable tableIPScope;
        private StorageGroupDataTable tableStorageGroup;
        /// <summary>
        /// Joins ServicesAccess to Service on ServicesAccessId. GetServiceRows and
        /// ServiceRow.ServicesAccessRow find it by the name "ServicesAccess_Service", so renaming
        /// the relation breaks both lookups.
        /// </summary>
        private global::System.Data.DataRelation relationServicesAccess_Service;
        
        public StationContainerCustomData() {
            // DataSetName names the root element when the set is written as XML, and it matches
            // the root name in XmlRootAttribute. Namespace is the XML namespace of the written
            // elements.
            this.DataSetName = "StationContainerCustomData";
            this.Namespace = "http://www.tempuri.org/StationContainerCustomData.xsd";
            this.tableStationContainerCustom = new StationContainerCustomDataTable();
            // Tables are added in this order, so Tables[0] is the settings table and Tables[4]
            // holds the storage groups.
            base.Tables.Add(this.tableStationContainerCustom);
            this.tableServicesAccess = new ServicesAccessDataTable();
            base.Tables.Add(this.tableServicesAccess);
            this.tableService = new ServiceDataTable();
            base.Tables.Add(this.tableService);
            this.tableIPScope = new IPScopeDataTable();
            base.Tables.Add(this.tableIPScope);
            this.tableStorageGroup = new StorageGroupDataTable();
            base.Tables.Add(this.tableStorageGroup);
            // The final false builds the relation without a unique or foreign key constraint.
            // Service rows may therefore hold a ServicesAccessId that matches no parent row, and
            // deleting a parent leaves its children in place.
            this.relationServicesAccess_Service = new global::System.Data.DataRelation("ServicesAccess_Service", new global::System.Data.DataColumn[] {
                        this.tableServicesAccess.ServicesAccessIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableService.ServicesAccessIdColumn}, false);
            // Both tables must already be in Tables before this step, because a relation whose
            // tables belong to no data set is rejected when it is added.
            this.Relations.Add(this.relationServicesAccess_Service);
        }
        
        /// <summary>
        /// Returns the instance the constructor added, so rows added through this property belong
        /// to this data set and take part in its XML.
        /// </summary>
        public StationContainerCustomDataTable StationContainerCustom {
            get { return this.tableStationContainerCustom; }
        }
        
        public ServicesAccessDataTable ServicesAccess {
            get { return this.tableServicesAccess; }
        }
        
        public ServiceDataTable Service {
            get { return this.tableService; }
        }
        
        public IPScopeDataTable IPScope {
            get { return this.tableIPScope; }
        }
        
        public StorageGroupDataTable StorageGroup {
            get { return this.tableStorageGroup; }
        }
        
        [global::System.Serializable()]
        public partial class StationContainerCustomDataTable : global::System.Data.TypedTableBase<StationContainerCustomRow> {
            
            private global::System.Data.DataColumn columnEnableStationConfiguration;
            private global::System.Data.DataColumn columnUseGlobalAeId;
            private global::System.Data.DataColumn columnSCAeTitle;
            private global::System.Data.DataColumn columnWadoUrl;
            private global::System.Data.DataColumn columnPrefetchDisposition;
            private global::System.Data.DataColumn columnTheme;
            
            public StationContainerCustomDataTable() {
                // The table name becomes the element name of each row in the XML, and every column
                // is mapped as a child element.
                this.TableName = "StationContainerCustom";
                this.columnEnableStationConfiguration = new global::System.Data.DataColumn("EnableStationConfiguration", typeof(bool), null, global::System.Data.MappingType.Element);
                // The two flag columns default to false, so a new row reads false until it is set,
                // not DBNull.
                this.columnEnableStationConfiguration.DefaultValue = false;
                base.Columns.Add(this.columnEnableStationConfiguration);
                this.columnUseGlobalAeId = new global::System.Data.DataColumn("UseGlobalAeId", typeof(bool), null, global::System.Data.MappingType.Element);
                this.columnUseGlobalAeId.DefaultValue = false;
                base.Columns.Add(this.columnUseGlobalAeId);
                // The string columns have no default. They start as DBNull, and their row
                // properties then return null, except Theme.
                this.columnSCAeTitle = new global::System.Data.DataColumn("SCAeTitle", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSCAeTitle);
                this.columnWadoUrl = new global::System.Data.DataColumn("WadoUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWadoUrl);
                this.columnPrefetchDisposition = new global::System.Data.DataColumn("PrefetchDisposition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrefetchDisposition);
                this.columnTheme = new global::System.Data.DataColumn("Theme", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTheme);
            }
            
            public global::System.Data.DataColumn EnableStationConfigurationColumn {
                get { return this.columnEnableStationConfiguration; }
            }
            
            public global::System.Data.DataColumn UseGlobalAeIdColumn {
                get { return this.columnUseGlobalAeId; }
            }
            
            public global::System.Data.DataColumn SCAeTitleColumn {
                get { return this.columnSCAeTitle; }
            }
            
            public global::System.Data.DataColumn WadoUrlColumn {
                get { return this.columnWadoUrl; }
            }
            
            public global::System.Data.DataColumn PrefetchDispositionColumn {
                get { return this.columnPrefetchDisposition; }
            }
            
            public global::System.Data.DataColumn ThemeColumn {
                get { return this.columnTheme; }
            }
            
            /// <summary>
            /// Count and the indexer read Rows. An index outside 0 to Count minus 1 throws from the
            /// row collection.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public StationContainerCustomRow this[int index] {
                get { return ((StationContainerCustomRow)(this.Rows[index])); }
            }
            
            /// <summary>
            /// Rows.Add rejects a row that already belongs to a table, so pass a row made by
            /// NewStationContainerCustomRow that has not been added yet.
            /// </summary>
            public void AddStationContainerCustomRow(StationContainerCustomRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// NewRow calls NewRowFromBuilder below, which is why this cast to the typed row holds.
            /// The returned row stays detached until it is added.
            /// </summary>
            public StationContainerCustomRow NewStationContainerCustomRow() {
                return ((StationContainerCustomRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Lets DataTable.Clone and Copy build this typed table rather than a plain DataTable.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new StationContainerCustomDataTable();
            }
            
            /// <summary>
            /// Every row this table creates, including rows read from XML, is a
            /// StationContainerCustomRow.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StationContainerCustomRow(builder);
            }
            
            /// <summary>
            /// Tells the base which type to use for row arrays, such as the result of Select.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(StationContainerCustomRow);
            }
        }
        
        [global::System.Serializable()]
        public partial class ServicesAccessDataTable : global::System.Data.TypedTableBase<ServicesAccessRow> {
            
            private global::System.Data.DataColumn columnServicesAccessId;
            private global::System.Data.DataColumn columnClusterId;
            
            public ServicesAccessDataTable() {
                this.TableName = "ServicesAccess";
                this.columnServicesAccessId = new global::System.Data.DataColumn("ServicesAccessId", typeof(int), null, global::System.Data.MappingType.Element);
                // The id is generated. With the default seed of 0 and step of 1, three rows added
                // without an explicit id get 0, 1 and 2.
                this.columnServicesAccessId.AutoIncrement = true;
                // The id may not be DBNull, so a row can't be stored without one.
                this.columnServicesAccessId.AllowDBNull = false;
                base.Columns.Add(this.columnServicesAccessId);
                this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClusterId);
                // Marks ServicesAccessId as the primary key. A row whose id is already present
                // throws when it is added or changed to that id.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ServicesAccessKey1", new global::System.Data.DataColumn[] {
                                this.columnServicesAccessId}, true));
            }
            
            public global::System.Data.DataColumn ServicesAccessIdColumn {
                get { return this.columnServicesAccessId; }
            }
            
            public global::System.Data.DataColumn ClusterIdColumn {
                get { return this.columnClusterId; }
            }
            
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public ServicesAccessRow this[int index] {
                get { return ((ServicesAccessRow)(this.Rows[index])); }
            }
            
            /// <summary>
            /// The added row gets its generated id unless one was set, and Service rows then point
            /// at it through that id.
            /// </summary>
            public void AddServicesAccessRow(ServicesAccessRow row) {
                this.Rows.Add(row);
            }
            
            public ServicesAccessRow NewServicesAccessRow() {
                return ((ServicesAccessRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ServicesAccessDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ServicesAccessRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ServicesAccessRow);
            }
        }
        
        [global::System.Serializable()]
        public partial class ServiceDataTable : global::System.Data.TypedTableBase<ServiceRow> {
            
            private global::System.Data.DataColumn columnServicesAccessId;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnUrl;
            private global::System.Data.DataColumn columnDN;
            
            public ServiceDataTable() {
                this.TableName = "Service";
                // This is the child side of the relation. It has no auto increment and may be
                // DBNull, and it is filled by assigning the ServicesAccessRow property or by
                // setting the id directly.
                this.columnServicesAccessId = new global::System.Data.DataColumn("ServicesAccessId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServicesAccessId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnUrl = new global::System.Data.DataColumn("Url", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUrl);
                // Every Service column is a nullable string apart from the id. Name, Url and DN
                // have no key or unique constraint, so duplicate names within one ServicesAccess
                // are accepted.
                this.columnDN = new global::System.Data.DataColumn("DN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDN);
            }
            
            public global::System.Data.DataColumn ServicesAccessIdColumn {
                get { return this.columnServicesAccessId; }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get { return this.columnName; }
            }
            
            public global::System.Data.DataColumn UrlColumn {
                get { return this.columnUrl; }
            }
            
            public global::System.Data.DataColumn DNColumn {
                get { return this.columnDN; }
            }
            
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public ServiceRow this[int index] {
                get { return ((ServiceRow)(this.Rows[index])); }
            }
            
            /// <summary>
            /// The table has no constraint, so a row is accepted even when its ServicesAccessId
            /// matches no ServicesAccess row.
            /// </summary>
            public void AddServiceRow(ServiceRow row) {
                this.Rows.Add(row);
            }
            
            public ServiceRow NewServiceRow() {
                return ((ServiceRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ServiceDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ServiceRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ServiceRow);
            }
        }
        
        /// <summary>
        /// An IP range of the container's stations. Its key column comes first: the station
        /// allocator reads a range's start and end addresses as the row's items 1 and 2.
        /// </summary>
        [global::System.Serializable()]
        public partial class IPScopeDataTable : global::System.Data.TypedTableBase<IPScopeRow> {
            
            private global::System.Data.DataColumn columnIPScopeId;
            private global::System.Data.DataColumn columnStartIPAddress;
            private global::System.Data.DataColumn columnEndIPAddress;
            
            public IPScopeDataTable() {
                this.TableName = "IPScope";
                // IPScopeId has no column property. Inserting another column before the address
                // columns would move them away from item positions 1 and 2.
                this.columnIPScopeId = new global::System.Data.DataColumn("IPScopeId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPScopeId);
                // Addresses are stored as plain strings. Nothing in this class checks their format
                // or that the start comes before the end.
                this.columnStartIPAddress = new global::System.Data.DataColumn("StartIPAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartIPAddress);
                this.columnEndIPAddress = new global::System.Data.DataColumn("EndIPAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndIPAddress);
            }
            
            public global::System.Data.DataColumn StartIPAddressColumn {
                get { return this.columnStartIPAddress; }
            }
            
            public global::System.Data.DataColumn EndIPAddressColumn {
                get { return this.columnEndIPAddress; }
            }
            
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public IPScopeRow this[int index] {
                get { return ((IPScopeRow)(this.Rows[index])); }
            }
            
            public void AddIPScopeRow(IPScopeRow row) {
                this.Rows.Add(row);
            }
            
            public IPScopeRow NewIPScopeRow() {
                return ((IPScopeRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new IPScopeDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IPScopeRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(IPScopeRow);
            }
        }
        
        [global::System.Serializable()]
        public partial class StorageGroupDataTable : global::System.Data.TypedTableBase<StorageGroupRow> {
            
            private global::System.Data.DataColumn columnStorageGroupsId;
            private global::System.Data.DataColumn columnClusterId;
            private global::System.Data.DataColumn columnName;
            
            public StorageGroupDataTable() {
                this.TableName = "StorageGroup";
                // StorageGroupsId, ClusterId and Name are plain nullable strings without a key or
                // constraint, so duplicate ids are accepted.
                this.columnStorageGroupsId = new global::System.Data.DataColumn("StorageGroupsId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStorageGroupsId);
                this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClusterId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }
            
            public global::System.Data.DataColumn StorageGroupsIdColumn {
                get { return this.columnStorageGroupsId; }
            }
            
            public global::System.Data.DataColumn ClusterIdColumn {
                get { return this.columnClusterId; }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get { return this.columnName; }
            }
            
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public StorageGroupRow this[int index] {
                get { return ((StorageGroupRow)(this.Rows[index])); }
            }
            
            public void AddStorageGroupRow(StorageGroupRow row) {
                this.Rows.Add(row);
            }
            
            public StorageGroupRow NewStorageGroupRow() {
                return ((StorageGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new StorageGroupDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StorageGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(StorageGroupRow);
            }
        }
        
        public partial class StationContainerCustomRow : global::System.Data.DataRow {
            
            private StationContainerCustomDataTable tableStationContainerCustom;
            
            internal StationContainerCustomRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the typed table, so each property reaches its column object directly
                // instead of looking it up by name. The cast holds because only
                // StationContainerCustomDataTable builds this row type.
                this.tableStationContainerCustom = ((StationContainerCustomDataTable)(this.Table));
            }
            
            public bool EnableStationConfiguration {
                get {
                    try {
                        // A DBNull value fails the cast to bool. Because of the default of false,
                        // this happens only after the column has been set to DBNull or a loaded
                        // value is missing.
                        return ((bool)(this[this.tableStationContainerCustom.EnableStationConfigurationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // The InvalidCastException is rethrown as StrongTypingException, and the
                        // message names the column and table.
                        throw new global::System.Data.StrongTypingException("The value for column \'EnableStationConfiguration\' in table \'StationContainerCustom\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationContainerCustom.EnableStationConfigurationColumn] = value;
                }
            }
            
            public bool UseGlobalAeId {
                get {
                    try {
                        return ((bool)(this[this.tableStationContainerCustom.UseGlobalAeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UseGlobalAeId\' in table \'StationContainerCustom\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationContainerCustom.UseGlobalAeIdColumn] = value;
                }
            }
            
            public string SCAeTitle {
                get {
                    // DBNull is reported as null, so callers test for null rather than calling
                    // IsNull. The same pattern is used by every other string property here except
                    // Theme.
                    if (this.IsNull(this.tableStationContainerCustom.SCAeTitleColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStationContainerCustom.SCAeTitleColumn]));
                }
                set {
                    this[this.tableStationContainerCustom.SCAeTitleColumn] = value;
                }
            }
            
            public string WadoUrl {
                get {
                    if (this.IsNull(this.tableStationContainerCustom.WadoUrlColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStationContainerCustom.WadoUrlColumn]));
                }
                set {
                    this[this.tableStationContainerCustom.WadoUrlColumn] = value;
                }
            }
            
            public string PrefetchDisposition {
                get {
                    if (this.IsNull(this.tableStationContainerCustom.PrefetchDispositionColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStationContainerCustom.PrefetchDispositionColumn]));
                }
                set {
                    this[this.tableStationContainerCustom.PrefetchDispositionColumn] = value;
                }
            }
            
            public string Theme {
                // Theme has no null check. Reading it while it holds DBNull throws
                // InvalidCastException, so check IsThemeNull first.
                get { return ((string)(this[this.tableStationContainerCustom.ThemeColumn])); }
                set { this[this.tableStationContainerCustom.ThemeColumn] = value; }
            }
            
            /// <summary>
            /// The only null test on this row. It is needed before reading Theme, since that getter
            /// does not map DBNull to null.
            /// </summary>
            public bool IsThemeNull() {
                return this.IsNull(this.tableStationContainerCustom.ThemeColumn);
            }
            
        }
        
        public partial class ServicesAccessRow : global::System.Data.DataRow {
            
            private ServicesAccessDataTable tableServicesAccess;
            
            internal ServicesAccessRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the typed table for the column lookups. Rows are built only by
                // ServicesAccessDataTable, so the cast holds.
                this.tableServicesAccess = ((ServicesAccessDataTable)(this.Table));
            }
            
            public int ServicesAccessId {
                get {
                    try {
                        // The column is auto-incremented and not nullable. The cast fails only if
                        // the value is missing, and the failure is rethrown as
                        // StrongTypingException.
                        return ((int)(this[this.tableServicesAccess.ServicesAccessIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ServicesAccessId\' in table \'ServicesAccess\' is DBNull.", e);
                    }
                }
                set {
                    // Changing the id does not update the Service rows that carry the old value.
                    // Because the relation has no constraint, those rows then have no parent.
                    this[this.tableServicesAccess.ServicesAccessIdColumn] = value;
                }
            }
            
            public string ClusterId {
                get {
                    if (this.IsNull(this.tableServicesAccess.ClusterIdColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableServicesAccess.ClusterIdColumn]));
                }
                set {
                    this[this.tableServicesAccess.ClusterIdColumn] = value;
                }
            }
            
            public ServiceRow[] GetServiceRows() {
                // Looks up the relation by name in this table's ChildRelations. It returns the
                // Service rows whose ServicesAccessId equals this row's, or an empty array when
                // none match. The cast holds because the child table creates ServiceRow objects.
                return ((ServiceRow[])(base.GetChildRows(this.Table.ChildRelations["ServicesAccess_Service"])));
            }
            
        }
        
        public partial class ServiceRow : global::System.Data.DataRow {
            
            private ServiceDataTable tableService;
            
            internal ServiceRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the Service table so the properties below can reach its columns directly.
                this.tableService = ((ServiceDataTable)(this.Table));
            }
            
            public int ServicesAccessId {
                get {
                    try {
                        // A Service row added without a parent or an id holds DBNull here, and
                        // reading it throws StrongTypingException.
                        return ((int)(this[this.tableService.ServicesAccessIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ServicesAccessId\' in table \'Service\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableService.ServicesAccessIdColumn] = value;
                }
            }
            
            public string Name {
                get {
                    if (this.IsNull(this.tableService.NameColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableService.NameColumn]));
                }
                set {
                    this[this.tableService.NameColumn] = value;
                }
            }
            
            public string Url {
                get {
                    if (this.IsNull(this.tableService.UrlColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableService.UrlColumn]));
                }
                set {
                    this[this.tableService.UrlColumn] = value;
                }
            }
            
            public string DN {
                get {
                    if (this.IsNull(this.tableService.DNColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableService.DNColumn]));
                }
                set {
                    this[this.tableService.DNColumn] = value;
                }
            }
            
            public ServicesAccessRow ServicesAccessRow {
                get {
                    // Returns the ServicesAccess row with the same ServicesAccessId, or null when
                    // none matches. A missing parent is possible because the relation has no
                    // constraint.
                    return ((ServicesAccessRow)(this.GetParentRow(this.Table.ParentRelations["ServicesAccess_Service"])));
                }
                set {
                    // Setting a parent copies its ServicesAccessId into this row's column, which
                    // links the row for GetServiceRows.
                    this.SetParentRow(value, this.Table.ParentRelations["ServicesAccess_Service"]);
                }
            }
            
        }
        
        public partial class IPScopeRow : global::System.Data.DataRow {
            
            private IPScopeDataTable tableIPScope;
            
            internal IPScopeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the IPScope table, so the address properties reach their columns
                // directly.
                this.tableIPScope = ((IPScopeDataTable)(this.Table));
            }
            
            /// <summary>
            /// Returns null for a DBNull start address. Callers that read the row by position get
            /// the raw DBNull instead.
            /// </summary>
            public string StartIPAddress {
                get {
                    if (this.IsNull(this.tableIPScope.StartIPAddressColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableIPScope.StartIPAddressColumn]));
                }
                set {
                    this[this.tableIPScope.StartIPAddressColumn] = value;
                }
            }
            
            /// <summary>
            /// Same null mapping as the start address. A range may have one end set and the other
            /// null, since neither column is required.
            /// </summary>
            public string EndIPAddress {
                get {
                    if (this.IsNull(this.tableIPScope.EndIPAddressColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableIPScope.EndIPAddressColumn]));
                }
                set {
                    this[this.tableIPScope.EndIPAddressColumn] = value;
                }
            }
            
        }
        
        public partial class StorageGroupRow : global::System.Data.DataRow {
            
            private StorageGroupDataTable tableStorageGroup;
            
            internal StorageGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Caches the StorageGroup table, so each property reaches its column without a
                // name lookup.
                this.tableStorageGroup = ((StorageGroupDataTable)(this.Table));
            }
            
            public string StorageGroupsId {
                get {
                    if (this.IsNull(this.tableStorageGroup.StorageGroupsIdColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStorageGroup.StorageGroupsIdColumn]));
                }
                set {
                    this[this.tableStorageGroup.StorageGroupsIdColumn] = value;
                }
            }
            
            /// <summary>
            /// DBNull reads as null, which is the same state IsClusterIdNull reports as true.
            /// </summary>
            public string ClusterId {
                get {
                    if (this.IsNull(this.tableStorageGroup.ClusterIdColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStorageGroup.ClusterIdColumn]));
                }
                set {
                    this[this.tableStorageGroup.ClusterIdColumn] = value;
                }
            }
            
            public string Name {
                get {
                    if (this.IsNull(this.tableStorageGroup.NameColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tableStorageGroup.NameColumn]));
                }
                set {
                    this[this.tableStorageGroup.NameColumn] = value;
                }
            }
            
            /// <summary>
            /// Tests for DBNull directly, and agrees with the ClusterId getter returning null.
            /// </summary>
            public bool IsClusterIdNull() {
                return this.IsNull(this.tableStorageGroup.ClusterIdColumn);
            }
            
            public void SetClusterIdNull() {
                // Stores DBNull rather than a null string, and the ClusterId getter then returns
                // null.
                this[this.tableStorageGroup.ClusterIdColumn] = global::System.Convert.DBNull;
            }
            
        }
        
    }
}
