/*
 * Copies a database file embedded in the executing assembly into a Logs folder under the PUBLIC
 * environment path. It writes the file only when that folder exists and the file is not already
 * there. EnsureAccessDbOnDisk checks these conditions and calls GetEmbeddedResourceAsBytes for the
 * contents. Any exception, including a missing resource, is logged rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using System.Data.OleDb;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.GraphicsResources.impax_client_framework
{
    public static class PerformanceDatabaseResourceManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PerformanceDatabaseResourceManager));

        public static void EnsureAccessDbOnDisk()
        {
            try
            {
                string PUBLIC = Environment.GetEnvironmentVariable("PUBLIC");
                // When PUBLIC is not set, nothing is written and nothing is logged.
                if (PUBLIC == null)
                    return;

                // The platform separator keeps the two-level relative path correct on any file
                // system.
                string fileLogSubDir = string.Format(@"Impax{0}Logs", Path.DirectorySeparatorChar);
                string logDir = Path.Combine(PUBLIC, fileLogSubDir);
                if (Directory.Exists(logDir))
                {
                    string dbFilename = @"PerformanceLoggerAppender.mdb";
                    string filePath = Path.Combine(logDir, dbFilename);
                    // An existing file is never overwritten, so a copy already on disk is kept as
                    // it is.
                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath,GetEmbeddedResourceAsBytes());
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to write PerformanceLogging Access Database on disk", ex);
            }
        }

        private static byte[] GetEmbeddedResourceAsBytes()
        {
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = "ZenlaDex.GraphicsResources.PerformanceLoggerAppender.mdb";
            using (Stream dbStream = thisExe.GetManifestResourceStream(resourceName))
            {
                // A null stream means the resource name is not in this assembly. The exception
                // reaches the caller's catch and is logged there.
                if (dbStream == null) throw new ApplicationException(string.Format("Resource {0} not found in current Assembly.", resourceName));

                byte[] data = new byte[dbStream.Length];
                dbStream.Read(data, 0, (int)dbStream.Length);

                return data;
            }

        }
    }
}
