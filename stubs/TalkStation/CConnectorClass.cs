// Stand-in for TalkStation's connector coclass (CConnectorClass), which starts or finds the one running
// TalkStation program. Mono creates a [ComImport] class through ole32's CoCreateInstance and no TalkStation is
// registered here, so `new CConnectorClass()` makes this plain object; TSApp gives the one stand-in
// TalkStation (CApplicationClass) of the process, a new one once the last was terminated.
namespace Interop.TalkStation
{
    public class CConnectorClass : CConnector
    {
        private static readonly object sync = new object();
        private static CApplicationClass application;

        public object TSApp
        {
            get
            {
                lock (sync)
                {
                    if (application == null || application.Terminated)
                    {
                        application = new CApplicationClass();
                    }
                    return application;
                }
            }
        }
    }
}
