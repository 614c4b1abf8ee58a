/*
 * Owns two WCF ServiceHost instances: one for the reporting service and one for the notifier. The
 * service uses the notifier as its callback to pass completion notices on to subscribers. The
 * constructor wires the shared notifier into the service, opens the service host and then the
 * notifier host. If the notifier host fails, it disposes what is already open before rethrowing.
 * Each host rebuilds itself when it faults after it has opened, tracked by its own initialized
 * flag.
 */
using System;
using System.ServiceModel;

using log4net;


using ZenlaDex.TextArea.Services.BackgroundService;

namespace ZenlaDex.TextArea.Services.Service
{
    public class BackgroundReportingServiceHost : IDisposable
    {
        //log VARs
        private static readonly ILog Log = LogManager.GetLogger(typeof(BackgroundReportingServiceHost));

        //Notifier
        private bool _initalizedNotifier;
        /// <summary>
        /// Hosts the reporting service instance; the field is replaced when a fault triggers
        /// re-initialization.
        /// </summary>
        private ServiceHost _innerServiceHost;
        private ServiceHost _notifierSvcHost;
        // Reporting
        private bool _initalized;

        // Service references;
        private BackgroundReportingService _backgroundReportingService;
        private BackgroundReportingServiceNotifier _backgroundReportingNotifier;


        /// <summary>
        /// Closes the owning window; the constructor passes it to the service.
        /// </summary>
        private readonly Action<bool> _shutDown;

        public BackgroundReportingServiceHost(Action<bool> shutDownAction)
        {
            _shutDown = shutDownAction;
            // Notification
            _backgroundReportingNotifier = new BackgroundReportingServiceNotifier();
            // Service
            _backgroundReportingService = new BackgroundReportingService
            { 
                ShutDown = _shutDown,            
                BackgroundServiceCallback = _backgroundReportingNotifier
            };
            // A failure here leaves the constructor directly; only the notifier step below is
            // wrapped in cleanup.
            InitializeServiceHost(_backgroundReportingService);
            try
            {
                InitializeNotifierHost(_backgroundReportingNotifier);
            }
            catch
            {
                // Dispose closes the service host and the service that were already created, then
                // the original exception propagates.
                Dispose();
                throw;
            }

        }

        /// <summary>
        /// Initialized the Service Host.
        /// </summary>
        /// <param name="service"></param>
        private void InitializeServiceHost(BackgroundReportingService service)
        {
            try
            {
                // Passing an existing instance to ServiceHost requires the service type to use
                // single-instance context mode.
                _innerServiceHost = new ServiceHost(service);
                _innerServiceHost.Opened += (sender, e) =>
                    // ReSharper disable AccessToModifiedClosure
                {
                    // Records that this host reached Opened; the Faulted handler restarts the host
                    // only when this flag is set.
                    _initalized = true;
                    Log.Info("InnerServiceHost Opened");
                };

                _innerServiceHost.Faulted += (sender, e) =>
                {
                    // A faulted host cannot be reused, so it is aborted and a new host is built
                    // around the same service instance. The flag is cleared first, and a host that
                    // faults before ever opening is only logged.
                    _innerServiceHost.Abort();
                    if (_initalized)
                    {
                        _initalized = false;
                        InitializeServiceHost(_backgroundReportingService);
                    }
                    else
                    {
                        Log.Error("InnerServiceHost Faulted");
                    }
                };
                // ReSharper restore AccessToModifiedClosure
                _innerServiceHost.Open();
            }
            catch (Exception ex)
            {
                Log.Error("InitializeServiceHost", ex);
                // The failure is wrapped so callers can see which host failed, with the original
                // error kept as InnerException.
                throw new Exception("Unable to initialize ClientServiceHost", ex);
            }
        }

        private void InitializeNotifierHost(IBackgroundReportingServiceSubscriber subscriber)
        {
            try
            {
                // The notifier class is marked single-instance, which lets it be hosted as an
                // existing object.
                _notifierSvcHost = new ServiceHost(subscriber);
                _notifierSvcHost.Opened += (sender, e) =>
                                               {
                                                   _initalizedNotifier = true;
                                                   Log.Info("CallbackService Opened");
                                               };
                _notifierSvcHost.Faulted += (sender, e) =>
                                                {
                                                    _notifierSvcHost.Abort();
                                                    if (_initalizedNotifier)
                                                    {
                                                        _initalizedNotifier = false;
                                                        // Rebuilds the host around the field, which holds
                                                        // the same notifier the constructor passed in.
                                                        InitializeNotifierHost(_backgroundReportingNotifier);
                                                    }
                                                    else
                                                    {
                                                        Log.Error("NotifierService Faulted");
                                                    }
                                                };
                _notifierSvcHost.Open();
            }
            catch (Exception ex)
            {
                Log.Error("InitializeNotifierHost", ex);
                throw new Exception("Unable to initialize CallbackHost", ex);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_innerServiceHost != null)
            {
                try
                {
                    // Close is tried first to shut down gracefully; if it throws, Abort tears the
                    // host down at once, and any error from Abort is swallowed so disposal
                    // continues.
                    _innerServiceHost.Close();
                }
                catch 
                {
                    try
                    {
                        _innerServiceHost.Abort();
                    }
                    catch 
                    {
                    }
                }
            }

            if (_backgroundReportingService != null)
            {
                // The service field is set to null after disposal, so a second Dispose call skips
                // this step.
                _backgroundReportingService.Dispose();
                _backgroundReportingService = null;
         
            }

            if (_notifierSvcHost != null)
            {
               
                try
                {
                    // The timeout of TimeSpan(0,0,0,5) is five seconds; if Close exceeds it, it
                    // throws and the catch falls back to Abort.
                    _notifierSvcHost.Close(new TimeSpan(0,0,0,5));
                }
                catch
                {
                    try
                    {
                        _notifierSvcHost.Abort();
                    }
                    catch
                    {
                    }
                }
            }
            // Only the reference is dropped; this method calls no cleanup on the notifier.
            _backgroundReportingNotifier = null;
        }
        #endregion IDisposable Members
    }
}
