/*
 * Reads configuration from the running process. The file name and base directory come from the
 * current AppDomain's setup information. Settings and named sections come from
 * ConfigurationManager.
 */
using System.Collections.Specialized;
using System;
using System.Configuration;

namespace ZenlaDex.Configuration
{
    internal class SystemConfigurationSource : IConfigurationSource
    {
        #region IConfigurationSource Members

        public string ConfigFileName
        {
            get { return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
        }

        public string ApplicationBase
        {
            get { return AppDomain.CurrentDomain.SetupInformation.ApplicationBase; }
        }

        public NameValueCollection AppSettings
        {
            get { return ConfigurationManager.AppSettings; }
        }

        /// <summary>
        /// Returns whatever ConfigurationManager.GetSection yields for the name, without
        /// conversion, so callers cast the result.
        /// </summary>
        public object GetConfig(string sectionName)
        {
            return ConfigurationManager.GetSection(sectionName);
        }

        #endregion
    }
}
