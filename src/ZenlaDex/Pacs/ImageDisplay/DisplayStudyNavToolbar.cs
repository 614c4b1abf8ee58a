using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Study navigation toolbar of one screen: the study buttons and the dictation button of the screen's context study.
	/// Its dictation button asks it to show/hide the reporting facility, to sync the reporting list with the
	/// display (both ways) and to send the study to the correctionist; it passes these on to its handlers.
	/// </summary>
	public class DisplayStudyNavToolbar : DisplayBaseToolbar
	{
		#region events
		public delegate void ShowText(object sender);
		public event ShowText ShowTextAreaEvent;

		public event ShowHideReportingFacilityHandler ShowHideReportingFacility;
		public event SyncPacsToReportingListHandler SyncPacsToReportingList;
		public event SyncReportingListToPacsHandler SyncReportingListToPacs;
		public event SendToCorrectionistHandler SendToCorrectionist;
		public event SyncTextAreaReportHandler SyncTextAreaReport;
		#endregion

		private bool contextIsInTalk;

		public DisplayStudyNavToolbar(string containerName)
			: base(containerName, true)
		{
			m_toolbarName = "STUDYNAV_TOOLBAR";
			InitializeComponent();
			ResizeWindowToFitTools();
			BackColor = GuiColors.ButtonBackColor;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "DisplayStudyNavToolbar";
			this.Size = new System.Drawing.Size(968, 40);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Whether the context study of this screen is the one shown in the reporting list; the dictation buttons follow it.
		/// </summary>
		public bool ContextIsInTalk
		{
			get { return contextIsInTalk; }
			set
			{
				contextIsInTalk = value;
				foreach (Control control in Controls)
				{
					DisplayToolbarButtonDictation dictationButton = control as DisplayToolbarButtonDictation;
					if (dictationButton != null)
					{
						dictationButton.ContextIsInTalk = value;
					}
				}
			}
		}

		/// <summary>
		/// The dictation button of this toolbar, if it has one.
		/// </summary>
		public DisplayToolbarButtonDictation DictationButton
		{
			get
			{
				foreach (Control control in Controls)
				{
					DisplayToolbarButtonDictation dictationButton = control as DisplayToolbarButtonDictation;
					if (dictationButton != null)
					{
						return dictationButton;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The studies to put into the reporting list: those chosen on the dictation button's menu, else the
		/// toolbar's study.
		/// </summary>
		public List<PacsStudy> ContextToSyncIntoTalk()
		{
			DisplayToolbarButtonDictation dictationButton = DictationButton;
			List<PacsStudy> studies = dictationButton != null ? dictationButton.GetSelectedStudies() : null;
			if ((studies == null || studies.Count == 0) && StudyContext != null)
			{
				studies = new List<PacsStudy> { StudyContext };
			}
			return studies ?? new List<PacsStudy>();
		}

		public void OnShowTextArea()
		{
			if (ShowTextAreaEvent != null)
			{
				ShowTextAreaEvent(this);
			}
		}

		public void OnShowHideReportingFacility()
		{
			if (ShowHideReportingFacility != null)
			{
				ShowHideReportingFacility(this);
			}
		}

		public void OnSyncPacsToReportingList()
		{
			if (SyncPacsToReportingList != null)
			{
				SyncPacsToReportingList(this);
			}
		}

		public void OnSyncReportingListToPacs()
		{
			if (SyncReportingListToPacs != null)
			{
				SyncReportingListToPacs(this);
			}
		}

		public void OnSendToCorrectionist()
		{
			if (SendToCorrectionist != null)
			{
				SendToCorrectionist(this);
			}
		}

		public void OnSyncTextAreaReport()
		{
			if (SyncTextAreaReport != null && StudyContext != null)
			{
				SyncTextAreaReport(StudyContext);
			}
		}

		protected override void OnStudyContextChanged()
		{
			base.OnStudyContextChanged();
			DisplayToolbarButtonDictation dictationButton = DictationButton;
			if (dictationButton != null && StudyContext != null)
			{
				dictationButton.ContextStudy = StudyContext;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.Color.Gray))
			{
				e.Graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
