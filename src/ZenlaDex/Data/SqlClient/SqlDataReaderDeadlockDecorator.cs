/*
 * Wraps a data reader so that a SQL Server deadlock raised while moving through rows or result
 * sets leaves a log entry, yet reaches the caller unchanged. Only Read and NextResult are guarded.
 * Every other member forwards directly with no extra state or checks, so the wrapper behaves like
 * the inner reader apart from that logging.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using log4net;

namespace ZenlaDex.Data.SqlClient
{
    /// <summary>
    /// Wraps the reader SqlHelper hands out: every call goes to the inner reader; a SQL Server
    /// deadlock (error 1205) met while reading rows is logged as such before it is rethrown.
    /// </summary>
    public class SqlDataReaderDeadlockDecorator : IDataReader
    {
        /// <summary>
        /// SqlException.Number carries the server's error number; only this one is logged, and any
        /// other SQL error passes through without a log entry.
        /// </summary>
        private const int DeadlockErrorNumber = 1205;
        private static readonly ILog log = LogManager.GetLogger(typeof (SqlDataReaderDeadlockDecorator));
        /// <summary>
        /// Set once in the constructor and used by every member, so the wrapper owns no data of its
        /// own.
        /// </summary>
        private readonly IDataReader reader;

        public SqlDataReaderDeadlockDecorator(IDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read()
        {
            try
            {
                return reader.Read();
            }
            catch (SqlException ex)
            {
                if (ex.Number == DeadlockErrorNumber) log.Error("Read: deadlock while reading rows", ex);
                // The bare throw keeps the original exception and stack trace, so callers handle a
                // deadlock exactly as they would without the wrapper; logging is only a side
                // effect.
                throw;
            }
        }

        /// <summary>
        /// A batch with several result sets can deadlock while advancing to the next one, so this
        /// gets the same guard as Read.
        /// </summary>
        public bool NextResult()
        {
            try
            {
                return reader.NextResult();
            }
            catch (SqlException ex)
            {
                if (ex.Number == DeadlockErrorNumber) log.Error("NextResult: deadlock while reading results", ex);
                throw;
            }
        }

        /// <summary>
        /// Closing or disposing the wrapper closes the inner reader, which also closes its
        /// connection if the reader was opened with CommandBehavior.CloseConnection.
        /// </summary>
        public void Close() { reader.Close(); }
        public void Dispose() { reader.Dispose(); }
        public DataTable GetSchemaTable() { return reader.GetSchemaTable(); }
        public int Depth { get { return reader.Depth; } }
        public bool IsClosed { get { return reader.IsClosed; } }
        public int RecordsAffected { get { return reader.RecordsAffected; } }
        public int FieldCount { get { return reader.FieldCount; } }
        public object this[int i] { get { return reader[i]; } }
        public object this[string name] { get { return reader[name]; } }
        public bool GetBoolean(int i) { return reader.GetBoolean(i); }
        public byte GetByte(int i) { return reader.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public char GetChar(int i) { return reader.GetChar(i); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return reader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public IDataReader GetData(int i) { return reader.GetData(i); }
        public string GetDataTypeName(int i) { return reader.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return reader.GetDateTime(i); }
        public decimal GetDecimal(int i) { return reader.GetDecimal(i); }
        public double GetDouble(int i) { return reader.GetDouble(i); }
        public Type GetFieldType(int i) { return reader.GetFieldType(i); }
        public float GetFloat(int i) { return reader.GetFloat(i); }
        public Guid GetGuid(int i) { return reader.GetGuid(i); }
        public short GetInt16(int i) { return reader.GetInt16(i); }
        public int GetInt32(int i) { return reader.GetInt32(i); }
        public long GetInt64(int i) { return reader.GetInt64(i); }
        public string GetName(int i) { return reader.GetName(i); }
        public int GetOrdinal(string name) { return reader.GetOrdinal(name); }
        public string GetString(int i) { return reader.GetString(i); }
        public object GetValue(int i) { return reader.GetValue(i); }
        public int GetValues(object[] values) { return reader.GetValues(values); }
        public bool IsDBNull(int i) { return reader.IsDBNull(i); }
    }
}
