/*
 * Fetches the display configuration XML through the admin config SOAP service and puts the base
 * agent's cache steps around that call. It first loads any cached copy and its timestamp, then
 * calls the server with that timestamp, then keeps the server's reply or falls back to the cached
 * copy.
 */
using System;
using System.Reflection;

using log4net;

using ZenlaDex.Cache;
using ZenlaDex.Security;
using ZenlaDex.Web;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy.Agent
{
    public class AdminConfigAgent : AgentBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public AdminConfigAgent() : base()
        {
        }

        public AdminConfigAgent(ITicketSource ticketSource, string url) : base(new AdminConfigService(ticketSource), url)
        {
        }        

        public string GetDisplayConfigData() 
        {
            string methodName = "GetDisplayConfigData: ";
            
            try
            {
                this.cacheKey = ConfigDataEnum.DisplayConfigXml.ToString();
                this.BeforeInvokeProxy();

                // The timestamp is passed by ref, so whatever the service leaves in it is what
                // AfterInvokeProxy stores as the cache item's metadata.
                this.data = (this.proxy as AdminConfigService).GetDisplayConfigData(ref timestamp);

                this.AfterInvokeProxy();

                return this.data as string;
            }
            catch (Exception ex)
            {
                // The method name is prefixed so the wrapped error shows which agent call failed.
                throw new ProxyAgentException(methodName + "Error invoking", ex);
            }
            finally
            {
                // Runs on success and failure alike, so the next call never starts with this
                // call's key, data or timestamp.
                this.Reset();
            }
        }
    }
}
