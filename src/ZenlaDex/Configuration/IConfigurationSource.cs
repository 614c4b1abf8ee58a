/*
 * Contract for reading configuration: the file name, application base, app settings and named
 * sections.
 */
using System.Collections.Specialized;

namespace ZenlaDex.Configuration
{
    public interface IConfigurationSource
    {
        string ConfigFileName { get; }
        string ApplicationBase { get; }
        NameValueCollection AppSettings { get; }

        object GetConfig(string sectionName);
    }
}
