/*
 * Sends map events to the audit web service without waiting for a reply, and finishes the call in
 * a callback. Failures in starting or finishing the call are only written to the log, so callers
 * never see them.
 */
using System;
using log4net;
using ZenlaDex.Security.Audit.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class ImpaxAuditBase
    {
        public static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected virtual void LogMapEvent(MapEventEntity[] mapEvents)
        {
            log.Debug("LogMapEvent():  logging map event using AuditWebService.");
            // An empty array returns before any proxy is built or any request is sent.
            if (mapEvents.Length <= 0)
            {
                log.Debug("LogMapEvent(): mapEvents parameter contains no elements, no auditing required.");
                return;
            }

            try
            {
                string serverUri = ApplicationConfiguration.Current.GetUri("AuditWebService").ToString();
                Pacs.Web.Services.Proxy.AuditWebService webService = new Pacs.Web.Services.Proxy.AuditWebService(LoginSessionManager.GetDefaultSession()) { Url = serverUri };
                // The proxy is passed as the async state so the callback can call EndLogMapEvent
                // on the same instance that began the call.
                webService.BeginLogMapEvent(mapEvents, LogMapEventCallback, webService);
            }
            catch (Exception e)
            {
                log.Error("LogMapEvent(): Failed to log map event, exception: " + e.Message);
            }
        }

        protected void LogMapEventCallback(IAsyncResult result)
        {
            try
            {
                ZenlaDex.Pacs.Web.Services.Proxy.AuditWebService webServices = result.AsyncState as ZenlaDex.Pacs.Web.Services.Proxy.AuditWebService;
                if (webServices != null)
                {
                    // If the async state is not the audit proxy, the callback does nothing.
                    webServices.EndLogMapEvent(result);
                }
            }
            catch (Exception exp)
            {
                log.Error("LogMapEventCallback(): could not call EndLogMapEvent", exp);
            }
        }
    }
}
