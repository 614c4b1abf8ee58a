/*
 * Exception type carrying only a message, derived from ApplicationExceptionBase.
 */
namespace ZenlaDex.Data.Common
{
	public class NoConnectionException : ApplicationExceptionBase
	{
		public NoConnectionException(string message) : base(message)
		{
		}
	}
}
