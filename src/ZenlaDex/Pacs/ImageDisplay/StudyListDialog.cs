/*
 * Shows a patient's studies in a list with OK and Cancel buttons, and reports the chosen study and
 * the dialog's screen number through itemDoubleClickEvent. The constructor builds the controls.
 * Initialize must be called next to hook the list's actions, styling and button layout, and
 * UpdateStudyList fills the list. OK, or a view action in the list, raises the event through
 * OpenStudy and closes the dialog with DialogResult.OK.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using log4net;
#endregion

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Dialog listing the studies of the patient in the cycle list. Double-click (View) or OK opens the selected study on
	/// the dialog's screen through itemDoubleClickEvent.
	/// </summary>
	public class StudyListDialog : BaseStudyListDialog
	{
		public delegate void ItemDoubleClickEvent(object sender, PacsStudy item, int screenNumber);

		private static readonly ILog log = LogManager.GetLogger(typeof(StudyListDialog));

		public event ItemDoubleClickEvent itemDoubleClickEvent;

		private readonly StudyListEprControl studyListControl;
		private readonly Panel buttonPanel;
		private readonly Button okButton;
		private readonly Button cancelButton;

		public StudyListDialog(Control sender, IEventAggregator eventAggregator) : base()
		{
			this.source = sender;
			// Subscribers receive -1 as the screen number unless ScreenNumber is set before a
			// study is opened.
			ScreenNumber = -1;
			this.Text = "StudyListDialog";

			studyListControl = new StudyListEprControl(eventAggregator, new WorklistMetaDataService())
			{
				Name = "studyListControl",
				Dock = DockStyle.Fill
			};

			okButton = new Button
			{
				Name = "okButton",
				Anchor = AnchorStyles.Right,
				AutoSize = true,
				Text = LR.GetString("LR_OK"),
				BackColor = GuiColors.ButtonBackColor,
				ForeColor = GuiColors.ButtonForeColor
			};
			okButton.Click += new EventHandler(okButton_Click);

			cancelButton = new Button
			{
				Name = "cancelButton",
				Anchor = AnchorStyles.Right,
				AutoSize = true,
				Text = LR.GetString("LR_CANCEL"),
				BackColor = GuiColors.ButtonBackColor,
				ForeColor = GuiColors.ButtonForeColor
			};
			cancelButton.Click += new EventHandler(cancelButton_Click);

			buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 50 };
			buttonPanel.Controls.Add(okButton);
			buttonPanel.Controls.Add(cancelButton);

			// The fill-docked list is added before the bottom-docked panel, so the panel docks
			// first and the list takes the space left over.
			Controls.Add(studyListControl);
			Controls.Add(buttonPanel);
			Size = new Size(700, 400);
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
		}

		/// <summary>
		/// Sets fonts, colours and size and hooks the list's actions; the studies come with UpdateStudyList.
		/// </summary>
		public void Initialize()
		{
			studyListControl.studyListEprAction += new EventHandler<StudyListEprActionEventArgs>(studyListControl_studyListEprAction);
			Font = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
			BackColor = GuiColors.PopupDialogBackColor;
			SetDialogMinimumSize();
			buttonPanel.Layout += new LayoutEventHandler(buttonPanel_Layout);
		}

		/// <summary>
		/// Shows the studies of the patient.
		/// </summary>
		public void UpdateStudyList(PatientStudyList patient)
		{
			// A null patient leaves the list as it was.
			if (patient != null)
			{
				studyListControl.UpdateStudyList(patient.StudyList.ToList(), patient.VisibleStudyList);
			}
		}

		public override void ShutDown()
		{
			studyListControl.ShutDown();
			// With the subscribers dropped, this dialog can no longer open a study after shutdown.
			itemDoubleClickEvent = null;
			base.ShutDown();
		}

		private void buttonPanel_Layout(object sender, LayoutEventArgs e)
		{
			// Cancel sits 10 pixels from the right edge and is centred vertically, with OK 10
			// pixels to its left. For example, a 700-wide, 50-high panel with 75 by 23 buttons
			// puts Cancel at (615, 13) and OK at (530, 13).
			cancelButton.Location = new Point(buttonPanel.Width - cancelButton.Width - 10, (buttonPanel.Height - cancelButton.Height) / 2);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, cancelButton.Top);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Only the first selected item is used. When nothing is selected, or that item is not
			// a PacsStudy, the dialog still closes with OK but opens no study.
			PacsStudy selected = studyListControl.GetSelectedItems().FirstOrDefault() as PacsStudy;
			if (selected != null)
			{
				OpenStudy(selected);
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void studyListControl_studyListEprAction(object sender, StudyListEprActionEventArgs ea)
		{
			// Any other action, or a view action without a study, leaves the dialog open.
			if (ea.Study != null && ea.ViewAction == WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing)
			{
				OpenStudy(ea.Study);
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void OpenStudy(PacsStudy study)
		{
			log.Debug("OpenStudy: " + study.GlobalStudyId + " on screen " + ScreenNumber);
			if (itemDoubleClickEvent != null)
			{
				itemDoubleClickEvent(this, study, ScreenNumber);
			}
		}
	}
}
