#pragma warning disable 1591

namespace ZenlaDex.Pacs.Data {
    
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PrinterConfigSupportedData")]
    public partial class PrinterConfigSupportedData : global::System.Data.DataSet {

        private AvailablePrinterDataDataTable tableAvailablePrinterData;

        private AvailableModalitiesAndStationsDataTable tableAvailableModalitiesAndStations;

        private SupportedMagnificationsDataTable tableSupportedMagnifications;

        private SupportedFilmDestinationsDataTable tableSupportedFilmDestinations;

        private SupportedTasteLutsDataTable tableSupportedTasteLuts;

        private SupportedMediumAndFilmSizeDataTable tableSupportedMediumAndFilmSize;

        private SupportedMediumAndCSTableDataTable tableSupportedMediumAndCSTable;

        private SupportedFormatsAndModalitiesDataTable tableSupportedFormatsAndModalities;

        private SupportedFormatsForFilmSizesDataTable tableSupportedFormatsForFilmSizes;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PrinterConfigSupportedData() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected PrinterConfigSupportedData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars();
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["AvailablePrinterData"] != null)) {
                    base.Tables.Add(new AvailablePrinterDataDataTable(ds.Tables["AvailablePrinterData"]));
                }
                if ((ds.Tables["AvailableModalitiesAndStations"] != null)) {
                    base.Tables.Add(new AvailableModalitiesAndStationsDataTable(ds.Tables["AvailableModalitiesAndStations"]));
                }
                if ((ds.Tables["SupportedMagnifications"] != null)) {
                    base.Tables.Add(new SupportedMagnificationsDataTable(ds.Tables["SupportedMagnifications"]));
                }
                if ((ds.Tables["SupportedFilmDestinations"] != null)) {
                    base.Tables.Add(new SupportedFilmDestinationsDataTable(ds.Tables["SupportedFilmDestinations"]));
                }
                if ((ds.Tables["SupportedTasteLuts"] != null)) {
                    base.Tables.Add(new SupportedTasteLutsDataTable(ds.Tables["SupportedTasteLuts"]));
                }
                if ((ds.Tables["SupportedMediumAndFilmSize"] != null)) {
                    base.Tables.Add(new SupportedMediumAndFilmSizeDataTable(ds.Tables["SupportedMediumAndFilmSize"]));
                }
                if ((ds.Tables["SupportedMediumAndCSTable"] != null)) {
                    base.Tables.Add(new SupportedMediumAndCSTableDataTable(ds.Tables["SupportedMediumAndCSTable"]));
                }
                if ((ds.Tables["SupportedFormatsAndModalities"] != null)) {
                    base.Tables.Add(new SupportedFormatsAndModalitiesDataTable(ds.Tables["SupportedFormatsAndModalities"]));
                }
                if ((ds.Tables["SupportedFormatsForFilmSizes"] != null)) {
                    base.Tables.Add(new SupportedFormatsForFilmSizesDataTable(ds.Tables["SupportedFormatsForFilmSizes"]));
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
        public AvailablePrinterDataDataTable AvailablePrinterData {
            get {
                return this.tableAvailablePrinterData;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AvailableModalitiesAndStationsDataTable AvailableModalitiesAndStations {
            get {
                return this.tableAvailableModalitiesAndStations;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedMagnificationsDataTable SupportedMagnifications {
            get {
                return this.tableSupportedMagnifications;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedFilmDestinationsDataTable SupportedFilmDestinations {
            get {
                return this.tableSupportedFilmDestinations;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedTasteLutsDataTable SupportedTasteLuts {
            get {
                return this.tableSupportedTasteLuts;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedMediumAndFilmSizeDataTable SupportedMediumAndFilmSize {
            get {
                return this.tableSupportedMediumAndFilmSize;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedMediumAndCSTableDataTable SupportedMediumAndCSTable {
            get {
                return this.tableSupportedMediumAndCSTable;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedFormatsAndModalitiesDataTable SupportedFormatsAndModalities {
            get {
                return this.tableSupportedFormatsAndModalities;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public SupportedFormatsForFilmSizesDataTable SupportedFormatsForFilmSizes {
            get {
                return this.tableSupportedFormatsForFilmSizes;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            PrinterConfigSupportedData cln = ((PrinterConfigSupportedData)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            PrinterConfigSupportedData ds = new PrinterConfigSupportedData();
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
            this.tableAvailablePrinterData = ((AvailablePrinterDataDataTable)(base.Tables["AvailablePrinterData"]));
            if ((this.tableAvailablePrinterData != null)) {
                this.tableAvailablePrinterData.InitVars();
            }
            this.tableAvailableModalitiesAndStations = ((AvailableModalitiesAndStationsDataTable)(base.Tables["AvailableModalitiesAndStations"]));
            if ((this.tableAvailableModalitiesAndStations != null)) {
                this.tableAvailableModalitiesAndStations.InitVars();
            }
            this.tableSupportedMagnifications = ((SupportedMagnificationsDataTable)(base.Tables["SupportedMagnifications"]));
            if ((this.tableSupportedMagnifications != null)) {
                this.tableSupportedMagnifications.InitVars();
            }
            this.tableSupportedFilmDestinations = ((SupportedFilmDestinationsDataTable)(base.Tables["SupportedFilmDestinations"]));
            if ((this.tableSupportedFilmDestinations != null)) {
                this.tableSupportedFilmDestinations.InitVars();
            }
            this.tableSupportedTasteLuts = ((SupportedTasteLutsDataTable)(base.Tables["SupportedTasteLuts"]));
            if ((this.tableSupportedTasteLuts != null)) {
                this.tableSupportedTasteLuts.InitVars();
            }
            this.tableSupportedMediumAndFilmSize = ((SupportedMediumAndFilmSizeDataTable)(base.Tables["SupportedMediumAndFilmSize"]));
            if ((this.tableSupportedMediumAndFilmSize != null)) {
                this.tableSupportedMediumAndFilmSize.InitVars();
            }
            this.tableSupportedMediumAndCSTable = ((SupportedMediumAndCSTableDataTable)(base.Tables["SupportedMediumAndCSTable"]));
            if ((this.tableSupportedMediumAndCSTable != null)) {
                this.tableSupportedMediumAndCSTable.InitVars();
            }
            this.tableSupportedFormatsAndModalities = ((SupportedFormatsAndModalitiesDataTable)(base.Tables["SupportedFormatsAndModalities"]));
            if ((this.tableSupportedFormatsAndModalities != null)) {
                this.tableSupportedFormatsAndModalities.InitVars();
            }
            this.tableSupportedFormatsForFilmSizes = ((SupportedFormatsForFilmSizesDataTable)(base.Tables["SupportedFormatsForFilmSizes"]));
            if ((this.tableSupportedFormatsForFilmSizes != null)) {
                this.tableSupportedFormatsForFilmSizes.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "PrinterConfigSupportedData";
            this.Namespace = "http://www.tempuri.org/PrinterConfigSupportedData.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAvailablePrinterData = new AvailablePrinterDataDataTable();
            base.Tables.Add(this.tableAvailablePrinterData);
            this.tableAvailableModalitiesAndStations = new AvailableModalitiesAndStationsDataTable();
            base.Tables.Add(this.tableAvailableModalitiesAndStations);
            this.tableSupportedMagnifications = new SupportedMagnificationsDataTable();
            base.Tables.Add(this.tableSupportedMagnifications);
            this.tableSupportedFilmDestinations = new SupportedFilmDestinationsDataTable();
            base.Tables.Add(this.tableSupportedFilmDestinations);
            this.tableSupportedTasteLuts = new SupportedTasteLutsDataTable();
            base.Tables.Add(this.tableSupportedTasteLuts);
            this.tableSupportedMediumAndFilmSize = new SupportedMediumAndFilmSizeDataTable();
            base.Tables.Add(this.tableSupportedMediumAndFilmSize);
            this.tableSupportedMediumAndCSTable = new SupportedMediumAndCSTableDataTable();
            base.Tables.Add(this.tableSupportedMediumAndCSTable);
            this.tableSupportedFormatsAndModalities = new SupportedFormatsAndModalitiesDataTable();
            base.Tables.Add(this.tableSupportedFormatsAndModalities);
            this.tableSupportedFormatsForFilmSizes = new SupportedFormatsForFilmSizesDataTable();
            base.Tables.Add(this.tableSupportedFormatsForFilmSizes);
        }

        public delegate void AvailablePrinterDataRowChangeEventHandler(object sender, AvailablePrinterDataRowChangeEvent e);

        public delegate void AvailableModalitiesAndStationsRowChangeEventHandler(object sender, AvailableModalitiesAndStationsRowChangeEvent e);

        public delegate void SupportedMagnificationsRowChangeEventHandler(object sender, SupportedMagnificationsRowChangeEvent e);

        public delegate void SupportedFilmDestinationsRowChangeEventHandler(object sender, SupportedFilmDestinationsRowChangeEvent e);

        public delegate void SupportedTasteLutsRowChangeEventHandler(object sender, SupportedTasteLutsRowChangeEvent e);

        public delegate void SupportedMediumAndFilmSizeRowChangeEventHandler(object sender, SupportedMediumAndFilmSizeRowChangeEvent e);

        public delegate void SupportedMediumAndCSTableRowChangeEventHandler(object sender, SupportedMediumAndCSTableRowChangeEvent e);

        public delegate void SupportedFormatsAndModalitiesRowChangeEventHandler(object sender, SupportedFormatsAndModalitiesRowChangeEvent e);

        public delegate void SupportedFormatsForFilmSizesRowChangeEventHandler(object sender, SupportedFormatsForFilmSizesRowChangeEvent e);

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AvailablePrinterDataDataTable : global::System.Data.TypedTableBase<AvailablePrinterDataRow> {

            private global::System.Data.DataColumn columnPrinterType_DB;

            private global::System.Data.DataColumn columnPrinterType_GUI;

            private global::System.Data.DataColumn columnDensityMIN;

            private global::System.Data.DataColumn columnDensityMAX;

            private global::System.Data.DataColumn columnSimplification;

            private global::System.Data.DataColumn columnEightBit;

            private global::System.Data.DataColumn columnBurnDemographics;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailablePrinterDataDataTable() {
                this.TableName = "AvailablePrinterData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailablePrinterDataDataTable(global::System.Data.DataTable table) {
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
            protected AvailablePrinterDataDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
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
            public global::System.Data.DataColumn DensityMINColumn {
                get {
                    return this.columnDensityMIN;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DensityMAXColumn {
                get {
                    return this.columnDensityMAX;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SimplificationColumn {
                get {
                    return this.columnSimplification;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EightBitColumn {
                get {
                    return this.columnEightBit;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BurnDemographicsColumn {
                get {
                    return this.columnBurnDemographics;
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
            public AvailablePrinterDataRow this[int index] {
                get {
                    return ((AvailablePrinterDataRow)(this.Rows[index]));
                }
            }
            
            public event AvailablePrinterDataRowChangeEventHandler AvailablePrinterDataRowChanging;
            
            public event AvailablePrinterDataRowChangeEventHandler AvailablePrinterDataRowChanged;
            
            public event AvailablePrinterDataRowChangeEventHandler AvailablePrinterDataRowDeleting;
            
            public event AvailablePrinterDataRowChangeEventHandler AvailablePrinterDataRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAvailablePrinterDataRow(AvailablePrinterDataRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailablePrinterDataRow AddAvailablePrinterDataRow(string PrinterType_DB, string PrinterType_GUI, string DensityMIN, string DensityMAX, string Simplification, string EightBit, string BurnDemographics) {
                AvailablePrinterDataRow rowAvailablePrinterDataRow = ((AvailablePrinterDataRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        PrinterType_DB,
                        PrinterType_GUI,
                        DensityMIN,
                        DensityMAX,
                        Simplification,
                        EightBit,
                        BurnDemographics};
                rowAvailablePrinterDataRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAvailablePrinterDataRow);
                return rowAvailablePrinterDataRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AvailablePrinterDataDataTable cln = ((AvailablePrinterDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AvailablePrinterDataDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnPrinterType_DB = base.Columns["PrinterType_DB"];
                this.columnPrinterType_GUI = base.Columns["PrinterType_GUI"];
                this.columnDensityMIN = base.Columns["DensityMIN"];
                this.columnDensityMAX = base.Columns["DensityMAX"];
                this.columnSimplification = base.Columns["Simplification"];
                this.columnEightBit = base.Columns["EightBit"];
                this.columnBurnDemographics = base.Columns["BurnDemographics"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnPrinterType_DB = new global::System.Data.DataColumn("PrinterType_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterType_DB);
                this.columnPrinterType_GUI = new global::System.Data.DataColumn("PrinterType_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrinterType_GUI);
                this.columnDensityMIN = new global::System.Data.DataColumn("DensityMIN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensityMIN);
                this.columnDensityMAX = new global::System.Data.DataColumn("DensityMAX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDensityMAX);
                this.columnSimplification = new global::System.Data.DataColumn("Simplification", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSimplification);
                this.columnEightBit = new global::System.Data.DataColumn("EightBit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEightBit);
                this.columnBurnDemographics = new global::System.Data.DataColumn("BurnDemographics", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBurnDemographics);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailablePrinterDataRow NewAvailablePrinterDataRow() {
                return ((AvailablePrinterDataRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AvailablePrinterDataRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AvailablePrinterDataRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AvailablePrinterDataRowChanged != null)) {
                    this.AvailablePrinterDataRowChanged(this, new AvailablePrinterDataRowChangeEvent(((AvailablePrinterDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AvailablePrinterDataRowChanging != null)) {
                    this.AvailablePrinterDataRowChanging(this, new AvailablePrinterDataRowChangeEvent(((AvailablePrinterDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AvailablePrinterDataRowDeleted != null)) {
                    this.AvailablePrinterDataRowDeleted(this, new AvailablePrinterDataRowChangeEvent(((AvailablePrinterDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AvailablePrinterDataRowDeleting != null)) {
                    this.AvailablePrinterDataRowDeleting(this, new AvailablePrinterDataRowChangeEvent(((AvailablePrinterDataRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAvailablePrinterDataRow(AvailablePrinterDataRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AvailableModalitiesAndStationsDataTable : global::System.Data.TypedTableBase<AvailableModalitiesAndStationsRow> {

            private global::System.Data.DataColumn columnName;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableModalitiesAndStationsDataTable() {
                this.TableName = "AvailableModalitiesAndStations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailableModalitiesAndStationsDataTable(global::System.Data.DataTable table) {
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
            protected AvailableModalitiesAndStationsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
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
            public AvailableModalitiesAndStationsRow this[int index] {
                get {
                    return ((AvailableModalitiesAndStationsRow)(this.Rows[index]));
                }
            }
            
            public event AvailableModalitiesAndStationsRowChangeEventHandler AvailableModalitiesAndStationsRowChanging;
            
            public event AvailableModalitiesAndStationsRowChangeEventHandler AvailableModalitiesAndStationsRowChanged;
            
            public event AvailableModalitiesAndStationsRowChangeEventHandler AvailableModalitiesAndStationsRowDeleting;
            
            public event AvailableModalitiesAndStationsRowChangeEventHandler AvailableModalitiesAndStationsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddAvailableModalitiesAndStationsRow(AvailableModalitiesAndStationsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableModalitiesAndStationsRow AddAvailableModalitiesAndStationsRow(string Name) {
                AvailableModalitiesAndStationsRow rowAvailableModalitiesAndStationsRow = ((AvailableModalitiesAndStationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Name};
                rowAvailableModalitiesAndStationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowAvailableModalitiesAndStationsRow);
                return rowAvailableModalitiesAndStationsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                AvailableModalitiesAndStationsDataTable cln = ((AvailableModalitiesAndStationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new AvailableModalitiesAndStationsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableModalitiesAndStationsRow NewAvailableModalitiesAndStationsRow() {
                return ((AvailableModalitiesAndStationsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AvailableModalitiesAndStationsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(AvailableModalitiesAndStationsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.AvailableModalitiesAndStationsRowChanged != null)) {
                    this.AvailableModalitiesAndStationsRowChanged(this, new AvailableModalitiesAndStationsRowChangeEvent(((AvailableModalitiesAndStationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.AvailableModalitiesAndStationsRowChanging != null)) {
                    this.AvailableModalitiesAndStationsRowChanging(this, new AvailableModalitiesAndStationsRowChangeEvent(((AvailableModalitiesAndStationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.AvailableModalitiesAndStationsRowDeleted != null)) {
                    this.AvailableModalitiesAndStationsRowDeleted(this, new AvailableModalitiesAndStationsRowChangeEvent(((AvailableModalitiesAndStationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.AvailableModalitiesAndStationsRowDeleting != null)) {
                    this.AvailableModalitiesAndStationsRowDeleting(this, new AvailableModalitiesAndStationsRowChangeEvent(((AvailableModalitiesAndStationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveAvailableModalitiesAndStationsRow(AvailableModalitiesAndStationsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedMagnificationsDataTable : global::System.Data.TypedTableBase<SupportedMagnificationsRow> {

            private global::System.Data.DataColumn columnMagnification_DB;

            private global::System.Data.DataColumn columnSmoothing_DB;

            private global::System.Data.DataColumn columnDefaultValue;

            private global::System.Data.DataColumn columnMin;

            private global::System.Data.DataColumn columnMax;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMagnificationsDataTable() {
                this.TableName = "SupportedMagnifications";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMagnificationsDataTable(global::System.Data.DataTable table) {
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
            protected SupportedMagnificationsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Magnification_DBColumn {
                get {
                    return this.columnMagnification_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Smoothing_DBColumn {
                get {
                    return this.columnSmoothing_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DefaultValueColumn {
                get {
                    return this.columnDefaultValue;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MinColumn {
                get {
                    return this.columnMin;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaxColumn {
                get {
                    return this.columnMax;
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
            public SupportedMagnificationsRow this[int index] {
                get {
                    return ((SupportedMagnificationsRow)(this.Rows[index]));
                }
            }
            
            public event SupportedMagnificationsRowChangeEventHandler SupportedMagnificationsRowChanging;
            
            public event SupportedMagnificationsRowChangeEventHandler SupportedMagnificationsRowChanged;
            
            public event SupportedMagnificationsRowChangeEventHandler SupportedMagnificationsRowDeleting;
            
            public event SupportedMagnificationsRowChangeEventHandler SupportedMagnificationsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedMagnificationsRow(SupportedMagnificationsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMagnificationsRow AddSupportedMagnificationsRow(string Magnification_DB, string Smoothing_DB, string DefaultValue, string Min, string Max) {
                SupportedMagnificationsRow rowSupportedMagnificationsRow = ((SupportedMagnificationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Magnification_DB,
                        Smoothing_DB,
                        DefaultValue,
                        Min,
                        Max};
                rowSupportedMagnificationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedMagnificationsRow);
                return rowSupportedMagnificationsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedMagnificationsDataTable cln = ((SupportedMagnificationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedMagnificationsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMagnification_DB = base.Columns["Magnification_DB"];
                this.columnSmoothing_DB = base.Columns["Smoothing_DB"];
                this.columnDefaultValue = base.Columns["DefaultValue"];
                this.columnMin = base.Columns["Min"];
                this.columnMax = base.Columns["Max"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMagnification_DB = new global::System.Data.DataColumn("Magnification_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMagnification_DB);
                this.columnSmoothing_DB = new global::System.Data.DataColumn("Smoothing_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmoothing_DB);
                this.columnDefaultValue = new global::System.Data.DataColumn("DefaultValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultValue);
                this.columnMin = new global::System.Data.DataColumn("Min", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMin);
                this.columnMax = new global::System.Data.DataColumn("Max", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMax);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMagnificationsRow NewSupportedMagnificationsRow() {
                return ((SupportedMagnificationsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedMagnificationsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedMagnificationsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedMagnificationsRowChanged != null)) {
                    this.SupportedMagnificationsRowChanged(this, new SupportedMagnificationsRowChangeEvent(((SupportedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedMagnificationsRowChanging != null)) {
                    this.SupportedMagnificationsRowChanging(this, new SupportedMagnificationsRowChangeEvent(((SupportedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedMagnificationsRowDeleted != null)) {
                    this.SupportedMagnificationsRowDeleted(this, new SupportedMagnificationsRowChangeEvent(((SupportedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedMagnificationsRowDeleting != null)) {
                    this.SupportedMagnificationsRowDeleting(this, new SupportedMagnificationsRowChangeEvent(((SupportedMagnificationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedMagnificationsRow(SupportedMagnificationsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedFilmDestinationsDataTable : global::System.Data.TypedTableBase<SupportedFilmDestinationsRow> {

            private global::System.Data.DataColumn columnDestination_DB;

            private global::System.Data.DataColumn columnDestination_GUI;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsDataTable() {
                this.TableName = "SupportedFilmDestinations";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFilmDestinationsDataTable(global::System.Data.DataTable table) {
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
            protected SupportedFilmDestinationsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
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
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsRow this[int index] {
                get {
                    return ((SupportedFilmDestinationsRow)(this.Rows[index]));
                }
            }
            
            public event SupportedFilmDestinationsRowChangeEventHandler SupportedFilmDestinationsRowChanging;
            
            public event SupportedFilmDestinationsRowChangeEventHandler SupportedFilmDestinationsRowChanged;
            
            public event SupportedFilmDestinationsRowChangeEventHandler SupportedFilmDestinationsRowDeleting;
            
            public event SupportedFilmDestinationsRowChangeEventHandler SupportedFilmDestinationsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedFilmDestinationsRow(SupportedFilmDestinationsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsRow AddSupportedFilmDestinationsRow(string Destination_DB, string Destination_GUI) {
                SupportedFilmDestinationsRow rowSupportedFilmDestinationsRow = ((SupportedFilmDestinationsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Destination_DB,
                        Destination_GUI};
                rowSupportedFilmDestinationsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedFilmDestinationsRow);
                return rowSupportedFilmDestinationsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedFilmDestinationsDataTable cln = ((SupportedFilmDestinationsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedFilmDestinationsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDestination_DB = base.Columns["Destination_DB"];
                this.columnDestination_GUI = base.Columns["Destination_GUI"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDestination_DB = new global::System.Data.DataColumn("Destination_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestination_DB);
                this.columnDestination_GUI = new global::System.Data.DataColumn("Destination_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDestination_GUI);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsRow NewSupportedFilmDestinationsRow() {
                return ((SupportedFilmDestinationsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedFilmDestinationsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedFilmDestinationsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedFilmDestinationsRowChanged != null)) {
                    this.SupportedFilmDestinationsRowChanged(this, new SupportedFilmDestinationsRowChangeEvent(((SupportedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedFilmDestinationsRowChanging != null)) {
                    this.SupportedFilmDestinationsRowChanging(this, new SupportedFilmDestinationsRowChangeEvent(((SupportedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedFilmDestinationsRowDeleted != null)) {
                    this.SupportedFilmDestinationsRowDeleted(this, new SupportedFilmDestinationsRowChangeEvent(((SupportedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedFilmDestinationsRowDeleting != null)) {
                    this.SupportedFilmDestinationsRowDeleting(this, new SupportedFilmDestinationsRowChangeEvent(((SupportedFilmDestinationsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedFilmDestinationsRow(SupportedFilmDestinationsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedTasteLutsDataTable : global::System.Data.TypedTableBase<SupportedTasteLutsRow> {

            private global::System.Data.DataColumn columnTasteLutID_DB;

            private global::System.Data.DataColumn columnSelectedByDefault;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedTasteLutsDataTable() {
                this.TableName = "SupportedTasteLuts";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedTasteLutsDataTable(global::System.Data.DataTable table) {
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
            protected SupportedTasteLutsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TasteLutID_DBColumn {
                get {
                    return this.columnTasteLutID_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedByDefaultColumn {
                get {
                    return this.columnSelectedByDefault;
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
            public SupportedTasteLutsRow this[int index] {
                get {
                    return ((SupportedTasteLutsRow)(this.Rows[index]));
                }
            }
            
            public event SupportedTasteLutsRowChangeEventHandler SupportedTasteLutsRowChanging;
            
            public event SupportedTasteLutsRowChangeEventHandler SupportedTasteLutsRowChanged;
            
            public event SupportedTasteLutsRowChangeEventHandler SupportedTasteLutsRowDeleting;
            
            public event SupportedTasteLutsRowChangeEventHandler SupportedTasteLutsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedTasteLutsRow(SupportedTasteLutsRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedTasteLutsRow AddSupportedTasteLutsRow(string TasteLutID_DB, string SelectedByDefault) {
                SupportedTasteLutsRow rowSupportedTasteLutsRow = ((SupportedTasteLutsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        TasteLutID_DB,
                        SelectedByDefault};
                rowSupportedTasteLutsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedTasteLutsRow);
                return rowSupportedTasteLutsRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedTasteLutsDataTable cln = ((SupportedTasteLutsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedTasteLutsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnTasteLutID_DB = base.Columns["TasteLutID_DB"];
                this.columnSelectedByDefault = base.Columns["SelectedByDefault"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnTasteLutID_DB = new global::System.Data.DataColumn("TasteLutID_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTasteLutID_DB);
                this.columnSelectedByDefault = new global::System.Data.DataColumn("SelectedByDefault", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelectedByDefault);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedTasteLutsRow NewSupportedTasteLutsRow() {
                return ((SupportedTasteLutsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedTasteLutsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedTasteLutsRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedTasteLutsRowChanged != null)) {
                    this.SupportedTasteLutsRowChanged(this, new SupportedTasteLutsRowChangeEvent(((SupportedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedTasteLutsRowChanging != null)) {
                    this.SupportedTasteLutsRowChanging(this, new SupportedTasteLutsRowChangeEvent(((SupportedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedTasteLutsRowDeleted != null)) {
                    this.SupportedTasteLutsRowDeleted(this, new SupportedTasteLutsRowChangeEvent(((SupportedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedTasteLutsRowDeleting != null)) {
                    this.SupportedTasteLutsRowDeleting(this, new SupportedTasteLutsRowChangeEvent(((SupportedTasteLutsRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedTasteLutsRow(SupportedTasteLutsRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedMediumAndFilmSizeDataTable : global::System.Data.TypedTableBase<SupportedMediumAndFilmSizeRow> {

            private global::System.Data.DataColumn columnMedium_DB;

            private global::System.Data.DataColumn columnMedium_GUI;

            private global::System.Data.DataColumn columnFilmSize_DB;

            private global::System.Data.DataColumn columnFilmSize_GUI;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeDataTable() {
                this.TableName = "SupportedMediumAndFilmSize";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMediumAndFilmSizeDataTable(global::System.Data.DataTable table) {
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
            protected SupportedMediumAndFilmSizeDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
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
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeRow this[int index] {
                get {
                    return ((SupportedMediumAndFilmSizeRow)(this.Rows[index]));
                }
            }
            
            public event SupportedMediumAndFilmSizeRowChangeEventHandler SupportedMediumAndFilmSizeRowChanging;
            
            public event SupportedMediumAndFilmSizeRowChangeEventHandler SupportedMediumAndFilmSizeRowChanged;
            
            public event SupportedMediumAndFilmSizeRowChangeEventHandler SupportedMediumAndFilmSizeRowDeleting;
            
            public event SupportedMediumAndFilmSizeRowChangeEventHandler SupportedMediumAndFilmSizeRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedMediumAndFilmSizeRow(SupportedMediumAndFilmSizeRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeRow AddSupportedMediumAndFilmSizeRow(string Medium_DB, string Medium_GUI, string FilmSize_DB, string FilmSize_GUI) {
                SupportedMediumAndFilmSizeRow rowSupportedMediumAndFilmSizeRow = ((SupportedMediumAndFilmSizeRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Medium_DB,
                        Medium_GUI,
                        FilmSize_DB,
                        FilmSize_GUI};
                rowSupportedMediumAndFilmSizeRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedMediumAndFilmSizeRow);
                return rowSupportedMediumAndFilmSizeRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedMediumAndFilmSizeDataTable cln = ((SupportedMediumAndFilmSizeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedMediumAndFilmSizeDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMedium_DB = base.Columns["Medium_DB"];
                this.columnMedium_GUI = base.Columns["Medium_GUI"];
                this.columnFilmSize_DB = base.Columns["FilmSize_DB"];
                this.columnFilmSize_GUI = base.Columns["FilmSize_GUI"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMedium_DB = new global::System.Data.DataColumn("Medium_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium_DB);
                this.columnMedium_GUI = new global::System.Data.DataColumn("Medium_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium_GUI);
                this.columnFilmSize_DB = new global::System.Data.DataColumn("FilmSize_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_DB);
                this.columnFilmSize_GUI = new global::System.Data.DataColumn("FilmSize_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_GUI);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeRow NewSupportedMediumAndFilmSizeRow() {
                return ((SupportedMediumAndFilmSizeRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedMediumAndFilmSizeRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedMediumAndFilmSizeRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedMediumAndFilmSizeRowChanged != null)) {
                    this.SupportedMediumAndFilmSizeRowChanged(this, new SupportedMediumAndFilmSizeRowChangeEvent(((SupportedMediumAndFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedMediumAndFilmSizeRowChanging != null)) {
                    this.SupportedMediumAndFilmSizeRowChanging(this, new SupportedMediumAndFilmSizeRowChangeEvent(((SupportedMediumAndFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedMediumAndFilmSizeRowDeleted != null)) {
                    this.SupportedMediumAndFilmSizeRowDeleted(this, new SupportedMediumAndFilmSizeRowChangeEvent(((SupportedMediumAndFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedMediumAndFilmSizeRowDeleting != null)) {
                    this.SupportedMediumAndFilmSizeRowDeleting(this, new SupportedMediumAndFilmSizeRowChangeEvent(((SupportedMediumAndFilmSizeRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedMediumAndFilmSizeRow(SupportedMediumAndFilmSizeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedMediumAndCSTableDataTable : global::System.Data.TypedTableBase<SupportedMediumAndCSTableRow> {

            private global::System.Data.DataColumn columnMedium;

            private global::System.Data.DataColumn columnCSTable;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndCSTableDataTable() {
                this.TableName = "SupportedMediumAndCSTable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMediumAndCSTableDataTable(global::System.Data.DataTable table) {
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
            protected SupportedMediumAndCSTableDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MediumColumn {
                get {
                    return this.columnMedium;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CSTableColumn {
                get {
                    return this.columnCSTable;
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
            public SupportedMediumAndCSTableRow this[int index] {
                get {
                    return ((SupportedMediumAndCSTableRow)(this.Rows[index]));
                }
            }
            
            public event SupportedMediumAndCSTableRowChangeEventHandler SupportedMediumAndCSTableRowChanging;
            
            public event SupportedMediumAndCSTableRowChangeEventHandler SupportedMediumAndCSTableRowChanged;
            
            public event SupportedMediumAndCSTableRowChangeEventHandler SupportedMediumAndCSTableRowDeleting;
            
            public event SupportedMediumAndCSTableRowChangeEventHandler SupportedMediumAndCSTableRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedMediumAndCSTableRow(SupportedMediumAndCSTableRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndCSTableRow AddSupportedMediumAndCSTableRow(string Medium, int CSTable) {
                SupportedMediumAndCSTableRow rowSupportedMediumAndCSTableRow = ((SupportedMediumAndCSTableRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Medium,
                        CSTable};
                rowSupportedMediumAndCSTableRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedMediumAndCSTableRow);
                return rowSupportedMediumAndCSTableRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedMediumAndCSTableDataTable cln = ((SupportedMediumAndCSTableDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedMediumAndCSTableDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMedium = base.Columns["Medium"];
                this.columnCSTable = base.Columns["CSTable"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnMedium = new global::System.Data.DataColumn("Medium", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedium);
                this.columnCSTable = new global::System.Data.DataColumn("CSTable", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCSTable);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndCSTableRow NewSupportedMediumAndCSTableRow() {
                return ((SupportedMediumAndCSTableRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedMediumAndCSTableRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedMediumAndCSTableRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedMediumAndCSTableRowChanged != null)) {
                    this.SupportedMediumAndCSTableRowChanged(this, new SupportedMediumAndCSTableRowChangeEvent(((SupportedMediumAndCSTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedMediumAndCSTableRowChanging != null)) {
                    this.SupportedMediumAndCSTableRowChanging(this, new SupportedMediumAndCSTableRowChangeEvent(((SupportedMediumAndCSTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedMediumAndCSTableRowDeleted != null)) {
                    this.SupportedMediumAndCSTableRowDeleted(this, new SupportedMediumAndCSTableRowChangeEvent(((SupportedMediumAndCSTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedMediumAndCSTableRowDeleting != null)) {
                    this.SupportedMediumAndCSTableRowDeleting(this, new SupportedMediumAndCSTableRowChangeEvent(((SupportedMediumAndCSTableRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedMediumAndCSTableRow(SupportedMediumAndCSTableRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedFormatsAndModalitiesDataTable : global::System.Data.TypedTableBase<SupportedFormatsAndModalitiesRow> {

            private global::System.Data.DataColumn columnModality_DB;

            private global::System.Data.DataColumn columnFormat_DB;

            private global::System.Data.DataColumn columnSelected;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsAndModalitiesDataTable() {
                this.TableName = "SupportedFormatsAndModalities";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFormatsAndModalitiesDataTable(global::System.Data.DataTable table) {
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
            protected SupportedFormatsAndModalitiesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Modality_DBColumn {
                get {
                    return this.columnModality_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Format_DBColumn {
                get {
                    return this.columnFormat_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SelectedColumn {
                get {
                    return this.columnSelected;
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
            public SupportedFormatsAndModalitiesRow this[int index] {
                get {
                    return ((SupportedFormatsAndModalitiesRow)(this.Rows[index]));
                }
            }
            
            public event SupportedFormatsAndModalitiesRowChangeEventHandler SupportedFormatsAndModalitiesRowChanging;
            
            public event SupportedFormatsAndModalitiesRowChangeEventHandler SupportedFormatsAndModalitiesRowChanged;
            
            public event SupportedFormatsAndModalitiesRowChangeEventHandler SupportedFormatsAndModalitiesRowDeleting;
            
            public event SupportedFormatsAndModalitiesRowChangeEventHandler SupportedFormatsAndModalitiesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedFormatsAndModalitiesRow(SupportedFormatsAndModalitiesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsAndModalitiesRow AddSupportedFormatsAndModalitiesRow(string Modality_DB, string Format_DB, string Selected) {
                SupportedFormatsAndModalitiesRow rowSupportedFormatsAndModalitiesRow = ((SupportedFormatsAndModalitiesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Modality_DB,
                        Format_DB,
                        Selected};
                rowSupportedFormatsAndModalitiesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedFormatsAndModalitiesRow);
                return rowSupportedFormatsAndModalitiesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedFormatsAndModalitiesDataTable cln = ((SupportedFormatsAndModalitiesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedFormatsAndModalitiesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnModality_DB = base.Columns["Modality_DB"];
                this.columnFormat_DB = base.Columns["Format_DB"];
                this.columnSelected = base.Columns["Selected"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnModality_DB = new global::System.Data.DataColumn("Modality_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModality_DB);
                this.columnFormat_DB = new global::System.Data.DataColumn("Format_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormat_DB);
                this.columnSelected = new global::System.Data.DataColumn("Selected", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSelected);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsAndModalitiesRow NewSupportedFormatsAndModalitiesRow() {
                return ((SupportedFormatsAndModalitiesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedFormatsAndModalitiesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedFormatsAndModalitiesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedFormatsAndModalitiesRowChanged != null)) {
                    this.SupportedFormatsAndModalitiesRowChanged(this, new SupportedFormatsAndModalitiesRowChangeEvent(((SupportedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedFormatsAndModalitiesRowChanging != null)) {
                    this.SupportedFormatsAndModalitiesRowChanging(this, new SupportedFormatsAndModalitiesRowChangeEvent(((SupportedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedFormatsAndModalitiesRowDeleted != null)) {
                    this.SupportedFormatsAndModalitiesRowDeleted(this, new SupportedFormatsAndModalitiesRowChangeEvent(((SupportedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedFormatsAndModalitiesRowDeleting != null)) {
                    this.SupportedFormatsAndModalitiesRowDeleting(this, new SupportedFormatsAndModalitiesRowChangeEvent(((SupportedFormatsAndModalitiesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedFormatsAndModalitiesRow(SupportedFormatsAndModalitiesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SupportedFormatsForFilmSizesDataTable : global::System.Data.TypedTableBase<SupportedFormatsForFilmSizesRow> {

            private global::System.Data.DataColumn columnFilmSize_DB;

            private global::System.Data.DataColumn columnFormatName_DB;

            private global::System.Data.DataColumn columnOrientation;

            private global::System.Data.DataColumn columnFormatName_GUI;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsForFilmSizesDataTable() {
                this.TableName = "SupportedFormatsForFilmSizes";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFormatsForFilmSizesDataTable(global::System.Data.DataTable table) {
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
            protected SupportedFormatsForFilmSizesDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FilmSize_DBColumn {
                get {
                    return this.columnFilmSize_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FormatName_DBColumn {
                get {
                    return this.columnFormatName_DB;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrientationColumn {
                get {
                    return this.columnOrientation;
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
            public SupportedFormatsForFilmSizesRow this[int index] {
                get {
                    return ((SupportedFormatsForFilmSizesRow)(this.Rows[index]));
                }
            }
            
            public event SupportedFormatsForFilmSizesRowChangeEventHandler SupportedFormatsForFilmSizesRowChanging;
            
            public event SupportedFormatsForFilmSizesRowChangeEventHandler SupportedFormatsForFilmSizesRowChanged;
            
            public event SupportedFormatsForFilmSizesRowChangeEventHandler SupportedFormatsForFilmSizesRowDeleting;
            
            public event SupportedFormatsForFilmSizesRowChangeEventHandler SupportedFormatsForFilmSizesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSupportedFormatsForFilmSizesRow(SupportedFormatsForFilmSizesRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsForFilmSizesRow AddSupportedFormatsForFilmSizesRow(string FilmSize_DB, string FormatName_DB, string Orientation) {
                SupportedFormatsForFilmSizesRow rowSupportedFormatsForFilmSizesRow = ((SupportedFormatsForFilmSizesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        FilmSize_DB,
                        FormatName_DB,
                        Orientation};
                rowSupportedFormatsForFilmSizesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSupportedFormatsForFilmSizesRow);
                return rowSupportedFormatsForFilmSizesRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SupportedFormatsForFilmSizesDataTable cln = ((SupportedFormatsForFilmSizesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SupportedFormatsForFilmSizesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnFilmSize_DB = base.Columns["FilmSize_DB"];
                this.columnFormatName_DB = base.Columns["FormatName_DB"];
                this.columnOrientation = base.Columns["Orientation"];
                this.columnFormatName_GUI = base.Columns["FormatName_GUI"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnFilmSize_DB = new global::System.Data.DataColumn("FilmSize_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilmSize_DB);
                this.columnFormatName_DB = new global::System.Data.DataColumn("FormatName_DB", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormatName_DB);
                this.columnOrientation = new global::System.Data.DataColumn("Orientation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrientation);
                this.columnFormatName_GUI = new global::System.Data.DataColumn("FormatName_GUI", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFormatName_GUI);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsForFilmSizesRow NewSupportedFormatsForFilmSizesRow() {
                return ((SupportedFormatsForFilmSizesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SupportedFormatsForFilmSizesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SupportedFormatsForFilmSizesRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SupportedFormatsForFilmSizesRowChanged != null)) {
                    this.SupportedFormatsForFilmSizesRowChanged(this, new SupportedFormatsForFilmSizesRowChangeEvent(((SupportedFormatsForFilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SupportedFormatsForFilmSizesRowChanging != null)) {
                    this.SupportedFormatsForFilmSizesRowChanging(this, new SupportedFormatsForFilmSizesRowChangeEvent(((SupportedFormatsForFilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SupportedFormatsForFilmSizesRowDeleted != null)) {
                    this.SupportedFormatsForFilmSizesRowDeleted(this, new SupportedFormatsForFilmSizesRowChangeEvent(((SupportedFormatsForFilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SupportedFormatsForFilmSizesRowDeleting != null)) {
                    this.SupportedFormatsForFilmSizesRowDeleting(this, new SupportedFormatsForFilmSizesRowChangeEvent(((SupportedFormatsForFilmSizesRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSupportedFormatsForFilmSizesRow(SupportedFormatsForFilmSizesRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AvailablePrinterDataRow : global::System.Data.DataRow {
            
            private AvailablePrinterDataDataTable tableAvailablePrinterData;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailablePrinterDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAvailablePrinterData = ((AvailablePrinterDataDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PrinterType_DB {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.PrinterType_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterType_DB\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.PrinterType_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PrinterType_GUI {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.PrinterType_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrinterType_GUI\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.PrinterType_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DensityMIN {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.DensityMINColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DensityMIN\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.DensityMINColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DensityMAX {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.DensityMAXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DensityMAX\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.DensityMAXColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Simplification {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.SimplificationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Simplification\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.SimplificationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string EightBit {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.EightBitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EightBit\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.EightBitColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BurnDemographics {
                get {
                    try {
                        return ((string)(this[this.tableAvailablePrinterData.BurnDemographicsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BurnDemographics\' in table \'AvailablePrinterData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailablePrinterData.BurnDemographicsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrinterType_DBNull() {
                return this.IsNull(this.tableAvailablePrinterData.PrinterType_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrinterType_DBNull() {
                this[this.tableAvailablePrinterData.PrinterType_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPrinterType_GUINull() {
                return this.IsNull(this.tableAvailablePrinterData.PrinterType_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPrinterType_GUINull() {
                this[this.tableAvailablePrinterData.PrinterType_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDensityMINNull() {
                return this.IsNull(this.tableAvailablePrinterData.DensityMINColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDensityMINNull() {
                this[this.tableAvailablePrinterData.DensityMINColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDensityMAXNull() {
                return this.IsNull(this.tableAvailablePrinterData.DensityMAXColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDensityMAXNull() {
                this[this.tableAvailablePrinterData.DensityMAXColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSimplificationNull() {
                return this.IsNull(this.tableAvailablePrinterData.SimplificationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSimplificationNull() {
                this[this.tableAvailablePrinterData.SimplificationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEightBitNull() {
                return this.IsNull(this.tableAvailablePrinterData.EightBitColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEightBitNull() {
                this[this.tableAvailablePrinterData.EightBitColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBurnDemographicsNull() {
                return this.IsNull(this.tableAvailablePrinterData.BurnDemographicsColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBurnDemographicsNull() {
                this[this.tableAvailablePrinterData.BurnDemographicsColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AvailableModalitiesAndStationsRow : global::System.Data.DataRow {
            
            private AvailableModalitiesAndStationsDataTable tableAvailableModalitiesAndStations;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AvailableModalitiesAndStationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAvailableModalitiesAndStations = ((AvailableModalitiesAndStationsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableAvailableModalitiesAndStations.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'AvailableModalitiesAndStations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAvailableModalitiesAndStations.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableAvailableModalitiesAndStations.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableAvailableModalitiesAndStations.NameColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedMagnificationsRow : global::System.Data.DataRow {
            
            private SupportedMagnificationsDataTable tableSupportedMagnifications;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMagnificationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedMagnifications = ((SupportedMagnificationsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Magnification_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMagnifications.Magnification_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Magnification_DB\' in table \'SupportedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMagnifications.Magnification_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Smoothing_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMagnifications.Smoothing_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Smoothing_DB\' in table \'SupportedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMagnifications.Smoothing_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DefaultValue {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMagnifications.DefaultValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultValue\' in table \'SupportedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMagnifications.DefaultValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Min {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMagnifications.MinColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Min\' in table \'SupportedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMagnifications.MinColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Max {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMagnifications.MaxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Max\' in table \'SupportedMagnifications\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMagnifications.MaxColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMagnification_DBNull() {
                return this.IsNull(this.tableSupportedMagnifications.Magnification_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMagnification_DBNull() {
                this[this.tableSupportedMagnifications.Magnification_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmoothing_DBNull() {
                return this.IsNull(this.tableSupportedMagnifications.Smoothing_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSmoothing_DBNull() {
                this[this.tableSupportedMagnifications.Smoothing_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDefaultValueNull() {
                return this.IsNull(this.tableSupportedMagnifications.DefaultValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDefaultValueNull() {
                this[this.tableSupportedMagnifications.DefaultValueColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMinNull() {
                return this.IsNull(this.tableSupportedMagnifications.MinColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMinNull() {
                this[this.tableSupportedMagnifications.MinColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMaxNull() {
                return this.IsNull(this.tableSupportedMagnifications.MaxColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMaxNull() {
                this[this.tableSupportedMagnifications.MaxColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedFilmDestinationsRow : global::System.Data.DataRow {
            
            private SupportedFilmDestinationsDataTable tableSupportedFilmDestinations;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFilmDestinationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedFilmDestinations = ((SupportedFilmDestinationsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Destination_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFilmDestinations.Destination_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Destination_DB\' in table \'SupportedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFilmDestinations.Destination_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Destination_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFilmDestinations.Destination_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Destination_GUI\' in table \'SupportedFilmDestinations\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFilmDestinations.Destination_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestination_DBNull() {
                return this.IsNull(this.tableSupportedFilmDestinations.Destination_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestination_DBNull() {
                this[this.tableSupportedFilmDestinations.Destination_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDestination_GUINull() {
                return this.IsNull(this.tableSupportedFilmDestinations.Destination_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDestination_GUINull() {
                this[this.tableSupportedFilmDestinations.Destination_GUIColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedTasteLutsRow : global::System.Data.DataRow {
            
            private SupportedTasteLutsDataTable tableSupportedTasteLuts;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedTasteLutsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedTasteLuts = ((SupportedTasteLutsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TasteLutID_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedTasteLuts.TasteLutID_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TasteLutID_DB\' in table \'SupportedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedTasteLuts.TasteLutID_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SelectedByDefault {
                get {
                    try {
                        return ((string)(this[this.tableSupportedTasteLuts.SelectedByDefaultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SelectedByDefault\' in table \'SupportedTasteLuts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedTasteLuts.SelectedByDefaultColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTasteLutID_DBNull() {
                return this.IsNull(this.tableSupportedTasteLuts.TasteLutID_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTasteLutID_DBNull() {
                this[this.tableSupportedTasteLuts.TasteLutID_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedByDefaultNull() {
                return this.IsNull(this.tableSupportedTasteLuts.SelectedByDefaultColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedByDefaultNull() {
                this[this.tableSupportedTasteLuts.SelectedByDefaultColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedMediumAndFilmSizeRow : global::System.Data.DataRow {
            
            private SupportedMediumAndFilmSizeDataTable tableSupportedMediumAndFilmSize;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMediumAndFilmSizeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedMediumAndFilmSize = ((SupportedMediumAndFilmSizeDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMediumAndFilmSize.Medium_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium_DB\' in table \'SupportedMediumAndFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndFilmSize.Medium_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMediumAndFilmSize.Medium_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium_GUI\' in table \'SupportedMediumAndFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndFilmSize.Medium_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMediumAndFilmSize.FilmSize_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize_DB\' in table \'SupportedMediumAndFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndFilmSize.FilmSize_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize_GUI {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMediumAndFilmSize.FilmSize_GUIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize_GUI\' in table \'SupportedMediumAndFilmSize\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndFilmSize.FilmSize_GUIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedium_DBNull() {
                return this.IsNull(this.tableSupportedMediumAndFilmSize.Medium_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedium_DBNull() {
                this[this.tableSupportedMediumAndFilmSize.Medium_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedium_GUINull() {
                return this.IsNull(this.tableSupportedMediumAndFilmSize.Medium_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedium_GUINull() {
                this[this.tableSupportedMediumAndFilmSize.Medium_GUIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSize_DBNull() {
                return this.IsNull(this.tableSupportedMediumAndFilmSize.FilmSize_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSize_DBNull() {
                this[this.tableSupportedMediumAndFilmSize.FilmSize_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSize_GUINull() {
                return this.IsNull(this.tableSupportedMediumAndFilmSize.FilmSize_GUIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSize_GUINull() {
                this[this.tableSupportedMediumAndFilmSize.FilmSize_GUIColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedMediumAndCSTableRow : global::System.Data.DataRow {
            
            private SupportedMediumAndCSTableDataTable tableSupportedMediumAndCSTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedMediumAndCSTableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedMediumAndCSTable = ((SupportedMediumAndCSTableDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Medium {
                get {
                    try {
                        return ((string)(this[this.tableSupportedMediumAndCSTable.MediumColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Medium\' in table \'SupportedMediumAndCSTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndCSTable.MediumColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CSTable {
                get {
                    try {
                        return ((int)(this[this.tableSupportedMediumAndCSTable.CSTableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CSTable\' in table \'SupportedMediumAndCSTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedMediumAndCSTable.CSTableColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMediumNull() {
                return this.IsNull(this.tableSupportedMediumAndCSTable.MediumColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMediumNull() {
                this[this.tableSupportedMediumAndCSTable.MediumColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCSTableNull() {
                return this.IsNull(this.tableSupportedMediumAndCSTable.CSTableColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCSTableNull() {
                this[this.tableSupportedMediumAndCSTable.CSTableColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedFormatsAndModalitiesRow : global::System.Data.DataRow {
            
            private SupportedFormatsAndModalitiesDataTable tableSupportedFormatsAndModalities;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFormatsAndModalitiesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedFormatsAndModalities = ((SupportedFormatsAndModalitiesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Modality_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsAndModalities.Modality_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Modality_DB\' in table \'SupportedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsAndModalities.Modality_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Format_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsAndModalities.Format_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Format_DB\' in table \'SupportedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsAndModalities.Format_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Selected {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsAndModalities.SelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Selected\' in table \'SupportedFormatsAndModalities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsAndModalities.SelectedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModality_DBNull() {
                return this.IsNull(this.tableSupportedFormatsAndModalities.Modality_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModality_DBNull() {
                this[this.tableSupportedFormatsAndModalities.Modality_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFormat_DBNull() {
                return this.IsNull(this.tableSupportedFormatsAndModalities.Format_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFormat_DBNull() {
                this[this.tableSupportedFormatsAndModalities.Format_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSelectedNull() {
                return this.IsNull(this.tableSupportedFormatsAndModalities.SelectedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSelectedNull() {
                this[this.tableSupportedFormatsAndModalities.SelectedColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SupportedFormatsForFilmSizesRow : global::System.Data.DataRow {
            
            private SupportedFormatsForFilmSizesDataTable tableSupportedFormatsForFilmSizes;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SupportedFormatsForFilmSizesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSupportedFormatsForFilmSizes = ((SupportedFormatsForFilmSizesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilmSize_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsForFilmSizes.FilmSize_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilmSize_DB\' in table \'SupportedFormatsForFilmSizes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsForFilmSizes.FilmSize_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FormatName_DB {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsForFilmSizes.FormatName_DBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FormatName_DB\' in table \'SupportedFormatsForFilmSizes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsForFilmSizes.FormatName_DBColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Orientation {
                get {
                    try {
                        return ((string)(this[this.tableSupportedFormatsForFilmSizes.OrientationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Orientation\' in table \'SupportedFormatsForFilmSizes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSupportedFormatsForFilmSizes.OrientationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilmSize_DBNull() {
                return this.IsNull(this.tableSupportedFormatsForFilmSizes.FilmSize_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilmSize_DBNull() {
                this[this.tableSupportedFormatsForFilmSizes.FilmSize_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFormatName_DBNull() {
                return this.IsNull(this.tableSupportedFormatsForFilmSizes.FormatName_DBColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFormatName_DBNull() {
                this[this.tableSupportedFormatsForFilmSizes.FormatName_DBColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrientationNull() {
                return this.IsNull(this.tableSupportedFormatsForFilmSizes.OrientationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrientationNull() {
                this[this.tableSupportedFormatsForFilmSizes.OrientationColumn] = global::System.Convert.DBNull;
            }

        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class AvailablePrinterDataRowChangeEvent : global::System.EventArgs {
            
            private AvailablePrinterDataRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailablePrinterDataRowChangeEvent(AvailablePrinterDataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailablePrinterDataRow Row {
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
        public class AvailableModalitiesAndStationsRowChangeEvent : global::System.EventArgs {
            
            private AvailableModalitiesAndStationsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableModalitiesAndStationsRowChangeEvent(AvailableModalitiesAndStationsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AvailableModalitiesAndStationsRow Row {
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
        public class SupportedMagnificationsRowChangeEvent : global::System.EventArgs {
            
            private SupportedMagnificationsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMagnificationsRowChangeEvent(SupportedMagnificationsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMagnificationsRow Row {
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
        public class SupportedFilmDestinationsRowChangeEvent : global::System.EventArgs {
            
            private SupportedFilmDestinationsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsRowChangeEvent(SupportedFilmDestinationsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFilmDestinationsRow Row {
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
        public class SupportedTasteLutsRowChangeEvent : global::System.EventArgs {
            
            private SupportedTasteLutsRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedTasteLutsRowChangeEvent(SupportedTasteLutsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedTasteLutsRow Row {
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
        public class SupportedMediumAndFilmSizeRowChangeEvent : global::System.EventArgs {
            
            private SupportedMediumAndFilmSizeRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeRowChangeEvent(SupportedMediumAndFilmSizeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndFilmSizeRow Row {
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
        public class SupportedMediumAndCSTableRowChangeEvent : global::System.EventArgs {
            
            private SupportedMediumAndCSTableRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndCSTableRowChangeEvent(SupportedMediumAndCSTableRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedMediumAndCSTableRow Row {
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
        public class SupportedFormatsAndModalitiesRowChangeEvent : global::System.EventArgs {
            
            private SupportedFormatsAndModalitiesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsAndModalitiesRowChangeEvent(SupportedFormatsAndModalitiesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsAndModalitiesRow Row {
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
        public class SupportedFormatsForFilmSizesRowChangeEvent : global::System.EventArgs {
            
            private SupportedFormatsForFilmSizesRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsForFilmSizesRowChangeEvent(SupportedFormatsForFilmSizesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SupportedFormatsForFilmSizesRow Row {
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