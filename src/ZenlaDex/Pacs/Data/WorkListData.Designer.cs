namespace ZenlaDex.Pacs.Data {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class WorkListData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class WorkListDataTable : global::System.Data.TypedTableBase<WorkListRow> {
            
            private global::System.Data.DataColumn columnObjectId;
            
            private global::System.Data.DataColumn columnObjectType;
            
            private global::System.Data.DataColumn columnClusterId;
            
            private global::System.Data.DataColumn columnName;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListDataTable() {
                this.TableName = "WorkList";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WorkListDataTable(global::System.Data.DataTable table) {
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
            protected WorkListDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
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
            public WorkListRow this[int index] {
                get {
                    return ((WorkListRow)(this.Rows[index]));
                }
            }
            
            public event WorkListRowChangeEventHandler WorkListRowChanging;

            public event WorkListRowChangeEventHandler WorkListRowChanged;

            public event WorkListRowChangeEventHandler WorkListRowDeleting;

            public event WorkListRowChangeEventHandler WorkListRowDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWorkListRow(WorkListRow row) {
                this.Rows.Add(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ProcedureListDataTable : global::System.Data.TypedTableBase<ProcedureListRow> {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProcedureId = new global::System.Data.DataColumn("ProcedureId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcedureId);
                this.columnObjectType = new global::System.Data.DataColumn("ObjectType", typeof(short), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnObjectType);
                    this.columnClusterId = new global::System.Data.DataColumn("ClusterId", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnClusterId);
                    this.columnGroupRef = new global::System.Data.DataColumn("GroupRef", typeof(long), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnGroupRef);
                    this.columnStudyUid = new global::System.Data.DataColumn("StudyUid", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyUid);
                    this.columnStudyId = new global::System.Data.DataColumn("StudyId", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyId);
                    this.columnRequestedProcedureId = new global::System.Data.DataColumn("RequestedProcedureId", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestedProcedureId);
                    this.columnStudyDate = new global::System.Data.DataColumn("StudyDate", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyDate);
                    this.columnStudyTime = new global::System.Data.DataColumn("StudyTime", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyTime);
                    this.columnAccessionNumber = new global::System.Data.DataColumn("AccessionNumber", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnAccessionNumber);
                    this.columnDepartmentVisitNumber = new global::System.Data.DataColumn("DepartmentVisitNumber", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDepartmentVisitNumber);
                    this.columnModality = new global::System.Data.DataColumn("Modality", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnModality);
                    this.columnStationName = new global::System.Data.DataColumn("StationName", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStationName);
                    this.columnSourceCallingTitle = new global::System.Data.DataColumn("SourceCallingTitle", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnSourceCallingTitle);
                    this.columnSourceCalledTitle = new global::System.Data.DataColumn("SourceCalledTitle", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnSourceCalledTitle);
                    this.columnBodyPartExamined = new global::System.Data.DataColumn("BodyPartExamined", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnBodyPartExamined);
                    this.columnBranchOfService = new global::System.Data.DataColumn("BranchOfService", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnBranchOfService);
                    this.columnMilitaryRank = new global::System.Data.DataColumn("MilitaryRank", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnMilitaryRank);
                    this.columnPatientAge = new global::System.Data.DataColumn("PatientAge", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPatientAge);
                    this.columnSpecialty = new global::System.Data.DataColumn("Specialty", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnSpecialty);
                    this.columnBodyPart = new global::System.Data.DataColumn("BodyPart", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnBodyPart);
                    this.columnReasonForStudy = new global::System.Data.DataColumn("ReasonForStudy", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReasonForStudy);
                    this.columnReferringPhysician = new global::System.Data.DataColumn("ReferringPhysician", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReferringPhysician);
                    this.columnPerformingPhysician = new global::System.Data.DataColumn("PerformingPhysician", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPerformingPhysician);
                    this.columnPhysicianReadingStudy = new global::System.Data.DataColumn("PhysicianReadingStudy", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPhysicianReadingStudy);
                    this.columnOperatorName = new global::System.Data.DataColumn("OperatorName", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnOperatorName);
                    this.columnRequestedProcedureCode = new global::System.Data.DataColumn("RequestedProcedureCode", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestedProcedureCode);
                    this.columnRequestingPhysician = new global::System.Data.DataColumn("RequestingPhysician", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestingPhysician);
                    this.columnRequestingService = new global::System.Data.DataColumn("RequestingService", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestingService);
                    this.columnStudyComments = new global::System.Data.DataColumn("StudyComments", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyComments);
                    this.columnStudyDescription = new global::System.Data.DataColumn("StudyDescription", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyDescription);
                    this.columnAdmittingDiagDescription = new global::System.Data.DataColumn("AdmittingDiagDescription", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnAdmittingDiagDescription);
                    this.columnStudyPriorityId = new global::System.Data.DataColumn("StudyPriorityId", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyPriorityId);
                    this.columnStudyStatusId = new global::System.Data.DataColumn("StudyStatusId", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyStatusId);
                    this.columnDateTimeVerified = new global::System.Data.DataColumn("DateTimeVerified", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDateTimeVerified);
                    this.columnDateTimeClosed = new global::System.Data.DataColumn("DateTimeClosed", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDateTimeClosed);
                    this.columnSummarySeriesRef = new global::System.Data.DataColumn("SummarySeriesRef", typeof(long), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnSummarySeriesRef);
                    this.columnNumImages = new global::System.Data.DataColumn("NumImages", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumImages);
                    this.columnNumObjects = new global::System.Data.DataColumn("NumObjects", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumObjects);
                    this.columnNumTaggedObjects = new global::System.Data.DataColumn("NumTaggedObjects", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumTaggedObjects);
                    this.columnStatus = new global::System.Data.DataColumn("Status", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStatus);
                    this.columnIsCached = new global::System.Data.DataColumn("IsCached", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnIsCached);
                    this.columnInstitutionName = new global::System.Data.DataColumn("InstitutionName", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnInstitutionName);
                    this.columnInstitutionalDepartmentName = new global::System.Data.DataColumn("InstitutionalDepartmentName", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnInstitutionalDepartmentName);
                    this.columnDepartmentRef = new global::System.Data.DataColumn("DepartmentRef", typeof(long), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDepartmentRef);
                    this.columnPatientHistory = new global::System.Data.DataColumn("PatientHistory", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPatientHistory);
                    this.columnDateTimeCreated = new global::System.Data.DataColumn("DateTimeCreated", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDateTimeCreated);
                    this.columnDateTimeModified = new global::System.Data.DataColumn("DateTimeModified", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDateTimeModified);
                    this.columnDateTimeProtectedExpires = new global::System.Data.DataColumn("DateTimeProtectedExpires", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnDateTimeProtectedExpires);
                    this.columnArchiveFlag = new global::System.Data.DataColumn("ArchiveFlag", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnArchiveFlag);
                    this.columnArchiveMultiframe = new global::System.Data.DataColumn("ArchiveMultiframe", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnArchiveMultiframe);
                    this.columnSpecificCharacterSet = new global::System.Data.DataColumn("SpecificCharacterSet", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnSpecificCharacterSet);
                    this.columnConfidentialityCode = new global::System.Data.DataColumn("ConfidentialityCode", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnConfidentialityCode);
                    this.columnIsSummaryStudy = new global::System.Data.DataColumn("IsSummaryStudy", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnIsSummaryStudy);
                    this.columnReferencedStudyUids = new global::System.Data.DataColumn("ReferencedStudyUids", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReferencedStudyUids);
                    this.columnParentStudyDate = new global::System.Data.DataColumn("ParentStudyDate", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnParentStudyDate);
                    this.columnParentStudyTime = new global::System.Data.DataColumn("ParentStudyTime", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnParentStudyTime);
                    this.columnNumPendingStorageCommit = new global::System.Data.DataColumn("NumPendingStorageCommit", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumPendingStorageCommit);
                    this.columnNumFailedStorageCommit = new global::System.Data.DataColumn("NumFailedStorageCommit", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumFailedStorageCommit);
                    this.columnNumConflicts = new global::System.Data.DataColumn("NumConflicts", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumConflicts);
                    this.columnFacilityCode = new global::System.Data.DataColumn("FacilityCode", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnFacilityCode);
                    this.columnPatientAccountNumber = new global::System.Data.DataColumn("PatientAccountNumber", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPatientAccountNumber);
                    this.columnHasMultiframe = new global::System.Data.DataColumn("HasMultiframe", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnHasMultiframe);
                    this.columnNumFrames = new global::System.Data.DataColumn("NumFrames", typeof(int), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnNumFrames);
                    this.columnStudyDescriptionUtf8 = new global::System.Data.DataColumn("StudyDescriptionUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyDescriptionUtf8);
                    this.columnStudyDescriptionUtf8Enc = new global::System.Data.DataColumn("StudyDescriptionUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyDescriptionUtf8Enc);
                    this.columnStudyDescriptionVerified = new global::System.Data.DataColumn("StudyDescriptionVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyDescriptionVerified);
                    this.columnReferringPhysicianUtf8 = new global::System.Data.DataColumn("ReferringPhysicianUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReferringPhysicianUtf8);
                    this.columnReferringPhysicianUtf8Enc = new global::System.Data.DataColumn("ReferringPhysicianUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReferringPhysicianUtf8Enc);
                    this.columnReferringPhysicianVerified = new global::System.Data.DataColumn("ReferringPhysicianVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReferringPhysicianVerified);
                    this.columnRequestingPhysicianUtf8 = new global::System.Data.DataColumn("RequestingPhysicianUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestingPhysicianUtf8);
                    this.columnRequestingPhysicianUtf8Enc = new global::System.Data.DataColumn("RequestingPhysicianUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestingPhysicianUtf8Enc);
                    this.columnRequestingPhysicianVerified = new global::System.Data.DataColumn("RequestingPhysicianVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnRequestingPhysicianVerified);
                    this.columnPerformingPhysicianUtf8 = new global::System.Data.DataColumn("PerformingPhysicianUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPerformingPhysicianUtf8);
                    this.columnPerformingPhysicianUtf8Enc = new global::System.Data.DataColumn("PerformingPhysicianUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPerformingPhysicianUtf8Enc);
                    this.columnPerformingPhysicianVerified = new global::System.Data.DataColumn("PerformingPhysicianVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnPerformingPhysicianVerified);
                    this.columnReasonForStudyUtf8 = new global::System.Data.DataColumn("ReasonForStudyUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReasonForStudyUtf8);
                    this.columnReasonForStudyUtf8Enc = new global::System.Data.DataColumn("ReasonForStudyUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReasonForStudyUtf8Enc);
                    this.columnReasonForStudyVerified = new global::System.Data.DataColumn("ReasonForStudyVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnReasonForStudyVerified);
                    this.columnStudyCommentsUtf8 = new global::System.Data.DataColumn("StudyCommentsUtf8", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyCommentsUtf8);
                    this.columnStudyCommentsUtf8Enc = new global::System.Data.DataColumn("StudyCommentsUtf8Enc", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyCommentsUtf8Enc);
                    this.columnStudyCommentsVerified = new global::System.Data.DataColumn("StudyCommentsVerified", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyCommentsVerified);
                    this.columnStudyPatientLocation = new global::System.Data.DataColumn("StudyPatientLocation", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyPatientLocation);
                    this.columnTeachingFile = new global::System.Data.DataColumn("TeachingFile", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnTeachingFile);
                    this.columnStudyLocked = new global::System.Data.DataColumn("StudyLocked", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnStudyLocked);
                    this.columnLossyCompressedStatus = new global::System.Data.DataColumn("LossyCompressedStatus", typeof(string), null, global::System.Data.MappingType.Element);
                        base.Columns.Add(this.columnLossyCompressedStatus);
                    this.Constraints.Add(new global::System.Data.UniqueConstraint("ProcedureListPK", new global::System.Data.DataColumn[] {
                                    this.columnProcedureId,
                                    this.columnObjectType,
                                    this.columnClusterId}, true));
                    this.columnProcedureId.AllowDBNull = false;
                    this.columnObjectType.AllowDBNull = false;
                    this.columnObjectType.DefaultValue = ((short)(1));
                    this.columnClusterId.AllowDBNull = false;
                    this.columnClusterId.DefaultValue = 1;
                    this.columnStudyUid.AllowDBNull = false;
                    this.columnDateTimeVerified.AllowDBNull = false;
                    this.columnDateTimeCreated.AllowDBNull = false;
                    this.columnDateTimeModified.AllowDBNull = false;
                        }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProcedureListRow NewProcedureListRow() {
                return ((ProcedureListRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProcedureListRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProcedureListRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ProcedureListRowChanged != null)) {
                    this.ProcedureListRowChanged(this, new ProcedureListRowChangeEvent(((ProcedureListRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ProcedureListRowChanging != null)) {
                    this.ProcedureListRowChanging(this, new ProcedureListRowChangeEvent(((ProcedureListRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ProcedureListRowDeleted != null)) {
                    this.ProcedureListRowDeleted(this, new ProcedureListRowChangeEvent(((ProcedureListRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ProcedureListRowDeleting != null)) {
                    this.ProcedureListRowDeleting(this, new ProcedureListRowChangeEvent(((ProcedureListRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveProcedureListRow(ProcedureListRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                WorkListData ds = new WorkListData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "ProcedureListDataTable";
                type.Attributes.Add(attribute2);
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
        }
    }
}
#pragma warning restore 1591
