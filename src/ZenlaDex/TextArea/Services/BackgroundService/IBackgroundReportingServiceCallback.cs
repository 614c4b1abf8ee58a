/*
 * Duplex contract: a client calls Subscribe, and the service later calls
 * OnBackgroundServiceFinished on that client's callback with the report key and its
 * ExecutionResult. The call is one-way, so the service does not wait for the client.
 */
using ZenlaDex.TextArea.Services.BackgroundService;
using System.ServiceModel;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public interface IBackgroundReportingServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnBackgroundServiceFinished(int reportKey, ExecutionResult result);
    }

    [ServiceContract(CallbackContract = typeof(IBackgroundReportingServiceCallback))]
    public interface IBackgroundReportingServiceSubscriber
    {
        [OperationContract]
        void Subscribe();
    }
}
