/*
 * Sends log4net output to one log file, appending to it. It creates the file's folder when needed,
 * builds the line layout and a file appender, and activates both before BasicConfigurator attaches
 * the appender to the root logger.
 */
using System.IO;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace ZenlaDex.PACS.Client.Setup
{
    /// <summary>
    /// Sets up log4net for the setup programs: every message goes to the given log file, appended.
    /// </summary>
    public static class LoggingHelper
    {
        public static void ConfigureLogging(string logFile)
        {
            string directory = Path.GetDirectoryName(logFile);
            // A bare file name such as "setup.log" gives an empty directory, so nothing is created
            // and the file goes in the working folder.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
            layout.ActivateOptions();

            // MinimalLock holds the file only while writing each message.
            var appender = new FileAppender
            {
                File = logFile,
                AppendToFile = true,
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            // The appender opens the file here, once its properties are set.
            appender.ActivateOptions();

            BasicConfigurator.Configure(appender);
        }
    }
}
