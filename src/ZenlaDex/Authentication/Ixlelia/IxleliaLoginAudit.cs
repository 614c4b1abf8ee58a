#region Imported Namespaces
using System.Net;
using ZenlaDex.Framework;
using ZenlaDex.Security.Audit.Data;
#endregion

namespace ZenlaDex.Authentication.Ixlelia
{
    /// <summary>
    /// This object will handle the case where we audit the removal of a smart
    /// card from a smart card reader.
    /// </summary>
    public class IxleliaLoginAudit : ImpaxAuditBase
    {
        public IxleliaLoginAudit()
        {
        }

        /// <summary>
        /// One event per card removal, sent as a one-element array to LogMapEvent.
        /// </summary>
        public void AuditCardRemoved()
        {
            /* audit the removal of the smart card. */
            MapEventEntity[] entityList = new MapEventEntity[1];
            entityList[0] = new MapEventEntity();

            entityList[0].EVENT_CLASS = MapClassType.SecurityAlert;

            LoginSession session = LoginSessionManager.GetDefaultSession();
            // USER_ID and DATA_ID both carry the default session's user id.
            entityList[0].USER_ID = session.UserId;

            entityList[0].HOST = Dns.GetHostName();
            // MACHINE_ID takes only the first address DNS returns for this host, so on a machine
            // with several adapters it may not be the one clients see; an empty list throws here.
            entityList[0].MACHINE_ID = Dns.GetHostAddresses(Dns.GetHostName())[0].ToString();

            // Data_id column now contains user id
            entityList[0].DATA_ID = LoginSessionManager.GetDefaultSession().UserId;

            entityList[0].EVENT_TYPE = MapEventType.CardRemove;
            entityList[0].EVENT_INFO = "User smart card removed from reader.";

            log.Debug("AuditCardRemoved: About to audit Card pulled event.");

            LogMapEvent(entityList);
        }
    }
}
