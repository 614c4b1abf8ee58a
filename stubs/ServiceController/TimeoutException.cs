// Stand-in for System.ServiceProcess.TimeoutException (Windows service control manager): thrown by
// ServiceController.WaitForStatus when the status is not reached in time.
namespace System.ServiceProcess
{
    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message)
        {
        }
    }
}
