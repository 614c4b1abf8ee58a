/*
 * Reads and writes the audit event logger's configuration table, plus one install flag, over
 * SqlDacBase's connection. The insert seeds a row with fixed defaults, and GetAelmConfigAttributes
 * reads the first row into an AelManagerConfig. UpdateDateTimeChecked refreshes the checked
 * timestamp. CanAuditEventLoggerRun moves the row to a new host only if it still holds the host
 * and timestamp the caller last read. Timestamps are epoch integers from DateTimeConverter, so
 * DATE_TIME_CHECKED taken from a read is what gets passed back to claim the row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using ZenlaDex.Data;
using ZenlaDex.Data.Common;
using ZenlaDex.Data.SqlClient;
using ZenlaDex.Security.Audit.Data;
using log4net;

namespace ZenlaDex.Security.Audit.MapEventAuditing
{
    public class AuditEventLogManagerConfigDac : SqlDacBase
    {
        /// <summary>
        /// Values written into a new row by InsertAuditEventLogManagerConfigAttributes;
        /// defaultSleepTime is also readable outside the class.
        /// </summary>
        private const string processTitle = "AuditEventLogManager";
        private const int runStatus = 1;
        private const int minIdleTime = 30;
        private const int maxNumOfEvents = 1000;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string defaultQuietTime = "06:00-18:00";
        public static readonly int defaultSleepTime = 4000;

        /// <summary>
        /// Inserts one row with the given host, the fixed defaults and the current epoch time.
        /// Returns true only when exactly one row was written. Database exceptions are not caught
        /// here and reach the caller.
        /// </summary>
        public bool InsertAuditEventLogManagerConfigAttributes(string hostName)
        {
            int rows;
            using (var command= new SqlCommand())
            {
                command.CommandText =
                    "INSERT INTO zenladex_ael_config ( process_title, host, run_status, date_time_checked, " +
                    "sleep_time, min_idle_time, max_num_of_events, quiet_time ) " +
                    "VALUES ( @process_title, @host, @run_status, @date_time_checked, @sleep_time, @min_idle_time, " +
                    "@max_num_of_events, @quiet_time )";
                command.Connection = SqlConnection;
                command.Parameters.Add(new SqlParameter("@process_title", SqlDbType.VarChar) {Value = processTitle});
                command.Parameters.Add(new SqlParameter("@host", SqlDbType.VarChar) {Value = hostName});
                command.Parameters.Add(new SqlParameter("@run_status", SqlDbType.Int) {Value = runStatus});
                command.Parameters.Add(new SqlParameter("@date_time_checked", SqlDbType.Int)
                                           {
                                               Value = DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now)
                                           });
                command.Parameters.Add(new SqlParameter("@sleep_time", SqlDbType.Int) {Value = defaultSleepTime});
                command.Parameters.Add(new SqlParameter("@min_idle_time", SqlDbType.Int) {Value = minIdleTime});
                command.Parameters.Add(new SqlParameter("@max_num_of_events", SqlDbType.Int) {Value = maxNumOfEvents});
                command.Parameters.Add(new SqlParameter("@quiet_time", SqlDbType.VarChar) {Value = defaultQuietTime});
                rows = DbHelper.ExecuteNonQuery(command);
            }
            if (rows != 1)
            {
                log.DebugFormat("{0}Audit Event Logger configuration cannot be updated", "InsertAuditEventLogManagerConfigAttributes: ");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first row as an AelManagerConfig. It returns null when the table is empty,
        /// the query fails, or a column cannot be read or converted. Every such failure is logged
        /// instead of thrown.
        /// </summary>
        public AelManagerConfig GetAelmConfigAttributes()
        {
            AelManagerConfig config = null;
            try
            {
                using (var command = new SqlCommand {Connection = SqlConnection})
                {
                    command.CommandText = "SELECT * FROM zenladex_ael_config";
                    using (IDataReader reader = DbHelper.ExecuteReader(command))
                    {
                        if (reader.Read())
                        {
                            try
                            {
                                // Convert.ToInt32 throws on a DBNull or non-numeric column; the
                                // inner catch logs it and config stays null.
                                config = new AelManagerConfig(
                                    reader["PROCESS_TITLE"].ToString(), 
                                    reader["HOST"].ToString(),
                                    Convert.ToInt32(reader["RUN_STATUS"]),
                                    Convert.ToInt32(reader["DATE_TIME_CHECKED"]),
                                    Convert.ToInt32(reader["SLEEP_TIME"]),
                                    Convert.ToInt32(reader["MIN_IDLE_TIME"]),
                                    Convert.ToInt32(reader["MAX_NUM_OF_EVENTS"]), 
                                    reader["QUIET_TIME"].ToString());
                                log.DebugFormat("{0}retrieved Audit Logger config successfully", "GetAelmConfigAttributes: ");
                            }
                            catch (Exception e)
                            {
                                log.Error("GetAelmConfigAttributes: Can't construct AelManagerConfig object. (Will continue with the rest).", e);
                            }
                        }
                        // A second successful Read means extra rows exist. They are ignored and
                        // only reported.
                        if (reader.Read())
                        {
                            log.InfoFormat("{0}Only one record should exist in zenladex_ael_config table, using the first record", "GetAelmConfigAttributes: ");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("GetAelmConfigAttributes: Can't READ AELM configuration from ZENLADEX_AEL_CONFIG Table.", e);
            }
            return config;
        }

        /// <summary>
        /// Sets date_time_checked on every row, since there is no WHERE clause, to the current
        /// epoch time. Returns that value only when exactly one row changed. It returns 0 when the
        /// command fails, the table is empty, or several rows were updated.
        /// </summary>
        public int UpdateDateTimeChecked()
        {
            var dateTimeChecked = DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now);
            int rows = 0;
            using (var command = new SqlCommand {Connection = SqlConnection})
            {
                command.CommandText = "UPDATE zenladex_ael_config SET date_time_checked = @date_time_checked";
                command.Parameters.AddWithValue("@date_time_checked", dateTimeChecked);                    
                try
                {
                    rows = DbHelper.ExecuteNonQuery(command);
                }
                catch (Exception e)
                {
                    log.Error("UpdateDateTimeChecked: UPDATE zenladex_ael_config has failed. (Shall continue).", e);
                    rows = 0;
                    return 0;
                }
            }
            if (rows != 1)
            {
                log.ErrorFormat("{0}Audit Event Logger configuration cannot be updated", "UpdateDateTimeChecked: ");
                return 0;
            }

            return dateTimeChecked;
        }

        /// <summary>
        /// Compare-and-swap claim: the row takes newHost and the current time only if it still
        /// holds oldHost and oldDateTimeChecked. Example: a caller read host A at 1000. If another
        /// process has since written 1004, the WHERE matches nothing and false is returned, so only
        /// one contender wins a given snapshot. A failed command also gives false.
        /// </summary>
        public bool CanAuditEventLoggerRun(string oldHost , string newHost , int oldDateTimeChecked)
        {
            int rows;
            using (var command = new SqlCommand {Connection = SqlConnection})
            {
                command.CommandText =
                    "UPDATE zenladex_ael_config SET host = @new_host, date_time_checked = @new_date_time_checked " +
                    "WHERE host = @old_host and date_time_checked = @old_date_time_checked";
                command.Parameters.AddWithValue("@new_host", newHost);
                command.Parameters.AddWithValue("@new_date_time_checked", DateTimeConverter.ConvertDateTimeToEpoch(DateTime.Now));
                command.Parameters.AddWithValue("@old_host", oldHost);
                command.Parameters.AddWithValue("@old_date_time_checked", oldDateTimeChecked);
                try
                {
                    rows = DbHelper.ExecuteNonQuery(command);
                }
                catch (Exception)
                {
                    log.ErrorFormat("{0}UPDATE zenladex_ael_config has failed. (Shall continue)", 
                        "CanAuditEventLoggerRun: ");
                    rows = 0;
                }
            }
            if (rows != 1)
            {
                log.DebugFormat("{0}Audit Event Logger configuration cannot be updated", 
                    "CanAuditEventLoggerRun: ");
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// True when map_ini's MAP_EVENT / ARR_INSTALLED value starts with uppercase 'T', as in
        /// "TRUE" or "T". A missing row, a non-string value, an empty string or lowercase "true"
        /// all give false.
        /// </summary>
        public bool IsArrInstalled()
        {
            string result;
            string sql = "select ini_value from map_ini where ini_section = 'MAP_EVENT' and ini_key = 'ARR_INSTALLED'";
            using (var command = new SqlCommand(sql, SqlConnection))
            {
                result = DbHelper.ExecuteScalar(command) as string;
            }
            return !string.IsNullOrEmpty(result) && result[0] == 'T';
        }
    }
}
