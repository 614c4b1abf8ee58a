/*
 * Serves as a base for data-access classes: it opens one connection through DbHelper and records
 * that connection, plus every command and transaction created through it, on a stack. Dispose pops
 * that stack, so commands and transactions are disposed before the connection. The protected
 * helpers build commands and provider-specific parameter names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZenlaDex.Data.Common;

namespace ZenlaDex.Data.SqlClient
{
    public class DbDacBase : IDisposable
    {
        protected readonly IDbConnection dbConnection;
        /// <summary>
        /// Because the stack is last-in-first-out, later objects are disposed first, and the
        /// connection pushed in the constructor is disposed last.
        /// </summary>
        private readonly Stack<IDisposable> disposables;

        public DbDacBase()
        {
            dbConnection = DbHelper.CreateConnection();
            disposables = new Stack<IDisposable>();
            disposables.Push(dbConnection);
        }

        protected IDbCommand CreateDbCommand()
        {
            var command = DbHelper.CreateCommand(dbConnection);
            disposables.Push(command);
            return command;
        }

        protected IDbCommand CreateDbCommand(string sql)
        {
            var command = CreateDbCommand();
            command.CommandText = sql;
            return command;
        }

        protected static IDataParameter CreateParameter(string basename, object value)
        {
            return DbHelper.CreateParameter(ParameterName(basename), value);
        }

        protected static string ParameterName(string basename)
        {
            // Oracle gets a colon prefix and other providers an at sign, so "id" becomes ":id" or
            // "@id".
            return (DbHelper.ProviderType == ProviderTypes.Oracle ? ':' : '@') + basename;
        }

        public IDbTransaction BeginTransaction()
        {
            var transaction = DbHelper.BeginTransaction(dbConnection);
            disposables.Push(transaction);
            return transaction;
        }

        protected bool Disposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Later calls return here, so nothing is disposed twice.
            if (Disposed) return;

            if (disposing)
                while (disposables.Count > 0)
                {
                    var disposable = disposables.Pop();
                    if (disposable != null) disposable.Dispose();
                }

            Disposed = true;
        }
    }
}
