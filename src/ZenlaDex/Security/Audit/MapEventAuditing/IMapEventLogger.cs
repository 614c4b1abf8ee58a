using ZenlaDex.Security.Audit.Data;

namespace ZenlaDex.Security.Audit.MapEventAuditing
{
    public interface IMapEventLogger
    {
        /// <summary>
        /// Default mode, Logs the MapEvent to an Audit trail log file.
        /// Depending on the value of the LogEventToDb System Variable will determine if it will be Logged in the MapEvent Database as well
        /// </summary>
        /// <param name="mapEvent"></param>
        bool LogEvent(MapEventEntity mapEvent);

        /// <summary>
        /// The recommended mode to have Asynchronous calls. This will only log the LogEventToDb if it is activated by the System Variable.
        /// This will not access the database file. This method is ideal to be called by a background thread which will continuously call the MapEvent Database to get updated entries
        /// </summary>
        /// <param name="mapEvent"></param>
        void LogEventBackground(MapEventEntity mapEvent);

        void LogEventBackground(MapEventEntity[] mapEvents);
        /// <summary>
        /// Logs in just MapEvent table
        /// </summary>
        System.Collections.ArrayList LogEvent(MapEventEntity[] mapEvents);
    }
}
