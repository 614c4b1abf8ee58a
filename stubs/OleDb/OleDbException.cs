// Stand-in for System.Data.OleDb.OleDbException: what the MVF.MDB stand-in (OleDbConnection) throws when the
// database cannot be opened or a statement fails.
using System;

namespace System.Data.OleDb
{
	public class OleDbException : Exception
	{
		public OleDbException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
