using System.ServiceModel;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    /// <summary>
    /// The contract of the background reporting service that the text service host (069) hosts and the
    /// client reaches through <see cref="BackgroundReportingServiceWcfClient"/>: reports handed over are
    /// validated, uploaded and signed in the background; the outcome comes back on the callback.
    /// </summary>
    [ServiceContract]
    public interface IValidationLogic
    {
        /// <summary>Asks the host to stop; with wait true it first finishes the current job.</summary>
        [OperationContract(IsOneWay = true)]
        void ShutDownRequested(bool wait);

        [OperationContract]
        BackgroundReportingServiceStatus GetRunningState();

        [OperationContract]
        void UploadAndSign(BackgroundReportingServiceItem item);
    }
}
