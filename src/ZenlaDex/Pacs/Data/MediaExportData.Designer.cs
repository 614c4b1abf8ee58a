#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("MediaExportData")]
    public partial class MediaExportData : global::System.Data.DataSet {

        private ZENLADEX_BURN_JOBDataTable tableZENLADEX_BURN_JOB;

        private ZENLADEX_BURN_VOLUMEDataTable tableZENLADEX_BURN_VOLUME;

        private global::System.Data.DataRelation relationZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MediaExportData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected MediaExportData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["ZENLADEX_BURN_JOB"] != null)) {
                    base.Tables.Add(new ZENLADEX_BURN_JOBDataTable(ds.Tables["ZENLADEX_BURN_JOB"]));
                }
                if ((ds.Tables["ZENLADEX_BURN_VOLUME"] != null)) {
                    base.Tables.Add(new ZENLADEX_BURN_VOLUMEDataTable(ds.Tables["ZENLADEX_BURN_VOLUME"]));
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
        public ZENLADEX_BURN_JOBDataTable ZENLADEX_BURN_JOB {
            get {
                return this.tableZENLADEX_BURN_JOB;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ZENLADEX_BURN_VOLUMEDataTable ZENLADEX_BURN_VOLUME {
            get {
                return this.tableZENLADEX_BURN_VOLUME;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            MediaExportData cln = ((MediaExportData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            MediaExportData ds = new MediaExportData();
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
            this.tableZENLADEX_BURN_JOB = ((ZENLADEX_BURN_JOBDataTable)(base.Tables["ZENLADEX_BURN_JOB"]));
            if ((this.tableZENLADEX_BURN_JOB != null)) {
                this.tableZENLADEX_BURN_JOB.InitVars();
            }
            this.tableZENLADEX_BURN_VOLUME = ((ZENLADEX_BURN_VOLUMEDataTable)(base.Tables["ZENLADEX_BURN_VOLUME"]));
            if ((this.tableZENLADEX_BURN_VOLUME != null)) {
                this.tableZENLADEX_BURN_VOLUME.InitVars();
            }
            this.relationZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME = this.Relations["ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "MediaExportData";
            this.Namespace = "http://www.tempuri.org/MediaExportData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableZENLADEX_BURN_JOB = new ZENLADEX_BURN_JOBDataTable();
            base.Tables.Add(this.tableZENLADEX_BURN_JOB);
            this.tableZENLADEX_BURN_VOLUME = new ZENLADEX_BURN_VOLUMEDataTable();
            base.Tables.Add(this.tableZENLADEX_BURN_VOLUME);
            this.relationZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME = new global::System.Data.DataRelation("ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME", new global::System.Data.DataColumn[] {
                        this.tableZENLADEX_BURN_JOB.burn_job_refColumn}, new global::System.Data.DataColumn[] {
                        this.tableZENLADEX_BURN_VOLUME.burn_job_refColumn}, false);
            this.Relations.Add(this.relationZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME);
        }

        public delegate void ZENLADEX_BURN_JOBRowChangeEventHandler(object sender, ZENLADEX_BURN_JOBRowChangeEvent e);

        public delegate void ZENLADEX_BURN_VOLUMERowChangeEventHandler(object sender, ZENLADEX_BURN_VOLUMERowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ZENLADEX_BURN_JOBDataTable : global::System.Data.TypedTableBase<ZENLADEX_BURN_JOBRow> {

            private global::System.Data.DataColumn columnburn_job_ref;

            private global::System.Data.DataColumn columnstatus;

            private global::System.Data.DataColumn columnidentifier;

            private global::System.Data.DataColumn columnlogo_filename;

            private global::System.Data.DataColumn columnerror_message;

            private global::System.Data.DataColumn columninclude_viewer;

            private global::System.Data.DataColumn columninclude_reports;

            private global::System.Data.DataColumn columnsite;

            private global::System.Data.DataColumn columndepartment;

            private global::System.Data.DataColumn columntechnical_contact;

            private global::System.Data.DataColumn columntechnical_phone_email;

            private global::System.Data.DataColumn columnclinical_contact;

            private global::System.Data.DataColumn columnclinical_phone_email;
            
            private global::System.Data.DataColumn columnhelp_message;
            
            private global::System.Data.DataColumn columnmedia_capacity;
            
            private global::System.Data.DataColumn columnlanguage_name;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBDataTable() {
                this.TableName = "ZENLADEX_BURN_JOB";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ZENLADEX_BURN_JOBDataTable(global::System.Data.DataTable table) {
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
            protected ZENLADEX_BURN_JOBDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn burn_job_refColumn {
                get {
                    return this.columnburn_job_ref;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn statusColumn {
                get {
                    return this.columnstatus;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn identifierColumn {
                get {
                    return this.columnidentifier;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn logo_filenameColumn {
                get {
                    return this.columnlogo_filename;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn error_messageColumn {
                get {
                    return this.columnerror_message;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn include_viewerColumn {
                get {
                    return this.columninclude_viewer;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn include_reportsColumn {
                get {
                    return this.columninclude_reports;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn siteColumn {
                get {
                    return this.columnsite;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn departmentColumn {
                get {
                    return this.columndepartment;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn technical_contactColumn {
                get {
                    return this.columntechnical_contact;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn technical_phone_emailColumn {
                get {
                    return this.columntechnical_phone_email;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn clinical_contactColumn {
                get {
                    return this.columnclinical_contact;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn clinical_phone_emailColumn {
                get {
                    return this.columnclinical_phone_email;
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
            public ZENLADEX_BURN_JOBRow this[int index] {
                get {
                    return ((ZENLADEX_BURN_JOBRow)(this.Rows[index]));
                }
            }
            
            public event ZENLADEX_BURN_JOBRowChangeEventHandler ZENLADEX_BURN_JOBRowChanging;
            
            public event ZENLADEX_BURN_JOBRowChangeEventHandler ZENLADEX_BURN_JOBRowChanged;
            
            public event ZENLADEX_BURN_JOBRowChangeEventHandler ZENLADEX_BURN_JOBRowDeleting;
            
            public event ZENLADEX_BURN_JOBRowChangeEventHandler ZENLADEX_BURN_JOBRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddZENLADEX_BURN_JOBRow(ZENLADEX_BURN_JOBRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRow AddZENLADEX_BURN_JOBRow(long burn_job_ref, string status, string identifier, string logo_filename, string error_message, string include_viewer, string include_reports, string site, string department, string technical_contact, string technical_phone_email, string clinical_contact, string clinical_phone_email) {
                ZENLADEX_BURN_JOBRow rowZENLADEX_BURN_JOBRow = ((ZENLADEX_BURN_JOBRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        burn_job_ref,
                        status,
                        identifier,
                        logo_filename,
                        error_message,
                        include_viewer,
                        include_reports,
                        site,
                        department,
                        technical_contact,
                        technical_phone_email,
                        clinical_contact,
                        clinical_phone_email};
                rowZENLADEX_BURN_JOBRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowZENLADEX_BURN_JOBRow);
                return rowZENLADEX_BURN_JOBRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRow FindByburn_job_ref(long burn_job_ref) {
                return ((ZENLADEX_BURN_JOBRow)(this.Rows.Find(new object[] {
                            burn_job_ref})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ZENLADEX_BURN_JOBDataTable cln = ((ZENLADEX_BURN_JOBDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ZENLADEX_BURN_JOBDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnburn_job_ref = base.Columns["burn_job_ref"];
                this.columnstatus = base.Columns["status"];
                this.columnidentifier = base.Columns["identifier"];
                this.columnlogo_filename = base.Columns["logo_filename"];
                this.columnerror_message = base.Columns["error_message"];
                this.columninclude_viewer = base.Columns["include_viewer"];
                this.columninclude_reports = base.Columns["include_reports"];
                this.columnsite = base.Columns["site"];
                this.columndepartment = base.Columns["department"];
                this.columntechnical_contact = base.Columns["technical_contact"];
                this.columntechnical_phone_email = base.Columns["technical_phone_email"];
                this.columnclinical_contact = base.Columns["clinical_contact"];
                this.columnclinical_phone_email = base.Columns["clinical_phone_email"];
                this.columnhelp_message = base.Columns["help_message"];
                this.columnmedia_capacity = base.Columns["media_capacity"];
                this.columnlanguage_name = base.Columns["language_name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnburn_job_ref = new global::System.Data.DataColumn("burn_job_ref", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnburn_job_ref);
                this.columnstatus = new global::System.Data.DataColumn("status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstatus);
                this.columnidentifier = new global::System.Data.DataColumn("identifier", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnidentifier);
                this.columnlogo_filename = new global::System.Data.DataColumn("logo_filename", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlogo_filename);
                this.columnerror_message = new global::System.Data.DataColumn("error_message", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnerror_message);
                this.columninclude_viewer = new global::System.Data.DataColumn("include_viewer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninclude_viewer);
                this.columninclude_reports = new global::System.Data.DataColumn("include_reports", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninclude_reports);
                this.columnsite = new global::System.Data.DataColumn("site", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsite);
                this.columndepartment = new global::System.Data.DataColumn("department", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndepartment);
                this.columntechnical_contact = new global::System.Data.DataColumn("technical_contact", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntechnical_contact);
                this.columntechnical_phone_email = new global::System.Data.DataColumn("technical_phone_email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntechnical_phone_email);
                this.columnclinical_contact = new global::System.Data.DataColumn("clinical_contact", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnclinical_contact);
                this.columnclinical_phone_email = new global::System.Data.DataColumn("clinical_phone_email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnclinical_phone_email);
                this.columnhelp_message = new global::System.Data.DataColumn("help_message", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhelp_message);
                this.columnmedia_capacity = new global::System.Data.DataColumn("media_capacity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmedia_capacity);
                this.columnlanguage_name = new global::System.Data.DataColumn("language_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlanguage_name);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("MediaExportDataKeyZENLADEX_BURN_JOB", new global::System.Data.DataColumn[] {
                                this.columnburn_job_ref}, true));
                this.columnburn_job_ref.AllowDBNull = false;
                this.columnburn_job_ref.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRow NewZENLADEX_BURN_JOBRow() {
                return ((ZENLADEX_BURN_JOBRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ZENLADEX_BURN_JOBRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ZENLADEX_BURN_JOBRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ZENLADEX_BURN_JOBRowChanged != null)) {
                    this.ZENLADEX_BURN_JOBRowChanged(this, new ZENLADEX_BURN_JOBRowChangeEvent(((ZENLADEX_BURN_JOBRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ZENLADEX_BURN_JOBRowChanging != null)) {
                    this.ZENLADEX_BURN_JOBRowChanging(this, new ZENLADEX_BURN_JOBRowChangeEvent(((ZENLADEX_BURN_JOBRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ZENLADEX_BURN_JOBRowDeleted != null)) {
                    this.ZENLADEX_BURN_JOBRowDeleted(this, new ZENLADEX_BURN_JOBRowChangeEvent(((ZENLADEX_BURN_JOBRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ZENLADEX_BURN_JOBRowDeleting != null)) {
                    this.ZENLADEX_BURN_JOBRowDeleting(this, new ZENLADEX_BURN_JOBRowChangeEvent(((ZENLADEX_BURN_JOBRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveZENLADEX_BURN_JOBRow(ZENLADEX_BURN_JOBRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ZENLADEX_BURN_VOLUMEDataTable : global::System.Data.TypedTableBase<ZENLADEX_BURN_VOLUMERow> {

            private global::System.Data.DataColumn columnburn_job_ref;

            private global::System.Data.DataColumn columnvolume_id;

            private global::System.Data.DataColumn columnfile_path;

            private global::System.Data.DataColumn columnfile_size;

            private global::System.Data.DataColumn columnsignature;

            private global::System.Data.DataColumn columnstorage_ae_ref;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMEDataTable() {
                this.TableName = "ZENLADEX_BURN_VOLUME";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ZENLADEX_BURN_VOLUMEDataTable(global::System.Data.DataTable table) {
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
            protected ZENLADEX_BURN_VOLUMEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn burn_job_refColumn {
                get {
                    return this.columnburn_job_ref;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn volume_idColumn {
                get {
                    return this.columnvolume_id;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn file_pathColumn {
                get {
                    return this.columnfile_path;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn file_sizeColumn {
                get {
                    return this.columnfile_size;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn signatureColumn {
                get {
                    return this.columnsignature;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn storage_ae_refColumn {
                get {
                    return this.columnstorage_ae_ref;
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
            public ZENLADEX_BURN_VOLUMERow this[int index] {
                get {
                    return ((ZENLADEX_BURN_VOLUMERow)(this.Rows[index]));
                }
            }
            
            public event ZENLADEX_BURN_VOLUMERowChangeEventHandler ZENLADEX_BURN_VOLUMERowChanging;
            
            public event ZENLADEX_BURN_VOLUMERowChangeEventHandler ZENLADEX_BURN_VOLUMERowChanged;
            
            public event ZENLADEX_BURN_VOLUMERowChangeEventHandler ZENLADEX_BURN_VOLUMERowDeleting;
            
            public event ZENLADEX_BURN_VOLUMERowChangeEventHandler ZENLADEX_BURN_VOLUMERowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddZENLADEX_BURN_VOLUMERow(ZENLADEX_BURN_VOLUMERow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMERow AddZENLADEX_BURN_VOLUMERow(ZENLADEX_BURN_JOBRow parentZENLADEX_BURN_JOBRowByZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME, string volume_id, string file_path, int file_size, string signature, long storage_ae_ref) {
                ZENLADEX_BURN_VOLUMERow rowZENLADEX_BURN_VOLUMERow = ((ZENLADEX_BURN_VOLUMERow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        volume_id,
                        file_path,
                        file_size,
                        signature,
                        storage_ae_ref};
                if ((parentZENLADEX_BURN_JOBRowByZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME != null)) {
                    columnValuesArray[0] = parentZENLADEX_BURN_JOBRowByZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME[0];
                }
                rowZENLADEX_BURN_VOLUMERow.ItemArray = columnValuesArray;
                this.Rows.Add(rowZENLADEX_BURN_VOLUMERow);
                return rowZENLADEX_BURN_VOLUMERow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ZENLADEX_BURN_VOLUMEDataTable cln = ((ZENLADEX_BURN_VOLUMEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ZENLADEX_BURN_VOLUMEDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnburn_job_ref = base.Columns["burn_job_ref"];
                this.columnvolume_id = base.Columns["volume_id"];
                this.columnfile_path = base.Columns["file_path"];
                this.columnfile_size = base.Columns["file_size"];
                this.columnsignature = base.Columns["signature"];
                this.columnstorage_ae_ref = base.Columns["storage_ae_ref"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnburn_job_ref = new global::System.Data.DataColumn("burn_job_ref", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnburn_job_ref);
                this.columnvolume_id = new global::System.Data.DataColumn("volume_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvolume_id);
                this.columnfile_path = new global::System.Data.DataColumn("file_path", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfile_path);
                this.columnfile_size = new global::System.Data.DataColumn("file_size", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfile_size);
                this.columnsignature = new global::System.Data.DataColumn("signature", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsignature);
                this.columnstorage_ae_ref = new global::System.Data.DataColumn("storage_ae_ref", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstorage_ae_ref);
                this.columnburn_job_ref.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMERow NewZENLADEX_BURN_VOLUMERow() {
                return ((ZENLADEX_BURN_VOLUMERow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ZENLADEX_BURN_VOLUMERow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ZENLADEX_BURN_VOLUMERow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ZENLADEX_BURN_VOLUMERowChanged != null)) {
                    this.ZENLADEX_BURN_VOLUMERowChanged(this, new ZENLADEX_BURN_VOLUMERowChangeEvent(((ZENLADEX_BURN_VOLUMERow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ZENLADEX_BURN_VOLUMERowChanging != null)) {
                    this.ZENLADEX_BURN_VOLUMERowChanging(this, new ZENLADEX_BURN_VOLUMERowChangeEvent(((ZENLADEX_BURN_VOLUMERow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ZENLADEX_BURN_VOLUMERowDeleted != null)) {
                    this.ZENLADEX_BURN_VOLUMERowDeleted(this, new ZENLADEX_BURN_VOLUMERowChangeEvent(((ZENLADEX_BURN_VOLUMERow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ZENLADEX_BURN_VOLUMERowDeleting != null)) {
                    this.ZENLADEX_BURN_VOLUMERowDeleting(this, new ZENLADEX_BURN_VOLUMERowChangeEvent(((ZENLADEX_BURN_VOLUMERow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveZENLADEX_BURN_VOLUMERow(ZENLADEX_BURN_VOLUMERow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ZENLADEX_BURN_JOBRow : global::System.Data.DataRow {
            
            private ZENLADEX_BURN_JOBDataTable tableZENLADEX_BURN_JOB;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ZENLADEX_BURN_JOBRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableZENLADEX_BURN_JOB = ((ZENLADEX_BURN_JOBDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long burn_job_ref {
                get {
                    return ((long)(this[this.tableZENLADEX_BURN_JOB.burn_job_refColumn]));
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.burn_job_refColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string status {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.statusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'status\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.statusColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string identifier {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.identifierColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'identifier\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.identifierColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string logo_filename {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.logo_filenameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'logo_filename\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.logo_filenameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string error_message {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.error_messageColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'error_message\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.error_messageColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string include_viewer {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.include_viewerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'include_viewer\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.include_viewerColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string include_reports {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.include_reportsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'include_reports\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.include_reportsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string site {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.siteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'site\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.siteColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string department {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.departmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'department\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.departmentColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string technical_contact {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.technical_contactColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'technical_contact\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.technical_contactColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string technical_phone_email {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.technical_phone_emailColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'technical_phone_email\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.technical_phone_emailColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string clinical_contact {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.clinical_contactColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'clinical_contact\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.clinical_contactColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string clinical_phone_email {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_JOB.clinical_phone_emailColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'clinical_phone_email\' in table \'ZENLADEX_BURN_JOB\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_JOB.clinical_phone_emailColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsstatusNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.statusColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetstatusNull() {
                this[this.tableZENLADEX_BURN_JOB.statusColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsidentifierNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.identifierColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetidentifierNull() {
                this[this.tableZENLADEX_BURN_JOB.identifierColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Islogo_filenameNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.logo_filenameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setlogo_filenameNull() {
                this[this.tableZENLADEX_BURN_JOB.logo_filenameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iserror_messageNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.error_messageColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seterror_messageNull() {
                this[this.tableZENLADEX_BURN_JOB.error_messageColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isinclude_viewerNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.include_viewerColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setinclude_viewerNull() {
                this[this.tableZENLADEX_BURN_JOB.include_viewerColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isinclude_reportsNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.include_reportsColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setinclude_reportsNull() {
                this[this.tableZENLADEX_BURN_JOB.include_reportsColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IssiteNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.siteColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetsiteNull() {
                this[this.tableZENLADEX_BURN_JOB.siteColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsdepartmentNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.departmentColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetdepartmentNull() {
                this[this.tableZENLADEX_BURN_JOB.departmentColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Istechnical_contactNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.technical_contactColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Settechnical_contactNull() {
                this[this.tableZENLADEX_BURN_JOB.technical_contactColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Istechnical_phone_emailNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.technical_phone_emailColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Settechnical_phone_emailNull() {
                this[this.tableZENLADEX_BURN_JOB.technical_phone_emailColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isclinical_contactNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.clinical_contactColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setclinical_contactNull() {
                this[this.tableZENLADEX_BURN_JOB.clinical_contactColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isclinical_phone_emailNull() {
                return this.IsNull(this.tableZENLADEX_BURN_JOB.clinical_phone_emailColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setclinical_phone_emailNull() {
                this[this.tableZENLADEX_BURN_JOB.clinical_phone_emailColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMERow[] GetZENLADEX_BURN_VOLUMERows() {
                if ((this.Table.ChildRelations["ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME"] == null)) {
                    return new ZENLADEX_BURN_VOLUMERow[0];
                }
                else {
                    return ((ZENLADEX_BURN_VOLUMERow[])(base.GetChildRows(this.Table.ChildRelations["ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME"])));
                }
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ZENLADEX_BURN_VOLUMERow : global::System.Data.DataRow {
            
            private ZENLADEX_BURN_VOLUMEDataTable tableZENLADEX_BURN_VOLUME;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ZENLADEX_BURN_VOLUMERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableZENLADEX_BURN_VOLUME = ((ZENLADEX_BURN_VOLUMEDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long burn_job_ref {
                get {
                    return ((long)(this[this.tableZENLADEX_BURN_VOLUME.burn_job_refColumn]));
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.burn_job_refColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string volume_id {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_VOLUME.volume_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'volume_id\' in table \'ZENLADEX_BURN_VOLUME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.volume_idColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string file_path {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_VOLUME.file_pathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'file_path\' in table \'ZENLADEX_BURN_VOLUME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.file_pathColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int file_size {
                get {
                    try {
                        return ((int)(this[this.tableZENLADEX_BURN_VOLUME.file_sizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'file_size\' in table \'ZENLADEX_BURN_VOLUME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.file_sizeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string signature {
                get {
                    try {
                        return ((string)(this[this.tableZENLADEX_BURN_VOLUME.signatureColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'signature\' in table \'ZENLADEX_BURN_VOLUME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.signatureColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long storage_ae_ref {
                get {
                    try {
                        return ((long)(this[this.tableZENLADEX_BURN_VOLUME.storage_ae_refColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'storage_ae_ref\' in table \'ZENLADEX_BURN_VOLUME\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableZENLADEX_BURN_VOLUME.storage_ae_refColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRow ZENLADEX_BURN_JOBRow {
                get {
                    return ((ZENLADEX_BURN_JOBRow)(this.GetParentRow(this.Table.ParentRelations["ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ZENLADEX_BURN_JOBZENLADEX_BURN_VOLUME"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isvolume_idNull() {
                return this.IsNull(this.tableZENLADEX_BURN_VOLUME.volume_idColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setvolume_idNull() {
                this[this.tableZENLADEX_BURN_VOLUME.volume_idColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isfile_pathNull() {
                return this.IsNull(this.tableZENLADEX_BURN_VOLUME.file_pathColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setfile_pathNull() {
                this[this.tableZENLADEX_BURN_VOLUME.file_pathColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isfile_sizeNull() {
                return this.IsNull(this.tableZENLADEX_BURN_VOLUME.file_sizeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setfile_sizeNull() {
                this[this.tableZENLADEX_BURN_VOLUME.file_sizeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IssignatureNull() {
                return this.IsNull(this.tableZENLADEX_BURN_VOLUME.signatureColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetsignatureNull() {
                this[this.tableZENLADEX_BURN_VOLUME.signatureColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isstorage_ae_refNull() {
                return this.IsNull(this.tableZENLADEX_BURN_VOLUME.storage_ae_refColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setstorage_ae_refNull() {
                this[this.tableZENLADEX_BURN_VOLUME.storage_ae_refColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ZENLADEX_BURN_JOBRowChangeEvent : global::System.EventArgs {
            
            private ZENLADEX_BURN_JOBRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRowChangeEvent(ZENLADEX_BURN_JOBRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_JOBRow Row {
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

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ZENLADEX_BURN_VOLUMERowChangeEvent : global::System.EventArgs {
            
            private ZENLADEX_BURN_VOLUMERow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMERowChangeEvent(ZENLADEX_BURN_VOLUMERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ZENLADEX_BURN_VOLUMERow Row {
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