/*
 * Writes state-machine trace entries to a log4net logger at Debug level. Log throws through
 * ArgumentValidation on a null entry and passes the entry text to the logger. Private helpers can
 * append a line to a file in the temp folder, write it to the trace listeners, or send it as a
 * UTF-8 datagram to the loopback address.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    [DebuggerStepThrough]
    internal class StateLogger
    {
    	private static readonly ILog log = LogManager.GetLogger(typeof (StateLogger));
        
        private StateLogger() { }
        
        public static void Log(string logEntry)
        {
            ArgumentValidation.ThrowIfNull("logEntry", logEntry);
           
            string line = string.Format("{0} {1}", DateTime.Now, logEntry);

            log.Debug(logEntry);
        }

        private static void SendToFile(string line)
        {
            ArgumentValidation.ThrowIfNull("line", line);

            string fileName = Path.Combine(Path.GetTempPath(), "StatesLog.txt");

            // Append mode with UTF-8 and a 2048-byte buffer; the using block flushes and closes
            // the file on every call.
            using (StreamWriter writer = new StreamWriter(fileName, true, Encoding.UTF8, 2048))
            {
                writer.WriteLine(line);
            }
        }

        private static void SendToDebugView(string line)
        {
            ArgumentValidation.ThrowIfNull("line", line);
            
            Trace.WriteLine(line);
        }
        
        private static void SendOverUDP(string line)
        {
            ArgumentValidation.ThrowIfNull("line", line);
            
            byte[] sendData = Encoding.UTF8.GetBytes(line);
            UdpClient client = null;
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Loopback, 5555);
            // Any send error is swallowed so it never reaches the caller, and finally closes the
            // client whether or not sending worked.
            try
            {
                client = new UdpClient();
                client.Send(sendData, sendData.Length, endPoint);
            }
            catch
            {
            }
            finally
            {
                if (client != null)
                    client.Close();
            }
        }       
    }
}
