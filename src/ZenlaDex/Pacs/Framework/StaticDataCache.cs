using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Client.Core.Data;
using log4net;
using ZenlaDex.Clinical.Data;
using lanrovel;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Maintains a local cache of static data, updating it as necessary when the server has changed data.
    /// </summary>
    public sealed class StaticDataCache: IStaticDataCache
    {
        #region Local cache info
        const string LastUpdatedFile = "LastUpdated.xml";
        const string ClientStartupOptionsFile = "ClientStartupOptions.xml";
        const string ShowOptionsAttributeName = "ShowOptions";
        const string LastLoginDomainAttributeName = "LastLoginDomain";
        const string LoginScreenAttributeName = "LoginScreen";

        #endregion

        #region Fields

        /// <summary>
        /// Internal Log for write to the log file
        /// All logger must have a name. Rule: home.project.package.class
        /// </summary>        
        static readonly log4net.ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // ZenlaDex.Pacs.Framework.StaticDataCache                                      

        /// <summary>function that returns updated data. Caller should hook into this event in order to supply updated data if this cache thinks it is stale.</summary>
        public event GetUpdatedDataHandler OnGetUpdatedData;
        public delegate void GetUpdatedDataHandler(object sender, StaticDataTypes type, ref object updatedData);

        /// <summary>allows consumer to supply data source, which can be the server</summary>
        public IQueryStaticDataCache QueryStaticDataCache 
        {
            set 
            { 
                queryStaticDataCache = value;
                // Setting the source fetches the server timestamps at once. A null source leaves
                // the earlier server timestamps in place.
                RefreshServerTimeStamps();
            }
        }
        #endregion
        #region Privates
        /// <summary>cached version of last server data</summary>
        LastUpdatedDataItems localLastUpdatedData;
        /// <summary>latest server version</summary>
        System.Collections.ArrayList serverLastUpdatedData;
        IQueryStaticDataCache queryStaticDataCache;
        static string lastAppServer;
        private readonly KeyValueStore keyValueStore;
        #endregion

        private static StaticDataCache staticDataCache;
        /// <summary>
        /// Created by Teleradiology to provide static data cache that works well
        /// across new field systems because no AppServer or AppCode is accessable 
        /// by Impax.Client.
        /// </summary>

        public static StaticDataCache Instance
        {
            get
            {
                // A new cache is built whenever the current app server changes, so each server has
                // its own state. Handlers attached to the old instance are not carried over to the
                // new one.
                if (staticDataCache == null||lastAppServer!=ImpaxSettings.CurrentAppServer)
                {
                    staticDataCache = new StaticDataCache();

                }
                return staticDataCache;
            }
        }

        #region Constructor/Destructor
        private const int DefaultLoginScreen = 0;   // primary screen
        private StaticDataCache()
        {
            lastAppServer = ImpaxSettings.CurrentAppServer;
            // Cache files live in a "StaticDataCache" folder next to the public config file.
            keyValueStore = new KeyValueStore(Path.Combine(Path.GetDirectoryName(ImpaxSettings.PublicConfigFile), "StaticDataCache"));
            serverLastUpdatedData = null;
            // when first created, just locally load last updated info, because getting server version of last updated might be timeconsuming - the host might be unreachable, e.g. 
            LoadLocalLastUpdatedData();
            LoadClientStartupOptions();
        }
        #endregion

        /// <summary>
        /// A refactor of code only used here and in GetUpdatedData
        /// </summary>
        public void RefreshServerTimeStamps()
        {
            if (queryStaticDataCache != null)
            {
                serverLastUpdatedData = queryStaticDataCache.GetLastUpdatedData();
            }
        }

        #region Properties
        public bool ShowOptions
        {
            get
            {
                return showOptions;
            }
            set
            {
                showOptions = value;
                SaveClientStartupOptions();
            }
        } bool showOptions;

        public string LastLoginDomain
        {
            get
            {
                return lastLoginDomain;
            }
            set
            {
                lastLoginDomain = value;
                SaveClientStartupOptions();
            }
        } string lastLoginDomain;

        public int LoginScreen
        {
            get
            {
                return loginScreen;
            }
            set
            {
                // Valid screens run from 0 to MonitorCount - 1. For example, with two monitors a
                // value of 2 is stored as 0. Every set rewrites the startup file.
                if (value < 0 || value >= System.Windows.Forms.SystemInformation.MonitorCount)
                {
                    // fail safe, set to closed
                    loginScreen = 0;
                    log.Info("LoginScreen: value is out of scope, set as 0");
                }
                else
                {
                    loginScreen = value;
                    log.Info("LoginScreen: value = " + value);
                }
                SaveClientStartupOptions();
            }
        } int loginScreen;
        #endregion
        #region Secret Client-Side Options - used by disaster recovery
        internal void LoadClientStartupOptions()
        {
            // Defaults are set first, so an attribute that is missing or unparseable, or a failed
            // read, leaves that value at its default.
            showOptions = false;
            lastLoginDomain = "";
            loginScreen = DefaultLoginScreen;

            try
            {
                XElement opts = GetClientStartupXMLOptions();
                if (opts == null)
                {
                    log.Debug("LoadClientStartupOptions: no startup options saved. Using default settings.");
                    return;
                }

                XAttribute showOptionsAttr = opts.Attribute(ShowOptionsAttributeName);
                XAttribute lastLoginDomainAttr = opts.Attribute(LastLoginDomainAttributeName);
                XAttribute loginScreenAttr = opts.Attribute(LoginScreenAttributeName);
                
                bool showOptionsVal;
                if (showOptionsAttr != null && bool.TryParse(showOptionsAttr.Value, out showOptionsVal))
                {
                    showOptions = showOptionsVal;
                }

                if (lastLoginDomainAttr != null)
                {
                    lastLoginDomain = lastLoginDomainAttr.Value;
                } 

                int intVal;
                if (loginScreenAttr != null && int.TryParse(loginScreenAttr.Value, out intVal))
                {
                    loginScreen = intVal;
                }

            }
            catch (Exception ex)
            {
                log.Error("LoadClientStartupOptions: There was an error loading client startup options. Using defaults for what we couldn't load.", ex);
            }
        }

        internal XElement GetClientStartupXMLOptions()
        {
            using (StreamReader sr = keyValueStore.CreateReader(ClientStartupOptionsFile))
            {
                // A null reader means no options were saved, and the caller keeps its defaults.
                if (sr == null)
                {
                    return null;
                }

                using (XmlReader xReader = XmlReader.Create(sr))
                {
                    xReader.MoveToContent();
                    // Only the root element is read; anything after it is ignored.
                    return (XElement)XNode.ReadFrom(xReader);
                }    
            }
        }
        private void SaveClientStartupOptions()
        {
            try
            {
                // All three options are written together, so changing one property also saves the
                // current values of the other two.
                XElement opts = new XElement("ClientConfiguration", 
                    new XAttribute(ShowOptionsAttributeName,showOptions),
                    new XAttribute(LastLoginDomainAttributeName,lastLoginDomain),
                    new XAttribute(LoginScreenAttributeName,loginScreen));

                SetClientStartupXMLOptions(ref opts);
            }
            catch (Exception ex)
            {
                log.Error("Unable to save Client Startup Options", ex);
            }
        }
        /// <summary>
        /// Exceptions propagate from here; SaveClientStartupOptions is the caller that catches
        /// them.
        /// </summary>
        internal void SetClientStartupXMLOptions(ref XElement clientStartupOptions)
        {
                using (StreamWriter sw = keyValueStore.CreateWriter(ClientStartupOptionsFile))
                {
                    using (XmlWriter xWriter = XmlWriter.Create(sw))
                    {
                        clientStartupOptions.WriteTo(xWriter);
                    }
                }
        }

        #endregion

        #region Access to local data
        /// <summary>
        /// Reads the last updated info from disk - this is the info the state of the data when most recently retrieved from the server.
        /// </summary>
        /// <remarks>
        /// This method will not populate this.serverLastUpdatedData - calling method will be responsible for that.
        /// </remarks>
        private void LoadLocalLastUpdatedData()
        {
            try
            {
                // The file is keyed by the current app server, so each server keeps its own
                // last-updated file.
                using (StreamReader sr = keyValueStore.CreateReader(ImpaxSettings.CurrentAppServer, LastUpdatedFile))
                {
                    if (sr != null)
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(LastUpdatedDataItems));
                        localLastUpdatedData = (LastUpdatedDataItems)xs.Deserialize(sr);
                        log.DebugFormat("LoadLocalLastUpdatedData: Deserialized LastUpdatedFile.  Found {0} items.", localLastUpdatedData.Count);
                        return;
                    }
                }
                log.Debug("LoadLocalLastUpdatedData: No existing LastUpdated information found. Using default values.");
            }
            catch (Exception ex)
            {
                log.Debug("LoadLocalLastUpdatedData: can't load the last updated file. Using default values.", ex);
            }

            // if we got here, couldn't load existing last updated info
            localLastUpdatedData = new LastUpdatedDataItems();
            // Reached when the file is missing or cannot be read. Every type starts at
            // DateTime.MinValue, which marks it as never fetched and forces a fetch.
            CreateDefaultLastUpdated();
        }

        private void CreateDefaultLastUpdated()
        {
            log.DebugFormat("CreateDefaultLastUpdated: creating default last updated data");
            // creates default last updated data

            // for each type of static data, add 'data not yet initialized' - i.e. need to prime the pump with proper data pulled down from the server
            localLastUpdatedData.Clear();
            foreach (StaticDataTypes type in Enum.GetValues(typeof(StaticDataTypes)))
            {
                localLastUpdatedData.Add(new LastUpdatedDataItem(type, DateTime.MinValue));
            }

        }

        public T GetData<T>(StaticDataTypes type, Func<T> whenStale) where T : class
        {
            // This is false when server timestamps cannot be obtained, so the local copy is served
            // instead, for example while offline.
            if (NeedToGetUpdatedData(type))
            {
                log.Info("GetData: fetching updated version of " + type);
                try
                {
                    // get updated data
                    T updatedData = whenStale();

                    // then save and update last updated
                    if (updatedData != null)
                    {
                        // A null result is returned but not cached and its timestamp is not
                        // advanced, so the next call fetches again.
                        DataUpdated(type, updatedData);
                    }

                    log.Debug("GetData: returning updated data");
                    return updatedData;
                }
                catch (Exception ex)
                {
                    log.Error("GetData: unable to fetch updated data for " + type, ex);
                    // Fetch errors are rethrown rather than replaced by the local copy.
                    throw;
                }
            }
            else
            {
                // return local version
                return (T)GetLocalData(type);
            }
        }

        /// <summary>
        /// Returns static data, checking the cached version against the server if needed. Whenever stale, consumers should hook into the GetUpdatedData event to supply the updated data.
        /// </summary>
        /// <param name="type">The type of static data to retrieve.</param>
        public object GetData(StaticDataTypes type)
        {
            return GetData<object>(type, () => { return this.GetUpdatedDataUsingEvent(type); });
        }

        private object GetUpdatedDataUsingEvent(StaticDataTypes type)
        {
            if (OnGetUpdatedData != null)
            {
                // signal to consumers that we need updated data
                object updatedData = null;
                // With several handlers, each one sees the value left by the one before it, so the
                // last to assign wins.
                OnGetUpdatedData(this, type, ref updatedData);
                return updatedData;
            }
            else
            {
                log.Error("GetUpdatedDataUsingEvent: need updated data, but nobody is listening");
                return null;
            }
        }

        private bool NeedToGetUpdatedData(StaticDataTypes type)
        {
            bool needsUpdated = true;
            
            // if we don't a serverlastupdated then we can't do anything - either it wasn't fetched in constructor because caller couldn't wait, or wasn't fetched in GetData method, in which case we'll try to fetch it here, as a last-ditch attempt to be able to continue
            // note: if we don't have server's lastupdated, we can't know which changes are stale, so we just return the locallastupdated data on the assumption that things are more-or-less consistent
            if (serverLastUpdatedData == null)
            {
                RefreshServerTimeStamps();
                // check again, because when server is unavailable, the call above will result in null anyhow - we don't want to throw here, because we don't want disaster mode to break
                if (serverLastUpdatedData == null)
                {
                    log.Error("NeedToGetUpdatedData: Unable to get last updated data from server");
                    return false;
                }
            }

            // first, make sure that the server info and the local info are the same size, that user's change between server versions haven't left the client in a stale state
            if (serverLastUpdatedData.Count != localLastUpdatedData.Count)
            {
                // A count mismatch resets every local timestamp to MinValue, so each type is
                // refetched the next time it is requested.
                CreateDefaultLastUpdated();
            }

            // peel through the servedlastupdate info and find the item of interest
            foreach (LastUpdatedDataItem serverItem in serverLastUpdatedData)
            {
                // A type the server does not report, or a local MinValue, leaves needsUpdated
                // true, so that type is fetched on every call.
                if (serverItem.Type == type)
                {
                    // search the local collection for a item with the same type
                    // there should only be one - better to use a search that throws an exception if there are 0 or >1
                    foreach (LastUpdatedDataItem localItem in localLastUpdatedData.Where(localItem => localItem.Type == type))
                    {
                        // client might have uninitialized static data (e.g. 1/1/0001 for last updated date) if the client was never on the network when pulling down a given item
                        if (localItem.LastUpdated != DateTime.MinValue)
                        {
                            // if hte local version is equal or more recent than server version, data is not stale
                            needsUpdated = localItem.LastUpdated < serverItem.LastUpdated;
                        } 
                        // Only the first local item of this type is considered.
                        break;
                    }
                    break;
                }
            }
            
            return needsUpdated;
        }

        public void DataUpdated(StaticDataTypes type, object data)
        {
            SaveUpdatedData(type, data);
            // The timestamp comes from the server entry for this type. UpdateLastUpdated copies it into the
            // server entry too, so the two compare equal until the server reports a later time.
            LastUpdatedDataItem serverEntry = serverLastUpdatedData == null ? null : serverLastUpdatedData.Cast<LastUpdatedDataItem>().FirstOrDefault(i => i.Type == type);
            UpdateLastUpdated(type, serverEntry != null ? serverEntry.LastUpdated : DateTime.Now);
        }

        private void SaveUpdatedData(StaticDataTypes type, object data)
        {
            log.DebugFormat("SaveUpdatedData: saving updated {0} static data.", type);
            try
            {
                // Only DataSet and string payloads are written. Anything else is logged and
                // skipped, yet DataUpdated still advances its timestamp.
                if (data is DataSet)
                {
                    DataSet dataSet = (DataSet)data;
                    using (StreamWriter sw = keyValueStore.CreateWriter(ImpaxSettings.CurrentAppServer, type.ToString()))
                    {
                        dataSet.WriteXml(sw);
                    }
                }
                else if (data is string)
                {
                    string s = (string)data;
                    using (StreamWriter sw = keyValueStore.CreateWriter(ImpaxSettings.CurrentAppServer, type.ToString()))
                    {
                        sw.Write(s);
                    }
                }
                else
                {
                    // shouldn't get here
                    log.DebugFormat("SaveUpdatedData: asked to save data type {0} with value of type {1}. Ignoring.", type, ((data == null) ? "null" : data.GetType().ToString()));
                }
            }
            catch (Exception ex)
            {
                log.Error("SaveUpdatedData: could not save " + type, ex);
            }
        }

        private void UpdateLastUpdated(StaticDataTypes type, DateTime lastUpdated)
        {
            log.Debug("UpdateLastUpdated: updating last updated date");
            // update the timestamp for the type of item of interest
            // first check the server collection of items
            foreach (LastUpdatedDataItem serverItem in serverLastUpdatedData)
            {
                if (serverItem.Type == type)
                {
                    // search the local collection for a item with the same type
                    // there should only be one - better to use a search that throws an exception if there are 0 or >1
                    foreach (LastUpdatedDataItem localItem in localLastUpdatedData)
                    {
                        if (localItem.Type == type)
                        {
                            localItem.LastUpdated = lastUpdated;
                            // also update the server version - i.e. we're saying here that, because we are using this particular data data, we trust it been witness to the state on the server and no need to check timestamps again in near-term (no harm in checking, though, only a wasted trip across the network)
                            serverItem.LastUpdated = lastUpdated;
                            break;
                        }
                    }
                    break;
                }
            }

            try
            {
                // The whole local list is saved, even when no entry matched the type.
                using (StreamWriter wr = keyValueStore.CreateWriter(ImpaxSettings.CurrentAppServer,LastUpdatedFile))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(LastUpdatedDataItems));
                    xs.Serialize(wr, localLastUpdatedData);
                }
            } 
            catch (Exception ex)
            {
                log.Error("UpdateLastUpdated: could not save last updated file.", ex);
            }
        }

        private object GetLocalData(StaticDataTypes type)
        {
            log.DebugFormat("GetLocalData: getting {0}", type);
            try
            {
                DataSet dataSet = null;

                // Only these three types are read back as typed DataSets. Their stored file name
                // is the enum name.
                if (type == StaticDataTypes.AvailableColumns)
                {
                    dataSet = new AvailableColumnsData();
                }
                else if (type == StaticDataTypes.TeachingFiles)
                {
                    dataSet = new TeachingFileData();
                }
                else if (type == StaticDataTypes.EnumeratedValues)
                {
                    dataSet = new EnumeratedValuesData();
                }
                
                if (dataSet != null)
                {
                    using (StreamReader reader = keyValueStore.CreateReader(ImpaxSettings.CurrentAppServer, type.ToString()))
                    {
                        if (reader == null)
                        {
                            return null;
                        }
                        dataSet.ReadXml(reader);
                        return dataSet;
                    }
                }
                else if (type == StaticDataTypes.CrystalFilters || type == StaticDataTypes.Infinity)
                {
                    // These two types are stored and returned as raw text.
                    using (StreamReader sr = keyValueStore.CreateReader(ImpaxSettings.CurrentAppServer, type.ToString()))
                    {
                        return sr == null ? null : sr.ReadToEnd();
                    }
                }
                else
                {
                    log.DebugFormat("GetLocalData: unknown type {0}. Returning null.", type);
                }
            }
            catch (Exception ex)
            {
                log.Error("GetLocalData: could not read locally cached static data for " + type, ex);
            } 
            
            // Unknown types and read errors both return null.
            return null;
        }

        #endregion
    }
}
