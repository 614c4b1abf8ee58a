/*
 * A popup that lists a patient's studies in a StudyListEprControl and lets the user view one or
 * remove one. The caller constructs it with a source control and an event aggregator. It then
 * calls Initialize, which fills the grid, subscribes to the grid's action event and the form's
 * events, and sets the font and minimum size. A view action raises activateStudyEvent with the
 * cached study and ScreenNumber. A remove action publishes a close-image StudyListEvent and closes
 * the dialog only once no studies remain. The position is restored on Load and saved on FormClosed
 * through the base class. Closed then calls ShutDown, which clears subscribers.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
	public class StudyListEprDialog : BaseStudyListDialog
	{
        public delegate void ActivateStudyEvent(object sender, PacsStudy item, int screenNumber);

        private static readonly ILog log = LogManager.GetLogger(typeof(StudyListEprDialog));

        #region Events

	    /// <summary>
	    /// ShutDown sets this to null, so no activation is raised after the dialog closes.
	    /// </summary>
	    public event ActivateStudyEvent activateStudyEvent;

	    #endregion

	    #region Private class members

	    #region Designer

	    private System.ComponentModel.IContainer components;

	    #endregion

	    #region User Interface

        private readonly Panel headerPanel;
        private readonly Label hintLabel;
        private readonly Panel studyListControlPanel;
        private readonly StudyListEprControl studyListEprControl;
        private readonly Panel buttonPanel;
        private readonly Button okButton;
        private readonly Button cancelButton;

	    #endregion User Interface

        /// <summary>
        /// Shared with the grid control and used to publish remove requests.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        #endregion Private class members

        #region Properties

        /// <summary>
        /// Write-only. It passes the list straight to the grid control.
        /// </summary>
        public List<PacsStudy> VisibleStudyList
        {
            set { studyListEprControl.VisibleStudyList = value;  }
        }
        #endregion Properties

        #region Constructor

	    /// <summary>
	    /// Initializez the new instance
	    /// </summary>
        public StudyListEprDialog (System.Windows.Forms.Control sender, IEventAggregator eventAggregator) : base()
		{
		    this.eventAggregator = eventAggregator;
			this.source = sender;
			// -1 makes the base class centre on the primary screen. It is also passed to
			// activateStudyEvent unless the caller sets ScreenNumber.
			ScreenNumber = -1;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.hintLabel = new Label
			{
				ForeColor = GuiColors.LabelForeColor,
				AutoSize = true,
				Text = LR.GetString("LR_WORKLIST_DIALOG_HINT")
				};

			this.headerPanel = new Panel
			{
                Dock = DockStyle.Top,
				Height = 50
			};
		    this.headerPanel.Controls.Add(this.hintLabel);

            studyListEprControl = new StudyListEprControl(eventAggregator, new WorklistMetaDataService())
            {
                Name = "studyListEprControl",
                Dock = DockStyle.Fill
            };
            this.studyListControlPanel = new Panel {Name = "studyListControlPanel"};
		    this.studyListControlPanel.Controls.Add(studyListEprControl);
            // This panel is not docked. Its bounds come from the Layout handler, which fits it
            // between the header and button panels.
            this.studyListControlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			okButton = new Button
			{
				Name = "okButton",
				Anchor = AnchorStyles.Right,
				AutoSize = true,
				Text = LR.GetString("LR_OK"),
                BackColor = GuiColors.ButtonBackColor,
				ForeColor = GuiColors.ButtonForeColor
			};
		    this.okButton.Click += new EventHandler(okButton_Click);

			cancelButton = new Button
			{
				Name = "cancelButton",
				Anchor = AnchorStyles.Right,
				AutoSize = true,
				Text = LR.GetString("LR_CANCEL"),
				BackColor = GuiColors.ButtonBackColor,
				ForeColor = GuiColors.ButtonForeColor
			};
		    this.cancelButton.Click += new EventHandler(cancelButton_Click);

            this.buttonPanel = new Panel
			{
				Dock = DockStyle.Bottom,
				Height = 50,
				BackColor = Color.Transparent
			};
		    this.buttonPanel.Controls.Add(this.okButton);
		    this.buttonPanel.Controls.Add(this.cancelButton);

			Controls.Add(this.studyListControlPanel);
			Controls.Add(this.headerPanel);
			Controls.Add(this.buttonPanel);

			// Starting size. LoadStickySettings replaces it with a stored size when one exists.
			Size = new Size(700,400);
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
		}

        #endregion Constructor

        #region Dispose

        // Releases the resources used by the dialog.
        protected override void Dispose( bool disposing )
        {
	        if( disposing )
	        {
				if (components != null) 
				{
					components.Dispose();
				}
	        }
	        base.Dispose( disposing );
        }
        #endregion Dispose

        #region Designer generated code
        // Required by the BVE.
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "StudyListEprDialog";
		}

        #endregion Designer method

        #region Public methods

	    /// <summary>
	    /// Initializes the form
	    /// </summary>
        public void Initialize(PatientStudyList patient, PacsStudy currentStudy, List<PacsStudy> visibleStudyList)
        {
			// A list copy of the patient's studies is handed to the grid.
			var studyList = patient.StudyList.ToList();

			studyListEprControl.UpdateStudyList(studyList, visibleStudyList);
			// No current study gives a null id.
			studyListEprControl.CurrentGlobalStudyId = currentStudy!= null ? currentStudy.GlobalStudyId: null;
			// Each call adds these subscriptions again. A second call would make every grid action
			// and form event run twice.
			studyListEprControl.studyListEprAction += new EventHandler<StudyListEprActionEventArgs>(studyListEprControl_studyListEprAction);

            // The image-display screen's font. SetDialogMinimumSize compares its size with the
            // list screen's font to scale the minimum size.
            Font = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            BackColor = GuiColors.PopupDialogBackColor;

            SetDialogMinimumSize();

			Load += StudyListEprDialog_Load;
			FormClosed += StudyListEprDialog_FormClosed;
            Closed += StudyListEprDialog_Closed;
            Layout += StudyListEprDialog_Layout;
        }

        /// <summary>
        /// Refreshes the grid using the patient's own VisibleStudyList rather than one passed in.
        /// </summary>
        public void UpdateStudyList(PatientStudyList patient)
        {
            var studyList = patient.StudyList.ToList();
            studyListEprControl.UpdateStudyList(studyList, patient.VisibleStudyList);
        }

        #endregion Public methods

        #region Public methods

	    /// <summary>
	    /// Tells the form to 'clean-up'
	    /// </summary>
        public override void ShutDown()
        {
            // Clearing the event drops all external subscribers before the base class shuts down.
            studyListEprControl.ShutDown();
            activateStudyEvent = null;
            base.ShutDown();
        }

        #endregion Public methods

        #region Event Handlers

        private void StudyListEprDialog_Closed(object sender, EventArgs e)
        {
            // Processes pending window messages before the grid control and the event are shut
            // down.
            System.Windows.Forms.Application.DoEvents();
            ShutDown(); 
        }

        private void cancelButton_Click(object sender, EventArgs e)
	    {
	        DialogResult = DialogResult.Cancel;
	        Close();
	    }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only the first selected item is used. With no selection, or an item that is not a
            // PacsStudy, nothing is activated, but the dialog still closes with OK.
            var selectedItm = studyListEprControl.GetSelectedItems().FirstOrDefault() as PacsStudy;
            if (selectedItm != null)
            {
                var ea = new StudyListEprActionEventArgs(selectedItm, WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing);
                HandleExamListAction(ea);
            }
            
            DialogResult = DialogResult.OK;
            Close();
        }

	    private void studyListEprControl_studyListEprAction(object sender, StudyListEprActionEventArgs ea)
	    {
            // The dialog closes only when the handler reports that it should.
            if (HandleExamListAction(ea))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
	    }

	    /// <summary>
	    /// Handles the action
	    /// </summary>
        private bool HandleExamListAction(StudyListEprActionEventArgs eventArgs)
	    {
            // Returns true when the dialog should close: any view of a non-null study, even with
            // no subscriber, or a removal that leaves the grid empty. It returns false for a null
            // study, for a removal with studies remaining, and for an unknown action.
            var item = eventArgs.Study;
            if (item == null)
            {
                return false;
            }
            if (eventArgs.ViewAction == WrappedDataGridButtonClickedEventArgs.ViewAction.Viewing)
            {
                if (activateStudyEvent != null)
                {
                    // The study is looked up again in PacsStudyCache by GlobalStudyId, and that
                    // cached instance is passed rather than the grid item.
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(item.GlobalStudyId);
                    activateStudyEvent(this, pacsStudy, ScreenNumber);
                }
            }
			else if (eventArgs.ViewAction == WrappedDataGridButtonClickedEventArgs.ViewAction.Remove)
            {
                eventAggregator.Publish(new StudyListEvent(this, StudyListLocation.ExamList, item, StudyListAction.CloseImage, false));
                // The grid is checked after publishing. Any remaining item keeps the dialog open.
                bool studiesRemain = studyListEprControl.GetAllItems().Any();
                if (studiesRemain)
                {
                    return false;
                }
            }
            else
            {
                // Unknown actions are logged and the dialog stays open.
                log.ErrorFormat("{0}Unknown action type of {1}. Ignoring action", "HandleExamListAction: ", eventArgs.ViewAction);
                return false;
            }
            return true;
        }

        private void StudyListEprDialog_Layout(object sender, LayoutEventArgs e)
        {
            // Example: a hint label 15 high gives a 35-high header, and the label's top is 35/2 -
            // 15/2 = 17 - 7 = 10.
            this.headerPanel.Height = this.hintLabel.Height + 20;
            this.hintLabel.Location = new Point(10, this.headerPanel.Height / 2 - this.hintLabel.Height / 2);

            this.buttonPanel.Height = this.okButton.Height + 20;
            // Cancel sits 10 px from the right edge and is centred vertically. OK goes 10 px to
            // its left at the same top.
            this.cancelButton.Location = new Point(this.buttonPanel.Width - this.cancelButton.Width - 10,
                                                   this.buttonPanel.Height / 2 - this.cancelButton.Height / 2);
            this.okButton.Location = new Point(this.cancelButton.Left - this.okButton.Width - 10, this.cancelButton.Top);

            this.studyListControlPanel.Location = new Point(10, this.headerPanel.Bottom);
            this.studyListControlPanel.Width = this.headerPanel.Width - 20;
            // The list panel fills the space between the header and button panels, with a 10 px
            // margin on each side.
            this.studyListControlPanel.Height = (this.buttonPanel.Top - this.headerPanel.Bottom);
        }

	    private void StudyListEprDialog_FormClosed(object sender, FormClosedEventArgs e)
	    {
			// Stores the final bounds so the next dialog of the same kind opens there.
			SaveStickySettings();
		}

		private void StudyListEprDialog_Load(object sender, EventArgs e)
		{
			// Runs on Load, after Initialize has set the minimum size, so a stored size is limited
			// by that minimum.
			LoadStickySettings();
		}

        #endregion Event Handlers
    }
}
