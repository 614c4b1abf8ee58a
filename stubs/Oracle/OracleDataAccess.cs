// Stand-in for Oracle's ODP.NET client (Oracle.DataAccess.Client), which no package registry here serves: only the
// types and members the audit data access uses for its Oracle array insert. There is no Oracle client here, so
// opening a connection throws NotSupportedException; building commands and parameters works as plain data.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Int16,
        Int32,
        Int64,
        Raw,
        Varchar2
    }

    public class OracleConnection : DbConnection
    {
        public override string ConnectionString { get; set; }
        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return string.Empty; } }
        public override string ServerVersion { get { return string.Empty; } }
        /// <summary>
        /// State always gives Closed in this stub, and Database, DataSource and ServerVersion
        /// always give empty strings, whereas ODP.NET's connection reports its real state, database
        /// name, data source and server version.
        /// </summary>
        public override ConnectionState State { get { return ConnectionState.Closed; } }
        public override void ChangeDatabase(string databaseName) { }
        public override void Close() { }

        public override void Open()
        {
            throw new NotSupportedException("No Oracle client is available");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("No Oracle client is available");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand { Connection = this };
        }
    }

    public class OracleParameter : DbParameter
    {
        public OracleParameter(string parameterName, OracleDbType type, int size, string sourceColumn)
        {
            ParameterName = parameterName;
            OracleDbType = type;
            Size = size;
            SourceColumn = sourceColumn;
        }

        /// <summary>
        /// OracleDbType and DbType are two separate settings in this stub, so setting one leaves
        /// the other as it was; in ODP.NET, setting either one sets the other to match.
        /// </summary>
        public OracleDbType OracleDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> items = new List<DbParameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return items; } }
        public override int Add(object value) { items.Add((DbParameter) value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains((DbParameter) value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((System.Collections.ICollection) items).CopyTo(array, index); }
        public override System.Collections.IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf((DbParameter) value); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (DbParameter) value); }
        public override void Remove(object value) { items.Remove((DbParameter) value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = value; }
    }

    public class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters { get { return parameters; } }
        public int ArrayBindCount { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection) value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(null, OracleDbType.Varchar2, 0, null); }

        public override int ExecuteNonQuery()
        {
            throw new NotSupportedException("No Oracle client is available");
        }

        public override object ExecuteScalar()
        {
            throw new NotSupportedException("No Oracle client is available");
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw new NotSupportedException("No Oracle client is available");
        }
    }
}
