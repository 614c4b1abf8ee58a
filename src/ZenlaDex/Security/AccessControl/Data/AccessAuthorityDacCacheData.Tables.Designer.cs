#pragma warning disable 1591

namespace ZenlaDex.Security.AccessControl.Data {
    
    
    public partial class AccessAuthorityDacCacheData : global::System.Data.DataSet {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        public delegate void RoleRowChangeEventHandler(object sender, RoleRowChangeEvent e);

        public delegate void PermissionRowChangeEventHandler(object sender, PermissionRowChangeEvent e);

        public delegate void FunctionRowChangeEventHandler(object sender, FunctionRowChangeEvent e);

        public delegate void RuleRowChangeEventHandler(object sender, RuleRowChangeEvent e);

        public delegate void FunctionListRowChangeEventHandler(object sender, FunctionListRowChangeEvent e);

        public delegate void PermissionTemplateListRowChangeEventHandler(object sender, PermissionTemplateListRowChangeEvent e);

        public delegate void PermissionListRowChangeEventHandler(object sender, PermissionListRowChangeEvent e);

        public delegate void AccessControlListRowChangeEventHandler(object sender, AccessControlListRowChangeEvent e);

        public delegate void OperationForPermissionTemplateRowChangeEventHandler(object sender, OperationForPermissionTemplateRowChangeEvent e);

        public delegate void OperationListRowChangeEventHandler(object sender, OperationListRowChangeEvent e);

        public delegate void FunctionsForOperationRowChangeEventHandler(object sender, FunctionsForOperationRowChangeEvent e);

        public delegate void OperationsForOperationRowChangeEventHandler(object sender, OperationsForOperationRowChangeEvent e);

        public delegate void OperationsForPermissionListRowChangeEventHandler(object sender, OperationsForPermissionListRowChangeEvent e);

        public delegate void AccessForPermissionListRowChangeEventHandler(object sender, AccessForPermissionListRowChangeEvent e);

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class RoleDataTable : global::System.Data.TypedTableBase<RoleRow> {

            private global::System.Data.DataColumn columnRole_Id;

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event RoleRowChangeEventHandler RoleRowChanging;

            public event RoleRowChangeEventHandler RoleRowChanged;

            public event RoleRowChangeEventHandler RoleRowDeleting;

            public event RoleRowChangeEventHandler RoleRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleDataTable() {
                this.TableName = "Role";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RoleDataTable(global::System.Data.DataTable table) {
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
            protected RoleDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Role_IdColumn {
                get {
                    return this.columnRole_Id;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public RoleRow this[int index] {
                get {
                    return ((RoleRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddRoleRow(RoleRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRow AddRoleRow(string Key, string Name) {
                RoleRow rowRoleRow = ((RoleRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Key,
                Name};
                rowRoleRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRoleRow);
                return rowRoleRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRow FindByRole_Id(int Role_Id) {
                return ((RoleRow)(this.Rows.Find(new object[] {
                            Role_Id})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                RoleDataTable cln = ((RoleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new RoleDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRole_Id = base.Columns["Role_Id"];
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRole_Id = new global::System.Data.DataColumn("Role_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRole_Id);
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("AccessAuthorityDacCacheDataRoleKey", new global::System.Data.DataColumn[] {
                            this.columnRole_Id}, true));
                this.columnRole_Id.AutoIncrement = true;
                this.columnRole_Id.AutoIncrementSeed = -1;
                this.columnRole_Id.AutoIncrementStep = -1;
                this.columnRole_Id.AllowDBNull = false;
                this.columnRole_Id.Unique = true;
                this.columnRole_Id.ColumnMapping = global::System.Data.MappingType.Hidden;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRow NewRoleRow() {
                return ((RoleRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RoleRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(RoleRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RoleRowChanged != null)) {
                    this.RoleRowChanged(this, new RoleRowChangeEvent(((RoleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RoleRowChanging != null)) {
                    this.RoleRowChanging(this, new RoleRowChangeEvent(((RoleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RoleRowDeleted != null)) {
                    this.RoleRowDeleted(this, new RoleRowChangeEvent(((RoleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RoleRowDeleting != null)) {
                    this.RoleRowDeleting(this, new RoleRowChangeEvent(((RoleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveRoleRow(RoleRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class PermissionDataTable : global::System.Data.TypedTableBase<PermissionRow> {

            private global::System.Data.DataColumn columnPermission_Id;

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnFunctionType;

            private global::System.Data.DataColumn columnRole_Id;

            public event PermissionRowChangeEventHandler PermissionRowChanging;

            public event PermissionRowChangeEventHandler PermissionRowChanged;

            public event PermissionRowChangeEventHandler PermissionRowDeleting;

            public event PermissionRowChangeEventHandler PermissionRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionDataTable() {
                this.TableName = "Permission";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionDataTable(global::System.Data.DataTable table) {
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
            protected PermissionDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Permission_IdColumn {
                get {
                    return this.columnPermission_Id;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FunctionTypeColumn {
                get {
                    return this.columnFunctionType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Role_IdColumn {
                get {
                    return this.columnRole_Id;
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
            public PermissionRow this[int index] {
                get {
                    return ((PermissionRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPermissionRow(PermissionRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow AddPermissionRow(string Key, string Name, int Type, int FunctionType, RoleRow parentRoleRowByRole_Permission) {
                PermissionRow rowPermissionRow = ((PermissionRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Key,
                Name,
                Type,
                FunctionType,
                null};
                if ((parentRoleRowByRole_Permission != null)) {
                    columnValuesArray[5] = parentRoleRowByRole_Permission[0];
                }
                rowPermissionRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPermissionRow);
                return rowPermissionRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow FindByPermission_Id(int Permission_Id) {
                return ((PermissionRow)(this.Rows.Find(new object[] {
                            Permission_Id})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PermissionDataTable cln = ((PermissionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PermissionDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPermission_Id = base.Columns["Permission_Id"];
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnFunctionType = base.Columns["FunctionType"];
                this.columnRole_Id = base.Columns["Role_Id"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPermission_Id = new global::System.Data.DataColumn("Permission_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermission_Id);
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnFunctionType = new global::System.Data.DataColumn("FunctionType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFunctionType);
                this.columnRole_Id = new global::System.Data.DataColumn("Role_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRole_Id);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("AccessAuthorityDacCacheDataPermissionKey", new global::System.Data.DataColumn[] {
                            this.columnPermission_Id}, true));
                this.columnPermission_Id.AutoIncrement = true;
                this.columnPermission_Id.AutoIncrementSeed = -1;
                this.columnPermission_Id.AutoIncrementStep = -1;
                this.columnPermission_Id.AllowDBNull = false;
                this.columnPermission_Id.Unique = true;
                this.columnPermission_Id.ColumnMapping = global::System.Data.MappingType.Hidden;
                this.columnRole_Id.ColumnMapping = global::System.Data.MappingType.Hidden;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow NewPermissionRow() {
                return ((PermissionRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PermissionRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PermissionRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PermissionRowChanged != null)) {
                    this.PermissionRowChanged(this, new PermissionRowChangeEvent(((PermissionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PermissionRowChanging != null)) {
                    this.PermissionRowChanging(this, new PermissionRowChangeEvent(((PermissionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PermissionRowDeleted != null)) {
                    this.PermissionRowDeleted(this, new PermissionRowChangeEvent(((PermissionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PermissionRowDeleting != null)) {
                    this.PermissionRowDeleting(this, new PermissionRowChangeEvent(((PermissionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePermissionRow(PermissionRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class FunctionDataTable : global::System.Data.TypedTableBase<FunctionRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnPermission_Id;

            public event FunctionRowChangeEventHandler FunctionRowChanging;

            public event FunctionRowChangeEventHandler FunctionRowChanged;

            public event FunctionRowChangeEventHandler FunctionRowDeleting;

            public event FunctionRowChangeEventHandler FunctionRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionDataTable() {
                this.TableName = "Function";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionDataTable(global::System.Data.DataTable table) {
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
            protected FunctionDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Permission_IdColumn {
                get {
                    return this.columnPermission_Id;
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
            public FunctionRow this[int index] {
                get {
                    return ((FunctionRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFunctionRow(FunctionRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionRow AddFunctionRow(string Key, string Name, int Type, PermissionRow parentPermissionRowByPermission_Function) {
                FunctionRow rowFunctionRow = ((FunctionRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name,
                Type,
                null};
                if ((parentPermissionRowByPermission_Function != null)) {
                    columnValuesArray[3] = parentPermissionRowByPermission_Function[0];
                }
                rowFunctionRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFunctionRow);
                return rowFunctionRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FunctionDataTable cln = ((FunctionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FunctionDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnPermission_Id = base.Columns["Permission_Id"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnPermission_Id = new global::System.Data.DataColumn("Permission_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermission_Id);
                this.columnPermission_Id.ColumnMapping = global::System.Data.MappingType.Hidden;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionRow NewFunctionRow() {
                return ((FunctionRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FunctionRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FunctionRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FunctionRowChanged != null)) {
                    this.FunctionRowChanged(this, new FunctionRowChangeEvent(((FunctionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FunctionRowChanging != null)) {
                    this.FunctionRowChanging(this, new FunctionRowChangeEvent(((FunctionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FunctionRowDeleted != null)) {
                    this.FunctionRowDeleted(this, new FunctionRowChangeEvent(((FunctionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FunctionRowDeleting != null)) {
                    this.FunctionRowDeleting(this, new FunctionRowChangeEvent(((FunctionRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveFunctionRow(FunctionRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class RuleDataTable : global::System.Data.TypedTableBase<RuleRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnConfiguration;

            private global::System.Data.DataColumn columnPermission_Id;

            public event RuleRowChangeEventHandler RuleRowChanging;

            public event RuleRowChangeEventHandler RuleRowChanged;

            public event RuleRowChangeEventHandler RuleRowDeleting;

            public event RuleRowChangeEventHandler RuleRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleDataTable() {
                this.TableName = "Rule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RuleDataTable(global::System.Data.DataTable table) {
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
            protected RuleDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConfigurationColumn {
                get {
                    return this.columnConfiguration;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Permission_IdColumn {
                get {
                    return this.columnPermission_Id;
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
            public RuleRow this[int index] {
                get {
                    return ((RuleRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddRuleRow(RuleRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleRow AddRuleRow(string Key, string Name, string Configuration, PermissionRow parentPermissionRowByPermission_Rule) {
                RuleRow rowRuleRow = ((RuleRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name,
                Configuration,
                null};
                if ((parentPermissionRowByPermission_Rule != null)) {
                    columnValuesArray[3] = parentPermissionRowByPermission_Rule[0];
                }
                rowRuleRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowRuleRow);
                return rowRuleRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                RuleDataTable cln = ((RuleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new RuleDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnConfiguration = base.Columns["Configuration"];
                this.columnPermission_Id = base.Columns["Permission_Id"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
                this.columnPermission_Id = new global::System.Data.DataColumn("Permission_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermission_Id);
                this.columnPermission_Id.ColumnMapping = global::System.Data.MappingType.Hidden;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleRow NewRuleRow() {
                return ((RuleRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuleRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(RuleRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RuleRowChanged != null)) {
                    this.RuleRowChanged(this, new RuleRowChangeEvent(((RuleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RuleRowChanging != null)) {
                    this.RuleRowChanging(this, new RuleRowChangeEvent(((RuleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RuleRowDeleted != null)) {
                    this.RuleRowDeleted(this, new RuleRowChangeEvent(((RuleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RuleRowDeleting != null)) {
                    this.RuleRowDeleting(this, new RuleRowChangeEvent(((RuleRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveRuleRow(RuleRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class FunctionListDataTable : global::System.Data.TypedTableBase<FunctionListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnIndex;

            public event FunctionListRowChangeEventHandler FunctionListRowChanging;

            public event FunctionListRowChangeEventHandler FunctionListRowChanged;

            public event FunctionListRowChangeEventHandler FunctionListRowDeleting;

            public event FunctionListRowChangeEventHandler FunctionListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionListDataTable() {
                this.TableName = "FunctionList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionListDataTable(global::System.Data.DataTable table) {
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
            protected FunctionListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IndexColumn {
                get {
                    return this.columnIndex;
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
            public FunctionListRow this[int index] {
                get {
                    return ((FunctionListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFunctionListRow(FunctionListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionListRow AddFunctionListRow(string Key, string Name, int Type, int Index) {
                FunctionListRow rowFunctionListRow = ((FunctionListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name,
                Type,
                Index};
                rowFunctionListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFunctionListRow);
                return rowFunctionListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FunctionListDataTable cln = ((FunctionListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FunctionListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnIndex = base.Columns["Index"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnIndex = new global::System.Data.DataColumn("Index", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndex);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionListRow NewFunctionListRow() {
                return ((FunctionListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FunctionListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FunctionListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FunctionListRowChanged != null)) {
                    this.FunctionListRowChanged(this, new FunctionListRowChangeEvent(((FunctionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FunctionListRowChanging != null)) {
                    this.FunctionListRowChanging(this, new FunctionListRowChangeEvent(((FunctionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FunctionListRowDeleted != null)) {
                    this.FunctionListRowDeleted(this, new FunctionListRowChangeEvent(((FunctionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FunctionListRowDeleting != null)) {
                    this.FunctionListRowDeleting(this, new FunctionListRowChangeEvent(((FunctionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveFunctionListRow(FunctionListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class PermissionTemplateListDataTable : global::System.Data.TypedTableBase<PermissionTemplateListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnFunctionType;

            public event PermissionTemplateListRowChangeEventHandler PermissionTemplateListRowChanging;

            public event PermissionTemplateListRowChangeEventHandler PermissionTemplateListRowChanged;

            public event PermissionTemplateListRowChangeEventHandler PermissionTemplateListRowDeleting;

            public event PermissionTemplateListRowChangeEventHandler PermissionTemplateListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListDataTable() {
                this.TableName = "PermissionTemplateList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionTemplateListDataTable(global::System.Data.DataTable table) {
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
            protected PermissionTemplateListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FunctionTypeColumn {
                get {
                    return this.columnFunctionType;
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
            public PermissionTemplateListRow this[int index] {
                get {
                    return ((PermissionTemplateListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPermissionTemplateListRow(PermissionTemplateListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListRow AddPermissionTemplateListRow(string Key, string Name, int Type, int FunctionType) {
                PermissionTemplateListRow rowPermissionTemplateListRow = ((PermissionTemplateListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name,
                Type,
                FunctionType};
                rowPermissionTemplateListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPermissionTemplateListRow);
                return rowPermissionTemplateListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PermissionTemplateListDataTable cln = ((PermissionTemplateListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PermissionTemplateListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
                this.columnFunctionType = base.Columns["FunctionType"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnFunctionType = new global::System.Data.DataColumn("FunctionType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFunctionType);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListRow NewPermissionTemplateListRow() {
                return ((PermissionTemplateListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PermissionTemplateListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PermissionTemplateListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PermissionTemplateListRowChanged != null)) {
                    this.PermissionTemplateListRowChanged(this, new PermissionTemplateListRowChangeEvent(((PermissionTemplateListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PermissionTemplateListRowChanging != null)) {
                    this.PermissionTemplateListRowChanging(this, new PermissionTemplateListRowChangeEvent(((PermissionTemplateListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PermissionTemplateListRowDeleted != null)) {
                    this.PermissionTemplateListRowDeleted(this, new PermissionTemplateListRowChangeEvent(((PermissionTemplateListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PermissionTemplateListRowDeleting != null)) {
                    this.PermissionTemplateListRowDeleting(this, new PermissionTemplateListRowChangeEvent(((PermissionTemplateListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePermissionTemplateListRow(PermissionTemplateListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class PermissionListDataTable : global::System.Data.TypedTableBase<PermissionListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnType;

            public event PermissionListRowChangeEventHandler PermissionListRowChanging;

            public event PermissionListRowChangeEventHandler PermissionListRowChanged;

            public event PermissionListRowChangeEventHandler PermissionListRowDeleting;

            public event PermissionListRowChangeEventHandler PermissionListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListDataTable() {
                this.TableName = "PermissionList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionListDataTable(global::System.Data.DataTable table) {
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
            protected PermissionListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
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
            public PermissionListRow this[int index] {
                get {
                    return ((PermissionListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPermissionListRow(PermissionListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRow AddPermissionListRow(string Key, string Name, int Type) {
                PermissionListRow rowPermissionListRow = ((PermissionListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name,
                Type};
                rowPermissionListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPermissionListRow);
                return rowPermissionListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PermissionListDataTable cln = ((PermissionListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PermissionListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
                this.columnType = base.Columns["Type"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRow NewPermissionListRow() {
                return ((PermissionListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PermissionListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PermissionListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PermissionListRowChanged != null)) {
                    this.PermissionListRowChanged(this, new PermissionListRowChangeEvent(((PermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PermissionListRowChanging != null)) {
                    this.PermissionListRowChanging(this, new PermissionListRowChangeEvent(((PermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PermissionListRowDeleted != null)) {
                    this.PermissionListRowDeleted(this, new PermissionListRowChangeEvent(((PermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PermissionListRowDeleting != null)) {
                    this.PermissionListRowDeleting(this, new PermissionListRowChangeEvent(((PermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePermissionListRow(PermissionListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class AccessControlListDataTable : global::System.Data.TypedTableBase<AccessControlListRow> {

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnConfiguration;

            public event AccessControlListRowChangeEventHandler AccessControlListRowChanging;

            public event AccessControlListRowChangeEventHandler AccessControlListRowChanged;

            public event AccessControlListRowChangeEventHandler AccessControlListRowDeleting;

            public event AccessControlListRowChangeEventHandler AccessControlListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessControlListDataTable() {
                this.TableName = "AccessControlList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AccessControlListDataTable(global::System.Data.DataTable table) {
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
            protected AccessControlListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConfigurationColumn {
                get {
                    return this.columnConfiguration;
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
            public AccessControlListRow this[int index] {
                get {
                    return ((AccessControlListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAccessControlListRow(AccessControlListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessControlListRow AddAccessControlListRow(string Name, string Configuration) {
                AccessControlListRow rowAccessControlListRow = ((AccessControlListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Name,
                Configuration};
                rowAccessControlListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAccessControlListRow);
                return rowAccessControlListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AccessControlListDataTable cln = ((AccessControlListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AccessControlListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnConfiguration = base.Columns["Configuration"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessControlListRow NewAccessControlListRow() {
                return ((AccessControlListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AccessControlListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AccessControlListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AccessControlListRowChanged != null)) {
                    this.AccessControlListRowChanged(this, new AccessControlListRowChangeEvent(((AccessControlListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AccessControlListRowChanging != null)) {
                    this.AccessControlListRowChanging(this, new AccessControlListRowChangeEvent(((AccessControlListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AccessControlListRowDeleted != null)) {
                    this.AccessControlListRowDeleted(this, new AccessControlListRowChangeEvent(((AccessControlListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AccessControlListRowDeleting != null)) {
                    this.AccessControlListRowDeleting(this, new AccessControlListRowChangeEvent(((AccessControlListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAccessControlListRow(AccessControlListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class OperationForPermissionTemplateDataTable : global::System.Data.TypedTableBase<OperationForPermissionTemplateRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnOperation;

            public event OperationForPermissionTemplateRowChangeEventHandler OperationForPermissionTemplateRowChanging;

            public event OperationForPermissionTemplateRowChangeEventHandler OperationForPermissionTemplateRowChanged;

            public event OperationForPermissionTemplateRowChangeEventHandler OperationForPermissionTemplateRowDeleting;

            public event OperationForPermissionTemplateRowChangeEventHandler OperationForPermissionTemplateRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateDataTable() {
                this.TableName = "OperationForPermissionTemplate";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationForPermissionTemplateDataTable(global::System.Data.DataTable table) {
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
            protected OperationForPermissionTemplateDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OperationColumn {
                get {
                    return this.columnOperation;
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
            public OperationForPermissionTemplateRow this[int index] {
                get {
                    return ((OperationForPermissionTemplateRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOperationForPermissionTemplateRow(OperationForPermissionTemplateRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateRow AddOperationForPermissionTemplateRow(PermissionTemplateListRow parentPermissionTemplateListRowByPermissionTemplateListOperationList, string Operation) {
                OperationForPermissionTemplateRow rowOperationForPermissionTemplateRow = ((OperationForPermissionTemplateRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Operation};
                if ((parentPermissionTemplateListRowByPermissionTemplateListOperationList != null)) {
                    columnValuesArray[0] = parentPermissionTemplateListRowByPermissionTemplateListOperationList[0];
                }
                rowOperationForPermissionTemplateRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOperationForPermissionTemplateRow);
                return rowOperationForPermissionTemplateRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OperationForPermissionTemplateDataTable cln = ((OperationForPermissionTemplateDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OperationForPermissionTemplateDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnOperation = base.Columns["Operation"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnOperation = new global::System.Data.DataColumn("Operation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOperation);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateRow NewOperationForPermissionTemplateRow() {
                return ((OperationForPermissionTemplateRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationForPermissionTemplateRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OperationForPermissionTemplateRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OperationForPermissionTemplateRowChanged != null)) {
                    this.OperationForPermissionTemplateRowChanged(this, new OperationForPermissionTemplateRowChangeEvent(((OperationForPermissionTemplateRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OperationForPermissionTemplateRowChanging != null)) {
                    this.OperationForPermissionTemplateRowChanging(this, new OperationForPermissionTemplateRowChangeEvent(((OperationForPermissionTemplateRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OperationForPermissionTemplateRowDeleted != null)) {
                    this.OperationForPermissionTemplateRowDeleted(this, new OperationForPermissionTemplateRowChangeEvent(((OperationForPermissionTemplateRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OperationForPermissionTemplateRowDeleting != null)) {
                    this.OperationForPermissionTemplateRowDeleting(this, new OperationForPermissionTemplateRowChangeEvent(((OperationForPermissionTemplateRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveOperationForPermissionTemplateRow(OperationForPermissionTemplateRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class OperationListDataTable : global::System.Data.TypedTableBase<OperationListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event OperationListRowChangeEventHandler OperationListRowChanging;

            public event OperationListRowChangeEventHandler OperationListRowChanged;

            public event OperationListRowChangeEventHandler OperationListRowDeleting;

            public event OperationListRowChangeEventHandler OperationListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListDataTable() {
                this.TableName = "OperationList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationListDataTable(global::System.Data.DataTable table) {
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
            protected OperationListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public OperationListRow this[int index] {
                get {
                    return ((OperationListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOperationListRow(OperationListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRow AddOperationListRow(string Key, string Name) {
                OperationListRow rowOperationListRow = ((OperationListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Key,
                Name};
                rowOperationListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOperationListRow);
                return rowOperationListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OperationListDataTable cln = ((OperationListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OperationListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRow NewOperationListRow() {
                return ((OperationListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OperationListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OperationListRowChanged != null)) {
                    this.OperationListRowChanged(this, new OperationListRowChangeEvent(((OperationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OperationListRowChanging != null)) {
                    this.OperationListRowChanging(this, new OperationListRowChangeEvent(((OperationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OperationListRowDeleted != null)) {
                    this.OperationListRowDeleted(this, new OperationListRowChangeEvent(((OperationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OperationListRowDeleting != null)) {
                    this.OperationListRowDeleting(this, new OperationListRowChangeEvent(((OperationListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveOperationListRow(OperationListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class FunctionsForOperationDataTable : global::System.Data.TypedTableBase<FunctionsForOperationRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event FunctionsForOperationRowChangeEventHandler FunctionsForOperationRowChanging;

            public event FunctionsForOperationRowChangeEventHandler FunctionsForOperationRowChanged;

            public event FunctionsForOperationRowChangeEventHandler FunctionsForOperationRowDeleting;

            public event FunctionsForOperationRowChangeEventHandler FunctionsForOperationRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationDataTable() {
                this.TableName = "FunctionsForOperation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionsForOperationDataTable(global::System.Data.DataTable table) {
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
            protected FunctionsForOperationDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public FunctionsForOperationRow this[int index] {
                get {
                    return ((FunctionsForOperationRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFunctionsForOperationRow(FunctionsForOperationRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationRow AddFunctionsForOperationRow(OperationListRow parentOperationListRowByOperationListFunctionsForOperation, string Name) {
                FunctionsForOperationRow rowFunctionsForOperationRow = ((FunctionsForOperationRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Name};
                if ((parentOperationListRowByOperationListFunctionsForOperation != null)) {
                    columnValuesArray[0] = parentOperationListRowByOperationListFunctionsForOperation[0];
                }
                rowFunctionsForOperationRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFunctionsForOperationRow);
                return rowFunctionsForOperationRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FunctionsForOperationDataTable cln = ((FunctionsForOperationDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FunctionsForOperationDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationRow NewFunctionsForOperationRow() {
                return ((FunctionsForOperationRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FunctionsForOperationRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FunctionsForOperationRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.FunctionsForOperationRowChanged != null)) {
                    this.FunctionsForOperationRowChanged(this, new FunctionsForOperationRowChangeEvent(((FunctionsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.FunctionsForOperationRowChanging != null)) {
                    this.FunctionsForOperationRowChanging(this, new FunctionsForOperationRowChangeEvent(((FunctionsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.FunctionsForOperationRowDeleted != null)) {
                    this.FunctionsForOperationRowDeleted(this, new FunctionsForOperationRowChangeEvent(((FunctionsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.FunctionsForOperationRowDeleting != null)) {
                    this.FunctionsForOperationRowDeleting(this, new FunctionsForOperationRowChangeEvent(((FunctionsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveFunctionsForOperationRow(FunctionsForOperationRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class OperationsForOperationDataTable : global::System.Data.TypedTableBase<OperationsForOperationRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event OperationsForOperationRowChangeEventHandler OperationsForOperationRowChanging;

            public event OperationsForOperationRowChangeEventHandler OperationsForOperationRowChanged;

            public event OperationsForOperationRowChangeEventHandler OperationsForOperationRowDeleting;

            public event OperationsForOperationRowChangeEventHandler OperationsForOperationRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationDataTable() {
                this.TableName = "OperationsForOperation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationsForOperationDataTable(global::System.Data.DataTable table) {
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
            protected OperationsForOperationDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public OperationsForOperationRow this[int index] {
                get {
                    return ((OperationsForOperationRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOperationsForOperationRow(OperationsForOperationRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationRow AddOperationsForOperationRow(OperationListRow parentOperationListRowByOperationListOperationsForOperation, string Name) {
                OperationsForOperationRow rowOperationsForOperationRow = ((OperationsForOperationRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Name};
                if ((parentOperationListRowByOperationListOperationsForOperation != null)) {
                    columnValuesArray[0] = parentOperationListRowByOperationListOperationsForOperation[0];
                }
                rowOperationsForOperationRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOperationsForOperationRow);
                return rowOperationsForOperationRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OperationsForOperationDataTable cln = ((OperationsForOperationDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OperationsForOperationDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationRow NewOperationsForOperationRow() {
                return ((OperationsForOperationRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationsForOperationRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OperationsForOperationRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OperationsForOperationRowChanged != null)) {
                    this.OperationsForOperationRowChanged(this, new OperationsForOperationRowChangeEvent(((OperationsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OperationsForOperationRowChanging != null)) {
                    this.OperationsForOperationRowChanging(this, new OperationsForOperationRowChangeEvent(((OperationsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OperationsForOperationRowDeleted != null)) {
                    this.OperationsForOperationRowDeleted(this, new OperationsForOperationRowChangeEvent(((OperationsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OperationsForOperationRowDeleting != null)) {
                    this.OperationsForOperationRowDeleting(this, new OperationsForOperationRowChangeEvent(((OperationsForOperationRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveOperationsForOperationRow(OperationsForOperationRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class OperationsForPermissionListDataTable : global::System.Data.TypedTableBase<OperationsForPermissionListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event OperationsForPermissionListRowChangeEventHandler OperationsForPermissionListRowChanging;

            public event OperationsForPermissionListRowChangeEventHandler OperationsForPermissionListRowChanged;

            public event OperationsForPermissionListRowChangeEventHandler OperationsForPermissionListRowDeleting;

            public event OperationsForPermissionListRowChangeEventHandler OperationsForPermissionListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListDataTable() {
                this.TableName = "OperationsForPermissionList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationsForPermissionListDataTable(global::System.Data.DataTable table) {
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
            protected OperationsForPermissionListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public OperationsForPermissionListRow this[int index] {
                get {
                    return ((OperationsForPermissionListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOperationsForPermissionListRow(OperationsForPermissionListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListRow AddOperationsForPermissionListRow(PermissionListRow parentPermissionListRowByPermissionListOperationsForPermissionList, string Name) {
                OperationsForPermissionListRow rowOperationsForPermissionListRow = ((OperationsForPermissionListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Name};
                if ((parentPermissionListRowByPermissionListOperationsForPermissionList != null)) {
                    columnValuesArray[0] = parentPermissionListRowByPermissionListOperationsForPermissionList[0];
                }
                rowOperationsForPermissionListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowOperationsForPermissionListRow);
                return rowOperationsForPermissionListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OperationsForPermissionListDataTable cln = ((OperationsForPermissionListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OperationsForPermissionListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListRow NewOperationsForPermissionListRow() {
                return ((OperationsForPermissionListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationsForPermissionListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OperationsForPermissionListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.OperationsForPermissionListRowChanged != null)) {
                    this.OperationsForPermissionListRowChanged(this, new OperationsForPermissionListRowChangeEvent(((OperationsForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.OperationsForPermissionListRowChanging != null)) {
                    this.OperationsForPermissionListRowChanging(this, new OperationsForPermissionListRowChangeEvent(((OperationsForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.OperationsForPermissionListRowDeleted != null)) {
                    this.OperationsForPermissionListRowDeleted(this, new OperationsForPermissionListRowChangeEvent(((OperationsForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.OperationsForPermissionListRowDeleting != null)) {
                    this.OperationsForPermissionListRowDeleting(this, new OperationsForPermissionListRowChangeEvent(((OperationsForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveOperationsForPermissionListRow(OperationsForPermissionListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class AccessForPermissionListDataTable : global::System.Data.TypedTableBase<AccessForPermissionListRow> {

            private global::System.Data.DataColumn columnKey;

            private global::System.Data.DataColumn columnName;

            public event AccessForPermissionListRowChangeEventHandler AccessForPermissionListRowChanging;

            public event AccessForPermissionListRowChangeEventHandler AccessForPermissionListRowChanged;

            public event AccessForPermissionListRowChangeEventHandler AccessForPermissionListRowDeleting;

            public event AccessForPermissionListRowChangeEventHandler AccessForPermissionListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListDataTable() {
                this.TableName = "AccessForPermissionList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AccessForPermissionListDataTable(global::System.Data.DataTable table) {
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
            protected AccessForPermissionListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn KeyColumn {
                get {
                    return this.columnKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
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
            public AccessForPermissionListRow this[int index] {
                get {
                    return ((AccessForPermissionListRow)(this.Rows[index]));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAccessForPermissionListRow(AccessForPermissionListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListRow AddAccessForPermissionListRow(PermissionListRow parentPermissionListRowByPermissionListAccessForPermissionList, string Name) {
                AccessForPermissionListRow rowAccessForPermissionListRow = ((AccessForPermissionListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                Name};
                if ((parentPermissionListRowByPermissionListAccessForPermissionList != null)) {
                    columnValuesArray[0] = parentPermissionListRowByPermissionListAccessForPermissionList[0];
                }
                rowAccessForPermissionListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAccessForPermissionListRow);
                return rowAccessForPermissionListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AccessForPermissionListDataTable cln = ((AccessForPermissionListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AccessForPermissionListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnKey = base.Columns["Key"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnKey = new global::System.Data.DataColumn("Key", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnKey);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListRow NewAccessForPermissionListRow() {
                return ((AccessForPermissionListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AccessForPermissionListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AccessForPermissionListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AccessForPermissionListRowChanged != null)) {
                    this.AccessForPermissionListRowChanged(this, new AccessForPermissionListRowChangeEvent(((AccessForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AccessForPermissionListRowChanging != null)) {
                    this.AccessForPermissionListRowChanging(this, new AccessForPermissionListRowChangeEvent(((AccessForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AccessForPermissionListRowDeleted != null)) {
                    this.AccessForPermissionListRowDeleted(this, new AccessForPermissionListRowChangeEvent(((AccessForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AccessForPermissionListRowDeleting != null)) {
                    this.AccessForPermissionListRowDeleting(this, new AccessForPermissionListRowChangeEvent(((AccessForPermissionListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAccessForPermissionListRow(AccessForPermissionListRow row) {
                this.Rows.Remove(row);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RoleRow : global::System.Data.DataRow {

            private RoleDataTable tableRole;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RoleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRole = ((RoleDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Role_Id {
                get {
                    return ((int)(this[this.tableRole.Role_IdColumn]));
                }
                set {
                    this[this.tableRole.Role_IdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableRole.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'Role\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRole.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableRole.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Role\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRole.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableRole.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableRole.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableRole.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableRole.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow[] GetPermissionRows() {
                if ((this.Table.ChildRelations["Role_Permission"] == null)) {
                    return new PermissionRow[0];
                }
                else {
                    return ((PermissionRow[])(base.GetChildRows(this.Table.ChildRelations["Role_Permission"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PermissionRow : global::System.Data.DataRow {

            private PermissionDataTable tablePermission;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePermission = ((PermissionDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Permission_Id {
                get {
                    return ((int)(this[this.tablePermission.Permission_IdColumn]));
                }
                set {
                    this[this.tablePermission.Permission_IdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tablePermission.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'Permission\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermission.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePermission.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Permission\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermission.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    try {
                        return ((int)(this[this.tablePermission.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'Permission\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermission.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FunctionType {
                get {
                    try {
                        return ((int)(this[this.tablePermission.FunctionTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FunctionType\' in table \'Permission\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermission.FunctionTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Role_Id {
                get {
                    try {
                        return ((int)(this[this.tablePermission.Role_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Role_Id\' in table \'Permission\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermission.Role_IdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRow RoleRow {
                get {
                    return ((RoleRow)(this.GetParentRow(this.Table.ParentRelations["Role_Permission"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Role_Permission"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tablePermission.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tablePermission.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePermission.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePermission.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tablePermission.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tablePermission.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFunctionTypeNull() {
                return this.IsNull(this.tablePermission.FunctionTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFunctionTypeNull() {
                this[this.tablePermission.FunctionTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRole_IdNull() {
                return this.IsNull(this.tablePermission.Role_IdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRole_IdNull() {
                this[this.tablePermission.Role_IdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionRow[] GetFunctionRows() {
                if ((this.Table.ChildRelations["Permission_Function"] == null)) {
                    return new FunctionRow[0];
                }
                else {
                    return ((FunctionRow[])(base.GetChildRows(this.Table.ChildRelations["Permission_Function"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleRow[] GetRuleRows() {
                if ((this.Table.ChildRelations["Permission_Rule"] == null)) {
                    return new RuleRow[0];
                }
                else {
                    return ((RuleRow[])(base.GetChildRows(this.Table.ChildRelations["Permission_Rule"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FunctionRow : global::System.Data.DataRow {

            private FunctionDataTable tableFunction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFunction = ((FunctionDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableFunction.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'Function\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunction.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableFunction.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Function\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunction.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    try {
                        return ((int)(this[this.tableFunction.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'Function\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunction.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Permission_Id {
                get {
                    try {
                        return ((int)(this[this.tableFunction.Permission_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Permission_Id\' in table \'Function\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunction.Permission_IdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow PermissionRow {
                get {
                    return ((PermissionRow)(this.GetParentRow(this.Table.ParentRelations["Permission_Function"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Permission_Function"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableFunction.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableFunction.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableFunction.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableFunction.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tableFunction.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tableFunction.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPermission_IdNull() {
                return this.IsNull(this.tableFunction.Permission_IdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPermission_IdNull() {
                this[this.tableFunction.Permission_IdColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RuleRow : global::System.Data.DataRow {

            private RuleDataTable tableRule;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RuleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRule = ((RuleDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableRule.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'Rule\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRule.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableRule.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Rule\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRule.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Configuration {
                get {
                    try {
                        return ((string)(this[this.tableRule.ConfigurationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Configuration\' in table \'Rule\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRule.ConfigurationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Permission_Id {
                get {
                    try {
                        return ((int)(this[this.tableRule.Permission_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Permission_Id\' in table \'Rule\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRule.Permission_IdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow PermissionRow {
                get {
                    return ((PermissionRow)(this.GetParentRow(this.Table.ParentRelations["Permission_Rule"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Permission_Rule"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableRule.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableRule.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableRule.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableRule.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigurationNull() {
                return this.IsNull(this.tableRule.ConfigurationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigurationNull() {
                this[this.tableRule.ConfigurationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPermission_IdNull() {
                return this.IsNull(this.tableRule.Permission_IdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPermission_IdNull() {
                this[this.tableRule.Permission_IdColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FunctionListRow : global::System.Data.DataRow {

            private FunctionListDataTable tableFunctionList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFunctionList = ((FunctionListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableFunctionList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'FunctionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableFunctionList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'FunctionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    try {
                        return ((int)(this[this.tableFunctionList.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'FunctionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionList.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Index {
                get {
                    try {
                        return ((int)(this[this.tableFunctionList.IndexColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Index\' in table \'FunctionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionList.IndexColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableFunctionList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableFunctionList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableFunctionList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableFunctionList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tableFunctionList.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tableFunctionList.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIndexNull() {
                return this.IsNull(this.tableFunctionList.IndexColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIndexNull() {
                this[this.tableFunctionList.IndexColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PermissionTemplateListRow : global::System.Data.DataRow {

            private PermissionTemplateListDataTable tablePermissionTemplateList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionTemplateListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePermissionTemplateList = ((PermissionTemplateListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tablePermissionTemplateList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'PermissionTemplateList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionTemplateList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePermissionTemplateList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PermissionTemplateList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionTemplateList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    try {
                        return ((int)(this[this.tablePermissionTemplateList.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'PermissionTemplateList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionTemplateList.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FunctionType {
                get {
                    try {
                        return ((int)(this[this.tablePermissionTemplateList.FunctionTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FunctionType\' in table \'PermissionTemplateList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionTemplateList.FunctionTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tablePermissionTemplateList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tablePermissionTemplateList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePermissionTemplateList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePermissionTemplateList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tablePermissionTemplateList.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tablePermissionTemplateList.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFunctionTypeNull() {
                return this.IsNull(this.tablePermissionTemplateList.FunctionTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFunctionTypeNull() {
                this[this.tablePermissionTemplateList.FunctionTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateRow[] GetOperationForPermissionTemplateRows() {
                if ((this.Table.ChildRelations["PermissionTemplateListOperationList"] == null)) {
                    return new OperationForPermissionTemplateRow[0];
                }
                else {
                    return ((OperationForPermissionTemplateRow[])(base.GetChildRows(this.Table.ChildRelations["PermissionTemplateListOperationList"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PermissionListRow : global::System.Data.DataRow {

            private PermissionListDataTable tablePermissionList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PermissionListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePermissionList = ((PermissionListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tablePermissionList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'PermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePermissionList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    try {
                        return ((int)(this[this.tablePermissionList.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'PermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePermissionList.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tablePermissionList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tablePermissionList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePermissionList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePermissionList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tablePermissionList.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tablePermissionList.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListRow[] GetOperationsForPermissionListRows() {
                if ((this.Table.ChildRelations["PermissionListOperationsForPermissionList"] == null)) {
                    return new OperationsForPermissionListRow[0];
                }
                else {
                    return ((OperationsForPermissionListRow[])(base.GetChildRows(this.Table.ChildRelations["PermissionListOperationsForPermissionList"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListRow[] GetAccessForPermissionListRows() {
                if ((this.Table.ChildRelations["PermissionListAccessForPermissionList"] == null)) {
                    return new AccessForPermissionListRow[0];
                }
                else {
                    return ((AccessForPermissionListRow[])(base.GetChildRows(this.Table.ChildRelations["PermissionListAccessForPermissionList"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class AccessControlListRow : global::System.Data.DataRow {

            private AccessControlListDataTable tableAccessControlList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AccessControlListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAccessControlList = ((AccessControlListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableAccessControlList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'AccessControlList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAccessControlList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Configuration {
                get {
                    try {
                        return ((string)(this[this.tableAccessControlList.ConfigurationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Configuration\' in table \'AccessControlList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAccessControlList.ConfigurationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableAccessControlList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableAccessControlList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigurationNull() {
                return this.IsNull(this.tableAccessControlList.ConfigurationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigurationNull() {
                this[this.tableAccessControlList.ConfigurationColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class OperationForPermissionTemplateRow : global::System.Data.DataRow {

            private OperationForPermissionTemplateDataTable tableOperationForPermissionTemplate;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationForPermissionTemplateRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperationForPermissionTemplate = ((OperationForPermissionTemplateDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableOperationForPermissionTemplate.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'OperationForPermissionTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationForPermissionTemplate.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Operation {
                get {
                    try {
                        return ((string)(this[this.tableOperationForPermissionTemplate.OperationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Operation\' in table \'OperationForPermissionTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationForPermissionTemplate.OperationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListRow PermissionTemplateListRow {
                get {
                    return ((PermissionTemplateListRow)(this.GetParentRow(this.Table.ParentRelations["PermissionTemplateListOperationList"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PermissionTemplateListOperationList"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableOperationForPermissionTemplate.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableOperationForPermissionTemplate.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOperationNull() {
                return this.IsNull(this.tableOperationForPermissionTemplate.OperationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOperationNull() {
                this[this.tableOperationForPermissionTemplate.OperationColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class OperationListRow : global::System.Data.DataRow {

            private OperationListDataTable tableOperationList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperationList = ((OperationListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableOperationList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'OperationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableOperationList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'OperationList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableOperationList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableOperationList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableOperationList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableOperationList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationRow[] GetFunctionsForOperationRows() {
                if ((this.Table.ChildRelations["OperationListFunctionsForOperation"] == null)) {
                    return new FunctionsForOperationRow[0];
                }
                else {
                    return ((FunctionsForOperationRow[])(base.GetChildRows(this.Table.ChildRelations["OperationListFunctionsForOperation"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationRow[] GetOperationsForOperationRows() {
                if ((this.Table.ChildRelations["OperationListOperationsForOperation"] == null)) {
                    return new OperationsForOperationRow[0];
                }
                else {
                    return ((OperationsForOperationRow[])(base.GetChildRows(this.Table.ChildRelations["OperationListOperationsForOperation"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class FunctionsForOperationRow : global::System.Data.DataRow {

            private FunctionsForOperationDataTable tableFunctionsForOperation;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FunctionsForOperationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFunctionsForOperation = ((FunctionsForOperationDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableFunctionsForOperation.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'FunctionsForOperation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionsForOperation.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableFunctionsForOperation.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'FunctionsForOperation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFunctionsForOperation.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRow OperationListRow {
                get {
                    return ((OperationListRow)(this.GetParentRow(this.Table.ParentRelations["OperationListFunctionsForOperation"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OperationListFunctionsForOperation"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableFunctionsForOperation.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableFunctionsForOperation.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableFunctionsForOperation.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableFunctionsForOperation.NameColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class OperationsForOperationRow : global::System.Data.DataRow {

            private OperationsForOperationDataTable tableOperationsForOperation;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationsForOperationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperationsForOperation = ((OperationsForOperationDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableOperationsForOperation.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'OperationsForOperation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationsForOperation.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableOperationsForOperation.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'OperationsForOperation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationsForOperation.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRow OperationListRow {
                get {
                    return ((OperationListRow)(this.GetParentRow(this.Table.ParentRelations["OperationListOperationsForOperation"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["OperationListOperationsForOperation"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableOperationsForOperation.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableOperationsForOperation.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableOperationsForOperation.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableOperationsForOperation.NameColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class OperationsForPermissionListRow : global::System.Data.DataRow {

            private OperationsForPermissionListDataTable tableOperationsForPermissionList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OperationsForPermissionListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperationsForPermissionList = ((OperationsForPermissionListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableOperationsForPermissionList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'OperationsForPermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationsForPermissionList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableOperationsForPermissionList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'OperationsForPermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOperationsForPermissionList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRow PermissionListRow {
                get {
                    return ((PermissionListRow)(this.GetParentRow(this.Table.ParentRelations["PermissionListOperationsForPermissionList"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PermissionListOperationsForPermissionList"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableOperationsForPermissionList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableOperationsForPermissionList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableOperationsForPermissionList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableOperationsForPermissionList.NameColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class AccessForPermissionListRow : global::System.Data.DataRow {

            private AccessForPermissionListDataTable tableAccessForPermissionList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AccessForPermissionListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAccessForPermissionList = ((AccessForPermissionListDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    try {
                        return ((string)(this[this.tableAccessForPermissionList.KeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Key\' in table \'AccessForPermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAccessForPermissionList.KeyColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableAccessForPermissionList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'AccessForPermissionList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAccessForPermissionList.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRow PermissionListRow {
                get {
                    return ((PermissionListRow)(this.GetParentRow(this.Table.ParentRelations["PermissionListAccessForPermissionList"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PermissionListAccessForPermissionList"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableAccessForPermissionList.KeyColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableAccessForPermissionList.KeyColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableAccessForPermissionList.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableAccessForPermissionList.NameColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RoleRowChangeEvent : global::System.EventArgs {

            private RoleRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRowChangeEvent(RoleRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RoleRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PermissionRowChangeEvent : global::System.EventArgs {

            private PermissionRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRowChangeEvent(PermissionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FunctionRowChangeEvent : global::System.EventArgs {

            private FunctionRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionRowChangeEvent(FunctionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RuleRowChangeEvent : global::System.EventArgs {

            private RuleRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleRowChangeEvent(RuleRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RuleRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FunctionListRowChangeEvent : global::System.EventArgs {

            private FunctionListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionListRowChangeEvent(FunctionListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PermissionTemplateListRowChangeEvent : global::System.EventArgs {

            private PermissionTemplateListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListRowChangeEvent(PermissionTemplateListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionTemplateListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PermissionListRowChangeEvent : global::System.EventArgs {

            private PermissionListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRowChangeEvent(PermissionListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PermissionListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AccessControlListRowChangeEvent : global::System.EventArgs {

            private AccessControlListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessControlListRowChangeEvent(AccessControlListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessControlListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OperationForPermissionTemplateRowChangeEvent : global::System.EventArgs {

            private OperationForPermissionTemplateRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateRowChangeEvent(OperationForPermissionTemplateRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationForPermissionTemplateRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OperationListRowChangeEvent : global::System.EventArgs {

            private OperationListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRowChangeEvent(OperationListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FunctionsForOperationRowChangeEvent : global::System.EventArgs {

            private FunctionsForOperationRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationRowChangeEvent(FunctionsForOperationRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FunctionsForOperationRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OperationsForOperationRowChangeEvent : global::System.EventArgs {

            private OperationsForOperationRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationRowChangeEvent(OperationsForOperationRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForOperationRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OperationsForPermissionListRowChangeEvent : global::System.EventArgs {

            private OperationsForPermissionListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListRowChangeEvent(OperationsForPermissionListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OperationsForPermissionListRow Row {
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AccessForPermissionListRowChangeEvent : global::System.EventArgs {

            private AccessForPermissionListRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListRowChangeEvent(AccessForPermissionListRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AccessForPermissionListRow Row {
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
