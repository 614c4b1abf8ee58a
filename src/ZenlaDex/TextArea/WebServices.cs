/*
 * Keeps one lazily created client for each remote patient, study, order, report, sign-off and RIS
 * info service, shared through a single static instance. Each getter builds its client on first
 * read from the default login session and a URI looked up by key in the application configuration,
 * then returns that same object until Dispose clears the field. Abort calls Abort on every client
 * that already exists, and Dispose releases them and sets their fields back to null, so the next
 * property read builds a new client. The study client differs: it gets neither session nor URL and
 * can be replaced through its setter.
 */
using System;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Ris.Web.Services.Proxy;

namespace ZenlaDex.TextArea {
    public class WebServices : IDisposable {
        /// <summary>
        /// Each field stays null until its property is first read; Abort and Dispose skip null
        /// fields, so clients that were never created are left untouched.
        /// </summary>
        PatientInfoService patientInfoWs;
        IAsyncEnterpriseStudyInfoService studyInfoWs;
        OrderInfoService orderInfoWs;
        ReportInfoService risReportInfoWs;
        ReportService reportWs;
        SignoffService reportSignOffWs;
        RisInfoService risInfoWS;

        public PatientInfoService PatientService {
            get {
                // The session and URL are read only when the client is created, so a later change
                // to the default session or configuration is not seen until Dispose clears this
                // field.
                if(patientInfoWs == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    patientInfoWs = new PatientInfoService(session) { Url = appConfig.GetUri("PatientInfoService").ToString() };
                }
                return patientInfoWs;
            }
        }

        public IAsyncEnterpriseStudyInfoService StudyService {
            // Uses the parameterless constructor rather than a session and configured URL; a value
            // set through the setter is used instead, and setting null makes the next read create
            // a default one again.
            get { return studyInfoWs ?? (studyInfoWs = new AsyncEnterpriseStudyInfoService()); }
            set { studyInfoWs = value; }
        }

        public OrderInfoService OrderService {
            get {
                if(orderInfoWs == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    orderInfoWs = new OrderInfoService(session) { Url = appConfig.GetUri("OrderInfoService").ToString() };
                }
                return orderInfoWs;
            }
        }

        public ReportInfoService RisReportService {
            get {
                if(risReportInfoWs == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    risReportInfoWs = new ReportInfoService(session) { Url = appConfig.GetUri("RisReportInfoService").ToString() };
                }
                return risReportInfoWs;
            }
        }

        public ReportService ReportService {
            get {
                if(reportWs == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    reportWs = new ReportService(session) { Url = appConfig.GetUri("ReportService").ToString() };
                }
                return reportWs;
            }
        }

        public SignoffService ReportSignOffService {
            get {
                if(reportSignOffWs == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    // Configuration keys do not always match property names; this client reads
                    // RisSignoffService, and the RIS info client reads RisGenericInfoService.
                    reportSignOffWs = new SignoffService(session) { Url = appConfig.GetUri("RisSignoffService").ToString() };
                }
                return reportSignOffWs;
            }
        }

        public RisInfoService RisInfoService {
            get {
                if(risInfoWS == null) {
                    LoginSession session = LoginSessionManager.GetDefaultSession();
                    ApplicationConfiguration appConfig = ApplicationConfiguration.Current;
                    risInfoWS = new RisInfoService(session) { Url = appConfig.GetUri("RisGenericInfoService").ToString() };
                }
                return risInfoWS;
            }
        }

        /// <summary>
        /// Private, so outside code gets an instance only through Current.
        /// </summary>
        private WebServices() {
        }

        private static WebServices _current;

        public static WebServices Current {
            // Created on first read; assigning null makes the next read build a new instance with
            // no clients.
            get { return _current ?? (_current = new WebServices()); }
            set { _current = value; }
        }

        /// <summary>
        /// Leaves the fields set, so the properties keep returning these same clients afterwards;
        /// only Dispose clears them.
        /// </summary>
        public void Abort() {
            if(studyInfoWs != null) {
                studyInfoWs.Abort();
            }
            if(orderInfoWs != null) {
                orderInfoWs.Abort();
            }
            if(patientInfoWs != null) {
                patientInfoWs.Abort();
            }
            if(reportWs != null) {
                reportWs.Abort();
            }
            if(risReportInfoWs != null) {
                risReportInfoWs.Abort();
            }
            if(reportSignOffWs != null) {
                reportSignOffWs.Abort();
            }
            if(risInfoWS != null) {
                risInfoWS.Abort();
            }
        }

        /// <summary>
        /// Does not clear Current, so the shared instance stays in use and rebuilds each client the
        /// next time its property is read.
        /// </summary>
        public void Dispose() {
            if(studyInfoWs != null) {
                ((IDisposable)studyInfoWs).Dispose();
                studyInfoWs = null;
            }
            if(orderInfoWs != null) {
                orderInfoWs.Dispose();
                orderInfoWs = null;
            }
            if(patientInfoWs != null) {
                patientInfoWs.Dispose();
                patientInfoWs = null;
            }
            if(reportWs != null) {
                reportWs.Dispose();
                reportWs = null;
            }
            if(risReportInfoWs != null) {
                risReportInfoWs.Dispose();
                risReportInfoWs = null;
            }
            if(reportSignOffWs != null) {
                reportSignOffWs.Dispose();
                reportSignOffWs = null;
            }
            if(risInfoWS != null) {
                risInfoWS.Dispose();
                risInfoWS = null;
            }
        }
    }
}
