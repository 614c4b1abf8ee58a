// Stand-in for the connector interface of TalkStation's type library (CConnector): it hands out the running
// TalkStation application object. Only TSApp, the member the viewer's integration reads, is declared.
namespace Interop.TalkStation
{
    public interface CConnector
    {
        object TSApp { get; }
    }
}
