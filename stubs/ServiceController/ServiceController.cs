// Stand-in for System.ServiceProcess.ServiceController: the Windows service control manager is not
// here. A service is "installed" when the folder named by SERVICE_STANDIN_DIR (default: the temp
// folder's service-standin) holds "<ServiceName>.status" with its status (Running or Stopped).
// Stop and Start change that file and record the call with a time in "<ServiceName>.log".
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : IDisposable
    {
        public string ServiceName { get; set; }

        private static string StateDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SERVICE_STANDIN_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "service-standin") : dir;
            }
        }

        private string StatusFile
        {
            get { return Path.Combine(StateDirectory, ServiceName + ".status"); }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(StatusFile))
                {
                    throw new InvalidOperationException("Cannot open " + ServiceName + " service on computer '.'.");
                }
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(StatusFile).Trim());
            }
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped, "Stop");
        }

        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running, "Start");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now >= end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(250);
            }
        }

        private void SetStatus(ServiceControllerStatus status, string action)
        {
            // Status throws for a service that is not installed, as the real Stop and Start do.
            ServiceControllerStatus current = Status;
            File.WriteAllText(StatusFile, status.ToString());
            File.AppendAllText(Path.Combine(StateDirectory, ServiceName + ".log"),
                string.Format("{0:s} {1} (was {2})\n", DateTime.Now, action, current));
        }

        public void Dispose()
        {
        }
    }
}
