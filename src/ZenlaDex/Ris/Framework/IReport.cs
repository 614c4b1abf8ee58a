/*
 * A report identified by a settable string UID.
 */
namespace ZenlaDex.Ris.Framework
{
	public interface IReport
	{
		string ReportUid { get; set; }
	}
}
