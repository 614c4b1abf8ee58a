// Stand-in for Windows' regsvr32.exe: there is no COM registry of DLL servers here. It takes the
// same arguments (/s silent, /u unregister, then the DLL path), records the request in
// regsvr32-standin.log beside itself and ends with 0, or with 3 (regsvr32's "could not load the
// module") when the DLL file does not exist.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Regsvr32StandIn
{
    public static class Regsvr32
    {
        public static int Main(string[] args)
        {
            bool unregister = args.Any(a => a.Equals("/u", StringComparison.OrdinalIgnoreCase));
            // Switches are /s, /u, /n, /i and /i:text; the DLL path (which starts with / here too) is the rest.
            string dll = args.LastOrDefault(a => !(a.StartsWith("/") && (a.Length == 2 || a.StartsWith("/i:", StringComparison.OrdinalIgnoreCase))));
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "regsvr32-standin.log");
            bool found = dll != null && File.Exists(dll);
            File.AppendAllText(log, string.Format("{0:s} {1} {2}{3}\n", DateTime.Now,
                unregister ? "unregister" : "register", dll, found ? "" : " (not found)"));
            return found ? 0 : 3;
        }
    }
}
