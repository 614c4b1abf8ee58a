using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using ZenlaDex.Data.SqlClient;

namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// Helpers for building database and DataView expressions.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// The value as a string literal of a DataView row filter: in single quotes, with each
        /// single quote inside it doubled.
        /// </summary>
        public static string FormatFilterString(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        private static ProviderTypes? providerType;

        /// <summary>
        /// The provider of the data-access classes: set by the host, else read once from the
        /// appSettings key "ZenlaDex.Data.Common.DbHelper.ProviderType" (SQL Server when absent).
        /// </summary>
        public static ProviderTypes ProviderType
        {
            get
            {
                if (providerType == null)
                {
                    string setting = ConfigurationManager.AppSettings["ZenlaDex.Data.Common.DbHelper.ProviderType"];
                    providerType = string.IsNullOrEmpty(setting)
                        ? ProviderTypes.MicrosoftSql
                        : (ProviderTypes) Enum.Parse(typeof (ProviderTypes), setting, true);
                }
                return providerType.Value;
            }
            set { providerType = value; }
        }

        /// <summary>
        /// The mark that starts a parameter name in SQL text: ':' on Oracle, '@' elsewhere.
        /// </summary>
        public static string ProviderPrefix
        {
            get { return ProviderType == ProviderTypes.Oracle ? ":" : "@"; }
        }

        /// <summary>
        /// A new, closed connection to the configured database (SqlHelper's connection string).
        /// </summary>
        public static IDbConnection CreateConnection()
        {
            if (ProviderType == ProviderTypes.Oracle)
                throw new NotSupportedException("No Oracle provider is available");
            return new SqlConnection(SqlHelper.DefaultInstance.ConnectionString);
        }

        public static IDbCommand CreateCommand(IDbConnection connection)
        {
            return connection.CreateCommand();
        }

        /// <summary>
        /// A parameter named without the provider prefix; null becomes DBNull.
        /// </summary>
        public static IDataParameter CreateParameter(string name, object value)
        {
            if (ProviderType == ProviderTypes.Oracle)
                throw new NotSupportedException("No Oracle provider is available");
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        public static IDbTransaction BeginTransaction(IDbConnection connection)
        {
            if (connection.State != ConnectionState.Open) connection.Open();
            return connection.BeginTransaction();
        }

        public static int ExecuteNonQuery(IDbCommand command)
        {
            return ExecuteNonQuery(command, null);
        }

        /// <summary>
        /// Runs the command in the transaction (if any); a connection opened here is closed again.
        /// </summary>
        public static int ExecuteNonQuery(IDbCommand command, IDbTransaction transaction)
        {
            if (transaction != null)
            {
                command.Connection = transaction.Connection;
                command.Transaction = transaction;
            }
            bool opened = OpenIfClosed(command.Connection);
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (opened) command.Connection.Close();
            }
        }

        /// <summary>
        /// A connection opened here closes with the reader.
        /// </summary>
        public static IDataReader ExecuteReader(IDbCommand command)
        {
            bool opened = OpenIfClosed(command.Connection);
            return command.ExecuteReader(opened ? CommandBehavior.CloseConnection : CommandBehavior.Default);
        }

        public static object ExecuteScalar(IDbCommand command)
        {
            bool opened = OpenIfClosed(command.Connection);
            try
            {
                return command.ExecuteScalar();
            }
            finally
            {
                if (opened) command.Connection.Close();
            }
        }

        /// <summary>
        /// The command text and its parameters, for the log.
        /// </summary>
        public static string FormatCommand(IDbCommand command)
        {
            if (command == null) return string.Empty;
            StringBuilder text = new StringBuilder(command.CommandText);
            foreach (IDataParameter parameter in command.Parameters)
            {
                text.AppendFormat(" {0}={1}", parameter.ParameterName,
                                  parameter.Value == null || parameter.Value == DBNull.Value ? "NULL" : parameter.Value.ToString());
            }
            return text.ToString();
        }

        /// <summary>
        /// A text value bound as its UTF-8 bytes (binary parameter); null becomes DBNull.
        /// </summary>
        public static object CreateParameterValueToInsertUtf8(string value)
        {
            return value == null ? (object) DBNull.Value : Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// The SQL expression that stores a parameter bound by CreateParameterValueToInsertUtf8 as
        /// column text.
        /// </summary>
        public static string CreateColumnNameToInsertUtf8(string parameterName, string value)
        {
            return ProviderType == ProviderTypes.Oracle
                ? "UTL_RAW.CAST_TO_VARCHAR2(" + parameterName + ")"
                : "CAST(" + parameterName + " AS VARCHAR(MAX))";
        }

        /// <summary>
        /// The SQL select expression that reads a text column back as its bytes, under its own name.
        /// </summary>
        public static string CreateColumnNameToSelectUtf8(string columnName)
        {
            return ProviderType == ProviderTypes.Oracle
                ? "UTL_RAW.CAST_TO_RAW(" + columnName + ") " + columnName
                : "CAST(" + columnName + " AS VARBINARY(MAX)) AS " + columnName;
        }

        private static bool OpenIfClosed(IDbConnection connection)
        {
            if (connection.State == ConnectionState.Open) return false;
            connection.Open();
            return true;
        }
    }
}
