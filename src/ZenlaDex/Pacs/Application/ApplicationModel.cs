/*
 * Builds the client's runtime configuration after login and wraps the server calls the client
 * makes for users, worklists and studies. GetStationConfiguration fetches the station record by
 * the MachineSidHelper.MachineSid value and picks the web service URLs for the station's cluster,
 * from either the container XML or the default URL XML. It reports local hardware back through
 * UpdateStation when that differs, then hands the entity to UpdateStationConfiguration, which
 * turns it into clamped monitor, barcode, theme, log and serial settings on
 * ApplicationConfiguration.Current. Static data reaches StaticDataCache through a handler
 * subscribed in the constructor and removed in ShutDown. The remaining methods load and save
 * preferences, capabilities, worklist columns and active worklists, and run study operations
 * through web service proxies, mostly logging failures and returning false, null or an empty
 * result instead of throwing.
 */
#pragma warning disable 1591

namespace ZenlaDex.Pacs.Application
{
    #region Usings

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using ZenlaDex;
    using ZenlaDex.Cache;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.ConfigArea;
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.ListArea;
    using ZenlaDex.Messaging;
    using ZenlaDex.Pacs.Data;
    using ZenlaDex.Pacs.Framework;
    using ZenlaDex.Pacs.ImageDisplay;
    using ZenlaDex.User.Administration.Web.Services.Proxy;
    using ZenlaDex.User.Security.Web.Services.Proxy;
    using ZenlaDex.User.Web.Services.Proxy;
    using ZenlaDex.Web.Services.Proxy;
    using Microsoft.Win32;
    using log4net;
    using ZenlaDex.Pacs.Web.Services.Proxy.Agent;
    using ZenlaDex.Pacs.Web.Services.Proxy;
    using ZenlaDex.User.Data;
    using ZenlaDex.Framework.Services;
    using ZenlaDex.Client.Core.Data;
    using lanrovel;

    #endregion

    /// <summary>
    /// Keeps almost no instance state of its own: apart from the lazily created study info service,
    /// results are written into shared singletons such as ApplicationConfiguration.Current,
    /// LoginSessionManager, StaticDataCache and DisplayController, or into the static fields at the
    /// end of the class. Each proxy-based method builds its own agent from the default login
    /// session and the URI that ApplicationConfiguration.GetServiceUri returns for a named service.
    /// </summary>
    public class ApplicationModel : BaseModel, IApplicationModel
	{
        #region class members

        /// <summary>
        /// These four file names are joined to the log directory in UpdateStationConfiguration and
        /// stored on ApplicationConfiguration.Current. SendLogFilesToServer later reads those
        /// stored paths back, not these constants.
        /// </summary>
        private const string ClientLogName = "client.log";
        private const string ImageAreaLogName = "image_client.log";
        private const string WorkflowLogName = "client_workflow.log";
        private const string PerformanceLogFileName = "client_performance.log";
        /// <summary>
        /// Assigned to storage group rows whose ClusterId is null when GetStationConfiguration
        /// parses the container XML. Rows that already carry a cluster id keep it.
        /// </summary>
        private const string defaultClusterId = "LOCALCLUSTER";

        /// <summary>
        /// Lazy defers creating the service until the first .Value access in UpdateStudyStatus,
        /// AssociateKeyword, GetStudiesForPatient or GetStudyByUid, so constructing the model never
        /// builds it. Every later access returns the same instance.
        /// </summary>
        private readonly Lazy<IAsyncEnterpriseStudyInfoService> studyInfoService;
        
        private static readonly ILog log = LogManager.GetLogger(typeof(ApplicationModel));
        /// <summary>
        /// A separate named logger. In this class it only records dictation start and completion,
        /// together with the study ref and the sender passed in.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        #endregion

        #region constructors

        /// <summary>
        /// Sets up the application model
        /// </summary>
        /// <param name="studyInfoService"></param>
        public ApplicationModel(Lazy<IAsyncEnterpriseStudyInfoService> studyInfoService)
        {
            // Only the Lazy wrapper is stored here; the service inside it is not touched yet.
            this.studyInfoService = studyInfoService;
            // From here on StaticDataCache can call back into this model for data it needs. The
            // subscription keeps this instance reachable from the cache singleton until ShutDown
            // removes it.
            StaticDataCache.Instance.OnGetUpdatedData += new Pacs.Framework.StaticDataCache.GetUpdatedDataHandler(StaticDataCache_getUpdatedData);

        }
        #endregion

        #region IApplicationModel Members

        /// <summary>
        /// Shuts down this application model.
        /// </summary>
        public override void ShutDown()
        {
            // Clear this user's session
            LoginSessionManager.GetDefaultSession().SessionData.Clear();

            // Clear the ZenlaDex clipboard
            QuatenexClipboard.Clear();
            
            // Runs after the session data and the clipboard are cleared, and before the event is
            // detached and the cache is flushed.
            base.ShutDown();           
            // A newly constructed delegate removes the handler added in the constructor, because
            // delegate removal matches on target object and method, not on the delegate instance.
            StaticDataCache.Instance.OnGetUpdatedData -= new StaticDataCache.GetUpdatedDataHandler(StaticDataCache_getUpdatedData);
            CacheManager.GetCacheManager().Flush();
        }

        /// <summary>
        /// Gets the requested static data (i.e. data that changes infrequently, 
        /// or applies to everyone) from whatever source (web service, local file, 
        /// etc.) is appropriate.  We expect this to be called by the static data cache,
        /// which gathers its list of the requested data when a user logs on.
        /// </summary>
        /// <param name="type">The type of static data to get</param>
        /// <param name="updatedData">The data that the update method returns</param>
        private void StaticDataCache_getUpdatedData(object sender, StaticDataTypes type, ref object updatedData)
        {
            // Only three static data types are answered. For any other type updatedData is left as
            // the caller passed it in, because it is a ref parameter that nothing assigns.
            switch (type)
            {
                case StaticDataTypes.AvailableColumns:
                    {
                        // Yields null when the web service call fails, because
                        // QueryWebServiceForAvailableColumns catches and logs the exception.
                        updatedData = QueryWebServiceForAvailableColumns();
                        break;
                    }
                case StaticDataTypes.DisplayConfig:
                    {
                        // GetStaticDataFromServer returns null when the call throws and may return
                        // an empty string. The "as string" cast below therefore stores null or
                        // empty in DisplayConfigDataXML in those cases.
                        updatedData = GetStaticDataFromServer();
                        // this will get picked up elsewhere, as the underlying pacsApplication places hooks
                        // that respond to PropertyChanged events in the BaseModel
                        ApplicationConfiguration.Current.DisplayConfigDataXML = updatedData as string;
                        break;
                    }
                case StaticDataTypes.MvfDataDictionary:
                    {
                        // Null when no ImageMetaDataService URI is configured, when the request
                        // throws before any data is read, or when the response body is empty.
                        // MvfDataDictionary receives that same value.
                        updatedData = GetDataDictionaryFromServer();
                        ApplicationConfiguration.Current.MvfDataDictionary = updatedData as string;
                        break;
                    }                    
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Gets the details of the current station.
        /// </summary>
        public void GetStationConfiguration()
        {
            log.Info("GetStationConfiguration: getting station configuration");

            // Identifies this machine to the station service. CopySystemInfoIntoStationEntity
            // later writes the same value into DataSrcName.
            string MSID = MachineSidHelper.MachineSid;
            Uri serviceUri;

            // The using block disposes the agent on every exit: normal completion, the early
            // return after a failed GetStation, and any exception thrown further down.
            using (StationWebService agent = new StationWebService(LoginSessionManager.GetDefaultSession()))
            {
                serviceUri = ApplicationConfiguration.GetServiceUri("StationWebService");
                // A missing URI ends the method with an exception before any station is fetched.
                // Unlike a failed GetStation call, this path applies no default station
                // configuration.
                if (serviceUri == null)
                {
                    throw new Exception("GetStationConfiguration: Unable to obtain StationWebService Uri");
                }

                log.Debug("GetStationConfiguration: loading station configuration with service: " + serviceUri);

                agent.Url = serviceUri.ToString();

                StationEntity stationEntity;

                try
                {
                    // StationDN takes DataSrcName as the server returned it. This happens before
                    // CopySystemInfoIntoStationEntity overwrites DataSrcName with MSID.
                    stationEntity = agent.GetStation(MSID);
                    ApplicationConfiguration.Current.StationDN = stationEntity.DataSrcName;
                }
                catch (Exception ex)
                {
                    // The exception is logged, not rethrown. The return below then skips the URL
                    // handling and the station update, so only UpdateStationConfiguration runs, on
                    // an empty entity.
                    ExceptionLogger.LogException(ex, "GetStationConfiguration: Unable to Get Station Configuration, " + ex.Message + ", using default configuration.", true, true);

                    /// Using this default configuration is not a good thing.  The CommonConfig array contains some critical settings like AutoOpenPatientList that will
                    /// leave several parts of the client in a bad state if not set correctly.  This should not happen unless there was a bad station configuration
                    /// and in that case, the status areas will not set correctly when the client is logged in and the client may crash.  This default
                    /// station configuration loads the essential bits of the client so that a user can change the station configuration.  Note that this should only
                    /// happen in the bad station configuration scenarios.
                    /// 
                    StationEntity defaultStationEntity = new StationEntity();

                    // With an empty entity, UpdateStationConfiguration falls back to
                    // GenerateDefaultStationConfigData and GenerateDefaultStationContainerData.
                    // The web service URLs therefore stay as they were before this call.
                    UpdateStationConfiguration(defaultStationEntity);
                    return;
                }

#region Web Service Information Handling

                /// Determine if there is an StationContainerCustomData dataset and if that dataset contains a Web Service Array Row with a ClusterId
                /// value that equals the ClusterId from the StationEntity.  This is ignored if the StationContainerConfigXML is null, empty or 
                /// unparsable.
                bool processingDefaultUrlXML = true;
                // Stays null only when neither the container XML nor the default URL XML was read.
                // The check after the default URL block turns that case into an exception.
                StationContainerCustomData stationContainerCustom = null;
                if (!String.IsNullOrEmpty(stationEntity.StationContainerConfigXml))
                {
                    stationContainerCustom = new StationContainerCustomData();
                    stationContainerCustom.ReadXml(new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml)));

                    //hack - if there are no clusterids, add some
                    if (stationContainerCustom.StorageGroup.Count > 0)
                    {
                        // Example: two storage group rows, one with ClusterId "A" and one null.
                        // Only the null row is set to LOCALCLUSTER. The rewritten XML goes back
                        // into the entity so that UpdateStationConfiguration and any UpdateStation
                        // call see the filled-in ids.
                        stationContainerCustom.StorageGroup.Where(sg => sg.IsClusterIdNull())
                                                               .ToList()
                                                               .ForEach(sg => sg.ClusterId = defaultClusterId);
                        stationEntity.StationContainerConfigXml = stationContainerCustom.GetXml();
                    }

                    // A match needs a Service row whose parent ServicesAccess row has the
                    // station's ClusterId. Example: station cluster "C1" with services under
                    // access rows "C1" and "C2" matches, so the default URL XML is not consulted.
                    if (stationContainerCustom.Service.Count > 0)
                    {
                        var qry = from StationContainerCustomData.ServiceRow s in stationContainerCustom.Service
                                  where s.ServicesAccessRow.ClusterId.ToString() == stationEntity.ClusterId
                                  select s;

                        // Count() over the query is only used as an existence test. If no row
                        // matches, processingDefaultUrlXML stays true even though
                        // stationContainerCustom already holds the parsed container data.
                        if (qry.Select(d => d).Count() > 0)
                        {
                            // found web services data in StationContainerConfigXml.
                            processingDefaultUrlXML = false;
                        }

                    }
                    // When the default URL XML is then empty, stationContainerCustom remains the
                    // parsed container data. The URL loop below then finds no rows for the
                    // station's cluster and changes no URLs.
                    if (processingDefaultUrlXML)
                    {
                        log.Info("GetStationConfiguration: StationContainerConfigXml does not contain any web Service data. Will try the DefaultServiceUrlXml");
                    }
                }

                // Taken when the container XML was empty or had no services for the station's
                // cluster, and the default URL XML has content. stationContainerCustom is replaced
                // with a dataset built from the default XML.
                if (processingDefaultUrlXML && !String.IsNullOrEmpty(stationEntity.DefaultServiceUrlXml))
                {
                    /// found service information in DefaultServiceUrlXml.  Will make a StationContainerCustom Dataset from this XML.
                    stationContainerCustom = new StationContainerCustomData();

                    // A default XML that parses but holds no Service rows stops the whole method
                    // with an exception. The station update and UpdateStationConfiguration do not
                    // run in that case.
                    stationContainerCustom.ReadXml(new XmlTextReader(new StringReader(stationEntity.DefaultServiceUrlXml)));
                    if (stationContainerCustom.Service.Count == 0)
                    {
                        throw new Exception("Service data does not exist in DefaultServiceUrlXml");
                    }

                    // default service data doesn't come in with a cluster id so give the Service ClusterIdRow the cluster ID of the station entity.
                    stationContainerCustom.Service.ToList().ForEach(a => a.ServicesAccessRow.ClusterId = stationEntity.ClusterId);

                    // copy the default data to the StationEntity's StationContainerConfigXML dataset
                    if (!String.IsNullOrEmpty(stationEntity.StationContainerConfigXml))
                    {
                        // If a StationEntity StationContainerConfigXml field had a value, parse it in to a separate dataset
                        // that receives the DefaultServiceUrlXml service data
                        StationContainerCustomData stationContainerConfig = new StationContainerCustomData();
                        // The container XML is parsed a second time into its own dataset. The
                        // default services can then be added under the station's cluster without
                        // touching stationContainerCustom, which the URL loop below still reads.
                        stationContainerConfig.ReadXml(new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml)));

                        //hack - if there are no clusterids, add some
                        if (stationContainerConfig.StorageGroup.Count > 0)
                        {
                            // The same null-ClusterId fill as above, applied to this second copy.
                            // Without it the rewritten container XML would lose the defaults
                            // assigned earlier, because the first rewrite was made to
                            // stationEntity's XML and this copy is parsed again.
                            stationContainerConfig.StorageGroup.Where(sg => sg.IsClusterIdNull())
                                                                   .ToList()
                                                                   .ForEach(sg => sg.ClusterId = defaultClusterId);
                        }

                        // create a new ServicesAccess row for the new StationContainerCustom dataset that will contain the XML
                        StationContainerCustomData.ServicesAccessRow newSaRow = stationContainerConfig.ServicesAccess.NewServicesAccessRow();
                        newSaRow.ClusterId = stationEntity.ClusterId;
                        stationContainerConfig.ServicesAccess.AddServicesAccessRow(newSaRow);

                        foreach (StationContainerCustomData.ServiceRow serviceRow in stationContainerCustom.Service)
                        {
                            // Only Name, Url and DN are copied for each default service. Any other
                            // columns of the source rows do not reach the merged XML.
                            StationContainerCustomData.ServiceRow saServiceRow = stationContainerConfig.Service.NewServiceRow();
                            saServiceRow.ServicesAccessId = newSaRow.ServicesAccessId;
                            saServiceRow.Name = serviceRow.Name;
                            saServiceRow.Url = serviceRow.Url;
                            saServiceRow.DN = serviceRow.DN;
                            stationContainerConfig.Service.AddServiceRow(saServiceRow);
                        }

                        // The merged XML replaces the entity's container XML, which
                        // UpdateStationConfiguration, CreateStationConfigurationXml and any
                        // UpdateStation call then see. When the container XML was empty, this
                        // merge is skipped and the entity's XML is left as it was.
                        stationEntity.StationContainerConfigXml = stationContainerConfig.GetXml();
                    }

                }

                // Reached as null only when both the container XML and the default URL XML are
                // null or empty.
                if (stationContainerCustom == null)
                {
                    throw new Exception("Could not get Web Service information from StationEntity");
                }

                // Update the web service urls for the station's cluster
                //
                foreach (StationContainerCustomData.ServiceRow webServiceContainer in stationContainerCustom.Service.Where(s => s.ServicesAccessRow.ClusterId == stationEntity.ClusterId))
                {
                    string name = webServiceContainer.Name;
                    string url = webServiceContainer.Url;
                    ApplicationConfiguration.Current.UpdateWebServices(name, url);
                }

#endregion Web Service Information Handling.

                // copy the system info into the station entity as requried by additional hardware configuration info
                // i.e. COM ports and monitors
                if (CopySystemInfoIntoStationEntity(MSID, stationEntity))
                {
                    try
                    {
                        int ret = agent.UpdateStation(stationEntity);

                        // A zero return is taken to mean that the server stored nothing; it is
                        // logged as an error and the method carries on.
                        if (ret == 0)
                        {
                            log.Error("GetStationConfiguration: Station information was not updated.");
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "GetStationConfiguration: unable to update station configuration: ", true, true);
                    }
                }
                else
                {
                    log.Debug("GetStationConfiguration: No changes to system. Update not required.");
                }

                // The entity passed here includes the cluster-id fill, the merged container XML
                // and the hardware data that CopySystemInfoIntoStationEntity wrote, whether or not
                // UpdateStation succeeded.
                UpdateStationConfiguration(stationEntity);
            }

            log.Info("GetStationConfiguration: finished getting station configuration");
        }

        /// <summary>
        /// Updates the client's cached station configuration values to reflect those stored in the specified station entity.
        /// </summary>
        /// <param name="stationEntity"></param>
        private void UpdateStationConfiguration(StationEntity stationEntity)
        {
            log.Info("UpdateStationConfiguration: updating station configuration");

            // first steps in preparing to work w/ the station configuration
            StationConfig typedStationConfig = new StationConfig();
            
            // A null entity or an empty CommonConfigXml skips parsing and uses defaults built from
            // the current GuiSetup values.
            if (stationEntity != null && !String.IsNullOrEmpty(stationEntity.CommonConfigXml))
            {
                try
                {
                    typedStationConfig.XmlString = stationEntity.CommonConfigXml;
                }
                catch (Exception ex)
                {
                    // The catch logs the failure and adds a default row. The StationConfigData[0]
                    // lookup further down still expects at least one row to be present.
                    string exMsg = string.Format("{0}Error occurred while hydrating station config details typed data set with config XML data", "UpdateStationConfiguration: ");
                    log.Error(exMsg, ex);
                    GenerateDefaultStationConfigData(typedStationConfig, ApplicationConfiguration.Current);
                }
            }
            else
            {
                log.Debug("UpdateStationConfiguration: Common config XML for the station is empty, using default data.");
                // No station configuration for this station, generate some default values...
                GenerateDefaultStationConfigData(typedStationConfig, ApplicationConfiguration.Current);
            }
         
            // handle new data bits
            StationContainerCustomData stationContainerCustomData = new StationContainerCustomData();

            // Only null is tested here, not empty. An empty string goes to ReadXml, which throws,
            // and the catch then adds a default container row.
            if (stationEntity != null && stationEntity.StationContainerConfigXml != null)
            {
                try
                {
                    stationContainerCustomData.ReadXml(new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml)));
                }
                catch (Exception ex)
                {
                    log.Error("UpdateStationConfiguration: could not read station container data.  Using defaults", ex);
                    GenerateDefaultStationContainerData(stationContainerCustomData);

                }
            }
            else 
            {
                log.Debug("UpdateStationConfiguration: station container data is empty.  Using defaults");
                GenerateDefaultStationContainerData(stationContainerCustomData);
            }

            // The first StationContainerCustom row supplies EnableStationConfiguration and the
            // theme fallback used below.
            StationContainerCustomData.StationContainerCustomRow appSettings = stationContainerCustomData.StationContainerCustom[0];
            ApplicationConfiguration.Current.EnableStationConfiguration = appSettings.EnableStationConfiguration;

            StationConfigEntity typedStationConfigRow = typedStationConfig.StationConfigData[0];

            // The station setting is in minutes and the idle limit in seconds. For example, 15
            // minutes gives 900.
            ApplicationConfiguration.Current.MaxIdleTimeStationSeconds = typedStationConfigRow.SecurityAutomaticLogoffMins * 60;
            ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen = typedStationConfigRow.MonitorListArea;
            // LoginScreen receives the configured value as it is, because this assignment comes
            // before the clamping below.
            StaticDataCache.Instance.LoginScreen = typedStationConfigRow.MonitorListArea;
            SoapProxyBase.EnableGzipByDefault = typedStationConfigRow.WebServicesCompression;
            // Read once and used for every clamp that follows. On a single-monitor machine every
            // screen index below becomes 0.
            int totalMonitors = SystemInformation.MonitorCount;

            // Limits the list screen to the range 0 to totalMonitors - 1. With 3 monitors, a
            // configured 5 becomes 2 and -1 becomes 0.
            if (ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen < 0)
            {
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen = 0;
            }
            if (ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen > totalMonitors - 1)
            {
                ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen = totalMonitors - 1;
            }

            // The image display start screen is clamped to the same range before it is used to
            // bound the image monitor count.
            ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen = typedStationConfigRow.MonitorImageAreaStarting;
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen < 0)
            {
                ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen = 0;
            }
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen > totalMonitors - 1)
            {
                ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen = totalMonitors - 1;
            }

            // The count is kept between 1 and the number of monitors from the start screen onward.
            // With 3 monitors and start screen 1, a configured 4 becomes 2 and a configured 0
            // becomes 1.
            ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay = typedStationConfigRow.ImageAreaNumMonitors;
            if (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay < 1)
            {
                ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay = 1;
            }
            if (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay > totalMonitors - ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen)
            {
                ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay = totalMonitors - ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
            }

            // The extended monitor index gets the same 0 to totalMonitors - 1 clamp as the list
            // and image start screens.
            ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor = typedStationConfigRow.DisplayExtendedMonitorNumber;
            if (ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor < 0)
            {
                ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor = 0;
            }
            if (ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor > totalMonitors - 1)
            {
                ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor = totalMonitors - 1;
            }

            // Only the first character of the start and stop strings is used. An empty string
            // leaves the previous prefix or postfix unchanged.
            if (typedStationConfigRow.BarcodeStartChar.Length > 0)
            {
                ApplicationConfiguration.Current.BarcodePrefix = typedStationConfigRow.BarcodeStartChar[0];
            }
            if (typedStationConfigRow.BarcodeStopChar.Length > 0)
            {
                ApplicationConfiguration.Current.BarcodePostfix = typedStationConfigRow.BarcodeStopChar[0];
            }
            ApplicationConfiguration.Current.BarcodeAttributeName = typedStationConfigRow.BarcodeField;
            
            // Matching is an exact, case-sensitive comparison with the enum member names. Null,
            // "accessionnumber" or any other unknown text all end up as StudyID.
            if (typedStationConfigRow.BarCodeAction == null)
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.StudyID;
            }
            else if (typedStationConfigRow.BarCodeAction == BarCodeActions.AccessionNumber.ToString())
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.AccessionNumber;
            }
            else if (typedStationConfigRow.BarCodeAction == BarCodeActions.StudyUid.ToString())
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.StudyUid;
            }
            else if (typedStationConfigRow.BarCodeAction == BarCodeActions.OrderReference.ToString())
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.OrderReference;
            }
            else if (typedStationConfigRow.BarCodeAction == BarCodeActions.OrderID.ToString())
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.OrderID;
            }
            else if (typedStationConfigRow.BarCodeAction == BarCodeActions.StudyID.ToString())
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.StudyID;
            }
            else
            {
                ApplicationConfiguration.Current.BarcodeAction = BarCodeActions.StudyID;
            }
 
            // The station config theme takes priority, then the container row's theme, then Green.
            // Enum.Parse here is case-sensitive, and a name that matches no GuiColors.Themes
            // member throws out of this method.
            if (typedStationConfigRow.Theme == null)
            {
                if (appSettings.IsThemeNull())
                {
                    ApplicationConfiguration.Current.Theme = GuiColors.Themes.Green;
                }
                else
                {
                    ApplicationConfiguration.Current.Theme = (GuiColors.Themes)Enum.Parse(typeof(GuiColors.Themes), appSettings.Theme);
                }
            }
            else
            {
                ApplicationConfiguration.Current.Theme = (GuiColors.Themes)Enum.Parse(typeof(GuiColors.Themes), typedStationConfigRow.Theme);
            }

            // Held as one combined XML string on ApplicationConfiguration.Current, built from the
            // entity after all the rewrites made by GetStationConfiguration.
            string stationConfiguartionXML = CreateStationConfigurationXml(stationEntity);
            ApplicationConfiguration.Current.StationConfigurationXML = stationConfiguartionXML;
                      
            //Log file configuration      
            string logFileDirectory = Environment.ExpandEnvironmentVariables("%PUBLIC%\\Impax\\Logs");
            // Creation failures are only logged, so the log file paths below are set even if the
            // folder could not be created.
            AttemptDirectoryCreation(logFileDirectory);

            // Each path joins the expanded Logs folder under %PUBLIC% with one of the file name
            // constants at the top of the class.
            ApplicationConfiguration.Current.ApplicationLogFileName = Path.Combine(logFileDirectory, ClientLogName);
            ApplicationConfiguration.Current.ImageAreaLogFileName = Path.Combine(logFileDirectory, ImageAreaLogName);
            ApplicationConfiguration.Current.WorkflowLogFileName = Path.Combine(logFileDirectory, WorkflowLogName);
            ApplicationConfiguration.Current.PerformanceLogFileName = Path.Combine(logFileDirectory, PerformanceLogFileName);

            ApplicationConfiguration.Current.LogLevel = typedStationConfigRow.LogLevel;
            ApplicationConfiguration.Current.ImageViewerLogLevel = typedStationConfigRow.ImageViewerLogLevel;
            ApplicationConfiguration.Current.TimingLogLevel = typedStationConfigRow.TimingLogLevel;

            ApplicationConfiguration.Current.VoxarOnExtendedMonitor = typedStationConfigRow.VoxarIntegrationOnExtendedMonitor;
            ApplicationConfiguration.Current.OrthoOnExtendedMonitor = typedStationConfigRow.OrthopaedicApplicationOnExtendedMonitor;

            // Both the client and the CD burn log levels follow the station's LogLevel, not
            // separate settings.
            ImpaxSettings.ClientLogLevel = ApplicationConfiguration.Current.LogLevel;
            ImpaxSettings.CDBurnLogLevel = ApplicationConfiguration.Current.LogLevel;

            // UpdaterUrl gets the absolute form of the ClientInstaller URI, or null when none is
            // configured.
            Uri uri = ApplicationConfiguration.Current.GetUri("ClientInstaller");
            ImpaxSettings.UpdaterUrl = (uri == null ? null : uri.AbsoluteUri);
            ApplicationConfiguration.Current.UseNormalFonts = ImpaxSettings.UseNormalFonts;

            // Reached through GetStationConfiguration, StationConfigXml has normally been
            // rewritten by CopySystemInfoIntoStationEntity and so holds at least one StationCustom
            // row. The method logs its own failures and does not rethrow.
            SetupCustomStationSettings(stationEntity.StationConfigXml);

            log.Info("UpdateStationConfiguration: finished updating station configuration");
            // Runs after the completion message, so a failure here is not covered by that log
            // line.
            ApplicationDefaultXML.Instance().SetButtonSizeInfom(typedStationConfig);
        }

        /// <summary>
        /// Generates an XML string to reflect the specified station entity.
        /// </summary>
        /// <param name="stationEntity"></param>
        /// <returns></returns>
        public string CreateStationConfigurationXml(StationEntity stationEntity)
        {
            // Pure string concatenation with no parsing or escaping. A null fragment adds nothing.
            // For example "<A/>", null, "<B/>" and null give "<ROOT><A/><B/></ROOT>".
            string commonConfigXml = stationEntity.CommonConfigXml;
            string stationConfigXml = stationEntity.StationConfigXml;
            string containerConfigXml = stationEntity.StationContainerConfigXml;
            string stationConfigurationXML = "<ROOT>" + commonConfigXml + stationConfigXml + containerConfigXml + stationEntity.StorageGroupXml + "</ROOT>";
            return stationConfigurationXML;
        }

        private void SetupCustomStationSettings(string stationConfigXml)
        {
            // Every assignment in the try block is applied in order. If one throws, the settings
            // before it stay set, the rest keep their previous values, and the exception is only
            // logged.
            try
            {
                StationCustomData typedStationCustom = new StationCustomData();
                typedStationCustom.XmlString = stationConfigXml;
                // Throws when the XML yields no StationCustom row. The catch below then logs it
                // and none of the serial settings are applied.
                StationCustomEntity typedStationCustomRow = typedStationCustom.StationCustom[0];

                ApplicationConfiguration.Current.SerialComPort = typedStationCustomRow.SerialCOMPort;
                ApplicationConfiguration.Current.SerialBaudRateValue = typedStationCustomRow.SerialBaudRate;
                ApplicationConfiguration.Current.SerialParityValue = typedStationCustomRow.SerialParity;
                ApplicationConfiguration.Current.SerialDataBitsValue = typedStationCustomRow.SerialDataBits;
                ApplicationConfiguration.Current.SerialStopBitValue = typedStationCustomRow.SerialStopBit;
                ApplicationConfiguration.Current.SerialFieldToSendValue = typedStationCustomRow.SerialFieldToSend;
                ApplicationConfiguration.Current.SerialPerformMWL = typedStationCustomRow.SerialPerfModWorklistLookup;
                ApplicationConfiguration.Current.SerialTruncateIdentifiers = typedStationCustomRow.SerialTruncateIdentifiers;
                ApplicationConfiguration.Current.SerialTrimIdentifiers = typedStationCustomRow.SerialTrimIdentifiers;
                ApplicationConfiguration.Current.SerialMaxPatientIdLength = typedStationCustomRow.SerialMaxPatientIdLength;
                ApplicationConfiguration.Current.SerialMaxStudyIdLength = typedStationCustomRow.SerialMaxStudyIdLength;
                ApplicationConfiguration.Current.SerialJustificationValue = typedStationCustomRow.SerialJustification;
                ApplicationConfiguration.Current.SerialPadCharCode = typedStationCustomRow.SerialPadCharCode;
                ApplicationConfiguration.Current.SerialStartMsgCharCode = typedStationCustomRow.SerialStartMessageCharCode;
                ApplicationConfiguration.Current.SerialSecondStartMsgCharCode = typedStationCustomRow.SerialSecondStartMessageCharCode;
                ApplicationConfiguration.Current.SerialEndMsgCharCode = typedStationCustomRow.SerialEndMessageCharCode;
                // The pause and Ixlelia timeouts are converted to int. Convert.ToInt32 throws
                // OverflowException if a value does not fit, and the catch below then skips every
                // setting that comes after it.
                ApplicationConfiguration.Current.SerialPauseBetweenMsgs = Convert.ToInt32(typedStationCustomRow.SerialMillisecondPauseBetweenMessages);
                // These two settings come after the pause conversion, so they are skipped whenever
                // that conversion throws.
                ApplicationConfiguration.Current.SerialDefaultModalityAETitle = typedStationCustomRow.SerialDefaultModalityAETitle;
                ApplicationConfiguration.Current.SerialInterfaceType = typedStationCustomRow.SerialInterfaceType;
                
                // Converted like the pause value, and subject to the same abort of every later
                // setting if a conversion fails.
                ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds = Convert.ToInt32(typedStationCustomRow.IxleliaCardPulledTimeoutSeconds);
                ApplicationConfiguration.Current.IxleliaScreenLockFailsafePeriodSeconds = Convert.ToInt32(typedStationCustomRow.IxleliaScreenLockFailsafePeriodSeconds);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "SetupCustomStationSettings: could not set up custom station settings", true, true);
            }
        }

        private void AttemptDirectoryCreation(string directoryPath)
        {
            // An existing folder returns at once. Directory.CreateDirectory also creates any
            // missing parent folders.
            if (Directory.Exists(directoryPath))
            {
                log.Debug("AttemptDirectoryCreation: Log file directory exists, doing nothing.");
                return;
            }
            try
            {
                Directory.CreateDirectory(directoryPath);
                log.Debug("AttemptDirectoryCreation: Successfully created log folder: " + directoryPath);
            }
            catch (Exception ex)
            {
                // Only logged, never rethrown. The caller goes on to set log file paths inside the
                // folder either way.
                ExceptionLogger.LogException(ex, "AttemptDirectoryCreation: Unable to create directory: " + directoryPath, true);
            }
        }

        /// <summary>
        /// Copies the existing LDAP entry for this station into the specified station entity.
        /// </summary>
        /// <param name="MSID">The machine SID for this station.</param>
        /// <param name="stationEntity">The station entity to apply the changes to.</param>
        /// <returns>Changes = True, No Changes = False</returns>
        private bool CopySystemInfoIntoStationEntity(string MSID, StationEntity stationEntity)
        {
            // Becomes true when any field the server should store differs from this machine. That
            // result is what makes GetStationConfiguration call UpdateStation.
            bool change = false;
            try
            {
                // Set without marking a change, so a different DataSrcName alone does not cause an
                // UpdateStation call.
                stationEntity.DataSrcName = MSID;

                if (stationEntity.ObjectClass != "zenlaDex-WorkstationProfile")
                {
                    stationEntity.ObjectClass = "zenlaDex-WorkstationProfile";
                    change = true;
                }

                // String.Equals here is case-sensitive, so a stored name that differs from the
                // computer name only by letter case is replaced and counts as a change.
                if (String.IsNullOrEmpty(stationEntity.Name) || !(stationEntity.Name.Equals(SystemInformation.ComputerName)))
                {
                    stationEntity.Name = SystemInformation.ComputerName;
                    change = true;
                }

                // The property reads the registry on each access, once for this comparison and
                // once for the assignment.
                if (stationEntity.DotNetFrameworkVersions != DotNetFrameworkVersions)
                {
                    stationEntity.DotNetFrameworkVersions = DotNetFrameworkVersions;
                    change = true;
                }

                if (stationEntity.Version != StationInformation.Instance.ClientVersion)
                {
                    stationEntity.Version = StationInformation.Instance.ClientVersion;
                    // A new client version also clears the time the version was last confirmed,
                    // setting it to an empty string.
                    stationEntity.VersionLastConfirmedTime = "";
                    change = true;
                }

                // Monitor count and COM ports are read on the first call in the process and cached
                // in static fields. Later calls, including for other instances, compare against
                // those cached values, so hardware changed while the process runs is not seen.
                if (firstLogin)
                {
                    firstLogin = false;
                    monitorCount = SystemInformation.MonitorCount;
                    Win32Com com = new Win32Com();
                    ports = com.GetAvailableComPorts();
                }

                // This part deals with stationconfigxml    
                StationCustomData stationCustomData = new StationCustomData();
                // HydrateStationCustomData guarantees at least one StationCustom row, so the index
                // below has a row to read.
                HydrateStationCustomData(stationEntity, stationCustomData);

                StationCustomEntity stationCustomRow = stationCustomData.StationCustom[0];

                if (stationCustomRow.MonitorsTotal != monitorCount)
                {
                    stationCustomRow.MonitorsTotal = monitorCount;
                    change = true;
                }

                // COM ports
                int numPorts = stationCustomData.AvailableComPorts.Count;
                bool isDifferent = false;
                // Different counts are enough to mark a change. With equal counts, every system
                // port must appear among the stored ports.
                if (numPorts != ports.Count)
                {
                    isDifferent = true;
                }
                else
                {
                    // Example: stored ports {1, 3} and system ports {1, 4}; port 4 is not found,
                    // so the list is rebuilt. Stored {1, 2} against system {1, 1} finds both
                    // entries and counts as equal.
                    foreach (int systemPort in ports)
                    {
                        bool found = false;
                        for (int i = 0; i < numPorts; i++)
                        {
                            if (stationCustomData.AvailableComPorts[i].PortNumber == systemPort)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            isDifferent = true;
                        }
                    }
                }
                if (isDifferent)
                {
                    change = true;
                    // Removing the first element numPorts times empties the stored list. For
                    // example, with 3 rows there are three removals of element 0.
                    for (int i = 0; i < numPorts; i++)
                    {
                        stationCustomData.AvailableComPorts.Remove(stationCustomData.AvailableComPorts[0]);
                    }

                    // The stored list is rebuilt in the order the system reported the ports.
                    foreach (int systemPort in ports)
                    {
                        stationCustomData.AvailableComPorts.Add(new ComPortEntity { PortNumber = systemPort });
                    }
                }

                // The XML is written back on every successful call, even when nothing changed.
                // GetStationConfiguration and UpdateStationConfiguration then read this text.
                stationEntity.StationConfigXml = stationCustomData.XmlString;
                return change;
            }
            catch (Exception ex)
            {
                // Any failure reports "no change", so UpdateStation is skipped. Fields already
                // assigned before the failure, such as Name or Version, stay modified on the
                // entity.
                log.Error("CopySystemInfoIntoStationEntity: Failed to copy LDAP information into the station entity.", ex);
                return false;
            }
        }

        /// <summary>
        /// Populates the specified station custom data with information taken from the specified station.
        /// </summary>
        /// <param name="stationEntity"></param>
        /// <param name="stationCustomData"></param>
        private void HydrateStationCustomData(StationEntity stationEntity, StationCustomData stationCustomData)
        {
            // Three cases: XML that parses, XML that fails to parse (a default row is added), and
            // empty XML (a default row is added). In all three the entity's XML is left untouched.
            if (!String.IsNullOrEmpty(stationEntity.StationConfigXml))
            {
                try
                {
                    stationCustomData.XmlString = stationEntity.StationConfigXml;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "HydrateStationCustomData: error occurred while hydrating station config details typed data set with common config XML data: ", true, true);
                    GenerateDefaultStationCustomData(stationCustomData);
                }
            }
            else
            {
                GenerateDefaultStationCustomData(stationCustomData);
            }

            // Covers XML that parses but has no StationCustom row. After this check the dataset
            // always holds at least one row.
            if (stationCustomData.StationCustom.Count == 0)
            {
                log.Error("HydrateStationCustomData: Station configuration data does not exist. Using default template.");
                GenerateDefaultStationCustomData(stationCustomData);
            }
        }

        /// <summary>
        /// Generates a StationConfigEntity based on invocation parameters.
        /// </summary>
        /// <param name="stationConfig"></param>
        /// <param name="appConfig"></param>
        /// <returns></returns>
        private void GenerateDefaultStationConfigData(StationConfig stationConfig, ApplicationConfiguration appConfig)
        {
            // Appends one row whose monitor fields come from the values GuiSetup already holds,
            // for example from an earlier update in this process. Every other field keeps the
            // StationConfigEntity defaults, which then feed the logoff, barcode, theme and log
            // level settings.
            stationConfig.StationConfigData.Add(
                new StationConfigEntity
                {
                    MonitorListArea = appConfig.GuiSetup.ShowListOnWhichScreen,
                    MonitorImageAreaStarting = appConfig.GuiSetup.ShowListOnWhichScreen,
                    ImageAreaNumMonitors = appConfig.GuiSetup.NumberOfMonitorsForImageDisplay
                }
            );
        }

        /// <summary>
        /// Generate a new set of default station custom data.
        /// </summary>
        /// <param name="stationCustomData"></param>
        private void GenerateDefaultStationCustomData(StationCustomData stationCustomData)
        {
            // create a new blank record in our data set
            stationCustomData.StationCustom.Add(new StationCustomEntity());

            // Comports have less need for default values.  They are repopulated every time the user logs in anyway.
        }

        private void GenerateDefaultStationContainerData(StationContainerCustomData stationContainerCustomData)
        {
            // The row is created from the table, so it carries the column defaults, and it is
            // added as the single container row that UpdateStationConfiguration reads at index 0.
            StationContainerCustomData.StationContainerCustomRow containerCustomRow = stationContainerCustomData.StationContainerCustom.NewStationContainerCustomRow();
            stationContainerCustomData.StationContainerCustom.AddStationContainerCustomRow(containerCustomRow);
        }
 
        /// <summary>
        /// Examines the static data cache (if enabled) to see if a query to the server for static data is required. 
        /// When this query is required, it's executed and the client's static configuration is updated to reflect the result.
        /// </summary>
        public void GetStaticData()
        {
            // if we don't use the static data cache, we've got a bit of a problem, otherwise, ask the static data cache
            // to give us the stuff we gotta get off the server            
            object data = StaticDataCache.Instance.GetData(StaticDataTypes.DisplayConfig);
            // A null result leaves the display config XML as it was. If the cache calls
            // StaticDataCache_getUpdatedData for this request, that handler has already stored the
            // same value.
            if (data != null)
            {
                ApplicationConfiguration.Current.DisplayConfigDataXML = data as string;
            }

            // the required bits are null, so get what our server has, and update the cache
            data = StaticDataCache.Instance.GetData(StaticDataTypes.MvfDataDictionary);
            // The data dictionary follows the same rule: only a non-null cache result replaces the
            // stored value.
            if (data != null)
            {
                ApplicationConfiguration.Current.MvfDataDictionary = data as string;
            }
        }

        /// <summary>
        /// Downloads static data from the server.
        /// </summary>
        /// <returns>Static data.</returns>
        private string GetStaticDataFromServer()
        {
            AdminConfigAgent agent = null;
            string staticData = string.Empty;
            // A missing URI makes serviceUri.ToString() throw inside the try below, so that case
            // also ends in a logged null result.
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("AdminConfigService");

            try
            {
                agent = new AdminConfigAgent(LoginSessionManager.GetDefaultSession(), serviceUri.ToString());
                staticData = agent.GetDisplayConfigData();
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "GetStaticDataFromServer: Unable to Get Static Data XML from agent, ", true, true);
                return null;
            }

            // An empty result is logged but still returned as an empty string, unlike the null
            // returned on an exception.
            if (string.IsNullOrEmpty(staticData))
            {
                log.Error("GetStaticDataFromServer: GetDisplayConfigData() agent returned empty string.");
            }

            return staticData;
        }
        
        /// <summary>
        /// Gets the meta data dictionary from the server.
        /// </summary>
        /// <returns>The meta data dictionary.</returns>
        private string GetDataDictionaryFromServer()
        {
            log.Debug("GetDataDictionaryFromServer: getting data dictionary");

            // get the file from the uri
            Stream reader = null;
            WebResponse response = null;
            string dictionary = null;

            try
            {
                // define the service uri
                string url = null;
                // Without a configured ImageMetaDataService URI no request is sent, and the method
                // returns null.
                Uri serviceUri = ApplicationConfiguration.GetServiceUri("ImageMetaDataService");

                if (serviceUri != null)
                    url = serviceUri.ToString();

                if (!string.IsNullOrEmpty(url))
                {
                    // buid the http request
                    WebRequest request = WebRequest.Create(url);
                    // A POST whose body is a fixed ASCII XML command and whose header carries the
                    // session's AuthenticationTicket. ContentLength is set from the byte count
                    // before the stream is written.
                    request.Method = "POST";
                    request.Timeout = 90 * 1000; // 90 seconds
                    request.Headers.Add("ZenlaDex", LoginSessionManager.GetDefaultSession().AuthenticationTicket);
                    request.Headers.Add("Content-Encoding", "gzip");
                    byte[] bytes = Encoding.ASCII.GetBytes("<StudyMetaDataRequest xmlns=\"http://www.quatenex.com/hc\"><Command><Action>GetDataDictionary</Action></Command><GetDataDictionary/></StudyMetaDataRequest>");
                    request.ContentLength = bytes.Length;

                    // send the http request
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(bytes, 0, bytes.Length);
                    newStream.Close();

                    // get the http response
                    response = request.GetResponse();
                    Byte[] readBuffer = new Byte[4096];
                    reader = response.GetResponseStream();
                    int bytesRead;

                    // Reads 4096-byte chunks, decodes each as ASCII and appends it. The first
                    // append to the null string works as plain concatenation. An empty body never
                    // enters the loop, so null is returned.
                    while ((bytesRead = reader.Read(readBuffer, 0, readBuffer.Length)) != 0)
                    {
                        dictionary += Encoding.ASCII.GetString(readBuffer, 0, bytesRead);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged. The finally block below still closes the stream and the response if
                // they were opened.
                log.Error("GetDataDictionaryFromServer: could not get data dictionary", ex);
            }
            finally
            {
                if (reader != null)
                    reader.Close();

                if (response != null)
                    response.Close();
            }

            return dictionary;
        }

        /// <summary>
        /// Load or save plugin user preferences.
        /// </summary>
        /// <param name="pluginID">The plugin ID.</param>
        /// <param name="action">LOAD/SAVE</param>
        public void ManagePluginUserPreferences(string pluginID, string action)
        {
            // Registers this machine's MAC address with UserPreferences before any preference
            // call, as LoadUserPreferences also does for the current user.
            UserPreferences.SetPreferencesMACAddress(StationInformation.Instance.GetMacAddress());

            // Load/Save the third-party settings from/to the user preferences
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserWebService");
            UserWebService uwsAgent = new UserWebService(LoginSessionManager.GetDefaultSession());
            // A null UserWebService URI throws here, before either the load or the save branch is
            // reached.
            uwsAgent.Url = serviceUri.ToString();

            
            // Only the exact string "LOAD" loads; any other action value saves. Load errors are
            // not caught here and reach the caller.
            if (action == "LOAD")
            {
                log.Debug("ManagePluginUserPreferences: Reading DRATARO user preferences from service: " + serviceUri);
                DisplayController.PluginPreferences = uwsAgent.GetThirdPartyPreferences(pluginID);
                return;
            }

            try
            {
                // Nothing is sent when the plugin preferences are null or empty, and save failures
                // are only logged.
                if (((DisplayController.PluginPreferences != null) && (DisplayController.PluginPreferences.Length > 0)))
                {
                    uwsAgent.SaveThirdPartyPreferences(pluginID, DisplayController.PluginPreferences);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "ManagePluginUserPreferences: Writing " + pluginID + " user configuration to the service failed: " + serviceUri, true);
            }
        }

        /// <summary>
        /// Loads the user preferences.
        /// </summary>
        /// <param name="impersonationUserId">The user ID of the user being impersonated.</param>
        /// <param name="userDn">The user DN of the user to load preferences for.</param>
        public void LoadUserPreferences(string impersonationUserId, string userDn)
        {
            log.Info("LoadUserPreferences: loading user preferences");

            // An empty impersonation id loads the logged-in user's own preferences. Any other
            // value loads that user's preferences through the admin service, without the MAC
            // address, LR mappings or authorization context.
            if (impersonationUserId.Length == 0)
            {
                UserPreferences.SetPreferencesMACAddress(StationInformation.Instance.GetMacAddress());

                Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserWebService");
                log.Debug("LoadUserPreferences: loading user preferences with service: " + serviceUri);

                UserWebService agent = new UserWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();
                

                // The preferences XML is fetched synchronously; a failure here reaches the caller.
                XmlNode root = agent.GetPreferences();
                log.Info("LoadUserPreferences: parsing preferences");
                UserPreferences.SetPreferences(new Preferences(root));
                UserPreferences.LevelId = userDn;
                log.Info("LoadUserPreferences: finished parsing preferences");

                log.Info("LoadUserPreferences: loading LR mappings");
                // LR mappings are applied only when the preferences contain that node, and they
                // are tied to the user DN passed in.
                XmlNode preferenceNode = UserPreferences.Get("zenlaDex-PreferencesImpaxLRMappings", "LRMappings", false);
                if (preferenceNode != null)
                {
                    LRMappingsController lrController = new LRMappingsController();
                    lrController.Initialize();
                    lrController.EntityID = userDn;
                    lrController.ApplyLRMappings(preferenceNode.OuterXml);
                }
                log.Info("LoadUserPreferences: finished loading LR mappings");

                // Here we're going to save the authorization context somewhere that can be
                // accessed quickly, LoginSessionManager is probably not a bad place...
                log.Info("LoadUserPreferences: getting authorization data");
                XmlDocument xmlDoc = new XmlDocument();
                // The preferences root is copied into a standalone document so that the
                // authorization element can be found with an XPath query and stored on
                // LoginSessionManager.
                xmlDoc.LoadXml(root.OuterXml);
                XmlNode authorization = xmlDoc.SelectSingleNode("//preferences/authorization");
                LoginSessionManager.SetAuthorizationContext(authorization.OuterXml);

                // Stays empty when there is no default session or it has no login result.
                string profileDn = "";

                LoginSession session = LoginSessionManager.GetDefaultSession();
                if (session != null)
                {
                    if (session.LoginResult != null)
                    {
                        profileDn = session.LoginResult.ProfileDn;
                    }
                }

                DisplayController.PreferencesLevelId = profileDn;

                log.Info("LoadUserPreferences: finished getting authorization data");

                // Columns are loaded before the active worklists, and both come after the
                // preferences have been set.
                WorklistColumns.Load(userDn);

                LoadActiveWorkLists();
            }
            else
            {
                /////////////////////////////////////////
                // Impersonated user prefs
                /////////////////////////////////////////
                UserPreferences.SetPreferencesMACAddress(null);

                Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
                log.Debug("LoadUserPreferences: loading user preferences with service: " + serviceUri);
                
                UserAdminWebService agent = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();
  
                XmlNode root = agent.GetPreferences(impersonationUserId);
                log.Info("LoadUserPreferences: parsing preferences");
                UserPreferences.SetPreferences(new Preferences(root));
                // In this branch the impersonated user id serves as the preference level id for
                // both UserPreferences and DisplayController.
                UserPreferences.LevelId = impersonationUserId;
                DisplayController.PreferencesLevelId = impersonationUserId;
                log.Info("LoadUserPreferences: finished parsing preferences");

                WorklistColumns.Load(impersonationUserId);
                LoadActiveWorkLists();
            }

            log.Info("LoadUserPreferences: finished loading user preferences");
        }

        /// <summary>
        /// Sets the site capability XML string for the LoginSessionManager.
        /// </summary>
        public void SetSiteCapability()
        {
             log.Info("SetSiteCapability: loading site capability");

            Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
            UserAdminWebService agent = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
            log.Debug("SetSiteCapability: loading site capability with service: " + serviceUri);            
            agent.Url = serviceUri.ToString();

            try
            {
                // Returns as soon as the request is started. The completion message below is
                // logged before the capabilities arrive, and SiteCapability is only set later, in
                // GetAllCapabilitiesCallback.
                agent.BeginGetAllCapabilities(new AsyncCallback(GetAllCapabilitiesCallback), agent);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "could not get capabilities", true, true);
            }

            log.Info("SetSiteCapability: finished loading site capability");
        }

        /// <summary>
        /// Responds to the SetSiteCapability callback.
        /// </summary>
        /// <param name="result"></param>
        private void GetAllCapabilitiesCallback(IAsyncResult result)
        {
            log.Info("GetAllCapabilitiesCallback: retrieving capabilities (callback)");

            // The agent was passed as the async state when the request started. Without it the
            // result cannot be completed, and only an error is logged.
            UserAdminWebService agent = result.AsyncState as UserAdminWebService;
            if (agent != null)
            {
                try
                {                    
                    string siteCapXML = agent.EndGetCapability(result);
                    // Set only when the call completes. On failure the previous SiteCapability
                    // value is kept.
                    LoginSessionManager.SiteCapability = siteCapXML;
                    log.Debug("GetAllCapabilitiesCallback: obtained site capability string: " + siteCapXML);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "could not get capability", true, true);
                }
            }
            else
            {
                log.Error("GetAllCapabilitiesCallback: could not get capability");
            }

            log.Info("GetAllCapabilitiesCallback: finished retrieving capabilities (callback)");
        }

        /// <summary>
        /// Sets the capability XML string of the impersonated user (if any) for the LoginSessionManager.
        /// </summary>
        /// <param name="impersonatedUserDN">The impersonated user's DN.</param>
        public void SetImpersonationUserCapability(string impersonatedUserDN)
        {
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
            UserAdminWebService agent = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
            log.Debug("SetImpersonationUserCapability: loading user capability with service: " + serviceUri);                        
            agent.Url = serviceUri.ToString();

            try
            {
                // A synchronous call. On failure ImpersonationUserCapability keeps its previous
                // value and the error goes only to the log; the agent is disposed either way.
                string capabilityXML = agent.GetCapability(impersonatedUserDN);
                LoginSessionManager.ImpersonationUserCapability = capabilityXML;
            }
            catch (Exception ex)
            {
                string errorMsg = "SetImpersonationUserCapability: could not get capability: " + ex.Message;
                log.Error(errorMsg);
            }
            finally
            {
                agent.Dispose();
            }
        }

        /// <summary>
        /// Saves the user preferences.
        /// </summary>
        /// <param name="impersonationUserId">The user ID of the user being impersonated.</param>
        public void SaveUserPreferences(string impersonationUserId)
        {
            XmlDocument tempDocument = new XmlDocument();
            // One root element collects the modified preferences from DisplayController and
            // UserPreferences, so both sets go out in a single update.
            XmlElement root = tempDocument.AppendChild(tempDocument.CreateElement("preferences")) as XmlElement;
            DisplayController.ExtractModifiedUserPreferences(root);
            UserPreferences.GetUpdatedPreferences(root);

            log.Debug("SaveUserPreferences(string): saving user preferences: ");

            // With no modified preferences no service call is made at all.
            if (root.ChildNodes.Count > 0)
            {
                if (impersonationUserId.Length == 0)
                {
                    // Save the preferences of the current user

                    Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserWebService");
                    log.Debug("SaveUserPreferences(string): saving user preferences with service: " + serviceUri);                        

                    UserWebService agent = new UserWebService(LoginSessionManager.GetDefaultSession());

                    agent.Url = serviceUri.ToString();

                    try
                    {
                        // Synchronous. A failure is logged and shown to the user in an error
                        // dialog, and is not rethrown.
                        agent.UpdatePreferences(root);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "SaveUserPreferences(string): UpdatePreferences failed: ", true, true);
                        GenericDialog.Show(null, LR.GetString("LR_ERROR_UPDATE_PREFERENCES"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);

                    }
                }
                else
                {
                    // Save the preferences of the impersonated (third party) user
                    Uri serviceUri = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
                    log.Debug("SaveUserPreferences(string): saving user preferences with service: " + serviceUri);                        
                    UserAdminWebService agent = new UserAdminWebService(LoginSessionManager.GetDefaultSession());
                    agent.Url = serviceUri.ToString();

                    try
                    {
                        // The impersonated user's preferences are saved through the admin service,
                        // keyed by the impersonation id.
                        agent.UpdatePreferences(impersonationUserId, root);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "SaveUserPreferences(string): UpdatePreferences failed: ", true, true);
                        GenericDialog.Show(null, LR.GetString("LR_ERROR_UPDATE_PREFERENCES"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);

                    }
                }
            }
        }

        /// <summary>
        /// Handles the callback for the UpdatePreference web serivce async method.
        /// </summary>
        /// <param name="result"></param>
        private void EndUpdatePreference(IAsyncResult result)
        {
            // Completes an async preference update whose agent was passed as the state. Errors are
            // logged, and the agent is disposed in the finally block whatever happens.
            UserWebService agent = result.AsyncState as UserWebService;
            if (agent != null)
            {
                try
                {
                    try
                    {
                        agent.EndUpdatePreferences(result);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "EndUpdatePreference:  failed: ", true);
                    }
                }
                finally
                {
                    agent.Dispose();
                }
            }
        }

        /// <summary>
        /// Handles the callback for the UpdatePreference web serivce async method.
        /// </summary>
        /// <param name="result"></param>
        private void EndImpersonationUpdatePreference(IAsyncResult result)
        {
            // The same completion pattern as EndUpdatePreference, for the admin service used for
            // impersonated users.
            UserAdminWebService agent = result.AsyncState as UserAdminWebService;
            if (agent != null)
            {
                try
                {
                    try
                    {
                        agent.EndUpdatePreferences(result);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "EndImpersonationUpdatePreference:  failed: ", true);
                    }
                }
                finally
                {
                    agent.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads the simple finder configuration.
        /// </summary>
        public void LoadSimpleFinderConfiguration()
        {
            log.Info("LoadSimpleFinderConfiguration: loading simple finder configuration");

            // Clear out any old columns
            if (ApplicationConfiguration.Current.SimpleFinderColumns != null)
            {
                // The old list is emptied and released before reloading. Because
                // LoadWorkListColumns returns an empty list on failure, SimpleFinderColumns ends
                // up non-null.
                ApplicationConfiguration.Current.SimpleFinderColumns.Clear();
                ApplicationConfiguration.Current.SimpleFinderColumns = null;
            }

            ArrayList tempList = LoadWorkListColumns(WorkListTypes.ConfigurableSimpleSearch);

            ApplicationConfiguration.Current.SimpleFinderColumns = tempList;

            // Scheduled worklist columns are reloaded in the same pass, with the same empty-list
            // result on failure.
            ArrayList tempScheduledList = LoadWorkListColumns(WorkListTypes.Scheduled);
            ApplicationConfiguration.Current.ScheduledWorkListColumns = tempScheduledList;

            log.Info("LoadSimpleFinderConfiguration: finished loading simple finder configuration");
        }

        /// <summary>
        /// Loads the work list columns.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ArrayList LoadWorkListColumns(WorkListTypes type)
        {
            ArrayList columnData = new ArrayList();
    
            using (WorklistMetaDataService agent = new WorklistMetaDataService())
            {
                try
                {
                    WorkListTypeMetaDataData worklistColumns;

                    // Each listed type asks for its own columns. Any other type gets the
                    // ConfigurableSimpleSearch columns.
                    switch (type)
                    {
                        case WorkListTypes.Scheduled:
                            worklistColumns = agent.GetUserColumnsByListType(WorkListTypes.Scheduled);
                            break;
                        case WorkListTypes.ConfigurableSimpleSearch:
                            worklistColumns = agent.GetUserColumnsByListType(WorkListTypes.ConfigurableSimpleSearch);
                            break;
                        case WorkListTypes.AdHoc:
                            worklistColumns = agent.GetUserColumnsByListType(WorkListTypes.AdHoc);
                            break;
                        case WorkListTypes.CD:
                            worklistColumns = agent.GetUserColumnsByListType(WorkListTypes.CD);
                            break;
                        default:
                            worklistColumns = agent.GetUserColumnsByListType(WorkListTypes.ConfigurableSimpleSearch);
                            break;
                    }

                    // grab a list of the columns in use by the current worklist type
                    foreach (WorkListTypeMetaDataData.DefaultListColumnRow row in worklistColumns.DefaultListColumn.Rows)
                    {
                        WorkListDataColumn column = new WorkListDataColumn();
                        // The mapping is "class.name". For example, class "study" and name
                        // "accession_number" give "study.accession_number", the same key
                        // GetGlobalStudyId reads from ColumnData.
                        column.Mapping = row.AttributeClass + "." + row.AttributeName;
                        column.Ordinal = row.Ordinal;

                        // Set the caption equal to the display resource for this column (if any)
                        if (!row.IsDisplayTextNull())
                        {
                            column.Caption = LR.GetString(row.DisplayText);
                            column.LRConstant = row.DisplayText;
                        }
                        else
                        {
                            column.Caption = column.Mapping;
                        }

                        columnData.Add(column);
                    }

                    // add in our extra columns, SOP class stuff
                    WorkListMetaData.AddExtraColumns(columnData);
                }
                catch (Exception ex)
                {
                    // Only logged. The caller receives whatever columns were added before the
                    // failure, possibly none.
                    ExceptionLogger.LogException(ex, "LoadWorkListColumns: could not get finder columns: ", true);
                }
            }

            return columnData;
        }

        /// <summary>
        /// Gets the site configuration information.
        /// </summary>
        public void GetSiteInformation()
        {
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("AdminConfigService");
            log.Debug("GetSiteInformation: attempting to Site Information with service: " + serviceUri);
            
            ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService agent = new ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService(LoginSessionManager.GetDefaultSession());

            agent.Url = serviceUri.ToString();

            try
            {
                // The site flag picks the patient id comparer: the global one when
                // EnterpriseEnabled is set, the local one otherwise. If the call fails,
                // SiteInformation and the comparer keep their previous values.
                ApplicationConfiguration.Current.SiteInformation = agent.GetSiteConfiguration();
                if (ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled)
                {
                    PatientIdentifier.IdComparer = new GlobalPatientIdsComparer();
                }
                else
                {
                    PatientIdentifier.IdComparer = new LocalPatientIdsComparer();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetSiteInformation: GetSiteConfiguration failed: ", true);
            }
        }

        /// <summary>
        /// Gets the enumerated values for the specified attribute.
        /// </summary>
        /// <param name="attributeClass"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public ArrayList GetEnumeratedValues(string attributeClass, string attributeName)
        {
            ArrayList possibleValues = new ArrayList();
            ApplicationConfiguration appConfig = ApplicationConfiguration.Current;

            // Works only from cached values and makes no service call. Without a cache the result
            // is an empty list.
            if (appConfig.CachedEnumeratedValues != null)
            {
                foreach (EnumeratedValuesData.EnumeratedValuesRow row in appConfig.CachedEnumeratedValues.EnumeratedValues)
                {
                    // Class and name must both match exactly. Matching rows are returned in cache
                    // order, and duplicate values are kept.
                    if (row.AttributeClass == attributeClass && row.AttributeName == attributeName)
                    {
                        possibleValues.Add(row.AttributeValue);
                    }
                }
            }

            return possibleValues;
        }

        /// <summary>
        /// Issues a web service call to get the available columns
        /// </summary>
        /// <returns></returns>
        private AvailableColumnsData QueryWebServiceForAvailableColumns()
        {
            log.Info("QueryWebServiceForAvailableColumns: getting available attributes");

            AvailableColumnsData availableColumns = null;

            try
            {
                ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService agent = new ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService(LoginSessionManager.GetDefaultSession());
                // Done inside the try, so a missing URI also ends in a logged null result.
                agent.Url = ApplicationConfiguration.GetServiceUri("AdminConfigService").ToString();
                log.Debug("QueryWebServiceForAvailableColumns: loading list of available attributes");
                availableColumns = agent.GetAllAvailableColumns();
                log.Info("QueryWebServiceForAvailableColumns: finished getting available attributes");
            }
            catch (Exception e)
            {
                log.Error("QueryWebServiceForAvailableColumns: could not get available columns", e);
            }

            return availableColumns;
        }

        /// <summary>
        /// Loads the active worklists. This first queries the server to find out which 
        /// worklists are active, and then takes that active worklist list and "instantiates"
        /// them on the client.
        /// </summary>
        public void LoadActiveWorkLists()
        {
            // All four lists are created or emptied before any service call. If loading later
            // fails, the caller sees empty lists rather than stale ones, and any other holder of
            // the old list instances sees them emptied.
            if (ApplicationConfiguration.Current.StandardWorkListsToLoad == null)
            {
                ApplicationConfiguration.Current.StandardWorkListsToLoad = new List<WorkListMetaData>();
            }
            else
            {
                ApplicationConfiguration.Current.StandardWorkListsToLoad.Clear();
            }

            if (ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad == null)
            {
                ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad = new List<WorkListMetaData>();
            }
            else
            {
                ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad.Clear();
            }

            if (ApplicationConfiguration.Current.UserWorkListsToLoad == null)
            {
                ApplicationConfiguration.Current.UserWorkListsToLoad = new List<WorkListMetaData>();
            }
            else
            {
                ApplicationConfiguration.Current.UserWorkListsToLoad.Clear();
            }

            if (ApplicationConfiguration.Current.LocalCacheWorkListsToLoad == null)
            {
                ApplicationConfiguration.Current.LocalCacheWorkListsToLoad = new List<WorkListMetaData>();
            }
            else
            {
                ApplicationConfiguration.Current.LocalCacheWorkListsToLoad.Clear();
            }

            using (WorklistMetaDataService agent = new WorklistMetaDataService())
            {
                try
                {
                    // get the active worklists. This may entail a web service call to the server
                    // or a look up from the cached personalisation data.
                    List<string> activeUids = ActiveWorklists.GetActiveUids();

                    WorkListMetaDataData[] data = null;
                    // With no active UIDs the service is not called; data stays null, and the four
                    // lists are replaced with empty ones.
                    if (activeUids.Count > 0)
                    {
                        data = agent.GetMultipleWorkListMetaDataByUid(activeUids);
                    }

                    List<WorkListMetaData> standardWorkLists = new List<WorkListMetaData>();
                    List<WorkListMetaData> scheduledWorkLists = new List<WorkListMetaData>();
                    List<WorkListMetaData> userWorkLists = new List<WorkListMetaData>();
                    List<WorkListMetaData> cachedWorkLists = new List<WorkListMetaData>();

                    if (data != null)
                    {
                        foreach (WorkListMetaDataData metaData in data)
                        {
                            // cache the resultant metadata (in case it's required later)
                            WorklistCache.AddToCache(metaData);
                            var metadataWorklists = WorkListMetaData.ExtractWorkListData(metaData);

                            standardWorkLists.AddRange(WorkListMetaData.ExtractStandardWorklists(metadataWorklists));
                            scheduledWorkLists.AddRange(WorkListMetaData.ExtractScheduledWorklists(metadataWorklists));
                            userWorkLists.AddRange(WorkListMetaData.ExtractUserWorklists(metadataWorklists));
                            cachedWorkLists.AddRange(WorkListMetaData.ExtractCachedWorklists(metadataWorklists));
                        }
                    }

                    log.DebugFormat("{0}loaded {1} worklists, {2} scheduled worklists, {3} user worklists", "LoadActiveWorkLists: ", standardWorkLists.Count, scheduledWorkLists.Count, userWorkLists.Count);
                    // The lists are swapped in only after every metadata set was processed. A
                    // failure part-way through leaves the lists cleared above.
                    ApplicationConfiguration.Current.StandardWorkListsToLoad = standardWorkLists;
                    ApplicationConfiguration.Current.SelectedScheduledWorkListsToLoad = scheduledWorkLists;
                    ApplicationConfiguration.Current.UserWorkListsToLoad = userWorkLists;
                    ApplicationConfiguration.Current.LocalCacheWorkListsToLoad = cachedWorkLists;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "LoadActiveWorkLists: could not get active worklists: ", true, true);
                }
            }
        }

        /// <summary>
        /// Loads the details of the (standard format) scheduled worklists specified 
        /// in the list of selected worklists passed.
        /// </summary>
        /// <param name="applicationConfiguration">The application config for the user.</param>
        /// <param name="selectedWorkLists">The list of selected scheduled worklists.</param>
        public void LoadScheduledWorkListDetails(ApplicationConfiguration applicationConfiguration, List<WorkListMetaData> selectedWorkLists)
        {
            using(WorklistMetaDataService metadataAgent = new WorklistMetaDataService())
            {
                try
                {
                    foreach (WorkListMetaData selectedMetaData in selectedWorkLists)
                    {
                        // Inactive selections are skipped without a call.
                        if (selectedMetaData.WorkListActive)
                        {
                            WorkListMetaDataData metadata;

                            // A null ScheduledWorkListDetails means a standard worklist, fetched
                            // by ListRef. Otherwise the first scheduled list's UID and the
                            // instance date are used, and the selection itself is also cached.
                            if (selectedMetaData.ScheduledWorkListDetails == null)
                            {
                                // It's a standard worklist. Just call the normal 'get metadata by WL uid' method.
                                metadata = metadataAgent.GetSingleWorkListMetaData(selectedMetaData.ListRef);
                            }
                            else
                            {
                                // It's a scheduled worklist, get the metadata by UID and instance date
                                // Some code will assume that the ListRef is all we need, so this is going to make sure that we've got sane 
                                // values for ListRef all the time, even once we request the metadata

                                metadata = metadataAgent.GetSingleScheduledWorkListMetaData(selectedMetaData.ScheduledWorkListDetails.ScheduledList[0].ScheduledListUid, selectedMetaData.ThisInstanceDate);
                                WorklistCache.AddToCache(selectedMetaData);
                            }

                            if (metadata != null)
                            {
                                // Yup, cache this metadata, which we're going to look up again later when we need to display it in the worklist
                                // 
                                WorklistCache.AddToCache(metadata);

                                // We're using ExtractScheduledWorklists even though we don't have multiple scheduled worklists to interate over, but it does the job for us.
                                var scheduledWorkLists = WorkListMetaData.ExtractScheduledWorklists(WorkListMetaData.ExtractWorkListData(metadata));
                                log.DebugFormat("{0}loaded details for {1} scheduled worklists", "LoadScheduledWorkListDetails(ApplicationConfiguration, ArrayList): ", scheduledWorkLists.Count);

                                // Results are appended, not replaced. Calling this twice with the
                                // same selection adds the worklists twice.
                                foreach (WorkListMetaData scheduledWorklist in scheduledWorkLists)
                                {
                                    // we don't want to add the meta data to the user's preferences in this case, as the user hasn't selected any scheduled worklists
                                    // but adding it to the user preferences would do so
                                    applicationConfiguration.SelectedScheduledWorkListsToLoad.Add(scheduledWorklist);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The try encloses the whole loop. For example, if the second of three
                    // selections throws, the third is not fetched and the first one's results stay
                    // added.
                    ExceptionLogger.LogException(ex, "LoadScheduledWorkListDetails(ApplicationConfiguration, ArrayList): could not get scheduled worklist meta data: ", true, true);
                }
            }
        }

        /// <summary>
        /// This will send a list of scheduled list ids and an associated study uid to the server
        /// It will then remove that study from all of those worklists.
        /// </summary>
        /// <param name="scheduledWorkListRefs">A list of scheduled worklist ids to remove (study is always being removed)</param>
        /// <param name="studyUid">The study to remove</param>
        /// <returns>True if all of them have succusfully been removed,  False otherwise</returns>
        public bool RemoveStudyFromScheduledWorkLists(long[] scheduledWorkListRefs, String studyUid)
        {
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("WorkListWebService");
            log.Debug("RemoveStudyFromScheduledWorkLists: removing study with service: " + serviceUri);
            using (WorkListService agent = new WorkListService(LoginSessionManager.GetDefaultSession()))
            {
                agent.Url = serviceUri.ToString();

                try
                {
                    log.DebugFormat("RemoveStudyFromScheduledWorkLists: Removing study: {0} from {1} scheduled lists", studyUid, scheduledWorkListRefs.Length);

                    // True means the call did not throw; nothing in the server's answer is checked
                    // beyond that.
                    agent.RemoveStudyFromScheduledWorklists(scheduledWorkListRefs, studyUid);
                    return true;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "RemoveStudyFromScheduledWorkLists: could not remove study from scheduled worklists: ", true, true);
                    return false;
                }
            }
        }

        /// <summary>
        /// Updates the study status.
        /// </summary>
        /// <param name="item">The item with the study to update</param>
        /// <param name="status">The new study status</param>
        /// <returns>true if successful</returns>
        public bool UpdateStudyStatus(IWorkListItem item, PacsStudyStatus status)
        {
            PacsStudy study = item as PacsStudy;
            // Items that are not a PacsStudy return false without any service call.
            if (study != null)
            {
                log.Debug("UpdateStudyStatus: attempting to update status: " + status + " of study with uid: " + study.GlobalStudyId.StudyUid);
                IdType studyId = new IdType();
                studyId.IdText = study.GlobalStudyId.StudyUid;
                StudyInfo studyInfo;
                try
                {
                    // The current study is fetched by UID and then updated with the new status,
                    // because the status update takes the whole StudyInfo.
                    studyInfo = studyInfoService.Value.GetStudy(studyId);

                    if (studyInfo != null)
                    {
                        studyInfo.PacsStatus = status;
                        studyInfoService.Value.UpdatePacsStudyStatus(studyInfo);
                        return true;
                    }
                    else
                    {
                        // A null study from the service falls through to the final false.
                        log.Error("UpdateStudyStatus:  no valid study returned.");
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "UpdateStudyStatus: BeginUpdatePacsStudyStatus failed: ", true, true);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Asynchronously transmit the specified study to an AE title.
        /// </summary>
        /// <param name="item">The work list item holding the study.</param>
        /// <param name="aeTitle">The target AE title.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool TransmitStudy(IWorkListItem item, string aeTitle)
        {
            bool results;
            PacsStudy study = item as PacsStudy;
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("StudyOpsService");

            if (study != null)
            {
                log.Debug("TransmitStudy: attempting to transmit study with ref: " + study.GlobalStudyId.StudyRef + " to station: " + aeTitle + " with service: " + serviceUri);
                StudyOpsWebService agent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();

                try
                {
                    // True only means the request was started. The actual outcome is logged later
                    // in TransmitCallback, which also disposes the agent.
                    agent.BeginTransmitStudy(study.GlobalStudyId, aeTitle, 2, new AsyncCallback(TransmitCallback), agent);
                    results = true;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "TransmitStudy: BeginTransmitStudy failed: ", true, true);
                    results = false;
                }
            }
            else
            {
                string errorMsg = "TransmitStudy: could not transmit study with ref: " + item + " to station: " + aeTitle + " with service: " + serviceUri;
                log.Error(errorMsg);
                results = false;
            }

            return results;
        }

        /// <summary>
        /// Reponds to TransmitStudy callback
        /// </summary>
        /// <param name="result"></param>
        private void TransmitCallback(IAsyncResult result)
        {
            StudyOpsWebService agent = result.AsyncState as StudyOpsWebService;
            if (agent != null)
            {
                try
                {
                    // The inner try logs any failure of EndTransmitStudy; the outer finally
                    // disposes the agent whether that call succeeded, returned false or threw.
                    try
                    {
                        bool success = agent.EndTransmitStudy(result);
                        if (success)
                        {
                            log.Debug("TransmitCallback: successfully transmitted study");
                        }
                        else
                        {
                            log.Error("TransmitCallback: study transmit failed");
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "TransmitCallback: EndTransmitStudy failed: ", true, true);
                    }
                }
                finally
                {
                    agent.Dispose();
                }
            }
        }

        /// <summary>
        /// Asynchronously transmit the specified study to an AE title for media export.
        /// </summary>
        /// <param name="item">The work list item holding the study.</param>
        /// <param name="aeTitle">The target AE title.</param>
        /// <param name="mediaParams">The media parameters</param>
        /// <returns>True on success, false on failure.</returns>
        public bool TransmitStudyForMediaExport(IWorkListItem item, string aeTitle, string mediaParams)
        {
            bool results;
            PacsStudy study = item as PacsStudy;
            Uri serviceUri = ApplicationConfiguration.GetServiceUri("StudyOpsService");

            if (study != null)
            {
                log.Debug("TransmitStudyForMediaExport: attempting to transmit study with ref: " + study.GlobalStudyId.StudyRef + " to station: " + aeTitle + " with service: " + serviceUri);
                StudyOpsWebService agent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();

                try
                {
                    // Same pattern as TransmitStudy with the media parameters added. The result is
                    // reported in TransmitStudyForMediaExportCallback, which disposes the agent.
                    agent.BeginTransmitStudyForMediaExport(study.GlobalStudyId, aeTitle, 2, mediaParams, new AsyncCallback(TransmitStudyForMediaExportCallback), agent);
                    results = true;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "TransmitStudyForMediaExport: BeginTransmitStudyForMediaExport failed: ", true, true);
                    results = false;
                }
            }
            else
            {
                string errorMsg = "TransmitStudyForMediaExport: could not transmit study with ref: " + item + " to station: " + aeTitle + " with service: " + serviceUri;
                log.Error(errorMsg);
                results = false;
            }

            return results;
        }

        /// <summary>
        /// Reponds to TransmitStudyForMediaExport callback
        /// </summary>
        /// <param name="result"></param>
        private void TransmitStudyForMediaExportCallback(IAsyncResult result)
        {
            StudyOpsWebService agent = result.AsyncState as StudyOpsWebService;
            if (agent != null)
            {
                try
                {
                    try
                    {
                        bool success = agent.EndTransmitStudyForMediaExport(result);
                        if (success)
                        {
                            log.Debug("TransmitStudyForMediaExportCallback: successfully transmitted study for media export");
                        }
                        else
                        {
                            log.Error("TransmitStudyForMediaExportCallback: study transmit for media export failed");
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "TransmitStudyForMediaExportCallback: EndTransmitStudyForMediaExport failed: ", true, true);
                    }
                }
                finally
                {
                    agent.Dispose();
                }

            }
        }


        /// <summary>
        /// Associates a keyword with the specified study.
        /// </summary>
        /// <param name="item">The work list item holding the study.</param>
        /// <param name="keyword">A string representing the keyword to associate to the study.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool AssociateKeyword(IWorkListItem item, string keyword)
        {
            bool results = false;
            PacsStudy study = item as PacsStudy;

            if (study != null)
            {
                log.Debug("AssociateKeyword: attempting to associate keyword: " + keyword + " to study with uid: " + study.GlobalStudyId.StudyUid);
                IdType studyId = new IdType();
                studyId.IdText = study.GlobalStudyId.StudyUid;
                // The lookup runs outside any try, so service errors here reach the caller.
                StudyInfo studyInfo = studyInfoService.Value.GetStudy(studyId);
                if (studyInfo == null)
                {
                    log.Error("AssociateKeyword: no valid study returned.");
                    return false;
                }
                ArrayList keywords;

                if (studyInfo.Keywords != null)
                {
                    keywords = new ArrayList(studyInfo.Keywords);
                }
                else
                {
                    keywords = new ArrayList();
                }

                // The keyword list is compared case-sensitively. For example, with ["a", "b"],
                // adding "b" returns false and sends nothing, while "B" would be added.
                if (!keywords.Contains(keyword))
                {
                    keywords.Add(keyword);
                    studyInfo.Keywords = (string[])keywords.ToArray(typeof(string));

                    try
                    {
                        // The shared study info service is passed as its own async state. True
                        // means the update was started; its outcome is only logged in
                        // UpdateKeywordsCallback.
                        studyInfoService.Value.BeginUpdateKeywords(studyInfo, new AsyncCallback(UpdateKeywordsCallback), studyInfoService.Value);
                        results = true;
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "AssociateKeyword: BeginUpdateKeywords failed: ", true, true);
                        results = false;
                    }
                }
                else
                {
                    log.Debug("AssociateKeyword: the keyword: " + keyword + " is already associated to study: " + study.GlobalStudyId.StudyUid);
                    results = false;
                }
            }

            return results;
        }

        /// <summary>
        /// Handles the callback for the UpdateKeywords web serivce async method.
        /// </summary>
        /// <param name="result"></param>
        private void UpdateKeywordsCallback(IAsyncResult result)
        {
            // The agent here is the shared lazy service, so it is not disposed after completing
            // the call, unlike the proxy agents in the other callbacks.
            IAsyncEnterpriseStudyInfoService agent = result.AsyncState as IAsyncEnterpriseStudyInfoService;

            if (agent != null)
            {
                try
                {
                    agent.EndUpdateKeywords(result);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "UpdateKeywordsCallback: EndUpdateKeywords failed: ", true, true);
                }
            }
        }

        /// <summary>
        /// Starts dictating the specified study (changes the study status).
        /// </summary>
        /// <param name="studyToDictate">The study to dictate.</param>
        /// <returns>true if successful, false otherwise</returns>
        public StudyStatusUpdateResult StartDictation(object sender, IWorkListItem studyToDictate)
        {
            // Stays Failure for items that are not a PacsStudy and when the call throws.
            StudyStatusUpdateResult success = StudyStatusUpdateResult.Failure;
            PacsStudy study = studyToDictate as PacsStudy;

            if (study != null)
            {
                // The workflow log entry is written before the service is called, so it appears
                // even when starting dictation fails.
                wlog.InfoFormat("Dictation Started for study ref {0} from {1}", study.GlobalStudyId.StudyRef, sender);

                Uri serviceUri = ApplicationConfiguration.GetServiceUri("StudyOpsService");
                log.Debug("StartDictation: attempting to start dictation for study with uid: " + study.GlobalStudyId.StudyUid +
                    " with service: " + serviceUri);
                StudyOpsWebService agent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();

                try
                {
                    success = agent.StartDictation(study.GlobalStudyId);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "StartDictation: BeginStartDictation failed: " + ex.Message, true, true);
                }
                finally
                {
                    agent.Dispose();
                }
            }

            return success;
        }

        /// <summary>
        /// Stops dictating the specified study (changes the study status).
        /// </summary>
        /// <param name="studyToDictate">The study to stop dictating.</param>
        /// <returns>true if successful, false otherwise</returns>
        public StudyStatusUpdateResult CompleteDictation(object sender, IWorkListItem studyToDictate)
        {
            StudyStatusUpdateResult success = StudyStatusUpdateResult.Failure;
            PacsStudy study = studyToDictate as PacsStudy;
            
            if (study != null)
            {
                // As in StartDictation, the workflow entry is written before the call, and the
                // agent is disposed in the finally block.
                wlog.InfoFormat("Dictation Completed for study ref {0} from {1}", study.GlobalStudyId.StudyRef, sender);

                Uri serviceUri = ApplicationConfiguration.GetServiceUri("StudyOpsService");
                log.Debug("CompleteDictation: attempting to complete dictation for study with uid: " + study.GlobalStudyId.StudyUid +
                    " with service: " + serviceUri);
                StudyOpsWebService agent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();

                try
                {
                    success = agent.EndDictation(study.GlobalStudyId);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "CompleteDictation: BeginEndDictation failed: ", true, true);
                }
                finally
                {
                    agent.Dispose();
                }
            }

            return success;
        }

        /// <summary>
        /// Gets the global study id object from a work list item.
        /// </summary>
        /// <param name="item">The item holding the study.</param>
        /// <returns>The global study id.</returns>
        public GlobalStudyId GetGlobalStudyId(IWorkListItem item)
        {
            GlobalStudyId globalStudyId = null;
            PacsStudy study = item as PacsStudy;

            if (study != null)
            {
                // The study's own id is the fallback. A server answer replaces it, even when that
                // answer is null. A thrown exception keeps the local id.
                globalStudyId = study.GlobalStudyId;
                Uri serviceUri = ApplicationConfiguration.GetServiceUri("WorkListWebService");
                WorkListService agent = new WorkListService(LoginSessionManager.GetDefaultSession());
                agent.Url = serviceUri.ToString();

                // Ensures the study has an id object so that its StudyUid can be read. If the id
                // was null, the fallback captured above is still null.
                if (study.GlobalStudyId == null)
                {
                    study.GlobalStudyId = new GlobalStudyId();
                }

                // A missing or non-string ColumnData entry is treated as an empty accession
                // number.
                string accessionNum = study.ColumnData["study.accession_number"] as String;

                if (accessionNum == null)
                {
                    accessionNum = "";
                }

                // The server is asked only when an accession number or a study UID is known. The
                // agent is disposed on both branches.
                if (accessionNum != "" || !String.IsNullOrEmpty(study.GlobalStudyId.StudyUid))
                {
                    try
                    {
                        globalStudyId = agent.GetGlobalStudyId(accessionNum, study.GlobalStudyId.StudyUid);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogException(ex, "GetGlobalStudyId: could not get global study id: ", true, true);
                    }
                    finally
                    {
                        agent.Dispose();
                    }
                }
                else
                {
                    agent.Dispose();
                }
            }

            if (globalStudyId == null && study != null)
            {
                log.Info("GetGlobalStudyId: could not get global study id for study with ref: " + study.GlobalStudyId.StudyRef +
                    " and uid: " + study.GlobalStudyId.StudyUid);
            }

            return globalStudyId;
        }

        /// <summary>
        /// Send the log files to the server.
        /// </summary>
        public void SendLogFilesToServer()
        {
            // make some small assumptions about max log file lengths
            bool appSuccess = false, imageSuccess = false, workflowSuccess = false, perfSuccess = false;

            try
            {
                LogFileTransfer uploader = new LogFileTransfer();

                // An empty path leaves that file's flag false. The success dialog therefore needs
                // all four paths set and all four uploads to report success.
                if (ApplicationConfiguration.Current.ApplicationLogFileName.Length > 0)
                {
                    // Each upload passes 10 * 1024, which is 10240, for both size arguments.
                    appSuccess = uploader.SendLogFileToServer(ApplicationConfiguration.Current.ApplicationLogFileName, 10 * 1024, 10 * 1024);
                }

                if (ApplicationConfiguration.Current.ImageAreaLogFileName.Length > 0)
                {
                    imageSuccess = uploader.SendLogFileToServer(ApplicationConfiguration.Current.ImageAreaLogFileName, 10 * 1024, 10 * 1024);
                }

                if (ApplicationConfiguration.Current.WorkflowLogFileName.Length > 0)
                {
                    workflowSuccess = uploader.SendLogFileToServer(ApplicationConfiguration.Current.WorkflowLogFileName, 10 * 1024, 10 * 1024);
                }

                if (ApplicationConfiguration.Current.PerformanceLogFileName.Length > 0)
                {
                    perfSuccess = uploader.SendLogFileToServer(ApplicationConfiguration.Current.PerformanceLogFileName, 10 * 1024, 10 * 1024);
                }

                if (appSuccess && imageSuccess && workflowSuccess && perfSuccess)
                {
                    GenericDialog.Show(null, LR.GetString("LR_LOG_FILES_SENT_TO_SERVER") + ".", LR.GetString("LR_SEND_LOG_FILES_TO_SERVER"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    GenericDialog.Show(null, LR.GetString("LR_LOG_FILES_NOT_SENT_TO_SERVER") + ".", LR.GetString("LR_SEND_LOG_FILES_TO_SERVER"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // A null path, which makes .Length throw, also lands here and shows the same
                // failure dialog.
                ExceptionLogger.LogException(ex, "SendLogFilesToServer: could not send log files to server", true, true);
                GenericDialog.Show(null, LR.GetString("LR_LOG_FILES_NOT_SENT_TO_SERVER") + ".", LR.GetString("LR_SEND_LOG_FILES_TO_SERVER"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets a study by it's patient ID and accession number
        /// </summary>
        /// <param name="patientId">The study's patient ID</param>
        /// <param name="accessionNumber">The study's accession number</param>
        /// <returns></returns>
        public StudyInfo GetStudyByPatientIdAndAccessionNumber(string patientId, string accessionNumber)
        {
            // Returns null before any service call when the accession number is empty.
            if (String.IsNullOrEmpty(accessionNumber))
            {
                log.Debug("GetStudyByPatientIdAndAccessionNumber: accession number is empty - returning null");
                return null;
            }

            // get list of studies pertaining to this patient from clinical service
            StudyInfo[] studies = GetStudiesForPatient(patientId);

            if (studies == null)
            {
                log.Debug("GetStudyByPatientIdAndAccessionNumber: found no studies for patient with ID '" + patientId + "' - returning null");
                return null;
            }

            log.DebugFormat("{0}found studies for patient with ID '{1}' - filtering by accessionNumber '{2}'",
                "GetStudyByPatientIdAndAccessionNumber: ", patientId, accessionNumber);

            // The first study with an order whose accession number matches exactly is returned. An
            // empty array, or a list with no match, gives null.
            return studies.FirstOrDefault(s => (s.Order != null) && s.Order.AccessionNumber == accessionNumber);
        }

        /// <summary>
        /// Gets the studies for the specified patient ID.
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public StudyInfo[] GetStudiesForPatient(string patientId)
        {
            if (String.IsNullOrEmpty(patientId))
            {
                log.Debug("GetStudiesForPatient: patient ID is empty - returning null");
                return null;
            }

            // Only the patient's id text is filled in for the lookup.
            ZenlaDex.Clinical.Data.Patient patient = new ZenlaDex.Clinical.Data.Patient() { Id = new IdType() { IdText = patientId } };

            try
            {
                // The first call to any study info method creates the service through the Lazy
                // wrapper.
                return studyInfoService.Value.GetStudiesForPatient(patient);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetStudiesForPatient: could not get studies with patient ID: " + patientId, true, true);
            }

            return null;
        }

        /// <summary>
        /// Gets a study by study  uid.
        /// </summary>
        /// <param name="studyUid"></param>
        /// <returns></returns>
        public StudyInfo GetStudyByUid(string studyUid)
        {
            if (String.IsNullOrEmpty(studyUid))
            {
                log.Debug("GetStudyByUid: study UID is empty - returning null");
                return null;
            }

            log.Debug("GetStudyByUid: getting study with study UID: " + studyUid);
            IdType id = new IdType() { IdText = studyUid };

            try
            {
                // Errors are logged and turned into null, so the caller cannot tell a missing
                // study from a failed call.
                return studyInfoService.Value.GetStudy(id);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetStudyByUid: could not get study with study UID: " + studyUid, true, true);
            }

            return null;
        }

        /// <summary>
        /// Claims or unclaims studies. The type of action should be passed in and 
        /// the physician name of the current user will need to be set in the study.
        /// </summary>
        /// <param name="action">Claim or unclaim</param>
        /// <param name="studies">List of studies to claim or unclaim (or update)</param>
        /// <param name="physicianName">The name of the "new" owner of the study (or null)</param>
        internal void ClaimOrUnclaimStudies(ClaimOrUnclaim action, List<PacsStudy> studies, string physicianName)
        {
            Cursor.Current = Cursors.WaitCursor;

            // The action only picks the log message. Claim and unclaim both send physicianName
            // unchanged, which may be null.
            switch (action)
            {
                case ClaimOrUnclaim.Claim:
                    log.Debug("ClaimOrUnclaimStudies: claiming studies");
                    break;

                case ClaimOrUnclaim.Unclaim:
                    log.Debug("ClaimOrUnclaimStudies: unclaiming studies");
                    break;
            }

            Uri serviceUri = ApplicationConfiguration.GetServiceUri("StudyOpsService");

            // A null or empty list sends nothing; the wait cursor is still set and then restored.
            if ((studies != null) && (studies.Count > 0))
            {
                log.Debug("ClaimOrUnclaimStudies: attempting to claim studies");

                try
                { 
                    StudyOpsWebService agent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                    agent.Url = serviceUri.ToString();

                    GlobalStudyId[] globalStudyIds = new GlobalStudyId[studies.Count];
                    for (int i = 0; i < studies.Count; i++)
                    {
                        globalStudyIds[i] = studies[i].GlobalStudyId;
                    }
                    // The async begin is followed by a blocking wait, so the call is synchronous
                    // for the caller, who holds the wait cursor until the server answers.
                    IAsyncResult asyncResult = agent.BeginBulkUpdatePhysician(globalStudyIds, physicianName, null, agent);
                    asyncResult.AsyncWaitHandle.WaitOne();

                    bool result = agent.EndBulkUpdatePhysician(asyncResult);
                    if (result)
                    {
                        log.Debug("ClaimOrUnclaimStudies: successfully claimed or unclaimed studies");
                    }
                    else
                    {
                        log.Error("ClaimOrUnclaimStudies: could not claim or unclaim studies");
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "ClaimOrUnclaimStudies: could not claim or unclaim studies", true, true);
                }
            }
            // Reached on success and after a logged exception alike, so the cursor is always
            // restored.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Makes a study a VIP study.
        /// </summary>
        /// <param name="studyUid"></param>
        internal bool MakeStudyVIP(string studyUid)
        {
            bool result = false;
            if (String.IsNullOrEmpty(studyUid))
            {
                log.Error("MakeStudyVIP: could not make study VIP, study uid is null or empty");
                return false;
            }

            // check priviledge on client

            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.UPDATE_STUDY"))
            {
                log.Info("MakeStudyVIP: not authorized to make study with study uid: " + studyUid + " a VIP study");
                return false;
            }

            log.Debug("MakeStudyVIP: attempting to make study with uid: " + studyUid + " a VIP study");

            // get the global study id - the protocol needs to be updated so that this step is unnecessary

            WorkListService worklistAgent = new WorkListService(LoginSessionManager.GetDefaultSession());
            StudyOpsWebService studyOpsAgent = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
            worklistAgent.Url = ApplicationConfiguration.GetServiceUri("WorkListWebService").ToString();
            studyOpsAgent.Url = ApplicationConfiguration.GetServiceUri("StudyOpsService").ToString();
            GlobalStudyId globalStudyId = null;
            try
            {
                // The global id is looked up by UID alone, with a null accession number.
                globalStudyId = worklistAgent.GetGlobalStudyId(null, studyUid);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "MakeStudyVIP: could not get global study id: ", true, true);
            }
            finally
            {
                worklistAgent.Dispose();
            }

            if (globalStudyId != null)
            {
                try
                {
                    // Sets the study's confidentiality_code value to "VIP". Any failure leaves
                    // result false.
                    result = studyOpsAgent.UpdateStudyValue("confidentiality_code", "VIP", globalStudyId);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "MakeStudyVIP: could not make study with uid: " + studyUid + " a VIP study", true, true);
                }
            }
            else
            {
                log.Error("MakeStudyVIP: global study id was null for study uid: " + studyUid);
            }
            // Disposed whether or not the update ran; the worklist agent was already disposed in
            // its finally block.
            studyOpsAgent.Dispose();
            if (result)
            {
                log.Debug("MakeStudyVIP: make study with study uid: " + studyUid + " a VIP study");
            }
            else
            {
                log.Error("MakeStudyVIP: could not make study with study uid: " + studyUid + " a VIP study");
            }
                        
            return result;
        }

        /// <summary>
        /// Gets this machine's reported .Net Framework versions, as a comma-separated string
        /// </summary>
        private static string DotNetFrameworkVersions
        {
            get
            {
                // The subkey names under the NDP key are joined with commas. For example, "v3.5"
                // and "v4" become "v3.5,v4". A missing key gives an empty string.
                using (RegistryKey netFrameworkKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
                {
                    if (netFrameworkKey != null)
                    {
                        string[] versions = netFrameworkKey.GetSubKeyNames();

                        return string.Join(",", versions);
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Static, so these are shared by every instance and are filled only on the first
        /// CopySystemInfoIntoStationEntity call in the process.
        /// </summary>
        private static bool firstLogin = true; 
        private static int monitorCount = 0;
        private static ArrayList ports = null;
       
		#endregion
	}

}
#pragma warning restore 1591
