namespace ZenlaDex.Enterprise
{
	/// <summary>
	/// The results of a query command as an agent hands them to its callbacks; the work list's
	/// QueryEventArgs is the kind the callers read.
	/// </summary>
	public interface IQueryResults
	{
	}
}
