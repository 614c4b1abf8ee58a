using log4net;
using Quatenex.Healthcare.Impax.Integrations;
using Quatenex.Healthcare.Impax.Integrations.PluginFramework;

namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    /// <summary>
    /// This class is used as an adapter class to increase the testability of the log4net implementation.
    /// </summary>
    public class GIILogger : ILogger, IBaseLogger
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.GenericImageIntegration.GIILogger");

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nameSpace"></param>
        public GIILogger(string nameSpace)
        {
            // The given namespace is only used in the log message; all output goes to the single
            // static logger.
            if (nameSpace == null || nameSpace.Length == 0)
            {
                nameSpace = "::GII::";
                log.Error("ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.GIILogger:: Constructor called with no nameSpace specified. NameSpace set to default value of ::GII::");
            }

            log.Info("ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration.GIILogger Constructor called with nameSpace: " + nameSpace);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="logMessage">The message to log</param>
        public void Error(string logMessage)
        {
            log.Error(logMessage);
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="logMessage">The message to log</param>
        public void Debug(string logMessage)
        {
            log.Debug(logMessage);
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="logMessage">The message to log</param>
        public void Info(string logMessage)
        {
            log.Info(logMessage);
        }
    }
}
