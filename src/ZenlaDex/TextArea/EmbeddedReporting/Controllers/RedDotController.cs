/*
 * Draws the report icon in the study list's exam list, passing the UIDs of the studies the model
 * marks as being edited.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Services;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class RedDotController : AbstractEmbeddedReportingController
    {
	public void DrawRedDot()
	{
        // The view is reached through the ViewRegistry singleton, so the study list view must
        // already be registered there.
        ZenlaDex.TextArea.Views.ViewRegistry.Instance.StudyListView.ExamListControl.DrawReportIcon(Model.EditingStudyUIDs);
	}
    }
}
