/*
 * Holds study records as a strongly typed table inside a typed DataSet. Rows enter in one of two
 * ways: a caller passes a row it already built, or passes one value per column, and the method
 * packs them into an array in column order before adding the row. Clone and CreateInstance make
 * copies of the table keep this typed class rather than falling back to a plain DataTable.
 * InitVars looks up each column by name and stores it in a cached field. It has to run again on
 * every new instance, including a clone, so the typed fields point at that instance's own columns.
 * Four events are declared, one each for a row changing, changed, deleting and deleted; each stays
 * null until a handler subscribes.
 */
namespace ZenlaDex.Pacs.Data {
    public partial class WYSIWYGConfigData : global::System.Data.DataSet {
        public partial class DOSR_STUDYDataTable : global::System.Data.TypedTableBase<DOSR_STUDYRow> {
            /// <summary>
            /// Each of the four events is a field-like event typed by
            /// DOSR_STUDYRowChangeEventHandler. Its backing delegate is null while nobody is
            /// subscribed, so any code that raises it must check for null first, or it will throw a
            /// NullReferenceException on a table with no listeners.
            /// </summary>
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowChanging;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowChanged;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowDeleting;
            
            public event DOSR_STUDYRowChangeEventHandler DOSR_STUDYRowDeleted;
            
            /// <summary>
            /// Adds a row the caller has already filled. The row must come from this table's NewRow
            /// and must not be attached yet. DataRowCollection.Add throws an ArgumentException if
            /// the row belongs to another table or is already in this one.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddDOSR_STUDYRow(DOSR_STUDYRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Builds and adds a row in one call from one argument per column. Values are matched
            /// to columns by position, not by name, so the parameter order must stay exactly the
            /// same as the column ordinals. Because the two string parameters next to each other
            /// have the same type, swapping them compiles but puts each value in the other's
            /// column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DOSR_STUDYRow AddDOSR_STUDYRow(long STUDY_REF, int DATE_TIME_CREATED, int DATE_TIME_MODIFIED, string PATIENT_ID, string PATIENT_UID, string PATIENT_NAME, string PATIENT_BIRTH_DATE, string PATIENT_SEX, string OTHER_PATIENT_IDS, string GLOBAL_PATIENT_ID, string CURRENT_PATIENT_LOCATION, string STUDY_UID, string STUDY_ID, string REQUESTED_PROCEDURE_ID, string STUDY_DATE, string STUDY_TIME, string PARENT_STUDY_DATE, string PARENT_STUDY_TIME, string ACCESSION_NUMBER, string DEPARTMENT_VISIT_NUMBER, string STUDY_DESCRIPTION, string REQUESTED_PROCEDURE_CODE, string SPECIALTY, string BODY_PART, string REFERRING_PHYSICIAN, string REQUESTING_PHYSICIAN, string REQUESTING_SERVICE, string ADMITTING_DIAG_DESCRIPTION, string PATIENT_AGE, string STUDY_COMMENTS, string PATIENT_HISTORY, string REASON_FOR_STUDY, string REFERENCED_STUDY_UIDS, string PERFORMING_PHYSICIAN, string OPERATOR_NAME, string PHYSICIAN_READING_STUDY, string STATION_NAME, string INSTITUTION_NAME, string INSTITUTIONAL_DEPARTMENT_NAME, long DEPARTMENT_REF, string MILITARY_RANK, string BRANCH_OF_SERVICE, string STUDY_PRIORITY_ID, string BODY_PART_EXAMINED, string SOURCE_CALLING_TITLE, string SOURCE_CALLED_TITLE, string MODALITY, int NUM_IMAGES, int NUM_OBJECTS, int NUM_FRAMES, string HAS_MULTIFRAME, int NUM_TAGGED_OBJECTS, string STUDY_STATUS_ID, int DATE_TIME_VERIFIED, int DATE_TIME_CLOSED, int DATE_TIME_PROTECTED_EXPIRES, string STATUS, long GROUP_REF, long SUMMARY_SERIES_REF, string IS_CACHED, string ARCHIVE_FLAG, string ARCHIVE_MULTIFRAME, int NUM_PENDING_STORAGE_COMMIT, int NUM_FAILED_STORAGE_COMMIT, int NUM_CONFLICTS, string SPECIFIC_CHARACTER_SET, string CONFIDENTIALITY_CODE, string FACILITY_CODE, string PATIENT_ACCOUNT_NUMBER, string IS_SUMMARY_STUDY, string STUDY_PATIENT_LOCATION, string PATIENT_NAME_UTF8, string PATIENT_NAME_UTF8_ENC, string STUDY_DESCRIPTION_UTF8, string STUDY_DESCRIPTION_UTF8_ENC, string REFERRING_PHYSICIAN_UTF8, string REFERRING_PHYSICIAN_UTF8_ENC, string REQUESTING_PHYSICIAN_UTF8, string REQUESTING_PHYSICIAN_UTF8_ENC, string PERFORMING_PHYSICIAN_UTF8, string PERFORMING_PHYSICIAN_UTF8_ENC, string REASON_FOR_STUDY_UTF8, string STUDY_COMMENTS_UTF8, string REASON_FOR_STUDY_UTF8_ENC, string REASON_FOR_STUDY_VERIFIED, string STUDY_COMMENTS_UTF8_ENC, string STUDY_COMMENTS_VERIFIED, string TEACHING_FILE, string STUDY_LOCKED, string LOSSY_COMPRESSED_STATUS, string PATIENT_NAME_SB_UTF8, string PATIENT_NAME_ID_UTF8, string PATIENT_NAME_PH_UTF8, string REFERRING_PHYSICIAN_SB_UTF8, string REFERRING_PHYSICIAN_ID_UTF8, string REFERRING_PHYSICIAN_PH_UTF8, string REQUESTING_PHYSICIAN_SB_UTF8, string REQUESTING_PHYSICIAN_ID_UTF8, string REQUESTING_PHYSICIAN_PH_UTF8, string PERFORMING_PHYSICIAN_SB_UTF8, string PERFORMING_PHYSICIAN_ID_UTF8, string PERFORMING_PHYSICIAN_PH_UTF8) {
                // NewRow returns a detached row that already has this table's schema and default
                // values. The cast relies on this table creating DOSR_STUDYRow instances; if it
                // created any other row type, the cast would throw an InvalidCastException before
                // any value is stored.
                DOSR_STUDYRow rowDOSR_STUDYRow = ((DOSR_STUDYRow)(this.NewRow()));
                // The array lists the parameters in the same order as the signature, so each
                // element lands in the column with the same ordinal. To add, remove or reorder a
                // column, the parameter list, this array and the table's column order must all
                // change together at the same position. Otherwise every value after that point
                // shifts into the wrong column.
                object[] columnValuesArray = new object[] {
                        STUDY_REF,
                        DATE_TIME_CREATED,
                        DATE_TIME_MODIFIED,
                        PATIENT_ID,
                        PATIENT_UID,
                        PATIENT_NAME,
                        PATIENT_BIRTH_DATE,
                        PATIENT_SEX,
                        OTHER_PATIENT_IDS,
                        GLOBAL_PATIENT_ID,
                        CURRENT_PATIENT_LOCATION,
                        STUDY_UID,
                        STUDY_ID,
                        REQUESTED_PROCEDURE_ID,
                        STUDY_DATE,
                        STUDY_TIME,
                        PARENT_STUDY_DATE,
                        PARENT_STUDY_TIME,
                        ACCESSION_NUMBER,
                        DEPARTMENT_VISIT_NUMBER,
                        STUDY_DESCRIPTION,
                        REQUESTED_PROCEDURE_CODE,
                        SPECIALTY,
                        BODY_PART,
                        REFERRING_PHYSICIAN,
                        REQUESTING_PHYSICIAN,
                        REQUESTING_SERVICE,
                        ADMITTING_DIAG_DESCRIPTION,
                        PATIENT_AGE,
                        STUDY_COMMENTS,
                        PATIENT_HISTORY,
                        REASON_FOR_STUDY,
                        REFERENCED_STUDY_UIDS,
                        PERFORMING_PHYSICIAN,
                        OPERATOR_NAME,
                        PHYSICIAN_READING_STUDY,
                        STATION_NAME,
                        INSTITUTION_NAME,
                        INSTITUTIONAL_DEPARTMENT_NAME,
                        DEPARTMENT_REF,
                        MILITARY_RANK,
                        BRANCH_OF_SERVICE,
                        STUDY_PRIORITY_ID,
                        BODY_PART_EXAMINED,
                        SOURCE_CALLING_TITLE,
                        SOURCE_CALLED_TITLE,
                        MODALITY,
                        NUM_IMAGES,
                        NUM_OBJECTS,
                        NUM_FRAMES,
                        HAS_MULTIFRAME,
                        NUM_TAGGED_OBJECTS,
                        STUDY_STATUS_ID,
                        DATE_TIME_VERIFIED,
                        DATE_TIME_CLOSED,
                        DATE_TIME_PROTECTED_EXPIRES,
                        STATUS,
                        GROUP_REF,
                        SUMMARY_SERIES_REF,
                        IS_CACHED,
                        ARCHIVE_FLAG,
                        ARCHIVE_MULTIFRAME,
                        NUM_PENDING_STORAGE_COMMIT,
                        NUM_FAILED_STORAGE_COMMIT,
                        NUM_CONFLICTS,
                        SPECIFIC_CHARACTER_SET,
                        CONFIDENTIALITY_CODE,
                        FACILITY_CODE,
                        PATIENT_ACCOUNT_NUMBER,
                        IS_SUMMARY_STUDY,
                        STUDY_PATIENT_LOCATION,
                        PATIENT_NAME_UTF8,
                        PATIENT_NAME_UTF8_ENC,
                        STUDY_DESCRIPTION_UTF8,
                        STUDY_DESCRIPTION_UTF8_ENC,
                        REFERRING_PHYSICIAN_UTF8,
                        REFERRING_PHYSICIAN_UTF8_ENC,
                        REQUESTING_PHYSICIAN_UTF8,
                        REQUESTING_PHYSICIAN_UTF8_ENC,
                        PERFORMING_PHYSICIAN_UTF8,
                        PERFORMING_PHYSICIAN_UTF8_ENC,
                        REASON_FOR_STUDY_UTF8,
                        STUDY_COMMENTS_UTF8,
                        REASON_FOR_STUDY_UTF8_ENC,
                        REASON_FOR_STUDY_VERIFIED,
                        STUDY_COMMENTS_UTF8_ENC,
                        STUDY_COMMENTS_VERIFIED,
                        TEACHING_FILE,
                        STUDY_LOCKED,
                        LOSSY_COMPRESSED_STATUS,
                        PATIENT_NAME_SB_UTF8,
                        PATIENT_NAME_ID_UTF8,
                        PATIENT_NAME_PH_UTF8,
                        REFERRING_PHYSICIAN_SB_UTF8,
                        REFERRING_PHYSICIAN_ID_UTF8,
                        REFERRING_PHYSICIAN_PH_UTF8,
                        REQUESTING_PHYSICIAN_SB_UTF8,
                        REQUESTING_PHYSICIAN_ID_UTF8,
                        REQUESTING_PHYSICIAN_PH_UTF8,
                        PERFORMING_PHYSICIAN_SB_UTF8,
                        PERFORMING_PHYSICIAN_ID_UTF8,
                        PERFORMING_PHYSICIAN_PH_UTF8};
                // Setting ItemArray converts each element to its column's data type. For example,
                // the long STUDY_REF goes into the first column and the int DATE_TIME_CREATED into
                // the second. If a value cannot be converted, or the array is longer than the
                // column count, an exception is thrown while the row is still detached, so the
                // table is left unchanged.
                rowDOSR_STUDYRow.ItemArray = columnValuesArray;
                // Attaching the row is the step that checks any constraints the table carries,
                // such as uniqueness on a key column. If that check throws, the row stays detached
                // and the caller gets the exception instead of a returned row.
                this.Rows.Add(rowDOSR_STUDYRow);
                // The row is returned so the caller can read or adjust typed fields after adding
                // it. Later edits go through the live row and show up in the table immediately.
                return rowDOSR_STUDYRow;
            }
            
            /// <summary>
            /// Copies the schema but no rows. The base Clone builds the new table through
            /// CreateInstance, which is why the result can be cast back to this typed class. It
            /// then copies the columns into that new instance. InitVars must run afterwards,
            /// because the cached column fields of the new instance must point at its own Columns
            /// collection, not at this table's. Skipping that step would leave typed row accessors
            /// on the clone unable to reach the right column objects.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                DOSR_STUDYDataTable cln = ((DOSR_STUDYDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// The DataTable base class calls this whenever it needs a new empty table of the same
            /// kind, for example in Clone. Returning the typed class here is what lets the cast in
            /// Clone succeed; a plain DataTable would make that cast throw an InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new DOSR_STUDYDataTable();
            }
            
            /// <summary>
            /// Fills every cached column field by looking up the name in the table's Columns
            /// collection. It has to run after the columns exist and again on every copied
            /// instance, since the fields belong to one table and do not follow a clone. A name
            /// lookup that matches no column returns null, not an exception. So renaming a column
            /// without updating the matching string here leaves that field null, and the failure
            /// only shows up later when a typed accessor uses it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                // The lookups do not depend on each other, so their order does not matter. What
                // matters is that each string exactly matches the name the column was created
                // with.
                this.columnSTUDY_REF = base.Columns["STUDY_REF"];
                this.columnDATE_TIME_CREATED = base.Columns["DATE_TIME_CREATED"];
                this.columnDATE_TIME_MODIFIED = base.Columns["DATE_TIME_MODIFIED"];
                this.columnPATIENT_ID = base.Columns["PATIENT_ID"];
                this.columnPATIENT_UID = base.Columns["PATIENT_UID"];
                this.columnPATIENT_NAME = base.Columns["PATIENT_NAME"];
                this.columnPATIENT_BIRTH_DATE = base.Columns["PATIENT_BIRTH_DATE"];
                this.columnPATIENT_SEX = base.Columns["PATIENT_SEX"];
                this.columnOTHER_PATIENT_IDS = base.Columns["OTHER_PATIENT_IDS"];
                this.columnGLOBAL_PATIENT_ID = base.Columns["GLOBAL_PATIENT_ID"];
                this.columnCURRENT_PATIENT_LOCATION = base.Columns["CURRENT_PATIENT_LOCATION"];
                this.columnSTUDY_UID = base.Columns["STUDY_UID"];
                this.columnSTUDY_ID = base.Columns["STUDY_ID"];
                this.columnREQUESTED_PROCEDURE_ID = base.Columns["REQUESTED_PROCEDURE_ID"];
                this.columnSTUDY_DATE = base.Columns["STUDY_DATE"];
                this.columnSTUDY_TIME = base.Columns["STUDY_TIME"];
                this.columnPARENT_STUDY_DATE = base.Columns["PARENT_STUDY_DATE"];
                this.columnPARENT_STUDY_TIME = base.Columns["PARENT_STUDY_TIME"];
                this.columnACCESSION_NUMBER = base.Columns["ACCESSION_NUMBER"];
                this.columnDEPARTMENT_VISIT_NUMBER = base.Columns["DEPARTMENT_VISIT_NUMBER"];
                this.columnSTUDY_DESCRIPTION = base.Columns["STUDY_DESCRIPTION"];
                this.columnREQUESTED_PROCEDURE_CODE = base.Columns["REQUESTED_PROCEDURE_CODE"];
                this.columnSPECIALTY = base.Columns["SPECIALTY"];
                this.columnBODY_PART = base.Columns["BODY_PART"];
                this.columnREFERRING_PHYSICIAN = base.Columns["REFERRING_PHYSICIAN"];
                this.columnREQUESTING_PHYSICIAN = base.Columns["REQUESTING_PHYSICIAN"];
                this.columnREQUESTING_SERVICE = base.Columns["REQUESTING_SERVICE"];
                this.columnADMITTING_DIAG_DESCRIPTION = base.Columns["ADMITTING_DIAG_DESCRIPTION"];
                this.columnPATIENT_AGE = base.Columns["PATIENT_AGE"];
                this.columnSTUDY_COMMENTS = base.Columns["STUDY_COMMENTS"];
                this.columnPATIENT_HISTORY = base.Columns["PATIENT_HISTORY"];
                this.columnREASON_FOR_STUDY = base.Columns["REASON_FOR_STUDY"];
                this.columnREFERENCED_STUDY_UIDS = base.Columns["REFERENCED_STUDY_UIDS"];
                this.columnPERFORMING_PHYSICIAN = base.Columns["PERFORMING_PHYSICIAN"];
                this.columnOPERATOR_NAME = base.Columns["OPERATOR_NAME"];
                this.columnPHYSICIAN_READING_STUDY = base.Columns["PHYSICIAN_READING_STUDY"];
                this.columnSTATION_NAME = base.Columns["STATION_NAME"];
                this.columnINSTITUTION_NAME = base.Columns["INSTITUTION_NAME"];
                this.columnINSTITUTIONAL_DEPARTMENT_NAME = base.Columns["INSTITUTIONAL_DEPARTMENT_NAME"];
                this.columnDEPARTMENT_REF = base.Columns["DEPARTMENT_REF"];
                this.columnMILITARY_RANK = base.Columns["MILITARY_RANK"];
                this.columnBRANCH_OF_SERVICE = base.Columns["BRANCH_OF_SERVICE"];
                this.columnSTUDY_PRIORITY_ID = base.Columns["STUDY_PRIORITY_ID"];
                this.columnBODY_PART_EXAMINED = base.Columns["BODY_PART_EXAMINED"];
                this.columnSOURCE_CALLING_TITLE = base.Columns["SOURCE_CALLING_TITLE"];
                this.columnSOURCE_CALLED_TITLE = base.Columns["SOURCE_CALLED_TITLE"];
                this.columnMODALITY = base.Columns["MODALITY"];
                this.columnNUM_IMAGES = base.Columns["NUM_IMAGES"];
                this.columnNUM_OBJECTS = base.Columns["NUM_OBJECTS"];
                this.columnNUM_FRAMES = base.Columns["NUM_FRAMES"];
                this.columnHAS_MULTIFRAME = base.Columns["HAS_MULTIFRAME"];
                this.columnNUM_TAGGED_OBJECTS = base.Columns["NUM_TAGGED_OBJECTS"];
                this.columnSTUDY_STATUS_ID = base.Columns["STUDY_STATUS_ID"];
                this.columnDATE_TIME_VERIFIED = base.Columns["DATE_TIME_VERIFIED"];
                this.columnDATE_TIME_CLOSED = base.Columns["DATE_TIME_CLOSED"];
                this.columnDATE_TIME_PROTECTED_EXPIRES = base.Columns["DATE_TIME_PROTECTED_EXPIRES"];
                this.columnSTATUS = base.Columns["STATUS"];
                this.columnGROUP_REF = base.Columns["GROUP_REF"];
                this.columnSUMMARY_SERIES_REF = base.Columns["SUMMARY_SERIES_REF"];
                this.columnIS_CACHED = base.Columns["IS_CACHED"];
                this.columnARCHIVE_FLAG = base.Columns["ARCHIVE_FLAG"];
                this.columnARCHIVE_MULTIFRAME = base.Columns["ARCHIVE_MULTIFRAME"];
                this.columnNUM_PENDING_STORAGE_COMMIT = base.Columns["NUM_PENDING_STORAGE_COMMIT"];
                this.columnNUM_FAILED_STORAGE_COMMIT = base.Columns["NUM_FAILED_STORAGE_COMMIT"];
                this.columnNUM_CONFLICTS = base.Columns["NUM_CONFLICTS"];
                this.columnSPECIFIC_CHARACTER_SET = base.Columns["SPECIFIC_CHARACTER_SET"];
                this.columnCONFIDENTIALITY_CODE = base.Columns["CONFIDENTIALITY_CODE"];
                this.columnFACILITY_CODE = base.Columns["FACILITY_CODE"];
                this.columnPATIENT_ACCOUNT_NUMBER = base.Columns["PATIENT_ACCOUNT_NUMBER"];
                this.columnIS_SUMMARY_STUDY = base.Columns["IS_SUMMARY_STUDY"];
                this.columnSTUDY_PATIENT_LOCATION = base.Columns["STUDY_PATIENT_LOCATION"];
                // The names ending in UTF8 and UTF8_ENC come in pairs per subject, such as the
                // patient name or study description. Each name is still looked up by itself, so
                // adding one column of a pair without adding the other leaves only the missing one
                // null.
                this.columnPATIENT_NAME_UTF8 = base.Columns["PATIENT_NAME_UTF8"];
                this.columnPATIENT_NAME_UTF8_ENC = base.Columns["PATIENT_NAME_UTF8_ENC"];
                this.columnSTUDY_DESCRIPTION_UTF8 = base.Columns["STUDY_DESCRIPTION_UTF8"];
                this.columnSTUDY_DESCRIPTION_UTF8_ENC = base.Columns["STUDY_DESCRIPTION_UTF8_ENC"];
                this.columnREFERRING_PHYSICIAN_UTF8 = base.Columns["REFERRING_PHYSICIAN_UTF8"];
                this.columnREFERRING_PHYSICIAN_UTF8_ENC = base.Columns["REFERRING_PHYSICIAN_UTF8_ENC"];
                this.columnREQUESTING_PHYSICIAN_UTF8 = base.Columns["REQUESTING_PHYSICIAN_UTF8"];
                this.columnREQUESTING_PHYSICIAN_UTF8_ENC = base.Columns["REQUESTING_PHYSICIAN_UTF8_ENC"];
                this.columnPERFORMING_PHYSICIAN_UTF8 = base.Columns["PERFORMING_PHYSICIAN_UTF8"];
                this.columnPERFORMING_PHYSICIAN_UTF8_ENC = base.Columns["PERFORMING_PHYSICIAN_UTF8_ENC"];
                this.columnREASON_FOR_STUDY_UTF8 = base.Columns["REASON_FOR_STUDY_UTF8"];
                this.columnSTUDY_COMMENTS_UTF8 = base.Columns["STUDY_COMMENTS_UTF8"];
                this.columnREASON_FOR_STUDY_UTF8_ENC = base.Columns["REASON_FOR_STUDY_UTF8_ENC"];
                this.columnREASON_FOR_STUDY_VERIFIED = base.Columns["REASON_FOR_STUDY_VERIFIED"];
                this.columnSTUDY_COMMENTS_UTF8_ENC = base.Columns["STUDY_COMMENTS_UTF8_ENC"];
                this.columnSTUDY_COMMENTS_VERIFIED = base.Columns["STUDY_COMMENTS_VERIFIED"];
                this.columnTEACHING_FILE = base.Columns["TEACHING_FILE"];
                this.columnSTUDY_LOCKED = base.Columns["STUDY_LOCKED"];
                this.columnLOSSY_COMPRESSED_STATUS = base.Columns["LOSSY_COMPRESSED_STATUS"];
                // The SB_UTF8, ID_UTF8 and PH_UTF8 groups repeat the same three suffixes for the
                // patient name and for each of the three physician roles. When adding a role,
                // write all three lookups so the fields stay consistent with the columns that
                // exist.
                this.columnPATIENT_NAME_SB_UTF8 = base.Columns["PATIENT_NAME_SB_UTF8"];
                this.columnPATIENT_NAME_ID_UTF8 = base.Columns["PATIENT_NAME_ID_UTF8"];
                this.columnPATIENT_NAME_PH_UTF8 = base.Columns["PATIENT_NAME_PH_UTF8"];
                this.columnREFERRING_PHYSICIAN_SB_UTF8 = base.Columns["REFERRING_PHYSICIAN_SB_UTF8"];
                this.columnREFERRING_PHYSICIAN_ID_UTF8 = base.Columns["REFERRING_PHYSICIAN_ID_UTF8"];
                this.columnREFERRING_PHYSICIAN_PH_UTF8 = base.Columns["REFERRING_PHYSICIAN_PH_UTF8"];
                this.columnREQUESTING_PHYSICIAN_SB_UTF8 = base.Columns["REQUESTING_PHYSICIAN_SB_UTF8"];
                this.columnREQUESTING_PHYSICIAN_ID_UTF8 = base.Columns["REQUESTING_PHYSICIAN_ID_UTF8"];
                this.columnREQUESTING_PHYSICIAN_PH_UTF8 = base.Columns["REQUESTING_PHYSICIAN_PH_UTF8"];
                this.columnPERFORMING_PHYSICIAN_SB_UTF8 = base.Columns["PERFORMING_PHYSICIAN_SB_UTF8"];
                this.columnPERFORMING_PHYSICIAN_ID_UTF8 = base.Columns["PERFORMING_PHYSICIAN_ID_UTF8"];
                // This is the last lookup. After this point, every cached field either refers to a
                // column of this table or is null because its name was not found.
                this.columnPERFORMING_PHYSICIAN_PH_UTF8 = base.Columns["PERFORMING_PHYSICIAN_PH_UTF8"];
            }
        }
    }
}


#pragma warning restore 1591
