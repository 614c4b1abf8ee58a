using System;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using log4net;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// The plain report panel of the post study view when neither embedded reporting nor RIS
	/// third-party dictation is in use: shows the body of the report, read only.
	/// </summary>
	public class QdSpeechReportViewer : ReportingController
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.QdSpeechReportViewer");

		private readonly RichTextBox reportText = new RichTextBox();

		/// <summary>
		/// True while the panel shows the addendum tab rather than the original report.
		/// </summary>
		public bool IsAddendum { get; set; }

		public override void Initialise()
		{
			reportText.ReadOnly = true;
			reportText.BorderStyle = BorderStyle.None;
			reportText.Dock = DockStyle.Fill;
			Controls.Add(reportText);
		}

		public override void ChangedStudyInTextarea()
		{
			reportText.Clear();
		}

		public override void StartDictationFromImageArea()
		{
			// This panel has no dictation.
		}

		public override void DisplayReport(ReportInfo report, DictationInfo dictation, ReportCycleStatus reportCycleStatus, bool viewReportPermitted, bool clearing)
		{
			reportText.Clear();
			if (clearing || !viewReportPermitted || report == null || report.ReportBody == null || report.ReportBody.Value == null)
			{
				return;
			}
			try
			{
				if (report.ReportBody.format == ReportBodyFormat.RTF)
				{
					reportText.Rtf = report.ReportBody.Value;
				}
				else
				{
					reportText.Text = report.ReportBody.Value;
				}
			}
			catch (ArgumentException ex)
			{
				log.Error("DisplayReport(): the report body could not be shown", ex);
			}
		}

		public override void ShutDown()
		{
			reportText.Clear();
		}

		public override UserControl getView()
		{
			return this;
		}
	}
}
