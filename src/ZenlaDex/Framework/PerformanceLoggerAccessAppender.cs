/*
 * Writes log4net events as rows of a Log table in an Access database file over OLE DB. Every
 * column value comes from log4net thread-context properties, not from the event passed in. The
 * constructor finds the file under the directory named by the PUBLIC environment variable. If that
 * variable or directory is missing, the connection stays null and DoAppend does nothing. DoAppend
 * writes only when the thread's Action property is in a fixed list of names, and it serializes
 * writes on one shared connection that opens on first use and is disposed by Close.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Util;
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
    public class PerformanceLoggerAccessAppender : IAppender
    {
        /// <summary>
        /// The order in which DoAppend adds parameters follows this column list, and each parameter
        /// name is also the ThreadContext key its value is read from.
        /// </summary>
        private const string sqlInsert = @"INSERT INTO Log ([LogDate],[SessionTuid],[Tuid],[MethodTuid],[Thread],[Transaction],[EventType],[Action],[InfoFields],[DurationInMS]) VALUES (@LogDate, @SessionTuid, @Tuid, @MethodTuid, @Thread,@Transaction, @EventType, @Action, @InfoFields, @DurationInMS)";
        private readonly DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.OleDb");
        private readonly IDbConnection connection;
        private readonly List<String> risActions;
        /// <summary>
        /// Guards the single shared connection, so appends from several threads run one command at
        /// a time.
        /// </summary>
        private readonly object connectionLock = new object();
        private static readonly ILog log = LogManager.GetLogger(typeof(PerformanceLoggerAccessAppender));

        public PerformanceLoggerAccessAppender()
        {
            string persistDir = Environment.GetEnvironmentVariable(@"PUBLIC");
            if (persistDir == null)
            {
                if (log.IsWarnEnabled)
                    log.Warn(@"Environment variable PUBLIC not configured, failed to configure PerformanceLoggerAccessAppender.");
            }
            else if (!Directory.Exists(persistDir))
            {
                if (log.IsWarnEnabled)
                    log.Warn(String.Format(@"Directory '{0}' does not exists, failed to configure PerformanceLoggerAccessAppender.", persistDir));
            }
            else
            {
                // The format puts a directory separator after each segment, giving a nested folder
                // path with a trailing separator; the folder is neither checked nor created here.
                string dbDir = Path.Combine(persistDir, String.Format(@"Impax{0}Logs{0}", Path.DirectorySeparatorChar));
                string dbLocFile = Path.Combine(dbDir, @"PerformanceLoggerAppender.mdb");

                connection = factory.CreateConnection();
                connection.ConnectionString = string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", dbLocFile);
                // Only events whose Action property exactly matches one of these names
                // (List.Contains is case-sensitive) are stored.
                risActions = new List<String> { "START_TO_LOGIN", "LOGIN_TO_WORKLIST", "SEARCH_PATIENT", "CYCLE_PATIENT", "OPEN_TEXTAREA", "START_ONLINE_DICTATION", "SAVE_REPORT", "VALIDATE_REPORT", "AUTO_NAVIGATE_TO_NEXT_STUDY" };
            }
        }

        /// <summary>
        /// An ObjectDisposedException from Dispose is logged as a warning rather than rethrown.
        /// </summary>
        public void Close()
        {
            try
            {
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
            catch (ObjectDisposedException)
            {
                if (log.IsWarnEnabled)
                    log.Warn(@"Connection to Performance logging MSAccessDB is already disposed.");
            }
        }

        public void DoAppend(LoggingEvent loggingEvent)
        {
            // A null connection means the constructor found no database location, and a missing
            // Action means the event is not tied to a tracked action; in both cases the event is
            // dropped silently.
            if (connection == null || ThreadContext.Properties["Action"] == null)
            {
                return;
            }

            if (!risActions.Contains(ThreadContext.Properties["Action"].ToString())) 
            {
                return;
            }

            lock (connectionLock)
            {
            EnsureConnectionIsOpen();
            // The loggingEvent argument is never read; CreateParameter looks up every column in
            // ThreadContext.Properties.
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = sqlInsert;
                command.CommandType = CommandType.Text;
                command.Prepare();

                CreateParameter(command, @"LogDate", DbType.String);
                CreateParameter(command, @"SessionTuid", DbType.String);
                CreateParameter(command, @"Tuid", DbType.String);
                CreateParameter(command, @"MethodTuid", DbType.String);

                // Example: a thread named Worker with managed id 7 gives "Worker|7", and an
                // unnamed thread gives "|7".
                string threadInformation = string.Format("{0}|{1}", (string.IsNullOrEmpty(Thread.CurrentThread.Name) ? "" : Thread.CurrentThread.Name), Thread.CurrentThread.ManagedThreadId);
                // This is stored in the thread context so CreateParameter can read it like any
                // other column, and it stays set on the thread after this call.
                ThreadContext.Properties[@"Thread"] = threadInformation;
                CreateParameter(command, @"Thread", DbType.String);

                CreateParameter(command, @"Transaction", DbType.String);
                CreateParameter(command, @"EventType", DbType.String);
                CreateParameter(command, @"Action", DbType.String);
                CreateParameter(command, @"InfoFields", DbType.String);
                // DurationInMS is the only column not bound as a string.
                CreateParameter(command, @"DurationInMS", DbType.Int32);

                // Exceptions from Open or ExecuteNonQuery are not caught here and pass to the
                // caller.
                command.ExecuteNonQuery();
            }
            }
        }

        /// <summary>
        /// Opens lazily on the first append and reopens whenever the state is not Open; the only
        /// caller holds connectionLock.
        /// </summary>
        private void EnsureConnectionIsOpen()
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        public void CreateParameter(IDbCommand command, string parameterName, DbType dbType)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = parameterName;
            // A missing property becomes DBNull, so the column is written as NULL.
            parameter.Value = ThreadContext.Properties[parameterName] ?? DBNull.Value;
            parameter.DbType = dbType;
            command.Parameters.Add(parameter);
        }

        public string Name { get; set; }
    }
}
