// Stand-in for the connector coclass of the context server's "allaro" type library (connector_class), which
// ContextServerWrapper keeps beside the context_server it uses. No member of it is called.
namespace allaro
{
    public class connector_class
    {
    }
}
