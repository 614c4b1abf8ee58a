/*
 * Defines a typed DataSet with one table, PresetDisplayList. Its rows describe print presets for
 * display: printer name and ref, preset name and ref, color and mono default flags for printer and
 * preset, color type, station, format, a user flag and the owner. The table class fixes the
 * thirteen columns and their types, and the row class wraps each column in a typed property.
 * String properties turn DBNull into null, while long and bool properties throw
 * StrongTypingException on DBNull, so those columns must be set before they are read.
 */
namespace ZenlaDex.ConfigArea.Presets {
    
    /// <summary>
    /// The print presets list of the preset configuration: one row per preset with its printer,
    /// its format and whose it is (system or user).
    /// </summary>
    [global::System.Serializable()]
    [global::System.Xml.Serialization.XmlRootAttribute("PresetsData")]
    public partial class PresetsData : global::System.Data.DataSet {
        
        /// <summary>
        /// Set once by the constructor; the property hands out this same table each time.
        /// </summary>
        private PresetDisplayListDataTable tablePresetDisplayList;
        
        public PresetsData() {
            // DataSetName and Namespace give the root element name and XML namespace used when the
            // set is written or read as XML.
            this.DataSetName = "PresetsData";
            this.Namespace = "http://www.tempuri.org/PresetsData.xsd";
            // The constructor creates and adds the only table defined here, so PresetDisplayList
            // is usable straight after construction.
            this.tablePresetDisplayList = new PresetDisplayListDataTable();
            base.Tables.Add(this.tablePresetDisplayList);
        }
        
        public PresetDisplayListDataTable PresetDisplayList {
            get { return this.tablePresetDisplayList; }
        }
        
        [global::System.Serializable()]
        public partial class PresetDisplayListDataTable : global::System.Data.TypedTableBase<PresetDisplayListRow> {
            
            /// <summary>
            /// One field per column, so the typed accessors and row properties reach a column
            /// directly instead of looking it up by name.
            /// </summary>
            private global::System.Data.DataColumn columnPrinterName;
            private global::System.Data.DataColumn columnPrinterAeRef;
            private global::System.Data.DataColumn columnPrinterColorDefault;
            private global::System.Data.DataColumn columnPrinterMonoDefault;
            private global::System.Data.DataColumn columnPresetName;
            private global::System.Data.DataColumn columnPresetRef;
            private global::System.Data.DataColumn columnPresetColorDefault;
            private global::System.Data.DataColumn columnPresetMonoDefault;
            private global::System.Data.DataColumn columnColorType;
            private global::System.Data.DataColumn columnStation;
            private global::System.Data.DataColumn columnFormat;
            private global::System.Data.DataColumn columnUser;
            private global::System.Data.DataColumn columnOwner;
            
            public PresetDisplayListDataTable() {
                // The table name is the element name of each row when the set is written as XML.
                this.TableName = "PresetDisplayList";
                // Columns are added in this order, so their ordinals run from 0 for PrinterName to
                // 12 for Owner. Every column is mapped as an XML element, allows DBNull and has no
                // default, so a row fresh from NewPresetDisplayListRow holds DBNull everywhere.
                this.columnPrinterName = new global::System.Data.DataColumn("PrinterName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterName);
                // PrinterAeRef and PresetRef are long columns, so their row properties throw
                // rather than return a value while they hold DBNull.
                this.columnPrinterAeRef = new global::System.Data.DataColumn("PrinterAeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterAeRef);
                this.columnPrinterColorDefault = new global::System.Data.DataColumn("PrinterColorDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterColorDefault);
                this.columnPrinterMonoDefault = new global::System.Data.DataColumn("PrinterMonoDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterMonoDefault);
                this.columnPresetName = new global::System.Data.DataColumn("PresetName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresetName);
                this.columnPresetRef = new global::System.Data.DataColumn("PresetRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresetRef);
                this.columnPresetColorDefault = new global::System.Data.DataColumn("PresetColorDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresetColorDefault);
                this.columnPresetMonoDefault = new global::System.Data.DataColumn("PresetMonoDefault", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresetMonoDefault);
                this.columnColorType = new global::System.Data.DataColumn("ColorType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnColorType);
                this.columnStation = new global::System.Data.DataColumn("Station", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStation);
                this.columnFormat = new global::System.Data.DataColumn("Format", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormat);
                this.columnUser = new global::System.Data.DataColumn("User", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUser);
                this.columnOwner = new global::System.Data.DataColumn("Owner", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwner);
            }
            
            /// <summary>
            /// The column properties hand out the cached DataColumn objects, for example to bind a
            /// grid column or to call IsNull on a row.
            /// </summary>
            public global::System.Data.DataColumn PrinterNameColumn {
                get { return this.columnPrinterName; }
            }
            
            public global::System.Data.DataColumn PrinterAeRefColumn {
                get { return this.columnPrinterAeRef; }
            }
            
            public global::System.Data.DataColumn PrinterColorDefaultColumn {
                get { return this.columnPrinterColorDefault; }
            }
            
            public global::System.Data.DataColumn PrinterMonoDefaultColumn {
                get { return this.columnPrinterMonoDefault; }
            }
            
            public global::System.Data.DataColumn PresetNameColumn {
                get { return this.columnPresetName; }
            }
            
            public global::System.Data.DataColumn PresetRefColumn {
                get { return this.columnPresetRef; }
            }
            
            public global::System.Data.DataColumn PresetColorDefaultColumn {
                get { return this.columnPresetColorDefault; }
            }
            
            public global::System.Data.DataColumn PresetMonoDefaultColumn {
                get { return this.columnPresetMonoDefault; }
            }
            
            public global::System.Data.DataColumn ColorTypeColumn {
                get { return this.columnColorType; }
            }
            
            public global::System.Data.DataColumn StationColumn {
                get { return this.columnStation; }
            }
            
            public global::System.Data.DataColumn FormatColumn {
                get { return this.columnFormat; }
            }
            
            public global::System.Data.DataColumn UserColumn {
                get { return this.columnUser; }
            }
            
            public global::System.Data.DataColumn OwnerColumn {
                get { return this.columnOwner; }
            }
            
            /// <summary>
            /// Counts every DataRow in Rows, including rows marked deleted but not yet accepted.
            /// </summary>
            public int Count {
                get { return this.Rows.Count; }
            }
            
            public PresetDisplayListRow this[int index] {
                // Casts the row at that position; the index must run from 0 to Count - 1.
                get { return ((PresetDisplayListRow)(this.Rows[index])); }
            }
            
            public void AddPresetDisplayListRow(PresetDisplayListRow row) {
                // The row must come from this table's NewPresetDisplayListRow and not be added
                // yet; Rows.Add rejects a row that belongs to another table or is already in this
                // one.
                this.Rows.Add(row);
            }
            
            public PresetDisplayListRow NewPresetDisplayListRow() {
                // NewRow builds a detached row with DBNull in all columns; it joins the table only
                // when passed to AddPresetDisplayListRow.
                return ((PresetDisplayListRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                // DataTable calls this when it needs a new empty instance of the same table type,
                // as in Clone.
                return new PresetDisplayListDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                // New rows of this table are built here, which is what lets the indexer and
                // NewPresetDisplayListRow cast them to PresetDisplayListRow.
                return new PresetDisplayListRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                // Tells DataTable which row class to use when it builds typed row arrays, such as
                // the result of Select.
                return typeof(PresetDisplayListRow);
            }
        }
        
        public partial class PresetDisplayListRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The owning table, kept as its typed class so each property can reach its column
            /// without a cast.
            /// </summary>
            private PresetDisplayListDataTable tablePresetDisplayList;
            
            internal PresetDisplayListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Only NewRowFromBuilder creates rows. The builder has already linked the row to
                // the table, so Table is set by the time this cast runs.
                this.tablePresetDisplayList = ((PresetDisplayListDataTable)(this.Table));
            }
            
            public string PrinterName {
                get {
                    // String columns check IsNull first, so DBNull comes back as null instead of
                    // an exception.
                    if (this.IsNull(this.tablePresetDisplayList.PrinterNameColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.PrinterNameColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.PrinterNameColumn] = value;
                }
            }
            
            public long PrinterAeRef {
                get {
                    // Long and bool columns have no null check. DBNull fails the cast with
                    // InvalidCastException, which is rethrown as StrongTypingException with the
                    // cast error as inner exception. A caller that may meet an unset value has to
                    // test IsNull on the column first.
                    try {
                        return ((long)(this[this.tablePresetDisplayList.PrinterAeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterAeRef\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    // Setters store the value through the DataRow indexer; for a row in the table
                    // with no pending changes, this moves its RowState to Modified.
                    this[this.tablePresetDisplayList.PrinterAeRefColumn] = value;
                }
            }
            
            public bool PrinterColorDefault {
                get {
                    try {
                        return ((bool)(this[this.tablePresetDisplayList.PrinterColorDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterColorDefault\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.PrinterColorDefaultColumn] = value;
                }
            }
            
            public bool PrinterMonoDefault {
                get {
                    try {
                        return ((bool)(this[this.tablePresetDisplayList.PrinterMonoDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterMonoDefault\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.PrinterMonoDefaultColumn] = value;
                }
            }
            
            public string PresetName {
                get {
                    // As with PrinterName, a preset whose name is unset reads as null.
                    if (this.IsNull(this.tablePresetDisplayList.PresetNameColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.PresetNameColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.PresetNameColumn] = value;
                }
            }
            
            public long PresetRef {
                get {
                    try {
                        // For example, reading PresetRef on a new row before it is set throws
                        // StrongTypingException, while reading PresetName on the same row returns
                        // null.
                        return ((long)(this[this.tablePresetDisplayList.PresetRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PresetRef\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.PresetRefColumn] = value;
                }
            }
            
            public bool PresetColorDefault {
                get {
                    try {
                        // Same DBNull rule as the printer default flags: an unset flag throws
                        // instead of reading as false.
                        return ((bool)(this[this.tablePresetDisplayList.PresetColorDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PresetColorDefault\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.PresetColorDefaultColumn] = value;
                }
            }
            
            public bool PresetMonoDefault {
                get {
                    try {
                        return ((bool)(this[this.tablePresetDisplayList.PresetMonoDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PresetMonoDefault\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.PresetMonoDefaultColumn] = value;
                }
            }
            
            public string ColorType {
                get {
                    // ColorType is kept as text, not as a flag, and reads as null when unset.
                    if (this.IsNull(this.tablePresetDisplayList.ColorTypeColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.ColorTypeColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.ColorTypeColumn] = value;
                }
            }
            
            public string Station {
                get {
                    if (this.IsNull(this.tablePresetDisplayList.StationColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.StationColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.StationColumn] = value;
                }
            }
            
            public string Format {
                get {
                    if (this.IsNull(this.tablePresetDisplayList.FormatColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.FormatColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.FormatColumn] = value;
                }
            }
            
            public bool User {
                get {
                    try {
                        // User is a bool column, so an unset value throws here rather than reading
                        // as false; Owner, a text column, reads as null instead.
                        return ((bool)(this[this.tablePresetDisplayList.UserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'User\' in table \'PresetDisplayList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresetDisplayList.UserColumn] = value;
                }
            }
            
            public string Owner {
                get {
                    // The last column. Like the other text columns, Owner returns null for DBNull,
                    // and setting it stores the text as given.
                    if (this.IsNull(this.tablePresetDisplayList.OwnerColumn)) {
                        return null;
                    }
                    return ((string)(this[this.tablePresetDisplayList.OwnerColumn]));
                }
                set {
                    this[this.tablePresetDisplayList.OwnerColumn] = value;
                }
            }
            
        }
        
    }
}
