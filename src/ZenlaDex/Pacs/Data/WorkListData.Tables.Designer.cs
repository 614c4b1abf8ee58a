#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    public partial class WorkListData {
        private WorkListDataTable tableWorkList;

        private ProcedureListDataTable tableProcedureList;

        private ActivityDataTable tableActivity;

        private PatientDataTable tablePatient;

        private global::System.Data.DataRelation relationWorkListProcedureList;

        private global::System.Data.DataRelation relationWorkListActivity;

        private global::System.Data.DataRelation relationWorkListPatient;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WorkListData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected WorkListData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["WorkList"] != null)) {
                    base.Tables.Add(new WorkListDataTable(ds.Tables["WorkList"]));
                }
                if ((ds.Tables["ProcedureList"] != null)) {
                    base.Tables.Add(new ProcedureListDataTable(ds.Tables["ProcedureList"]));
                }
                if ((ds.Tables["Activity"] != null)) {
                    base.Tables.Add(new ActivityDataTable(ds.Tables["Activity"]));
                }
                if ((ds.Tables["Patient"] != null)) {
                    base.Tables.Add(new PatientDataTable(ds.Tables["Patient"]));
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
        public WorkListDataTable WorkList {
            get {
                return this.tableWorkList;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ProcedureListDataTable ProcedureList {
            get {
                return this.tableProcedureList;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ActivityDataTable Activity {
            get {
                return this.tableActivity;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PatientDataTable Patient {
            get {
                return this.tablePatient;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            WorkListData cln = ((WorkListData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            WorkListData ds = new WorkListData();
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
            this.tableWorkList = ((WorkListDataTable)(base.Tables["WorkList"]));
            if ((this.tableWorkList != null)) {
                this.tableWorkList.InitVars();
            }
            this.tableProcedureList = ((ProcedureListDataTable)(base.Tables["ProcedureList"]));
            if ((this.tableProcedureList != null)) {
                this.tableProcedureList.InitVars();
            }
            this.tableActivity = ((ActivityDataTable)(base.Tables["Activity"]));
            if ((this.tableActivity != null)) {
                this.tableActivity.InitVars();
            }
            this.tablePatient = ((PatientDataTable)(base.Tables["Patient"]));
            if ((this.tablePatient != null)) {
                this.tablePatient.InitVars();
            }
            this.relationWorkListProcedureList = this.Relations["WorkListProcedureList"];
            this.relationWorkListActivity = this.Relations["WorkListActivity"];
            this.relationWorkListPatient = this.Relations["WorkListPatient"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "WorkListData";
            this.Namespace = "http://www.tempuri.org/WorkListData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableWorkList = new WorkListDataTable();
            base.Tables.Add(this.tableWorkList);
            this.tableProcedureList = new ProcedureListDataTable();
            base.Tables.Add(this.tableProcedureList);
            this.tableActivity = new ActivityDataTable();
            base.Tables.Add(this.tableActivity);
            this.tablePatient = new PatientDataTable();
            base.Tables.Add(this.tablePatient);
            this.relationWorkListProcedureList = new global::System.Data.DataRelation("WorkListProcedureList", new global::System.Data.DataColumn[] {
                        this.tableWorkList.ObjectIdColumn,
                        this.tableWorkList.ObjectTypeColumn,
                        this.tableWorkList.ClusterIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcedureList.ProcedureIdColumn,
                        this.tableProcedureList.ObjectTypeColumn,
                        this.tableProcedureList.ClusterIdColumn}, false);
            this.Relations.Add(this.relationWorkListProcedureList);
            this.relationWorkListActivity = new global::System.Data.DataRelation("WorkListActivity", new global::System.Data.DataColumn[] {
                        this.tableWorkList.ObjectIdColumn,
                        this.tableWorkList.ObjectTypeColumn,
                        this.tableWorkList.ClusterIdColumn}, new global::System.Data.DataColumn[] {
                        this.tableActivity.ObjectIdColumn,
                        this.tableActivity.ObjectTypeColumn,
                        this.tableActivity.ClusterIdColumn}, false);
            this.Relations.Add(this.relationWorkListActivity);
            this.relationWorkListPatient = new global::System.Data.DataRelation("WorkListPatient", new global::System.Data.DataColumn[] {
                        this.tableWorkList.ObjectIdColumn,
                        this.tableWorkList.ObjectTypeColumn,
                        this.tableWorkList.ClusterIdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePatient.ObjectIdColumn,
                        this.tablePatient.ObjectTypeColumn,
                        this.tablePatient.ClusterIdColumn}, false);
            this.Relations.Add(this.relationWorkListPatient);
        }

        public partial class WorkListDataTable {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListRow AddWorkListRow(string ObjectId, short ObjectType, int ClusterId, string Name) {
                WorkListRow rowWorkListRow = ((WorkListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ObjectId,
                        ObjectType,
                        ClusterId,
                        Name};
                rowWorkListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWorkListRow);
                return rowWorkListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WorkListDataTable cln = ((WorkListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WorkListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnObjectId = base.Columns["ObjectId"];
                this.columnObjectType = base.Columns["ObjectType"];
                this.columnClusterId = base.Columns["ClusterId"];
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnObjectId = new global::System.Data.DataColumn("ObjectId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectId);
                this.columnObjectType = new global::System.Data.DataColumn("ObjectType", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectType);
                this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClusterId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnObjectId.AllowDBNull = false;
                this.columnObjectType.AllowDBNull = false;
                this.columnClusterId.AllowDBNull = false;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListRow NewWorkListRow() {
                return ((WorkListRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WorkListRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WorkListRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.WorkListRowChanged != null)) {
                    this.WorkListRowChanged(this, new WorkListRowChangeEvent(((WorkListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.WorkListRowChanging != null)) {
                    this.WorkListRowChanging(this, new WorkListRowChangeEvent(((WorkListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.WorkListRowDeleted != null)) {
                    this.WorkListRowDeleted(this, new WorkListRowChangeEvent(((WorkListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.WorkListRowDeleting != null)) {
                    this.WorkListRowDeleting(this, new WorkListRowChangeEvent(((WorkListRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWorkListRow(WorkListRow row) {
                this.Rows.Remove(row);
            }

        }

        public partial class ProcedureListDataTable {
            private global::System.Data.DataColumn columnProcedureId;

            private global::System.Data.DataColumn columnObjectType;

            private global::System.Data.DataColumn columnClusterId;

            private global::System.Data.DataColumn columnGroupRef;

            private global::System.Data.DataColumn columnStudyUid;

            private global::System.Data.DataColumn columnStudyId;

            private global::System.Data.DataColumn columnRequestedProcedureId;

            private global::System.Data.DataColumn columnStudyDate;

            private global::System.Data.DataColumn columnStudyTime;

            private global::System.Data.DataColumn columnAccessionNumber;

            private global::System.Data.DataColumn columnDepartmentVisitNumber;

            private global::System.Data.DataColumn columnModality;

            private global::System.Data.DataColumn columnStationName;

            private global::System.Data.DataColumn columnSourceCallingTitle;

            private global::System.Data.DataColumn columnSourceCalledTitle;

            private global::System.Data.DataColumn columnBodyPartExamined;

            private global::System.Data.DataColumn columnBranchOfService;

            private global::System.Data.DataColumn columnMilitaryRank;

            private global::System.Data.DataColumn columnPatientAge;

            private global::System.Data.DataColumn columnSpecialty;

            private global::System.Data.DataColumn columnBodyPart;

            private global::System.Data.DataColumn columnReasonForStudy;

            private global::System.Data.DataColumn columnReferringPhysician;

            private global::System.Data.DataColumn columnPerformingPhysician;

            private global::System.Data.DataColumn columnPhysicianReadingStudy;

            private global::System.Data.DataColumn columnOperatorName;

            private global::System.Data.DataColumn columnRequestedProcedureCode;

            private global::System.Data.DataColumn columnRequestingPhysician;

            private global::System.Data.DataColumn columnRequestingService;

            private global::System.Data.DataColumn columnStudyComments;

            private global::System.Data.DataColumn columnStudyDescription;

            private global::System.Data.DataColumn columnAdmittingDiagDescription;

            private global::System.Data.DataColumn columnStudyPriorityId;

            private global::System.Data.DataColumn columnStudyStatusId;

            private global::System.Data.DataColumn columnDateTimeVerified;

            private global::System.Data.DataColumn columnDateTimeClosed;

            private global::System.Data.DataColumn columnSummarySeriesRef;

            private global::System.Data.DataColumn columnNumImages;

            private global::System.Data.DataColumn columnNumObjects;

            private global::System.Data.DataColumn columnNumTaggedObjects;

            private global::System.Data.DataColumn columnStatus;

            private global::System.Data.DataColumn columnIsCached;

            private global::System.Data.DataColumn columnInstitutionName;

            private global::System.Data.DataColumn columnInstitutionalDepartmentName;

            private global::System.Data.DataColumn columnDepartmentRef;

            private global::System.Data.DataColumn columnPatientHistory;

            private global::System.Data.DataColumn columnDateTimeCreated;

            private global::System.Data.DataColumn columnDateTimeModified;

            private global::System.Data.DataColumn columnDateTimeProtectedExpires;

            private global::System.Data.DataColumn columnArchiveFlag;

            private global::System.Data.DataColumn columnArchiveMultiframe;

            private global::System.Data.DataColumn columnSpecificCharacterSet;

            private global::System.Data.DataColumn columnConfidentialityCode;

            private global::System.Data.DataColumn columnIsSummaryStudy;

            private global::System.Data.DataColumn columnReferencedStudyUids;

            private global::System.Data.DataColumn columnParentStudyDate;

            private global::System.Data.DataColumn columnParentStudyTime;

            private global::System.Data.DataColumn columnNumPendingStorageCommit;

            private global::System.Data.DataColumn columnNumFailedStorageCommit;

            private global::System.Data.DataColumn columnNumConflicts;

            private global::System.Data.DataColumn columnFacilityCode;

            private global::System.Data.DataColumn columnPatientAccountNumber;

            private global::System.Data.DataColumn columnHasMultiframe;

            private global::System.Data.DataColumn columnNumFrames;

            private global::System.Data.DataColumn columnStudyDescriptionUtf8;

            private global::System.Data.DataColumn columnStudyDescriptionUtf8Enc;

            private global::System.Data.DataColumn columnStudyDescriptionVerified;

            private global::System.Data.DataColumn columnReferringPhysicianUtf8;

            private global::System.Data.DataColumn columnReferringPhysicianUtf8Enc;

            private global::System.Data.DataColumn columnReferringPhysicianVerified;

            private global::System.Data.DataColumn columnRequestingPhysicianUtf8;

            private global::System.Data.DataColumn columnRequestingPhysicianUtf8Enc;

            private global::System.Data.DataColumn columnRequestingPhysicianVerified;

            private global::System.Data.DataColumn columnPerformingPhysicianUtf8;

            private global::System.Data.DataColumn columnPerformingPhysicianUtf8Enc;

            private global::System.Data.DataColumn columnPerformingPhysicianVerified;

            private global::System.Data.DataColumn columnReasonForStudyUtf8;

            private global::System.Data.DataColumn columnReasonForStudyUtf8Enc;

            private global::System.Data.DataColumn columnReasonForStudyVerified;

            private global::System.Data.DataColumn columnStudyCommentsUtf8;

            private global::System.Data.DataColumn columnStudyCommentsUtf8Enc;

            private global::System.Data.DataColumn columnStudyCommentsVerified;

            private global::System.Data.DataColumn columnStudyPatientLocation;

            private global::System.Data.DataColumn columnTeachingFile;

            private global::System.Data.DataColumn columnStudyLocked;

            private global::System.Data.DataColumn columnLossyCompressedStatus;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProcedureListDataTable() {
                this.TableName = "ProcedureList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProcedureListDataTable(global::System.Data.DataTable table) {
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
            protected ProcedureListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProcedureIdColumn {
                get {
                    return this.columnProcedureId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectTypeColumn {
                get {
                    return this.columnObjectType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClusterIdColumn {
                get {
                    return this.columnClusterId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GroupRefColumn {
                get {
                    return this.columnGroupRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyUidColumn {
                get {
                    return this.columnStudyUid;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyIdColumn {
                get {
                    return this.columnStudyId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestedProcedureIdColumn {
                get {
                    return this.columnRequestedProcedureId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyDateColumn {
                get {
                    return this.columnStudyDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyTimeColumn {
                get {
                    return this.columnStudyTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AccessionNumberColumn {
                get {
                    return this.columnAccessionNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DepartmentVisitNumberColumn {
                get {
                    return this.columnDepartmentVisitNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModalityColumn {
                get {
                    return this.columnModality;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StationNameColumn {
                get {
                    return this.columnStationName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceCallingTitleColumn {
                get {
                    return this.columnSourceCallingTitle;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceCalledTitleColumn {
                get {
                    return this.columnSourceCalledTitle;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BodyPartExaminedColumn {
                get {
                    return this.columnBodyPartExamined;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BranchOfServiceColumn {
                get {
                    return this.columnBranchOfService;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MilitaryRankColumn {
                get {
                    return this.columnMilitaryRank;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PatientAgeColumn {
                get {
                    return this.columnPatientAge;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SpecialtyColumn {
                get {
                    return this.columnSpecialty;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BodyPartColumn {
                get {
                    return this.columnBodyPart;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReasonForStudyColumn {
                get {
                    return this.columnReasonForStudy;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReferringPhysicianColumn {
                get {
                    return this.columnReferringPhysician;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PerformingPhysicianColumn {
                get {
                    return this.columnPerformingPhysician;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PhysicianReadingStudyColumn {
                get {
                    return this.columnPhysicianReadingStudy;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OperatorNameColumn {
                get {
                    return this.columnOperatorName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestedProcedureCodeColumn {
                get {
                    return this.columnRequestedProcedureCode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestingPhysicianColumn {
                get {
                    return this.columnRequestingPhysician;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestingServiceColumn {
                get {
                    return this.columnRequestingService;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyCommentsColumn {
                get {
                    return this.columnStudyComments;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyDescriptionColumn {
                get {
                    return this.columnStudyDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AdmittingDiagDescriptionColumn {
                get {
                    return this.columnAdmittingDiagDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyPriorityIdColumn {
                get {
                    return this.columnStudyPriorityId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyStatusIdColumn {
                get {
                    return this.columnStudyStatusId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateTimeVerifiedColumn {
                get {
                    return this.columnDateTimeVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateTimeClosedColumn {
                get {
                    return this.columnDateTimeClosed;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SummarySeriesRefColumn {
                get {
                    return this.columnSummarySeriesRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumImagesColumn {
                get {
                    return this.columnNumImages;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumObjectsColumn {
                get {
                    return this.columnNumObjects;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumTaggedObjectsColumn {
                get {
                    return this.columnNumTaggedObjects;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StatusColumn {
                get {
                    return this.columnStatus;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsCachedColumn {
                get {
                    return this.columnIsCached;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn InstitutionNameColumn {
                get {
                    return this.columnInstitutionName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn InstitutionalDepartmentNameColumn {
                get {
                    return this.columnInstitutionalDepartmentName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DepartmentRefColumn {
                get {
                    return this.columnDepartmentRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PatientHistoryColumn {
                get {
                    return this.columnPatientHistory;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateTimeCreatedColumn {
                get {
                    return this.columnDateTimeCreated;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateTimeModifiedColumn {
                get {
                    return this.columnDateTimeModified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateTimeProtectedExpiresColumn {
                get {
                    return this.columnDateTimeProtectedExpires;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ArchiveFlagColumn {
                get {
                    return this.columnArchiveFlag;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ArchiveMultiframeColumn {
                get {
                    return this.columnArchiveMultiframe;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SpecificCharacterSetColumn {
                get {
                    return this.columnSpecificCharacterSet;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConfidentialityCodeColumn {
                get {
                    return this.columnConfidentialityCode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsSummaryStudyColumn {
                get {
                    return this.columnIsSummaryStudy;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReferencedStudyUidsColumn {
                get {
                    return this.columnReferencedStudyUids;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ParentStudyDateColumn {
                get {
                    return this.columnParentStudyDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ParentStudyTimeColumn {
                get {
                    return this.columnParentStudyTime;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumPendingStorageCommitColumn {
                get {
                    return this.columnNumPendingStorageCommit;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumFailedStorageCommitColumn {
                get {
                    return this.columnNumFailedStorageCommit;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumConflictsColumn {
                get {
                    return this.columnNumConflicts;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FacilityCodeColumn {
                get {
                    return this.columnFacilityCode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PatientAccountNumberColumn {
                get {
                    return this.columnPatientAccountNumber;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HasMultiframeColumn {
                get {
                    return this.columnHasMultiframe;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NumFramesColumn {
                get {
                    return this.columnNumFrames;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyDescriptionUtf8Column {
                get {
                    return this.columnStudyDescriptionUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyDescriptionUtf8EncColumn {
                get {
                    return this.columnStudyDescriptionUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyDescriptionVerifiedColumn {
                get {
                    return this.columnStudyDescriptionVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReferringPhysicianUtf8Column {
                get {
                    return this.columnReferringPhysicianUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReferringPhysicianUtf8EncColumn {
                get {
                    return this.columnReferringPhysicianUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReferringPhysicianVerifiedColumn {
                get {
                    return this.columnReferringPhysicianVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestingPhysicianUtf8Column {
                get {
                    return this.columnRequestingPhysicianUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestingPhysicianUtf8EncColumn {
                get {
                    return this.columnRequestingPhysicianUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RequestingPhysicianVerifiedColumn {
                get {
                    return this.columnRequestingPhysicianVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PerformingPhysicianUtf8Column {
                get {
                    return this.columnPerformingPhysicianUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PerformingPhysicianUtf8EncColumn {
                get {
                    return this.columnPerformingPhysicianUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PerformingPhysicianVerifiedColumn {
                get {
                    return this.columnPerformingPhysicianVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReasonForStudyUtf8Column {
                get {
                    return this.columnReasonForStudyUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReasonForStudyUtf8EncColumn {
                get {
                    return this.columnReasonForStudyUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ReasonForStudyVerifiedColumn {
                get {
                    return this.columnReasonForStudyVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyCommentsUtf8Column {
                get {
                    return this.columnStudyCommentsUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyCommentsUtf8EncColumn {
                get {
                    return this.columnStudyCommentsUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyCommentsVerifiedColumn {
                get {
                    return this.columnStudyCommentsVerified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyPatientLocationColumn {
                get {
                    return this.columnStudyPatientLocation;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TeachingFileColumn {
                get {
                    return this.columnTeachingFile;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StudyLockedColumn {
                get {
                    return this.columnStudyLocked;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LossyCompressedStatusColumn {
                get {
                    return this.columnLossyCompressedStatus;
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
            public ProcedureListRow this[int index] {
                get {
                    return ((ProcedureListRow)(this.Rows[index]));
                }
            }

            public event ProcedureListRowChangeEventHandler ProcedureListRowChanging;

            public event ProcedureListRowChangeEventHandler ProcedureListRowChanged;

            public event ProcedureListRowChangeEventHandler ProcedureListRowDeleting;

            public event ProcedureListRowChangeEventHandler ProcedureListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProcedureListRow(ProcedureListRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProcedureListRow AddProcedureListRow(string ProcedureId, short ObjectType, int ClusterId, long GroupRef, string StudyUid, string StudyId, string RequestedProcedureId, string StudyDate, string StudyTime, string AccessionNumber, string DepartmentVisitNumber, string Modality, string StationName, string SourceCallingTitle, string SourceCalledTitle, string BodyPartExamined, string BranchOfService, string MilitaryRank, string PatientAge, string Specialty, string BodyPart, string ReasonForStudy, string ReferringPhysician, string PerformingPhysician, string PhysicianReadingStudy, string OperatorName, string RequestedProcedureCode, string RequestingPhysician, string RequestingService, string StudyComments, string StudyDescription, string AdmittingDiagDescription, string StudyPriorityId, string StudyStatusId, int DateTimeVerified, int DateTimeClosed, long SummarySeriesRef, int NumImages, int NumObjects, int NumTaggedObjects, string Status, string IsCached, string InstitutionName, string InstitutionalDepartmentName, long DepartmentRef, string PatientHistory, int DateTimeCreated, int DateTimeModified, int DateTimeProtectedExpires, string ArchiveFlag, string ArchiveMultiframe, string SpecificCharacterSet, string ConfidentialityCode, string IsSummaryStudy, string ReferencedStudyUids, string ParentStudyDate, string ParentStudyTime, int NumPendingStorageCommit, int NumFailedStorageCommit, int NumConflicts, string FacilityCode, string PatientAccountNumber, string HasMultiframe, int NumFrames, string StudyDescriptionUtf8, string StudyDescriptionUtf8Enc, string StudyDescriptionVerified, string ReferringPhysicianUtf8, string ReferringPhysicianUtf8Enc, string ReferringPhysicianVerified, string RequestingPhysicianUtf8, string RequestingPhysicianUtf8Enc, string RequestingPhysicianVerified, string PerformingPhysicianUtf8, string PerformingPhysicianUtf8Enc, string PerformingPhysicianVerified, string ReasonForStudyUtf8, string ReasonForStudyUtf8Enc, string ReasonForStudyVerified, string StudyCommentsUtf8, string StudyCommentsUtf8Enc, string StudyCommentsVerified, string StudyPatientLocation, string TeachingFile, string StudyLocked, string LossyCompressedStatus) {
                ProcedureListRow rowProcedureListRow = ((ProcedureListRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ProcedureId,
                        ObjectType,
                        ClusterId,
                        GroupRef,
                        StudyUid,
                        StudyId,
                        RequestedProcedureId,
                        StudyDate,
                        StudyTime,
                        AccessionNumber,
                        DepartmentVisitNumber,
                        Modality,
                        StationName,
                        SourceCallingTitle,
                        SourceCalledTitle,
                        BodyPartExamined,
                        BranchOfService,
                        MilitaryRank,
                        PatientAge,
                        Specialty,
                        BodyPart,
                        ReasonForStudy,
                        ReferringPhysician,
                        PerformingPhysician,
                        PhysicianReadingStudy,
                        OperatorName,
                        RequestedProcedureCode,
                        RequestingPhysician,
                        RequestingService,
                        StudyComments,
                        StudyDescription,
                        AdmittingDiagDescription,
                        StudyPriorityId,
                        StudyStatusId,
                        DateTimeVerified,
                        DateTimeClosed,
                        SummarySeriesRef,
                        NumImages,
                        NumObjects,
                        NumTaggedObjects,
                        Status,
                        IsCached,
                        InstitutionName,
                        InstitutionalDepartmentName,
                        DepartmentRef,
                        PatientHistory,
                        DateTimeCreated,
                        DateTimeModified,
                        DateTimeProtectedExpires,
                        ArchiveFlag,
                        ArchiveMultiframe,
                        SpecificCharacterSet,
                        ConfidentialityCode,
                        IsSummaryStudy,
                        ReferencedStudyUids,
                        ParentStudyDate,
                        ParentStudyTime,
                        NumPendingStorageCommit,
                        NumFailedStorageCommit,
                        NumConflicts,
                        FacilityCode,
                        PatientAccountNumber,
                        HasMultiframe,
                        NumFrames,
                        StudyDescriptionUtf8,
                        StudyDescriptionUtf8Enc,
                        StudyDescriptionVerified,
                        ReferringPhysicianUtf8,
                        ReferringPhysicianUtf8Enc,
                        ReferringPhysicianVerified,
                        RequestingPhysicianUtf8,
                        RequestingPhysicianUtf8Enc,
                        RequestingPhysicianVerified,
                        PerformingPhysicianUtf8,
                        PerformingPhysicianUtf8Enc,
                        PerformingPhysicianVerified,
                        ReasonForStudyUtf8,
                        ReasonForStudyUtf8Enc,
                        ReasonForStudyVerified,
                        StudyCommentsUtf8,
                        StudyCommentsUtf8Enc,
                        StudyCommentsVerified,
                        StudyPatientLocation,
                        TeachingFile,
                        StudyLocked,
                        LossyCompressedStatus};
                rowProcedureListRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowProcedureListRow);
                return rowProcedureListRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProcedureListRow FindByProcedureIdObjectTypeClusterId(string ProcedureId, short ObjectType, int ClusterId) {
                return ((ProcedureListRow)(this.Rows.Find(new object[] {
                            ProcedureId,
                            ObjectType,
                            ClusterId})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProcedureListDataTable cln = ((ProcedureListDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProcedureListDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProcedureId = base.Columns["ProcedureId"];
                this.columnObjectType = base.Columns["ObjectType"];
                this.columnClusterId = base.Columns["ClusterId"];
                this.columnGroupRef = base.Columns["GroupRef"];
                this.columnStudyUid = base.Columns["StudyUid"];
                this.columnStudyId = base.Columns["StudyId"];
                this.columnRequestedProcedureId = base.Columns["RequestedProcedureId"];
                this.columnStudyDate = base.Columns["StudyDate"];
                this.columnStudyTime = base.Columns["StudyTime"];
                this.columnAccessionNumber = base.Columns["AccessionNumber"];
                this.columnDepartmentVisitNumber = base.Columns["DepartmentVisitNumber"];
                this.columnModality = base.Columns["Modality"];
                this.columnStationName = base.Columns["StationName"];
                this.columnSourceCallingTitle = base.Columns["SourceCallingTitle"];
                this.columnSourceCalledTitle = base.Columns["SourceCalledTitle"];
                this.columnBodyPartExamined = base.Columns["BodyPartExamined"];
                this.columnBranchOfService = base.Columns["BranchOfService"];
                this.columnMilitaryRank = base.Columns["MilitaryRank"];
                this.columnPatientAge = base.Columns["PatientAge"];
                this.columnSpecialty = base.Columns["Specialty"];
                this.columnBodyPart = base.Columns["BodyPart"];
                this.columnReasonForStudy = base.Columns["ReasonForStudy"];
                this.columnReferringPhysician = base.Columns["ReferringPhysician"];
                this.columnPerformingPhysician = base.Columns["PerformingPhysician"];
                this.columnPhysicianReadingStudy = base.Columns["PhysicianReadingStudy"];
                this.columnOperatorName = base.Columns["OperatorName"];
                this.columnRequestedProcedureCode = base.Columns["RequestedProcedureCode"];
                this.columnRequestingPhysician = base.Columns["RequestingPhysician"];
                this.columnRequestingService = base.Columns["RequestingService"];
                this.columnStudyComments = base.Columns["StudyComments"];
                this.columnStudyDescription = base.Columns["StudyDescription"];
                this.columnAdmittingDiagDescription = base.Columns["AdmittingDiagDescription"];
                this.columnStudyPriorityId = base.Columns["StudyPriorityId"];
                this.columnStudyStatusId = base.Columns["StudyStatusId"];
                this.columnDateTimeVerified = base.Columns["DateTimeVerified"];
                this.columnDateTimeClosed = base.Columns["DateTimeClosed"];
                this.columnSummarySeriesRef = base.Columns["SummarySeriesRef"];
                this.columnNumImages = base.Columns["NumImages"];
                this.columnNumObjects = base.Columns["NumObjects"];
                this.columnNumTaggedObjects = base.Columns["NumTaggedObjects"];
                this.columnStatus = base.Columns["Status"];
                this.columnIsCached = base.Columns["IsCached"];
                this.columnInstitutionName = base.Columns["InstitutionName"];
                this.columnInstitutionalDepartmentName = base.Columns["InstitutionalDepartmentName"];
                this.columnDepartmentRef = base.Columns["DepartmentRef"];
                this.columnPatientHistory = base.Columns["PatientHistory"];
                this.columnDateTimeCreated = base.Columns["DateTimeCreated"];
                this.columnDateTimeModified = base.Columns["DateTimeModified"];
                this.columnDateTimeProtectedExpires = base.Columns["DateTimeProtectedExpires"];
                this.columnArchiveFlag = base.Columns["ArchiveFlag"];
                this.columnArchiveMultiframe = base.Columns["ArchiveMultiframe"];
                this.columnSpecificCharacterSet = base.Columns["SpecificCharacterSet"];
                this.columnConfidentialityCode = base.Columns["ConfidentialityCode"];
                this.columnIsSummaryStudy = base.Columns["IsSummaryStudy"];
                this.columnReferencedStudyUids = base.Columns["ReferencedStudyUids"];
                this.columnParentStudyDate = base.Columns["ParentStudyDate"];
                this.columnParentStudyTime = base.Columns["ParentStudyTime"];
                this.columnNumPendingStorageCommit = base.Columns["NumPendingStorageCommit"];
                this.columnNumFailedStorageCommit = base.Columns["NumFailedStorageCommit"];
                this.columnNumConflicts = base.Columns["NumConflicts"];
                this.columnFacilityCode = base.Columns["FacilityCode"];
                this.columnPatientAccountNumber = base.Columns["PatientAccountNumber"];
                this.columnHasMultiframe = base.Columns["HasMultiframe"];
                this.columnNumFrames = base.Columns["NumFrames"];
                this.columnStudyDescriptionUtf8 = base.Columns["StudyDescriptionUtf8"];
                this.columnStudyDescriptionUtf8Enc = base.Columns["StudyDescriptionUtf8Enc"];
                this.columnStudyDescriptionVerified = base.Columns["StudyDescriptionVerified"];
                this.columnReferringPhysicianUtf8 = base.Columns["ReferringPhysicianUtf8"];
                this.columnReferringPhysicianUtf8Enc = base.Columns["ReferringPhysicianUtf8Enc"];
                this.columnReferringPhysicianVerified = base.Columns["ReferringPhysicianVerified"];
                this.columnRequestingPhysicianUtf8 = base.Columns["RequestingPhysicianUtf8"];
                this.columnRequestingPhysicianUtf8Enc = base.Columns["RequestingPhysicianUtf8Enc"];
                this.columnRequestingPhysicianVerified = base.Columns["RequestingPhysicianVerified"];
                this.columnPerformingPhysicianUtf8 = base.Columns["PerformingPhysicianUtf8"];
                this.columnPerformingPhysicianUtf8Enc = base.Columns["PerformingPhysicianUtf8Enc"];
                this.columnPerformingPhysicianVerified = base.Columns["PerformingPhysicianVerified"];
                this.columnReasonForStudyUtf8 = base.Columns["ReasonForStudyUtf8"];
                this.columnReasonForStudyUtf8Enc = base.Columns["ReasonForStudyUtf8Enc"];
                this.columnReasonForStudyVerified = base.Columns["ReasonForStudyVerified"];
                this.columnStudyCommentsUtf8 = base.Columns["StudyCommentsUtf8"];
                this.columnStudyCommentsUtf8Enc = base.Columns["StudyCommentsUtf8Enc"];
                this.columnStudyCommentsVerified = base.Columns["StudyCommentsVerified"];
                this.columnStudyPatientLocation = base.Columns["StudyPatientLocation"];
                this.columnTeachingFile = base.Columns["TeachingFile"];
                this.columnStudyLocked = base.Columns["StudyLocked"];
                this.columnLossyCompressedStatus = base.Columns["LossyCompressedStatus"];
            }

        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ActivityDataTable : global::System.Data.TypedTableBase<ActivityRow> {

            private global::System.Data.DataColumn columnId;

            private global::System.Data.DataColumn columnStatus;

            private global::System.Data.DataColumn columnUserId;

            private global::System.Data.DataColumn columnObjectId;

            private global::System.Data.DataColumn columnObjectType;

            private global::System.Data.DataColumn columnClusterId;

            private global::System.Data.DataColumn columnActivityDate;

            private global::System.Data.DataColumn columnUserSource;

            private global::System.Data.DataColumn columnExpiry;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ActivityDataTable() {
                this.TableName = "Activity";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ActivityDataTable(global::System.Data.DataTable table) {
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
            protected ActivityDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IdColumn {
                get {
                    return this.columnId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StatusColumn {
                get {
                    return this.columnStatus;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectIdColumn {
                get {
                    return this.columnObjectId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectTypeColumn {
                get {
                    return this.columnObjectType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClusterIdColumn {
                get {
                    return this.columnClusterId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ActivityDateColumn {
                get {
                    return this.columnActivityDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UserSourceColumn {
                get {
                    return this.columnUserSource;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ExpiryColumn {
                get {
                    return this.columnExpiry;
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
            public ActivityRow this[int index] {
                get {
                    return ((ActivityRow)(this.Rows[index]));
                }
            }
            
            public event ActivityRowChangeEventHandler ActivityRowChanging;
            
            public event ActivityRowChangeEventHandler ActivityRowChanged;
            
            public event ActivityRowChangeEventHandler ActivityRowDeleting;
            
            public event ActivityRowChangeEventHandler ActivityRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddActivityRow(ActivityRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ActivityRow AddActivityRow(int Id, string Status, string UserId, string ObjectId, short ObjectType, int ClusterId, global::System.DateTime ActivityDate, string UserSource, global::System.DateTime Expiry) {
                ActivityRow rowActivityRow = ((ActivityRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Id,
                        Status,
                        UserId,
                        ObjectId,
                        ObjectType,
                        ClusterId,
                        ActivityDate,
                        UserSource,
                        Expiry};
                rowActivityRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowActivityRow);
                return rowActivityRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ActivityDataTable cln = ((ActivityDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ActivityDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnId = base.Columns["Id"];
                this.columnStatus = base.Columns["Status"];
                this.columnUserId = base.Columns["UserId"];
                this.columnObjectId = base.Columns["ObjectId"];
                this.columnObjectType = base.Columns["ObjectType"];
                this.columnClusterId = base.Columns["ClusterId"];
                this.columnActivityDate = base.Columns["ActivityDate"];
                this.columnUserSource = base.Columns["UserSource"];
                this.columnExpiry = base.Columns["Expiry"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnId = new global::System.Data.DataColumn("Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnId);
                this.columnStatus = new global::System.Data.DataColumn("Status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStatus);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.columnObjectId = new global::System.Data.DataColumn("ObjectId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectId);
                this.columnObjectType = new global::System.Data.DataColumn("ObjectType", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectType);
                this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClusterId);
                this.columnActivityDate = new global::System.Data.DataColumn("ActivityDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivityDate);
                this.columnUserSource = new global::System.Data.DataColumn("UserSource", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserSource);
                this.columnExpiry = new global::System.Data.DataColumn("Expiry", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpiry);
                this.columnId.AllowDBNull = false;
                this.columnObjectId.AllowDBNull = false;
                this.columnObjectType.AllowDBNull = false;
                this.columnClusterId.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ActivityRow NewActivityRow() {
                return ((ActivityRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ActivityRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ActivityRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ActivityRowChanged != null)) {
                    this.ActivityRowChanged(this, new ActivityRowChangeEvent(((ActivityRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ActivityRowChanging != null)) {
                    this.ActivityRowChanging(this, new ActivityRowChangeEvent(((ActivityRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ActivityRowDeleted != null)) {
                    this.ActivityRowDeleted(this, new ActivityRowChangeEvent(((ActivityRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ActivityRowDeleting != null)) {
                    this.ActivityRowDeleting(this, new ActivityRowChangeEvent(((ActivityRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveActivityRow(ActivityRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class PatientDataTable : global::System.Data.TypedTableBase<PatientRow> {

            private global::System.Data.DataColumn columnId;

            private global::System.Data.DataColumn columnObjectId;

            private global::System.Data.DataColumn columnObjectType;

            private global::System.Data.DataColumn columnClusterId;

            private global::System.Data.DataColumn columnUid;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnBirthDate;

            private global::System.Data.DataColumn columnSex;

            private global::System.Data.DataColumn columnOtherPatientIds;

            private global::System.Data.DataColumn columnGlobalPatientId;

            private global::System.Data.DataColumn columnCurrentPatientLocation;

            private global::System.Data.DataColumn columnNameUtf8;

            private global::System.Data.DataColumn columnNameUtf8Enc;

            private global::System.Data.DataColumn columnNameVerified;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PatientDataTable() {
                this.TableName = "Patient";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PatientDataTable(global::System.Data.DataTable table) {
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
            protected PatientDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IdColumn {
                get {
                    return this.columnId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectIdColumn {
                get {
                    return this.columnObjectId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ObjectTypeColumn {
                get {
                    return this.columnObjectType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClusterIdColumn {
                get {
                    return this.columnClusterId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UidColumn {
                get {
                    return this.columnUid;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BirthDateColumn {
                get {
                    return this.columnBirthDate;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SexColumn {
                get {
                    return this.columnSex;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OtherPatientIdsColumn {
                get {
                    return this.columnOtherPatientIds;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GlobalPatientIdColumn {
                get {
                    return this.columnGlobalPatientId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CurrentPatientLocationColumn {
                get {
                    return this.columnCurrentPatientLocation;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameUtf8Column {
                get {
                    return this.columnNameUtf8;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameUtf8EncColumn {
                get {
                    return this.columnNameUtf8Enc;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameVerifiedColumn {
                get {
                    return this.columnNameVerified;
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
            public PatientRow this[int index] {
                get {
                    return ((PatientRow)(this.Rows[index]));
                }
            }
            
            public event PatientRowChangeEventHandler PatientRowChanging;
            
            public event PatientRowChangeEventHandler PatientRowChanged;
            
            public event PatientRowChangeEventHandler PatientRowDeleting;
            
            public event PatientRowChangeEventHandler PatientRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPatientRow(PatientRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PatientRow AddPatientRow(string Id, string ObjectId, short ObjectType, int ClusterId, string Uid, string Name, string BirthDate, string Sex, string OtherPatientIds, string GlobalPatientId, string CurrentPatientLocation, string NameUtf8, string NameUtf8Enc, string NameVerified) {
                PatientRow rowPatientRow = ((PatientRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Id,
                        ObjectId,
                        ObjectType,
                        ClusterId,
                        Uid,
                        Name,
                        BirthDate,
                        Sex,
                        OtherPatientIds,
                        GlobalPatientId,
                        CurrentPatientLocation,
                        NameUtf8,
                        NameUtf8Enc,
                        NameVerified};
                rowPatientRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPatientRow);
                return rowPatientRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PatientDataTable cln = ((PatientDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PatientDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnId = base.Columns["Id"];
                this.columnObjectId = base.Columns["ObjectId"];
                this.columnObjectType = base.Columns["ObjectType"];
                this.columnClusterId = base.Columns["ClusterId"];
                this.columnUid = base.Columns["Uid"];
                this.columnName = base.Columns["Name"];
                this.columnBirthDate = base.Columns["BirthDate"];
                this.columnSex = base.Columns["Sex"];
                this.columnOtherPatientIds = base.Columns["OtherPatientIds"];
                this.columnGlobalPatientId = base.Columns["GlobalPatientId"];
                this.columnCurrentPatientLocation = base.Columns["CurrentPatientLocation"];
                this.columnNameUtf8 = base.Columns["NameUtf8"];
                this.columnNameUtf8Enc = base.Columns["NameUtf8Enc"];
                this.columnNameVerified = base.Columns["NameVerified"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnId = new global::System.Data.DataColumn("Id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnId);
                this.columnObjectId = new global::System.Data.DataColumn("ObjectId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectId);
                this.columnObjectType = new global::System.Data.DataColumn("ObjectType", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnObjectType);
                this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClusterId);
                this.columnUid = new global::System.Data.DataColumn("Uid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUid);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnBirthDate = new global::System.Data.DataColumn("BirthDate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBirthDate);
                this.columnSex = new global::System.Data.DataColumn("Sex", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSex);
                this.columnOtherPatientIds = new global::System.Data.DataColumn("OtherPatientIds", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOtherPatientIds);
                this.columnGlobalPatientId = new global::System.Data.DataColumn("GlobalPatientId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalPatientId);
                this.columnCurrentPatientLocation = new global::System.Data.DataColumn("CurrentPatientLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentPatientLocation);
                this.columnNameUtf8 = new global::System.Data.DataColumn("NameUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNameUtf8);
                this.columnNameUtf8Enc = new global::System.Data.DataColumn("NameUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNameUtf8Enc);
                this.columnNameVerified = new global::System.Data.DataColumn("NameVerified", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNameVerified);
                this.columnId.AllowDBNull = false;
                this.columnObjectId.AllowDBNull = false;
                this.columnObjectType.AllowDBNull = false;
                this.columnClusterId.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PatientRow NewPatientRow() {
                return ((PatientRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PatientRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PatientRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PatientRowChanged != null)) {
                    this.PatientRowChanged(this, new PatientRowChangeEvent(((PatientRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PatientRowChanging != null)) {
                    this.PatientRowChanging(this, new PatientRowChangeEvent(((PatientRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PatientRowDeleted != null)) {
                    this.PatientRowDeleted(this, new PatientRowChangeEvent(((PatientRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PatientRowDeleting != null)) {
                    this.PatientRowDeleting(this, new PatientRowChangeEvent(((PatientRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePatientRow(PatientRow row) {
                this.Rows.Remove(row);
            }
        }

        public partial class ProcedureListRow {
            private ProcedureListDataTable tableProcedureList;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProcedureListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProcedureList = ((ProcedureListDataTable)(this.Table));
            }

        }

    }

}

#pragma warning restore 1591
