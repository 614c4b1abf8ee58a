// Stand-in for System.Data.OleDb.OleDbDataReader over the MVF.MDB stand-in (SQLite): rows read forward,
// columns by name (as Jet, regardless of case), NULL as DBNull.
using System;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbDataReader
	{
		private readonly SqliteCommand command;
		private readonly SqliteDataReader reader;

		internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
		{
			this.command = command;
			this.reader = reader;
		}

		public bool Read()
		{
			return reader.Read();
		}

		public object this[string name]
		{
			get { return reader.GetValue(reader.GetOrdinal(name)); }
		}

		public void Close()
		{
			reader.Dispose();
			command.Dispose();
		}
	}
}
