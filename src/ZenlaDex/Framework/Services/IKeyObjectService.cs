/*
 * Supplies the available document titles through one synchronous call; this interface offers no
 * Begin/End pair for it.
 */
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using ZenlaDex;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;
using System.Collections.Generic;


namespace ZenlaDex.Framework.Services
{
    public interface IKeyObjectService
    {
        /// <summary>
        /// Retrieves all available document titles.
        /// </summary>
        List<DocumentTitle> GetAllDocumentTitles();
    }
}
