// Stand-in for System.Data.OleDb.OleDbConnection (the Jet OLE DB provider, which Mono does not have) for the
// export database MVF.MDB: the Jet file is an SQLite file of the same name here, opened through
// Microsoft.Data.Sqlite. Only the members the client calls.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		private SqliteConnection connection;

		public OleDbConnection(string connectionString)
		{
			foreach (string part in connectionString.Split(';'))
			{
				string[] pair = part.Split(new[] { '=' }, 2);
				if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					DataSource = pair[1].Trim();
			}
		}

		public string DataSource { get; private set; }

		internal SqliteConnection Sqlite
		{
			get { return connection; }
		}

		/// <summary>
		/// As Jet: a database file that is not there is an error, not a new database. The path is read as the
		/// client's file calls read it (backslashes as folder separators).
		/// </summary>
		public void Open()
		{
			var builder = new SqliteConnectionStringBuilder
			{
				DataSource = DataSource.Replace('\\', Path.DirectorySeparatorChar),
				Mode = SqliteOpenMode.ReadWrite,
				// No pooled handle keeps the file open: the client copies the file between uses.
				Pooling = false
			};
			connection = new SqliteConnection(builder.ToString());
			try
			{
				connection.Open();
			}
			catch (SqliteException e)
			{
				connection.Dispose();
				connection = null;
				throw new OleDbException(e.Message, e);
			}
		}

		public void Close()
		{
			if (connection != null)
				connection.Dispose();
			connection = null;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
