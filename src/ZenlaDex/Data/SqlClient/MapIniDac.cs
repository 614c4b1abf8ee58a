/*
 * Reads and writes single string values in the map_ini table, which is keyed by section and key.
 * Every method builds a parameterised SQL statement whose placeholders are the provider prefix
 * plus the parameter name. Commands are created and run through the static delegates, which can be
 * reassigned to replace the database calls. Writes run on the given transaction's connection and
 * inside that transaction. Get runs on a plain connection with no transaction.
 */
using System;
using System.Data;
using ZenlaDex.Data.Common;

namespace ZenlaDex.Data.SqlClient
{
    public class MapIniDac
    {
        /// <summary>
        /// These default to the DbHelper implementations. Reassigning any of them changes behaviour
        /// for every caller in the process, because the fields are static.
        /// </summary>
        public static Func<IDbConnection, IDbCommand> CreateCommand = DbHelper.CreateCommand;
        public static Func<IDbCommand, IDbTransaction, int> ExecuteNonQuery = DbHelper.ExecuteNonQuery;
        public static Func<IDbCommand, IDataReader> ExecuteReader = DbHelper.ExecuteReader;

        /// <summary>
        /// Inserts one row and returns ExecuteNonQuery's result. An empty or null value returns 0
        /// before any argument checks and without touching the database, even when the transaction
        /// is null.
        /// </summary>
        public static int Create(IDbTransaction transaction, string section, string key, string value)
        {
            if (string.IsNullOrEmpty(value)) return 0;

            if (transaction == null) throw new ArgumentNullException("transaction");

            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("Cannot create using a null or empty section from map_ini", section);

            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Cannot create using a null or empty key from map_ini", key);

            // The command is created on the transaction's connection and disposed when the insert
            // finishes.
            using (var cmd = CreateCommand(transaction.Connection))
            {
                IDataParameter parameterSection = DbHelper.CreateParameter("ini_section", section);
                IDataParameter parameterKey = DbHelper.CreateParameter("ini_key", key);
                IDataParameter parameterValue = DbHelper.CreateParameter("ini_value", value);

                // With a prefix of "@", the placeholders become @ini_section, @ini_key and
                // @ini_value.
                cmd.CommandText =
                    String.Format(
                        "insert into map_ini(ini_section,ini_key,ini_value) values ({0},{1},{2})",
                        DbHelper.ProviderPrefix + parameterSection.ParameterName,
                        DbHelper.ProviderPrefix + parameterKey.ParameterName,
                        DbHelper.ProviderPrefix + parameterValue.ParameterName
                        );

                cmd.Parameters.Add(parameterSection);
                cmd.Parameters.Add(parameterKey);
                cmd.Parameters.Add(parameterValue);

                return ExecuteNonQuery(cmd, transaction);
            }
        }

        /// <summary>
        /// Deletes the row for the given section and key and returns ExecuteNonQuery's result.
        /// Unlike Create and Update, it has no early return, so a null transaction always throws.
        /// </summary>
        public static int Delete(IDbTransaction transaction, string section, string key)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");

            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("Cannot delete using a null or empty section from map_ini",
                                            section);

            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Cannot delete using a null or empty key from map_ini",
                                            key);

            using (var cmd = CreateCommand(transaction.Connection))
            {
                IDataParameter parameterSection = DbHelper.CreateParameter("ini_section", section);
                IDataParameter parameterKey = DbHelper.CreateParameter("ini_key", key);

                cmd.CommandText =
                    String.Format("delete from map_ini where ini_section={0} and ini_key={1}",
                                  DbHelper.ProviderPrefix + parameterSection.ParameterName,
                                  DbHelper.ProviderPrefix + parameterKey.ParameterName);

                cmd.Parameters.Add(parameterSection);
                cmd.Parameters.Add(parameterKey);

                return ExecuteNonQuery(cmd, transaction);
            }
        }

        /// <summary>
        /// Returns the value of the first matching row. It returns null when no row matches or when
        /// the stored value is not a string, such as a database null, because of the as-cast.
        /// </summary>
        public static string Get(IDbConnection dbConnection, string section, string key)
        {
            if (dbConnection == null) throw new ArgumentNullException("dbConnection");

            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("Cannot query a null or empty section from map_ini", section);

            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Cannot query a null or empty key from map_ini", key);

            using (var cmd = CreateCommand(dbConnection))
            {
                IDataParameter parameterSection = DbHelper.CreateParameter("ini_section", section);
                IDataParameter parameterKey = DbHelper.CreateParameter("ini_key", key);

                cmd.CommandText =
                    String.Format("select ini_value from map_ini where ini_section={0} and ini_key={1}",
                                  DbHelper.ProviderPrefix + parameterSection.ParameterName,
                                  DbHelper.ProviderPrefix + parameterKey.ParameterName);

                cmd.Parameters.Add(parameterSection);
                cmd.Parameters.Add(parameterKey);

                // The reader is disposed whether or not a row is found, and only the first row is
                // looked at.
                using (IDataReader reader = ExecuteReader(cmd))
                    if (reader.Read())
                        return reader[0] as string;
            }
            return null;
        }

        /// <summary>
        /// Overwrites the value of an existing row. When no row matches, nothing is inserted and
        /// the result is whatever ExecuteNonQuery returns for zero affected rows. As in Create, an
        /// empty or null value returns 0 immediately and writes nothing.
        /// </summary>
        public static int Update(IDbTransaction transaction, string section, string key, string value)
        {
            if (string.IsNullOrEmpty(value)) return 0;

            if (transaction == null) throw new ArgumentNullException("transaction");

            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("Cannot update using a null or empty section from map_ini", section);

            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Cannot update using a null or empty key from map_ini", key);

            using (var cmd = CreateCommand(transaction.Connection))
            {
                IDataParameter parameterSection = DbHelper.CreateParameter("ini_section", section);
                IDataParameter parameterKey = DbHelper.CreateParameter("ini_key", key);
                IDataParameter parameterValue = DbHelper.CreateParameter("ini_value", value);

                cmd.CommandText =
                    String.Format(
                        "update map_ini set ini_value={0} where ini_section={1} and ini_key={2}",
                        DbHelper.ProviderPrefix + parameterValue.ParameterName,
                        DbHelper.ProviderPrefix + parameterSection.ParameterName,
                        DbHelper.ProviderPrefix + parameterKey.ParameterName
                        );

                cmd.Parameters.Add(parameterSection);
                cmd.Parameters.Add(parameterKey);
                cmd.Parameters.Add(parameterValue);

                return ExecuteNonQuery(cmd, transaction);
            }
        }
    }
}
