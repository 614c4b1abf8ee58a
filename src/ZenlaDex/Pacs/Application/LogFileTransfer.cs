using System;
using System.Collections;
using System.IO;
using System.Text;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Sends a client log file to the application server's log: the start and the end of the
    /// file (the part that shows how the session began and how it ended), through the server's
    /// exception log of the audit web service.
    /// </summary>
    public class LogFileTransfer
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.LogFileTransfer");

        /// <summary>
        /// Sends the first headBytes and the last tailBytes of the file (the whole file when it
        /// is not longer than both). Returns false when the file does not exist.
        /// </summary>
        public bool SendLogFileToServer(string fileName, int headBytes, int tailBytes)
        {
            if (!File.Exists(fileName))
            {
                log.Warn("SendLogFileToServer: no log file " + fileName);
                return false;
            }

            string text;
            // The log appenders keep the file open, so it is read with write sharing.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                long length = stream.Length;
                if (length <= headBytes + tailBytes)
                {
                    text = ReadText(stream, 0, (int)length);
                }
                else
                {
                    text = ReadText(stream, 0, headBytes) + Environment.NewLine + "..." + Environment.NewLine +
                           ReadText(stream, length - tailBytes, tailBytes);
                }
            }

            using (ZenlaDex.Pacs.Web.Services.Proxy.AuditWebService service = new ZenlaDex.Pacs.Web.Services.Proxy.AuditWebService(ZenlaDex.Framework.LoginSessionManager.GetDefaultSession()))
            {
                service.Url = ApplicationConfiguration.Current.GetUri(ApplicationConfiguration.AuditWebService).ToString();
                service.LogException(text, false, true,
                    new ArrayList { "LogFile", "Station" },
                    new ArrayList { Path.GetFileName(fileName), Environment.MachineName });
            }
            return true;
        }

        private static string ReadText(FileStream stream, long offset, int count)
        {
            byte[] buffer = new byte[count];
            stream.Seek(offset, SeekOrigin.Begin);
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    break;
                }
                read += n;
            }
            return Encoding.UTF8.GetString(buffer, 0, read);
        }
    }
}
