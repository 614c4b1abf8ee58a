using System;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// The printer web service of the current login session, at the address the application
    /// configuration gives for the print service.
    /// </summary>
    public class PrinterService : ZenlaDex.Pacs.Web.Services.Proxy.PrinterService, IPrinterService
    {
        public PrinterService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            Uri url = ApplicationConfiguration.GetServiceUri("PrintWebService");
            this.Url = url.ToString();
        }
    }
}
