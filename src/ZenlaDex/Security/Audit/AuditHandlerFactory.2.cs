using System.IO;
using System.Reflection;
using Quatenex.Healthcare.AuditEventLogger;
using log4net;

namespace ZenlaDex.Security.Audit
{
    public class AuditHandlerFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns a handler in every case. Without the audit home variable, the handler keeps its
        /// default configuration.
        /// </summary>
        public static AuditEventHandler CreateAuditEventHandler()
        {
            var eventHandler = new AuditEventHandler();

            var impaxAuditHome = System.Environment.GetEnvironmentVariable("IMPAX_AUDIT_HOME");
            if (impaxAuditHome == "" || impaxAuditHome == null)
            {
                log.Error(string.Format("{0}IMPAX_AUDIT_HOME not found.  Will use default configuration", 
                    "CreateAuditEventHandler(): "));
            }
            else
            {
                log.Debug(string.Format("{0}IMPAX_AUDIT_HOME is {1}", "CreateAuditEventHandler(): ", impaxAuditHome));
                var auditConfig = new AuditConfig();
                // Reads data\Auditcfg.xml under the audit home directory.
                auditConfig.loadConfigurationFrom(Path.Combine(impaxAuditHome, @"data\Auditcfg.xml"));
                if (auditConfig.enableFallbackLogging)
                {
                    // Fallback logs go to the "log" folder under the audit home, replacing
                    // whatever directory the file gave.
                    auditConfig.fallbackLogDirectory = Path.Combine(impaxAuditHome, "log");
                }
                eventHandler.initConfig(auditConfig);
            }
            return eventHandler;
        }
    }
}
