/*
 * Holds the application-wide configuration as one shared instance, created on the first read of
 * Current and filled with defaults by LoadConfiguration. LoadConfiguration sets the config
 * controllers, text-area settings, debugging flags from the app settings, the window caption built
 * from the assembly file version, and the finder. A table of service names to absolute URIs is
 * filled by SetupWebServices and UpdateWebServices, and read by GetServiceUri, GetService and
 * GetUri. Several properties read user preferences or ask the RIS helper and the login session
 * again on every access, with no caching. GetServiceUri and UpdateWebServices call the table
 * without a null check, so SetupWebServices has to run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Clinical.Data;

using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Messaging.Server.WebServices.Proxy;
using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// An application wide configuration class.
	/// </summary>
	[Serializable]
	public class ApplicationConfiguration : IWorkListConfiguration, IServiceConfiguration, IEnumeratedAttributesConfiguration
	{
		public enum AvailableControllers { ListArea, TextArea, ImageDisplay, ConfigArea, Messaging }
		/// <summary>
		/// LoadConfiguration puts every value of this enum into ConfigControllersToLoad, so each
		/// member added here is loaded as a config controller without further code.
		/// </summary>
		public enum AvailableConfigControllers { Clients, Users, Preferences, Printers }
		/// <summary>
		/// Simple is the default, both in the field initialiser and again in LoadConfiguration.
		/// </summary>
		public enum AvailableFinders { None, Simple, Advanced }
		public enum AuthenticationMethods { UserIdAndPassword, OperatingSystem, Direct }

		/// <summary>
		/// The static applicationState field starts as EmbeddedEprIntegrationState, not as the
		/// first member.
		/// </summary>
		public enum ApplicationStates { ImpaxClientState, UrlEprIntegrationState, EmbeddedEprIntegrationState, RemoteState,
            // states of their own: not started yet (059), run by a script (041), connecting (054), the display's modes (054)
            Stopped, ScriptedState, Connecting, ViewerMode, DesignMode, ShortLayout, LargeViewing, Reading }

        // Services as defined in the Impax Security configuration (group: "Service")
        public const string WorkListWebService = "WorkListWebService";
        public const string WorkListMetaDataWebService = "WorkListMetaDataWebService";
        public const string LoginWebService = "LoginWebService";
        public const string ImageMetaDataService = "ImageMetaDataService";
        public const string ImagePixelDataService = "ImagePixelDataService";
        public const string VoiceCommentService = "VoiceCommentService";
        public const string StudyOpsService = "StudyOpsService";
        public const string AuditWebService = "AuditWebService";
        public const string EnumeratedValuesWebService = "EnumeratedValuesWebService";
        public const string PrintWebService = "PrintWebService";
        public const string MediaExportService = "MediaExportService";
        public const string AdminConfigService = "AdminConfigService";
        public const string TeachingFileService = "TeachingFileService";
        /// <summary>
        /// Lookups in the service table compare these values exactly, and the Hashtable's default
        /// comparer is case-sensitive. Where a constant's name and its text differ, as here, only
        /// the text has to match the configured service name.
        /// </summary>
        public const string HolidayMaintenanceService = "HolidayMaintenanceWebService";
        public const string JobMonitorService = "JobMonitorWebService";
        public const string RisStudyInfoService = "StudyInfoService";
        public const string RisOrderInfoService = "OrderInfoService";
        public const string RisPatientInfoService = "PatientInfoService";
        public const string RisReportInfoService = "RisReportInfoService";
        public const string RisGenericInfoService = "RisGenericInfoService";
        public const string RisWorklistService = "RisWorklistService";
        public const string RisSignoffService = "RisSignoffService";
        public const string RisDistributionService = "RisDistributionService";
        public const string UserWebService = "UserWebService";
        public const string StationWebService = "StationWebService";
        public const string UserAdminWebService = "UserAdminWebService";
        public const string KeyObjectWebService = "KeyObjectWebService";
        public const string NetworkManagmentWebService = "NetworkManagementWebService";
        public const string DicomScuService = "DicomScuService";
        public const string KnowledgeBase = "KnowledgeBase";
        public const string LogFileService = "LogFileService";
        public const string AccessControlAdminWebService = "AccessControlAdminWebService";
        public const string FileDownloadService = "FileDownloadService";
        public const string MessagingService = "MessagingService";
        public const string InstantMessagingService = "InstantMessagingService";
        public const string ReportService = "ReportService";
        public const string DicomReportService = "DicomReportService";
        public const string LastUpdatedService = "LastUpdatedService";
        public const string LicenseManagerService = "LicenseManagerService";
        public const string ImpaxUser = "ImpaxUser";

        /// <summary>
        /// One logger, named explicitly, serves every instance and the static members.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.Pacs.Framework.ApplicationConfiguration" );
        
        /// <summary>
        /// App-settings key that LoadDebuggingFlags parses into logMessagingAtError.
        /// </summary>
        private const string MessagingLoggingAtError = @"logMessagingAtError";

        /// <summary>
        /// Both collaborators are given to the constructor and never replaced. Like every
        /// [NonSerialized] field, they are left null on an instance rebuilt by binary
        /// deserialization, because the constructor and the field initialisers do not run then.
        /// </summary>
        [NonSerialized]
        private readonly ILoginSessionStore loginSessionStore;
        [NonSerialized]
        private readonly IRisUtilities risUtilities;

        /// <summary>
        /// The shared instance behind Current. It is static, so it is not part of any serialized
        /// copy.
        /// </summary>
        private static ApplicationConfiguration current = null;
        /// <summary>
        /// Static and shared by all instances. It starts empty, not null.
        /// </summary>
        private static string preferredApplicationServer = String.Empty;
        /// <summary>
        /// Static state read and written through ApplicationState. It is independent of which
        /// instance is Current.
        /// </summary>
        private static ApplicationStates applicationState = ApplicationStates.EmbeddedEprIntegrationState;

        public static ApplicationConfiguration Current
        {
            get 
            {
                // The instance is stored in current before LoadConfiguration runs.
                // LoadDebuggingFlags writes through Current, and with the field already set that
                // call returns this same object instead of starting construction again.
                if (current == null) 
                {
                    current = new ApplicationConfiguration(LoginSessionStore.Instance, RisUtilities.Instance);
                    lock (current)
                    {
                        current.LoadConfiguration();
                    }
                }
                return current;
            }

			// Replaces the shared instance. Setting null makes the next read build and load a
			// fresh one.
			set { current = value; }
        }

		/// <summary>
		/// Indicates if the dictation system is initialized.
		/// </summary>
		public static bool dictationSystemReady = false;

		#region Fields

		/// <summary>
		/// The worklist group selections start empty and are filled only through their properties.
		/// </summary>
		[NonSerialized]
		private ArrayList selectedStandardWorkListGroups = new ArrayList();
		[NonSerialized]
		private ArrayList selectedScheduledWorkListGroups = new ArrayList();

		[NonSerialized]
		private ArrayList configControllersToLoad = new ArrayList();

		/// <summary>
		/// The standard worklists to load into the station.
		/// </summary>
		[NonSerialized]
        private List<WorkListMetaData> standardWorkListsToLoad = new List<WorkListMetaData>();

		/// <summary>
		/// The standard scheduled worklists to load into the station. List of Workload groups.
		/// </summary>
		[NonSerialized]
        private List<WorkListMetaData> selectedScheduledWorkListsToLoad = new List<WorkListMetaData>();

		/// <summary>
		/// The user worklists to load into the station.
		/// </summary>
		[NonSerialized]
        private List<WorkListMetaData> userWorkListsToLoad = new List<WorkListMetaData>();
        
		/// <summary>
		/// Local-cache worklists, kept apart from the standard, scheduled and user lists above. It
		/// starts empty.
		/// </summary>
		[NonSerialized]
        private List<WorkListMetaData> localCacheWorkListsToLoad = new List<WorkListMetaData>();

		/// <summary>
		/// Personal worklist
		/// </summary>
		[NonSerialized]
		private WorkListMetaData personalCycleListMetaData = null;

		/// <summary>
		/// The personal cycle list cache area
		/// </summary>
		[NonSerialized]
        private object personalCycleListWorklist = new object();

		/// <summary>
		/// The required priority grouping columns.
		/// </summary>
		[NonSerialized]
		private ArrayList personalCycleListRequiredPriorityGroupingColumns = new ArrayList();

		/// <summary>
		/// Null until LoadConfiguration builds a TextAreaGuiConfiguration with its defaults.
		/// </summary>
		[NonSerialized]
		private TextAreaGuiConfiguration textAreaGuiConfig = null;

		/// <summary>
		/// Null until LoadConfiguration assigns the finished GUI configuration, which it does as
		/// its last step.
		/// </summary>
		[NonSerialized]
		private ApplicationGuiConfiguration guiSetup;

		/// <summary>
		/// Unlike the neighbouring lists, this starts null, so readers get null until something
		/// sets it.
		/// </summary>
		[NonSerialized]
		private  ArrayList allowedModalities = null;

		/// <summary>
		/// The simple finder columns.
		/// </summary>
		[NonSerialized]
		private ArrayList simpleFinderColumns = new ArrayList();

		/// <summary>
		/// The scheduled work list columns.
		/// </summary>
		[NonSerialized]
		private ArrayList scheduledWorkListColumns = new ArrayList();

		/// <summary>
		/// The scheduled work list groups.
		/// </summary>
		[NonSerialized]
		private ArrayList scheduledWorkListGroups = new ArrayList();

		/// <summary>
		/// Null until set through CachedEnumeratedValues. Nothing in this class fills it.
		/// </summary>
		[NonSerialized]
		private EnumeratedValuesData cachedEnumeratedValues = null;

		/// <summary>
		/// Not [NonSerialized], so it travels with a serialized copy, as do the plain settings that
		/// follow unless marked otherwise.
		/// </summary>
		private string applicationServer = null;
		private bool vaSite = false;
		private int vaStripLength = 0;
		/// <summary>
		/// Both barcode delimiters default to '\0' until set.
		/// </summary>
		private char barcodePrefix;
		private char barcodePostfix;
		private string barcodeAttributeName = null;
		[NonSerialized]
		private BarCodeActions barcodeAction;
		private AvailableFinders finderToUse = AvailableFinders.Simple;
		/// <summary>
		/// Null by default, unlike the worklist lists, which start as empty collections.
		/// </summary>
		private ArrayList studysSetAside;
		private bool configMonitors = false;
		private string applicationLogFileName = null;
		private string workflowLogFileName = null;
		private string performanceLogFileName = null;
		private string stationDN = null;
		/// <summary>
		/// The XML configuration strings are kept only in memory and are left out of serialization.
		/// </summary>
		[NonSerialized]
		private string stationConfigurationXML = null;
		[NonSerialized]
        private string displayConfigDataXML = null;
		[NonSerialized]
		private string mvfDataDictionary = null;
		private string imageAreaLogFileName = null;
        private string imageViewerLogLevel = null;
		private string logLevel = null;
		/// <summary>
		/// An integer level, kept separately from the string-valued logLevel.
		/// </summary>
		private int timingLogLevel;
        private bool voxarOnExtendedMonitor = false;
        private bool orthoOnExtendedMonitor = false;

		/// <summary>
		/// Maps a service name to its absolute Uri. It stays null until SetupWebServices creates
		/// it, and it is serialized with the instance.
		/// </summary>
		private Hashtable webServices = null;


        #region Serial interface related properties

        /// <summary>
        /// Serial port parameters are stored as the raw strings given to them; this class parses or
        /// validates none of them.
        /// </summary>
        private string serialComPort;
        private string serialBaudRate;
        private string serialParity;
        private string serialDataBits;
        private string serialStopBit;
        private string serialFieldToSend;
        private bool serialPerformMWL;
        private bool serialTruncateIdentifiers;
        private bool serialTrimIdentifiers;
        private int serialMaxPatientIdLength;
        private int serialMaxStudyIdLength;
        private string serialJustification;
        /// <summary>
        /// Character codes are kept as ints, not chars. Each starts at 0.
        /// </summary>
        private int serialPadCharCode;
        private int serialStartMsgCharCode;
        private int serialSecondStartMsgCharCode;
        private int serialEndMsgCharCode;
        private int serialPauseBetweenMsgs;
        private string serialDefaultModalityAETitle;
        private string serialInterfaceType;

        #endregion
        
        /// <summary>
        /// Second counts, each 0 until set through its property.
        /// </summary>
        private int ixleliaCardPulledTimeoutSeconds;
        private int ixleliaScreenLockFailsafePeriodSeconds;
        private int ixleliaIDAgentUnavailableTimoutSeconds;
        private int ixleliaTokenPollFrequencySeconds;

        /// <summary>
        /// 0 means not set: AutomaticLogoutSeconds then falls back to the station value below,
        /// which starts at 20*60 = 1200 seconds.
        /// </summary>
        private int maxIdleTimeUserSeconds;
		
		// configurable idle time for station
		private int maxIdleTimeStationSeconds = 20*60;

		/// <summary>
		/// All four physician-name favourite lists start null, as does the radiologist list.
		/// </summary>
		[NonSerialized]
		private ArrayList performingPhysicianNameFavourites;
		[NonSerialized]
		private ArrayList performingPhysicianNameSbFavourites;
		[NonSerialized]
		private ArrayList performingPhysicianNameIdFavourites;
		[NonSerialized]
		private ArrayList performingPhysicianNamePhFavourites;

		[NonSerialized]
		private ArrayList radiologistNameFavourites;

		[NonSerialized]
		private List<DocumentTitle> documentTitles;

		/// <summary>
		/// Starts as a new SiteInformation, so UsingImpaxTeachingFiles can read it on a freshly
		/// built instance.
		/// </summary>
		[NonSerialized]
		private SiteInformation siteInformation = new SiteInformation();

		/// <summary>
		/// Set by LoadDebuggingFlags from the app settings, and false when the setting is missing
		/// or does not parse.
		/// </summary>
		private bool logMessagingAtError;
		private bool enableStationConfiguration;
		private GuiColors.Themes theme;
		private bool disableAutoUpdateTimer;


		#endregion

		/// <summary>
		/// Only stores the collaborators; it loads nothing. Current calls LoadConfiguration
		/// afterwards. An instance built directly has a null service table, GuiSetup,
		/// TextAreaGuiConfig and Version until LoadConfiguration or the setters fill them.
		/// </summary>
		public ApplicationConfiguration( ILoginSessionStore loginSessionStore, IRisUtilities risUtilities )
		{
			this.loginSessionStore = loginSessionStore;
			this.risUtilities = risUtilities;
		}

		#region Properties

		public static string PreferredApplicationServer
		{
			get { return ApplicationConfiguration.preferredApplicationServer; }
            set { ApplicationConfiguration.preferredApplicationServer = value; }
		}

        /// <summary>
        /// Reads the table of Current, not of any particular instance. An unknown name is logged as
        /// an error and gives null. For example, "LoginWebService" gives its Uri only if
        /// SetupWebServices added that name before.
        /// </summary>
        public static Uri GetServiceUri( string serviceName )
		{
			if ( Current.webServices.Contains( serviceName ) )
			{
				return Current.webServices[ serviceName ] as Uri;
			}
			else
			{
				log.Error( "GetServiceUri(): could not find service: " + serviceName );
			}
			return null;
		}
        
        /// <summary>
        /// Although this is an instance method, it returns the entry from Current's table, not this
        /// instance's. GetUri is the method that reads this instance's own table.
        /// </summary>
        public Uri GetService( string serviceName )
        {
            return ApplicationConfiguration.GetServiceUri( serviceName );
        }

		public ArrayList AllowedModalities
		{
			get { return this.allowedModalities; }
			set { this.allowedModalities = value; }
		}
		
		public bool VASite
		{
			get { return this.vaSite; }
			set { this.vaSite = value; }
		}
		
		public int VAStringLength
		{
			get { return this.vaStripLength; }
			set { this.vaStripLength = value; }
		}
        
		public ArrayList SelectedStandardWorkListGroups
		{
			get { return this.selectedStandardWorkListGroups; }
		    // Setter is for testing access
			set { selectedStandardWorkListGroups = value; }
		}

		public ArrayList SelectedScheduledWorkListGroups
		{
			get { return this.selectedScheduledWorkListGroups; }
            // Setter is for testing access
			set { selectedScheduledWorkListGroups = value; }
		}

		/// <summary>
		/// Static, so a value set here is seen through every instance and survives replacing
		/// Current.
		/// </summary>
		public static ApplicationStates ApplicationState
		{
			get { return applicationState; }
            set { applicationState = value; }
		}

		/// <summary>
		/// LoadConfiguration replaces this list with one holding every AvailableConfigControllers
		/// value.
		/// </summary>
		public ArrayList ConfigControllersToLoad
		{
			get { return this.configControllersToLoad; }
            // Setter is for testing access
			set { this.configControllersToLoad = value; }
		}

		public List<WorkListMetaData> StandardWorkListsToLoad
		{
			get { return this.standardWorkListsToLoad; }
            // Setter is for testing access
			set { this.standardWorkListsToLoad = value; }
		}

		public List<WorkListMetaData> SelectedScheduledWorkListsToLoad
		{
			get { return selectedScheduledWorkListsToLoad; }
			set { selectedScheduledWorkListsToLoad = value; }
		}

		public List<WorkListMetaData> UserWorkListsToLoad
		{
			get { return userWorkListsToLoad; }
			set { userWorkListsToLoad = value; }
		}
        
        /// <summary>
        /// This property is specifically set up to show all of the relevant studies of a given worklist
        /// for one specific Tab.
        /// </summary>
        public bool IncludeRelevantStudies { get; set; }
        
		public List<WorkListMetaData> LocalCacheWorkListsToLoad
		{
			get { return localCacheWorkListsToLoad; }
			set { localCacheWorkListsToLoad = value; }
		}

		/// <summary>
		/// Null until assigned; nothing in this class builds it.
		/// </summary>
		public WorkListMetaData PersonalCycleListMetaData
		{
			get { return this.personalCycleListMetaData; }
            // Setter is for testing access
			set { this.personalCycleListMetaData = value; }
		}
		
		/// <summary>
		/// Typed as object and initialised to a bare object, so it is never null unless a caller
		/// sets null.
		/// </summary>
		public object PersonalCycleListWorklist
		{
			get { return this.personalCycleListWorklist; }
            // Setter is for testing access
			set { this.personalCycleListWorklist = value; }
		}
		
		public ArrayList PersonalCycleListRequiredPriorityGroupingColumns
		{
			get { return this.personalCycleListRequiredPriorityGroupingColumns; }
            // Setter is for testing access
			set { this.personalCycleListRequiredPriorityGroupingColumns = value; }
		}

		public TextAreaGuiConfiguration TextAreaGuiConfig
		{
			get { return this.textAreaGuiConfig; }
            // Setter is for testing access
			set { this.textAreaGuiConfig = value; }
		}

		public ApplicationGuiConfiguration GuiSetup
		{
			get { return this.guiSetup; }
			set { this.guiSetup = value; }
		}
        
		/// <summary>
		/// LoadConfiguration replaces this with a new empty list.
		/// </summary>
		public ArrayList SimpleFinderColumns
		{
			get { return this.simpleFinderColumns; }
            // setter is used for testing
			set { this.simpleFinderColumns = value; }
		}
		
		public ArrayList ScheduledWorkListColumns
		{
			get { return this.scheduledWorkListColumns;}
			set { this.scheduledWorkListColumns = value;}
		}
		
		public ArrayList ScheduledWorkListGroups
		{
			get { return this.scheduledWorkListGroups;}
			set { this.scheduledWorkListGroups = value;}
		}

		public EnumeratedValuesData CachedEnumeratedValues
		{
			get { return this.cachedEnumeratedValues; }
		    // setter is used for testing
			set { this.cachedEnumeratedValues = value; }
		}

		public string ApplicationServer
		{
			get { return this.applicationServer; }
            // setter is used for testing
            set { this.applicationServer = value; }
		}

		/// <summary>
		/// '\0' until set, since the field has no initialiser.
		/// </summary>
		public char BarcodePrefix
		{
			get { return this.barcodePrefix; }
			set { this.barcodePrefix = value; }
		}

		public char BarcodePostfix
		{
			get { return this.barcodePostfix; }
			set { this.barcodePostfix = value; }
		}

		public string BarcodeAttributeName
		{
			get { return this.barcodeAttributeName; }
			set { this.barcodeAttributeName = value; }
		}

		public BarCodeActions BarcodeAction
		{
			get { return this.barcodeAction; }
			set { this.barcodeAction = value; }
		}

		public AvailableFinders FinderToUse
		{
			get { return this.finderToUse; }
			set { this.finderToUse = value; }
		}

		public ArrayList StudysSetAside
		{
			get { return studysSetAside; }
			set { studysSetAside = value; }
		}

		public bool ConfigMonitors
		{
			get { return configMonitors; }
			set { configMonitors = value; }
		}

		public string ApplicationLogFileName
		{
			get { return applicationLogFileName; }
			set { applicationLogFileName = value; }
		}

		public string WorkflowLogFileName
		{
			get { return workflowLogFileName; }
			set { workflowLogFileName = value; }
		}

		public string PerformanceLogFileName
		{
			get { return performanceLogFileName; }
			set { performanceLogFileName = value; }
		}

		/// <summary>
		/// Not serialized, so a deserialized copy returns null here.
		/// </summary>
		public string StationConfigurationXML
		{
			get { return stationConfigurationXML; }
			set { stationConfigurationXML = value; }
		}

        public string DisplayConfigDataXML
        {
            get { return displayConfigDataXML; }
            set { displayConfigDataXML = value; }
        }

		public string MvfDataDictionary
		{
			get { return mvfDataDictionary; }
			set { mvfDataDictionary = value; }
		}

		public string ImageAreaLogFileName
		{
			get { return imageAreaLogFileName; }
			set { imageAreaLogFileName = value; }
		}
        
        public string ImageViewerLogLevel
        {
            get { return imageViewerLogLevel; }
            set { imageViewerLogLevel = value; }
        }
        
		public string LogLevel
		{
			get { return logLevel; }
			set { logLevel = value; }
		}

		public int TimingLogLevel
		{
			get { return timingLogLevel; }
			set { timingLogLevel = value; }
		}

		public string StationDN
		{
			get { return stationDN; }
			set { stationDN = value; }
		}

		public bool VoxarOnExtendedMonitor
		{
			get { return voxarOnExtendedMonitor; }
			set { voxarOnExtendedMonitor = value; }
		}

        public bool OrthoOnExtendedMonitor
        {
            get { return orthoOnExtendedMonitor; }
            set { orthoOnExtendedMonitor = value; }
        }
                
        /// <summary>
        /// This is a handy method to return the time which the user/station is allowed to remain idle
        /// before being automatically logged out
        /// It returns the user property if it has been set otherwise it returns the idle 
        /// time for the station.
        /// </summary>
        public int AutomaticLogoutSeconds
        {
            // A positive user value wins. Otherwise the station value is used. For example, user
            // 600 gives 600, while user 0 or -5 gives the station's 1200 by default.
            get
            {
                if (this.MaxIdleTimeUserSeconds > 0)
                {
                    return this.MaxIdleTimeUserSeconds;
                }

                return this.MaxIdleTimeStationSeconds;
            }
        }

        public string SerialComPort
        {
            get { return this.serialComPort; }
            set { serialComPort = value; }
        }

        public string SerialBaudRateValue
        {
            get { return this.serialBaudRate; }
            set { serialBaudRate = value; }
        }

        public string SerialParityValue
        {
            get { return this.serialParity; }
            set { serialParity = value; }
        }

        public string SerialDataBitsValue
        {
            get { return this.serialDataBits; }
            set { serialDataBits = value; }
        }

        public string SerialStopBitValue
        {
            get { return this.serialStopBit; }
            set { serialStopBit = value; }
        }

        public string SerialFieldToSendValue
        {
            get { return this.serialFieldToSend; }
            set { serialFieldToSend = value; }
        }

        public bool SerialPerformMWL
        {
            get { return this.serialPerformMWL; }
            set { serialPerformMWL = value; }
        }

        public bool SerialTruncateIdentifiers
        {
            get { return this.serialTruncateIdentifiers; }
            set { serialTruncateIdentifiers = value; }
        }

        public bool SerialTrimIdentifiers
        {
            get { return this.serialTrimIdentifiers; }
            set { serialTrimIdentifiers = value; }
        }

        public int SerialMaxPatientIdLength
        {
            get { return this.serialMaxPatientIdLength; }
            set { serialMaxPatientIdLength = value; }
        }

        public int SerialMaxStudyIdLength
        {
            get { return this.serialMaxStudyIdLength; }
            set { serialMaxStudyIdLength = value; }
        }

        public string SerialJustificationValue
        {
            get { return this.serialJustification; }
            set { serialJustification = value; }
        }

        public int SerialPadCharCode
        {
            get { return this.serialPadCharCode; }
            set { serialPadCharCode = value; }
        }

        public int SerialStartMsgCharCode
        {
            get { return this.serialStartMsgCharCode; }
            set { serialStartMsgCharCode = value; }
        }

        public int SerialSecondStartMsgCharCode
        {
            get { return this.serialSecondStartMsgCharCode; }
            set { serialSecondStartMsgCharCode = value; }
        }

        public int SerialEndMsgCharCode
        {
            get { return this.serialEndMsgCharCode; }
            set { serialEndMsgCharCode = value; }
        }

        public int SerialPauseBetweenMsgs
        {
            get { return this.serialPauseBetweenMsgs; }
            set { serialPauseBetweenMsgs = value; }
        }

        public string SerialDefaultModalityAETitle
        {
            get { return this.serialDefaultModalityAETitle; }
            set { serialDefaultModalityAETitle = value; }
        }

        public string SerialInterfaceType
        {
            get { return this.serialInterfaceType; }
            set { serialInterfaceType = value; }
        }
        
        public int IxleliaCardPulledTimeoutSeconds
        {
            get { return this.ixleliaCardPulledTimeoutSeconds; }
            set { ixleliaCardPulledTimeoutSeconds = value; }
        }

        public int IxleliaScreenLockFailsafePeriodSeconds
        {
            get { return this.ixleliaScreenLockFailsafePeriodSeconds; }
            set { ixleliaScreenLockFailsafePeriodSeconds = value; }
        }

        public int IxleliaIDAgentUnavailableTimoutSeconds
        {
            get { return this.ixleliaIDAgentUnavailableTimoutSeconds; }
            set { ixleliaIDAgentUnavailableTimoutSeconds = value; }
        }

        public int IxleliaTokenPollFrequencySeconds
        {
            get { return this.ixleliaTokenPollFrequencySeconds; }
            set { this.ixleliaTokenPollFrequencySeconds = value; }
        }

        /// <summary>
        /// Values of 0 or less count as unset for AutomaticLogoutSeconds.
        /// </summary>
        public int MaxIdleTimeUserSeconds
        {
            get { return this.maxIdleTimeUserSeconds; }
            set { maxIdleTimeUserSeconds = value; }
        }

        public int MaxIdleTimeStationSeconds
        {
            get { return this.maxIdleTimeStationSeconds; }
            set { maxIdleTimeStationSeconds = value; }
        }

        /// <summary>
        /// These favourite lists stay null until a setter assigns them; this class never creates
        /// them.
        /// </summary>
        public ArrayList PerformingPhysicianNameFavourites
        {
            get { return this.performingPhysicianNameFavourites; }
            set { this.performingPhysicianNameFavourites = value; }
        }

        public ArrayList PerformingPhysicianNameSingleByteFavourites
        {
            get { return this.performingPhysicianNameSbFavourites; }
            set { this.performingPhysicianNameSbFavourites = value; }
        }

        public ArrayList PerformingPhysicianNameIdeographicFavourites
        {
            get { return this.performingPhysicianNameIdFavourites; }
            set { this.performingPhysicianNameIdFavourites = value; }
        }

        public ArrayList PerformingPhysicianNamePhoneticFavourites
        {
            get { return this.performingPhysicianNamePhFavourites; }
            set { this.performingPhysicianNamePhFavourites = value; }
        }

        public ArrayList RadiologistNameFavourites
        {
            get { return this.radiologistNameFavourites; }
            set { this.radiologistNameFavourites = value; }
        }

        public List<DocumentTitle> DocumentTitles
        {
            get { return this.documentTitles; }
            set { this.documentTitles = value; }
        }

        /// <summary>
        /// Replaceable as a whole. UsingImpaxTeachingFiles reads TeachingFile from whatever object
        /// is set here.
        /// </summary>
        public SiteInformation SiteInformation
        {
            get { return this.siteInformation; }
            set { this.siteInformation = value; }
        }

        /// <summary>
        /// Default template text. This class only stores it and performs no substitution of its
        /// placeholders.
        /// </summary>
        private string studyCommentsFormat = "[%D  %U, %R] %C";

        /// <summary>
        /// Gets or sets the comments format used for the state automation.
        /// </summary>
        /// <value>
        /// The study comments format.
        /// </value>
        public string StudyCommentsFormat { get { return studyCommentsFormat; } set { studyCommentsFormat = value; } }

        public bool AlwaysSync
        {
            get
            {
                // Read from the user preferences on every access, with false as the fallback
                // value.
                return UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxDisplaySticky", "AlwaysSyncTextArea", false, false);
            }
        }
        /// <summary>
        /// Looks through the direct children of the BehaviorPreferences element for the first one
        /// named defaultStudyLockLocked. Its text is compared with "true" after lowering the case,
        /// so "True" gives true, while " true" with a space, "1" or a missing node give false. Any
        /// exception is logged and gives false.
        /// </summary>
        public bool DefaultStudyLockLocked
        {
            get
            {
                string defaultStudyLockLockedStr = "false";
                try
                {
                    XmlNode behaviorNode = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "BehaviorPreferences", false);
                    if (behaviorNode != null)
                    {
                        // Enumerating an XmlNode walks its child nodes, and the break keeps only
                        // the first match.
                        IEnumerator iter = behaviorNode.GetEnumerator();
                        while (iter.MoveNext())
                        {
                            XmlNode node = iter.Current as XmlNode;
                            if (node != null && node.Name == "defaultStudyLockLocked")
                            {
                                defaultStudyLockLockedStr = node.InnerText;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "DefaultStudyLockLocked: ", true, true);
                    return false;
                }
                
                return (defaultStudyLockLockedStr.ToLower() == "true");
            }
        }

        public bool SyncOnSignOff
        {
            get
            {
                // A constant: this property gives false on every call.
                return false;
            }
        }


        public bool LogMessagingAtError
        {
            get { return logMessagingAtError; }
            set { logMessagingAtError = value; }
        }

		public bool EnableStationConfiguration
		{
			get { return enableStationConfiguration; }
			set { enableStationConfiguration = value; }
		}

		public GuiColors.Themes Theme
		{
			get { return this.theme; }
			set { this.theme = value; }
		}
        
        /// <summary>
        /// Determines if the RIS (e.g. DalmeTro) is installed (alias - is available)
        /// Defaults to false if there was an error determining the availability
        /// </summary>
        public bool UsingImpaxRIS
        {
            // Asks the RIS helper on every access, without caching. Any exception, including one
            // from a null helper on a deserialized copy, is logged and treated as no RIS.
            get
            {
                try
                {
                    return risUtilities.QueryForDalmetroRis();
                }
                catch (Exception ex)
                {
                    log.Error("UsingImpaxRIS: Could not determine if Impax RIS was present. Proceeding without RIS", ex);
                    return false;
                }
            }
        }
        
        public bool UsingImpaxRisWorklists
        {
            // The && skips the permission check when no RIS is found. Both conditions are
            // evaluated again on each read.
            get { return this.UsingImpaxRIS && loginSessionStore.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.RIS"); }
        }
        
        public bool UsingImpaxTeachingFiles
        {
            // True only when the site's teaching-file setting is IMPAX and the login session holds
            // the teaching-files permission.
            get { return ((this.SiteInformation.TeachingFile == ZenlaDex.Pacs.Data.TeachingFiles.IMPAX)
                            && loginSessionStore.IsAuthorized("ZENLADEX.PACS_CLIENT.TEACHING_FILES")); }
        }

        /// <summary>
        /// Auto-property, false until set.
        /// </summary>
        public bool UseNormalFonts { get; set; }

        /// <summary>
        /// Reads the ReportingPreferences element each call and maps the text of its
        /// ReportingMethod child to an enum value. The comparison is exact and case-sensitive, so
        /// "ris" or " RIS" gives Unknown. Under "RIS", the sub-flags are checked in a fixed order,
        /// described below.
        /// </summary>
        public ReportingMethod GetReportingMethod()
        {
            // Stays Unknown when the element or its ReportingMethod child is missing, when the
            // text matches no branch, or when RIS has no flag set to true.
            ReportingMethod reportingMethod = ReportingMethod.Unknown;
            XmlElement reportingPreferences = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
            if (reportingPreferences != null)
            {
                // The XmlElement indexer returns the first child element with this name, or null
                // when there is none.
                XmlNode reportingMethodAttribute = reportingPreferences["ReportingMethod"];
                if (reportingMethodAttribute != null)
                {
                    string reportingMethodText = reportingMethodAttribute.InnerText;
                    if (reportingMethodText == "RIS")
                    {
                        // check if we're using QdSpeech
                        XmlNode qdSpeech = reportingPreferences["QdSpeech"];
                        if (qdSpeech != null)
                        {
                            bool bQdSpeech = false;
                            try
                            {
                                // Convert.ToBoolean on text throws FormatException for text other
                                // than "true" or "false" in any letter case; the flag is then
                                // treated as false.
                                bQdSpeech = Convert.ToBoolean(qdSpeech.InnerText);
                            }
                            catch (FormatException)
                            {
                                // do nothing rather than crash!
                            }
                            // A true QdSpeech flag returns at once, so it overrides every later
                            // flag.
                            if (bQdSpeech)
                            {
                                return ReportingMethod.QdSpeech;
                            }
                        }
                        // check if we're using word integration
                        XmlNode wordIntegration = reportingPreferences["WordIntegration"];
                        if (wordIntegration != null)
                        {
                            bool bWordIntegration = false;
                            try
                            {
                                bWordIntegration = Convert.ToBoolean(wordIntegration.InnerText);
                            }
                            catch (FormatException)
                            {
                                // do nothing rather than crash!
                            }
                            if (bWordIntegration)
                            {
                                // Not returned yet: a later flag that is also true replaces this
                                // value. With WordIntegration and RisThirdPartySerial both true,
                                // the result is RisThirdPartySerial.
                                reportingMethod = ReportingMethod.WordIntegration;
                            }
                        }
                        // check if we're using SpeechInterActive
                        XmlNode siaIntegration = reportingPreferences["SpeechInterActive"];
                        if (siaIntegration != null)
                        {
                            bool bSiaIntegration = false;
                            try
                            {
                                bSiaIntegration = Convert.ToBoolean(siaIntegration.InnerText);
                            }
                            catch (FormatException)
                            {
                                // do nothing rather than crash!
                            }
                            if (bSiaIntegration)
                            {
                                // Like the other RIS sub-flags, any text that Convert.ToBoolean
                                // rejects leaves this flag false.
                                reportingMethod = ReportingMethod.SpeechInterActive;
                            }
                        }
                        // check if we're using RisThirdPartyAnalog
                        XmlNode risThirdPartyAnalog = reportingPreferences["RisThirdPartyAnalog"];
                        if (risThirdPartyAnalog != null)
                        {
                            bool bRisThirdPartyAnalog = false;
                            try
                            {
                                bRisThirdPartyAnalog = Convert.ToBoolean(risThirdPartyAnalog.InnerText);
                            }
                            catch (FormatException)
                            {
                                // do nothing rather than crash!
                            }
                            if (bRisThirdPartyAnalog)
                            {
                                reportingMethod = ReportingMethod.RisThirdPartyAnalog;
                            }
                        }
                        // check if we're using RisThirdPartySerial
                        XmlNode risThirdPartySerial = reportingPreferences["RisThirdPartySerial"];
                        if (risThirdPartySerial != null)
                        {
                            bool bRisThirdPartySerial = false;
                            try
                            {
                                bRisThirdPartySerial = Convert.ToBoolean(risThirdPartySerial.InnerText);
                            }
                            catch (FormatException)
                            {
                                // do nothing rather than crash!
                            }
                            if (bRisThirdPartySerial)
                            {
                                // This flag is checked last, so when true it wins over all the
                                // others except QdSpeech.
                                reportingMethod = ReportingMethod.RisThirdPartySerial;
                            }
                        }
                    }
                    else if (reportingMethodText == "Analog")
                    {
                        // The non-RIS methods each map directly from one text value: "Analog",
                        // "Talk" and "Serial". They ignore the sub-flags.
                        reportingMethod = ReportingMethod.Analog;
                    }
                    else if (reportingMethodText == "Talk")
                    {
                        reportingMethod = ReportingMethod.TalkStation;
                    }
                    else if (reportingMethodText == "Serial")
                    {
                        reportingMethod = ReportingMethod.SerialDictation;
                    }
                }
            }
            return reportingMethod;
        }

		/// <summary>
		/// LoadDebuggingFlags sets this from the DisableAutoUpdateTimer app setting, writing it
		/// through Current.
		/// </summary>
		public bool DisableAutoUpdateTimer
		{
			get { return this.disableAutoUpdateTimer; }
			set { this.disableAutoUpdateTimer = value; }
		}

        /// <summary>
        /// Auto-property, false until set.
        /// </summary>
        public bool ConnectedToMessaging { get; set; }

        /// <summary>
        /// Null before LoadConfiguration. LoadConfiguration then sets it to "" or to the assembly
        /// file version.
        /// </summary>
        public string Version { get; private set; }

		#endregion

		#region Methods

		public void SetupWebServices( Service[] services )
		{
			log.Info( "SetupWebServices(): setting up web services" );
            
            if ( services == null || services.Length == 0 )
            {
                throw new ArgumentNullException( "services", "empty list of services" );
            }

			// Created only when missing, so repeated calls add to the same table unless the flush
			// overload clears it.
			if ( this.webServices == null )
			{
				this.webServices = new System.Collections.Hashtable();
			}

			foreach ( ZenlaDex.User.Security.Data.Service service in services )
			{
				if ( service.Name == null || service.Name.Length == 0 )
				{
					log.Error( "SetupWebServices(): empty service name" );
				}
				else
				{
					// Existing entries are never overwritten here. Replacing a URL needs the flush
					// overload, which clears the whole table.
					if ( !this.webServices.Contains( service.Name ) )
					{
						if ( service.Url == null || service.Url.Length == 0 )
						{
							log.Error( "SetupWebServices(): empty url for service: " + service.Name );
						}
						else
						{
							// A relative or malformed string such as "svc/login" fails
							// absolute-Uri parsing, so it is logged and left out of the table.
							Uri uri = ValidateUri(service.Url);
							if (uri != null) 
							{
								this.webServices.Add(service.Name, uri);
							}
							else 
							{
								log.Debug( "SetupWebServices(): could not add service: " + service.Name + " with url: " + service.Url );
							}
						}
					}
					else
					{
						log.Debug( "SetupWebServices(): service: " + service.Name + " was already here" );
					}
				}
			}

			log.Info( "SetupWebServices(): finished setting up web services" );
		}

		/// <summary>
		/// Returns null instead of throwing when the text is not a valid absolute URI. Only
		/// UriFormatException is caught, and both callers reject null or empty text before calling.
		/// </summary>
		private Uri ValidateUri(string url)
		{
			Uri uri = null;
			try
			{
				uri = new System.Uri(url);
			}
			catch (System.UriFormatException ex)
			{
				log.Error( "ValidateUri(): bad url: " + url + ", msg: " + ex.Message );
			}
			return uri;
		}

		/// <summary>
		/// Clearing happens before SetupWebServices checks its argument. With flush true and a null
		/// or empty array, the table is left empty and then the exception is thrown.
		/// </summary>
		public void SetupWebServices( Service[] services, bool flush )
		{
			if ( this.webServices == null )
			{
				this.webServices = new System.Collections.Hashtable();
			}
			
			if ( flush )
			{
				this.webServices.Clear();
			}

			this.SetupWebServices( services );
		}

		/// <summary>
		/// Adds one entry under the same rules as SetupWebServices, and never replaces an existing
		/// name. The table must already exist, since Contains is called on it with no null check.
		/// </summary>
		public void UpdateWebServices( string name, string url )
		{
			if ( name == null || name.Length == 0 )
			{
				log.Error( "UpdateWebServices(): empty service name" );
			}
			else
			{
				if ( !this.webServices.Contains( name ) )
				{
					if ( url == null || url.Length == 0 )
					{
						log.Error( "UpdateWebServices(): empty url for service: " + name );
					}
					else
					{
						Uri uri = ValidateUri(url);
						if (uri != null) 
						{
							this.webServices.Add(name, uri);
						}
						else 
						{
							log.Debug( "UpdateWebServices(): could not add service: " + name + " with url: " + url );
						}
					}
				}
				else
				{
					log.Debug( "UpdateWebServices(): service: " + name + " was already here" );
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Called by the Current getter right after construction. It resets the config controllers,
		/// the text-area configuration, Version, the finder and its columns, and GuiSetup. Calling
		/// it again replaces all of them with fresh defaults.
		/// </summary>
		internal void LoadConfiguration()
		{		
			// Start off by setting up all of the configuration controllers
			Array availableConfigControllersValues = Enum.GetValues( typeof( AvailableConfigControllers) );
			// With the enum as declared, this gives the list Clients, Users, Preferences,
			// Printers, in declaration order.
			this.ConfigControllersToLoad = new ArrayList( availableConfigControllersValues );

            // Runs while current already refers to this instance, so the write through Current
            // inside it reaches this object.
            this.LoadDebuggingFlags();
         
			/* setup text area configuration */
			this.TextAreaGuiConfig = new ZenlaDex.Framework.TextAreaGuiConfiguration();
			this.TextAreaGuiConfig.Database = "{not specified}";
			// default reporting 
			this.TextAreaGuiConfig.DefaultReportingFacility = TextAreaGuiConfiguration.TaReportingFacilities.None;
			this.TextAreaGuiConfig.PreferredPersonNameScript = TextAreaGuiConfiguration.PersonNameScripts.SingleByte;
			
            /* setup window and tool bar */
            ApplicationGuiConfiguration applicationGuiConfiguration = new ApplicationGuiConfiguration();
            // Reset first, so Version stays "" if no AssemblyFileVersionAttribute is found or if
            // reflection throws.
            this.Version = "";

            try
            {
                // Reads the attributes of the assembly that holds this class, not of the entry
                // assembly.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( true );
                
                foreach ( object o  in attributes )
                {
                    if ( o is System.Reflection.AssemblyFileVersionAttribute )
                    {
                        System.Reflection.AssemblyFileVersionAttribute fileVersionAttr = o as System.Reflection.AssemblyFileVersionAttribute;
                        this.Version = fileVersionAttr.Version;
                        // Only the first file-version attribute is used.
                        break;
                    }
                }
            }
            catch ( Exception e )
            {
                log.Error( "LoadConfiguration(): could not get assembly file version", e );
            }

            // "IMPAX " followed by the version, or "IMPAX " with a trailing space when the version
            // is empty. DefaultWindowCaption keeps a copy of this first value.
            applicationGuiConfiguration.WindowCaption = "IMPAX " + this.Version;
            applicationGuiConfiguration.DefaultWindowCaption = applicationGuiConfiguration.WindowCaption;

            /* setup finder */
            this.FinderToUse = AvailableFinders.Simple;
            this.SimpleFinderColumns = new System.Collections.ArrayList();

            this.GuiSetup = applicationGuiConfiguration;
		}

        /// <summary>
        /// Reads three app settings. The messaging-log flag is reset to false when missing or
        /// unparsable. ReverseLRStrings and DisableAutoUpdateTimer are applied only when present
        /// and parsable; otherwise the current state is left unchanged.
        /// </summary>
        private void LoadDebuggingFlags()
        {
            string configValue = System.Configuration.ConfigurationManager.AppSettings.Get(MessagingLoggingAtError);

            // The out argument writes into the field directly, so it is forced back to false when
            // parsing fails, whatever the parse left there.
            if (configValue == null || !Utilities.BooleanTryParse(configValue, out logMessagingAtError))
            {
                logMessagingAtError = false;
            }

            configValue = System.Configuration.ConfigurationManager.AppSettings.Get("ReverseLRStrings");
            bool reverseLRStrings;
            if (configValue != null && Utilities.BooleanTryParse(configValue, out reverseLRStrings))
            {
                LR.SetReverse(reverseLRStrings);
            }
            configValue = System.Configuration.ConfigurationManager.AppSettings.Get("DisableAutoUpdateTimer");
            bool disableTimer;
            if (configValue != null && Utilities.BooleanTryParse(configValue, out disableTimer))
            {
                // Goes through Current, not this. During the getter's first load they are the same
                // object, but on any other instance this changes Current's flag.
                Current.DisableAutoUpdateTimer = disableTimer;
            }
        }

        /// <summary>
        /// Reads this instance's own table, unlike GetService. It returns null without logging when
        /// the table is null or empty, or when the name is absent. A null name on a non-empty table
        /// makes the Hashtable indexer throw ArgumentNullException.
        /// </summary>
        public Uri GetUri(string serviceName)
        {
            if (webServices == null || webServices.Count == 0)
            {
                return null;
            }

            Uri uri = webServices[serviceName] as System.Uri;

            return uri;
        }
        #endregion
    }
}
