namespace ZenlaDex.Data.SqlClient
{
	/// <summary>
	/// A scalar query gave no rows.
	/// </summary>
	public class NoRowsException : ApplicationExceptionBase
	{
		public NoRowsException()
		{
		}
	}
}
