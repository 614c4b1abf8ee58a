// Stand-in for System.Data.OleDb.OleDbCommand over the MVF.MDB stand-in (SQLite): the client's SQL is run as
// it is, but for Jet's "SELECT ... INTO table FROM ..." which SQLite writes "CREATE TABLE table AS SELECT ...".
using System;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand
	{
		private static readonly Regex SelectInto = new Regex(@"^\s*select\s+(?<columns>.+?)\s+into\s+(?<table>\w+)\s+from\s+(?<rest>.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			Connection = connection;
		}

		public string CommandText { get; set; }

		public OleDbConnection Connection { get; private set; }

		private SqliteCommand Create()
		{
			SqliteCommand command = Connection.Sqlite.CreateCommand();
			Match into = SelectInto.Match(CommandText);
			command.CommandText = into.Success
				? "create table " + into.Groups["table"].Value + " as select " + into.Groups["columns"].Value + " from " + into.Groups["rest"].Value
				: CommandText;
			return command;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand command = Create())
			{
				try
				{
					return command.ExecuteNonQuery();
				}
				catch (SqliteException e)
				{
					throw new OleDbException(e.Message, e);
				}
			}
		}

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand command = Create();
			try
			{
				return new OleDbDataReader(command, command.ExecuteReader());
			}
			catch (SqliteException e)
			{
				command.Dispose();
				throw new OleDbException(e.Message, e);
			}
		}
	}
}
