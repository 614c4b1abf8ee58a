#pragma warning disable 1591

namespace ZenlaDex.Security.AccessControl.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Diagnostics.DebuggerStepThrough()]
    public partial class AccessAuthorityDacCacheData : global::System.Data.DataSet {
        private RoleDataTable tableRole;

        private PermissionDataTable tablePermission;

        private FunctionDataTable tableFunction;

        private RuleDataTable tableRule;

        private FunctionListDataTable tableFunctionList;

        private PermissionTemplateListDataTable tablePermissionTemplateList;

        private PermissionListDataTable tablePermissionList;

        private AccessControlListDataTable tableAccessControlList;

        private OperationForPermissionTemplateDataTable tableOperationForPermissionTemplate;

        private OperationListDataTable tableOperationList;

        private FunctionsForOperationDataTable tableFunctionsForOperation;

        private OperationsForOperationDataTable tableOperationsForOperation;

        private OperationsForPermissionListDataTable tableOperationsForPermissionList;

        private AccessForPermissionListDataTable tableAccessForPermissionList;

        private global::System.Data.DataRelation relationPermission_Function;

        private global::System.Data.DataRelation relationPermission_Rule;

        private global::System.Data.DataRelation relationRole_Permission;

        private global::System.Data.DataRelation relationPermissionTemplateListOperationList;

        private global::System.Data.DataRelation relationOperationListFunctionsForOperation;

        private global::System.Data.DataRelation relationOperationListOperationsForOperation;

        private global::System.Data.DataRelation relationPermissionListOperationsForPermissionList;

        private global::System.Data.DataRelation relationPermissionListAccessForPermissionList;

        public AccessAuthorityDacCacheData() {
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler1;
            this.Relations.CollectionChanged += schemaChangedHandler1;
        }
        
        protected AccessAuthorityDacCacheData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((strSchema != null)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                global::System.Xml.XmlTextReader schemaReader = new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema));
                schemaReader.XmlResolver = null;
                ds.ReadXmlSchema(schemaReader);
                if ((ds.Tables["Role"] != null)) {
                    this.Tables.Add(new RoleDataTable(ds.Tables["Role"]));
                }
                if ((ds.Tables["Permission"] != null)) {
                    this.Tables.Add(new PermissionDataTable(ds.Tables["Permission"]));
                }
                if ((ds.Tables["Function"] != null)) {
                    this.Tables.Add(new FunctionDataTable(ds.Tables["Function"]));
                }
                if ((ds.Tables["Rule"] != null)) {
                    this.Tables.Add(new RuleDataTable(ds.Tables["Rule"]));
                }
                if ((ds.Tables["FunctionList"] != null)) {
                    this.Tables.Add(new FunctionListDataTable(ds.Tables["FunctionList"]));
                }
                if ((ds.Tables["PermissionTemplateList"] != null)) {
                    this.Tables.Add(new PermissionTemplateListDataTable(ds.Tables["PermissionTemplateList"]));
                }
                if ((ds.Tables["PermissionList"] != null)) {
                    this.Tables.Add(new PermissionListDataTable(ds.Tables["PermissionList"]));
                }
                if ((ds.Tables["AccessControlList"] != null)) {
                    this.Tables.Add(new AccessControlListDataTable(ds.Tables["AccessControlList"]));
                }
                if ((ds.Tables["OperationForPermissionTemplate"] != null)) {
                    this.Tables.Add(new OperationForPermissionTemplateDataTable(ds.Tables["OperationForPermissionTemplate"]));
                }
                if ((ds.Tables["OperationList"] != null)) {
                    this.Tables.Add(new OperationListDataTable(ds.Tables["OperationList"]));
                }
                if ((ds.Tables["FunctionsForOperation"] != null)) {
                    this.Tables.Add(new FunctionsForOperationDataTable(ds.Tables["FunctionsForOperation"]));
                }
                if ((ds.Tables["OperationsForOperation"] != null)) {
                    this.Tables.Add(new OperationsForOperationDataTable(ds.Tables["OperationsForOperation"]));
                }
                if ((ds.Tables["OperationsForPermissionList"] != null)) {
                    this.Tables.Add(new OperationsForPermissionListDataTable(ds.Tables["OperationsForPermissionList"]));
                }
                if ((ds.Tables["AccessForPermissionList"] != null)) {
                    this.Tables.Add(new AccessForPermissionListDataTable(ds.Tables["AccessForPermissionList"]));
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
                this.InitClass();
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RoleDataTable Role {
            get {
                return this.tableRole;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PermissionDataTable Permission {
            get {
                return this.tablePermission;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FunctionDataTable Function {
            get {
                return this.tableFunction;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RuleDataTable Rule {
            get {
                return this.tableRule;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FunctionListDataTable FunctionList {
            get {
                return this.tableFunctionList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PermissionTemplateListDataTable PermissionTemplateList {
            get {
                return this.tablePermissionTemplateList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PermissionListDataTable PermissionList {
            get {
                return this.tablePermissionList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AccessControlListDataTable AccessControlList {
            get {
                return this.tableAccessControlList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OperationForPermissionTemplateDataTable OperationForPermissionTemplate {
            get {
                return this.tableOperationForPermissionTemplate;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OperationListDataTable OperationList {
            get {
                return this.tableOperationList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FunctionsForOperationDataTable FunctionsForOperation {
            get {
                return this.tableFunctionsForOperation;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OperationsForOperationDataTable OperationsForOperation {
            get {
                return this.tableOperationsForOperation;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OperationsForPermissionListDataTable OperationsForPermissionList {
            get {
                return this.tableOperationsForPermissionList;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AccessForPermissionListDataTable AccessForPermissionList {
            get {
                return this.tableAccessForPermissionList;
            }
        }

        public override global::System.Data.DataSet Clone() {
            AccessAuthorityDacCacheData cln = ((AccessAuthorityDacCacheData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        protected override bool ShouldSerializeTables() {
            return false;
        }

        protected override bool ShouldSerializeRelations() {
            return false;
        }

        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            this.Reset();
            global::System.Data.DataSet ds = new global::System.Data.DataSet();
            ds.ReadXml(reader);
            if ((ds.Tables["Role"] != null)) {
                this.Tables.Add(new RoleDataTable(ds.Tables["Role"]));
            }
            if ((ds.Tables["Permission"] != null)) {
                this.Tables.Add(new PermissionDataTable(ds.Tables["Permission"]));
            }
            if ((ds.Tables["Function"] != null)) {
                this.Tables.Add(new FunctionDataTable(ds.Tables["Function"]));
            }
            if ((ds.Tables["Rule"] != null)) {
                this.Tables.Add(new RuleDataTable(ds.Tables["Rule"]));
            }
            if ((ds.Tables["FunctionList"] != null)) {
                this.Tables.Add(new FunctionListDataTable(ds.Tables["FunctionList"]));
            }
            if ((ds.Tables["PermissionTemplateList"] != null)) {
                this.Tables.Add(new PermissionTemplateListDataTable(ds.Tables["PermissionTemplateList"]));
            }
            if ((ds.Tables["PermissionList"] != null)) {
                this.Tables.Add(new PermissionListDataTable(ds.Tables["PermissionList"]));
            }
            if ((ds.Tables["AccessControlList"] != null)) {
                this.Tables.Add(new AccessControlListDataTable(ds.Tables["AccessControlList"]));
            }
            if ((ds.Tables["OperationForPermissionTemplate"] != null)) {
                this.Tables.Add(new OperationForPermissionTemplateDataTable(ds.Tables["OperationForPermissionTemplate"]));
            }
            if ((ds.Tables["OperationList"] != null)) {
                this.Tables.Add(new OperationListDataTable(ds.Tables["OperationList"]));
            }
            if ((ds.Tables["FunctionsForOperation"] != null)) {
                this.Tables.Add(new FunctionsForOperationDataTable(ds.Tables["FunctionsForOperation"]));
            }
            if ((ds.Tables["OperationsForOperation"] != null)) {
                this.Tables.Add(new OperationsForOperationDataTable(ds.Tables["OperationsForOperation"]));
            }
            if ((ds.Tables["OperationsForPermissionList"] != null)) {
                this.Tables.Add(new OperationsForPermissionListDataTable(ds.Tables["OperationsForPermissionList"]));
            }
            if ((ds.Tables["AccessForPermissionList"] != null)) {
                this.Tables.Add(new AccessForPermissionListDataTable(ds.Tables["AccessForPermissionList"]));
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

        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }

        internal void InitVars() {
            this.tableRole = ((RoleDataTable)(base.Tables["Role"]));
            if ((this.tableRole != null)) {
                this.tableRole.InitVars();
            }
            this.tablePermission = ((PermissionDataTable)(base.Tables["Permission"]));
            if ((this.tablePermission != null)) {
                this.tablePermission.InitVars();
            }
            this.tableFunction = ((FunctionDataTable)(base.Tables["Function"]));
            if ((this.tableFunction != null)) {
                this.tableFunction.InitVars();
            }
            this.tableRule = ((RuleDataTable)(base.Tables["Rule"]));
            if ((this.tableRule != null)) {
                this.tableRule.InitVars();
            }
            this.tableFunctionList = ((FunctionListDataTable)(base.Tables["FunctionList"]));
            if ((this.tableFunctionList != null)) {
                this.tableFunctionList.InitVars();
            }
            this.tablePermissionTemplateList = ((PermissionTemplateListDataTable)(base.Tables["PermissionTemplateList"]));
            if ((this.tablePermissionTemplateList != null)) {
                this.tablePermissionTemplateList.InitVars();
            }
            this.tablePermissionList = ((PermissionListDataTable)(base.Tables["PermissionList"]));
            if ((this.tablePermissionList != null)) {
                this.tablePermissionList.InitVars();
            }
            this.tableAccessControlList = ((AccessControlListDataTable)(base.Tables["AccessControlList"]));
            if ((this.tableAccessControlList != null)) {
                this.tableAccessControlList.InitVars();
            }
            this.tableOperationForPermissionTemplate = ((OperationForPermissionTemplateDataTable)(base.Tables["OperationForPermissionTemplate"]));
            if ((this.tableOperationForPermissionTemplate != null)) {
                this.tableOperationForPermissionTemplate.InitVars();
            }
            this.tableOperationList = ((OperationListDataTable)(base.Tables["OperationList"]));
            if ((this.tableOperationList != null)) {
                this.tableOperationList.InitVars();
            }
            this.tableFunctionsForOperation = ((FunctionsForOperationDataTable)(base.Tables["FunctionsForOperation"]));
            if ((this.tableFunctionsForOperation != null)) {
                this.tableFunctionsForOperation.InitVars();
            }
            this.tableOperationsForOperation = ((OperationsForOperationDataTable)(base.Tables["OperationsForOperation"]));
            if ((this.tableOperationsForOperation != null)) {
                this.tableOperationsForOperation.InitVars();
            }
            this.tableOperationsForPermissionList = ((OperationsForPermissionListDataTable)(base.Tables["OperationsForPermissionList"]));
            if ((this.tableOperationsForPermissionList != null)) {
                this.tableOperationsForPermissionList.InitVars();
            }
            this.tableAccessForPermissionList = ((AccessForPermissionListDataTable)(base.Tables["AccessForPermissionList"]));
            if ((this.tableAccessForPermissionList != null)) {
                this.tableAccessForPermissionList.InitVars();
            }
            this.relationPermission_Function = this.Relations["Permission_Function"];
            this.relationPermission_Rule = this.Relations["Permission_Rule"];
            this.relationRole_Permission = this.Relations["Role_Permission"];
            this.relationPermissionTemplateListOperationList = this.Relations["PermissionTemplateListOperationList"];
            this.relationOperationListFunctionsForOperation = this.Relations["OperationListFunctionsForOperation"];
            this.relationOperationListOperationsForOperation = this.Relations["OperationListOperationsForOperation"];
            this.relationPermissionListOperationsForPermissionList = this.Relations["PermissionListOperationsForPermissionList"];
            this.relationPermissionListAccessForPermissionList = this.Relations["PermissionListAccessForPermissionList"];
        }
        
        private void InitClass() {
            this.DataSetName = "AccessAuthorityDacCacheData";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/PermissionDacCacheData.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            this.CaseSensitive = false;
            this.EnforceConstraints = true;
            this.tableRole = new RoleDataTable();
            base.Tables.Add(this.tableRole);
            this.tablePermission = new PermissionDataTable();
            base.Tables.Add(this.tablePermission);
            this.tableFunction = new FunctionDataTable();
            base.Tables.Add(this.tableFunction);
            this.tableRule = new RuleDataTable();
            base.Tables.Add(this.tableRule);
            this.tableFunctionList = new FunctionListDataTable();
            base.Tables.Add(this.tableFunctionList);
            this.tablePermissionTemplateList = new PermissionTemplateListDataTable();
            base.Tables.Add(this.tablePermissionTemplateList);
            this.tablePermissionList = new PermissionListDataTable();
            base.Tables.Add(this.tablePermissionList);
            this.tableAccessControlList = new AccessControlListDataTable();
            base.Tables.Add(this.tableAccessControlList);
            this.tableOperationForPermissionTemplate = new OperationForPermissionTemplateDataTable();
            base.Tables.Add(this.tableOperationForPermissionTemplate);
            this.tableOperationList = new OperationListDataTable();
            base.Tables.Add(this.tableOperationList);
            this.tableFunctionsForOperation = new FunctionsForOperationDataTable();
            base.Tables.Add(this.tableFunctionsForOperation);
            this.tableOperationsForOperation = new OperationsForOperationDataTable();
            base.Tables.Add(this.tableOperationsForOperation);
            this.tableOperationsForPermissionList = new OperationsForPermissionListDataTable();
            base.Tables.Add(this.tableOperationsForPermissionList);
            this.tableAccessForPermissionList = new AccessForPermissionListDataTable();
            base.Tables.Add(this.tableAccessForPermissionList);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("Role_Permission", new global::System.Data.DataColumn[] {
                        this.tableRole.Role_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePermission.Role_IdColumn});
            this.tablePermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Permission_Function", new global::System.Data.DataColumn[] {
                        this.tablePermission.Permission_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableFunction.Permission_IdColumn});
            this.tableFunction.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Permission_Rule", new global::System.Data.DataColumn[] {
                        this.tablePermission.Permission_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRule.Permission_IdColumn});
            this.tableRule.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("PermissionTemplateListOperationList", new global::System.Data.DataColumn[] {
                        this.tablePermissionTemplateList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationForPermissionTemplate.KeyColumn});
            this.tableOperationForPermissionTemplate.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("OperationListFunctionsForOperation", new global::System.Data.DataColumn[] {
                        this.tableOperationList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableFunctionsForOperation.KeyColumn});
            this.tableFunctionsForOperation.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("OperationListOperationsForOperation", new global::System.Data.DataColumn[] {
                        this.tableOperationList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationsForOperation.KeyColumn});
            this.tableOperationsForOperation.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("PermissionListOperationsForPermissionList", new global::System.Data.DataColumn[] {
                        this.tablePermissionList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationsForPermissionList.KeyColumn});
            this.tableOperationsForPermissionList.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("PermissionListAccessForPermissionList", new global::System.Data.DataColumn[] {
                        this.tablePermissionList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableAccessForPermissionList.KeyColumn});
            this.tableAccessForPermissionList.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationPermission_Function = new global::System.Data.DataRelation("Permission_Function", new global::System.Data.DataColumn[] {
                        this.tablePermission.Permission_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableFunction.Permission_IdColumn}, false);
            this.relationPermission_Function.Nested = true;
            this.Relations.Add(this.relationPermission_Function);
            this.relationPermission_Rule = new global::System.Data.DataRelation("Permission_Rule", new global::System.Data.DataColumn[] {
                        this.tablePermission.Permission_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRule.Permission_IdColumn}, false);
            this.relationPermission_Rule.Nested = true;
            this.Relations.Add(this.relationPermission_Rule);
            this.relationRole_Permission = new global::System.Data.DataRelation("Role_Permission", new global::System.Data.DataColumn[] {
                        this.tableRole.Role_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePermission.Role_IdColumn}, false);
            this.relationRole_Permission.Nested = true;
            this.Relations.Add(this.relationRole_Permission);
            this.relationPermissionTemplateListOperationList = new global::System.Data.DataRelation("PermissionTemplateListOperationList", new global::System.Data.DataColumn[] {
                        this.tablePermissionTemplateList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationForPermissionTemplate.KeyColumn}, false);
            this.Relations.Add(this.relationPermissionTemplateListOperationList);
            this.relationOperationListFunctionsForOperation = new global::System.Data.DataRelation("OperationListFunctionsForOperation", new global::System.Data.DataColumn[] {
                        this.tableOperationList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableFunctionsForOperation.KeyColumn}, false);
            this.Relations.Add(this.relationOperationListFunctionsForOperation);
            this.relationOperationListOperationsForOperation = new global::System.Data.DataRelation("OperationListOperationsForOperation", new global::System.Data.DataColumn[] {
                        this.tableOperationList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationsForOperation.KeyColumn}, false);
            this.Relations.Add(this.relationOperationListOperationsForOperation);
            this.relationPermissionListOperationsForPermissionList = new global::System.Data.DataRelation("PermissionListOperationsForPermissionList", new global::System.Data.DataColumn[] {
                        this.tablePermissionList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableOperationsForPermissionList.KeyColumn}, false);
            this.Relations.Add(this.relationPermissionListOperationsForPermissionList);
            this.relationPermissionListAccessForPermissionList = new global::System.Data.DataRelation("PermissionListAccessForPermissionList", new global::System.Data.DataColumn[] {
                        this.tablePermissionList.KeyColumn}, new global::System.Data.DataColumn[] {
                        this.tableAccessForPermissionList.KeyColumn}, false);
            this.Relations.Add(this.relationPermissionListAccessForPermissionList);
        }
        
        private bool ShouldSerializeRole() {
            return false;
        }
        
        private bool ShouldSerializePermission() {
            return false;
        }

        private bool ShouldSerializeFunction() {
            return false;
        }
    }
}

#pragma warning restore 1591
