/*
 * Declares the handler for requests to retrieve the shown form definition XML.
 */
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea.ViewConfiguration
{
    public delegate void RequestToRetreiveShownFormDefinitionXmlEventHandler(object source, RequestToRetreiveShownFormDefinitionXmlEventArgs ea);
}
