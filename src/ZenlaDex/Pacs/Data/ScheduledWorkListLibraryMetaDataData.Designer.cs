#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ScheduledWorkListLibraryMetaDataData : global::System.Data.DataSet {
        public partial class ScheduledListColumnDataTable : global::System.Data.TypedTableBase<ScheduledListColumnRow> {
            
            public event ScheduledListColumnRowChangeEventHandler ScheduledListColumnRowDeleted {
                add {
                    ScheduledListColumnRowChangeEventHandler handler = this.aj;
                    ScheduledListColumnRowChangeEventHandler handler2;
                    do {
                        handler2 = handler;
                        ScheduledListColumnRowChangeEventHandler handler3 = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Combine(handler2, value)));
                        handler = global::System.Threading.Interlocked.CompareExchange(ref this.aj, handler3, handler2);
                    }
                    while ((handler != handler2));
                }
                remove {
                    ScheduledListColumnRowChangeEventHandler handler = this.aj;
                    ScheduledListColumnRowChangeEventHandler handler2;
                    do {
                        handler2 = handler;
                        ScheduledListColumnRowChangeEventHandler handler3 = ((ScheduledListColumnRowChangeEventHandler)(global::System.Delegate.Remove(handler2, value)));
                        handler = global::System.Threading.Interlocked.CompareExchange(ref this.aj, handler3, handler2);
                    }
                    while ((handler != handler2));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddScheduledListColumnRow(ScheduledListColumnRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRow AddScheduledListColumnRow(long ScheduledListColumnRef, ScheduledListRow parentScheduledListRowByScheduledListScheduledListColumn, int ListType, string AttributeClass, string AttributeName, int Ordinal, int Width, string DisplayText, System.DateTime LastUpdated) {
                ScheduledListColumnRow rowScheduledListColumnRow = ((ScheduledListColumnRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ScheduledListColumnRef,
                        null,
                        ListType,
                        AttributeClass,
                        AttributeName,
                        Ordinal,
                        Width,
                        DisplayText,
                        LastUpdated};
                if ((parentScheduledListRowByScheduledListScheduledListColumn != null)) {
                    columnValuesArray[1] = parentScheduledListRowByScheduledListScheduledListColumn[0];
                }
                rowScheduledListColumnRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowScheduledListColumnRow);
                return rowScheduledListColumnRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRow FindByScheduledListColumnRef(long ScheduledListColumnRef) {
                return ((ScheduledListColumnRow)(this.Rows.Find(new object[] {
                            ScheduledListColumnRef})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ScheduledListColumnDataTable cln = ((ScheduledListColumnDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ScheduledListColumnDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnScheduledListColumnRef = base.Columns["ScheduledListColumnRef"];
                this.columnSchedListRef = base.Columns["SchedListRef"];
                this.columnListType = base.Columns["ListType"];
                this.columnAttributeClass = base.Columns["AttributeClass"];
                this.columnAttributeName = base.Columns["AttributeName"];
                this.columnOrdinal = base.Columns["Ordinal"];
                this.columnWidth = base.Columns["Width"];
                this.columnDisplayText = base.Columns["DisplayText"];
                this.columnLastUpdated = base.Columns["LastUpdated"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnScheduledListColumnRef = new global::System.Data.DataColumn("ScheduledListColumnRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScheduledListColumnRef);
                this.columnSchedListRef = new global::System.Data.DataColumn("SchedListRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSchedListRef);
                this.columnListType = new global::System.Data.DataColumn("ListType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListType);
                this.columnAttributeClass = new global::System.Data.DataColumn("AttributeClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeClass);
                this.columnAttributeName = new global::System.Data.DataColumn("AttributeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeName);
                this.columnOrdinal = new global::System.Data.DataColumn("Ordinal", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrdinal);
                this.columnWidth = new global::System.Data.DataColumn("Width", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWidth);
                this.columnDisplayText = new global::System.Data.DataColumn("DisplayText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayText);
                this.columnLastUpdated = new global::System.Data.DataColumn("LastUpdated", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdated);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ScheduledWorkListLibraryMetaDataDataKey1", new global::System.Data.DataColumn[] {
                                this.columnScheduledListColumnRef}, true));
                this.columnScheduledListColumnRef.AllowDBNull = false;
                this.columnScheduledListColumnRef.Unique = true;
                this.columnSchedListRef.AllowDBNull = false;
                this.columnListType.AllowDBNull = false;
                this.columnAttributeClass.AllowDBNull = false;
                this.columnAttributeName.AllowDBNull = false;
                this.columnOrdinal.AllowDBNull = false;
                this.columnWidth.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRow NewScheduledListColumnRow() {
                return ((ScheduledListColumnRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScheduledListColumnRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ScheduledListColumnRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ah != null)) {
                    this.ah(this, new ScheduledListColumnRowChangeEvent(((ScheduledListColumnRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ag != null)) {
                    this.ag(this, new ScheduledListColumnRowChangeEvent(((ScheduledListColumnRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.aj != null)) {
                    this.aj(this, new ScheduledListColumnRowChangeEvent(((ScheduledListColumnRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ai != null)) {
                    this.ai(this, new ScheduledListColumnRowChangeEvent(((ScheduledListColumnRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveScheduledListColumnRow(ScheduledListColumnRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                ScheduledWorkListLibraryMetaDataData ds = new ScheduledWorkListLibraryMetaDataData();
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
                attribute2.FixedValue = "ScheduledListColumnDataTable";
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

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ScheduledDayRow : global::System.Data.DataRow {
            
            private ScheduledDayDataTable tableScheduledDay;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledDayRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScheduledDay = ((ScheduledDayDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledDayRef {
                get {
                    return ((long)(this[this.tableScheduledDay.ScheduledDayRefColumn]));
                }
                set {
                    this[this.tableScheduledDay.ScheduledDayRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledListRef {
                get {
                    return ((long)(this[this.tableScheduledDay.ScheduledListRefColumn]));
                }
                set {
                    this[this.tableScheduledDay.ScheduledListRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short ScheduledDay {
                get {
                    return ((short)(this[this.tableScheduledDay.ScheduledDayColumn]));
                }
                set {
                    this[this.tableScheduledDay.ScheduledDayColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableScheduledDay.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'ScheduledDay\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledDay.LastUpdatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow ScheduledListRow {
                get {
                    return ((ScheduledListRow)(this.GetParentRow(this.Table.ParentRelations["ScheduledListScheduledDay"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ScheduledListScheduledDay"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedNull() {
                return this.IsNull(this.tableScheduledDay.LastUpdatedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedNull() {
                this[this.tableScheduledDay.LastUpdatedColumn] = global::System.Convert.DBNull;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ScheduledListRow : global::System.Data.DataRow {
            
            private ScheduledListDataTable tableScheduledList;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScheduledList = ((ScheduledListDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledListRef {
                get {
                    return ((long)(this[this.tableScheduledList.ScheduledListRefColumn]));
                }
                set {
                    this[this.tableScheduledList.ScheduledListRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    try {
                        return ((string)(this[this.tableScheduledList.CaptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Caption\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.CaptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ExpireTime {
                get {
                    try {
                        return ((int)(this[this.tableScheduledList.ExpireTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExpireTime\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.ExpireTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ExpireInterval {
                get {
                    try {
                        return ((string)(this[this.tableScheduledList.ExpireIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExpireInterval\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.ExpireIntervalColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Criteria {
                get {
                    if (this.IsCriteriaNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableScheduledList.CriteriaColumn]));
                }
                set {
                    this[this.tableScheduledList.CriteriaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableScheduledList.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.LastUpdatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DefaultSortColumnsXml {
                get {
                    if (this.IsDefaultSortColumnsXmlNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableScheduledList.DefaultSortColumnsXmlColumn]));
                }
                set {
                    this[this.tableScheduledList.DefaultSortColumnsXmlColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LastUpdatedUser {
                get {
                    try {
                        return ((string)(this[this.tableScheduledList.LastUpdatedUserColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdatedUser\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.LastUpdatedUserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ScheduledListUid {
                get {
                    try {
                        return ((string)(this[this.tableScheduledList.ScheduledListUidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScheduledListUid\' in table \'ScheduledList\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledList.ScheduledListUidColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableScheduledList.CaptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableScheduledList.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpireTimeNull() {
                return this.IsNull(this.tableScheduledList.ExpireTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpireTimeNull() {
                this[this.tableScheduledList.ExpireTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpireIntervalNull() {
                return this.IsNull(this.tableScheduledList.ExpireIntervalColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpireIntervalNull() {
                this[this.tableScheduledList.ExpireIntervalColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCriteriaNull() {
                return this.IsNull(this.tableScheduledList.CriteriaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCriteriaNull() {
                this[this.tableScheduledList.CriteriaColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedNull() {
                return this.IsNull(this.tableScheduledList.LastUpdatedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedNull() {
                this[this.tableScheduledList.LastUpdatedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultSortColumnsXmlNull() {
                return this.IsNull(this.tableScheduledList.DefaultSortColumnsXmlColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultSortColumnsXmlNull() {
                this[this.tableScheduledList.DefaultSortColumnsXmlColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdatedUserNull() {
                return this.IsNull(this.tableScheduledList.LastUpdatedUserColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdatedUserNull() {
                this[this.tableScheduledList.LastUpdatedUserColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsScheduledListUidNull() {
                return this.IsNull(this.tableScheduledList.ScheduledListUidColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetScheduledListUidNull() {
                this[this.tableScheduledList.ScheduledListUidColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListColumnRow[] GetScheduledListColumnRows() {
                if ((this.Table.ChildRelations["ScheduledListScheduledListColumn"] == null)) {
                    return new ScheduledListColumnRow[0];
                }
                else {
                    return ((ScheduledListColumnRow[])(this.GetChildRows(this.Table.ChildRelations["ScheduledListScheduledListColumn"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListGroupRow[] GetScheduledListGroupRows() {
                if ((this.Table.ChildRelations["ScheduledListScheduledListGroup"] == null)) {
                    return new ScheduledListGroupRow[0];
                }
                else {
                    return ((ScheduledListGroupRow[])(this.GetChildRows(this.Table.ChildRelations["ScheduledListScheduledListGroup"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledDayRow[] GetScheduledDayRows() {
                if ((this.Table.ChildRelations["ScheduledListScheduledDay"] == null)) {
                    return new ScheduledDayRow[0];
                }
                else {
                    return ((ScheduledDayRow[])(this.GetChildRows(this.Table.ChildRelations["ScheduledListScheduledDay"])));
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ScheduledListGroupRow : global::System.Data.DataRow {
            
            private ScheduledListGroupDataTable tableScheduledListGroup;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScheduledListGroup = ((ScheduledListGroupDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledListRef {
                get {
                    return ((long)(this[this.tableScheduledListGroup.ScheduledListRefColumn]));
                }
                set {
                    this[this.tableScheduledListGroup.ScheduledListRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GroupSecurityID {
                get {
                    return ((string)(this[this.tableScheduledListGroup.GroupSecurityIDColumn]));
                }
                set {
                    this[this.tableScheduledListGroup.GroupSecurityIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ScheduledListRow ScheduledListRow {
                get {
                    return ((ScheduledListRow)(this.GetParentRow(this.Table.ParentRelations["ScheduledListScheduledListGroup"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ScheduledListScheduledListGroup"]);
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class HOLIDAYSRow : global::System.Data.DataRow {
            
            private HOLIDAYSDataTable tableHOLIDAYS;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HOLIDAYSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHOLIDAYS = ((HOLIDAYSDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableHOLIDAYS.NAMEColumn]));
                }
                set {
                    this[this.tableHOLIDAYS.NAMEColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DATE {
                get {
                    return ((string)(this[this.tableHOLIDAYS.DATEColumn]));
                }
                set {
                    this[this.tableHOLIDAYS.DATEColumn] = value;
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ScheduledListColumnRow : global::System.Data.DataRow {
            
            private ScheduledListColumnDataTable tableScheduledListColumn;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ScheduledListColumnRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScheduledListColumn = ((ScheduledListColumnDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long ScheduledListColumnRef {
                get {
                    return ((long)(this[this.tableScheduledListColumn.ScheduledListColumnRefColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.ScheduledListColumnRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SchedListRef {
                get {
                    return ((long)(this[this.tableScheduledListColumn.SchedListRefColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.SchedListRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ListType {
                get {
                    return ((int)(this[this.tableScheduledListColumn.ListTypeColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.ListTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeClass {
                get {
                    return ((string)(this[this.tableScheduledListColumn.AttributeClassColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.AttributeClassColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AttributeName {
                get {
                    return ((string)(this[this.tableScheduledListColumn.AttributeNameColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.AttributeNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Ordinal {
                get {
                    return ((int)(this[this.tableScheduledListColumn.OrdinalColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.OrdinalColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Width {
                get {
                    return ((int)(this[this.tableScheduledListColumn.WidthColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.WidthColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayText {
                get {
                    if (this.IsDisplayTextNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableScheduledListColumn.DisplayTextColumn]));
                }
                set {
                    this[this.tableScheduledListColumn.DisplayTextColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdated {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableScheduledListColumn.LastUpdatedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdated\' in table \'ScheduledListColumn\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScheduledListColumn.LastUpdatedColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
