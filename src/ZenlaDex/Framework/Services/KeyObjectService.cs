/*
 * Adapts the PACS web-service proxy to IKeyObjectService: the ticket source goes to the proxy's
 * constructor, and the interface's GetAllDocumentTitles forwards straight to the proxy's method.
 */
using ZenlaDex.Clinical.Data;
using System.Collections.Generic;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.Framework.Services
{
    public class KeyObjectService : Pacs.Web.Services.Proxy.KeyObjectService, IKeyObjectService
    {
        public KeyObjectService(ITicketSource ticketSource) : base(ticketSource) { }

        List<DocumentTitle> IKeyObjectService.GetAllDocumentTitles()
        {
            return base.GetAllDocumentTitles();
        }
    }
}
