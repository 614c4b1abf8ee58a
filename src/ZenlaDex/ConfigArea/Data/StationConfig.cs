/*
 * Holds a set of display, barcode, logging, voice, cache and UI settings as an ADO.NET DataSet
 * built around one typed table named "StationConfigData". StationConfig owns the
 * StationConfigDataDataTable. The table owns its DataColumn objects and creates
 * StationConfigDataRow instances, whose properties read and write cells through the column
 * references cached on the table. The InitVars methods refresh those cached references from the
 * underlying collections. They must run after any step that rebuilds the schema, such as
 * deserialization, XML reading, cloning or table removal, or the typed accessors keep pointing at
 * stale or null columns. Both the dataset and the table also supply XML schemas to XmlSerializer,
 * and they add the dataset schema to a schema set only when no byte-identical copy is already
 * there.
 */
namespace ZenlaDex.ConfigArea.Data {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("StationConfig")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class StationConfig : global::System.Data.DataSet {

        /// <summary>
        /// Cached typed reference to the table named "StationConfigData" in base.Tables, returned
        /// by the StationConfigData property. InitVars resets it through a name lookup, so it
        /// becomes null once that table has been removed and SchemaChanged has run.
        /// </summary>
        private StationConfigDataDataTable tableStationConfigData;

        /// <summary>
        /// Backing store for the overridden SchemaSerializationMode. It starts at IncludeSchema,
        /// and Clone copies it by hand because the base clone has no knowledge of this field.
        /// </summary>
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        /// <summary>
        /// Builds the fixed schema inside a BeginInit/EndInit pair, then attaches SchemaChanged to
        /// both the table and the relation collections so that any later removal re-runs InitVars.
        /// The handler is attached only after InitClass has added the table, and it reacts only to
        /// Remove, so building the schema here never triggers a rebind.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public StationConfig() {
            this.BeginInit();
            this.InitClass();
            // A single handler instance serves both collections, so removing a table or a relation
            // leads to the same InitVars call.
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        /// <summary>
        /// Deserialization constructor. Passing false to the base constructor leaves schema
        /// construction to the code below. Binary payloads return early after binding the table
        /// field. Otherwise the schema text stored under the "XmlSchema" key is read. In
        /// IncludeSchema mode it is loaded into a scratch DataSet and merged in; in ExcludeSchema
        /// mode it is read straight into this instance. In both cases GetSerializationData then
        /// restores the row data into that schema.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected StationConfig(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            // Binary branch: InitVars(false) only picks up the table reference by name and leaves
            // the table's own column fields untouched, then the removal hook is attached and the
            // method returns.
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            // The schema text is needed by both the IncludeSchema and the ExcludeSchema branches
            // that follow.
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                // Only a table with exactly this name is wrapped in the typed class. The internal
                // table constructor copies naming, locale and capacity settings but no columns, so
                // the typed table stays empty until Merge supplies its columns.
                if ((ds.Tables["StationConfigData"] != null)) {
                    base.Tables.Add(new StationConfigDataDataTable(ds.Tables["StationConfigData"]));
                }
                // Copies the serialized dataset's name, prefix, namespace, locale, case rule and
                // EnforceConstraints flag onto this instance, replacing whatever the base
                // constructor left. For example, a payload with EnforceConstraints off leaves it
                // off here as well.
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                // Merge with MissingSchemaAction.Add copies the columns, and any tables besides
                // StationConfigData, from the scratch dataset into this one. InitVars then binds
                // the table field and every column field to the merged columns. Without that call
                // the row accessors would index with null column references.
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                // ExcludeSchema: the schema is read directly into this instance instead of going
                // through a scratch dataset.
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            // Restores the serialized rows. The schema must already exist at this point because
            // the data is loaded into the columns created above.
            this.GetSerializationData(info, context);
            // The same removal hook as the public constructor, attached once schema and data are
            // in place.
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        /// <summary>
        /// Returns the cached typed table. The value is null when the table has been removed, or
        /// when a deserialized or XML-read schema had no table of that name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public StationConfigDataDataTable StationConfigData {
            get {
                return this.tableStationConfigData;
            }
        }
        
        /// <summary>
        /// Whether the schema travels with serialized data. The deserialization constructor and
        /// ReadXmlSerializable branch on the mode found in the incoming payload, not on this
        /// property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        /// <summary>
        /// Hidden with 'new' and marked Hidden for designer serialization. It still returns the
        /// base collection, so removals made through it fire SchemaChanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        /// <summary>
        /// Same treatment as Tables. InitClass creates no relations, so this collection starts
        /// empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        /// <summary>
        /// Hook that the base DataSet calls to build the typed schema. It runs InitClass inside
        /// BeginInit/EndInit, exactly as the public constructor does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        /// <summary>
        /// DataSet.Clone copies structure but not rows. InitVars then makes the clone's typed field
        /// match the table actually held in the clone's Tables collection, and the serialization
        /// mode is copied explicitly because it lives in a field of this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            StationConfig cln = ((StationConfig)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        /// <summary>
        /// Returning false keeps the Tables collection out of designer code serialization; the
        /// schema comes from InitClass instead.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        /// <summary>
        /// Same as ShouldSerializeTables, for relations.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        /// <summary>
        /// Entry point used by XmlSerializer when reading this dataset. In IncludeSchema mode,
        /// Reset discards the current schema and data, and both are rebuilt from the payload
        /// through a scratch dataset. For example, a payload whose StationConfigData has no Theme
        /// column yields a table without it, and InitVars then leaves columnTheme null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                // Reset also drops the typed table created by the constructor, so the typed table
                // that follows is built entirely from what the reader supplies.
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                // Reads both the inline schema and the data into the scratch dataset, before any
                // of it is copied onto this instance.
                ds.ReadXml(reader);
                if ((ds.Tables["StationConfigData"] != null)) {
                    base.Tables.Add(new StationConfigDataDataTable(ds.Tables["StationConfigData"]));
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
                // ExcludeSchema payloads carry only data. It is read into the existing schema,
                // then InitVars rebinds the cached references.
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        /// <summary>
        /// Serializes the current schema into memory and parses it back as an XmlSchema object.
        /// GetTypedDataSetSchema and GetTypedTableSchema call this to obtain the schema they
        /// compare and add.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            // Writing leaves the stream positioned at its end. Rewinding is required, or the
            // reader would find no content to parse.
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        /// <summary>
        /// Full rebind: the table reference plus all of the table's column fields.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        /// <summary>
        /// Looks up the table by name, which gives null when it is absent. The null check means a
        /// missing table leaves the field null instead of throwing when initTable is true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableStationConfigData = ((StationConfigDataDataTable)(base.Tables["StationConfigData"]));
            if ((initTable == true)) {
                if ((this.tableStationConfigData != null)) {
                    this.tableStationConfigData.InitVars();
                }
            }
        }
        
        /// <summary>
        /// Sets the dataset identity and rules, then creates the typed table and adds it.
        /// Tables.Add is what places the table under this dataset, and so under these settings.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "StationConfig";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/StationConfig.xsd";
            this.EnforceConstraints = true;
            // Goes through the overridden property, so it writes the same backing field that Clone
            // later copies.
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableStationConfigData = new StationConfigDataDataTable();
            base.Tables.Add(this.tableStationConfigData);
        }
        
        /// <summary>
        /// Returning false keeps the table property out of designer code serialization.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeStationConfigData() {
            return false;
        }
        
        /// <summary>
        /// Rebinds only on Remove actions. For example, after Tables.Remove("StationConfigData")
        /// the StationConfigData property returns null instead of the detached table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        /// <summary>
        /// XmlSchemaProvider method for the dataset. It returns a complex type that accepts any
        /// element in the dataset namespace, and it makes sure the full dataset schema is present
        /// in xs, adding it only when no byte-identical schema for the same target namespace is
        /// already there.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // A fresh instance supplies the namespace and the schema as built by InitClass,
            // independent of any data.
            StationConfig ds = new StationConfig();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            // The xs:any particle defers the element structure to the dataset schema that is
            // placed in the same set.
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            // Byte comparison is attempted only when xs already holds at least one schema for this
            // target namespace.
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    // The dataset schema is serialized once into s1. s2 is truncated and rewritten
                    // for each existing schema in turn.
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        // Equal lengths are required before any bytes are compared. Schemas of
                        // different sizes are skipped without reading.
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            // Reads the streams in step until s1 is exhausted or a pair of bytes
                            // differs. The empty body is intended, since all the work happens in
                            // the condition.
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            // s1 having reached its end is taken as a match, and the type is
                            // returned without adding another copy of the schema to the set.
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    // The finally block closes both streams on every exit, including the early
                    // return and any exception thrown by Write.
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            // Reached when the namespace was absent or no candidate matched, so the dataset schema
            // is added before the type is returned.
            xs.Add(dsSchema);
            return type;
        }
        
        /// <summary>
        /// Handler signature shared by the four row events; the arguments carry the typed row and
        /// the DataRowAction.
        /// </summary>
        public delegate void StationConfigDataRowChangeEventHandler(object sender, StationConfigDataRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class StationConfigDataDataTable : global::System.Data.TypedTableBase<StationConfigDataRow> {
            
            /// <summary>
            /// Double column with a default of 100 in new rows. Its row getter returns -1 when the
            /// cell is DBNull, so a value cleared with SetMemoryAvailableNull reads as -1, not 100.
            /// </summary>
            private global::System.Data.DataColumn columnMemoryAvailable;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 0.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorListArea;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 0.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorImageAreaStarting;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 1.
            /// </summary>
            private global::System.Data.DataColumn columnImageAreaNumMonitors;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 4.
            /// </summary>
            private global::System.Data.DataColumn columnVideoCardDirectX;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both true.
            /// </summary>
            private global::System.Data.DataColumn columnVideoCardDisableDomeOptimization;

            /// <summary>
            /// String column defaulting to "study.accession_number"; the row getter returns the
            /// same text when the cell is DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnBarcodeField;

            /// <summary>
            /// One-character string column (MaxLength 1) defaulting to "@". Assigning a longer
            /// string is rejected by the column.
            /// </summary>
            private global::System.Data.DataColumn columnBarcodeStartChar;

            /// <summary>
            /// One-character string column (MaxLength 1) defaulting to "#".
            /// </summary>
            private global::System.Data.DataColumn columnBarcodeStopChar;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 0.
            /// </summary>
            private global::System.Data.DataColumn columnTimingLogLevel;

            /// <summary>
            /// String column whose default and DBNull getter fallback are both "Error".
            /// </summary>
            private global::System.Data.DataColumn columnLogLevel;

            /// <summary>
            /// String column whose default and DBNull getter fallback are both "Error".
            /// </summary>
            private global::System.Data.DataColumn columnImageViewerLogLevel;

            /// <summary>
            /// String column whose default and DBNull getter fallback are both "On".
            /// </summary>
            private global::System.Data.DataColumn columnAtAGlanceMode;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both true.
            /// </summary>
            private global::System.Data.DataColumn columnVoiceDictationAvailable;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both true.
            /// </summary>
            private global::System.Data.DataColumn columnUseIntegrationVoiceDictation;

            /// <summary>
            /// String column whose default and DBNull getter fallback are the same fixed text.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorCalibration;

            /// <summary>
            /// First of four double gamma columns; each defaults to 2.2 and its getter also returns
            /// 2.2 on DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorCalibrationGammaValue1;

            /// <summary>
            /// Double column, default and DBNull getter fallback both 2.2.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorCalibrationGammaValue2;

            /// <summary>
            /// Double column, default and DBNull getter fallback both 2.2.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorCalibrationGammaValue3;

            /// <summary>
            /// Double column, default and DBNull getter fallback both 2.2.
            /// </summary>
            private global::System.Data.DataColumn columnMonitorCalibrationGammaValue4;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both false.
            /// </summary>
            private global::System.Data.DataColumn columnDisplayExtendedMonitor;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 0.
            /// </summary>
            private global::System.Data.DataColumn columnDisplayExtendedMonitorNumber;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both true.
            /// </summary>
            private global::System.Data.DataColumn columnVoxarSaveOnExit;

            /// <summary>
            /// Double column whose default and DBNull getter fallback are both 0.
            /// </summary>
            private global::System.Data.DataColumn columnPixelSize;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both false.
            /// </summary>
            private global::System.Data.DataColumn columnVoxarIntegrationOnExtendedMonitor;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both false.
            /// </summary>
            private global::System.Data.DataColumn columnOrthopaedicApplicationOnExtendedMonitor;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both true.
            /// </summary>
            private global::System.Data.DataColumn columnWebServicesCompression;

            /// <summary>
            /// String column whose default and DBNull getter fallback are both the empty string.
            /// </summary>
            private global::System.Data.DataColumn columnResolutionSettings;

            /// <summary>
            /// Int column whose default and DBNull getter fallback are both 20.
            /// </summary>
            private global::System.Data.DataColumn columnSecurityAutomaticLogoffMins;

            /// <summary>
            /// Bool column that rejects DBNull (AllowDBNull false) and defaults to true. Its getter
            /// therefore casts the cell directly, with no null fallback.
            /// </summary>
            private global::System.Data.DataColumn columnIsSmallButton;

            /// <summary>
            /// Bool column whose default and DBNull getter fallback are both false.
            /// </summary>
            private global::System.Data.DataColumn columnEnableManualConfig;

            /// <summary>
            /// Bool column with no default value, so new rows hold DBNull here. Reading the
            /// property before assigning it throws StrongTypingException.
            /// </summary>
            private global::System.Data.DataColumn columnIsLargeButton;

            /// <summary>
            /// String column with no default value. As with IsLargeButton, its getter throws
            /// StrongTypingException while the cell is DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnBarCodeAction;

            /// <summary>
            /// String column defaulting to "5 GB" in new rows. Its getter returns String.Empty, not
            /// "5 GB", once the cell is DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnCacheSize;

            /// <summary>
            /// String column whose default and DBNull getter fallback are both the empty string.
            /// </summary>
            private global::System.Data.DataColumn columnCacheLocation;

            /// <summary>
            /// Bool column that rejects DBNull (AllowDBNull false) and defaults to false. Its
            /// getter casts the cell directly.
            /// </summary>
            private global::System.Data.DataColumn columnClearCacheOnLogout;

            /// <summary>
            /// String column with no default value. Its getter throws StrongTypingException while
            /// the cell is DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnTheme;

            /// <summary>
            /// TableName is assigned before InitClass adds the columns, and the column build runs
            /// inside BeginInit/EndInit.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataDataTable() {
                this.TableName = "StationConfigData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            /// <summary>
            /// Shell constructor used when wrapping a table read from a schema. It copies settings
            /// but no columns or rows, so InitVars must run after Merge has added the columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StationConfigDataDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                // Case sensitivity, locale and namespace are copied only when they differ from the
                // source table's dataset. Matching values are left unset, so they keep following
                // whichever dataset this table joins.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their string form. For example, "en-US" on both the
                // table and its dataset counts as equal, and the locale is not copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix and MinimumCapacity are copied unconditionally.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            /// <summary>
            /// The base constructor restores columns and rows from the serialized form, then
            /// InitVars binds the column fields to them.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected StationConfigDataDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            /// <summary>
            /// The column accessors below return the cached DataColumn objects that the row
            /// properties index with. Each is null when InitVars found no column of that name, for
            /// example after reading a schema that lacked it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MemoryAvailableColumn {
                get {
                    return this.columnMemoryAvailable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorListAreaColumn {
                get {
                    return this.columnMonitorListArea;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorImageAreaStartingColumn {
                get {
                    return this.columnMonitorImageAreaStarting;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImageAreaNumMonitorsColumn {
                get {
                    return this.columnImageAreaNumMonitors;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VideoCardDirectXColumn {
                get {
                    return this.columnVideoCardDirectX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VideoCardDisableDomeOptimizationColumn {
                get {
                    return this.columnVideoCardDisableDomeOptimization;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BarcodeFieldColumn {
                get {
                    return this.columnBarcodeField;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BarcodeStartCharColumn {
                get {
                    return this.columnBarcodeStartChar;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BarcodeStopCharColumn {
                get {
                    return this.columnBarcodeStopChar;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TimingLogLevelColumn {
                get {
                    return this.columnTimingLogLevel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LogLevelColumn {
                get {
                    return this.columnLogLevel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImageViewerLogLevelColumn {
                get {
                    return this.columnImageViewerLogLevel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AtAGlanceModeColumn {
                get {
                    return this.columnAtAGlanceMode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VoiceDictationAvailableColumn {
                get {
                    return this.columnVoiceDictationAvailable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UseIntegrationVoiceDictationColumn {
                get {
                    return this.columnUseIntegrationVoiceDictation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorCalibrationColumn {
                get {
                    return this.columnMonitorCalibration;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorCalibrationGammaValue1Column {
                get {
                    return this.columnMonitorCalibrationGammaValue1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorCalibrationGammaValue2Column {
                get {
                    return this.columnMonitorCalibrationGammaValue2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorCalibrationGammaValue3Column {
                get {
                    return this.columnMonitorCalibrationGammaValue3;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MonitorCalibrationGammaValue4Column {
                get {
                    return this.columnMonitorCalibrationGammaValue4;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DisplayExtendedMonitorColumn {
                get {
                    return this.columnDisplayExtendedMonitor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DisplayExtendedMonitorNumberColumn {
                get {
                    return this.columnDisplayExtendedMonitorNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VoxarSaveOnExitColumn {
                get {
                    return this.columnVoxarSaveOnExit;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PixelSizeColumn {
                get {
                    return this.columnPixelSize;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VoxarIntegrationOnExtendedMonitorColumn {
                get {
                    return this.columnVoxarIntegrationOnExtendedMonitor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OrthopaedicApplicationOnExtendedMonitorColumn {
                get {
                    return this.columnOrthopaedicApplicationOnExtendedMonitor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WebServicesCompressionColumn {
                get {
                    return this.columnWebServicesCompression;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ResolutionSettingsColumn {
                get {
                    return this.columnResolutionSettings;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SecurityAutomaticLogoffMinsColumn {
                get {
                    return this.columnSecurityAutomaticLogoffMins;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsSmallButtonColumn {
                get {
                    return this.columnIsSmallButton;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EnableManualConfigColumn {
                get {
                    return this.columnEnableManualConfig;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsLargeButtonColumn {
                get {
                    return this.columnIsLargeButton;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BarCodeActionColumn {
                get {
                    return this.columnBarCodeAction;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CacheSizeColumn {
                get {
                    return this.columnCacheSize;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CacheLocationColumn {
                get {
                    return this.columnCacheLocation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClearCacheOnLogoutColumn {
                get {
                    return this.columnClearCacheOnLogout;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ThemeColumn {
                get {
                    return this.columnTheme;
                }
            }
            
            /// <summary>
            /// Equals Rows.Count, which still includes rows marked Deleted until their changes are
            /// accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Indexes Rows by position and casts to the typed row. Positions outside 0 through
            /// Count-1 make the row collection throw IndexOutOfRangeException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataRow this[int index] {
                get {
                    return ((StationConfigDataRow)(this.Rows[index]));
                }
            }

            /// <summary>
            /// Raised from OnRowChanging after the base class has notified its own handlers.
            /// </summary>
            public event StationConfigDataRowChangeEventHandler StationConfigDataRowChanging;

            /// <summary>
            /// Raised from OnRowChanged once a change has been applied to the row.
            /// </summary>
            public event StationConfigDataRowChangeEventHandler StationConfigDataRowChanged;

            /// <summary>
            /// Raised from OnRowDeleting before a row is deleted.
            /// </summary>
            public event StationConfigDataRowChangeEventHandler StationConfigDataRowDeleting;

            /// <summary>
            /// Raised from OnRowDeleted after a row has been deleted.
            /// </summary>
            public event StationConfigDataRowChangeEventHandler StationConfigDataRowDeleted;

            /// <summary>
            /// Attaches a row built by NewStationConfigDataRow. Rows.Add rejects a row that belongs
            /// to another table or is already attached.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddStationConfigDataRow(StationConfigDataRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Builds, fills and attaches a row in one call. The parameters follow the column order
            /// of InitClass, and their values overwrite every default. Value-typed parameters
            /// cannot be null, so those columns always get a real value.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataRow AddStationConfigDataRow(
                        double MemoryAvailable, 
                        int MonitorListArea, 
                        int MonitorImageAreaStarting, 
                        int ImageAreaNumMonitors, 
                        int VideoCardDirectX, 
                        bool VideoCardDisableDomeOptimization, 
                        string BarcodeField, 
                        string BarcodeStartChar, 
                        string BarcodeStopChar, 
                        int TimingLogLevel, 
                        string LogLevel, 
                        string ImageViewerLogLevel, 
                        string AtAGlanceMode, 
                        bool VoiceDictationAvailable, 
                        bool UseIntegrationVoiceDictation, 
                        string MonitorCalibration, 
                        double MonitorCalibrationGammaValue1, 
                        double MonitorCalibrationGammaValue2, 
                        double MonitorCalibrationGammaValue3, 
                        double MonitorCalibrationGammaValue4, 
                        bool DisplayExtendedMonitor, 
                        int DisplayExtendedMonitorNumber, 
                        bool VoxarSaveOnExit, 
                        double PixelSize, 
                        bool VoxarIntegrationOnExtendedMonitor, 
                        bool OrthopaedicApplicationOnExtendedMonitor, 
                        bool WebServicesCompression, 
                        string ResolutionSettings, 
                        int SecurityAutomaticLogoffMins, 
                        bool IsSmallButton, 
                        bool EnableManualConfig, 
                        bool IsLargeButton, 
                        string BarCodeAction, 
                        string CacheSize, 
                        string CacheLocation, 
                        bool ClearCacheOnLogout, 
                        string Theme) {
                // NewRow first fills every column with its DefaultValue. The ItemArray assignment
                // then replaces all of those values.
                StationConfigDataRow rowStationConfigDataRow = ((StationConfigDataRow)(this.NewRow()));
                // The array order must match the column order created by InitClass. Reordering
                // either one silently stores values in the wrong columns wherever the types still
                // convert.
                object[] columnValuesArray = new object[] {
                        MemoryAvailable,
                        MonitorListArea,
                        MonitorImageAreaStarting,
                        ImageAreaNumMonitors,
                        VideoCardDirectX,
                        VideoCardDisableDomeOptimization,
                        BarcodeField,
                        BarcodeStartChar,
                        BarcodeStopChar,
                        TimingLogLevel,
                        LogLevel,
                        ImageViewerLogLevel,
                        AtAGlanceMode,
                        VoiceDictationAvailable,
                        UseIntegrationVoiceDictation,
                        MonitorCalibration,
                        MonitorCalibrationGammaValue1,
                        MonitorCalibrationGammaValue2,
                        MonitorCalibrationGammaValue3,
                        MonitorCalibrationGammaValue4,
                        DisplayExtendedMonitor,
                        DisplayExtendedMonitorNumber,
                        VoxarSaveOnExit,
                        PixelSize,
                        VoxarIntegrationOnExtendedMonitor,
                        OrthopaedicApplicationOnExtendedMonitor,
                        WebServicesCompression,
                        ResolutionSettings,
                        SecurityAutomaticLogoffMins,
                        IsSmallButton,
                        EnableManualConfig,
                        IsLargeButton,
                        BarCodeAction,
                        CacheSize,
                        CacheLocation,
                        ClearCacheOnLogout,
                        Theme};
                // Column rules apply during this assignment. For example, passing "ab" as
                // BarcodeStartChar fails because that column has MaxLength 1.
                rowStationConfigDataRow.ItemArray = columnValuesArray;
                // Adding the row raises StationConfigDataRowChanging and
                // StationConfigDataRowChanged with DataRowAction.Add.
                this.Rows.Add(rowStationConfigDataRow);
                return rowStationConfigDataRow;
            }
            
            /// <summary>
            /// DataTable.Clone copies structure without rows. InitVars points the clone's column
            /// fields at the clone's own columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                StationConfigDataDataTable cln = ((StationConfigDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Used by the base class when it needs a new instance of the table, so that clones and
            /// copies stay of this typed class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new StationConfigDataDataTable();
            }
            
            /// <summary>
            /// Rebinds every column field by name. A name missing from the Columns collection
            /// yields null for that field instead of an error.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnMemoryAvailable = base.Columns["MemoryAvailable"];
                this.columnMonitorListArea = base.Columns["MonitorListArea"];
                this.columnMonitorImageAreaStarting = base.Columns["MonitorImageAreaStarting"];
                this.columnImageAreaNumMonitors = base.Columns["ImageAreaNumMonitors"];
                this.columnVideoCardDirectX = base.Columns["VideoCardDirectX"];
                this.columnVideoCardDisableDomeOptimization = base.Columns["VideoCardDisableDomeOptimization"];
                this.columnBarcodeField = base.Columns["BarcodeField"];
                this.columnBarcodeStartChar = base.Columns["BarcodeStartChar"];
                this.columnBarcodeStopChar = base.Columns["BarcodeStopChar"];
                this.columnTimingLogLevel = base.Columns["TimingLogLevel"];
                this.columnLogLevel = base.Columns["LogLevel"];
                this.columnImageViewerLogLevel = base.Columns["ImageViewerLogLevel"];
                this.columnAtAGlanceMode = base.Columns["AtAGlanceMode"];
                this.columnVoiceDictationAvailable = base.Columns["VoiceDictationAvailable"];
                this.columnUseIntegrationVoiceDictation = base.Columns["UseIntegrationVoiceDictation"];
                this.columnMonitorCalibration = base.Columns["MonitorCalibration"];
                this.columnMonitorCalibrationGammaValue1 = base.Columns["MonitorCalibrationGammaValue1"];
                this.columnMonitorCalibrationGammaValue2 = base.Columns["MonitorCalibrationGammaValue2"];
                this.columnMonitorCalibrationGammaValue3 = base.Columns["MonitorCalibrationGammaValue3"];
                this.columnMonitorCalibrationGammaValue4 = base.Columns["MonitorCalibrationGammaValue4"];
                this.columnDisplayExtendedMonitor = base.Columns["DisplayExtendedMonitor"];
                this.columnDisplayExtendedMonitorNumber = base.Columns["DisplayExtendedMonitorNumber"];
                this.columnVoxarSaveOnExit = base.Columns["VoxarSaveOnExit"];
                this.columnPixelSize = base.Columns["PixelSize"];
                this.columnVoxarIntegrationOnExtendedMonitor = base.Columns["VoxarIntegrationOnExtendedMonitor"];
                this.columnOrthopaedicApplicationOnExtendedMonitor = base.Columns["OrthopaedicApplicationOnExtendedMonitor"];
                this.columnWebServicesCompression = base.Columns["WebServicesCompression"];
                this.columnResolutionSettings = base.Columns["ResolutionSettings"];
                this.columnSecurityAutomaticLogoffMins = base.Columns["SecurityAutomaticLogoffMins"];
                this.columnIsSmallButton = base.Columns["IsSmallButton"];
                this.columnEnableManualConfig = base.Columns["EnableManualConfig"];
                this.columnIsLargeButton = base.Columns["IsLargeButton"];
                this.columnBarCodeAction = base.Columns["BarCodeAction"];
                this.columnCacheSize = base.Columns["CacheSize"];
                this.columnCacheLocation = base.Columns["CacheLocation"];
                this.columnClearCacheOnLogout = base.Columns["ClearCacheOnLogout"];
                this.columnTheme = base.Columns["Theme"];
            }
            
            /// <summary>
            /// Creates the columns in a fixed order, which the ItemArray in AddStationConfigDataRow
            /// relies on. It then sets defaults, length limits and null rules.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                // MappingType.Element writes each column as a child element, not an attribute,
                // when the table is serialized to XML.
                this.columnMemoryAvailable = new global::System.Data.DataColumn("MemoryAvailable", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMemoryAvailable);
                this.columnMonitorListArea = new global::System.Data.DataColumn("MonitorListArea", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorListArea);
                this.columnMonitorImageAreaStarting = new global::System.Data.DataColumn("MonitorImageAreaStarting", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorImageAreaStarting);
                this.columnImageAreaNumMonitors = new global::System.Data.DataColumn("ImageAreaNumMonitors", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImageAreaNumMonitors);
                this.columnVideoCardDirectX = new global::System.Data.DataColumn("VideoCardDirectX", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVideoCardDirectX);
                this.columnVideoCardDisableDomeOptimization = new global::System.Data.DataColumn("VideoCardDisableDomeOptimization", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVideoCardDisableDomeOptimization);
                this.columnBarcodeField = new global::System.Data.DataColumn("BarcodeField", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarcodeField);
                this.columnBarcodeStartChar = new global::System.Data.DataColumn("BarcodeStartChar", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarcodeStartChar);
                this.columnBarcodeStopChar = new global::System.Data.DataColumn("BarcodeStopChar", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarcodeStopChar);
                this.columnTimingLogLevel = new global::System.Data.DataColumn("TimingLogLevel", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimingLogLevel);
                this.columnLogLevel = new global::System.Data.DataColumn("LogLevel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogLevel);
                this.columnImageViewerLogLevel = new global::System.Data.DataColumn("ImageViewerLogLevel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImageViewerLogLevel);
                this.columnAtAGlanceMode = new global::System.Data.DataColumn("AtAGlanceMode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAtAGlanceMode);
                this.columnVoiceDictationAvailable = new global::System.Data.DataColumn("VoiceDictationAvailable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVoiceDictationAvailable);
                this.columnUseIntegrationVoiceDictation = new global::System.Data.DataColumn("UseIntegrationVoiceDictation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseIntegrationVoiceDictation);
                this.columnMonitorCalibration = new global::System.Data.DataColumn("MonitorCalibration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorCalibration);
                this.columnMonitorCalibrationGammaValue1 = new global::System.Data.DataColumn("MonitorCalibrationGammaValue1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorCalibrationGammaValue1);
                this.columnMonitorCalibrationGammaValue2 = new global::System.Data.DataColumn("MonitorCalibrationGammaValue2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorCalibrationGammaValue2);
                this.columnMonitorCalibrationGammaValue3 = new global::System.Data.DataColumn("MonitorCalibrationGammaValue3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorCalibrationGammaValue3);
                this.columnMonitorCalibrationGammaValue4 = new global::System.Data.DataColumn("MonitorCalibrationGammaValue4", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMonitorCalibrationGammaValue4);
                this.columnDisplayExtendedMonitor = new global::System.Data.DataColumn("DisplayExtendedMonitor", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayExtendedMonitor);
                this.columnDisplayExtendedMonitorNumber = new global::System.Data.DataColumn("DisplayExtendedMonitorNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayExtendedMonitorNumber);
                this.columnVoxarSaveOnExit = new global::System.Data.DataColumn("VoxarSaveOnExit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVoxarSaveOnExit);
                this.columnPixelSize = new global::System.Data.DataColumn("PixelSize", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPixelSize);
                this.columnVoxarIntegrationOnExtendedMonitor = new global::System.Data.DataColumn("VoxarIntegrationOnExtendedMonitor", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVoxarIntegrationOnExtendedMonitor);
                this.columnOrthopaedicApplicationOnExtendedMonitor = new global::System.Data.DataColumn("OrthopaedicApplicationOnExtendedMonitor", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrthopaedicApplicationOnExtendedMonitor);
                this.columnWebServicesCompression = new global::System.Data.DataColumn("WebServicesCompression", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWebServicesCompression);
                this.columnResolutionSettings = new global::System.Data.DataColumn("ResolutionSettings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResolutionSettings);
                this.columnSecurityAutomaticLogoffMins = new global::System.Data.DataColumn("SecurityAutomaticLogoffMins", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityAutomaticLogoffMins);
                this.columnIsSmallButton = new global::System.Data.DataColumn("IsSmallButton", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSmallButton);
                this.columnEnableManualConfig = new global::System.Data.DataColumn("EnableManualConfig", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnableManualConfig);
                this.columnIsLargeButton = new global::System.Data.DataColumn("IsLargeButton", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsLargeButton);
                this.columnBarCodeAction = new global::System.Data.DataColumn("BarCodeAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarCodeAction);
                this.columnCacheSize = new global::System.Data.DataColumn("CacheSize", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCacheSize);
                this.columnCacheLocation = new global::System.Data.DataColumn("CacheLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCacheLocation);
                this.columnClearCacheOnLogout = new global::System.Data.DataColumn("ClearCacheOnLogout", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClearCacheOnLogout);
                this.columnTheme = new global::System.Data.DataColumn("Theme", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTheme);
                // Defaults are stored boxed with the column's own type, for example 100D for a
                // double and 0 for an int, which DefaultValue requires to match the column type.
                this.columnMemoryAvailable.DefaultValue = ((object)(100D));
                this.columnMonitorListArea.DefaultValue = ((object)(0));
                this.columnMonitorImageAreaStarting.DefaultValue = ((object)(0));
                this.columnImageAreaNumMonitors.DefaultValue = ((object)(1));
                this.columnVideoCardDirectX.DefaultValue = ((object)(4));
                this.columnVideoCardDisableDomeOptimization.DefaultValue = ((object)(true));
                this.columnBarcodeField.DefaultValue = ((object)("study.accession_number"));
                this.columnBarcodeStartChar.DefaultValue = ((object)("@"));
                // MaxLength 1 limits BarcodeStartChar to a single character; BarcodeStopChar gets
                // the same limit two lines below.
                this.columnBarcodeStartChar.MaxLength = 1;
                this.columnBarcodeStopChar.DefaultValue = ((object)("#"));
                this.columnBarcodeStopChar.MaxLength = 1;
                this.columnTimingLogLevel.DefaultValue = ((object)(0));
                this.columnLogLevel.DefaultValue = ((object)("Error"));
                this.columnImageViewerLogLevel.DefaultValue = ((object)("Error"));
                this.columnAtAGlanceMode.DefaultValue = ((object)("On"));
                this.columnVoiceDictationAvailable.DefaultValue = ((object)(true));
                this.columnUseIntegrationVoiceDictation.DefaultValue = ((object)(true));
                this.columnMonitorCalibration.DefaultValue = ((object)("Nema"));
                this.columnMonitorCalibrationGammaValue1.DefaultValue = ((object)(2.2));
                this.columnMonitorCalibrationGammaValue2.DefaultValue = ((object)(2.2));
                this.columnMonitorCalibrationGammaValue3.DefaultValue = ((object)(2.2));
                this.columnMonitorCalibrationGammaValue4.DefaultValue = ((object)(2.2));
                this.columnDisplayExtendedMonitor.DefaultValue = ((object)(false));
                this.columnDisplayExtendedMonitorNumber.DefaultValue = ((object)(0));
                this.columnVoxarSaveOnExit.DefaultValue = ((object)(true));
                this.columnPixelSize.DefaultValue = ((object)(0D));
                this.columnVoxarIntegrationOnExtendedMonitor.DefaultValue = ((object)(false));
                this.columnOrthopaedicApplicationOnExtendedMonitor.DefaultValue = ((object)(false));
                this.columnWebServicesCompression.DefaultValue = ((object)(true));
                // ResolutionSettings and CacheLocation default to the empty string, which is also
                // what their getters return on DBNull.
                this.columnResolutionSettings.DefaultValue = ((object)(""));
                this.columnSecurityAutomaticLogoffMins.DefaultValue = ((object)(20));
                // IsSmallButton rejects DBNull. Its default of true keeps new rows valid without
                // an explicit value.
                this.columnIsSmallButton.AllowDBNull = false;
                this.columnIsSmallButton.DefaultValue = ((object)(true));
                this.columnEnableManualConfig.DefaultValue = ((object)(false));
                this.columnCacheSize.DefaultValue = ((object)("5 GB"));
                this.columnCacheLocation.DefaultValue = ((object)(""));
                // ClearCacheOnLogout rejects DBNull. Its default of false keeps new rows valid.
                this.columnClearCacheOnLogout.AllowDBNull = false;
                this.columnClearCacheOnLogout.DefaultValue = ((object)(false));
            }
            
            /// <summary>
            /// Returns a detached row pre-filled with the column defaults. It is not part of the
            /// table until it is passed to AddStationConfigDataRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataRow NewStationConfigDataRow() {
                return ((StationConfigDataRow)(this.NewRow()));
            }
            
            /// <summary>
            /// Called by the base NewRow, so every row this table creates is a
            /// StationConfigDataRow. The casts in NewStationConfigDataRow and the indexer depend on
            /// this.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StationConfigDataRow(builder);
            }
            
            /// <summary>
            /// Tells the base class which row type this table produces.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(StationConfigDataRow);
            }
            
            /// <summary>
            /// Base handlers run first, then the typed event fires with the typed row and the
            /// action, for example Change after a property setter or Add after a row is added.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.StationConfigDataRowChanged != null)) {
                    this.StationConfigDataRowChanged(this, new StationConfigDataRowChangeEvent(((StationConfigDataRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Base handlers run first, then the typed changing event fires before the change is
            /// committed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.StationConfigDataRowChanging != null)) {
                    this.StationConfigDataRowChanging(this, new StationConfigDataRowChangeEvent(((StationConfigDataRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Typed notification that follows a deletion, raised after the base handlers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.StationConfigDataRowDeleted != null)) {
                    this.StationConfigDataRowDeleted(this, new StationConfigDataRowChangeEvent(((StationConfigDataRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Typed notification that precedes a deletion, raised after the base handlers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.StationConfigDataRowDeleting != null)) {
                    this.StationConfigDataRowDeleting(this, new StationConfigDataRowChangeEvent(((StationConfigDataRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove takes the row out of the table entirely instead of only marking it
            /// Deleted, so no pending deletion is left behind for it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveStationConfigDataRow(StationConfigDataRow row) {
                this.Rows.Remove(row);
            }
            
            /// <summary>
            /// XmlSchemaProvider method for the table on its own. It describes the element as an
            /// optional inline schema followed by diffgram content, and registers the dataset
            /// schema in xs in the same add-if-absent way as GetTypedDataSetSchema.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                StationConfig ds = new StationConfig();
                // First particle: zero or more elements from the XML Schema namespace, processed
                // laxly, which allows an inline schema.
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                // Second particle: content in the diffgram namespace, which must appear (MinOccurs
                // 1).
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                // Fixed attributes record the dataset namespace and the typed table's class name
                // on the complex type.
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "StationConfigDataDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // Same byte-for-byte search as in GetTypedDataSetSchema. A match returns early and
                // skips adding the schema.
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
                                // Stops at the first differing byte or at the end of s1, and an
                                // early return follows only when s1's position has reached its
                                // length.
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
                        // Both streams are closed whichever way the try block exits.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // No identical schema was found, so the dataset schema is added to the set.
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class StationConfigDataRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Typed owner table, cached once at construction. Every property reads its column
            /// reference from it.
            /// </summary>
            private StationConfigDataDataTable tableStationConfigData;

            /// <summary>
            /// Rows are created through the table's NewRowFromBuilder, so this.Table is already the
            /// typed table when the cast runs.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StationConfigDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableStationConfigData = ((StationConfigDataDataTable)(this.Table));
            }
            
            /// <summary>
            /// A DBNull cell reads as -1 here, even though new rows start at the column default of
            /// 100. A reader can therefore tell a cleared value from the default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double MemoryAvailable {
                get {
                    if (this.IsMemoryAvailableNull()) {
                        return ((double)(-1D));
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.MemoryAvailableColumn]));
                    }
                }
                // Setters assign through the DataRow indexer. The column checks the value, and for
                // an attached row the table's changing and changed events fire with
                // DataRowAction.Change.
                set {
                    this[this.tableStationConfigData.MemoryAvailableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MonitorListArea {
                get {
                    if (this.IsMonitorListAreaNull()) {
                        return ((int)(0));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.MonitorListAreaColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorListAreaColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MonitorImageAreaStarting {
                get {
                    if (this.IsMonitorImageAreaStartingNull()) {
                        return ((int)(0));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.MonitorImageAreaStartingColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorImageAreaStartingColumn] = value;
                }
            }
            
            /// <summary>
            /// Reads 1 on DBNull, matching the column default, so a cleared value and an untouched
            /// new row look the same to callers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ImageAreaNumMonitors {
                get {
                    if (this.IsImageAreaNumMonitorsNull()) {
                        return ((int)(1));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.ImageAreaNumMonitorsColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.ImageAreaNumMonitorsColumn] = value;
                }
            }
            
            /// <summary>
            /// Falls back to 4 on DBNull, the same value as the column default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VideoCardDirectX {
                get {
                    if (this.IsVideoCardDirectXNull()) {
                        return ((int)(4));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.VideoCardDirectXColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.VideoCardDirectXColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool VideoCardDisableDomeOptimization {
                get {
                    if (this.IsVideoCardDisableDomeOptimizationNull()) {
                        return ((bool)(true));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.VideoCardDisableDomeOptimizationColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.VideoCardDisableDomeOptimizationColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull cell reads as the same field path used as the column default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BarcodeField {
                get {
                    if (this.IsBarcodeFieldNull()) {
                        return "study.accession_number";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.BarcodeFieldColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.BarcodeFieldColumn] = value;
                }
            }
            
            /// <summary>
            /// The DBNull fallback is "@". A stored value is at most one character because of the
            /// column's MaxLength.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BarcodeStartChar {
                get {
                    if (this.IsBarcodeStartCharNull()) {
                        return "@";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.BarcodeStartCharColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.BarcodeStartCharColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BarcodeStopChar {
                get {
                    if (this.IsBarcodeStopCharNull()) {
                        return "#";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.BarcodeStopCharColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.BarcodeStopCharColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int TimingLogLevel {
                get {
                    if (this.IsTimingLogLevelNull()) {
                        return ((int)(0));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.TimingLogLevelColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.TimingLogLevelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LogLevel {
                get {
                    if (this.IsLogLevelNull()) {
                        return "Error";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.LogLevelColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.LogLevelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ImageViewerLogLevel {
                get {
                    if (this.IsImageViewerLogLevelNull()) {
                        return "Error";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.ImageViewerLogLevelColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.ImageViewerLogLevelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AtAGlanceMode {
                get {
                    if (this.IsAtAGlanceModeNull()) {
                        return "On";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.AtAGlanceModeColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.AtAGlanceModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool VoiceDictationAvailable {
                get {
                    if (this.IsVoiceDictationAvailableNull()) {
                        return ((bool)(true));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.VoiceDictationAvailableColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.VoiceDictationAvailableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool UseIntegrationVoiceDictation {
                get {
                    if (this.IsUseIntegrationVoiceDictationNull()) {
                        return ((bool)(true));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.UseIntegrationVoiceDictationColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.UseIntegrationVoiceDictationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MonitorCalibration {
                get {
                    if (this.IsMonitorCalibrationNull()) {
                        return "Nema";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.MonitorCalibrationColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorCalibrationColumn] = value;
                }
            }
            
            /// <summary>
            /// Each of the four gamma getters falls back to 2.2 when its cell is DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double MonitorCalibrationGammaValue1 {
                get {
                    if (this.IsMonitorCalibrationGammaValue1Null()) {
                        return 2.2D;
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.MonitorCalibrationGammaValue1Column]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorCalibrationGammaValue1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double MonitorCalibrationGammaValue2 {
                get {
                    if (this.IsMonitorCalibrationGammaValue2Null()) {
                        return 2.2D;
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.MonitorCalibrationGammaValue2Column]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorCalibrationGammaValue2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double MonitorCalibrationGammaValue3 {
                get {
                    if (this.IsMonitorCalibrationGammaValue3Null()) {
                        return 2.2D;
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.MonitorCalibrationGammaValue3Column]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorCalibrationGammaValue3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double MonitorCalibrationGammaValue4 {
                get {
                    if (this.IsMonitorCalibrationGammaValue4Null()) {
                        return 2.2D;
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.MonitorCalibrationGammaValue4Column]));
                    }
                }
                set {
                    this[this.tableStationConfigData.MonitorCalibrationGammaValue4Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DisplayExtendedMonitor {
                get {
                    if (this.IsDisplayExtendedMonitorNull()) {
                        return ((bool)(false));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.DisplayExtendedMonitorColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.DisplayExtendedMonitorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DisplayExtendedMonitorNumber {
                get {
                    if (this.IsDisplayExtendedMonitorNumberNull()) {
                        return ((int)(0));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.DisplayExtendedMonitorNumberColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.DisplayExtendedMonitorNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool VoxarSaveOnExit {
                get {
                    if (this.IsVoxarSaveOnExitNull()) {
                        return ((bool)(true));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.VoxarSaveOnExitColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.VoxarSaveOnExitColumn] = value;
                }
            }
            
            /// <summary>
            /// Falls back to 0 on DBNull, the same value as the column default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double PixelSize {
                get {
                    if (this.IsPixelSizeNull()) {
                        return ((double)(0D));
                    }
                    else {
                        return ((double)(this[this.tableStationConfigData.PixelSizeColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.PixelSizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool VoxarIntegrationOnExtendedMonitor {
                get {
                    if (this.IsVoxarIntegrationOnExtendedMonitorNull()) {
                        return ((bool)(false));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.VoxarIntegrationOnExtendedMonitorColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.VoxarIntegrationOnExtendedMonitorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool OrthopaedicApplicationOnExtendedMonitor {
                get {
                    if (this.IsOrthopaedicApplicationOnExtendedMonitorNull()) {
                        return ((bool)(false));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.OrthopaedicApplicationOnExtendedMonitorColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.OrthopaedicApplicationOnExtendedMonitorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool WebServicesCompression {
                get {
                    if (this.IsWebServicesCompressionNull()) {
                        return ((bool)(true));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.WebServicesCompressionColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.WebServicesCompressionColumn] = value;
                }
            }
            
            /// <summary>
            /// Falls back to the empty string on DBNull, so callers never receive null from this
            /// property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ResolutionSettings {
                get {
                    if (this.IsResolutionSettingsNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.ResolutionSettingsColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.ResolutionSettingsColumn] = value;
                }
            }
            
            /// <summary>
            /// Falls back to 20 on DBNull, matching the column default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SecurityAutomaticLogoffMins {
                get {
                    if (this.IsSecurityAutomaticLogoffMinsNull()) {
                        return ((int)(20));
                    }
                    else {
                        return ((int)(this[this.tableStationConfigData.SecurityAutomaticLogoffMinsColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.SecurityAutomaticLogoffMinsColumn] = value;
                }
            }
            
            /// <summary>
            /// No DBNull check, because the column rejects DBNull and defaults to true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSmallButton {
                get {
                    return ((bool)(this[this.tableStationConfigData.IsSmallButtonColumn]));
                }
                set {
                    this[this.tableStationConfigData.IsSmallButtonColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool EnableManualConfig {
                get {
                    if (this.IsEnableManualConfigNull()) {
                        return ((bool)(false));
                    }
                    else {
                        return ((bool)(this[this.tableStationConfigData.EnableManualConfigColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.EnableManualConfigColumn] = value;
                }
            }
            
            /// <summary>
            /// There is no fallback. Casting a DBNull cell to bool throws InvalidCastException,
            /// which is rethrown as StrongTypingException, so callers should test
            /// IsIsLargeButtonNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLargeButton {
                get {
                    try {
                        return ((bool)(this[this.tableStationConfigData.IsLargeButtonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsLargeButton\' in table \'StationConfigData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationConfigData.IsLargeButtonColumn] = value;
                }
            }
            
            /// <summary>
            /// Casting DBNull to string also throws InvalidCastException, so an unset cell surfaces
            /// as StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BarCodeAction {
                get {
                    try {
                        return ((string)(this[this.tableStationConfigData.BarCodeActionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BarCodeAction\' in table \'StationConfigData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationConfigData.BarCodeActionColumn] = value;
                }
            }
            
            /// <summary>
            /// On DBNull this returns String.Empty, not the "5 GB" column default. After
            /// SetCacheSizeNull, for example, CacheSize reads "".
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CacheSize {
                get {
                    if (this.IsCacheSizeNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.CacheSizeColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.CacheSizeColumn] = value;
                }
            }
            
            /// <summary>
            /// Falls back to String.Empty on DBNull, the same as its column default.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CacheLocation {
                get {
                    if (this.IsCacheLocationNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableStationConfigData.CacheLocationColumn]));
                    }
                }
                set {
                    this[this.tableStationConfigData.CacheLocationColumn] = value;
                }
            }
            
            /// <summary>
            /// No DBNull check, because the column rejects DBNull and defaults to false.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ClearCacheOnLogout {
                get {
                    return ((bool)(this[this.tableStationConfigData.ClearCacheOnLogoutColumn]));
                }
                set {
                    this[this.tableStationConfigData.ClearCacheOnLogoutColumn] = value;
                }
            }
            
            /// <summary>
            /// No default and no fallback. Reading it before assignment throws
            /// StrongTypingException; IsThemeNull tests for that case.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Theme {
                get {
                    try {
                        return ((string)(this[this.tableStationConfigData.ThemeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Theme\' in table \'StationConfigData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStationConfigData.ThemeColumn] = value;
                }
            }
            
            /// <summary>
            /// The IsXNull and SetXNull pairs below test or store DBNull in one column. The
            /// matching property getters turn DBNull into their fallback or, for the three columns
            /// without one, into an exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMemoryAvailableNull() {
                return this.IsNull(this.tableStationConfigData.MemoryAvailableColumn);
            }
            
            /// <summary>
            /// Stores DBNull, after which MemoryAvailable reads -1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMemoryAvailableNull() {
                this[this.tableStationConfigData.MemoryAvailableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorListAreaNull() {
                return this.IsNull(this.tableStationConfigData.MonitorListAreaColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorListAreaNull() {
                this[this.tableStationConfigData.MonitorListAreaColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorImageAreaStartingNull() {
                return this.IsNull(this.tableStationConfigData.MonitorImageAreaStartingColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorImageAreaStartingNull() {
                this[this.tableStationConfigData.MonitorImageAreaStartingColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImageAreaNumMonitorsNull() {
                return this.IsNull(this.tableStationConfigData.ImageAreaNumMonitorsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImageAreaNumMonitorsNull() {
                this[this.tableStationConfigData.ImageAreaNumMonitorsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVideoCardDirectXNull() {
                return this.IsNull(this.tableStationConfigData.VideoCardDirectXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVideoCardDirectXNull() {
                this[this.tableStationConfigData.VideoCardDirectXColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVideoCardDisableDomeOptimizationNull() {
                return this.IsNull(this.tableStationConfigData.VideoCardDisableDomeOptimizationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVideoCardDisableDomeOptimizationNull() {
                this[this.tableStationConfigData.VideoCardDisableDomeOptimizationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBarcodeFieldNull() {
                return this.IsNull(this.tableStationConfigData.BarcodeFieldColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBarcodeFieldNull() {
                this[this.tableStationConfigData.BarcodeFieldColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBarcodeStartCharNull() {
                return this.IsNull(this.tableStationConfigData.BarcodeStartCharColumn);
            }
            
            /// <summary>
            /// Stores DBNull, after which BarcodeStartChar reads "@".
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBarcodeStartCharNull() {
                this[this.tableStationConfigData.BarcodeStartCharColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBarcodeStopCharNull() {
                return this.IsNull(this.tableStationConfigData.BarcodeStopCharColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBarcodeStopCharNull() {
                this[this.tableStationConfigData.BarcodeStopCharColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimingLogLevelNull() {
                return this.IsNull(this.tableStationConfigData.TimingLogLevelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimingLogLevelNull() {
                this[this.tableStationConfigData.TimingLogLevelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLogLevelNull() {
                return this.IsNull(this.tableStationConfigData.LogLevelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLogLevelNull() {
                this[this.tableStationConfigData.LogLevelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImageViewerLogLevelNull() {
                return this.IsNull(this.tableStationConfigData.ImageViewerLogLevelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImageViewerLogLevelNull() {
                this[this.tableStationConfigData.ImageViewerLogLevelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAtAGlanceModeNull() {
                return this.IsNull(this.tableStationConfigData.AtAGlanceModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAtAGlanceModeNull() {
                this[this.tableStationConfigData.AtAGlanceModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVoiceDictationAvailableNull() {
                return this.IsNull(this.tableStationConfigData.VoiceDictationAvailableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVoiceDictationAvailableNull() {
                this[this.tableStationConfigData.VoiceDictationAvailableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUseIntegrationVoiceDictationNull() {
                return this.IsNull(this.tableStationConfigData.UseIntegrationVoiceDictationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUseIntegrationVoiceDictationNull() {
                this[this.tableStationConfigData.UseIntegrationVoiceDictationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorCalibrationNull() {
                return this.IsNull(this.tableStationConfigData.MonitorCalibrationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorCalibrationNull() {
                this[this.tableStationConfigData.MonitorCalibrationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorCalibrationGammaValue1Null() {
                return this.IsNull(this.tableStationConfigData.MonitorCalibrationGammaValue1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorCalibrationGammaValue1Null() {
                this[this.tableStationConfigData.MonitorCalibrationGammaValue1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorCalibrationGammaValue2Null() {
                return this.IsNull(this.tableStationConfigData.MonitorCalibrationGammaValue2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorCalibrationGammaValue2Null() {
                this[this.tableStationConfigData.MonitorCalibrationGammaValue2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorCalibrationGammaValue3Null() {
                return this.IsNull(this.tableStationConfigData.MonitorCalibrationGammaValue3Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorCalibrationGammaValue3Null() {
                this[this.tableStationConfigData.MonitorCalibrationGammaValue3Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMonitorCalibrationGammaValue4Null() {
                return this.IsNull(this.tableStationConfigData.MonitorCalibrationGammaValue4Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMonitorCalibrationGammaValue4Null() {
                this[this.tableStationConfigData.MonitorCalibrationGammaValue4Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayExtendedMonitorNull() {
                return this.IsNull(this.tableStationConfigData.DisplayExtendedMonitorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayExtendedMonitorNull() {
                this[this.tableStationConfigData.DisplayExtendedMonitorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayExtendedMonitorNumberNull() {
                return this.IsNull(this.tableStationConfigData.DisplayExtendedMonitorNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayExtendedMonitorNumberNull() {
                this[this.tableStationConfigData.DisplayExtendedMonitorNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVoxarSaveOnExitNull() {
                return this.IsNull(this.tableStationConfigData.VoxarSaveOnExitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVoxarSaveOnExitNull() {
                this[this.tableStationConfigData.VoxarSaveOnExitColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPixelSizeNull() {
                return this.IsNull(this.tableStationConfigData.PixelSizeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPixelSizeNull() {
                this[this.tableStationConfigData.PixelSizeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVoxarIntegrationOnExtendedMonitorNull() {
                return this.IsNull(this.tableStationConfigData.VoxarIntegrationOnExtendedMonitorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVoxarIntegrationOnExtendedMonitorNull() {
                this[this.tableStationConfigData.VoxarIntegrationOnExtendedMonitorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrthopaedicApplicationOnExtendedMonitorNull() {
                return this.IsNull(this.tableStationConfigData.OrthopaedicApplicationOnExtendedMonitorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrthopaedicApplicationOnExtendedMonitorNull() {
                this[this.tableStationConfigData.OrthopaedicApplicationOnExtendedMonitorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWebServicesCompressionNull() {
                return this.IsNull(this.tableStationConfigData.WebServicesCompressionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWebServicesCompressionNull() {
                this[this.tableStationConfigData.WebServicesCompressionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResolutionSettingsNull() {
                return this.IsNull(this.tableStationConfigData.ResolutionSettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResolutionSettingsNull() {
                this[this.tableStationConfigData.ResolutionSettingsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSecurityAutomaticLogoffMinsNull() {
                return this.IsNull(this.tableStationConfigData.SecurityAutomaticLogoffMinsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSecurityAutomaticLogoffMinsNull() {
                this[this.tableStationConfigData.SecurityAutomaticLogoffMinsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEnableManualConfigNull() {
                return this.IsNull(this.tableStationConfigData.EnableManualConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEnableManualConfigNull() {
                this[this.tableStationConfigData.EnableManualConfigColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The only safe check before reading IsLargeButton, whose getter throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsLargeButtonNull() {
                return this.IsNull(this.tableStationConfigData.IsLargeButtonColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsLargeButtonNull() {
                this[this.tableStationConfigData.IsLargeButtonColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Lets callers avoid the StrongTypingException that BarCodeAction throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBarCodeActionNull() {
                return this.IsNull(this.tableStationConfigData.BarCodeActionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBarCodeActionNull() {
                this[this.tableStationConfigData.BarCodeActionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCacheSizeNull() {
                return this.IsNull(this.tableStationConfigData.CacheSizeColumn);
            }
            
            /// <summary>
            /// Stores DBNull, after which CacheSize reads the empty string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCacheSizeNull() {
                this[this.tableStationConfigData.CacheSizeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCacheLocationNull() {
                return this.IsNull(this.tableStationConfigData.CacheLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCacheLocationNull() {
                this[this.tableStationConfigData.CacheLocationColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Lets callers avoid the StrongTypingException that Theme throws on DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsThemeNull() {
                return this.IsNull(this.tableStationConfigData.ThemeColumn);
            }
            
            /// <summary>
            /// Puts Theme back into its initial state for a new row, in which reading it throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetThemeNull() {
                this[this.tableStationConfigData.ThemeColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        /// Event arguments for the four typed row events, carrying the affected row and the
        /// DataRowAction that the base event reported.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public class StationConfigDataRowChangeEvent : global::System.EventArgs {
            
            private StationConfigDataRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Stores the values as given; the table's On* overrides pass e.Row cast to the typed
            /// row, together with e.Action.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataRowChangeEvent(StationConfigDataRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The row that the event concerns. During the deletion events it may already be marked
            /// Deleted, and then its cell values cannot be read as current values.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public StationConfigDataRow Row {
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
