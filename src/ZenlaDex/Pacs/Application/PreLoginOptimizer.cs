using System;
using System.Threading;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.ConfigArea;
using ZenlaDex.ListArea;
using ZenlaDex.TextArea;
using ZenlaDex.Instrumentation;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Ris.Web.Services.Proxy;
using ZenlaDex.User.Administration.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Warms up native crypto, the UI areas and the web service proxies on a background thread
    /// before login, so that first use after login is faster.
    /// </summary>
    public static class PreLoginOptimizer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PreLoginOptimizer));

        private static Thread preLoginThread;
        /// <summary>
        /// The flag is not synchronized, so it is only reliable when this is called from a single
        /// thread, such as the UI thread.
        /// </summary>
        private static bool alreadyDonePreLoginWork;

        public static void DoPreLoginWorkInBackground()
        {
            log.Info("DoPreLoginWorkInBackground: starting pre-login work");

            // This is done once to do pooling and initialization
            // ahead of time before any services are used in worklists and studies.
            if (!alreadyDonePreLoginWork)
            {
                // The background thread does not keep the process alive. The culture is copied
                // from the application so that resources loaded here match the UI.
                preLoginThread = new Thread(Start)
                {
                    Name = "PreLoginThread",
                    IsBackground = true,
                    CurrentCulture = System.Windows.Forms.Application.CurrentCulture,
                };

                // Setting the UI Culture doesn't appear to always work
                preLoginThread.CurrentUICulture = preLoginThread.CurrentCulture;
                preLoginThread.Start();

                // Set after Start returns, so this method runs the work at most once, even if Stop
                // later aborts the thread.
                alreadyDonePreLoginWork = true;
            }

            // This is logged as soon as the thread is started, not when the work has completed.
            log.Info("DoPreLoginWorkInBackground: finished pre-login work");
        }

        public static void Stop()
        {
            // Abort lands in DoPreLoginWork's ThreadAbortException handler, which resets the abort
            // so the thread can exit quietly.
            if ((preLoginThread != null) && (preLoginThread.ThreadState != ThreadState.Stopped))
            {
                log.Debug("Stop: stopping prelogin thread");
                preLoginThread.Abort();
                preLoginThread = null;
            }
        }

        private static void Start()
        {
            DoPreLoginWork();
        }

        // This called asynchronously to dynamically link to
        // foreign libs and pool connections

        /// <returns>true if completion was not cancelled</returns>
        public static bool DoPreLoginWork()
        {
            log.Info("DoPreLoginWork: starting prelogin thread proc");

            // Loads all the Quatenex Impax dlls as well as active fips libs
            try
            {
                // Starts to load OpenSSL stuff
                log.Info("DoPreLoginWork: loading FIPS");
                // Switches on FIPS mode only if it is still off. A return value other than 1 from
                // the set call counts as failure, which is logged but does not stop the remaining
                // warm-up.
                if (ApplicationController.FIPSLoader.FIPS_mode() == 0)
                {
                    int fipsModeEnable = ApplicationController.FIPSLoader.FIPS_mode_set(1);
                    if (fipsModeEnable != 1)
                    {
                        log.Error("DoPreLoginWork: error loading FIPS");
                    }
                    else
                    {
                        log.Info("DoPreLoginWork: FIPS loaded successfully");
                    }
                }

                log.Info("DoPreLoginWork: creating list area, config area and text area");
                WorkListContainerController.LoadThisDll();
                TextAreaController.CreateRegistryKeyForOconvPack();
                // The controller is constructed only to warm it up. The null aggregator keeps it
                // from subscribing to or publishing real events.
                new ConfigAreaController(new NullEventAggregator());
                log.Info("DoPreLoginWork: finished list area, config area and text area");

                log.Info("DoPreLoginWork: setting up services");
                // This is a null ticket source. During the prelogin stage we do not yet have a ticket
                // we therefore need to use a ticket source that does not provide data. After login 
                // we will subscribe for LoginChanged and set a valid ticket source in the appropriate services.
                NullTicketSource ticketSource = new NullTicketSource();

                // User Services
                new StationWebService(ticketSource);

                // Pacs services
                new WorkListMetaDataService(ticketSource);
                // Each proxy is built once and discarded, only to load and initialize its type
                // before login.
                new WorkListService(ticketSource);
                new TeachingFileWebService(ticketSource);
                new EnterpriseStudyInfoService(ticketSource);

                // Clinical services
                new StudyInfoService(ticketSource);
                new PatientInfoService(ticketSource);
                new OrderInfoService(ticketSource);
                new ReportService(ticketSource);

                // RIS services
                new RisInfoService(ticketSource);
                new ReportInfoService(ticketSource);
                new SignoffService(ticketSource);

                // Admin services
                new UserAdminWebService(ticketSource);
                new AccessControlAdminWebService(ticketSource);
                new AdminConfigService(ticketSource);
                new AuditWebService(ticketSource);
                new HolidayMaintenanceWebService(ticketSource);
                new JobMonitorWebService(ticketSource);
                new KeyObjectService(ticketSource);
                new MediaExportWebService(ticketSource);
                new NetworkManagementWebService(ticketSource);
                new PrinterService(ticketSource);
                new DocDistributionService(ticketSource);
                new StudyOpsWebService(ticketSource);
                log.Info("DoPreLoginWork: finished setting up services");
            }
            catch (ThreadAbortException) //This can occur justl after login because we are still running
            {
                // Without ResetAbort the abort would be re-raised at the end of the catch block.
                Thread.ResetAbort();
                return false;
            }
            catch (Exception e)
            {
                log.Debug("DoPreLoginWork: Did not finish prelogin optimization.", e);
                return false;
            }

            log.Info("DoPreLoginWork: finished prelogin thread proc");

            return true;
        }

        /// <summary>
        /// Supplies an empty ticket because no authentication ticket exists before login.
        /// </summary>
        private class NullTicketSource : ITicketSource
        {
            public string GetAuthenticationTicket()
            {
                return "";
            }
        }

        /// <summary>
        /// Discards all subscriptions and events so that pre-login construction has no side
        /// effects.
        /// </summary>
        private class NullEventAggregator : IEventAggregator
        {
            public void Subscribe(object subscriber, Type eventType)
            {
                // Do nothing
            }

            public void Subscribe(object subscriber)
            {
                // Do nothing
            }

            public void Publish<TEvent>(TEvent eventToPublish)
            {
                // Do nothing
            }

            public void Unsubscribe(object subscriber)
            {
                // Do nothing
            }
        }
    }
}
