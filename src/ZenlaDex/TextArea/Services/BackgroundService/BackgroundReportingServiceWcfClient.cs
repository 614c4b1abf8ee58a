using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.Services.BackgroundService;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public class BackgroundReportingServiceWcfClient : ALocalTCPWcfPipeClient<IValidationLogic, IBackgroundReportingServiceCallback>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BackgroundReportingServiceWcfClient"/> class.
		/// </summary>
		private BackgroundReportingServiceWcfClient () : base()
		{}

        /// <summary>
        /// Registers the callback through the shared singleton instance.
        /// </summary>
        public static void InitializeCallback(IBackgroundReportingServiceCallback callback)
        {
            Current.InitializeCallback((object)callback);  
        }

        /// <summary>
		/// Gets current instance <see cref="BackgroundReportingServiceWcfClient"/>, creates a new one if needed.
		/// </summary>
		static new public BackgroundReportingServiceWcfClient Current { get { return SingletonAskForNewOne<BackgroundReportingServiceWcfClient>.Current; } }


     
        #region proxy methods

        public void ShutDown(bool wait)
        {
            // With wait false the call asks the host to stop once the current job finishes.
            _service.ShutDownRequested(wait);
        }

     
		/// <summary>
        /// Gets the current BackgroundReportingService running state
		/// </summary>
        public BackgroundReportingServiceStatus GetRunningState()
        {
            return _service.GetRunningState();
        }

        /// <summary>
        /// Uploads a report to (possibly re-)validate, sign and buffer the report
        /// </summary>
		// ReSharper disable InconsistentNaming
        public void UploadAndSign(BackgroundReportingServiceItem item)
		// ReSharper restore InconsistentNaming
        {
			// Passes the item to the host, which queues it for validation, upload and signing.
			_service.UploadAndSign(item);
        }
		#endregion  proxy methods
    }
}
