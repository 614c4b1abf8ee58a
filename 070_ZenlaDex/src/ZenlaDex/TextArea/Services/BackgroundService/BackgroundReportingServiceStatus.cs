using System.ServiceModel;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public enum BackgroundReportingServiceStatus
    {
        Idle,
        Busy,
        NotResponding,
        TotalFailure,

        // Statuses no member above means
        Running = 4,
        Stopping = 5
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
