using ZenlaDex.Security.Audit.Data;
using System.Data;
using System.Collections;

namespace ZenlaDex.Security.Audit.DataAccess
{
    /// <summary>
    /// This interface defines the Data-tier API, for inserting MapEvent logs
    /// App servers will have an implementation of this interface that will make network calls
    /// FileServers will use this interface to insert logs to the audit database
    /// </summary>
    public interface IAuditEventSink
    {
        ArrayList Insert(MapEventEntity[] eventData, IDbTransaction transaction = null);
    }
}
