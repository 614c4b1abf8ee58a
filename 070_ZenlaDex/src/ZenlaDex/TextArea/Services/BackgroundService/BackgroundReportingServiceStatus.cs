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
        // The names the client (068) uses: a running host is idle or busy processing.
        Running = Idle,
        Processing = Busy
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

        [OperationContract(IsOneWay = true)]
        void ShutDown(bool forceImmediate);
    }
}
