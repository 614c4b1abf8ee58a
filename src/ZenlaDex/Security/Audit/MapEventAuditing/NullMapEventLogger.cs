/*
 * No-op IMapEventLogger: nothing is recorded, single-event logging always reports true, and batch
 * logging returns a new empty ArrayList.
 */
using System.Collections;
using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.MapEventAuditing
{
    public class NullMapEventLogger : IMapEventLogger
    {
        public bool LogEvent(MapEventEntity mapEvent)
        {
            return true;
        }

        public void LogEventBackground(MapEventEntity mapEvent)
        {
        }

        public void LogEventBackground(MapEventEntity[] mapEvents)
        {
        }

        public ArrayList LogEvent(MapEventEntity[] mapEvents)
        {
            return new ArrayList();
        }
    }
}
