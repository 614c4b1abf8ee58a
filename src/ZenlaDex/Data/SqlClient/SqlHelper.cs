using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using ZenlaDex.Data.Common;
using log4net;

namespace ZenlaDex.Data.SqlClient
{
    /// <summary>
    /// SqlHelper implements IDBHelper
    /// </summary>
    public class SqlHelper : IDbHelper
    {
        #region Declarations
        /// <summary>
        /// The logger is named after the declaring type, so every helper instance writes to one
        /// shared category.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every instance reads and writes the one static connection info, so settings made through
        /// any instance apply to all of them.
        /// </summary>
        private static readonly SqlHelper defaultInstance = new SqlHelper();
        private static SqlConnectionInfo sqlConnectionInfo;

        #endregion
        /// <summary>
        /// Default instance of the SqlHelper class that has to be used everywhere.
        /// </summary>
        public static SqlHelper DefaultInstance
        {
            get { return defaultInstance; }
        }
        
        #region ConnectionSting handling
        /// <summary>
        /// ConnectionString is used by the UI application to setup the connectionstring used by this SqlHelper 
        /// </summary>
        public ConnectionInfoBase ConnectionInfo
        {
            get {
                return sqlConnectionInfo;
            }
            set {
                // Only the exact type is accepted; a subclass of SqlConnectionInfo is rejected
                // here even though the cast below would succeed.
                if( !(value.GetType().Equals(typeof(SqlConnectionInfo)))) {
                    throw new ArgumentException("Can not cast to SqlConnectionInfo");
                }
                sqlConnectionInfo = (SqlConnectionInfo)value;
            }
        }

        /// <summary>
        /// The private implementation of the ConnectionString. This should be changed if you want to change the storage mechanism
        /// </summary>
        private static string connectionString
        {
            get
            {
                // Throws a NullReferenceException until ConnectionInfo has been set, and every
                // connection factory in this class goes through here.
                return sqlConnectionInfo.ConnectionString;
            }
        }

        /// <summary>
        /// Retrieves the connection string. The application that uses this SqlHelper can not set the ConnectionString. The SqlHelper will look up the connection string
        /// using the private value ConnectionString.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
        }

        /// <summary>
        /// Opens a new SqlConnection and returns its state.
        /// </summary>
        /// <returns></returns>
        public ConnectionState Open()
        {
            // The connection is disposed on leaving the block, so the returned state only reports
            // whether opening worked; no open connection is handed back.
            using (SqlConnection connection = CreateSqlConnection())
            {
                connection.Open();
                return connection.State;
            }
        }

        public static ConnectionState Open( SqlConnection connection ) 
        {
            // A connection made by new SqlConnection() has an empty string; it gets the configured
            // one so a bare connection can still be opened.
            if( connection.ConnectionString == string.Empty ) 
            {
                connection.ConnectionString = sqlConnectionInfo.ConnectionString;
            }
            connection.Open();
            return connection.State;
        }
    /// <summary>
    /// Opens the SqlConnection passed by connection if the connection is not open.
    /// </summary>
    /// <param name="connection">Takes a System.Data.SqlClient.SqlConnection as parameter.</param>
    /// <returns>true if the connection was opened here and has to be closed afterwards.</returns>
        private static bool openIfNecessary( SqlConnection connection )
        {
            bool result = false;
            // Only Closed and Broken connections are opened. A connection that is Open, Connecting
            // or Executing is left alone and the caller keeps ownership of it.
            if (connection.State == ConnectionState.Closed || connection.State == ConnectionState.Broken)
            {
                // The connection string is always overwritten before opening, so a closed
                // connection is opened against the configured database whatever it held before.
                connection.ConnectionString = connectionString;
                // True means this helper opened the connection and the caller must close it in a
                // finally block; false means someone else owns it.
                if( Open( connection ) == ConnectionState.Open)
                {
                    //set flag to remember to close it afterwards
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region Additional factories
        /// <summary>
        /// Factory method
        /// </summary>
        /// <returns></returns>
        public IDbConnection CreateConnection()
        {
            return CreateSqlConnection();
        }

        /// <summary>
        /// Factory method. Creates a new SqlConnection.
        /// </summary>
        /// <returns></returns>
        public static SqlConnection CreateSqlConnection()
        {
            SqlConnection sqlcon = new SqlConnection(connectionString);
            return sqlcon;
        }

        public ConnectionInfoBase CreateConnectionInfo( NameValueCollection info)
        {
            return CreateSqlConnectionInfo( info );
        }
        public static SqlConnectionInfo CreateSqlConnectionInfo( NameValueCollection info )
        {
            SqlConnectionInfo sqlcinfo = new SqlConnectionInfo();

            string value;

            // Keys are applied in order and later aliases win. For example "Server" is overwritten
            // by "Data Source" and "UserId" by "Uid" when both are present.
            if ((value = info["name"]) != null)
            {
                sqlcinfo.Name = value;
            }
            if ((value = info["provider"]) != null)
            {
                sqlcinfo.Provider = value;
            }
            if ((value = info["Application Name"]) != null)
            {
                sqlcinfo.ApplicationName = value;
            }
            if ((value = info["Server"]) != null)
            {
                sqlcinfo.Server = value;
            }
            if ((value = info["Data Source"]) != null)
            {
                sqlcinfo.Server = value;
            }
            if ((value = info["Database"]) != null)
            {
                sqlcinfo.Database = value;
            }
            if ((value = info["Initial Catalog"]) != null)
            {
                sqlcinfo.Database = value;
            }
            if ((value = info["UserId"]) != null)
            {
                sqlcinfo.UserId = value;
            }
            if ((value = info["User Id"]) != null)
            {
                sqlcinfo.UserId = value;
            }
            if ((value = info["Uid"]) != null)
            {
                sqlcinfo.UserId = value;
            }
            if ((value = info["Password"]) != null)
            {
                sqlcinfo.Password = value;
            }
            if ((value = info["Pwd"]) != null)
            {
                sqlcinfo.Password = value;
            }
            // An explicit ConnectionString makes the other settings unused, because the
            // ConnectionString getter returns it unchanged whenever it is not empty.
            if ((value = info["ConnectionString"]) != null)
            {
                sqlcinfo.ConnectionString = value;
            }
            if ((value = info["Connection Lifetime"]) != null)
            {
               // int.Parse and bool.Parse throw a FormatException on text that is not valid, so
               // one bad entry fails the whole call.
               sqlcinfo.ConnectionLifetime = int.Parse(value);
            }
            if ((value = info["Connect Timeout"]) != null)
            {
               sqlcinfo.ConnectTimeout = int.Parse(value);
            }
            if ((value = info["Connection Timeout"]) != null)
            {
               sqlcinfo.ConnectTimeout = int.Parse(value);
            }
            if ((value = info["Max Pool Size"]) != null)
            {
                sqlcinfo.MaxPoolSize = int.Parse(value);
            }
            if ((value = info["MaxPoolSize"]) != null)
            {
                sqlcinfo.MaxPoolSize = int.Parse(value);
            }
            if ((value = info["Min Pool Size"]) != null)
            {
                sqlcinfo.MinPoolSize = int.Parse(value);
            }
            if ((value = info["MinPoolSize"]) != null)
            {
                sqlcinfo.MinPoolSize = int.Parse(value);
            }
            if ((value = info["Enlist"]) != null)
            {
                sqlcinfo.Enlist = bool.Parse(value);
            }
            if ((value = info["Connection Reset"]) != null)
            {
                sqlcinfo.ConnectionReset = bool.Parse(value);
            }
            if ((value = info["Integrated Security"]) != null)
            {
                sqlcinfo.IntegratedSecurity = bool.Parse(value);
            }
            if ((value = info["Network Library"]) != null)
            {
                // An unknown library name falls back to TcpIp instead of throwing.
                sqlcinfo.NetworkLibrary = SqlConnectionInfo.NetworkLibraryParse( value );
            }
            return sqlcinfo;
        }

        /// <summary>
        /// Factory method. Creates a name, value parameter pair.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public IDataParameter CreateParameter(string name,
            object value)
        {
            return CreateSqlParameter(name,
                value);
        }

        /// <summary>
        /// Factory method. Creates a name, value parameter pair.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static SqlParameter CreateSqlParameter(string name,
            object value)
        {
            SqlParameter sqlParam = new SqlParameter(name,
                value);
            return sqlParam;
        }

        /// <summary>
        /// Factory method. Creates a new CommandParameter picked as required by the driver.
        /// </summary>
        /// <returns></returns>
        public IDataParameter CreateParameter()
        {
            return CreateSqlParameter();
        }

        /// <summary>
        /// Factory method. Creates a new CommandParameter picked as required by the driver.
        /// </summary>
        /// <returns></returns>
        public static SqlParameter CreateSqlParameter()
        {
            SqlParameter sqlParam = new SqlParameter();
            return sqlParam;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Function for changing the name of a column to be inserted.
        /// SqlServer stores extended characters as double bytes
        /// We comvert from varchar, which will be ISO8859-1 encoded to get only single bytes
        /// </summary>
        /// <param name="name">the name of the field</param>
        /// <param name="value">the value we want to convert to UTF-8</param>
        /// <returns></returns>
        public string CreateColumnNameToInsertUtf8( string name, string value )
        {
            if (value != null ) {
                // The conversion is applied only when a value is given, so a null value leaves the
                // plain column name in the insert list.
                name = "CAST(CAST(" + name + " AS varbinary(8000)) AS varchar(8000))";
            }
            return name;
        }


        /// <summary>
        /// Function creates a column name used for converting back from Utf!
        /// SqlServer stores extended characters as double bytes, 
        /// varbinary fields in sqlserver 2000 are limited to 8000 bytes
        /// We comvert to varbinary, which will only use single bytes 
        /// when converting from single byte varchar. Thus we get access
        /// to the single bytes. Apparently we are doomed to use 8000 
        /// instead of 2gb in the conversion.
        /// </summary>
        /// <param name="name">The name of the field we want to convert</param>
        /// <param name="alias">An optional alias</param>
        /// <returns></returns>
        public string CreateColumnNameToSelectUtf8 (string name, string alias)
        {
            if ( String.IsNullOrEmpty(alias) ) {
                // The 8000 limit truncates longer values. An empty or null alias leaves the
                // expression without an AS clause.
                name = "CAST(CAST(" + name + " AS varchar(8000)) AS varbinary(8000))";                
            } else {
                name = "CAST(CAST(" + name + " AS varchar(8000)) AS varbinary(8000)) AS " + alias;
            }
            return name;
        }


        /// <summary>
        /// Function for converting strings to UTF-8 before inserting them into the DB
        /// </summary>
        /// <param name="parameterValue">The string value we want to convert.</param>
        /// <returns>A byte array, or DBNull.Value if source is null</returns>
        public object CreateParameterValueToInsertUtf8( string parameterValue)
        {
            object result;
            if (parameterValue == null) {
                result = DBNull.Value;
            } else {
                // The bytes are stored as a byte array, so the column must accept binary data,
                // which is the reason for the casts built by the column-name helpers.
                result = System.Text.Encoding.UTF8.GetBytes( parameterValue );
            }
            return result;
        }
        #endregion

        #region Transactions
        /// <summary>
        /// Factory method. Creates a typed Transaction object
        /// </summary>
        /// <returns></returns>
        public IDbTransaction BeginTransaction()
        {
            return BeginSqlTransaction();
        }

        /// <summary>
        /// Factory method. Creates a typed Transaction object.
        /// </summary>
        /// <returns></returns>
        public static SqlTransaction BeginSqlTransaction()
        {
            // The new connection is opened inside BeginSqlTransaction and belongs to the caller,
            // who must close it through transaction.Connection after commit or rollback.
            SqlConnection connection = CreateSqlConnection();
            return BeginSqlTransaction( connection );
        }

        /// <summary>
        /// Creates a Transaction in the context of the passed connection.
        /// </summary>
        /// <param name="connection">The connection the transaction has to occur in.</param>
        /// <returns>A SqlTransaction object with state ExecutingTransaction.</returns>
        public IDbTransaction BeginTransaction(IDbConnection connection)
        {
            return BeginSqlTransaction((SqlConnection)connection);
        }
        /// <summary>
        /// Creates a Transaction in the context of the passed connection.
        /// </summary>
        /// <param name="connection">The connection the transaction has to occur in.</param>
        /// <returns>A SqlTransaction object with state ExecutingTransaction.</returns>
        public static SqlTransaction BeginSqlTransaction(SqlConnection connection)
        {
            // The result is ignored, so a connection opened here is not closed by this helper and
            // stays open for the life of the transaction.
            openIfNecessary(connection);

            SqlTransaction abTrans = connection.BeginTransaction();
            return abTrans;
        }

        /// <summary>
        /// Commits the passed transaction by calling SqlTransaction.Commit()
        /// </summary>
        /// <param name="transaction">The Sqltransaction that has to be commited.</param>
        public void CommitTransaction(IDbTransaction transaction)
        {
            CommitSqlTransaction((SqlTransaction)transaction);
        }

        public static void CommitSqlTransaction(SqlTransaction transaction)
        {
            transaction.Commit();
        }

        /// <summary>
        /// Rolls back the Transaction.
        /// </summary>
        /// <param name="transaction"></param>
        public void RollbackTransaction(IDbTransaction transaction)
        {
            RollbackSqlTransaction((SqlTransaction)transaction);
        }

        public static void RollbackSqlTransaction(SqlTransaction transaction)
        {
            transaction.Rollback();
        }

        #endregion

        #region Execute Commands
        /// <summary>
        /// Provider specific implementation for filling a datatable through the available DataAdapter.
        /// </summary>
        /// <param name="dataAdapter"></param>
        /// <param name="dataTable"></param>
        /// <returns></returns>

        public static int Fill(SqlDataAdapter dataAdapter, DataTable dataTable)
        {

            // ensure that an open connection is present
            if(dataAdapter.SelectCommand.Connection == null) {
                // A command with no connection gets a fresh one, which openIfNecessary fills with
                // the configured string.
                dataAdapter.SelectCommand.Connection = new SqlConnection();
            }
            bool connectionToBeClosed = openIfNecessary(dataAdapter.SelectCommand.Connection);
            
            try
            {
                // BeginLoadData turns off notifications and constraints while loading; EndLoadData
                // in finally turns them back on even if Fill throws.
                dataTable.BeginLoadData();
                if (log.IsDebugEnabled) {
                    log.Debug("Fill: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand( dataAdapter.SelectCommand ));
                }
                return dataAdapter.Fill(dataTable);
            }
            catch (Exception ex)
            {
                log.Error("Fill: error executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand( dataAdapter.SelectCommand ), ex);
                throw ;
            }
            finally
            {
                dataTable.EndLoadData();
                if (connectionToBeClosed)
                {
                    dataAdapter.SelectCommand.Connection.Close();
                }
            }
            
        }



        public int Fill(IDbDataAdapter dataAdapter, DataTable dataTable)
        {
            SqlDataAdapter sqlDataAdapter = CreateTypedAdapter(dataAdapter);
            return Fill(sqlDataAdapter, dataTable);
        }



        public static int Update(SqlDataAdapter dataAdapter, DataTable dataTable, SqlTransaction transaction)
        {
            if( dataAdapter.UpdateCommand != null) { 
                // Each command that exists is moved onto the connection of the transaction,
                // because the provider needs a command's connection to match its transaction.
                dataAdapter.UpdateCommand.Connection = transaction.Connection;
                dataAdapter.UpdateCommand.Transaction = transaction ; 
            }
            if( dataAdapter.InsertCommand != null) { 
                dataAdapter.InsertCommand.Connection = transaction.Connection;
                dataAdapter.InsertCommand.Transaction = transaction ; 
            }
            if( dataAdapter.DeleteCommand != null) { 
                dataAdapter.DeleteCommand.Connection = transaction.Connection;
                dataAdapter.DeleteCommand.Transaction = transaction ; 
            }
            // The transaction connection must already be open; this path does not open it.
            return Update(dataAdapter, dataTable);
        }


        public int Update(IDbDataAdapter dataAdapter, DataTable dataTable, IDbTransaction transaction)
        {
            SqlDataAdapter sqlDataAdapter = CreateTypedAdapter(dataAdapter);
            return Update(sqlDataAdapter, dataTable, (SqlTransaction) transaction);
        }
        #region SqlDataAdapter.Update

        protected static SqlRowUpdatingEventHandler updatingEventHandler = new SqlRowUpdatingEventHandler(OnRowUpdating);
        protected static SqlRowUpdatedEventHandler updatedEventHandler = new SqlRowUpdatedEventHandler(OnRowUpdated);

        /// <summary>
        /// Provider specific implementation for updating the database using the available DataAdapter.
        /// </summary>
        /// <param name="dataAdapter"></param>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        /// 
        public static int Update(SqlDataAdapter dataAdapter, DataTable dataTable)
        {
            // The handlers are attached only for the length of this call and removed in finally,
            // so repeated calls on one adapter never log a row twice.
            dataAdapter.RowUpdating += updatingEventHandler;
            dataAdapter.RowUpdated += updatedEventHandler;

            try
            {
                return dataAdapter.Update( dataTable );
            }
            finally
            {
                dataAdapter.RowUpdating -= updatingEventHandler;
                dataAdapter.RowUpdated -= updatedEventHandler;
            }
        }
   
        #endregion
        #endregion

        #region ExecuteReader
        public IDataReader ExecuteReader(IDbCommand command, CommandBehavior behavior)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteReader(sqlCommand, behavior);
        }
        public IDataReader ExecuteReader(IDbCommand command, CommandBehavior behavior, IDbTransaction transaction)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            sqlCommand.Connection = (SqlConnection)transaction.Connection;
            sqlCommand.Transaction = (SqlTransaction)transaction;
            return ExecuteReader(sqlCommand, behavior);
        }

            /// <summary>
        /// Provider specific implementation of Execute of a SQL Command
        /// </summary>
        /// <param name="command">The Command object to use</param>
        /// <param name="behavior"></param>
        /// <returns>A IDataReader</returns>
        /// <remarks>See IDbCommand.ExecuteReader for further Remarks</remarks>
        private static IDataReader ExecuteReader(SqlCommand command, CommandBehavior behavior)
        {
            // On success the reader never closes the connection itself; to release
            // a connection opened here, pass CommandBehavior.CloseConnection.
            bool connectionToBeClosed = openIfNecessary(command.Connection);
            try
            {
                if (log.IsDebugEnabled) {
                    log.Debug("ExecuteReader: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command));
                }
                IDataReader result = command.ExecuteReader(behavior);
                // Every reader is wrapped, so callers get the decorator and never the raw
                // SqlDataReader.
                return new SqlDataReaderDeadlockDecorator(result);
            }
            catch (Exception ex)
            {
                log.Error("ExecuteReader: error executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command), ex);
                if (connectionToBeClosed)
                {
                    command.Connection.Close();
                }
                throw ;
            }
        }
        #endregion

        #region ExecuteScalar

        public object ExecuteScalar(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteScalar(sqlCommand);
        }

        public int ExecuteScalarInteger(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteScalarInteger(sqlCommand);
        }

        public int ExecuteScalarInteger(IDbCommand command, IDbTransaction transaction)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            sqlCommand.Connection = (SqlConnection)transaction.Connection;
            sqlCommand.Transaction = (SqlTransaction)transaction;
            return ExecuteScalarInteger(sqlCommand);
        }

        public long ExecuteScalarLong(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteScalarLong(sqlCommand);
        }

        public decimal ExecuteScalarDecimal(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteScalarDecimal(sqlCommand);
        }

        public string ExecuteScalarString(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteScalarString(sqlCommand);
        }

        /// <summary>
        /// Provider-specific implementation of the ExecuteScalar method.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static object ExecuteScalar(SqlCommand command)
        {
            // ensure that an open connection is present
            if (command.Connection == null)
            {
                command.Connection = new SqlConnection();
            }
            // The connection is closed in finally only when it was opened here, so a connection
            // the caller holds open, such as one in a transaction, stays open.
            bool connectionToBeClosed = openIfNecessary(command.Connection);
            try
            {
                if (log.IsDebugEnabled) {
                    log.Debug("ExecuteScalar: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command));
                }
                return command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                log.Error("ExecuteScalar: error executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command), ex);
                throw ;
            }
            finally
            {
                if (connectionToBeClosed)
                {
                    command.Connection.Close();
                }
            }
        }

        public object ExecuteScalar(IDbCommand command, IDbTransaction transaction)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            sqlCommand.Connection = (SqlConnection)transaction.Connection;
            sqlCommand.Transaction = (SqlTransaction)transaction;
            return ExecuteScalar(sqlCommand);
        }

        /// <summary>
        /// Provider specific implementation of ExecuteScalarLong
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static long ExecuteScalarLong(SqlCommand command)
        {
            object obj = executeScalarLocal(command);
            return Convert.ToInt64(obj);
        }

        /// <summary>
        /// Provider specific implementation of ExecuteScalarInteger
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static int ExecuteScalarInteger(SqlCommand command)
        {
            object obj = executeScalarLocal(command);
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Provider specific implementation of ExecuteScalarDecimal
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static decimal ExecuteScalarDecimal(SqlCommand command)
        {
            object obj = executeScalarLocal(command);
            return Convert.ToDecimal(obj);
        }

        /// <summary>
        /// Provider specific implementation of ExecuteScalarString
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static string ExecuteScalarString(SqlCommand command)
        {
            object obj = executeScalarLocal(command);
            return Convert.ToString(obj);
        }

        /// <summary>
        /// Private method to executeScalar
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private static object executeScalarLocal(SqlCommand command)
        {
            // The scalar wrappers treat no row and a database NULL as errors instead of converting
            // them to 0 or an empty string.
            object obj = ExecuteScalar(command);
            testForDBNull(obj);
            testForNoRows(obj);
            return obj;
        }

        private static void testForDBNull(object obj)
        { 
            if (obj == DBNull.Value)
            {
                // A database NULL is signalled as NullReferenceException, so callers must catch
                // that type to tell it apart from no rows.
                throw new NullReferenceException();
            }
        }

        private static void testForNoRows(object obj)
        { 
            if (obj == null)
            {
                // ExecuteScalar returns null only when the query gave no rows, so this is the
                // empty-result case.
                throw new NoRowsException();
            }
        }


        #endregion

        #region ExecuteNonQuery
        public int ExecuteNonQuery(IDbCommand command)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteNonQuery(sqlCommand);
        }

        public int ExecuteNonQuery(IDbCommand command, IDbTransaction transaction)
        {
            SqlCommand sqlCommand = CreateTypedCommand(command);
            return ExecuteNonQuery(sqlCommand, (SqlTransaction)transaction);
        }

        /// <summary>
        /// Provider-specific implementation to ExecuteNonQuery
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(SqlCommand command)
        {
            // ensure that an open connection is present
            if (command.Connection == null)
            {
                command.Connection = new SqlConnection();
            }
            bool connectionToBeClosed = openIfNecessary(command.Connection);
            try
            {
                if (log.IsDebugEnabled) {
                    log.Debug("ExecuteNonQuery: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command));
                }
                return command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("ExecuteNonQuery: error executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command), ex);
                throw ;
            }
            finally
            {
                if (connectionToBeClosed)
                {
                    command.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Provider-specific implementation to ExecuteNonQuery
        /// </summary>
        /// <param name="command"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public int ExecuteNonQuery( SqlCommand command, SqlTransaction trans )
        {
            // The transaction connection is used as it is, without openIfNecessary; it is open
            // because BeginSqlTransaction opened it.
            command.Connection = trans.Connection;
            command.Transaction = trans;
                
            try
            {
                if (log.IsDebugEnabled) {
                    log.Debug("ExecuteNonQuery: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command));
                }
                return command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("ExecuteNonQuery: error executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(command), ex);
                throw ;
            }
        }
        #endregion

        /// <summary>
        /// Creates a provider specific typed DataAdapter. The passed DataAdapter is assumed to be typed with the System.Data.IDataAdapter.
        /// </summary>
        /// <param name="dataAdapter"></param>
        /// <returns></returns>
        public SqlDataAdapter CreateTypedAdapter(IDbDataAdapter dataAdapter)
        {
            SqlDataAdapter sqlDataAdapter;
            // The check runs from the runtime type toward SqlDataAdapter, so it holds for
            // SqlDataAdapter itself and its base types, not for subclasses; every other adapter is
            // copied.
            if( dataAdapter.GetType().IsAssignableFrom(typeof(SqlDataAdapter))) {
                sqlDataAdapter = (SqlDataAdapter)dataAdapter;
            } else {
                // A copied adapter gets fresh typed commands, each on its own new connection from
                // CreateTypedCommand, not on the source's connections.
                sqlDataAdapter = new SqlDataAdapter()
                    {
                        // MissingSchemaAction must be set to AddWithKey
                            MissingSchemaAction = MissingSchemaAction.AddWithKey,
                            // Transform all IDbCommands to their respective typed command.
                        SelectCommand = CreateTypedCommand(dataAdapter.SelectCommand),
                        InsertCommand = CreateTypedCommand(dataAdapter.InsertCommand),
                        UpdateCommand = CreateTypedCommand(dataAdapter.UpdateCommand),
                        DeleteCommand = CreateTypedCommand(dataAdapter.DeleteCommand),
                        MissingMappingAction = dataAdapter.MissingMappingAction,
                    };

                // Copy TableMappings
                if( dataAdapter.GetType().IsSubclassOf(typeof(DbDataAdapter))) {
                    DbDataAdapter dbDataAdapter = (DbDataAdapter)dataAdapter;
                    sqlDataAdapter.AcceptChangesDuringFill = dbDataAdapter.AcceptChangesDuringFill;
                    sqlDataAdapter.ContinueUpdateOnError = dbDataAdapter.ContinueUpdateOnError;
                }

                // The mappings are copied one by one because the source collection belongs to the
                // source adapter.
                foreach( DataTableMapping map in dataAdapter.TableMappings ) 
                {
                    DataTableMapping newMap = new DataTableMapping()
                        {
                            DataSetTable = map.DataSetTable,
                            SourceTable = map.SourceTable,
                        };
                    foreach( DataColumnMapping colMap in map.ColumnMappings )
                    {
                        newMap.ColumnMappings.Add( colMap.SourceColumn, colMap.DataSetColumn );
                    }
                    sqlDataAdapter.TableMappings.Add( newMap );
                }
            }

            return sqlDataAdapter;
        }

        /// <summary>
        /// Creates a new provider specific command on the connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public IDbCommand CreateCommand( IDbConnection connection )
        {
            return CreateSqlCommand( (SqlConnection)connection );
        }

        /// <summary>
        /// Creates a new provider specific command on the connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private static SqlCommand CreateSqlCommand( SqlConnection connection )
        {
            SqlCommand sqlCommand = new SqlCommand(){ Connection = connection};
            return sqlCommand;
        }

        /// <summary>
        /// Creates a provider specific typed command. It is assumed that command is of type IDbCommand
        /// </summary>
        /// <param name="dbCommand"></param>
        /// <returns></returns>
        public SqlCommand CreateTypedCommand( IDbCommand dbCommand )
        {
            if( dbCommand == null ) { return null; }
            SqlCommand sqlCommand;
            // A command that is already a SqlCommand is returned as it is, with its text and
            // parameters unchanged.
            if( dbCommand.GetType().IsAssignableFrom(typeof(SqlCommand))) {
                sqlCommand = (SqlCommand)dbCommand;
            } else {
                // Parameter markers are rewritten to the @name form SQL Server needs: ":id"
                // becomes "@id" in the text, and each "?" is replaced in turn by "@" plus the next
                // parameter's name.
                sqlCommand = CreateSqlCommand( CreateSqlConnection() );
                sqlCommand.CommandType = dbCommand.CommandType;
                string commandText = dbCommand.CommandText;
                foreach( IDbDataParameter dbParameter in dbCommand.Parameters )
                {
                    sqlCommand.Parameters.Add( CreateTypedParameter( dbParameter ) );
                    // An empty ParameterName throws IndexOutOfRangeException here.
                    char firstChar = dbParameter.ParameterName[0];
                    switch (firstChar)
                    {
                        case ':': {
                            string parameterName = ZenlaDex.StringHelper.ReplaceAt( dbParameter.ParameterName, ":", "@", 1 );
                            commandText = commandText.Replace( dbParameter.ParameterName, parameterName );
                            break;}
                        case '@':
                            break;
                        default:{
                            string parameterName = "@" + dbParameter.ParameterName;
                            // Only the first remaining "?" is replaced each time, so the order of
                            // the parameters must match the order of the markers.
                            commandText = ZenlaDex.StringHelper.ReplaceAt( commandText, "?", parameterName, 1 );
                            break;}
                    }
                }
                sqlCommand.CommandText = commandText;

            }
            return sqlCommand;
        }
        /// <summary>
        /// Creates a provider specific parameter from a typed SqlParameter.
        /// </summary>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public SqlParameter CreateTypedParameter( IDbDataParameter dbParameter )
        {
            char firstChar = dbParameter.ParameterName[0];
            string parameterName = dbParameter.ParameterName;
            switch (firstChar)
            {
                case ':': {
                    parameterName = ZenlaDex.StringHelper.ReplaceAt( dbParameter.ParameterName, ":", "@", 1 );
                    break;}
                case '@':
                    break;
                default:{
                    parameterName = "@" + dbParameter.ParameterName;
                    break;}
            }

            // The SqlDbType given here is only a placeholder; the assignment below
            // sets the type that was meant.
            SqlParameter sqlParameter = new SqlParameter(  parameterName, 
                                                            SqlDbType.Variant, 
                                                            dbParameter.Size, 
                                                            dbParameter.Direction, 
                                                            dbParameter.IsNullable, 
                                                            dbParameter.Precision, 
                                                            dbParameter.Scale, 
                                                            dbParameter.SourceColumn, 
                                                            dbParameter.SourceVersion, 
                                                            dbParameter.Value );
            // DbType and SqlDbType numbers differ, so map the type through the provider. DbType
            // values the provider cannot map throw ArgumentException to the caller.
            sqlParameter.DbType = dbParameter.DbType;
            return sqlParameter;
        }

                #region Static Event Handling
        /// <summary>
        /// The SQL Update operation uses SqlDataAdapter.Update() 
        /// Direct method references should be used rather than property because the same code is used repeatedly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OnRowUpdating(object sender, SqlRowUpdatingEventArgs e)
        {
            if (log.IsDebugEnabled) 
            {
                log.Debug("OnRowUpdating: executing " + ZenlaDex.Data.Common.DbHelper.FormatCommand(e.Command));
            }
        }

        public static void OnRowUpdated(object sender, SqlRowUpdatedEventArgs e)
        {
                // No affected rows is only logged, not thrown, so with ContinueUpdateOnError off
                // it is the adapter that decides whether the update fails.
                if (e.RecordsAffected == 0) 
                {
                    // don't close the connection, since it might be used outside this context
                    log.Error("OnRowUpdated: unable to execute " + ZenlaDex.Data.Common.DbHelper.FormatCommand(e.Command) + ", error message is: " + (e.Errors != null ? e.Errors.Message : string.Empty));
                }
        }

        #endregion


    }
}
