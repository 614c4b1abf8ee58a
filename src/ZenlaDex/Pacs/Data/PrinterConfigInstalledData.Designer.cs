#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PrinterConfigInstalledData")]
    public partial class PrinterConfigInstalledData : global::System.Data.DataSet {

        private InstalledPrinterConfigDataTable tableInstalledPrinterConfig;

        private AcceptsColourDataTable tableAcceptsColour;

        private InstalledSimplificationDataDataTable tableInstalledSimplificationData;

        private SelectedMagnificationsDataTable tableSelectedMagnifications;

        private SelectedFilmDestinationsDataTable tableSelectedFilmDestinations;

        private SelectedTasteLutsDataTable tableSelectedTasteLuts;

        private SelectedFilmSizeDataTable tableSelectedFilmSize;

        private SelectedFormatsAndModalitiesDataTable tableSelectedFormatsAndModalities;

        private InstalledLogosDataTable tableInstalledLogos;

        private InstalledWYSIWYGFilmBordersDataTable tableInstalledWYSIWYGFilmBorders;

        private PresetsDataTable tablePresets;

        private PrinterDefaultsDataTable tablePrinterDefaults;

        private global::System.Data.DataRelation relationInstalledPrinterConfigPresets;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PrinterConfigInstalledData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected PrinterConfigInstalledData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["InstalledPrinterConfig"] != null)) {
                    base.Tables.Add(new InstalledPrinterConfigDataTable(ds.Tables["InstalledPrinterConfig"]));
                }
                if ((ds.Tables["AcceptsColour"] != null)) {
                    base.Tables.Add(new AcceptsColourDataTable(ds.Tables["AcceptsColour"]));
                }
                if ((ds.Tables["InstalledSimplificationData"] != null)) {
                    base.Tables.Add(new InstalledSimplificationDataDataTable(ds.Tables["InstalledSimplificationData"]));
                }
                if ((ds.Tables["SelectedMagnifications"] != null)) {
                    base.Tables.Add(new SelectedMagnificationsDataTable(ds.Tables["SelectedMagnifications"]));
                }
                if ((ds.Tables["SelectedFilmDestinations"] != null)) {
                    base.Tables.Add(new SelectedFilmDestinationsDataTable(ds.Tables["SelectedFilmDestinations"]));
                }
                if ((ds.Tables["SelectedTasteLuts"] != null)) {
                    base.Tables.Add(new SelectedTasteLutsDataTable(ds.Tables["SelectedTasteLuts"]));
                }
                if ((ds.Tables["SelectedFilmSize"] != null)) {
                    base.Tables.Add(new SelectedFilmSizeDataTable(ds.Tables["SelectedFilmSize"]));
                }
                if ((ds.Tables["SelectedFormatsAndModalities"] != null)) {
                    base.Tables.Add(new SelectedFormatsAndModalitiesDataTable(ds.Tables["SelectedFormatsAndModalities"]));
                }
                if ((ds.Tables["InstalledLogos"] != null)) {
                    base.Tables.Add(new InstalledLogosDataTable(ds.Tables["InstalledLogos"]));
                }
                if ((ds.Tables["InstalledWYSIWYGFilmBorders"] != null)) {
                    base.Tables.Add(new InstalledWYSIWYGFilmBordersDataTable(ds.Tables["InstalledWYSIWYGFilmBorders"]));
                }
                if ((ds.Tables["Presets"] != null)) {
                    base.Tables.Add(new PresetsDataTable(ds.Tables["Presets"]));
                }
                if ((ds.Tables["PrinterDefaults"] != null)) {
                    base.Tables.Add(new PrinterDefaultsDataTable(ds.Tables["PrinterDefaults"]));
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
        public InstalledPrinterConfigDataTable InstalledPrinterConfig {
            get {
                return this.tableInstalledPrinterConfig;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AcceptsColourDataTable AcceptsColour {
            get {
                return this.tableAcceptsColour;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public InstalledSimplificationDataDataTable InstalledSimplificationData {
            get {
                return this.tableInstalledSimplificationData;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SelectedMagnificationsDataTable SelectedMagnifications {
            get {
                return this.tableSelectedMagnifications;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SelectedFilmDestinationsDataTable SelectedFilmDestinations {
            get {
                return this.tableSelectedFilmDestinations;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SelectedTasteLutsDataTable SelectedTasteLuts {
            get {
                return this.tableSelectedTasteLuts;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SelectedFilmSizeDataTable SelectedFilmSize {
            get {
                return this.tableSelectedFilmSize;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SelectedFormatsAndModalitiesDataTable SelectedFormatsAndModalities {
            get {
                return this.tableSelectedFormatsAndModalities;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public InstalledLogosDataTable InstalledLogos {
            get {
                return this.tableInstalledLogos;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public InstalledWYSIWYGFilmBordersDataTable InstalledWYSIWYGFilmBorders {
            get {
                return this.tableInstalledWYSIWYGFilmBorders;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PresetsDataTable Presets {
            get {
                return this.tablePresets;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PrinterDefaultsDataTable PrinterDefaults {
            get {
                return this.tablePrinterDefaults;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            PrinterConfigInstalledData cln = ((PrinterConfigInstalledData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            PrinterConfigInstalledData ds = new PrinterConfigInstalledData();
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
            this.tableInstalledPrinterConfig = ((InstalledPrinterConfigDataTable)(base.Tables["InstalledPrinterConfig"]));
            if ((this.tableInstalledPrinterConfig != null)) {
                this.tableInstalledPrinterConfig.InitVars();
            }
            this.tableAcceptsColour = ((AcceptsColourDataTable)(base.Tables["AcceptsColour"]));
            if ((this.tableAcceptsColour != null)) {
                this.tableAcceptsColour.InitVars();
            }
            this.tableInstalledSimplificationData = ((InstalledSimplificationDataDataTable)(base.Tables["InstalledSimplificationData"]));
            if ((this.tableInstalledSimplificationData != null)) {
                this.tableInstalledSimplificationData.InitVars();
            }
            this.tableSelectedMagnifications = ((SelectedMagnificationsDataTable)(base.Tables["SelectedMagnifications"]));
            if ((this.tableSelectedMagnifications != null)) {
                this.tableSelectedMagnifications.InitVars();
            }
            this.tableSelectedFilmDestinations = ((SelectedFilmDestinationsDataTable)(base.Tables["SelectedFilmDestinations"]));
            if ((this.tableSelectedFilmDestinations != null)) {
                this.tableSelectedFilmDestinations.InitVars();
            }
            this.tableSelectedTasteLuts = ((SelectedTasteLutsDataTable)(base.Tables["SelectedTasteLuts"]));
            if ((this.tableSelectedTasteLuts != null)) {
                this.tableSelectedTasteLuts.InitVars();
            }
            this.tableSelectedFilmSize = ((SelectedFilmSizeDataTable)(base.Tables["SelectedFilmSize"]));
            if ((this.tableSelectedFilmSize != null)) {
                this.tableSelectedFilmSize.InitVars();
            }
            this.tableSelectedFormatsAndModalities = ((SelectedFormatsAndModalitiesDataTable)(base.Tables["SelectedFormatsAndModalities"]));
            if ((this.tableSelectedFormatsAndModalities != null)) {
                this.tableSelectedFormatsAndModalities.InitVars();
            }
            this.tableInstalledLogos = ((InstalledLogosDataTable)(base.Tables["InstalledLogos"]));
            if ((this.tableInstalledLogos != null)) {
                this.tableInstalledLogos.InitVars();
            }
            this.tableInstalledWYSIWYGFilmBorders = ((InstalledWYSIWYGFilmBordersDataTable)(base.Tables["InstalledWYSIWYGFilmBorders"]));
            if ((this.tableInstalledWYSIWYGFilmBorders != null)) {
                this.tableInstalledWYSIWYGFilmBorders.InitVars();
            }
            this.tablePresets = ((PresetsDataTable)(base.Tables["Presets"]));
            if ((this.tablePresets != null)) {
                this.tablePresets.InitVars();
            }
            this.tablePrinterDefaults = ((PrinterDefaultsDataTable)(base.Tables["PrinterDefaults"]));
            if ((this.tablePrinterDefaults != null)) {
                this.tablePrinterDefaults.InitVars();
            }
            this.relationInstalledPrinterConfigPresets = this.Relations["InstalledPrinterConfigPresets"];
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "PrinterConfigInstalledData";
            this.Namespace = "http://www.tempuri.org/PrinterConfigInstalledData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableInstalledPrinterConfig = new InstalledPrinterConfigDataTable();
            base.Tables.Add(this.tableInstalledPrinterConfig);
            this.tableAcceptsColour = new AcceptsColourDataTable();
            base.Tables.Add(this.tableAcceptsColour);
            this.tableInstalledSimplificationData = new InstalledSimplificationDataDataTable();
            base.Tables.Add(this.tableInstalledSimplificationData);
            this.tableSelectedMagnifications = new SelectedMagnificationsDataTable();
            base.Tables.Add(this.tableSelectedMagnifications);
            this.tableSelectedFilmDestinations = new SelectedFilmDestinationsDataTable();
            base.Tables.Add(this.tableSelectedFilmDestinations);
            this.tableSelectedTasteLuts = new SelectedTasteLutsDataTable();
            base.Tables.Add(this.tableSelectedTasteLuts);
            this.tableSelectedFilmSize = new SelectedFilmSizeDataTable();
            base.Tables.Add(this.tableSelectedFilmSize);
            this.tableSelectedFormatsAndModalities = new SelectedFormatsAndModalitiesDataTable();
            base.Tables.Add(this.tableSelectedFormatsAndModalities);
            this.tableInstalledLogos = new InstalledLogosDataTable();
            base.Tables.Add(this.tableInstalledLogos);
            this.tableInstalledWYSIWYGFilmBorders = new InstalledWYSIWYGFilmBordersDataTable();
            base.Tables.Add(this.tableInstalledWYSIWYGFilmBorders);
            this.tablePresets = new PresetsDataTable();
            base.Tables.Add(this.tablePresets);
            this.tablePrinterDefaults = new PrinterDefaultsDataTable();
            base.Tables.Add(this.tablePrinterDefaults);
            this.relationInstalledPrinterConfigPresets = new global::System.Data.DataRelation("InstalledPrinterConfigPresets", new global::System.Data.DataColumn[] {
                        this.tableInstalledPrinterConfig.AeRefColumn}, new global::System.Data.DataColumn[] {
                        this.tablePresets.RelatedAeRefColumn}, false);
            this.Relations.Add(this.relationInstalledPrinterConfigPresets);
        }

        public delegate void InstalledPrinterConfigRowChangeEventHandler(object sender, InstalledPrinterConfigRowChangeEvent e);

        public delegate void AcceptsColourRowChangeEventHandler(object sender, AcceptsColourRowChangeEvent e);

        public delegate void InstalledSimplificationDataRowChangeEventHandler(object sender, InstalledSimplificationDataRowChangeEvent e);

        public delegate void SelectedMagnificationsRowChangeEventHandler(object sender, SelectedMagnificationsRowChangeEvent e);

        public delegate void SelectedFilmDestinationsRowChangeEventHandler(object sender, SelectedFilmDestinationsRowChangeEvent e);

        public delegate void SelectedTasteLutsRowChangeEventHandler(object sender, SelectedTasteLutsRowChangeEvent e);

        public delegate void SelectedFilmSizeRowChangeEventHandler(object sender, SelectedFilmSizeRowChangeEvent e);

        public delegate void SelectedFormatsAndModalitiesRowChangeEventHandler(object sender, SelectedFormatsAndModalitiesRowChangeEvent e);

        public delegate void InstalledLogosRowChangeEventHandler(object sender, InstalledLogosRowChangeEvent e);

        public delegate void InstalledWYSIWYGFilmBordersRowChangeEventHandler(object sender, InstalledWYSIWYGFilmBordersRowChangeEvent e);

        public delegate void PresetsRowChangeEventHandler(object sender, PresetsRowChangeEvent e);

        public delegate void PrinterDefaultsRowChangeEventHandler(object sender, PrinterDefaultsRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class InstalledPrinterConfigDataTable : global::System.Data.TypedTableBase<InstalledPrinterConfigRow> {

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnAlias;

            private global::System.Data.DataColumn columnHost;

            private global::System.Data.DataColumn columnPort;

            private global::System.Data.DataColumn columnPrinterType_DB;

            private global::System.Data.DataColumn columnPrinterType_GUI;

            private global::System.Data.DataColumn columnDefaultColour;

            private global::System.Data.DataColumn columnDefaultMono;

            private global::System.Data.DataColumn columnServiceRef;

            private global::System.Data.DataColumn columnCanPrint;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigDataTable() {
                this.TableName = "InstalledPrinterConfig";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledPrinterConfigDataTable(global::System.Data.DataTable table) {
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
            protected InstalledPrinterConfigDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AliasColumn {
                get {
                    return this.columnAlias;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HostColumn {
                get {
                    return this.columnHost;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortColumn {
                get {
                    return this.columnPort;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PrinterType_DBColumn {
                get {
                    return this.columnPrinterType_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PrinterType_GUIColumn {
                get {
                    return this.columnPrinterType_GUI;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultColourColumn {
                get {
                    return this.columnDefaultColour;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultMonoColumn {
                get {
                    return this.columnDefaultMono;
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
            public InstalledPrinterConfigRow this[int index] {
                get {
                    return ((InstalledPrinterConfigRow)(this.Rows[index]));
                }
            }
            
            public event InstalledPrinterConfigRowChangeEventHandler InstalledPrinterConfigRowChanging;
            
            public event InstalledPrinterConfigRowChangeEventHandler InstalledPrinterConfigRowChanged;
            
            public event InstalledPrinterConfigRowChangeEventHandler InstalledPrinterConfigRowDeleting;
            
            public event InstalledPrinterConfigRowChangeEventHandler InstalledPrinterConfigRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddInstalledPrinterConfigRow(InstalledPrinterConfigRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigRow AddInstalledPrinterConfigRow(long AeRef, string Name, string Alias, string Host, int Port, string PrinterType_DB, string PrinterType_GUI, bool DefaultColour, bool DefaultMono) {
                InstalledPrinterConfigRow rowInstalledPrinterConfigRow = ((InstalledPrinterConfigRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AeRef,
                        Name,
                        Alias,
                        Host,
                        Port,
                        PrinterType_DB,
                        PrinterType_GUI,
                        DefaultColour,
                        DefaultMono};
                rowInstalledPrinterConfigRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowInstalledPrinterConfigRow);
                return rowInstalledPrinterConfigRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigRow FindByAeRef(long AeRef) {
                return ((InstalledPrinterConfigRow)(this.Rows.Find(new object[] {
                            AeRef})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                InstalledPrinterConfigDataTable cln = ((InstalledPrinterConfigDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new InstalledPrinterConfigDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAeRef = base.Columns["AeRef"];
                this.columnName = base.Columns["Name"];
                this.columnAlias = base.Columns["Alias"];
                this.columnHost = base.Columns["Host"];
                this.columnPort = base.Columns["Port"];
                this.columnPrinterType_DB = base.Columns["PrinterType_DB"];
                this.columnPrinterType_GUI = base.Columns["PrinterType_GUI"];
                this.columnDefaultColour = base.Columns["DefaultColour"];
                this.columnDefaultMono = base.Columns["DefaultMono"];
                this.columnServiceRef = base.Columns["ServiceRef"];
                this.columnCanPrint = base.Columns["CanPrint"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAlias = new global::System.Data.DataColumn("Alias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlias);
                this.columnHost = new global::System.Data.DataColumn("Host", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHost);
                this.columnPort = new global::System.Data.DataColumn("Port", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPort);
                this.columnPrinterType_DB = new global::System.Data.DataColumn("PrinterType_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterType_DB);
                this.columnPrinterType_GUI = new global::System.Data.DataColumn("PrinterType_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterType_GUI);
                this.columnDefaultColour = new global::System.Data.DataColumn("DefaultColour", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultColour);
                this.columnDefaultMono = new global::System.Data.DataColumn("DefaultMono", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultMono);
                this.columnServiceRef = new global::System.Data.DataColumn("ServiceRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServiceRef);
                this.columnCanPrint = new global::System.Data.DataColumn("CanPrint", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanPrint);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PrinterConfigInstalledDataKeyInstalledPrinterConfig", new global::System.Data.DataColumn[] {
                                this.columnAeRef}, true));
                this.columnAeRef.AllowDBNull = false;
                this.columnAeRef.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigRow NewInstalledPrinterConfigRow() {
                return ((InstalledPrinterConfigRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InstalledPrinterConfigRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(InstalledPrinterConfigRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.InstalledPrinterConfigRowChanged != null)) {
                    this.InstalledPrinterConfigRowChanged(this, new InstalledPrinterConfigRowChangeEvent(((InstalledPrinterConfigRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.InstalledPrinterConfigRowChanging != null)) {
                    this.InstalledPrinterConfigRowChanging(this, new InstalledPrinterConfigRowChangeEvent(((InstalledPrinterConfigRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.InstalledPrinterConfigRowDeleted != null)) {
                    this.InstalledPrinterConfigRowDeleted(this, new InstalledPrinterConfigRowChangeEvent(((InstalledPrinterConfigRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.InstalledPrinterConfigRowDeleting != null)) {
                    this.InstalledPrinterConfigRowDeleting(this, new InstalledPrinterConfigRowChangeEvent(((InstalledPrinterConfigRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveInstalledPrinterConfigRow(InstalledPrinterConfigRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AcceptsColourDataTable : global::System.Data.TypedTableBase<AcceptsColourRow> {

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnAcceptsColour;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AcceptsColourDataTable() {
                this.TableName = "AcceptsColour";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AcceptsColourDataTable(global::System.Data.DataTable table) {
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
            protected AcceptsColourDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AcceptsColourColumn {
                get {
                    return this.columnAcceptsColour;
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
            public AcceptsColourRow this[int index] {
                get {
                    return ((AcceptsColourRow)(this.Rows[index]));
                }
            }
            
            public event AcceptsColourRowChangeEventHandler AcceptsColourRowChanging;
            
            public event AcceptsColourRowChangeEventHandler AcceptsColourRowChanged;
            
            public event AcceptsColourRowChangeEventHandler AcceptsColourRowDeleting;
            
            public event AcceptsColourRowChangeEventHandler AcceptsColourRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAcceptsColourRow(AcceptsColourRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AcceptsColourRow AddAcceptsColourRow(long AeRef, string AcceptsColour) {
                AcceptsColourRow rowAcceptsColourRow = ((AcceptsColourRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AeRef,
                        AcceptsColour};
                rowAcceptsColourRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAcceptsColourRow);
                return rowAcceptsColourRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AcceptsColourDataTable cln = ((AcceptsColourDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AcceptsColourDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAeRef = base.Columns["AeRef"];
                this.columnAcceptsColour = base.Columns["AcceptsColour"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnAcceptsColour = new global::System.Data.DataColumn("AcceptsColour", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAcceptsColour);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AcceptsColourRow NewAcceptsColourRow() {
                return ((AcceptsColourRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AcceptsColourRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AcceptsColourRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AcceptsColourRowChanged != null)) {
                    this.AcceptsColourRowChanged(this, new AcceptsColourRowChangeEvent(((AcceptsColourRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AcceptsColourRowChanging != null)) {
                    this.AcceptsColourRowChanging(this, new AcceptsColourRowChangeEvent(((AcceptsColourRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AcceptsColourRowDeleted != null)) {
                    this.AcceptsColourRowDeleted(this, new AcceptsColourRowChangeEvent(((AcceptsColourRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AcceptsColourRowDeleting != null)) {
                    this.AcceptsColourRowDeleting(this, new AcceptsColourRowChangeEvent(((AcceptsColourRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAcceptsColourRow(AcceptsColourRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class InstalledSimplificationDataDataTable : global::System.Data.TypedTableBase<InstalledSimplificationDataRow> {

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnApplySimplification;

            private global::System.Data.DataColumn columnIsEightBit;

            private global::System.Data.DataColumn columnBurnDemographics;

            private global::System.Data.DataColumn columnIsMonoChrome;

            private global::System.Data.DataColumn columnAutoRotateCT;

            private global::System.Data.DataColumn columnForceRGBToPixelInterleave;

            private global::System.Data.DataColumn columnConvertToVideo;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledSimplificationDataDataTable() {
                this.TableName = "InstalledSimplificationData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledSimplificationDataDataTable(global::System.Data.DataTable table) {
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
            protected InstalledSimplificationDataDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ApplySimplificationColumn {
                get {
                    return this.columnApplySimplification;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsEightBitColumn {
                get {
                    return this.columnIsEightBit;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BurnDemographicsColumn {
                get {
                    return this.columnBurnDemographics;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsMonoChromeColumn {
                get {
                    return this.columnIsMonoChrome;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AutoRotateCTColumn {
                get {
                    return this.columnAutoRotateCT;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ForceRGBToPixelInterleaveColumn {
                get {
                    return this.columnForceRGBToPixelInterleave;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConvertToVideoColumn {
                get {
                    return this.columnConvertToVideo;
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
            public InstalledSimplificationDataRow this[int index] {
                get {
                    return ((InstalledSimplificationDataRow)(this.Rows[index]));
                }
            }
            
            public event InstalledSimplificationDataRowChangeEventHandler InstalledSimplificationDataRowChanging;
            
            public event InstalledSimplificationDataRowChangeEventHandler InstalledSimplificationDataRowChanged;
            
            public event InstalledSimplificationDataRowChangeEventHandler InstalledSimplificationDataRowDeleting;
            
            public event InstalledSimplificationDataRowChangeEventHandler InstalledSimplificationDataRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddInstalledSimplificationDataRow(InstalledSimplificationDataRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledSimplificationDataRow AddInstalledSimplificationDataRow(long AeRef, bool ApplySimplification, bool IsEightBit, bool BurnDemographics, bool IsMonoChrome, bool AutoRotateCT, bool ForceRGBToPixelInterleave, bool ConvertToVideo) {
                InstalledSimplificationDataRow rowInstalledSimplificationDataRow = ((InstalledSimplificationDataRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        AeRef,
                        ApplySimplification,
                        IsEightBit,
                        BurnDemographics,
                        IsMonoChrome,
                        AutoRotateCT,
                        ForceRGBToPixelInterleave,
                        ConvertToVideo};
                rowInstalledSimplificationDataRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowInstalledSimplificationDataRow);
                return rowInstalledSimplificationDataRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                InstalledSimplificationDataDataTable cln = ((InstalledSimplificationDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new InstalledSimplificationDataDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnAeRef = base.Columns["AeRef"];
                this.columnApplySimplification = base.Columns["ApplySimplification"];
                this.columnIsEightBit = base.Columns["IsEightBit"];
                this.columnBurnDemographics = base.Columns["BurnDemographics"];
                this.columnIsMonoChrome = base.Columns["IsMonoChrome"];
                this.columnAutoRotateCT = base.Columns["AutoRotateCT"];
                this.columnForceRGBToPixelInterleave = base.Columns["ForceRGBToPixelInterleave"];
                this.columnConvertToVideo = base.Columns["ConvertToVideo"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnApplySimplification = new global::System.Data.DataColumn("ApplySimplification", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplySimplification);
                this.columnIsEightBit = new global::System.Data.DataColumn("IsEightBit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsEightBit);
                this.columnBurnDemographics = new global::System.Data.DataColumn("BurnDemographics", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBurnDemographics);
                this.columnIsMonoChrome = new global::System.Data.DataColumn("IsMonoChrome", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMonoChrome);
                this.columnAutoRotateCT = new global::System.Data.DataColumn("AutoRotateCT", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoRotateCT);
                this.columnForceRGBToPixelInterleave = new global::System.Data.DataColumn("ForceRGBToPixelInterleave", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnForceRGBToPixelInterleave);
                this.columnConvertToVideo = new global::System.Data.DataColumn("ConvertToVideo", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConvertToVideo);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledSimplificationDataRow NewInstalledSimplificationDataRow() {
                return ((InstalledSimplificationDataRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InstalledSimplificationDataRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(InstalledSimplificationDataRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.InstalledSimplificationDataRowChanged != null)) {
                    this.InstalledSimplificationDataRowChanged(this, new InstalledSimplificationDataRowChangeEvent(((InstalledSimplificationDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.InstalledSimplificationDataRowChanging != null)) {
                    this.InstalledSimplificationDataRowChanging(this, new InstalledSimplificationDataRowChangeEvent(((InstalledSimplificationDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.InstalledSimplificationDataRowDeleted != null)) {
                    this.InstalledSimplificationDataRowDeleted(this, new InstalledSimplificationDataRowChangeEvent(((InstalledSimplificationDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.InstalledSimplificationDataRowDeleting != null)) {
                    this.InstalledSimplificationDataRowDeleting(this, new InstalledSimplificationDataRowChangeEvent(((InstalledSimplificationDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveInstalledSimplificationDataRow(InstalledSimplificationDataRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SelectedMagnificationsDataTable : global::System.Data.TypedTableBase<SelectedMagnificationsRow> {

            private global::System.Data.DataColumn columnSmoothingRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnMagnificationType;

            private global::System.Data.DataColumn columnSmoothingType;

            private global::System.Data.DataColumn columnDefaultValue;

            private global::System.Data.DataColumn columnMinValue;

            private global::System.Data.DataColumn columnMaxValue;

            private global::System.Data.DataColumn columnSelected;

            private global::System.Data.DataColumn columnSelectedB;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedMagnificationsDataTable() {
                this.TableName = "SelectedMagnifications";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedMagnificationsDataTable(global::System.Data.DataTable table) {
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
            protected SelectedMagnificationsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SmoothingRefColumn {
                get {
                    return this.columnSmoothingRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MagnificationTypeColumn {
                get {
                    return this.columnMagnificationType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SmoothingTypeColumn {
                get {
                    return this.columnSmoothingType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultValueColumn {
                get {
                    return this.columnDefaultValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MinValueColumn {
                get {
                    return this.columnMinValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaxValueColumn {
                get {
                    return this.columnMaxValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedBColumn {
                get {
                    return this.columnSelectedB;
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
            public SelectedMagnificationsRow this[int index] {
                get {
                    return ((SelectedMagnificationsRow)(this.Rows[index]));
                }
            }
            
            public event SelectedMagnificationsRowChangeEventHandler SelectedMagnificationsRowChanging;
            
            public event SelectedMagnificationsRowChangeEventHandler SelectedMagnificationsRowChanged;
            
            public event SelectedMagnificationsRowChangeEventHandler SelectedMagnificationsRowDeleting;
            
            public event SelectedMagnificationsRowChangeEventHandler SelectedMagnificationsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSelectedMagnificationsRow(SelectedMagnificationsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedMagnificationsRow AddSelectedMagnificationsRow(long SmoothingRef, long AeRef, string MagnificationType, string SmoothingType, string DefaultValue, string MinValue, string MaxValue, string Selected, bool SelectedB) {
                SelectedMagnificationsRow rowSelectedMagnificationsRow = ((SelectedMagnificationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        SmoothingRef,
                        AeRef,
                        MagnificationType,
                        SmoothingType,
                        DefaultValue,
                        MinValue,
                        MaxValue,
                        Selected,
                        SelectedB};
                rowSelectedMagnificationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSelectedMagnificationsRow);
                return rowSelectedMagnificationsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SelectedMagnificationsDataTable cln = ((SelectedMagnificationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SelectedMagnificationsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSmoothingRef = base.Columns["SmoothingRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnMagnificationType = base.Columns["MagnificationType"];
                this.columnSmoothingType = base.Columns["SmoothingType"];
                this.columnDefaultValue = base.Columns["DefaultValue"];
                this.columnMinValue = base.Columns["MinValue"];
                this.columnMaxValue = base.Columns["MaxValue"];
                this.columnSelected = base.Columns["Selected"];
                this.columnSelectedB = base.Columns["SelectedB"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSmoothingRef = new global::System.Data.DataColumn("SmoothingRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmoothingRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnMagnificationType = new global::System.Data.DataColumn("MagnificationType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMagnificationType);
                this.columnSmoothingType = new global::System.Data.DataColumn("SmoothingType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmoothingType);
                this.columnDefaultValue = new global::System.Data.DataColumn("DefaultValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultValue);
                this.columnMinValue = new global::System.Data.DataColumn("MinValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinValue);
                this.columnMaxValue = new global::System.Data.DataColumn("MaxValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxValue);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
                this.columnSelectedB = new global::System.Data.DataColumn("SelectedB", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedB);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedMagnificationsRow NewSelectedMagnificationsRow() {
                return ((SelectedMagnificationsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SelectedMagnificationsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SelectedMagnificationsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SelectedMagnificationsRowChanged != null)) {
                    this.SelectedMagnificationsRowChanged(this, new SelectedMagnificationsRowChangeEvent(((SelectedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SelectedMagnificationsRowChanging != null)) {
                    this.SelectedMagnificationsRowChanging(this, new SelectedMagnificationsRowChangeEvent(((SelectedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SelectedMagnificationsRowDeleted != null)) {
                    this.SelectedMagnificationsRowDeleted(this, new SelectedMagnificationsRowChangeEvent(((SelectedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SelectedMagnificationsRowDeleting != null)) {
                    this.SelectedMagnificationsRowDeleting(this, new SelectedMagnificationsRowChangeEvent(((SelectedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSelectedMagnificationsRow(SelectedMagnificationsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SelectedFilmDestinationsDataTable : global::System.Data.TypedTableBase<SelectedFilmDestinationsRow> {

            private global::System.Data.DataColumn columnFilmDestRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnDestination_DB;

            private global::System.Data.DataColumn columnDestination_GUI;

            private global::System.Data.DataColumn columnSelected;

            private global::System.Data.DataColumn columnSelectedB;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmDestinationsDataTable() {
                this.TableName = "SelectedFilmDestinations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFilmDestinationsDataTable(global::System.Data.DataTable table) {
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
            protected SelectedFilmDestinationsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmDestRefColumn {
                get {
                    return this.columnFilmDestRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Destination_DBColumn {
                get {
                    return this.columnDestination_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Destination_GUIColumn {
                get {
                    return this.columnDestination_GUI;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedBColumn {
                get {
                    return this.columnSelectedB;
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
            public SelectedFilmDestinationsRow this[int index] {
                get {
                    return ((SelectedFilmDestinationsRow)(this.Rows[index]));
                }
            }
            
            public event SelectedFilmDestinationsRowChangeEventHandler SelectedFilmDestinationsRowChanging;
            
            public event SelectedFilmDestinationsRowChangeEventHandler SelectedFilmDestinationsRowChanged;
            
            public event SelectedFilmDestinationsRowChangeEventHandler SelectedFilmDestinationsRowDeleting;
            
            public event SelectedFilmDestinationsRowChangeEventHandler SelectedFilmDestinationsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSelectedFilmDestinationsRow(SelectedFilmDestinationsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmDestinationsRow AddSelectedFilmDestinationsRow(long FilmDestRef, long AeRef, string Destination_DB, string Destination_GUI, string Selected, bool SelectedB) {
                SelectedFilmDestinationsRow rowSelectedFilmDestinationsRow = ((SelectedFilmDestinationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        FilmDestRef,
                        AeRef,
                        Destination_DB,
                        Destination_GUI,
                        Selected,
                        SelectedB};
                rowSelectedFilmDestinationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSelectedFilmDestinationsRow);
                return rowSelectedFilmDestinationsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SelectedFilmDestinationsDataTable cln = ((SelectedFilmDestinationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SelectedFilmDestinationsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFilmDestRef = base.Columns["FilmDestRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnDestination_DB = base.Columns["Destination_DB"];
                this.columnDestination_GUI = base.Columns["Destination_GUI"];
                this.columnSelected = base.Columns["Selected"];
                this.columnSelectedB = base.Columns["SelectedB"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFilmDestRef = new global::System.Data.DataColumn("FilmDestRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmDestRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnDestination_DB = new global::System.Data.DataColumn("Destination_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestination_DB);
                this.columnDestination_GUI = new global::System.Data.DataColumn("Destination_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestination_GUI);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
                this.columnSelectedB = new global::System.Data.DataColumn("SelectedB", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedB);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmDestinationsRow NewSelectedFilmDestinationsRow() {
                return ((SelectedFilmDestinationsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SelectedFilmDestinationsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SelectedFilmDestinationsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SelectedFilmDestinationsRowChanged != null)) {
                    this.SelectedFilmDestinationsRowChanged(this, new SelectedFilmDestinationsRowChangeEvent(((SelectedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SelectedFilmDestinationsRowChanging != null)) {
                    this.SelectedFilmDestinationsRowChanging(this, new SelectedFilmDestinationsRowChangeEvent(((SelectedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SelectedFilmDestinationsRowDeleted != null)) {
                    this.SelectedFilmDestinationsRowDeleted(this, new SelectedFilmDestinationsRowChangeEvent(((SelectedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SelectedFilmDestinationsRowDeleting != null)) {
                    this.SelectedFilmDestinationsRowDeleting(this, new SelectedFilmDestinationsRowChangeEvent(((SelectedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSelectedFilmDestinationsRow(SelectedFilmDestinationsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SelectedTasteLutsDataTable : global::System.Data.TypedTableBase<SelectedTasteLutsRow> {

            private global::System.Data.DataColumn columnTLRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnTasteLutID;

            private global::System.Data.DataColumn columnSelected;

            private global::System.Data.DataColumn columnSelectedB;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedTasteLutsDataTable() {
                this.TableName = "SelectedTasteLuts";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedTasteLutsDataTable(global::System.Data.DataTable table) {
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
            protected SelectedTasteLutsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TLRefColumn {
                get {
                    return this.columnTLRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TasteLutIDColumn {
                get {
                    return this.columnTasteLutID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedBColumn {
                get {
                    return this.columnSelectedB;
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
            public SelectedTasteLutsRow this[int index] {
                get {
                    return ((SelectedTasteLutsRow)(this.Rows[index]));
                }
            }
            
            public event SelectedTasteLutsRowChangeEventHandler SelectedTasteLutsRowChanging;
            
            public event SelectedTasteLutsRowChangeEventHandler SelectedTasteLutsRowChanged;
            
            public event SelectedTasteLutsRowChangeEventHandler SelectedTasteLutsRowDeleting;
            
            public event SelectedTasteLutsRowChangeEventHandler SelectedTasteLutsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSelectedTasteLutsRow(SelectedTasteLutsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedTasteLutsRow AddSelectedTasteLutsRow(long TLRef, long AeRef, string TasteLutID, string Selected, bool SelectedB) {
                SelectedTasteLutsRow rowSelectedTasteLutsRow = ((SelectedTasteLutsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        TLRef,
                        AeRef,
                        TasteLutID,
                        Selected,
                        SelectedB};
                rowSelectedTasteLutsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSelectedTasteLutsRow);
                return rowSelectedTasteLutsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SelectedTasteLutsDataTable cln = ((SelectedTasteLutsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SelectedTasteLutsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTLRef = base.Columns["TLRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnTasteLutID = base.Columns["TasteLutID"];
                this.columnSelected = base.Columns["Selected"];
                this.columnSelectedB = base.Columns["SelectedB"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTLRef = new global::System.Data.DataColumn("TLRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTLRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnTasteLutID = new global::System.Data.DataColumn("TasteLutID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTasteLutID);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
                this.columnSelectedB = new global::System.Data.DataColumn("SelectedB", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedB);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedTasteLutsRow NewSelectedTasteLutsRow() {
                return ((SelectedTasteLutsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SelectedTasteLutsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SelectedTasteLutsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SelectedTasteLutsRowChanged != null)) {
                    this.SelectedTasteLutsRowChanged(this, new SelectedTasteLutsRowChangeEvent(((SelectedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SelectedTasteLutsRowChanging != null)) {
                    this.SelectedTasteLutsRowChanging(this, new SelectedTasteLutsRowChangeEvent(((SelectedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SelectedTasteLutsRowDeleted != null)) {
                    this.SelectedTasteLutsRowDeleted(this, new SelectedTasteLutsRowChangeEvent(((SelectedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SelectedTasteLutsRowDeleting != null)) {
                    this.SelectedTasteLutsRowDeleting(this, new SelectedTasteLutsRowChangeEvent(((SelectedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSelectedTasteLutsRow(SelectedTasteLutsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SelectedFilmSizeDataTable : global::System.Data.TypedTableBase<SelectedFilmSizeRow> {

            private global::System.Data.DataColumn columnFilmSizeRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnMedium_DB;

            private global::System.Data.DataColumn columnMedium_GUI;

            private global::System.Data.DataColumn columnFilmSize_DB;

            private global::System.Data.DataColumn columnFilmSize_GUI;

            private global::System.Data.DataColumn columnSelected;

            private global::System.Data.DataColumn columnSelectedB;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmSizeDataTable() {
                this.TableName = "SelectedFilmSize";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFilmSizeDataTable(global::System.Data.DataTable table) {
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
            protected SelectedFilmSizeDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSizeRefColumn {
                get {
                    return this.columnFilmSizeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Medium_DBColumn {
                get {
                    return this.columnMedium_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Medium_GUIColumn {
                get {
                    return this.columnMedium_GUI;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSize_DBColumn {
                get {
                    return this.columnFilmSize_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSize_GUIColumn {
                get {
                    return this.columnFilmSize_GUI;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedBColumn {
                get {
                    return this.columnSelectedB;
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
            public SelectedFilmSizeRow this[int index] {
                get {
                    return ((SelectedFilmSizeRow)(this.Rows[index]));
                }
            }
            
            public event SelectedFilmSizeRowChangeEventHandler SelectedFilmSizeRowChanging;
            
            public event SelectedFilmSizeRowChangeEventHandler SelectedFilmSizeRowChanged;
            
            public event SelectedFilmSizeRowChangeEventHandler SelectedFilmSizeRowDeleting;
            
            public event SelectedFilmSizeRowChangeEventHandler SelectedFilmSizeRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSelectedFilmSizeRow(SelectedFilmSizeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmSizeRow AddSelectedFilmSizeRow(long FilmSizeRef, long AeRef, string Medium_DB, string Medium_GUI, string FilmSize_DB, string FilmSize_GUI, string Selected, bool SelectedB) {
                SelectedFilmSizeRow rowSelectedFilmSizeRow = ((SelectedFilmSizeRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        FilmSizeRef,
                        AeRef,
                        Medium_DB,
                        Medium_GUI,
                        FilmSize_DB,
                        FilmSize_GUI,
                        Selected,
                        SelectedB};
                rowSelectedFilmSizeRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSelectedFilmSizeRow);
                return rowSelectedFilmSizeRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SelectedFilmSizeDataTable cln = ((SelectedFilmSizeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SelectedFilmSizeDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFilmSizeRef = base.Columns["FilmSizeRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnMedium_DB = base.Columns["Medium_DB"];
                this.columnMedium_GUI = base.Columns["Medium_GUI"];
                this.columnFilmSize_DB = base.Columns["FilmSize_DB"];
                this.columnFilmSize_GUI = base.Columns["FilmSize_GUI"];
                this.columnSelected = base.Columns["Selected"];
                this.columnSelectedB = base.Columns["SelectedB"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFilmSizeRef = new global::System.Data.DataColumn("FilmSizeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSizeRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnMedium_DB = new global::System.Data.DataColumn("Medium_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium_DB);
                this.columnMedium_GUI = new global::System.Data.DataColumn("Medium_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium_GUI);
                this.columnFilmSize_DB = new global::System.Data.DataColumn("FilmSize_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_DB);
                this.columnFilmSize_GUI = new global::System.Data.DataColumn("FilmSize_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_GUI);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
                this.columnSelectedB = new global::System.Data.DataColumn("SelectedB", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedB);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmSizeRow NewSelectedFilmSizeRow() {
                return ((SelectedFilmSizeRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SelectedFilmSizeRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SelectedFilmSizeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SelectedFilmSizeRowChanged != null)) {
                    this.SelectedFilmSizeRowChanged(this, new SelectedFilmSizeRowChangeEvent(((SelectedFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SelectedFilmSizeRowChanging != null)) {
                    this.SelectedFilmSizeRowChanging(this, new SelectedFilmSizeRowChangeEvent(((SelectedFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SelectedFilmSizeRowDeleted != null)) {
                    this.SelectedFilmSizeRowDeleted(this, new SelectedFilmSizeRowChangeEvent(((SelectedFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SelectedFilmSizeRowDeleting != null)) {
                    this.SelectedFilmSizeRowDeleting(this, new SelectedFilmSizeRowChangeEvent(((SelectedFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSelectedFilmSizeRow(SelectedFilmSizeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SelectedFormatsAndModalitiesDataTable : global::System.Data.TypedTableBase<SelectedFormatsAndModalitiesRow> {

            private global::System.Data.DataColumn columnSelectedRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnModality;

            private global::System.Data.DataColumn columnFormat_DB;

            private global::System.Data.DataColumn columnFormat_GUI;

            private global::System.Data.DataColumn columnSelected;

            private global::System.Data.DataColumn columnSelectedB;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFormatsAndModalitiesDataTable() {
                this.TableName = "SelectedFormatsAndModalities";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFormatsAndModalitiesDataTable(global::System.Data.DataTable table) {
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
            protected SelectedFormatsAndModalitiesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedRefColumn {
                get {
                    return this.columnSelectedRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModalityColumn {
                get {
                    return this.columnModality;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Format_DBColumn {
                get {
                    return this.columnFormat_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Format_GUIColumn {
                get {
                    return this.columnFormat_GUI;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedBColumn {
                get {
                    return this.columnSelectedB;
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
            public SelectedFormatsAndModalitiesRow this[int index] {
                get {
                    return ((SelectedFormatsAndModalitiesRow)(this.Rows[index]));
                }
            }
            
            public event SelectedFormatsAndModalitiesRowChangeEventHandler SelectedFormatsAndModalitiesRowChanging;
            
            public event SelectedFormatsAndModalitiesRowChangeEventHandler SelectedFormatsAndModalitiesRowChanged;
            
            public event SelectedFormatsAndModalitiesRowChangeEventHandler SelectedFormatsAndModalitiesRowDeleting;
            
            public event SelectedFormatsAndModalitiesRowChangeEventHandler SelectedFormatsAndModalitiesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSelectedFormatsAndModalitiesRow(SelectedFormatsAndModalitiesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFormatsAndModalitiesRow AddSelectedFormatsAndModalitiesRow(long SelectedRef, long AeRef, string Modality, string Format_DB, string Format_GUI, string Selected, bool SelectedB) {
                SelectedFormatsAndModalitiesRow rowSelectedFormatsAndModalitiesRow = ((SelectedFormatsAndModalitiesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        SelectedRef,
                        AeRef,
                        Modality,
                        Format_DB,
                        Format_GUI,
                        Selected,
                        SelectedB};
                rowSelectedFormatsAndModalitiesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSelectedFormatsAndModalitiesRow);
                return rowSelectedFormatsAndModalitiesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SelectedFormatsAndModalitiesDataTable cln = ((SelectedFormatsAndModalitiesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SelectedFormatsAndModalitiesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSelectedRef = base.Columns["SelectedRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnModality = base.Columns["Modality"];
                this.columnFormat_DB = base.Columns["Format_DB"];
                this.columnFormat_GUI = base.Columns["Format_GUI"];
                this.columnSelected = base.Columns["Selected"];
                this.columnSelectedB = base.Columns["SelectedB"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSelectedRef = new global::System.Data.DataColumn("SelectedRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnModality = new global::System.Data.DataColumn("Modality", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModality);
                this.columnFormat_DB = new global::System.Data.DataColumn("Format_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormat_DB);
                this.columnFormat_GUI = new global::System.Data.DataColumn("Format_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormat_GUI);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
                this.columnSelectedB = new global::System.Data.DataColumn("SelectedB", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedB);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFormatsAndModalitiesRow NewSelectedFormatsAndModalitiesRow() {
                return ((SelectedFormatsAndModalitiesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SelectedFormatsAndModalitiesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SelectedFormatsAndModalitiesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SelectedFormatsAndModalitiesRowChanged != null)) {
                    this.SelectedFormatsAndModalitiesRowChanged(this, new SelectedFormatsAndModalitiesRowChangeEvent(((SelectedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SelectedFormatsAndModalitiesRowChanging != null)) {
                    this.SelectedFormatsAndModalitiesRowChanging(this, new SelectedFormatsAndModalitiesRowChangeEvent(((SelectedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SelectedFormatsAndModalitiesRowDeleted != null)) {
                    this.SelectedFormatsAndModalitiesRowDeleted(this, new SelectedFormatsAndModalitiesRowChangeEvent(((SelectedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SelectedFormatsAndModalitiesRowDeleting != null)) {
                    this.SelectedFormatsAndModalitiesRowDeleting(this, new SelectedFormatsAndModalitiesRowChangeEvent(((SelectedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSelectedFormatsAndModalitiesRow(SelectedFormatsAndModalitiesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class InstalledLogosDataTable : global::System.Data.TypedTableBase<InstalledLogosRow> {

            private global::System.Data.DataColumn columnLogoRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnFileName;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledLogosDataTable() {
                this.TableName = "InstalledLogos";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledLogosDataTable(global::System.Data.DataTable table) {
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
            protected InstalledLogosDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LogoRefColumn {
                get {
                    return this.columnLogoRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FileNameColumn {
                get {
                    return this.columnFileName;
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
            public InstalledLogosRow this[int index] {
                get {
                    return ((InstalledLogosRow)(this.Rows[index]));
                }
            }
            
            public event InstalledLogosRowChangeEventHandler InstalledLogosRowChanging;
            
            public event InstalledLogosRowChangeEventHandler InstalledLogosRowChanged;
            
            public event InstalledLogosRowChangeEventHandler InstalledLogosRowDeleting;
            
            public event InstalledLogosRowChangeEventHandler InstalledLogosRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddInstalledLogosRow(InstalledLogosRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledLogosRow AddInstalledLogosRow(long LogoRef, long AeRef, string FileName) {
                InstalledLogosRow rowInstalledLogosRow = ((InstalledLogosRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        LogoRef,
                        AeRef,
                        FileName};
                rowInstalledLogosRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowInstalledLogosRow);
                return rowInstalledLogosRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                InstalledLogosDataTable cln = ((InstalledLogosDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new InstalledLogosDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnLogoRef = base.Columns["LogoRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnFileName = base.Columns["FileName"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnLogoRef = new global::System.Data.DataColumn("LogoRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogoRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnFileName = new global::System.Data.DataColumn("FileName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileName);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledLogosRow NewInstalledLogosRow() {
                return ((InstalledLogosRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InstalledLogosRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(InstalledLogosRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.InstalledLogosRowChanged != null)) {
                    this.InstalledLogosRowChanged(this, new InstalledLogosRowChangeEvent(((InstalledLogosRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.InstalledLogosRowChanging != null)) {
                    this.InstalledLogosRowChanging(this, new InstalledLogosRowChangeEvent(((InstalledLogosRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.InstalledLogosRowDeleted != null)) {
                    this.InstalledLogosRowDeleted(this, new InstalledLogosRowChangeEvent(((InstalledLogosRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.InstalledLogosRowDeleting != null)) {
                    this.InstalledLogosRowDeleting(this, new InstalledLogosRowChangeEvent(((InstalledLogosRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveInstalledLogosRow(InstalledLogosRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class InstalledWYSIWYGFilmBordersDataTable : global::System.Data.TypedTableBase<InstalledWYSIWYGFilmBordersRow> {

            private global::System.Data.DataColumn columnBorderRef;

            private global::System.Data.DataColumn columnAeRef;

            private global::System.Data.DataColumn columnFilmSize;

            private global::System.Data.DataColumn columnPortraitWidth;

            private global::System.Data.DataColumn columnPortraitHeight;

            private global::System.Data.DataColumn columnLandscapeWidth;

            private global::System.Data.DataColumn columnLandscapeHeight;

            private global::System.Data.DataColumn columnFilmSize_GUI;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledWYSIWYGFilmBordersDataTable() {
                this.TableName = "InstalledWYSIWYGFilmBorders";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledWYSIWYGFilmBordersDataTable(global::System.Data.DataTable table) {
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
            protected InstalledWYSIWYGFilmBordersDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BorderRefColumn {
                get {
                    return this.columnBorderRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AeRefColumn {
                get {
                    return this.columnAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSizeColumn {
                get {
                    return this.columnFilmSize;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortraitWidthColumn {
                get {
                    return this.columnPortraitWidth;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PortraitHeightColumn {
                get {
                    return this.columnPortraitHeight;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LandscapeWidthColumn {
                get {
                    return this.columnLandscapeWidth;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LandscapeHeightColumn {
                get {
                    return this.columnLandscapeHeight;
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
            public InstalledWYSIWYGFilmBordersRow this[int index] {
                get {
                    return ((InstalledWYSIWYGFilmBordersRow)(this.Rows[index]));
                }
            }
            
            public event InstalledWYSIWYGFilmBordersRowChangeEventHandler InstalledWYSIWYGFilmBordersRowChanging;
            
            public event InstalledWYSIWYGFilmBordersRowChangeEventHandler InstalledWYSIWYGFilmBordersRowChanged;
            
            public event InstalledWYSIWYGFilmBordersRowChangeEventHandler InstalledWYSIWYGFilmBordersRowDeleting;
            
            public event InstalledWYSIWYGFilmBordersRowChangeEventHandler InstalledWYSIWYGFilmBordersRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddInstalledWYSIWYGFilmBordersRow(InstalledWYSIWYGFilmBordersRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledWYSIWYGFilmBordersRow AddInstalledWYSIWYGFilmBordersRow(long BorderRef, long AeRef, string FilmSize, string PortraitWidth, string PortraitHeight, string LandscapeWidth, string LandscapeHeight) {
                InstalledWYSIWYGFilmBordersRow rowInstalledWYSIWYGFilmBordersRow = ((InstalledWYSIWYGFilmBordersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        BorderRef,
                        AeRef,
                        FilmSize,
                        PortraitWidth,
                        PortraitHeight,
                        LandscapeWidth,
                        LandscapeHeight};
                rowInstalledWYSIWYGFilmBordersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowInstalledWYSIWYGFilmBordersRow);
                return rowInstalledWYSIWYGFilmBordersRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                InstalledWYSIWYGFilmBordersDataTable cln = ((InstalledWYSIWYGFilmBordersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new InstalledWYSIWYGFilmBordersDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnBorderRef = base.Columns["BorderRef"];
                this.columnAeRef = base.Columns["AeRef"];
                this.columnFilmSize = base.Columns["FilmSize"];
                this.columnPortraitWidth = base.Columns["PortraitWidth"];
                this.columnPortraitHeight = base.Columns["PortraitHeight"];
                this.columnLandscapeWidth = base.Columns["LandscapeWidth"];
                this.columnLandscapeHeight = base.Columns["LandscapeHeight"];
                this.columnFilmSize_GUI = base.Columns["FilmSize_GUI"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnBorderRef = new global::System.Data.DataColumn("BorderRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBorderRef);
                this.columnAeRef = new global::System.Data.DataColumn("AeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAeRef);
                this.columnFilmSize = new global::System.Data.DataColumn("FilmSize", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize);
                this.columnPortraitWidth = new global::System.Data.DataColumn("PortraitWidth", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortraitWidth);
                this.columnPortraitHeight = new global::System.Data.DataColumn("PortraitHeight", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortraitHeight);
                this.columnLandscapeWidth = new global::System.Data.DataColumn("LandscapeWidth", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLandscapeWidth);
                this.columnLandscapeHeight = new global::System.Data.DataColumn("LandscapeHeight", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLandscapeHeight);
                this.columnFilmSize_GUI = new global::System.Data.DataColumn("FilmSize_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_GUI);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledWYSIWYGFilmBordersRow NewInstalledWYSIWYGFilmBordersRow() {
                return ((InstalledWYSIWYGFilmBordersRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new InstalledWYSIWYGFilmBordersRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(InstalledWYSIWYGFilmBordersRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.InstalledWYSIWYGFilmBordersRowChanged != null)) {
                    this.InstalledWYSIWYGFilmBordersRowChanged(this, new InstalledWYSIWYGFilmBordersRowChangeEvent(((InstalledWYSIWYGFilmBordersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.InstalledWYSIWYGFilmBordersRowChanging != null)) {
                    this.InstalledWYSIWYGFilmBordersRowChanging(this, new InstalledWYSIWYGFilmBordersRowChangeEvent(((InstalledWYSIWYGFilmBordersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.InstalledWYSIWYGFilmBordersRowDeleted != null)) {
                    this.InstalledWYSIWYGFilmBordersRowDeleted(this, new InstalledWYSIWYGFilmBordersRowChangeEvent(((InstalledWYSIWYGFilmBordersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.InstalledWYSIWYGFilmBordersRowDeleting != null)) {
                    this.InstalledWYSIWYGFilmBordersRowDeleting(this, new InstalledWYSIWYGFilmBordersRowChangeEvent(((InstalledWYSIWYGFilmBordersRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveInstalledWYSIWYGFilmBordersRow(InstalledWYSIWYGFilmBordersRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class PresetsDataTable : global::System.Data.TypedTableBase<PresetsRow> {

            private global::System.Data.DataColumn columnPresetRef;

            private global::System.Data.DataColumn columnRelatedAeRef;

            private global::System.Data.DataColumn columnUserID;

            private global::System.Data.DataColumn columnName;

            private global::System.Data.DataColumn columnModality;

            private global::System.Data.DataColumn columnIsColourPreset;

            private global::System.Data.DataColumn columnIsColourDefault;

            private global::System.Data.DataColumn columnIsMonoDefault;

            private global::System.Data.DataColumn columnFormatName;

            private global::System.Data.DataColumn columnFilmSize;

            private global::System.Data.DataColumn columnMedium;

            private global::System.Data.DataColumn columnFilmDestination;

            private global::System.Data.DataColumn columnOrientation;

            private global::System.Data.DataColumn columnMagnification;

            private global::System.Data.DataColumn columnSmoothingType;

            private global::System.Data.DataColumn columnSmoothingFactor;

            private global::System.Data.DataColumn columnPolarity;

            private global::System.Data.DataColumn columnTrim;

            private global::System.Data.DataColumn columnTrueSize;

            private global::System.Data.DataColumn columnBorderDensity;

            private global::System.Data.DataColumn columnDensityMinimum;

            private global::System.Data.DataColumn columnDensityMaximum;

            private global::System.Data.DataColumn columnNonExpDensity;

            private global::System.Data.DataColumn columnTasteLutID;

            private global::System.Data.DataColumn columnCSTable;

            private global::System.Data.DataColumn columnCopyMode;

            private global::System.Data.DataColumn columnOverrideCassetteOrientation;

            private global::System.Data.DataColumn columnHasCustomConfig;

            private global::System.Data.DataColumn columnCustomConfig;

            private global::System.Data.DataColumn columnLogo1;

            private global::System.Data.DataColumn columnLogo2;

            private global::System.Data.DataColumn columnLogo3;

            private global::System.Data.DataColumn columnLogo4;

            private global::System.Data.DataColumn columnLogo5;

            private global::System.Data.DataColumn columnLogo6;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PresetsDataTable() {
                this.TableName = "Presets";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PresetsDataTable(global::System.Data.DataTable table) {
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
            protected PresetsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PresetRefColumn {
                get {
                    return this.columnPresetRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RelatedAeRefColumn {
                get {
                    return this.columnRelatedAeRef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UserIDColumn {
                get {
                    return this.columnUserID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModalityColumn {
                get {
                    return this.columnModality;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsColourPresetColumn {
                get {
                    return this.columnIsColourPreset;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsColourDefaultColumn {
                get {
                    return this.columnIsColourDefault;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsMonoDefaultColumn {
                get {
                    return this.columnIsMonoDefault;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FormatNameColumn {
                get {
                    return this.columnFormatName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSizeColumn {
                get {
                    return this.columnFilmSize;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MediumColumn {
                get {
                    return this.columnMedium;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmDestinationColumn {
                get {
                    return this.columnFilmDestination;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrientationColumn {
                get {
                    return this.columnOrientation;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MagnificationColumn {
                get {
                    return this.columnMagnification;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SmoothingTypeColumn {
                get {
                    return this.columnSmoothingType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SmoothingFactorColumn {
                get {
                    return this.columnSmoothingFactor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PolarityColumn {
                get {
                    return this.columnPolarity;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TrimColumn {
                get {
                    return this.columnTrim;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TrueSizeColumn {
                get {
                    return this.columnTrueSize;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BorderDensityColumn {
                get {
                    return this.columnBorderDensity;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DensityMinimumColumn {
                get {
                    return this.columnDensityMinimum;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DensityMaximumColumn {
                get {
                    return this.columnDensityMaximum;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NonExpDensityColumn {
                get {
                    return this.columnNonExpDensity;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TasteLutIDColumn {
                get {
                    return this.columnTasteLutID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CSTableColumn {
                get {
                    return this.columnCSTable;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CopyModeColumn {
                get {
                    return this.columnCopyMode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OverrideCassetteOrientationColumn {
                get {
                    return this.columnOverrideCassetteOrientation;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn HasCustomConfigColumn {
                get {
                    return this.columnHasCustomConfig;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CustomConfigColumn {
                get {
                    return this.columnCustomConfig;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo1Column {
                get {
                    return this.columnLogo1;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo2Column {
                get {
                    return this.columnLogo2;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo3Column {
                get {
                    return this.columnLogo3;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo4Column {
                get {
                    return this.columnLogo4;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo5Column {
                get {
                    return this.columnLogo5;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Logo6Column {
                get {
                    return this.columnLogo6;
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
            public PresetsRow this[int index] {
                get {
                    return ((PresetsRow)(this.Rows[index]));
                }
            }
            
            public event PresetsRowChangeEventHandler PresetsRowChanging;
            
            public event PresetsRowChangeEventHandler PresetsRowChanged;
            
            public event PresetsRowChangeEventHandler PresetsRowDeleting;
            
            public event PresetsRowChangeEventHandler PresetsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPresetsRow(PresetsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PresetsRow AddPresetsRow(long PresetRef, long RelatedAeRef, string UserID, string Name, string Modality, string IsColourPreset, string IsColourDefault, string IsMonoDefault, string FormatName, string FilmSize, string Medium, string FilmDestination, string Orientation, string Magnification, string SmoothingType, string SmoothingFactor, string Polarity, string Trim, string TrueSize, string BorderDensity, string DensityMinimum, string DensityMaximum, string NonExpDensity, string TasteLutID, int CSTable, string CopyMode, string OverrideCassetteOrientation, string HasCustomConfig, string CustomConfig, string Logo1, string Logo2, string Logo3, string Logo4, string Logo5, string Logo6) {
                PresetsRow rowPresetsRow = ((PresetsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        PresetRef,
                        RelatedAeRef,
                        UserID,
                        Name,
                        Modality,
                        IsColourPreset,
                        IsColourDefault,
                        IsMonoDefault,
                        FormatName,
                        FilmSize,
                        Medium,
                        FilmDestination,
                        Orientation,
                        Magnification,
                        SmoothingType,
                        SmoothingFactor,
                        Polarity,
                        Trim,
                        TrueSize,
                        BorderDensity,
                        DensityMinimum,
                        DensityMaximum,
                        NonExpDensity,
                        TasteLutID,
                        CSTable,
                        CopyMode,
                        OverrideCassetteOrientation,
                        HasCustomConfig,
                        CustomConfig,
                        Logo1,
                        Logo2,
                        Logo3,
                        Logo4,
                        Logo5,
                        Logo6};
                rowPresetsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPresetsRow);
                return rowPresetsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PresetsDataTable cln = ((PresetsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PresetsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPresetRef = base.Columns["PresetRef"];
                this.columnRelatedAeRef = base.Columns["RelatedAeRef"];
                this.columnUserID = base.Columns["UserID"];
                this.columnName = base.Columns["Name"];
                this.columnModality = base.Columns["Modality"];
                this.columnIsColourPreset = base.Columns["IsColourPreset"];
                this.columnIsColourDefault = base.Columns["IsColourDefault"];
                this.columnIsMonoDefault = base.Columns["IsMonoDefault"];
                this.columnFormatName = base.Columns["FormatName"];
                this.columnFilmSize = base.Columns["FilmSize"];
                this.columnMedium = base.Columns["Medium"];
                this.columnFilmDestination = base.Columns["FilmDestination"];
                this.columnOrientation = base.Columns["Orientation"];
                this.columnMagnification = base.Columns["Magnification"];
                this.columnSmoothingType = base.Columns["SmoothingType"];
                this.columnSmoothingFactor = base.Columns["SmoothingFactor"];
                this.columnPolarity = base.Columns["Polarity"];
                this.columnTrim = base.Columns["Trim"];
                this.columnTrueSize = base.Columns["TrueSize"];
                this.columnBorderDensity = base.Columns["BorderDensity"];
                this.columnDensityMinimum = base.Columns["DensityMinimum"];
                this.columnDensityMaximum = base.Columns["DensityMaximum"];
                this.columnNonExpDensity = base.Columns["NonExpDensity"];
                this.columnTasteLutID = base.Columns["TasteLutID"];
                this.columnCSTable = base.Columns["CSTable"];
                this.columnCopyMode = base.Columns["CopyMode"];
                this.columnOverrideCassetteOrientation = base.Columns["OverrideCassetteOrientation"];
                this.columnHasCustomConfig = base.Columns["HasCustomConfig"];
                this.columnCustomConfig = base.Columns["CustomConfig"];
                this.columnLogo1 = base.Columns["Logo1"];
                this.columnLogo2 = base.Columns["Logo2"];
                this.columnLogo3 = base.Columns["Logo3"];
                this.columnLogo4 = base.Columns["Logo4"];
                this.columnLogo5 = base.Columns["Logo5"];
                this.columnLogo6 = base.Columns["Logo6"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPresetRef = new global::System.Data.DataColumn("PresetRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPresetRef);
                this.columnRelatedAeRef = new global::System.Data.DataColumn("RelatedAeRef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelatedAeRef);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnModality = new global::System.Data.DataColumn("Modality", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModality);
                this.columnIsColourPreset = new global::System.Data.DataColumn("IsColourPreset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsColourPreset);
                this.columnIsColourDefault = new global::System.Data.DataColumn("IsColourDefault", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsColourDefault);
                this.columnIsMonoDefault = new global::System.Data.DataColumn("IsMonoDefault", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMonoDefault);
                this.columnFormatName = new global::System.Data.DataColumn("FormatName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormatName);
                this.columnFilmSize = new global::System.Data.DataColumn("FilmSize", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize);
                this.columnMedium = new global::System.Data.DataColumn("Medium", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium);
                this.columnFilmDestination = new global::System.Data.DataColumn("FilmDestination", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmDestination);
                this.columnOrientation = new global::System.Data.DataColumn("Orientation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrientation);
                this.columnMagnification = new global::System.Data.DataColumn("Magnification", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMagnification);
                this.columnSmoothingType = new global::System.Data.DataColumn("SmoothingType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmoothingType);
                this.columnSmoothingFactor = new global::System.Data.DataColumn("SmoothingFactor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmoothingFactor);
                this.columnPolarity = new global::System.Data.DataColumn("Polarity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPolarity);
                this.columnTrim = new global::System.Data.DataColumn("Trim", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrim);
                this.columnTrueSize = new global::System.Data.DataColumn("TrueSize", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrueSize);
                this.columnBorderDensity = new global::System.Data.DataColumn("BorderDensity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBorderDensity);
                this.columnDensityMinimum = new global::System.Data.DataColumn("DensityMinimum", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensityMinimum);
                this.columnDensityMaximum = new global::System.Data.DataColumn("DensityMaximum", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensityMaximum);
                this.columnNonExpDensity = new global::System.Data.DataColumn("NonExpDensity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNonExpDensity);
                this.columnTasteLutID = new global::System.Data.DataColumn("TasteLutID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTasteLutID);
                this.columnCSTable = new global::System.Data.DataColumn("CSTable", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCSTable);
                this.columnCopyMode = new global::System.Data.DataColumn("CopyMode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCopyMode);
                this.columnOverrideCassetteOrientation = new global::System.Data.DataColumn("OverrideCassetteOrientation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOverrideCassetteOrientation);
                this.columnHasCustomConfig = new global::System.Data.DataColumn("HasCustomConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasCustomConfig);
                this.columnCustomConfig = new global::System.Data.DataColumn("CustomConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomConfig);
                this.columnLogo1 = new global::System.Data.DataColumn("Logo1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo1);
                this.columnLogo2 = new global::System.Data.DataColumn("Logo2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo2);
                this.columnLogo3 = new global::System.Data.DataColumn("Logo3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo3);
                this.columnLogo4 = new global::System.Data.DataColumn("Logo4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo4);
                this.columnLogo5 = new global::System.Data.DataColumn("Logo5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo5);
                this.columnLogo6 = new global::System.Data.DataColumn("Logo6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogo6);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PresetsRow NewPresetsRow() {
                return ((PresetsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PresetsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PresetsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PresetsRowChanged != null)) {
                    this.PresetsRowChanged(this, new PresetsRowChangeEvent(((PresetsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PresetsRowChanging != null)) {
                    this.PresetsRowChanging(this, new PresetsRowChangeEvent(((PresetsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PresetsRowDeleted != null)) {
                    this.PresetsRowDeleted(this, new PresetsRowChangeEvent(((PresetsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PresetsRowDeleting != null)) {
                    this.PresetsRowDeleting(this, new PresetsRowChangeEvent(((PresetsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePresetsRow(PresetsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class PrinterDefaultsDataTable : global::System.Data.TypedTableBase<PrinterDefaultsRow> {

            private global::System.Data.DataColumn columnDefaultColourPrinterAERef;

            private global::System.Data.DataColumn columnDefaultGreyScalePrinterAERef;

            private global::System.Data.DataColumn columnSplitColour;

            private global::System.Data.DataColumn columnPrintDateFormat;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PrinterDefaultsDataTable() {
                this.TableName = "PrinterDefaults";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PrinterDefaultsDataTable(global::System.Data.DataTable table) {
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
            protected PrinterDefaultsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultColourPrinterAERefColumn {
                get {
                    return this.columnDefaultColourPrinterAERef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultGreyScalePrinterAERefColumn {
                get {
                    return this.columnDefaultGreyScalePrinterAERef;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SplitColourColumn {
                get {
                    return this.columnSplitColour;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PrintDateFormatColumn {
                get {
                    return this.columnPrintDateFormat;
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
            public PrinterDefaultsRow this[int index] {
                get {
                    return ((PrinterDefaultsRow)(this.Rows[index]));
                }
            }
            
            public event PrinterDefaultsRowChangeEventHandler PrinterDefaultsRowChanging;
            
            public event PrinterDefaultsRowChangeEventHandler PrinterDefaultsRowChanged;
            
            public event PrinterDefaultsRowChangeEventHandler PrinterDefaultsRowDeleting;
            
            public event PrinterDefaultsRowChangeEventHandler PrinterDefaultsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddPrinterDefaultsRow(PrinterDefaultsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PrinterDefaultsRow AddPrinterDefaultsRow(long DefaultColourPrinterAERef, long DefaultGreyScalePrinterAERef, bool SplitColour, string PrintDateFormat) {
                PrinterDefaultsRow rowPrinterDefaultsRow = ((PrinterDefaultsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        DefaultColourPrinterAERef,
                        DefaultGreyScalePrinterAERef,
                        SplitColour,
                        PrintDateFormat};
                rowPrinterDefaultsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPrinterDefaultsRow);
                return rowPrinterDefaultsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                PrinterDefaultsDataTable cln = ((PrinterDefaultsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new PrinterDefaultsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDefaultColourPrinterAERef = base.Columns["DefaultColourPrinterAERef"];
                this.columnDefaultGreyScalePrinterAERef = base.Columns["DefaultGreyScalePrinterAERef"];
                this.columnSplitColour = base.Columns["SplitColour"];
                this.columnPrintDateFormat = base.Columns["PrintDateFormat"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDefaultColourPrinterAERef = new global::System.Data.DataColumn("DefaultColourPrinterAERef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultColourPrinterAERef);
                this.columnDefaultGreyScalePrinterAERef = new global::System.Data.DataColumn("DefaultGreyScalePrinterAERef", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultGreyScalePrinterAERef);
                this.columnSplitColour = new global::System.Data.DataColumn("SplitColour", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSplitColour);
                this.columnPrintDateFormat = new global::System.Data.DataColumn("PrintDateFormat", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrintDateFormat);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PrinterDefaultsRow NewPrinterDefaultsRow() {
                return ((PrinterDefaultsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PrinterDefaultsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(PrinterDefaultsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.PrinterDefaultsRowChanged != null)) {
                    this.PrinterDefaultsRowChanged(this, new PrinterDefaultsRowChangeEvent(((PrinterDefaultsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.PrinterDefaultsRowChanging != null)) {
                    this.PrinterDefaultsRowChanging(this, new PrinterDefaultsRowChangeEvent(((PrinterDefaultsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.PrinterDefaultsRowDeleted != null)) {
                    this.PrinterDefaultsRowDeleted(this, new PrinterDefaultsRowChangeEvent(((PrinterDefaultsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.PrinterDefaultsRowDeleting != null)) {
                    this.PrinterDefaultsRowDeleting(this, new PrinterDefaultsRowChangeEvent(((PrinterDefaultsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovePrinterDefaultsRow(PrinterDefaultsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InstalledPrinterConfigRow : global::System.Data.DataRow {
            
            private InstalledPrinterConfigDataTable tableInstalledPrinterConfig;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledPrinterConfigRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInstalledPrinterConfig = ((InstalledPrinterConfigDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    return ((long)(this[this.tableInstalledPrinterConfig.AeRefColumn]));
                }
                set {
                    this[this.tableInstalledPrinterConfig.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableInstalledPrinterConfig.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Alias {
                get {
                    try {
                        return ((string)(this[this.tableInstalledPrinterConfig.AliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Alias\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.AliasColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Host {
                get {
                    try {
                        return ((string)(this[this.tableInstalledPrinterConfig.HostColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Host\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.HostColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Port {
                get {
                    try {
                        return ((int)(this[this.tableInstalledPrinterConfig.PortColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Port\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.PortColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PrinterType_DB {
                get {
                    try {
                        return ((string)(this[this.tableInstalledPrinterConfig.PrinterType_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterType_DB\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.PrinterType_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PrinterType_GUI {
                get {
                    try {
                        return ((string)(this[this.tableInstalledPrinterConfig.PrinterType_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterType_GUI\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.PrinterType_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DefaultColour {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledPrinterConfig.DefaultColourColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultColour\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.DefaultColourColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DefaultMono {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledPrinterConfig.DefaultMonoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultMono\' in table \'InstalledPrinterConfig\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledPrinterConfig.DefaultMonoColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableInstalledPrinterConfig.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAliasNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.AliasColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAliasNull() {
                this[this.tableInstalledPrinterConfig.AliasColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHostNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.HostColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHostNull() {
                this[this.tableInstalledPrinterConfig.HostColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.PortColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortNull() {
                this[this.tableInstalledPrinterConfig.PortColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrinterType_DBNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.PrinterType_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrinterType_DBNull() {
                this[this.tableInstalledPrinterConfig.PrinterType_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrinterType_GUINull() {
                return this.IsNull(this.tableInstalledPrinterConfig.PrinterType_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrinterType_GUINull() {
                this[this.tableInstalledPrinterConfig.PrinterType_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultColourNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.DefaultColourColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultColourNull() {
                this[this.tableInstalledPrinterConfig.DefaultColourColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultMonoNull() {
                return this.IsNull(this.tableInstalledPrinterConfig.DefaultMonoColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultMonoNull() {
                this[this.tableInstalledPrinterConfig.DefaultMonoColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AcceptsColourRow : global::System.Data.DataRow {
            
            private AcceptsColourDataTable tableAcceptsColour;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AcceptsColourRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAcceptsColour = ((AcceptsColourDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableAcceptsColour.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'AcceptsColour\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAcceptsColour.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AcceptsColour {
                get {
                    try {
                        return ((string)(this[this.tableAcceptsColour.AcceptsColourColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AcceptsColour\' in table \'AcceptsColour\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAcceptsColour.AcceptsColourColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableAcceptsColour.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableAcceptsColour.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAcceptsColourNull() {
                return this.IsNull(this.tableAcceptsColour.AcceptsColourColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAcceptsColourNull() {
                this[this.tableAcceptsColour.AcceptsColourColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InstalledSimplificationDataRow : global::System.Data.DataRow {
            
            private InstalledSimplificationDataDataTable tableInstalledSimplificationData;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledSimplificationDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInstalledSimplificationData = ((InstalledSimplificationDataDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableInstalledSimplificationData.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ApplySimplification {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.ApplySimplificationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ApplySimplification\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.ApplySimplificationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEightBit {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.IsEightBitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsEightBit\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.IsEightBitColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool BurnDemographics {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.BurnDemographicsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BurnDemographics\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.BurnDemographicsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonoChrome {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.IsMonoChromeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMonoChrome\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.IsMonoChromeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoRotateCT {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.AutoRotateCTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AutoRotateCT\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.AutoRotateCTColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ForceRGBToPixelInterleave {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.ForceRGBToPixelInterleaveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ForceRGBToPixelInterleave\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.ForceRGBToPixelInterleaveColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ConvertToVideo {
                get {
                    try {
                        return ((bool)(this[this.tableInstalledSimplificationData.ConvertToVideoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConvertToVideo\' in table \'InstalledSimplificationData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledSimplificationData.ConvertToVideoColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableInstalledSimplificationData.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableInstalledSimplificationData.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsApplySimplificationNull() {
                return this.IsNull(this.tableInstalledSimplificationData.ApplySimplificationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetApplySimplificationNull() {
                this[this.tableInstalledSimplificationData.ApplySimplificationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsEightBitNull() {
                return this.IsNull(this.tableInstalledSimplificationData.IsEightBitColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsEightBitNull() {
                this[this.tableInstalledSimplificationData.IsEightBitColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBurnDemographicsNull() {
                return this.IsNull(this.tableInstalledSimplificationData.BurnDemographicsColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBurnDemographicsNull() {
                this[this.tableInstalledSimplificationData.BurnDemographicsColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsMonoChromeNull() {
                return this.IsNull(this.tableInstalledSimplificationData.IsMonoChromeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsMonoChromeNull() {
                this[this.tableInstalledSimplificationData.IsMonoChromeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAutoRotateCTNull() {
                return this.IsNull(this.tableInstalledSimplificationData.AutoRotateCTColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAutoRotateCTNull() {
                this[this.tableInstalledSimplificationData.AutoRotateCTColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsForceRGBToPixelInterleaveNull() {
                return this.IsNull(this.tableInstalledSimplificationData.ForceRGBToPixelInterleaveColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetForceRGBToPixelInterleaveNull() {
                this[this.tableInstalledSimplificationData.ForceRGBToPixelInterleaveColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConvertToVideoNull() {
                return this.IsNull(this.tableInstalledSimplificationData.ConvertToVideoColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConvertToVideoNull() {
                this[this.tableInstalledSimplificationData.ConvertToVideoColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SelectedMagnificationsRow : global::System.Data.DataRow {
            
            private SelectedMagnificationsDataTable tableSelectedMagnifications;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedMagnificationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSelectedMagnifications = ((SelectedMagnificationsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SmoothingRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedMagnifications.SmoothingRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmoothingRef\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.SmoothingRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedMagnifications.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MagnificationType {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.MagnificationTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MagnificationType\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.MagnificationTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SmoothingType {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.SmoothingTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmoothingType\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.SmoothingTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DefaultValue {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.DefaultValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultValue\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.DefaultValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MinValue {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.MinValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MinValue\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.MinValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MaxValue {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.MaxValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxValue\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.MaxValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSelectedMagnifications.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SelectedB {
                get {
                    try {
                        return ((bool)(this[this.tableSelectedMagnifications.SelectedBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedB\' in table \'SelectedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedMagnifications.SelectedBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmoothingRefNull() {
                return this.IsNull(this.tableSelectedMagnifications.SmoothingRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSmoothingRefNull() {
                this[this.tableSelectedMagnifications.SmoothingRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableSelectedMagnifications.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableSelectedMagnifications.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMagnificationTypeNull() {
                return this.IsNull(this.tableSelectedMagnifications.MagnificationTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMagnificationTypeNull() {
                this[this.tableSelectedMagnifications.MagnificationTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmoothingTypeNull() {
                return this.IsNull(this.tableSelectedMagnifications.SmoothingTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSmoothingTypeNull() {
                this[this.tableSelectedMagnifications.SmoothingTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultValueNull() {
                return this.IsNull(this.tableSelectedMagnifications.DefaultValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultValueNull() {
                this[this.tableSelectedMagnifications.DefaultValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMinValueNull() {
                return this.IsNull(this.tableSelectedMagnifications.MinValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMinValueNull() {
                this[this.tableSelectedMagnifications.MinValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMaxValueNull() {
                return this.IsNull(this.tableSelectedMagnifications.MaxValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMaxValueNull() {
                this[this.tableSelectedMagnifications.MaxValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSelectedMagnifications.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSelectedMagnifications.SelectedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedBNull() {
                return this.IsNull(this.tableSelectedMagnifications.SelectedBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedBNull() {
                this[this.tableSelectedMagnifications.SelectedBColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SelectedFilmDestinationsRow : global::System.Data.DataRow {
            
            private SelectedFilmDestinationsDataTable tableSelectedFilmDestinations;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFilmDestinationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSelectedFilmDestinations = ((SelectedFilmDestinationsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long FilmDestRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFilmDestinations.FilmDestRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmDestRef\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.FilmDestRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFilmDestinations.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Destination_DB {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmDestinations.Destination_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Destination_DB\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.Destination_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Destination_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmDestinations.Destination_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Destination_GUI\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.Destination_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmDestinations.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SelectedB {
                get {
                    try {
                        return ((bool)(this[this.tableSelectedFilmDestinations.SelectedBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedB\' in table \'SelectedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmDestinations.SelectedBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmDestRefNull() {
                return this.IsNull(this.tableSelectedFilmDestinations.FilmDestRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmDestRefNull() {
                this[this.tableSelectedFilmDestinations.FilmDestRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableSelectedFilmDestinations.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableSelectedFilmDestinations.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestination_DBNull() {
                return this.IsNull(this.tableSelectedFilmDestinations.Destination_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestination_DBNull() {
                this[this.tableSelectedFilmDestinations.Destination_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestination_GUINull() {
                return this.IsNull(this.tableSelectedFilmDestinations.Destination_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestination_GUINull() {
                this[this.tableSelectedFilmDestinations.Destination_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSelectedFilmDestinations.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSelectedFilmDestinations.SelectedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedBNull() {
                return this.IsNull(this.tableSelectedFilmDestinations.SelectedBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedBNull() {
                this[this.tableSelectedFilmDestinations.SelectedBColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SelectedTasteLutsRow : global::System.Data.DataRow {
            
            private SelectedTasteLutsDataTable tableSelectedTasteLuts;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedTasteLutsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSelectedTasteLuts = ((SelectedTasteLutsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long TLRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedTasteLuts.TLRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TLRef\' in table \'SelectedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedTasteLuts.TLRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedTasteLuts.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'SelectedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedTasteLuts.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TasteLutID {
                get {
                    try {
                        return ((string)(this[this.tableSelectedTasteLuts.TasteLutIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TasteLutID\' in table \'SelectedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedTasteLuts.TasteLutIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSelectedTasteLuts.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SelectedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedTasteLuts.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SelectedB {
                get {
                    try {
                        return ((bool)(this[this.tableSelectedTasteLuts.SelectedBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedB\' in table \'SelectedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedTasteLuts.SelectedBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTLRefNull() {
                return this.IsNull(this.tableSelectedTasteLuts.TLRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTLRefNull() {
                this[this.tableSelectedTasteLuts.TLRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableSelectedTasteLuts.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableSelectedTasteLuts.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTasteLutIDNull() {
                return this.IsNull(this.tableSelectedTasteLuts.TasteLutIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTasteLutIDNull() {
                this[this.tableSelectedTasteLuts.TasteLutIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSelectedTasteLuts.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSelectedTasteLuts.SelectedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedBNull() {
                return this.IsNull(this.tableSelectedTasteLuts.SelectedBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedBNull() {
                this[this.tableSelectedTasteLuts.SelectedBColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SelectedFilmSizeRow : global::System.Data.DataRow {
            
            private SelectedFilmSizeDataTable tableSelectedFilmSize;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFilmSizeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSelectedFilmSize = ((SelectedFilmSizeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long FilmSizeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFilmSize.FilmSizeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSizeRef\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.FilmSizeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFilmSize.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium_DB {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmSize.Medium_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium_DB\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.Medium_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmSize.Medium_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium_GUI\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.Medium_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize_DB {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmSize.FilmSize_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize_DB\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.FilmSize_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmSize.FilmSize_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize_GUI\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.FilmSize_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFilmSize.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SelectedB {
                get {
                    try {
                        return ((bool)(this[this.tableSelectedFilmSize.SelectedBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedB\' in table \'SelectedFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFilmSize.SelectedBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSizeRefNull() {
                return this.IsNull(this.tableSelectedFilmSize.FilmSizeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSizeRefNull() {
                this[this.tableSelectedFilmSize.FilmSizeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableSelectedFilmSize.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableSelectedFilmSize.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedium_DBNull() {
                return this.IsNull(this.tableSelectedFilmSize.Medium_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedium_DBNull() {
                this[this.tableSelectedFilmSize.Medium_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedium_GUINull() {
                return this.IsNull(this.tableSelectedFilmSize.Medium_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedium_GUINull() {
                this[this.tableSelectedFilmSize.Medium_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSize_DBNull() {
                return this.IsNull(this.tableSelectedFilmSize.FilmSize_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSize_DBNull() {
                this[this.tableSelectedFilmSize.FilmSize_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSize_GUINull() {
                return this.IsNull(this.tableSelectedFilmSize.FilmSize_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSize_GUINull() {
                this[this.tableSelectedFilmSize.FilmSize_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSelectedFilmSize.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSelectedFilmSize.SelectedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedBNull() {
                return this.IsNull(this.tableSelectedFilmSize.SelectedBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedBNull() {
                this[this.tableSelectedFilmSize.SelectedBColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SelectedFormatsAndModalitiesRow : global::System.Data.DataRow {
            
            private SelectedFormatsAndModalitiesDataTable tableSelectedFormatsAndModalities;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectedFormatsAndModalitiesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSelectedFormatsAndModalities = ((SelectedFormatsAndModalitiesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long SelectedRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFormatsAndModalities.SelectedRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedRef\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.SelectedRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableSelectedFormatsAndModalities.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Modality {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFormatsAndModalities.ModalityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Modality\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.ModalityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Format_DB {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFormatsAndModalities.Format_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Format_DB\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.Format_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Format_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFormatsAndModalities.Format_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Format_GUI\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.Format_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSelectedFormatsAndModalities.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SelectedB {
                get {
                    try {
                        return ((bool)(this[this.tableSelectedFormatsAndModalities.SelectedBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedB\' in table \'SelectedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSelectedFormatsAndModalities.SelectedBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedRefNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.SelectedRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedRefNull() {
                this[this.tableSelectedFormatsAndModalities.SelectedRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableSelectedFormatsAndModalities.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModalityNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.ModalityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModalityNull() {
                this[this.tableSelectedFormatsAndModalities.ModalityColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFormat_DBNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.Format_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFormat_DBNull() {
                this[this.tableSelectedFormatsAndModalities.Format_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFormat_GUINull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.Format_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFormat_GUINull() {
                this[this.tableSelectedFormatsAndModalities.Format_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSelectedFormatsAndModalities.SelectedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedBNull() {
                return this.IsNull(this.tableSelectedFormatsAndModalities.SelectedBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedBNull() {
                this[this.tableSelectedFormatsAndModalities.SelectedBColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InstalledLogosRow : global::System.Data.DataRow {
            
            private InstalledLogosDataTable tableInstalledLogos;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledLogosRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInstalledLogos = ((InstalledLogosDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long LogoRef {
                get {
                    try {
                        return ((long)(this[this.tableInstalledLogos.LogoRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LogoRef\' in table \'InstalledLogos\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledLogos.LogoRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableInstalledLogos.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'InstalledLogos\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledLogos.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FileName {
                get {
                    try {
                        return ((string)(this[this.tableInstalledLogos.FileNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FileName\' in table \'InstalledLogos\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledLogos.FileNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogoRefNull() {
                return this.IsNull(this.tableInstalledLogos.LogoRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogoRefNull() {
                this[this.tableInstalledLogos.LogoRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableInstalledLogos.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableInstalledLogos.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFileNameNull() {
                return this.IsNull(this.tableInstalledLogos.FileNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFileNameNull() {
                this[this.tableInstalledLogos.FileNameColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class InstalledWYSIWYGFilmBordersRow : global::System.Data.DataRow {
            
            private InstalledWYSIWYGFilmBordersDataTable tableInstalledWYSIWYGFilmBorders;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal InstalledWYSIWYGFilmBordersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInstalledWYSIWYGFilmBorders = ((InstalledWYSIWYGFilmBordersDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long BorderRef {
                get {
                    try {
                        return ((long)(this[this.tableInstalledWYSIWYGFilmBorders.BorderRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BorderRef\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.BorderRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long AeRef {
                get {
                    try {
                        return ((long)(this[this.tableInstalledWYSIWYGFilmBorders.AeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AeRef\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.AeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize {
                get {
                    try {
                        return ((string)(this[this.tableInstalledWYSIWYGFilmBorders.FilmSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.FilmSizeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PortraitWidth {
                get {
                    try {
                        return ((string)(this[this.tableInstalledWYSIWYGFilmBorders.PortraitWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PortraitWidth\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.PortraitWidthColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PortraitHeight {
                get {
                    try {
                        return ((string)(this[this.tableInstalledWYSIWYGFilmBorders.PortraitHeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PortraitHeight\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.PortraitHeightColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LandscapeWidth {
                get {
                    try {
                        return ((string)(this[this.tableInstalledWYSIWYGFilmBorders.LandscapeWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LandscapeWidth\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.LandscapeWidthColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LandscapeHeight {
                get {
                    try {
                        return ((string)(this[this.tableInstalledWYSIWYGFilmBorders.LandscapeHeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LandscapeHeight\' in table \'InstalledWYSIWYGFilmBorders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInstalledWYSIWYGFilmBorders.LandscapeHeightColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBorderRefNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.BorderRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBorderRefNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.BorderRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAeRefNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.AeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAeRefNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.AeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSizeNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.FilmSizeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSizeNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.FilmSizeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortraitWidthNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.PortraitWidthColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortraitWidthNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.PortraitWidthColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPortraitHeightNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.PortraitHeightColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPortraitHeightNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.PortraitHeightColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLandscapeWidthNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.LandscapeWidthColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLandscapeWidthNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.LandscapeWidthColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLandscapeHeightNull() {
                return this.IsNull(this.tableInstalledWYSIWYGFilmBorders.LandscapeHeightColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLandscapeHeightNull() {
                this[this.tableInstalledWYSIWYGFilmBorders.LandscapeHeightColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PresetsRow : global::System.Data.DataRow {
            
            private PresetsDataTable tablePresets;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PresetsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePresets = ((PresetsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long PresetRef {
                get {
                    try {
                        return ((long)(this[this.tablePresets.PresetRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PresetRef\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.PresetRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long RelatedAeRef {
                get {
                    try {
                        return ((long)(this[this.tablePresets.RelatedAeRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RelatedAeRef\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.RelatedAeRefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UserID {
                get {
                    try {
                        return ((string)(this[this.tablePresets.UserIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserID\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.UserIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePresets.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Modality {
                get {
                    try {
                        return ((string)(this[this.tablePresets.ModalityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Modality\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.ModalityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IsColourPreset {
                get {
                    try {
                        return ((string)(this[this.tablePresets.IsColourPresetColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsColourPreset\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.IsColourPresetColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IsColourDefault {
                get {
                    try {
                        return ((string)(this[this.tablePresets.IsColourDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsColourDefault\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.IsColourDefaultColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IsMonoDefault {
                get {
                    try {
                        return ((string)(this[this.tablePresets.IsMonoDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMonoDefault\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.IsMonoDefaultColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FormatName {
                get {
                    try {
                        return ((string)(this[this.tablePresets.FormatNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FormatName\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.FormatNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize {
                get {
                    try {
                        return ((string)(this[this.tablePresets.FilmSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.FilmSizeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium {
                get {
                    try {
                        return ((string)(this[this.tablePresets.MediumColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.MediumColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmDestination {
                get {
                    try {
                        return ((string)(this[this.tablePresets.FilmDestinationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmDestination\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.FilmDestinationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Orientation {
                get {
                    try {
                        return ((string)(this[this.tablePresets.OrientationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Orientation\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.OrientationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Magnification {
                get {
                    try {
                        return ((string)(this[this.tablePresets.MagnificationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Magnification\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.MagnificationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SmoothingType {
                get {
                    try {
                        return ((string)(this[this.tablePresets.SmoothingTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmoothingType\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.SmoothingTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SmoothingFactor {
                get {
                    try {
                        return ((string)(this[this.tablePresets.SmoothingFactorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmoothingFactor\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.SmoothingFactorColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Polarity {
                get {
                    try {
                        return ((string)(this[this.tablePresets.PolarityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Polarity\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.PolarityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Trim {
                get {
                    try {
                        return ((string)(this[this.tablePresets.TrimColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Trim\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.TrimColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TrueSize {
                get {
                    try {
                        return ((string)(this[this.tablePresets.TrueSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TrueSize\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.TrueSizeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BorderDensity {
                get {
                    try {
                        return ((string)(this[this.tablePresets.BorderDensityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BorderDensity\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.BorderDensityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DensityMinimum {
                get {
                    try {
                        return ((string)(this[this.tablePresets.DensityMinimumColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DensityMinimum\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.DensityMinimumColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DensityMaximum {
                get {
                    try {
                        return ((string)(this[this.tablePresets.DensityMaximumColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DensityMaximum\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.DensityMaximumColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NonExpDensity {
                get {
                    try {
                        return ((string)(this[this.tablePresets.NonExpDensityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NonExpDensity\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.NonExpDensityColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TasteLutID {
                get {
                    try {
                        return ((string)(this[this.tablePresets.TasteLutIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TasteLutID\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.TasteLutIDColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CSTable {
                get {
                    try {
                        return ((int)(this[this.tablePresets.CSTableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CSTable\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.CSTableColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CopyMode {
                get {
                    try {
                        return ((string)(this[this.tablePresets.CopyModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CopyMode\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.CopyModeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OverrideCassetteOrientation {
                get {
                    try {
                        return ((string)(this[this.tablePresets.OverrideCassetteOrientationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OverrideCassetteOrientation\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.OverrideCassetteOrientationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HasCustomConfig {
                get {
                    try {
                        return ((string)(this[this.tablePresets.HasCustomConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasCustomConfig\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.HasCustomConfigColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CustomConfig {
                get {
                    try {
                        return ((string)(this[this.tablePresets.CustomConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomConfig\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.CustomConfigColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo1 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo1\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo1Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo2 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo2\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo2Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo3 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo3\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo3Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo4 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo4\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo4Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo5 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo5\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo5Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Logo6 {
                get {
                    try {
                        return ((string)(this[this.tablePresets.Logo6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Logo6\' in table \'Presets\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePresets.Logo6Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPresetRefNull() {
                return this.IsNull(this.tablePresets.PresetRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPresetRefNull() {
                this[this.tablePresets.PresetRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRelatedAeRefNull() {
                return this.IsNull(this.tablePresets.RelatedAeRefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRelatedAeRefNull() {
                this[this.tablePresets.RelatedAeRefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserIDNull() {
                return this.IsNull(this.tablePresets.UserIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUserIDNull() {
                this[this.tablePresets.UserIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePresets.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePresets.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModalityNull() {
                return this.IsNull(this.tablePresets.ModalityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModalityNull() {
                this[this.tablePresets.ModalityColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsColourPresetNull() {
                return this.IsNull(this.tablePresets.IsColourPresetColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsColourPresetNull() {
                this[this.tablePresets.IsColourPresetColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsColourDefaultNull() {
                return this.IsNull(this.tablePresets.IsColourDefaultColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsColourDefaultNull() {
                this[this.tablePresets.IsColourDefaultColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsMonoDefaultNull() {
                return this.IsNull(this.tablePresets.IsMonoDefaultColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsMonoDefaultNull() {
                this[this.tablePresets.IsMonoDefaultColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFormatNameNull() {
                return this.IsNull(this.tablePresets.FormatNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFormatNameNull() {
                this[this.tablePresets.FormatNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSizeNull() {
                return this.IsNull(this.tablePresets.FilmSizeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSizeNull() {
                this[this.tablePresets.FilmSizeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMediumNull() {
                return this.IsNull(this.tablePresets.MediumColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMediumNull() {
                this[this.tablePresets.MediumColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmDestinationNull() {
                return this.IsNull(this.tablePresets.FilmDestinationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmDestinationNull() {
                this[this.tablePresets.FilmDestinationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrientationNull() {
                return this.IsNull(this.tablePresets.OrientationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrientationNull() {
                this[this.tablePresets.OrientationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMagnificationNull() {
                return this.IsNull(this.tablePresets.MagnificationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMagnificationNull() {
                this[this.tablePresets.MagnificationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmoothingTypeNull() {
                return this.IsNull(this.tablePresets.SmoothingTypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSmoothingTypeNull() {
                this[this.tablePresets.SmoothingTypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmoothingFactorNull() {
                return this.IsNull(this.tablePresets.SmoothingFactorColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSmoothingFactorNull() {
                this[this.tablePresets.SmoothingFactorColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPolarityNull() {
                return this.IsNull(this.tablePresets.PolarityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPolarityNull() {
                this[this.tablePresets.PolarityColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrimNull() {
                return this.IsNull(this.tablePresets.TrimColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrimNull() {
                this[this.tablePresets.TrimColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrueSizeNull() {
                return this.IsNull(this.tablePresets.TrueSizeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrueSizeNull() {
                this[this.tablePresets.TrueSizeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBorderDensityNull() {
                return this.IsNull(this.tablePresets.BorderDensityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBorderDensityNull() {
                this[this.tablePresets.BorderDensityColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDensityMinimumNull() {
                return this.IsNull(this.tablePresets.DensityMinimumColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDensityMinimumNull() {
                this[this.tablePresets.DensityMinimumColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDensityMaximumNull() {
                return this.IsNull(this.tablePresets.DensityMaximumColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDensityMaximumNull() {
                this[this.tablePresets.DensityMaximumColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNonExpDensityNull() {
                return this.IsNull(this.tablePresets.NonExpDensityColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNonExpDensityNull() {
                this[this.tablePresets.NonExpDensityColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTasteLutIDNull() {
                return this.IsNull(this.tablePresets.TasteLutIDColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTasteLutIDNull() {
                this[this.tablePresets.TasteLutIDColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCSTableNull() {
                return this.IsNull(this.tablePresets.CSTableColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCSTableNull() {
                this[this.tablePresets.CSTableColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCopyModeNull() {
                return this.IsNull(this.tablePresets.CopyModeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCopyModeNull() {
                this[this.tablePresets.CopyModeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOverrideCassetteOrientationNull() {
                return this.IsNull(this.tablePresets.OverrideCassetteOrientationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOverrideCassetteOrientationNull() {
                this[this.tablePresets.OverrideCassetteOrientationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHasCustomConfigNull() {
                return this.IsNull(this.tablePresets.HasCustomConfigColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHasCustomConfigNull() {
                this[this.tablePresets.HasCustomConfigColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCustomConfigNull() {
                return this.IsNull(this.tablePresets.CustomConfigColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCustomConfigNull() {
                this[this.tablePresets.CustomConfigColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo1Null() {
                return this.IsNull(this.tablePresets.Logo1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo1Null() {
                this[this.tablePresets.Logo1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo2Null() {
                return this.IsNull(this.tablePresets.Logo2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo2Null() {
                this[this.tablePresets.Logo2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo3Null() {
                return this.IsNull(this.tablePresets.Logo3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo3Null() {
                this[this.tablePresets.Logo3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo4Null() {
                return this.IsNull(this.tablePresets.Logo4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo4Null() {
                this[this.tablePresets.Logo4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo5Null() {
                return this.IsNull(this.tablePresets.Logo5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo5Null() {
                this[this.tablePresets.Logo5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogo6Null() {
                return this.IsNull(this.tablePresets.Logo6Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogo6Null() {
                this[this.tablePresets.Logo6Column] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class PrinterDefaultsRow : global::System.Data.DataRow {
            
            private PrinterDefaultsDataTable tablePrinterDefaults;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PrinterDefaultsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePrinterDefaults = ((PrinterDefaultsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DefaultColourPrinterAERef {
                get {
                    try {
                        return ((long)(this[this.tablePrinterDefaults.DefaultColourPrinterAERefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultColourPrinterAERef\' in table \'PrinterDefaults\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePrinterDefaults.DefaultColourPrinterAERefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long DefaultGreyScalePrinterAERef {
                get {
                    try {
                        return ((long)(this[this.tablePrinterDefaults.DefaultGreyScalePrinterAERefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultGreyScalePrinterAERef\' in table \'PrinterDefaults\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePrinterDefaults.DefaultGreyScalePrinterAERefColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool SplitColour {
                get {
                    try {
                        return ((bool)(this[this.tablePrinterDefaults.SplitColourColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SplitColour\' in table \'PrinterDefaults\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePrinterDefaults.SplitColourColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PrintDateFormat {
                get {
                    try {
                        return ((string)(this[this.tablePrinterDefaults.PrintDateFormatColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrintDateFormat\' in table \'PrinterDefaults\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePrinterDefaults.PrintDateFormatColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultColourPrinterAERefNull() {
                return this.IsNull(this.tablePrinterDefaults.DefaultColourPrinterAERefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultColourPrinterAERefNull() {
                this[this.tablePrinterDefaults.DefaultColourPrinterAERefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultGreyScalePrinterAERefNull() {
                return this.IsNull(this.tablePrinterDefaults.DefaultGreyScalePrinterAERefColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultGreyScalePrinterAERefNull() {
                this[this.tablePrinterDefaults.DefaultGreyScalePrinterAERefColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSplitColourNull() {
                return this.IsNull(this.tablePrinterDefaults.SplitColourColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSplitColourNull() {
                this[this.tablePrinterDefaults.SplitColourColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrintDateFormatNull() {
                return this.IsNull(this.tablePrinterDefaults.PrintDateFormatColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrintDateFormatNull() {
                this[this.tablePrinterDefaults.PrintDateFormatColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class InstalledPrinterConfigRowChangeEvent : global::System.EventArgs {
            
            private InstalledPrinterConfigRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigRowChangeEvent(InstalledPrinterConfigRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledPrinterConfigRow Row {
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
        public class AcceptsColourRowChangeEvent : global::System.EventArgs {
            
            private AcceptsColourRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AcceptsColourRowChangeEvent(AcceptsColourRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AcceptsColourRow Row {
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
        public class InstalledSimplificationDataRowChangeEvent : global::System.EventArgs {
            
            private InstalledSimplificationDataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledSimplificationDataRowChangeEvent(InstalledSimplificationDataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledSimplificationDataRow Row {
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
        public class SelectedMagnificationsRowChangeEvent : global::System.EventArgs {
            
            private SelectedMagnificationsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedMagnificationsRowChangeEvent(SelectedMagnificationsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedMagnificationsRow Row {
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
        public class SelectedFilmDestinationsRowChangeEvent : global::System.EventArgs {
            
            private SelectedFilmDestinationsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmDestinationsRowChangeEvent(SelectedFilmDestinationsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmDestinationsRow Row {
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
        public class SelectedTasteLutsRowChangeEvent : global::System.EventArgs {
            
            private SelectedTasteLutsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedTasteLutsRowChangeEvent(SelectedTasteLutsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedTasteLutsRow Row {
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
        public class SelectedFilmSizeRowChangeEvent : global::System.EventArgs {
            
            private SelectedFilmSizeRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmSizeRowChangeEvent(SelectedFilmSizeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFilmSizeRow Row {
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
        public class SelectedFormatsAndModalitiesRowChangeEvent : global::System.EventArgs {
            
            private SelectedFormatsAndModalitiesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFormatsAndModalitiesRowChangeEvent(SelectedFormatsAndModalitiesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SelectedFormatsAndModalitiesRow Row {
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
        public class InstalledLogosRowChangeEvent : global::System.EventArgs {
            
            private InstalledLogosRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledLogosRowChangeEvent(InstalledLogosRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledLogosRow Row {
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
        public class InstalledWYSIWYGFilmBordersRowChangeEvent : global::System.EventArgs {
            
            private InstalledWYSIWYGFilmBordersRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledWYSIWYGFilmBordersRowChangeEvent(InstalledWYSIWYGFilmBordersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InstalledWYSIWYGFilmBordersRow Row {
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
        public class PresetsRowChangeEvent : global::System.EventArgs {
            
            private PresetsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PresetsRowChangeEvent(PresetsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PresetsRow Row {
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
        public class PrinterDefaultsRowChangeEvent : global::System.EventArgs {
            
            private PrinterDefaultsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PrinterDefaultsRowChangeEvent(PrinterDefaultsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PrinterDefaultsRow Row {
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