#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("HolidayData")]
    public partial class HolidayData : global::System.Data.DataSet {

        private AGFAHCE_HOLIDAYDataTable tableAGFAHCE_HOLIDAY;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public HolidayData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected HolidayData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["AGFAHCE_HOLIDAY"] != null)) {
                    base.Tables.Add(new AGFAHCE_HOLIDAYDataTable(ds.Tables["AGFAHCE_HOLIDAY"]));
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
        public AGFAHCE_HOLIDAYDataTable AGFAHCE_HOLIDAY {
            get {
                return this.tableAGFAHCE_HOLIDAY;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            HolidayData cln = ((HolidayData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            HolidayData ds = new HolidayData();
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
            this.tableAGFAHCE_HOLIDAY = ((AGFAHCE_HOLIDAYDataTable)(base.Tables["AGFAHCE_HOLIDAY"]));
            if ((this.tableAGFAHCE_HOLIDAY != null)) {
                this.tableAGFAHCE_HOLIDAY.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "HolidayData";
            this.Namespace = "http://www.tempuri.org/HolidayData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAGFAHCE_HOLIDAY = new AGFAHCE_HOLIDAYDataTable();
            base.Tables.Add(this.tableAGFAHCE_HOLIDAY);
        }

        public delegate void AGFAHCE_HOLIDAYRowChangeEventHandler(object sender, AGFAHCE_HOLIDAYRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AGFAHCE_HOLIDAYDataTable : global::System.Data.TypedTableBase<AGFAHCE_HOLIDAYRow> {

            private global::System.Data.DataColumn columnHOLIDAY_REF;

            private global::System.Data.DataColumn columnNAME;

            private global::System.Data.DataColumn columnAREA;

            private global::System.Data.DataColumn columnTYPE;

            private global::System.Data.DataColumn columnORIGINAL_DATE;

            private global::System.Data.DataColumn columnACTIVE;

            private global::System.Data.DataColumn columnHOLIDAY_UID;

            private global::System.Data.DataColumn columnLAST_UPDATED;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYDataTable() {
                this.TableName = "AGFAHCE_HOLIDAY";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AGFAHCE_HOLIDAYDataTable(global::System.Data.DataTable table) {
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
            protected AGFAHCE_HOLIDAYDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HOLIDAY_REFColumn {
                get {
                    return this.columnHOLIDAY_REF;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AREAColumn {
                get {
                    return this.columnAREA;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TYPEColumn {
                get {
                    return this.columnTYPE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORIGINAL_DATEColumn {
                get {
                    return this.columnORIGINAL_DATE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ACTIVEColumn {
                get {
                    return this.columnACTIVE;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HOLIDAY_UIDColumn {
                get {
                    return this.columnHOLIDAY_UID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LAST_UPDATEDColumn {
                get {
                    return this.columnLAST_UPDATED;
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
            public AGFAHCE_HOLIDAYRow this[int index] {
                get {
                    return ((AGFAHCE_HOLIDAYRow)(this.Rows[index]));
                }
            }
            
            public event AGFAHCE_HOLIDAYRowChangeEventHandler AGFAHCE_HOLIDAYRowChanging;
            
            public event AGFAHCE_HOLIDAYRowChangeEventHandler AGFAHCE_HOLIDAYRowChanged;
            
            public event AGFAHCE_HOLIDAYRowChangeEventHandler AGFAHCE_HOLIDAYRowDeleting;
            
            public event AGFAHCE_HOLIDAYRowChangeEventHandler AGFAHCE_HOLIDAYRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAGFAHCE_HOLIDAYRow(AGFAHCE_HOLIDAYRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYRow AddAGFAHCE_HOLIDAYRow(long HOLIDAY_REF, string NAME, int AREA, int TYPE, string ORIGINAL_DATE, string ACTIVE, string HOLIDAY_UID, global::System.DateTime LAST_UPDATED) {
                AGFAHCE_HOLIDAYRow rowAGFAHCE_HOLIDAYRow = ((AGFAHCE_HOLIDAYRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        HOLIDAY_REF,
                        NAME,
                        AREA,
                        TYPE,
                        ORIGINAL_DATE,
                        ACTIVE,
                        HOLIDAY_UID,
                        LAST_UPDATED};
                rowAGFAHCE_HOLIDAYRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAGFAHCE_HOLIDAYRow);
                return rowAGFAHCE_HOLIDAYRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYRow FindByHOLIDAY_REF(long HOLIDAY_REF) {
                return ((AGFAHCE_HOLIDAYRow)(this.Rows.Find(new object[] {
                            HOLIDAY_REF})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AGFAHCE_HOLIDAYDataTable cln = ((AGFAHCE_HOLIDAYDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AGFAHCE_HOLIDAYDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnHOLIDAY_REF = base.Columns["HOLIDAY_REF"];
                this.columnNAME = base.Columns["NAME"];
                this.columnAREA = base.Columns["AREA"];
                this.columnTYPE = base.Columns["TYPE"];
                this.columnORIGINAL_DATE = base.Columns["ORIGINAL_DATE"];
                this.columnACTIVE = base.Columns["ACTIVE"];
                this.columnHOLIDAY_UID = base.Columns["HOLIDAY_UID"];
                this.columnLAST_UPDATED = base.Columns["LAST_UPDATED"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnHOLIDAY_REF = new global::System.Data.DataColumn("HOLIDAY_REF", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHOLIDAY_REF);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnAREA = new global::System.Data.DataColumn("AREA", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAREA);
                this.columnTYPE = new global::System.Data.DataColumn("TYPE", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTYPE);
                this.columnORIGINAL_DATE = new global::System.Data.DataColumn("ORIGINAL_DATE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORIGINAL_DATE);
                this.columnACTIVE = new global::System.Data.DataColumn("ACTIVE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnACTIVE);
                this.columnHOLIDAY_UID = new global::System.Data.DataColumn("HOLIDAY_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHOLIDAY_UID);
                this.columnLAST_UPDATED = new global::System.Data.DataColumn("LAST_UPDATED", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLAST_UPDATED);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("HolidayDataKeyAGFAHCE_HOLIDAY", new global::System.Data.DataColumn[] {
                                this.columnHOLIDAY_REF}, true));
                this.columnHOLIDAY_REF.AllowDBNull = false;
                this.columnHOLIDAY_REF.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYRow NewAGFAHCE_HOLIDAYRow() {
                return ((AGFAHCE_HOLIDAYRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AGFAHCE_HOLIDAYRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AGFAHCE_HOLIDAYRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AGFAHCE_HOLIDAYRowChanged != null)) {
                    this.AGFAHCE_HOLIDAYRowChanged(this, new AGFAHCE_HOLIDAYRowChangeEvent(((AGFAHCE_HOLIDAYRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AGFAHCE_HOLIDAYRowChanging != null)) {
                    this.AGFAHCE_HOLIDAYRowChanging(this, new AGFAHCE_HOLIDAYRowChangeEvent(((AGFAHCE_HOLIDAYRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AGFAHCE_HOLIDAYRowDeleted != null)) {
                    this.AGFAHCE_HOLIDAYRowDeleted(this, new AGFAHCE_HOLIDAYRowChangeEvent(((AGFAHCE_HOLIDAYRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AGFAHCE_HOLIDAYRowDeleting != null)) {
                    this.AGFAHCE_HOLIDAYRowDeleting(this, new AGFAHCE_HOLIDAYRowChangeEvent(((AGFAHCE_HOLIDAYRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAGFAHCE_HOLIDAYRow(AGFAHCE_HOLIDAYRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AGFAHCE_HOLIDAYRow : global::System.Data.DataRow {
            
            private AGFAHCE_HOLIDAYDataTable tableAGFAHCE_HOLIDAY;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AGFAHCE_HOLIDAYRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAGFAHCE_HOLIDAY = ((AGFAHCE_HOLIDAYDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long HOLIDAY_REF {
                get {
                    return ((long)(this[this.tableAGFAHCE_HOLIDAY.HOLIDAY_REFColumn]));
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.HOLIDAY_REFColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    try {
                        return ((string)(this[this.tableAGFAHCE_HOLIDAY.NAMEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NAME\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.NAMEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AREA {
                get {
                    try {
                        return ((int)(this[this.tableAGFAHCE_HOLIDAY.AREAColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AREA\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.AREAColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TYPE {
                get {
                    try {
                        return ((int)(this[this.tableAGFAHCE_HOLIDAY.TYPEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TYPE\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.TYPEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ORIGINAL_DATE {
                get {
                    try {
                        return ((string)(this[this.tableAGFAHCE_HOLIDAY.ORIGINAL_DATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ORIGINAL_DATE\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.ORIGINAL_DATEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ACTIVE {
                get {
                    try {
                        return ((string)(this[this.tableAGFAHCE_HOLIDAY.ACTIVEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ACTIVE\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.ACTIVEColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HOLIDAY_UID {
                get {
                    try {
                        return ((string)(this[this.tableAGFAHCE_HOLIDAY.HOLIDAY_UIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HOLIDAY_UID\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.HOLIDAY_UIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime LAST_UPDATED {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAGFAHCE_HOLIDAY.LAST_UPDATEDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LAST_UPDATED\' in table \'AGFAHCE_HOLIDAY\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAGFAHCE_HOLIDAY.LAST_UPDATEDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNAMENull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.NAMEColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNAMENull() {
                this[this.tableAGFAHCE_HOLIDAY.NAMEColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAREANull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.AREAColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAREANull() {
                this[this.tableAGFAHCE_HOLIDAY.AREAColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTYPENull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.TYPEColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTYPENull() {
                this[this.tableAGFAHCE_HOLIDAY.TYPEColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsORIGINAL_DATENull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.ORIGINAL_DATEColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetORIGINAL_DATENull() {
                this[this.tableAGFAHCE_HOLIDAY.ORIGINAL_DATEColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsACTIVENull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.ACTIVEColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetACTIVENull() {
                this[this.tableAGFAHCE_HOLIDAY.ACTIVEColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHOLIDAY_UIDNull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.HOLIDAY_UIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHOLIDAY_UIDNull() {
                this[this.tableAGFAHCE_HOLIDAY.HOLIDAY_UIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLAST_UPDATEDNull() {
                return this.IsNull(this.tableAGFAHCE_HOLIDAY.LAST_UPDATEDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLAST_UPDATEDNull() {
                this[this.tableAGFAHCE_HOLIDAY.LAST_UPDATEDColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AGFAHCE_HOLIDAYRowChangeEvent : global::System.EventArgs {
            
            private AGFAHCE_HOLIDAYRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYRowChangeEvent(AGFAHCE_HOLIDAYRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AGFAHCE_HOLIDAYRow Row {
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