namespace ZenlaDex.Pacs.Data {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class WorkListData : global::System.Data.DataSet {
        /// <summary>
        /// Represents the strongly named DataRow class.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class WorkListRow : global::System.Data.DataRow {
            
            private WorkListDataTable tableWorkList;
		
#region Class level methods
            /// <summary>
            /// Initializes a new instance of the WorkListRow class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WorkListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWorkList = ((WorkListDataTable)(this.Table));
            }
		
		#endregion

            #region Class properties
            /// <summary>
            /// Gets or sets the value of the 'Name' column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableWorkList.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'WorkList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableWorkList.NameColumn] = value;
                }
            }

            /// <summary>
            /// Gets or sets the value of the 'ObjectId' column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ObjectId {
                get {
                    return ((string)(this[this.tableWorkList.ObjectIdColumn]));
                }
                set {
                    this[this.tableWorkList.ObjectIdColumn] = value;
                }
            }

            /// <summary>
            /// Gets or sets the value of the 'ObjectType' column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ObjectType {
                get {
                    return ((short)(this[this.tableWorkList.ObjectTypeColumn]));
                }
                set {
                    this[this.tableWorkList.ObjectTypeColumn] = value;
                }
            }

            /// <summary>
            /// Gets or sets the value of the 'ClusterId' column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ClusterId {
                get {
                    return ((int)(this[this.tableWorkList.ClusterIdColumn]));
                }
                set {
                    this[this.tableWorkList.ClusterIdColumn] = value;
                }
            }

            #endregion
            #region Class methods
            /// <summary>
            /// Gets a value indicating whether the 'Name' column value is DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableWorkList.NameColumn);
            }
            /// <summary>
            /// Sets the 'Name' column value as DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableWorkList.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProcedureListRow[] GetProcedureListRows() {
                if ((this.Table.ChildRelations["WorkListProcedureList"] == null)) {
                    return new ProcedureListRow[0];
                }
                else {
                    return ((ProcedureListRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListProcedureList"])));
                }
            }
				
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ActivityRow[] GetActivityRows() {
                if ((this.Table.ChildRelations["WorkListActivity"] == null)) {
                    return new ActivityRow[0];
                }
                else {
                    return ((ActivityRow[])(base.GetChildRows(this.Table.ChildRelations["WorkListActivity"])));
					}
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PatientRow[] GetPatientRows() {
                if ((this.Table.ChildRelations["WorkListPatient"] == null)) {
                    return new PatientRow[0];
                }
                else {
                    return ((PatientRow[])(this.GetChildRows(this.Table.ChildRelations["WorkListPatient"])));
                }
            }
            #endregion
        }

        public partial class ProcedureListRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBranchOfServiceNull() {
                this[this.tableProcedureList.BranchOfServiceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMilitaryRankNull() {
                return this.IsNull(this.tableProcedureList.MilitaryRankColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMilitaryRankNull() {
                this[this.tableProcedureList.MilitaryRankColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPatientAgeNull() {
                return this.IsNull(this.tableProcedureList.PatientAgeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPatientAgeNull() {
                this[this.tableProcedureList.PatientAgeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSpecialtyNull() {
                return this.IsNull(this.tableProcedureList.SpecialtyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSpecialtyNull() {
                this[this.tableProcedureList.SpecialtyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBodyPartNull() {
                return this.IsNull(this.tableProcedureList.BodyPartColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBodyPartNull() {
                this[this.tableProcedureList.BodyPartColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReasonForStudyNull() {
                return this.IsNull(this.tableProcedureList.ReasonForStudyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReasonForStudyNull() {
                this[this.tableProcedureList.ReasonForStudyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReferringPhysicianNull() {
                return this.IsNull(this.tableProcedureList.ReferringPhysicianColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReferringPhysicianNull() {
                this[this.tableProcedureList.ReferringPhysicianColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPerformingPhysicianNull() {
                return this.IsNull(this.tableProcedureList.PerformingPhysicianColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPerformingPhysicianNull() {
                this[this.tableProcedureList.PerformingPhysicianColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPhysicianReadingStudyNull() {
                return this.IsNull(this.tableProcedureList.PhysicianReadingStudyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPhysicianReadingStudyNull() {
                this[this.tableProcedureList.PhysicianReadingStudyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOperatorNameNull() {
                return this.IsNull(this.tableProcedureList.OperatorNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOperatorNameNull() {
                this[this.tableProcedureList.OperatorNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestedProcedureCodeNull() {
                return this.IsNull(this.tableProcedureList.RequestedProcedureCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestedProcedureCodeNull() {
                this[this.tableProcedureList.RequestedProcedureCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestingPhysicianNull() {
                return this.IsNull(this.tableProcedureList.RequestingPhysicianColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestingPhysicianNull() {
                this[this.tableProcedureList.RequestingPhysicianColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestingServiceNull() {
                return this.IsNull(this.tableProcedureList.RequestingServiceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestingServiceNull() {
                this[this.tableProcedureList.RequestingServiceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyCommentsNull() {
                return this.IsNull(this.tableProcedureList.StudyCommentsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyCommentsNull() {
                this[this.tableProcedureList.StudyCommentsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyDescriptionNull() {
                return this.IsNull(this.tableProcedureList.StudyDescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyDescriptionNull() {
                this[this.tableProcedureList.StudyDescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAdmittingDiagDescriptionNull() {
                return this.IsNull(this.tableProcedureList.AdmittingDiagDescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAdmittingDiagDescriptionNull() {
                this[this.tableProcedureList.AdmittingDiagDescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyPriorityIdNull() {
                return this.IsNull(this.tableProcedureList.StudyPriorityIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyPriorityIdNull() {
                this[this.tableProcedureList.StudyPriorityIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyStatusIdNull() {
                return this.IsNull(this.tableProcedureList.StudyStatusIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyStatusIdNull() {
                this[this.tableProcedureList.StudyStatusIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateTimeClosedNull() {
                return this.IsNull(this.tableProcedureList.DateTimeClosedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateTimeClosedNull() {
                this[this.tableProcedureList.DateTimeClosedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSummarySeriesRefNull() {
                return this.IsNull(this.tableProcedureList.SummarySeriesRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSummarySeriesRefNull() {
                this[this.tableProcedureList.SummarySeriesRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumImagesNull() {
                return this.IsNull(this.tableProcedureList.NumImagesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumImagesNull() {
                this[this.tableProcedureList.NumImagesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumObjectsNull() {
                return this.IsNull(this.tableProcedureList.NumObjectsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumObjectsNull() {
                this[this.tableProcedureList.NumObjectsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumTaggedObjectsNull() {
                return this.IsNull(this.tableProcedureList.NumTaggedObjectsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumTaggedObjectsNull() {
                this[this.tableProcedureList.NumTaggedObjectsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStatusNull() {
                return this.IsNull(this.tableProcedureList.StatusColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStatusNull() {
                this[this.tableProcedureList.StatusColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsCachedNull() {
                return this.IsNull(this.tableProcedureList.IsCachedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsCachedNull() {
                this[this.tableProcedureList.IsCachedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInstitutionNameNull() {
                return this.IsNull(this.tableProcedureList.InstitutionNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInstitutionNameNull() {
                this[this.tableProcedureList.InstitutionNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInstitutionalDepartmentNameNull() {
                return this.IsNull(this.tableProcedureList.InstitutionalDepartmentNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInstitutionalDepartmentNameNull() {
                this[this.tableProcedureList.InstitutionalDepartmentNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDepartmentRefNull() {
                return this.IsNull(this.tableProcedureList.DepartmentRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDepartmentRefNull() {
                this[this.tableProcedureList.DepartmentRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPatientHistoryNull() {
                return this.IsNull(this.tableProcedureList.PatientHistoryColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPatientHistoryNull() {
                this[this.tableProcedureList.PatientHistoryColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateTimeProtectedExpiresNull() {
                return this.IsNull(this.tableProcedureList.DateTimeProtectedExpiresColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateTimeProtectedExpiresNull() {
                this[this.tableProcedureList.DateTimeProtectedExpiresColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArchiveFlagNull() {
                return this.IsNull(this.tableProcedureList.ArchiveFlagColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArchiveFlagNull() {
                this[this.tableProcedureList.ArchiveFlagColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArchiveMultiframeNull() {
                return this.IsNull(this.tableProcedureList.ArchiveMultiframeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArchiveMultiframeNull() {
                this[this.tableProcedureList.ArchiveMultiframeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSpecificCharacterSetNull() {
                return this.IsNull(this.tableProcedureList.SpecificCharacterSetColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSpecificCharacterSetNull() {
                this[this.tableProcedureList.SpecificCharacterSetColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfidentialityCodeNull() {
                return this.IsNull(this.tableProcedureList.ConfidentialityCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfidentialityCodeNull() {
                this[this.tableProcedureList.ConfidentialityCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsSummaryStudyNull() {
                return this.IsNull(this.tableProcedureList.IsSummaryStudyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsSummaryStudyNull() {
                this[this.tableProcedureList.IsSummaryStudyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReferencedStudyUidsNull() {
                return this.IsNull(this.tableProcedureList.ReferencedStudyUidsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReferencedStudyUidsNull() {
                this[this.tableProcedureList.ReferencedStudyUidsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentStudyDateNull() {
                return this.IsNull(this.tableProcedureList.ParentStudyDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentStudyDateNull() {
                this[this.tableProcedureList.ParentStudyDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentStudyTimeNull() {
                return this.IsNull(this.tableProcedureList.ParentStudyTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentStudyTimeNull() {
                this[this.tableProcedureList.ParentStudyTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumPendingStorageCommitNull() {
                return this.IsNull(this.tableProcedureList.NumPendingStorageCommitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumPendingStorageCommitNull() {
                this[this.tableProcedureList.NumPendingStorageCommitColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumFailedStorageCommitNull() {
                return this.IsNull(this.tableProcedureList.NumFailedStorageCommitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumFailedStorageCommitNull() {
                this[this.tableProcedureList.NumFailedStorageCommitColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumConflictsNull() {
                return this.IsNull(this.tableProcedureList.NumConflictsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumConflictsNull() {
                this[this.tableProcedureList.NumConflictsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFacilityCodeNull() {
                return this.IsNull(this.tableProcedureList.FacilityCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFacilityCodeNull() {
                this[this.tableProcedureList.FacilityCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPatientAccountNumberNull() {
                return this.IsNull(this.tableProcedureList.PatientAccountNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPatientAccountNumberNull() {
                this[this.tableProcedureList.PatientAccountNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHasMultiframeNull() {
                return this.IsNull(this.tableProcedureList.HasMultiframeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHasMultiframeNull() {
                this[this.tableProcedureList.HasMultiframeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNumFramesNull() {
                return this.IsNull(this.tableProcedureList.NumFramesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNumFramesNull() {
                this[this.tableProcedureList.NumFramesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyDescriptionUtf8Null() {
                return this.IsNull(this.tableProcedureList.StudyDescriptionUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyDescriptionUtf8Null() {
                this[this.tableProcedureList.StudyDescriptionUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyDescriptionUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.StudyDescriptionUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyDescriptionUtf8EncNull() {
                this[this.tableProcedureList.StudyDescriptionUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyDescriptionVerifiedNull() {
                return this.IsNull(this.tableProcedureList.StudyDescriptionVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyDescriptionVerifiedNull() {
                this[this.tableProcedureList.StudyDescriptionVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReferringPhysicianUtf8Null() {
                return this.IsNull(this.tableProcedureList.ReferringPhysicianUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReferringPhysicianUtf8Null() {
                this[this.tableProcedureList.ReferringPhysicianUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReferringPhysicianUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.ReferringPhysicianUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReferringPhysicianUtf8EncNull() {
                this[this.tableProcedureList.ReferringPhysicianUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReferringPhysicianVerifiedNull() {
                return this.IsNull(this.tableProcedureList.ReferringPhysicianVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReferringPhysicianVerifiedNull() {
                this[this.tableProcedureList.ReferringPhysicianVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestingPhysicianUtf8Null() {
                return this.IsNull(this.tableProcedureList.RequestingPhysicianUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestingPhysicianUtf8Null() {
                this[this.tableProcedureList.RequestingPhysicianUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestingPhysicianUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.RequestingPhysicianUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestingPhysicianUtf8EncNull() {
                this[this.tableProcedureList.RequestingPhysicianUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestingPhysicianVerifiedNull() {
                return this.IsNull(this.tableProcedureList.RequestingPhysicianVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestingPhysicianVerifiedNull() {
                this[this.tableProcedureList.RequestingPhysicianVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPerformingPhysicianUtf8Null() {
                return this.IsNull(this.tableProcedureList.PerformingPhysicianUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPerformingPhysicianUtf8Null() {
                this[this.tableProcedureList.PerformingPhysicianUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPerformingPhysicianUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.PerformingPhysicianUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPerformingPhysicianUtf8EncNull() {
                this[this.tableProcedureList.PerformingPhysicianUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPerformingPhysicianVerifiedNull() {
                return this.IsNull(this.tableProcedureList.PerformingPhysicianVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPerformingPhysicianVerifiedNull() {
                this[this.tableProcedureList.PerformingPhysicianVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReasonForStudyUtf8Null() {
                return this.IsNull(this.tableProcedureList.ReasonForStudyUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReasonForStudyUtf8Null() {
                this[this.tableProcedureList.ReasonForStudyUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReasonForStudyUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.ReasonForStudyUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReasonForStudyUtf8EncNull() {
                this[this.tableProcedureList.ReasonForStudyUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsReasonForStudyVerifiedNull() {
                return this.IsNull(this.tableProcedureList.ReasonForStudyVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetReasonForStudyVerifiedNull() {
                this[this.tableProcedureList.ReasonForStudyVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyCommentsUtf8Null() {
                return this.IsNull(this.tableProcedureList.StudyCommentsUtf8Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyCommentsUtf8Null() {
                this[this.tableProcedureList.StudyCommentsUtf8Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyCommentsUtf8EncNull() {
                return this.IsNull(this.tableProcedureList.StudyCommentsUtf8EncColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyCommentsUtf8EncNull() {
                this[this.tableProcedureList.StudyCommentsUtf8EncColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyCommentsVerifiedNull() {
                return this.IsNull(this.tableProcedureList.StudyCommentsVerifiedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyCommentsVerifiedNull() {
                this[this.tableProcedureList.StudyCommentsVerifiedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyPatientLocationNull() {
                return this.IsNull(this.tableProcedureList.StudyPatientLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyPatientLocationNull() {
                this[this.tableProcedureList.StudyPatientLocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTeachingFileNull() {
                return this.IsNull(this.tableProcedureList.TeachingFileColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTeachingFileNull() {
                this[this.tableProcedureList.TeachingFileColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyLockedNull() {
                return this.IsNull(this.tableProcedureList.StudyLockedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyLockedNull() {
                this[this.tableProcedureList.StudyLockedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLossyCompressedStatusNull() {
                return this.IsNull(this.tableProcedureList.LossyCompressedStatusColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLossyCompressedStatusNull() {
                this[this.tableProcedureList.LossyCompressedStatusColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ActivityRow : global::System.Data.DataRow {
            
            private ActivityDataTable tableActivity;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ActivityRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableActivity = ((ActivityDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableActivity.IdColumn]));
                }
                set {
                    this[this.tableActivity.IdColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Status {
                get {
                    return ((string)(this[this.tableActivity.StatusColumn]));
				}
                set {
                    this[this.tableActivity.StatusColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UserId {
                get {
                    return ((string)(this[this.tableActivity.UserIdColumn]));
				}
                set {
                    this[this.tableActivity.UserIdColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ObjectId {
                get {
                    return ((string)(this[this.tableActivity.ObjectIdColumn]));
				}
                set {
                    this[this.tableActivity.ObjectIdColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ObjectType {
                get {
                    return ((short)(this[this.tableActivity.ObjectTypeColumn]));
				}
                set {
                    this[this.tableActivity.ObjectTypeColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ClusterId {
                get {
                    return ((int)(this[this.tableActivity.ClusterIdColumn]));
				}
                set {
                    this[this.tableActivity.ClusterIdColumn] = value;
				}
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime ActivityDate {
                get {
                    return ((global::System.DateTime)(this[this.tableActivity.ActivityDateColumn]));
				}
                set {
                    this[this.tableActivity.ActivityDateColumn] = value;
				}
            }
        }
	}
}
#pragma warning restore 1591
