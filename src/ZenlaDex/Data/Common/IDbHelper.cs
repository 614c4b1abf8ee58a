using System.Collections.Specialized;

namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// Helper of one data provider; builds the provider's connection information from the settings
    /// of a connection section.
    /// </summary>
    public interface IDbHelper
    {
        ConnectionInfoBase CreateConnectionInfo(NameValueCollection info);
    }
}
