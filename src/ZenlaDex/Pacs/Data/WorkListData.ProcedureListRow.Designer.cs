namespace ZenlaDex.Pacs.Data {
    
    
    public partial class WorkListData : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ProcedureListRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyStatusId {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyStatusId\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyStatusIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DateTimeVerified {
                get {
                    return ((int)(this[this.tableProcedureList.DateTimeVerifiedColumn]));
                }
                set {
                    this[this.tableProcedureList.DateTimeVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DateTimeClosed {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.DateTimeClosedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DateTimeClosed\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.DateTimeClosedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SummarySeriesRef {
                get {
                    try {
                        return ((long)(this[this.tableProcedureList.SummarySeriesRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SummarySeriesRef\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.SummarySeriesRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumImages {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumImagesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumImages\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumImagesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumObjects {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumObjectsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumObjects\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumObjectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumTaggedObjects {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumTaggedObjectsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumTaggedObjects\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumTaggedObjectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Status {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Status\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StatusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IsCached {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.IsCachedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsCached\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.IsCachedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string InstitutionName {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.InstitutionNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InstitutionName\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.InstitutionNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string InstitutionalDepartmentName {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.InstitutionalDepartmentNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InstitutionalDepartmentName\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.InstitutionalDepartmentNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DepartmentRef {
                get {
                    try {
                        return ((long)(this[this.tableProcedureList.DepartmentRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DepartmentRef\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.DepartmentRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PatientHistory {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.PatientHistoryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PatientHistory\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.PatientHistoryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DateTimeCreated {
                get {
                    return ((int)(this[this.tableProcedureList.DateTimeCreatedColumn]));
                }
                set {
                    this[this.tableProcedureList.DateTimeCreatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DateTimeModified {
                get {
                    return ((int)(this[this.tableProcedureList.DateTimeModifiedColumn]));
                }
                set {
                    this[this.tableProcedureList.DateTimeModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DateTimeProtectedExpires {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.DateTimeProtectedExpiresColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DateTimeProtectedExpires\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.DateTimeProtectedExpiresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ArchiveFlag {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ArchiveFlagColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ArchiveFlag\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ArchiveFlagColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ArchiveMultiframe {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ArchiveMultiframeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ArchiveMultiframe\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ArchiveMultiframeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SpecificCharacterSet {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.SpecificCharacterSetColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SpecificCharacterSet\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.SpecificCharacterSetColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ConfidentialityCode {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ConfidentialityCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConfidentialityCode\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ConfidentialityCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IsSummaryStudy {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.IsSummaryStudyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsSummaryStudy\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.IsSummaryStudyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReferencedStudyUids {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReferencedStudyUidsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReferencedStudyUids\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReferencedStudyUidsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ParentStudyDate {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ParentStudyDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentStudyDate\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ParentStudyDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ParentStudyTime {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ParentStudyTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentStudyTime\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ParentStudyTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumPendingStorageCommit {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumPendingStorageCommitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumPendingStorageCommit\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumPendingStorageCommitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumFailedStorageCommit {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumFailedStorageCommitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumFailedStorageCommit\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumFailedStorageCommitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumConflicts {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumConflictsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumConflicts\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumConflictsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FacilityCode {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.FacilityCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FacilityCode\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.FacilityCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PatientAccountNumber {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.PatientAccountNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PatientAccountNumber\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.PatientAccountNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HasMultiframe {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.HasMultiframeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasMultiframe\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.HasMultiframeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NumFrames {
                get {
                    try {
                        return ((int)(this[this.tableProcedureList.NumFramesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumFrames\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.NumFramesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyDescriptionUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyDescriptionUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyDescriptionUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyDescriptionUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyDescriptionUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyDescriptionUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyDescriptionUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyDescriptionUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyDescriptionVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyDescriptionVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyDescriptionVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyDescriptionVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReferringPhysicianUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReferringPhysicianUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReferringPhysicianUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReferringPhysicianUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReferringPhysicianUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReferringPhysicianUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReferringPhysicianUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReferringPhysicianUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReferringPhysicianVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReferringPhysicianVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReferringPhysicianVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReferringPhysicianVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RequestingPhysicianUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.RequestingPhysicianUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RequestingPhysicianUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.RequestingPhysicianUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RequestingPhysicianUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.RequestingPhysicianUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RequestingPhysicianUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.RequestingPhysicianUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RequestingPhysicianVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.RequestingPhysicianVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RequestingPhysicianVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.RequestingPhysicianVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PerformingPhysicianUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.PerformingPhysicianUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PerformingPhysicianUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.PerformingPhysicianUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PerformingPhysicianUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.PerformingPhysicianUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PerformingPhysicianUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.PerformingPhysicianUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PerformingPhysicianVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.PerformingPhysicianVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PerformingPhysicianVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.PerformingPhysicianVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReasonForStudyUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReasonForStudyUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReasonForStudyUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReasonForStudyUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReasonForStudyUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReasonForStudyUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReasonForStudyUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReasonForStudyUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ReasonForStudyVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.ReasonForStudyVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReasonForStudyVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.ReasonForStudyVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyCommentsUtf8 {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyCommentsUtf8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyCommentsUtf8\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyCommentsUtf8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyCommentsUtf8Enc {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyCommentsUtf8EncColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyCommentsUtf8Enc\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyCommentsUtf8EncColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyCommentsVerified {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyCommentsVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyCommentsVerified\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyCommentsVerifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyPatientLocation {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyPatientLocationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyPatientLocation\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyPatientLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TeachingFile {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.TeachingFileColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TeachingFile\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.TeachingFileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string StudyLocked {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.StudyLockedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StudyLocked\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.StudyLockedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LossyCompressedStatus {
                get {
                    try {
                        return ((string)(this[this.tableProcedureList.LossyCompressedStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LossyCompressedStatus\' in table \'ProcedureList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProcedureList.LossyCompressedStatusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WorkListRow WorkListRowParent {
                get {
                    return ((WorkListRow)(this.GetParentRow(this.Table.ParentRelations["WorkListProcedureList"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WorkListProcedureList"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGroupRefNull() {
                return this.IsNull(this.tableProcedureList.GroupRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGroupRefNull() {
                this[this.tableProcedureList.GroupRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyIdNull() {
                return this.IsNull(this.tableProcedureList.StudyIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyIdNull() {
                this[this.tableProcedureList.StudyIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRequestedProcedureIdNull() {
                return this.IsNull(this.tableProcedureList.RequestedProcedureIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRequestedProcedureIdNull() {
                this[this.tableProcedureList.RequestedProcedureIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyDateNull() {
                return this.IsNull(this.tableProcedureList.StudyDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyDateNull() {
                this[this.tableProcedureList.StudyDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStudyTimeNull() {
                return this.IsNull(this.tableProcedureList.StudyTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStudyTimeNull() {
                this[this.tableProcedureList.StudyTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAccessionNumberNull() {
                return this.IsNull(this.tableProcedureList.AccessionNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAccessionNumberNull() {
                this[this.tableProcedureList.AccessionNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDepartmentVisitNumberNull() {
                return this.IsNull(this.tableProcedureList.DepartmentVisitNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDepartmentVisitNumberNull() {
                this[this.tableProcedureList.DepartmentVisitNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModalityNull() {
                return this.IsNull(this.tableProcedureList.ModalityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModalityNull() {
                this[this.tableProcedureList.ModalityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStationNameNull() {
                return this.IsNull(this.tableProcedureList.StationNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStationNameNull() {
                this[this.tableProcedureList.StationNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceCallingTitleNull() {
                return this.IsNull(this.tableProcedureList.SourceCallingTitleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceCallingTitleNull() {
                this[this.tableProcedureList.SourceCallingTitleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceCalledTitleNull() {
                return this.IsNull(this.tableProcedureList.SourceCalledTitleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceCalledTitleNull() {
                this[this.tableProcedureList.SourceCalledTitleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBodyPartExaminedNull() {
                return this.IsNull(this.tableProcedureList.BodyPartExaminedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBodyPartExaminedNull() {
                this[this.tableProcedureList.BodyPartExaminedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBranchOfServiceNull() {
                return this.IsNull(this.tableProcedureList.BranchOfServiceColumn);
            }
        }
    }
}
