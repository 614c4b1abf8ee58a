/*
 * A single-instance notifier that stores the callback channel of whichever client calls Subscribe
 * and forwards completion notices to it. Only the latest subscriber is kept.
 */
using System.ServiceModel;
using System;

using ZenlaDex.TextArea.Services.BackgroundService;

namespace ZenlaDex.TextArea.Services.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class BackgroundReportingServiceNotifier : IBackgroundReportingServiceCallback, IBackgroundReportingServiceSubscriber
    {
        private static readonly log4net.ILog Log =  log4net.LogManager.GetLogger(typeof(BackgroundReportingServiceNotifier));
        private IBackgroundReportingServiceCallback _callback;

 
        #region IBackgroundReportingService Members

        public void Subscribe()
        {
            // This must run inside a WCF operation so that OperationContext.Current is set; each
            // call replaces the previous subscriber.
            _callback = OperationContext.Current.GetCallbackChannel<IBackgroundReportingServiceCallback>();
            
        }
        public void OnBackgroundServiceFinished(int reportKey, ExecutionResult result)
        {
            // Notices that arrive before any client has subscribed are dropped.
            if (_callback != null)
            {
                _callback.OnBackgroundServiceFinished(reportKey,result);
            }
           
        }
        #endregion
    }
}
