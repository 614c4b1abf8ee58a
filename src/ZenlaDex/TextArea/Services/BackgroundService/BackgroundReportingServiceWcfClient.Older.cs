/*
 * Client-side proxy for the background reporting service. Each operation builds a new
 * ChannelFactory from the endpoint configuration named "IBackgroundReportingService", makes one
 * call and closes the factory, and aborts it on error. Upload and processing calls rethrow errors,
 * GetRunningState turns any failure into NotResponding, and ShutDown only logs them. Current hands
 * out one shared instance. InitializeCallback opens a duplex subscriber channel so the service can
 * report finished reports back, and reconnects after a fault when the channel had opened before.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.TextArea.Services.Shared;
using log4net;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Clinical.Data;
using System.ServiceModel;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public class BackgroundReportingServiceWcfClient : IBackgroundReportingService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BackgroundReportingServiceWcfClient));
        private const string Fn = "BackgroundReportingServiceWcfClient";

        private static IBackgroundReportingService _current;
        public static IBackgroundReportingService Current
        {
            // Created on first access and reused for every later access.
            get { return _current ?? (_current = new BackgroundReportingServiceWcfClient()); }
        }

        private static IBackgroundReportingServiceSubscriber _subscriber;
        /// <summary>
        /// Set when the subscriber factory opens and cleared on a fault; it decides whether a fault
        /// triggers a reconnect.
        /// </summary>
        private static bool _initalized;

        /// <summary>
        /// The subscriber factory uses the separate endpoint configuration
        /// "IBackgroundReportingServiceSubscriber". The Subscribe call opens the channel, and that
        /// raises Opened.
        /// </summary>
        public static void InitializeCallback(IBackgroundReportingServiceCallback callback)
        {
            DuplexChannelFactory<IBackgroundReportingServiceSubscriber>
                callbackFactory = new DuplexChannelFactory<IBackgroundReportingServiceSubscriber>(callback,
                                                                                                  "IBackgroundReportingServiceSubscriber");
            
            callbackFactory.Opened += (sender, e) =>
                                          {
                                              _initalized = true;
                                              Log.Info("IBackgroundReportingServiceSubscriber Opened");
                                          };

            // After a fault the factory is aborted. If it had opened before, the whole
            // subscription is rebuilt with the same callback; a fault before any successful open
            // is only logged, so a service that is unreachable from the start does not cause an
            // endless retry.
            callbackFactory.Faulted += (sender, e) =>
                                           {
                                               callbackFactory.Abort();
                                               if (_initalized)
                                               {
                                                   _initalized = false;
                                                   InitializeCallback(callback);
                                               }
                                               else
                                                   Log.Error("IBackgroundReportingServiceSubscriber Faulted");
                                           };

            // Each initialization replaces the stored subscriber with the channel from the new
            // factory.
            _subscriber = callbackFactory.CreateChannel();
            _subscriber.Subscribe();
        }

        void IBackgroundReportingService.UploadOnly(BackgroundReportingServiceItem backgroundReportingServiceItemItem)
        {
            // A new factory per call means the endpoint configuration is read again and no channel
            // outlives a single operation.
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                proxy.UploadOnly(backgroundReportingServiceItemItem);
                wcfClient.Close();
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient UploadOnly exception", exception);
                // Abort releases the factory without the graceful Close that can itself throw on a
                // faulted channel. The rethrow then lets the caller see the failure.
                wcfClient.Abort();
                throw;
            }
        }

        void IBackgroundReportingService.UploadAndSign(BackgroundReportingServiceItem backgroundReportingServiceItemItem)
        {
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                proxy.UploadAndSign(backgroundReportingServiceItemItem);
                wcfClient.Close();
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient UploadAndSign exception", exception);
                wcfClient.Abort();
                throw;
            }
        }

        void IBackgroundReportingService.ProcessUploads()
        {
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                proxy.ProcessUploads();
                wcfClient.Close();
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient ProcessUploads exception", exception);
                wcfClient.Abort();
                throw;
            }
        }

        void IBackgroundReportingService.ClearUploads()
        {
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                proxy.ClearUploads();
                wcfClient.Close();
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient ClearUploads exception", exception);
                wcfClient.Abort();
                throw;
            }
        }

        BackgroundReportingServiceStatus IBackgroundReportingService.GetRunningState()
        {
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                BackgroundReportingServiceStatus returnValue = proxy.GetRunningState();
                wcfClient.Close();
                return returnValue;
            }
            catch (TimeoutException exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient GetRunningState timeout-exception", exception);
                wcfClient.Abort();
                return BackgroundReportingServiceStatus.NotResponding;
            }
            catch (EndpointNotFoundException)
            {
                // Don't log this as it occurs frequently during start-up while the BRS is getting ready and also when then BRS is stopped
                wcfClient.Abort();
                return BackgroundReportingServiceStatus.NotResponding;
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient GetRunningState exception", exception);
                wcfClient.Abort();
                return BackgroundReportingServiceStatus.NotResponding;
            }
        }

        /// <summary>
        /// Unlike the other operations, errors are logged but not rethrown.
        /// </summary>
        void IBackgroundReportingService.ShutDown(bool forceImmediate)
        {
            ChannelFactory<IBackgroundReportingService> wcfClient = new ChannelFactory<IBackgroundReportingService>("IBackgroundReportingService");
            try
            {
                IBackgroundReportingService proxy = wcfClient.CreateChannel();
                proxy.ShutDown(forceImmediate);
                wcfClient.Close();
            }
            catch (Exception exception)
            {
                Log.Error("BackgroundReportingServiceWcfClient ShutDown exception", exception);
                wcfClient.Abort();
            }
        }
    }
}
