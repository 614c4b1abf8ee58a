/*
 * Defines the states the background reporting service reports, and the WCF contract clients use to
 * queue report uploads (with or without signing), start or clear processing, read the running
 * state and request shutdown.
 */
using System.ServiceModel;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public enum BackgroundReportingServiceStatus
    {
        Idle,
        Busy,
        NotResponding,
        TotalFailure,
        // The host is shutting down (after the reports queued so far).
        Stopping,
    }

    [ServiceContract]
    public interface IBackgroundReportingService
    {
        [OperationContract]
        void UploadOnly(BackgroundReportingServiceItem serviceItem);

        [OperationContract]
        void UploadAndSign(BackgroundReportingServiceItem serviceItem);


        [OperationContract]
        void ProcessUploads();

        [OperationContract]
        void ClearUploads();

        [OperationContract]
        BackgroundReportingServiceStatus GetRunningState();

        /// <summary>
        /// One-way: the caller gets control back once the message is sent and receives no result or
        /// fault from the shutdown.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ShutDown(bool forceImmediate);
    }
}
