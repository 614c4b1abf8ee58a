/*
 * Holds the editable state behind the station configuration pages and moves it between the server
 * and the page bindings. Initialize must run before any agent call. A caller then sets
 * CurrentStationEntity and calls LoadItem, which fetches the entity again, parses its XML into
 * typed data sets, raises every change event so bound pages refresh, and snapshots the loaded XML.
 * Setters write straight into the first row of the relevant data set and drive IsModified.
 * SaveItem serializes the rows back, compares them with the snapshot to set IsConfigured, and
 * sends the entity through the agent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Text;
using System.Xml;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The configuration of the station (or station container) selected in the station
    /// navigator, as the details pages show and edit it. The station entity keeps it as XML: the
    /// common settings (StationConfig, CommonConfigXml), the station's own devices and serial
    /// dictation settings (StationCustomData, StationConfigXml) and the container's settings with
    /// its services and storage groups (StationContainerCustomData, StationContainerConfigXml).
    /// LoadItem reads them, the properties change them (raising their Changed events and marking
    /// the model modified), SaveItem writes them back through the station agent.
    /// </summary>
    public class StationConfigDetailsModel : BaseModel, IPerformancePageViewModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StationConfigDetailsModel");

        /// <summary>
        /// Separators of the stored resolution text: the text is split on ';' into pairs and each
        /// pair on '='. For example, "CT=2;MR=1;" reads as CT with 2 and MR with 1.
        /// </summary>
        private const char ResolutionSeparator = ';';
        private const char ResolutionValueSeparator = '=';

        #region Delegates and events

        public delegate void NewItemLoadedEvent(object sender);
        public delegate void ModifiedFlagChangedEvent(object sender, bool modifiedFlag);
        public delegate void StationContainerStorageGroupDataChangedEvent(object sender);
        public delegate void StationContainerGlobalAeIdChangedDelegate(object sender);
        public delegate void StationContainerWadoUrlChangedDelegate(object sender);
        public delegate void ThemeChangedDelegate(object sender);
        public delegate void EnableStationConfigurationChangedDelegate(object sender);

        /// <summary>
        /// These events take only the sender. RaiseAllChanged raises them after each load, with
        /// newItemLoadedEvent last; the matching setters raise them too. modifiedFlagChangedEvent
        /// fires only when IsModified actually flips.
        /// </summary>
        public event NewItemLoadedEvent newItemLoadedEvent;
        public event ModifiedFlagChangedEvent modifiedFlagChangedEvent;
        public event StationContainerStorageGroupDataChangedEvent stationContainerStorageGroupDataChangedEvent;
        public event StationContainerGlobalAeIdChangedDelegate stationContainerGlobalAeIdChangedEvent;
        public event StationContainerWadoUrlChangedDelegate stationContainerWadoUrlChangedEvent;
        public event ThemeChangedDelegate themeChanged;
        public event EnableStationConfigurationChangedDelegate enableStationConfigurationChanged;

        /// <summary>
        /// Each of these events is raised with EventArgs.Empty, both by its setter and again by
        /// RaiseAllChanged on every load, so handlers re-read the property instead of relying on
        /// arguments.
        /// </summary>
        public event EventHandler BarCodeFieldChanged;
        public event EventHandler BarCodeActionChanged;
        public event EventHandler ButtonSizeChanged;
        public event EventHandler EnableManualConfigChanged;
        public event EventHandler DisplayAreaNumberOfMonitorsChanged;
        public event EventHandler DisplayAreaMemoryAvailableChanged;
        public event EventHandler MonitorCalibrationChanged;
        public event EventHandler LogLevelChanged;
        public event EventHandler ImageViewerLogLevelChanged;
        public event EventHandler TimingLogLevelChanged;
        public event EventHandler JlCooperComPortChanged;
        public event EventHandler SerialDictationSystemComPortChanged;
        public event EventHandler ResolutionSettingChanged;
        public event EventHandler CacheLocationChanged;
        public event EventHandler CacheSizeChanged;
        public event EventHandler ClearCacheOnLogoutChanged;

        #endregion

        /// <summary>
        /// Every server call goes through this agent; Initialize must have run so that its service
        /// proxies exist.
        /// </summary>
        private readonly StationConfigAgent agent;
        /// <summary>
        /// Replaced by LoadItem on each load; Common and Custom read only row 0 of these data sets.
        /// </summary>
        private StationConfig stationConfig = new StationConfig();
        private StationCustomData stationCustomData = new StationCustomData();
        /// <summary>
        /// Unlike the two above, this data set is cleared and refilled on load rather than
        /// replaced, so a reference obtained through StationContainerData stays valid across loads.
        /// </summary>
        private StationContainerCustomData stationContainerData = new StationContainerCustomData();
        private readonly StoragePointsData storagePointsData = new StoragePointsData();
        /// <summary>
        /// An unfiltered view over every storage group row until PopulateImageAccessData narrows it
        /// to the current cluster; LoadItem makes it unfiltered again.
        /// </summary>
        private DataView storageGroups;
        /// <summary>
        /// Created lazily on the first read of ResolutionSettings and kept across loads, so the
        /// page keeps the same item objects; loads only rewrite their selected values.
        /// </summary>
        private Hashtable resolutionSettings;
        private bool isModified;
        /// <summary>
        /// Snapshots taken at load and save, so ImageViewerLogLeveChanged and TimingLogLeveChanged
        /// can tell whether these levels differ from what the server holds.
        /// </summary>
        private string loadedImageViewerLogLevel;
        private int loadedTimingLogLevel;
        /// <summary>
        /// The workstation accelerator values live only in these fields and not in any XML data
        /// set, so SaveItem does not store them and LoadItem does not reset them.
        /// </summary>
        private string cacheLocation;
        private string cacheSize;
        private bool clearCacheOnLogout;
        /// <summary>
        /// Written only through NewStationContainerAeTitle and read only in SaveItem.
        /// </summary>
        private string newStationContainerAeTitle;
        /// <summary>
        /// The three XML strings as loaded, joined in one fixed order; SaveItem joins the new
        /// strings in the same order and compares the result with this.
        /// </summary>
        private string loadedXml;

        public StationConfigDetailsModel(StationConfigAgent stationConfigAgent)
        {
            agent = stationConfigAgent;
            // A view exists from construction, so bindings made before the first load have
            // something to attach to; LoadItem replaces it.
            storageGroups = new DataView(stationContainerData.StorageGroup);
            // Each item pairs a localized label with the value stored in the configuration; pages
            // find the stored value's position with FindDataSourceIndex.
            BarCodeFieldDataSource = new ArrayList
            {
                new ConfigListItem(LR.GetString("LR_ACCESSION_NUMBER"), "study.accession_number"),
                new ConfigListItem(LR.GetString("LR_PATIENT_ID"), "patient.patient_id")
            };
            // The actions the application reads from the station (ApplicationModel), by their names.
            BarCodeActionDataSource = new ArrayList
            {
                new ConfigListItem(LR.GetString("LR_STUDY_ID"), BarCodeActions.StudyID.ToString()),
                new ConfigListItem(LR.GetString("LR_ACCESSION_NUMBER"), BarCodeActions.AccessionNumber.ToString()),
                new ConfigListItem(LR.GetString("LR_STUDY_UID"), BarCodeActions.StudyUid.ToString()),
                new ConfigListItem(LR.GetString("LR_ORDER_ID"), BarCodeActions.OrderID.ToString()),
                new ConfigListItem(LR.GetString("LR_ORDER_REFERENCE"), BarCodeActions.OrderReference.ToString())
            };
            MonitorCalibrationDataSource = new ArrayList
            {
                new ConfigListItem(LR.GetString("LR_NEMA"), "Nema"),
                new ConfigListItem(LR.GetString("LR_GAMMA"), "Gamma")
            };
            // Each call builds a new list, so the two combo boxes get separate list objects and do
            // not share one binding position.
            LogLevelDataSource = LogLevels();
            ImageViewerLogLevelDataSource = LogLevels();
            // Timing levels store ints (0, 1, 2), unlike the string values of the other log level
            // lists, to match the int TimingLogLevel property.
            TimingLogLevelDataSource = new ArrayList
            {
                new ConfigListItem(LR.GetString("LR_OFF"), 0),
                new ConfigListItem(LR.GetString("LR_ON"), 1),
                new ConfigListItem(LR.GetString("LR_DETAILED"), 2)
            };
            // A generic list rather than an ArrayList, so RaisePrefetchDispositionChanged can
            // search it with FindIndex.
            PrefetchDispositionDataSource = new List<ConfigListItem>
            {
                new ConfigListItem(LR.GetString("LR_PREFETCH_KEEP"), "Keep"),
                new ConfigListItem(LR.GetString("LR_PREFETCH_DISCARD"), "Discard")
            };
            DisplayAreaNumMonitorsDataSource = new ArrayList();
            // Offers 1 through 8 monitors, each stored as an int value.
            for (int monitors = 1; monitors <= 8; monitors++)
            {
                DisplayAreaNumMonitorsDataSource.Add(new ConfigListItem(monitors.ToString(), monitors));
            }
        }

        private static ArrayList LogLevels()
        {
            ArrayList levels = new ArrayList();
            // The label key is built from the upper-cased name, so "Warn" looks up
            // LR_LOG_LEVEL_WARN, while the stored value keeps the original casing.
            foreach (string level in new[] { "Debug", "Info", "Warn", "Error", "Fatal" })
            {
                levels.Add(new ConfigListItem(LR.GetString("LR_LOG_LEVEL_" + level.ToUpperInvariant()), level));
            }
            return levels;
        }

        #region Item handling

        /// <summary>
        /// The station entity being configured; LoadItem reads it.
        /// </summary>
        public StationEntity CurrentStationEntity { get; set; }

        public string NodeID
        {
            // The entity's DataSrcName serves as the node id; it is null until an entity is set,
            // which IsCurrentStation relies on.
            get { return CurrentStationEntity == null ? null : CurrentStationEntity.DataSrcName; }
        }

        public bool IsDiscardingChanges { get; set; }

        /// <summary>
        /// Cleared by LoadItem and SaveItem; nothing in this class sets it to true.
        /// </summary>
        public bool IsStorageGroupModified { get; set; }

        /// <summary>
        /// Gates PopulateServicesAccessList; this class never sets it, so the caller must.
        /// </summary>
        public bool LoadServicesAccessData { get; set; }

        /// <summary>
        /// Gates PopulateImageAccessData in the same way.
        /// </summary>
        public bool LoadImageAccessData { get; set; }

        /// <summary>
        /// True when something was changed since the item was loaded or saved. The values the pages bind mark it only
        /// when they differ: a binding stores its control's value again each time the control is validated (under Mono,
        /// closing the window validates every control), and a node shown unchanged is not modified by that.
        /// </summary>
        public bool IsModified
        {
            get { return isModified; }
            set
            {
                // Only real transitions raise modifiedFlagChangedEvent, so setters can assign true
                // repeatedly without notifying listeners each time.
                if (isModified != value)
                {
                    isModified = value;
                    if (modifiedFlagChangedEvent != null)
                    {
                        modifiedFlagChangedEvent(this, isModified);
                    }
                }
            }
        }

        public void Initialize()
        {
            // Creates the agent's service proxies; it must run before LoadItem, SaveItem or either
            // Populate method.
            agent.Initialize();
        }

        public override void ShutDown()
        {
            // Without an entity, NodeID is null and the identity properties return empty strings
            // until a new entity is set.
            CurrentStationEntity = null;
            base.ShutDown();
        }

        /// <summary>
        /// Reads the current station entity's configuration, as the server keeps it (the navigator's entity names the
        /// node only); missing parts get their defaults.
        /// </summary>
        public bool LoadItem()
        {
            StationEntity entity = CurrentStationEntity;
            if (entity == null)
            {
                log.Debug("LoadItem(): no station entity to load");
                return false;
            }
            try
            {
                // The navigator's entity is replaced by a fresh one fetched by DataSrcName.
                // CurrentStationEntity is assigned before any parsing, so a later parse failure
                // still leaves the fresh entity current.
                entity = CurrentStationEntity = agent.GetStation(entity.DataSrcName);
                // A new StationConfig each time keeps values of the previously loaded station from
                // carrying over when this one has no common XML.
                stationConfig = new StationConfig();
                if (!string.IsNullOrEmpty(entity.CommonConfigXml))
                {
                    stationConfig.XmlString = entity.CommonConfigXml;
                }
                // Missing or empty XML yields one default row, so Common and the page bindings
                // always find row 0.
                if (stationConfig.StationConfigData.Count == 0)
                {
                    stationConfig.StationConfigData.Add(new StationConfigEntity());
                }

                stationCustomData = new StationCustomData();
                if (!string.IsNullOrEmpty(entity.StationConfigXml))
                {
                    stationCustomData.XmlString = entity.StationConfigXml;
                }
                if (stationCustomData.StationCustom.Count == 0)
                {
                    stationCustomData.StationCustom.Add(new StationCustomEntity());
                }

                // Cleared rather than replaced (see the field); ReadXml then refills the same data
                // set from the container XML.
                stationContainerData.Clear();
                if (!string.IsNullOrEmpty(entity.StationContainerConfigXml))
                {
                    stationContainerData.ReadXml(new XmlTextReader(new System.IO.StringReader(entity.StationContainerConfigXml)));
                }
                if (stationContainerData.StationContainerCustom.Count == 0)
                {
                    stationContainerData.StationContainerCustom.AddStationContainerCustomRow(stationContainerData.StationContainerCustom.NewStationContainerCustomRow());
                }
                // AcceptChanges marks the loaded rows unchanged, so afterwards row states reflect
                // only the edits made in the pages.
                stationContainerData.AcceptChanges();
                // The view is rebuilt over the refilled table without a cluster filter.
                storageGroups = new DataView(stationContainerData.StorageGroup);
            }
            catch (Exception e)
            {
                log.Error("LoadItem(): the configuration of " + entity.DataSrcName + " could not be read", e);
                return false;
            }

            // The resolution page keeps the items it was given first: the station loaded sets its choices into them.
            if (resolutionSettings != null)
            {
                SetStoredResolutions();
            }
            // The snapshots are taken before RaiseAllChanged, so handlers that compare against
            // them see the loaded levels as unchanged.
            loadedImageViewerLogLevel = ImageViewerLogLevel;
            loadedTimingLogLevel = TimingLogLevel;
            IsStorageGroupModified = false;
            // Handlers raised here may write values back through setters and set IsModified. The
            // flag is reset two lines later, so a freshly loaded station never starts out marked
            // modified.
            RaiseAllChanged();
            // The snapshot is taken after the raise, so values that handlers wrote back count as
            // loaded. It joins the strings in the same order SaveItem uses.
            loadedXml = stationConfig.XmlString + stationCustomData.XmlString + stationContainerData.GetXml();
            IsModified = false;
            return true;
        }

        /// <summary>
        /// Reads the station entity again from the server and loads it.
        /// </summary>
        public void ReloadItem()
        {
            // LoadItem always fetches the entity again by DataSrcName; its boolean result is not
            // passed on here.
            LoadItem();
        }

        /// <summary>
        /// Writes the configuration into the station entity and stores it; savedNodeID gets the
        /// station's DN.
        /// </summary>
        public bool SaveItem(ref string savedNodeID)
        {
            StationEntity entity = CurrentStationEntity;
            if (entity == null)
            {
                return false;
            }
            try
            {
                Custom.Description = StationDescription;
                // A global AE id is requested only when the container uses global ids, has no SC
                // AE title yet, and a new title was typed. In that case the server's title is
                // stored; when the server replies null, the typed title is stored instead.
                if (UseGlobalAeId && string.IsNullOrEmpty(SCAeTitle) && !string.IsNullOrEmpty(newStationContainerAeTitle))
                {
                    GlobalAeId aeId = agent.GetGlobalAeIdForStationContainer(newStationContainerAeTitle);
                    SCAeTitle = aeId != null ? aeId.AeTitle : newStationContainerAeTitle;
                }
                // Serialization comes after the AE title step, so a newly assigned title ends up
                // in the container XML.
                entity.CommonConfigXml = stationConfig.XmlString;
                entity.StationConfigXml = stationCustomData.XmlString;
                // AcceptChanges commits the page edits, removing deleted rows and marking the rest
                // unchanged, before the XML is taken.
                stationContainerData.AcceptChanges();
                entity.StationContainerConfigXml = stationContainerData.GetXml();
                // The entity's own Description field is copied from the value in the custom XML,
                // so both hold the same text.
                entity.Description = StationDescription;
                // The three strings are joined before the comparison, and |= means IsConfigured
                // can only turn on here, never off. For example, changing only the log level
                // alters CommonConfigXml, so the comparison is unequal and IsConfigured becomes
                // true; a save with nothing changed leaves it as it was.
                entity.IsConfigured |= entity.CommonConfigXml + entity.StationConfigXml + entity.StationContainerConfigXml != loadedXml;
                // The int result is only logged. An exception from the call is what makes SaveItem
                // return false, and then the modified state and snapshots stay as they were.
                int result = agent.UpdateStation(entity);
                log.Debug("SaveItem(): station " + entity.DataSrcName + " stored, result " + result);
                savedNodeID = entity.DataSrcName;
                // The snapshots are refreshed, so the level-change checks now compare against what
                // was just stored.
                loadedImageViewerLogLevel = ImageViewerLogLevel;
                loadedTimingLogLevel = TimingLogLevel;
                IsStorageGroupModified = false;
                IsModified = false;
                return true;
            }
            catch (Exception e)
            {
                log.Error("SaveItem(): the configuration of " + entity.DataSrcName + " could not be stored", e);
                return false;
            }
        }

        /// <summary>
        /// Drops the current station's own configuration, so that it takes its container's again.
        /// </summary>
        public bool ClearItem(ref string clearedNodeID)
        {
            if (CurrentStationEntity == null)
            {
                return false;
            }
            // The out value is set before the clear is attempted, so it is filled even when
            // clearing fails.
            clearedNodeID = CurrentStationEntity.DataSrcName;
            return ClearItem(CurrentStationEntity);
        }

        public bool ClearItem(StationEntity stationEntity)
        {
            try
            {
                // Clearing resets IsConfigured and replaces only the common XML with the default;
                // the station's own XML and the container XML are left as they are.
                stationEntity.IsConfigured = false;
                stationEntity.CommonConfigXml = GetDefaultCommonConfigXml();
                agent.UpdateStation(stationEntity);
                // The model reloads from the server only when the cleared entity is the one on
                // display, matched by DataSrcName.
                if (CurrentStationEntity != null && CurrentStationEntity.DataSrcName == stationEntity.DataSrcName)
                {
                    CurrentStationEntity = stationEntity;
                    LoadItem();
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("ClearItem(): the configuration of " + stationEntity.DataSrcName + " could not be cleared", e);
                return false;
            }
        }

        /// <summary>
        /// True when the station being configured is the one the client runs on.
        /// </summary>
        public bool IsCurrentStation()
        {
            // Compares the node id with the configured station DN; with no entity set the result
            // is false.
            return NodeID != null && NodeID == ApplicationConfiguration.Current.StationDN;
        }

        public bool ImageViewerLogLeveChanged()
        {
            // Compares against the level snapshotted at the last load or save.
            return ImageViewerLogLevel != loadedImageViewerLogLevel;
        }

        public bool TimingLogLeveChanged()
        {
            return TimingLogLevel != loadedTimingLogLevel;
        }

        /// <summary>
        /// The common configuration of a station with nothing configured.
        /// </summary>
        public static string GetDefaultCommonConfigXml()
        {
            // One default row, serialized. ClearItem stores this, and LoadItem builds the same
            // default row when the common XML is empty.
            StationConfig config = new StationConfig();
            config.StationConfigData.Add(new StationConfigEntity());
            return config.XmlString;
        }

        /// <summary>
        /// The container configuration of a new station container.
        /// </summary>
        public static string GetDefaultStationContainerConfigXML()
        {
            // A container data set with one default row, serialized.
            StationContainerCustomData data = new StationContainerCustomData();
            data.StationContainerCustom.AddStationContainerCustomRow(data.StationContainerCustom.NewStationContainerCustomRow());
            return data.GetXml();
        }

        private void RaiseAllChanged()
        {
            // Raises every value event so each bound page refreshes after a load.
            Raise(BarCodeFieldChanged);
            Raise(BarCodeActionChanged);
            Raise(ButtonSizeChanged);
            Raise(EnableManualConfigChanged);
            Raise(DisplayAreaNumberOfMonitorsChanged);
            Raise(DisplayAreaMemoryAvailableChanged);
            Raise(MonitorCalibrationChanged);
            Raise(LogLevelChanged);
            Raise(ImageViewerLogLevelChanged);
            Raise(TimingLogLevelChanged);
            Raise(JlCooperComPortChanged);
            Raise(SerialDictationSystemComPortChanged);
            Raise(ResolutionSettingChanged);
            Raise(CacheLocationChanged);
            Raise(CacheSizeChanged);
            Raise(ClearCacheOnLogoutChanged);
            if (themeChanged != null) themeChanged(this);
            if (enableStationConfigurationChanged != null) enableStationConfigurationChanged(this);
            if (stationContainerStorageGroupDataChangedEvent != null) stationContainerStorageGroupDataChangedEvent(this);
            if (stationContainerGlobalAeIdChangedEvent != null) stationContainerGlobalAeIdChangedEvent(this);
            if (stationContainerWadoUrlChangedEvent != null) stationContainerWadoUrlChangedEvent(this);
            // The prefetch event also carries the list index of the stored value.
            RaisePrefetchDispositionChanged();
            // Raised last, so its handlers run after every page has refreshed its values.
            if (newItemLoadedEvent != null) newItemLoadedEvent(this);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stores a changed value: marks the model modified and raises the value's event.
        /// </summary>
        private void Changed(EventHandler handler)
        {
            // IsModified is set before the event, so handlers already see the model as modified.
            // Setters that use Changed mark the model on every assignment, even of the same value;
            // the IsModified |= setters mark it only when the value differs.
            IsModified = true;
            Raise(handler);
        }

        /// <summary>
        /// The views bind before a station is loaded (under Mono at once): until then they read the defaults.
        /// </summary>
        private StationConfigEntity Common
        {
            get
            {
                // Only row 0 is ever read or written; any further rows in the data are ignored.
                if (stationConfig.StationConfigData.Count == 0)
                    stationConfig.StationConfigData.Add(new StationConfigEntity());
                return stationConfig.StationConfigData[0];
            }
        }

        private StationCustomEntity Custom
        {
            get
            {
                if (stationCustomData.StationCustom.Count == 0)
                    stationCustomData.StationCustom.Add(new StationCustomEntity());
                return stationCustomData.StationCustom[0];
            }
        }

        private StationContainerCustomData.StationContainerCustomRow Container
        {
            get
            {
                // As with Common and Custom, only row 0 is used. Adding a default row here leaves
                // it Added until the next AcceptChanges.
                if (stationContainerData.StationContainerCustom.Count == 0)
                    stationContainerData.StationContainerCustom.AddStationContainerCustomRow(stationContainerData.StationContainerCustom.NewStationContainerCustomRow());
                return stationContainerData.StationContainerCustom[0];
            }
        }

        #endregion

        #region Data sources

        public ArrayList BarCodeFieldDataSource { get; private set; }
        public ArrayList BarCodeActionDataSource { get; private set; }
        public ArrayList MonitorCalibrationDataSource { get; private set; }
        public ArrayList LogLevelDataSource { get; private set; }
        public ArrayList ImageViewerLogLevelDataSource { get; private set; }
        public ArrayList TimingLogLevelDataSource { get; private set; }
        public ArrayList DisplayAreaNumMonitorsDataSource { get; private set; }

        /// <summary>
        /// The index of the item with the given value in a data source of ConfigListItems, or -1.
        /// </summary>
        public int FindDataSourceIndex(ArrayList dataSource, object value)
        {
            for (int i = 0; i < dataSource.Count; i++)
            {
                ConfigListItem item = dataSource[i] as ConfigListItem;
                // object.Equals compares the boxed values, so an int value matches only int items.
                // For example, TimingLogLevel 2 finds the LR_DETAILED item at index 2, while the
                // string "2" finds nothing and gives -1.
                if (item != null && Equals(item.ValueMember, value))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The serial ports of this computer.
        /// </summary>
        public ArrayList GetAvailableComPorts()
        {
            ArrayList ports = new ArrayList();
            // Lists the ports the system reports for this computer. The sort is by string, so
            // COM10 comes before COM2.
            foreach (string port in SerialPort.GetPortNames())
            {
                ports.Add(port);
            }
            ports.Sort();
            return ports;
        }

        public ArrayList GetAvailableModalityWorklistLocations()
        {
            return agent.GetAvailableModalityWorklistLocations();
        }

        #endregion

        #region General settings

        public string StationDescription
        {
            get { return Custom.Description; }
            set { IsModified |= StationDescription != value; Custom.Description = value; }
        }

        public string StationIdentifier
        {
            get { return CurrentStationEntity == null ? "" : CurrentStationEntity.Name; }
        }

        public string DotNetFrameworkVersions
        {
            get { return CurrentStationEntity == null ? "" : CurrentStationEntity.DotNetFrameworkVersions; }
        }

        public string Version
        {
            get { return CurrentStationEntity == null ? "" : CurrentStationEntity.Version; }
        }

        public string VersionLastConfirmedTime
        {
            get { return CurrentStationEntity == null ? "" : CurrentStationEntity.VersionLastConfirmedTime; }
        }

        public string BarCodeField
        {
            get { return Common.BarcodeField; }
            set { Common.BarcodeField = value; Changed(BarCodeFieldChanged); }
        }

        public string BarCodeAction
        {
            // A station without an action scans study IDs (as the application reads it).
            get { return Common.BarCodeAction ?? BarCodeActions.StudyID.ToString(); }
            set { Common.BarCodeAction = value; Changed(BarCodeActionChanged); }
        }

        public string BarCodeStartChar
        {
            get { return Common.BarcodeStartChar; }
            set { IsModified |= BarCodeStartChar != value; Common.BarcodeStartChar = value; }
        }

        public string BarCodeEndChar
        {
            get { return Common.BarcodeStopChar; }
            set { IsModified |= BarCodeEndChar != value; Common.BarcodeStopChar = value; }
        }

        public string MonitorCalibration
        {
            get { return Common.MonitorCalibration; }
            set { Common.MonitorCalibration = value; Changed(MonitorCalibrationChanged); }
        }

        public double GammaValueMonitor1
        {
            get { return Common.MonitorCalibrationGammaValue1; }
            set { IsModified |= GammaValueMonitor1 != value; Common.MonitorCalibrationGammaValue1 = value; }
        }

        public double GammaValueMonitor2
        {
            get { return Common.MonitorCalibrationGammaValue2; }
            set { IsModified |= GammaValueMonitor2 != value; Common.MonitorCalibrationGammaValue2 = value; }
        }

        public double GammaValueMonitor3
        {
            get { return Common.MonitorCalibrationGammaValue3; }
            set { IsModified |= GammaValueMonitor3 != value; Common.MonitorCalibrationGammaValue3 = value; }
        }

        public double GammaValueMonitor4
        {
            get { return Common.MonitorCalibrationGammaValue4; }
            set { IsModified |= GammaValueMonitor4 != value; Common.MonitorCalibrationGammaValue4 = value; }
        }

        public string LogLevel
        {
            get { return Common.LogLevel; }
            set { Common.LogLevel = value; Changed(LogLevelChanged); }
        }

        public string ImageViewerLogLevel
        {
            get { return Common.ImageViewerLogLevel; }
            set { Common.ImageViewerLogLevel = value; Changed(ImageViewerLogLevelChanged); }
        }

        public int TimingLogLevel
        {
            get { return Common.TimingLogLevel; }
            set { Common.TimingLogLevel = value; Changed(TimingLogLevelChanged); }
        }

        public int SecurityAutomaticLogoffMins
        {
            get { return Common.SecurityAutomaticLogoffMins; }
            // Marks the model modified on every assignment and raises no event; RaiseAllChanged
            // has no event for it either.
            set { Common.SecurityAutomaticLogoffMins = value; IsModified = true; }
        }

        public string Theme
        {
            get { return Common.Theme; }
            set
            {
                Common.Theme = value;
                // Theme marks the model modified even when the same theme is set again, then
                // raises themeChanged.
                IsModified = true;
                if (themeChanged != null)
                {
                    themeChanged(this);
                }
            }
        }

        public int DirectXUtilization
        {
            get { return Common.VideoCardDirectX; }
            set { IsModified |= DirectXUtilization != value; Common.VideoCardDirectX = value; }
        }

        /// <summary>
        /// The memory the image area may use, in megabytes (-1: chosen by the client).
        /// </summary>
        public double DisplayAreaMemoryAvailable
        {
            get { return Common.MemoryAvailable; }
            set { Common.MemoryAvailable = value; Changed(DisplayAreaMemoryAvailableChanged); }
        }

        #endregion

        #region Display settings

        public int MonitorsTotal
        {
            get { return Custom.MonitorsTotal; }
            set { IsModified |= MonitorsTotal != value; Custom.MonitorsTotal = value; }
        }

        /// <summary>
        /// The monitors as the views count them, from one; the station keeps the screen's index (as the
        /// application reads it).
        /// </summary>
        public int ListAreaMonitor
        {
            // For example, a stored screen index of 0 reads as monitor 1, and setting monitor 3
            // stores index 2.
            get { return Common.MonitorListArea + 1; }
            set { IsModified |= ListAreaMonitor != value; Common.MonitorListArea = value - 1; }
        }

        public int DisplayAreaStartingMonitor
        {
            get { return Common.MonitorImageAreaStarting + 1; }
            set { IsModified |= DisplayAreaStartingMonitor != value; Common.MonitorImageAreaStarting = value - 1; }
        }

        public int DisplayAreaNumberOfMonitors
        {
            get { return Common.ImageAreaNumMonitors; }
            set { Common.ImageAreaNumMonitors = value; Changed(DisplayAreaNumberOfMonitorsChanged); }
        }

        public int DisplayExtendedMonitorNumber
        {
            get { return Common.DisplayExtendedMonitorNumber + 1; }
            // The same one-based mapping as ListAreaMonitor.
            set { IsModified |= DisplayExtendedMonitorNumber != value; Common.DisplayExtendedMonitorNumber = value - 1; }
        }

        public double PixelSize
        {
            get { return Common.PixelSize; }
            set { IsModified |= PixelSize != value; Common.PixelSize = value; }
        }

        public bool IsSmallButton
        {
            get { return Common.IsSmallButton; }
            set { Common.IsSmallButton = value; Changed(ButtonSizeChanged); }
        }

        public bool EnableManualConfig
        {
            get { return Common.EnableManualConfig; }
            set { Common.EnableManualConfig = value; Changed(EnableManualConfigChanged); }
        }

        public bool VoxarIntegrationOnExtendedMonitor
        {
            get { return Common.VoxarIntegrationOnExtendedMonitor; }
            set { IsModified |= VoxarIntegrationOnExtendedMonitor != value; Common.VoxarIntegrationOnExtendedMonitor = value; }
        }

        public bool OrthopaedicApplicationOnExtendedMonitor
        {
            get { return Common.OrthopaedicApplicationOnExtendedMonitor; }
            set { IsModified |= OrthopaedicApplicationOnExtendedMonitor != value; Common.OrthopaedicApplicationOnExtendedMonitor = value; }
        }

        public string JlCooperComPort
        {
            get { return Custom.JLCooperJog; }
            set { Custom.JLCooperJog = value; Changed(JlCooperComPortChanged); }
        }

        /// <summary>
        /// The display resolution chosen for each modality the server knows, as the items of the
        /// resolution page; stored as "MODALITY=value;..." in the common configuration.
        /// </summary>
        internal Hashtable ResolutionSettings
        {
            get
            {
                // Built on first read: one item per modality from the static data cache, then
                // filled from the stored text. The table is not rebuilt later.
                if (resolutionSettings == null)
                {
                    resolutionSettings = new Hashtable();
                    EnumeratedValuesAgent modalities = new EnumeratedValuesAgent(StaticDataCache.Instance, EnumeratedValueType.Modality);
                    foreach (string modality in modalities.GetData())
                    {
                        resolutionSettings[modality] = new ModalityResolutionItem(modality);
                    }
                    SetStoredResolutions();
                }
                return resolutionSettings;
            }
            set
            {
                // Assigning rebuilds the stored text from scratch in Hashtable order, which is not
                // defined, always with a trailing ';'. For example, CT with 2 and MR with 1 give
                // "CT=2;MR=1;" or "MR=1;CT=2;". Entries that are not ModalityResolutionItems are
                // skipped, and null stores an empty string; the next read then builds a new table.
                resolutionSettings = value;
                StringBuilder text = new StringBuilder();
                if (value != null)
                {
                    foreach (DictionaryEntry entry in value)
                    {
                        ModalityResolutionItem item = entry.Value as ModalityResolutionItem;
                        if (item != null)
                        {
                            text.Append(entry.Key).Append(ResolutionValueSeparator).Append(item.SelectedResolution).Append(ResolutionSeparator);
                        }
                    }
                }
                Common.ResolutionSettings = text.ToString();
                // Changed marks the model modified on every assignment, even when the text stays
                // the same.
                Changed(ResolutionSettingChanged);
            }
        }

        /// <summary>
        /// Sets each item's resolution to the one stored for its modality, the optimal one where none is stored.
        /// </summary>
        private void SetStoredResolutions()
        {
            // Reads the current common text, so after LoadItem the same item objects show the new
            // station's choices.
            Hashtable stored = ParseResolutionSettings(Common.ResolutionSettings);
            // Each item gets its stored value or OPTIMAL_RESOLUTION. For example, stored "CT=2;"
            // with items CT and MR sets CT to 2 and MR to the optimal value. The cast requires
            // every table value to be a ModalityResolutionItem.
            foreach (DictionaryEntry entry in resolutionSettings)
            {
                ((ModalityResolutionItem)entry.Value).SelectedResolution = stored.ContainsKey(entry.Key) ? (int)stored[entry.Key] : DisplayModalityResolutionPageView.OPTIMAL_RESOLUTION;
            }
        }

        private static Hashtable ParseResolutionSettings(string text)
        {
            Hashtable settings = new Hashtable();
            if (!string.IsNullOrEmpty(text))
            {
                // RemoveEmptyEntries drops the empty segment after the trailing ';'. A pair is
                // kept only when it has exactly one '=' followed by an integer, so "CT=2;MR=x;US;"
                // yields only CT with 2. A repeated modality keeps its last value.
                foreach (string pair in text.Split(new[] { ResolutionSeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split(ResolutionValueSeparator);
                    int value;
                    if (parts.Length == 2 && int.TryParse(parts[1], out value))
                    {
                        settings[parts[0]] = value;
                    }
                }
            }
            return settings;
        }

        #endregion

        #region Serial dictation system

        public string SerialInterfaceType
        {
            get { return Custom.SerialInterfaceType; }
            // The serial dictation settings mark the model modified on every assignment, with no
            // change check and no event; SerialComPort is the only one that raises an event.
            set { Custom.SerialInterfaceType = value; IsModified = true; }
        }

        public string SerialComPort
        {
            get { return Custom.SerialCOMPort; }
            // Changed raises SerialDictationSystemComPortChanged and marks the model modified.
            set { Custom.SerialCOMPort = value; Changed(SerialDictationSystemComPortChanged); }
        }

        public string SerialBaudRate
        {
            get { return Custom.SerialBaudRate; }
            set { Custom.SerialBaudRate = value; IsModified = true; }
        }

        public string SerialParity
        {
            get { return Custom.SerialParity; }
            set { Custom.SerialParity = value; IsModified = true; }
        }

        public string SerialDataBits
        {
            get { return Custom.SerialDataBits; }
            set { Custom.SerialDataBits = value; IsModified = true; }
        }

        public string SerialStopBit
        {
            get { return Custom.SerialStopBit; }
            set { Custom.SerialStopBit = value; IsModified = true; }
        }

        public string SerialFieldToSend
        {
            get { return Custom.SerialFieldToSend; }
            set { Custom.SerialFieldToSend = value; IsModified = true; }
        }

        public bool SerialPerfModWorklistLookup
        {
            get { return Custom.SerialPerfModWorklistLookup; }
            set { Custom.SerialPerfModWorklistLookup = value; IsModified = true; }
        }

        public bool SerialTrimIdentifiers
        {
            get { return Custom.SerialTrimIdentifiers; }
            set { Custom.SerialTrimIdentifiers = value; IsModified = true; }
        }

        public bool SerialTruncateIdentifiers
        {
            get { return Custom.SerialTruncateIdentifiers; }
            set { Custom.SerialTruncateIdentifiers = value; IsModified = true; }
        }

        public int SerialMaxPatientIdLength
        {
            get { return Custom.SerialMaxPatientIdLength; }
            set { Custom.SerialMaxPatientIdLength = value; IsModified = true; }
        }

        public int SerialMaxStudyIdLength
        {
            get { return Custom.SerialMaxStudyIdLength; }
            set { Custom.SerialMaxStudyIdLength = value; IsModified = true; }
        }

        public string SerialJustification
        {
            get { return Custom.SerialJustification; }
            set { Custom.SerialJustification = value; IsModified = true; }
        }

        public int SerialPadCharCode
        {
            get { return Custom.SerialPadCharCode; }
            set { Custom.SerialPadCharCode = value; IsModified = true; }
        }

        public int SerialStartMessageCharCode
        {
            get { return Custom.SerialStartMessageCharCode; }
            set { Custom.SerialStartMessageCharCode = value; IsModified = true; }
        }

        public int SerialSecondStartMessageCharCode
        {
            get { return Custom.SerialSecondStartMessageCharCode; }
            set { Custom.SerialSecondStartMessageCharCode = value; IsModified = true; }
        }

        public int SerialEndMessageCharCode
        {
            get { return Custom.SerialEndMessageCharCode; }
            set { Custom.SerialEndMessageCharCode = value; IsModified = true; }
        }

        public int SerialMillisecondPauseBetweenMessages
        {
            get { return Custom.SerialMillisecondPauseBetweenMessages; }
            set { Custom.SerialMillisecondPauseBetweenMessages = value; IsModified = true; }
        }

        public string SerialDefaultModalityAETitle
        {
            get { return Custom.SerialDefaultModalityAETitle; }
            set { Custom.SerialDefaultModalityAETitle = value; IsModified = true; }
        }

        #endregion

        #region Workstation accelerator

        public string CacheLocation
        {
            get { return cacheLocation; }
            // Raises its event but leaves IsModified untouched, and the value belongs to no XML
            // that the model saves.
            set { cacheLocation = value; Raise(CacheLocationChanged); }
        }

        public string CacheSize
        {
            get { return cacheSize; }
            set { cacheSize = value; Raise(CacheSizeChanged); }
        }

        public bool ClearCacheOnLogout
        {
            get { return clearCacheOnLogout; }
            set { clearCacheOnLogout = value; Raise(ClearCacheOnLogoutChanged); }
        }

        /// <summary>
        /// LimitPriors and LimitPriorsValue are plain properties: they raise no event, set no
        /// modified flag and are not stored in the station XML.
        /// </summary>
        public bool LimitPriors { get; set; }

        public int LimitPriorsValue { get; set; }

        #endregion

        #region Station container: local configuration, services and image access

        public StationContainerCustomData StationContainerData
        {
            // Exposes the live data set, which LoadItem refills in place, so bindings to it
            // survive a load.
            get { return stationContainerData; }
        }

        public bool EnableStationConfiguration
        {
            get { return Container.EnableStationConfiguration; }
            set
            {
                // Marks the model modified on every assignment, then raises
                // enableStationConfigurationChanged.
                Container.EnableStationConfiguration = value;
                IsModified = true;
                if (enableStationConfigurationChanged != null)
                {
                    enableStationConfigurationChanged(this);
                }
            }
        }

        public bool UseGlobalAeId
        {
            get { return Container.UseGlobalAeId; }
            set { Container.UseGlobalAeId = value; IsModified = true; }
        }

        /// <summary>
        /// The storage commitment AE title of the station container.
        /// </summary>
        public string SCAeTitle
        {
            get { return Container.SCAeTitle; }
            set { Container.SCAeTitle = value; IsModified = true; }
        }

        /// <summary>
        /// A new AE title typed for the container (the page sets it on each keystroke): on saving,
        /// the server gives it a global AE id, which becomes the container's storage commitment AE title.
        /// </summary>
        public string NewStationContainerAeTitle
        {
            // Write-only. SaveItem uses the value only when UseGlobalAeId is on and SCAeTitle is
            // empty.
            set { newStationContainerAeTitle = value; }
        }

        public string WadoUrl
        {
            get { return Container.WadoUrl; }
            set
            {
                // Unlike most setters here, this one changes nothing and raises nothing when the
                // value is the same, so storing an unchanged field again does not mark the model.
                if (Container.WadoUrl != value)
                {
                    Container.WadoUrl = value;
                    IsModified = true;
                    if (stationContainerWadoUrlChangedEvent != null)
                    {
                        stationContainerWadoUrlChangedEvent(this);
                    }
                }
            }
        }

        public DataView StorageGroups
        {
            // The view object is replaced on load and in PopulateImageAccessData, so a binder
            // holding an older view keeps showing its old rows and filter.
            get { return storageGroups; }
        }

        public StoragePointsData StoragePointsDataSet
        {
            get { return storagePointsData; }
        }

        /// <summary>
        /// Makes sure the container lists every service of the site for this cluster, with the
        /// site's address where the container has none of its own.
        /// </summary>
        public void PopulateServicesAccessList()
        {
            // Does nothing unless the caller has set LoadServicesAccessData.
            if (!LoadServicesAccessData)
            {
                return;
            }
            string clusterId = ApplicationConfiguration.Current.SiteInformation.ClusterId;
            StationContainerCustomData.ServicesAccessRow access = null;
            // If several rows match the cluster id, the last one is used.
            foreach (StationContainerCustomData.ServicesAccessRow row in stationContainerData.ServicesAccess)
            {
                if (row.ClusterId == clusterId)
                {
                    access = row;
                }
            }
            // A cluster without an access row gets a new one, so the service rows below always
            // have a parent row.
            if (access == null)
            {
                access = stationContainerData.ServicesAccess.NewServicesAccessRow();
                access.ClusterId = clusterId;
                stationContainerData.ServicesAccess.AddServicesAccessRow(access);
            }
            ServiceListEntity[] services = null;
            // An exception from the agent propagates to the caller; a null reply returns at once,
            // possibly leaving a new access row with no services.
            agent.GetServiceList(ref services);
            if (services == null)
            {
                return;
            }
            foreach (ServiceListEntity service in services)
            {
                bool listed = false;
                // A service counts as listed when any row under this access row has its
                // DataSrcName as DN. Existing rows are never changed, so addresses that were
                // edited stay.
                foreach (StationContainerCustomData.ServiceRow row in access.GetServiceRows())
                {
                    listed |= row.DN == service.DataSrcName;
                }
                if (!listed)
                {
                    StationContainerCustomData.ServiceRow row = stationContainerData.Service.NewServiceRow();
                    row.ServicesAccessId = access.ServicesAccessId;
                    string name = (string)service.ServiceName;
                    // A new row's Url is the client's own configured address for that service name
                    // when one exists, and otherwise the service's SuffixName.
                    Uri known = ApplicationConfiguration.GetServiceUri(name);
                    row.DN = (string)service.DataSrcName;
                    row.Name = name;
                    row.Url = known != null ? known.ToString() : (string)service.SuffixName;
                    stationContainerData.Service.AddServiceRow(row);
                }
            }
        }

        /// <summary>
        /// Makes sure the container lists every storage group of the site for this cluster.
        /// </summary>
        public void PopulateImageAccessData()
        {
            if (!LoadImageAccessData)
            {
                return;
            }
            string clusterId = ApplicationConfiguration.Current.SiteInformation.ClusterId;
            StorageGroupData groups = null;
            // Storage groups come from the user administration service. A null reply skips the
            // merge, but the view is still rebuilt and the event raised.
            agent.GetStorageGroup(ref groups);
            if (groups != null)
            {
                foreach (StorageGroupData.StorageGroupRow group in groups.StorageGroup)
                {
                    bool listed = false;
                    foreach (StationContainerCustomData.StorageGroupRow row in stationContainerData.StorageGroup)
                    {
                        // A group counts as listed only when a row has both the same id and the
                        // current cluster id. A row whose ClusterId is null never matches, so that
                        // group gets a new row for this cluster.
                        listed |= row.StorageGroupsId == group.DataSrcName && !row.IsClusterIdNull() && row.ClusterId == clusterId;
                    }
                    if (!listed)
                    {
                        StationContainerCustomData.StorageGroupRow row = stationContainerData.StorageGroup.NewStorageGroupRow();
                        row.StorageGroupsId = group.DataSrcName;
                        row.ClusterId = clusterId;
                        row.Name = group.Name;
                        stationContainerData.StorageGroup.AddStorageGroupRow(row);
                    }
                }
            }
            // Single quotes in the cluster id are doubled for the RowFilter literal, so a'b
            // becomes 'a''b'. The view shows only current rows of this cluster, sorted by Name.
            storageGroups = new DataView(stationContainerData.StorageGroup, "ClusterId = '" + clusterId.Replace("'", "''") + "'", "Name", DataViewRowState.CurrentRows);
            if (stationContainerStorageGroupDataChangedEvent != null)
            {
                stationContainerStorageGroupDataChangedEvent(this);
            }
        }

        /// <summary>
        /// True when the text is an absolute http or https address.
        /// </summary>
        public bool ValidateUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Checks the services' addresses; on failure names the first service with a bad one.
        /// </summary>
        public bool ValidateServicesAccessList(out string invalidEntry, out string invalidUrl)
        {
            invalidEntry = null;
            invalidUrl = null;
            foreach (StationContainerCustomData.ServiceRow row in stationContainerData.Service)
            {
                // Deleted rows are skipped because their values cannot be read. An empty Url
                // counts as valid, and only the first bad row is reported.
                if (row.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(row.Url) && !ValidateUrl(row.Url))
                {
                    invalidEntry = row.Name;
                    invalidUrl = row.Url;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the WADO address of the image access settings.
        /// </summary>
        public bool ValidateImageAccessList(out string url, out string message)
        {
            // The url is returned even when it is valid; an empty WADO address passes.
            url = WadoUrl;
            message = null;
            if (!string.IsNullOrEmpty(url) && !ValidateUrl(url))
            {
                message = LR.GetString("LR_INVALID_URL");
                return false;
            }
            return true;
        }

        #endregion

        #region Performance

        public event DataSourceIndexChanged PrefetchDispositionChanged;

        public bool IsStationContainer
        {
            // A container is recognized by the entity's ObjectClass; with no entity the result is
            // false.
            get { return CurrentStationEntity != null && CurrentStationEntity.ObjectClass == StationConfigConstants.StationContainerObjectClass; }
        }

        public bool WebServicesCompression
        {
            get { return Common.WebServicesCompression; }
            set { IsModified |= WebServicesCompression != value; Common.WebServicesCompression = value; }
        }

        /// <summary>
        /// What the stations of a container do with studies prefetched for them.
        /// </summary>
        public List<ConfigListItem> PrefetchDispositionDataSource { get; private set; }

        /// <summary>
        /// Write-only: the stored value comes back only as the index sent by
        /// PrefetchDispositionChanged.
        /// </summary>
        public string PrefetchDisposition
        {
            set
            {
                Container.PrefetchDisposition = value;
                IsModified = true;
                RaisePrefetchDispositionChanged();
            }
        }

        private void RaisePrefetchDispositionChanged()
        {
            if (PrefetchDispositionChanged != null)
            {
                // A null column maps to a null value, which matches no item.
                string value = Container.IsNull("PrefetchDisposition") ? null : Container.PrefetchDisposition;
                // A value not found gives -1, which is reported as index 0, the Keep item; for
                // example, a stored "Discard" reports 1.
                int index = PrefetchDispositionDataSource.FindIndex(item => Equals(item.ValueMember, value));
                PrefetchDispositionChanged(this, new DataSourceIndexChangedArgs(index < 0 ? 0 : index));
            }
        }

        #endregion

        /// <summary>
        /// The storage points (archive AE titles) of the image access page.
        /// </summary>
        public class StoragePointsData : DataSet
        {
            private readonly DataTable storagePoints;

            public StoragePointsData()
            {
                // The table is defined and exposed here but filled elsewhere; this class only
                // gives its two string columns localized captions.
                DataSetName = "StoragePointsData";
                storagePoints = new DataTable("StoragePoints");
                DataColumn aeRef = storagePoints.Columns.Add("AeRef", typeof(long));
                aeRef.ColumnMapping = MappingType.Hidden;
                storagePoints.Columns.Add("AeTitle", typeof(string)).Caption = LR.GetString("LR_AE_TITLE");
                storagePoints.Columns.Add("StorageGroup", typeof(string)).Caption = LR.GetString("LR_STORAGE_GROUP");
                Tables.Add(storagePoints);
            }

            public DataTable StoragePoints
            {
                get { return storagePoints; }
            }
        }
    }
}
