namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Contains configuration parameters required for pixel data download and datasetting.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// These fields are set only in the public constructor and have no setters, so an instance
        /// never changes after it is built.
        /// </summary>
        private string m_metaDataServiceUrl;
        private string m_studyOpsServiceUrl;
        private string m_pixelDataServiceUrl;
        private string m_dicomScuServiceUrl;
        private string m_appServerUrl;
        private string m_stationConfigurationXML;
        private string m_applicationStaticDataXML;
        private string m_dataDictionaryXML;
        private string m_currentSiteClusterId;
        private int m_pixelDownloadThreadCount;
        private int m_pixelPrefetchThreadCount;

        /// <summary>
        /// The only parameterless constructor is private, so every instance has to be built with
        /// all eleven values.
        /// </summary>
        private Configuration()
        {
        }

        /// <summary>
        /// Constructor. Initializes a new instance of <see cref="T:Configuration"/> object.
        /// </summary>
        /// <param name="metaDataServiceUrl">Metdata download service url</param>
        /// <param name="studyOpsServiceUrl">Studyops service url</param>
        /// <param name="pixelDataServiceUrl">PixelData download/export service url</param>
        /// <param name="dicomScuServiceUrl">DICOM SCU service url</param>
        /// <param name="applicationStaticDataXML">Value of 'ApplicationStaticData' configuration setting</param>
        /// <param name="dataDictionaryXML">Value of 'DataDictoinary' configuration setting</param>
        /// <param name="currentSiteClusterId">Value of 'CurrentSiteClusterId' configuration setting</param>
        /// <param name="pixelDownloadThreadCount">Value of 'PixelDownloadThreadCount' setting</param>
        /// <param name="pixelPrefetchThreadCount">Value of 'PixelPrefetchThreadCount' setting</param>
        public Configuration(string metaDataServiceUrl, string studyOpsServiceUrl, string pixelDataServiceUrl, string dicomScuServiceUrl, string appServerUrl, string stationConfigurationXML, string applicationStaticDataXML, string dataDictionaryXML, string currentSiteClusterId, int pixelDownloadThreadCount, int pixelPrefetchThreadCount)
        {
            // Values are stored as given, with no checks. Null or empty strings and zero or
            // negative thread counts pass through unchanged.
            m_metaDataServiceUrl = metaDataServiceUrl;
            m_studyOpsServiceUrl = studyOpsServiceUrl;
            m_pixelDataServiceUrl = pixelDataServiceUrl;
            m_dicomScuServiceUrl = dicomScuServiceUrl;
            // Nine of the eleven parameters are strings sitting next to each other. Swapping two
            // of them at a call site still compiles, so the argument order has to match the
            // parameter list exactly.
            m_appServerUrl = appServerUrl;
            m_stationConfigurationXML = stationConfigurationXML;
            m_applicationStaticDataXML = applicationStaticDataXML;
            m_dataDictionaryXML = dataDictionaryXML;
            m_currentSiteClusterId = currentSiteClusterId;
            m_pixelDownloadThreadCount = pixelDownloadThreadCount;
            m_pixelPrefetchThreadCount = pixelPrefetchThreadCount;
        }

        /// <summary>
        /// Metadata service endpoint destination needed by configuration library. Not Exposed as configuration value used by the UI client.
        /// </summary>
        public string MetaDataServiceUrl
        {
            get { return m_metaDataServiceUrl; }
        }

        /// <summary>
        /// Studyops service endpoint destination needed by configuration library. Not Exposed as configuration value used by the UI client.
        /// </summary>
        public string StudyOpsServiceUrl
        {
            get { return m_studyOpsServiceUrl; }
        }

        /// <summary>
        /// PixelDataService endpoint destination needed by configuration library. Not Exposed as configuration value used by the UI client. 
        /// </summary>
        public string PixelDataServiceUrl
        {
            get { return m_pixelDataServiceUrl; }
        }

        /// <summary>
        /// AppServices service endpoint destination needed by configuration library. Not Exposed as configuration value used by the UI client. 
        /// </summary>
        public string AppServerUrl
        {
            get { return m_appServerUrl; }
        }

        /// <summary>
        /// DICOM SCU service endpoint destination needed by configuration library.  Not Exposed as configuration value used by the UI client. 
        /// </summary>
        public string DicomScuServiceUrl
        {
            get { return m_dicomScuServiceUrl; }
        }

        /// <summary>
        /// Gets station configuration XML
        /// </summary>
        public string StationConfigurationXML
        {
            get { return m_stationConfigurationXML; }
        }
        
        /// <summary>
        /// Gets application static data XML
        /// </summary>
        public string ApplicationStaticDataXML
        {
            get { return m_applicationStaticDataXML; }
        }

        /// <summary>
        /// Gets data dictionary XML
        /// </summary>
        public string DataDictionaryXML
        {
            get { return m_dataDictionaryXML; }
        }

        /// <summary>
        /// Gets current site cluster id
        /// </summary>
        public string CurrentSiteClusterId
        {
            get { return m_currentSiteClusterId; }
        }

        /// <summary>
        /// Gets number of threads to be used for download of chunks of each image
        /// </summary>
        public int PixelDownloadThreadCount
        {
            // No range is enforced here. Any limit on thread counts is up to the code that uses
            // them.
            get { return m_pixelDownloadThreadCount; }
        }

        /// <summary>
        /// Gets number of images for which the chunks must be downloaded in a single worker thread
        /// </summary>
        public int PixelPrefetchThreadCount
        {
            get { return m_pixelPrefetchThreadCount; }
        }
    }
}
