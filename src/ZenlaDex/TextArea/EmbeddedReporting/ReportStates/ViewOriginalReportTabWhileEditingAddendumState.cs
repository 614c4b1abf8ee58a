/*
 * Reuses the original-report tab view state and adds the INewOrEditable, ISuspendable and
 * IDictatable interfaces, with no members of its own.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
	public class ViewOriginalReportTabWhileEditingAddendumState : ViewOriginalReportTabState, INewOrEditable, ISuspendable, IDictatable
	{
		public ViewOriginalReportTabWhileEditingAddendumState(AbstractContext context) : base(context)
		{
		}
	}
}
