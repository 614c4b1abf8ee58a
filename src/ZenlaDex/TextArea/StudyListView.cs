/*
 * Shows the study list for the current patient as a two-tab panel: a radiology tab with the exam
 * list, enterprise search indicators and an optional prior-study filter button, and a
 * teaching-file tab that is removed when teaching files are not configured. The attached
 * StudyListModel drives it through three events. ModelChanged rebinds the grid and updates the
 * filter state. StartSearch and StopSearch switch the search icons and the enterprise link or
 * count label. User actions in the exam list are turned into StudyListEvent messages on the event
 * aggregator. Enterprise results arrive as one or more EnterpriseStudyCount calls followed by
 * EnterpriseSearchStatus, which uses the enterpriseLabelStatus state machine to decide what to
 * show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

using Crownwood.Magic.Controls;
using Crownwood.Magic.Docking;

using log4net;


using ZenlaDex.DataGrid;

using ZenlaDex.Enterprise;
using ZenlaDex.Framework;

using ZenlaDex.GraphicsResources;

using ZenlaDex.LanguageResources;


using ZenlaDex.Pacs.Framework;


using ZenlaDex.Pacs.Web.Services.Proxy;

using ZenlaDex.Ris.Framework;

using ZenlaDex.Security;

using ZenlaDex.TextArea.Views;

using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;


namespace ZenlaDex.TextArea
{
	/// <summary>
	/// StudyListView - XPander content which displays the study list and the teaching file tab.
	/// </summary>
	public class StudyListView : TextAreaBaseView, IXPanderContent, IStudyListView
	{
		public const string ViewId = "StudyList";

		/// <summary>
		/// Child view id that EmbedChildView places inside the teaching-file tab; any other id is
		/// passed to the base class.
		/// </summary>
		public const string c_childViewId_TeachFileSelector = "TeachFileSelector";

		/// <summary>
		/// Raised with the current enterprise command list when the search status dialog returns
		/// Bad.
		/// </summary>
		public delegate void RequerySourcesHandler(ArrayList commands);
		/// <summary>
		/// Raised when the enterprise link is clicked or the search status dialog returns Good.
		/// </summary>
		public delegate void RefreshEnterpriseStudyListHandler();

		/// <summary>
		/// The class logger records diagnostics, while wlog records user workflow steps such as tab
		/// selection.
		/// </summary>
		private static readonly ILog log   = LogManager.GetLogger("ZenlaDex.TextArea.StudyListView");
		private static readonly ILog wlog  = LogManager.GetLogger("ImpaxClientWorkflow");

		/// <summary>
		/// State of the enterprise label. EnterpriseSearchStatus sets Find. A search start moves
		/// Find (with auto search) or a user-initiated search to Count. A search stop shows the
		/// count label when in Count and otherwise resets to NotReady.
		/// </summary>
		private enum LabelStatus
		{
			NotReady,
			Count,
			Find
		}

		#region Private Fields
		private StudyListModel studyListModel;

		/// <summary>
		/// tab control used for the radiology/teaching file tabs
		/// </summary>
		private Crownwood.Magic.Controls.TabControl    tabControl;

		private Crownwood.Magic.Controls.TabPage       tabPageRadiology;

		private Crownwood.Magic.Controls.TabPage       tabPageTeachingFiles;


		private ExamListControl examListControl;

		/// <summary>
		/// Patient shown at the last ModelChanged. ModelChanged compares it with the new patient
		/// before overwriting it, and isGlobalPatient reads it.
		/// </summary>
		private PatientIdentifier currentPatientId;

		private PictureBox picSearching;
		private PictureBox picSearchCompleted;
		private PictureBox picSearchCompletedErrors;
		private LinkLabel  linkFindEnterpriseStudies;
		private Label      labelBlahEnterpriseStudies;
		/// <summary>
		/// Running total added to by EnterpriseStudyCount; EnterpriseSearchStatus reads it into the
		/// label and then resets it to zero.
		/// </summary>
		private int        enterpriseStudyCount;
		/// <summary>
		/// Set when the user asks for an enterprise search (link or status dialog) and cleared at
		/// the end of each EnterpriseSearchStatus call.
		/// </summary>
		private bool       initiatedEnterpriseSearch;
		/// <summary>
		/// Stays false until Initialize computes it, so no enterprise indicator appears before
		/// that.
		/// </summary>
		private bool       enterpriseEnabled;
		/// <summary>
		/// Created only when RIS parameters exist and the prior-study limit is not "-"; every use
		/// checks it for null.
		/// </summary>
		private CooperButton filterButton;
		private CustomToolTip ttTip;
		/// <summary>
		/// True when prior studies are filtered; it starts true once the filter button exists and
		/// is copied into TaskData.FilterPriorStudies.
		/// </summary>
		private bool filtered;

		private LabelStatus enterpriseLabelStatus = LabelStatus.NotReady;
		/// <summary>
		/// Replaced on each EnterpriseSearchStatus call and handed to the status dialog and to
		/// requerySources.
		/// </summary>
		private ArrayList enterpriseCommandList = new ArrayList();

		/// <summary>
		/// Chooses which completion icon appears after a search: the error icon when true, the
		/// normal one when false.
		/// </summary>
		private bool displayError;
		/// <summary>
		/// Re-read from user preferences on each EnterpriseSearchStatus call, defaulting to false.
		/// </summary>
		private bool autoSearch;

		/// <summary>
		/// Event handler of the client area event request
		/// </summary>
		public event ResizeRequestEventHandler ResizeRequest;

		/// <summary>
		/// Event handler of the XPander event request 
		/// </summary>
		public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;

		public event RequerySourcesHandler requerySources;

		public event RefreshEnterpriseStudyListHandler refreshEnterpriseStudyList;

		#endregion

		#region Propertie
		public ExamListControl ExamListControl
		{
			get
			{
				return examListControl;
			}
			set
			{
				examListControl = value;
			}
		}

		/// <summary>
		/// Set the active tab
		/// </summary>
		public ViewSchemas ActiveTab
		{
			// Any value other than TeachingFile selects the radiology tab.
			set
			{
				if (value == ViewSchemas.TeachingFile)
				{
					tabControl.SelectedTab = tabPageTeachingFiles;
				}
				else
				{
					tabControl.SelectedTab = tabPageRadiology;
				}
			}
		}

		/// <summary>
		/// Get or set if the content view is visible
		/// </summary>
		public bool IsVisible
		{
			get;
			set;
		}
		#endregion Propertie

		/// <summary>
		/// Screen index read once from configuration when the instance is built; it picks the font
		/// size used in Initialize.
		/// </summary>
		private readonly int _screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		private readonly IEventAggregator eventAggregator;

		#region Constructor and destructor
		/// <summary>
		/// c'tor
		/// </summary>
		public StudyListView(IEventAggregator eventAggregator)
		{
			// Must be assigned before InitializeComponent, which passes this aggregator into the
			// ExamListControl constructor.
			this.eventAggregator = eventAggregator;

			// Registers this instance globally before its controls exist.
			ViewRegistry.Instance.StudyListView = this;

			InitializeComponent();
			
			//Remove the teaching file tab from the tab control 
			//if this facility does not have a teaching file system. 
			if(!ApplicationConfiguration.Current.UsingImpaxTeachingFiles)
			{
				// Runs after InitializeComponent has added both pages, so the tab is taken out of
				// an already populated tab control.
				tabControl.TabPages.Remove(tabPageTeachingFiles);
			}

			//Set out dirty flag
			if(ResizeRequest != null)
			{
				ResizeRequest(this, null);
			}
		}

		#endregion


		#region XPander support methods

		/// <summary>
		/// set the colors of all controls in this view 
		/// </summary>
		public override bool Initialize()
		{
			// Direct cast, so a model of any other type throws here. studyListModel must be set
			// before UpdateXPanderAndTabCaptions, which reads StudyListLoaded.
			studyListModel = (StudyListModel) Model;

			Font = GuiFonts.NormalRegular(_screenIndex);

			tabControl.BackColor = CooperColors.Black;
			tabControl.ForeColor = CooperColors.Grey4;
			tabControl.TextColor = CooperColors.Grey4;
			tabControl.TextInactiveColor = CooperColors.Grey4;
			tabControl.Font = GuiFonts.NormalRegular(_screenIndex);

			UpdateXPanderAndTabCaptions();

			// Enterprise features need all three: the site flag, a configured enterprise, and the
			// user's authorization for the enterprise study list.
			enterpriseEnabled = ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled &&
								EnterpriseUtilities.IsEnterpriseConfigured &&
								LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE");

			return true;
		}

		/// <summary>
		/// Tears down in order: the base view first, then tab pages, the tab control, and the exam
		/// list after its handlers are unhooked. Fields are nulled, so GetAllItems and SetSelection
		/// fall back to their null paths afterwards.
		/// </summary>
		public override void ShutDown()
		{
			base.ShutDown();
			Controls.Clear();

			if (tabPageRadiology != null)
			{
				tabPageRadiology.Controls.Clear();
				tabPageRadiology = null;
			}
			if (tabPageTeachingFiles != null)
			{
				tabPageTeachingFiles.Controls.Clear();
				tabPageTeachingFiles = null;
			}
			if (tabControl != null)
			{
                tabControl.SelectionChanged -= OntabControlSelectionChanged;
				tabControl.TabPages.Clear();
				tabControl.Dispose();
				tabControl = null;
			}

			if (examListControl != null)
			{
				examListControl.examListAction -= examListControl_ExamListAction;
				examListControl.selectedStudyChanged -= examListControl_SelectedStudyChanged;
				examListControl.ShutDown();
				examListControl = null;
				
			}
			if (picSearchCompleted != null)
			{
				picSearchCompleted.MouseHover -= _picSearchCompletedErrors_MouseHover;
				picSearchCompleted.MouseLeave -= _picSearchCompletedErrors_MouseLeave;
				picSearchCompleted.Click -= _picSearchCompletedErrors_Click;
			}

			if (picSearchCompletedErrors != null)
			{
				picSearchCompletedErrors.MouseHover -= _picSearchCompletedErrors_MouseHover;
				picSearchCompletedErrors.MouseLeave -= _picSearchCompletedErrors_MouseLeave;
				picSearchCompletedErrors.Click -= _picSearchCompletedErrors_Click;
			}

			// Assigning null drops every caption-request subscriber at once.
			XpanderCaptionRequest = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // Releases the picture box bitmaps and the tooltip before base disposal; each is
            // nulled so a second Dispose call skips it.
            if (picSearching != null && picSearching.Image != null)
            {
                picSearching.Image.Dispose();
                picSearching.Image = null;
            }

            if (picSearchCompleted != null && picSearchCompleted.Image != null)
            {
                picSearchCompleted.Image.Dispose();
                picSearchCompleted.Image = null;
            }

            if (picSearchCompletedErrors != null && picSearchCompletedErrors.Image != null)
            {
                picSearchCompletedErrors.Image.Dispose();
                picSearchCompletedErrors.Image = null;
            }

            if (ttTip!=null)
            {
                ttTip.Dispose();
                ttTip = null;
            }
		    
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(StudyListView));
			this.tabControl = new Crownwood.Magic.Controls.TabControl();
			this.tabPageRadiology = new Crownwood.Magic.Controls.TabPage();
			this.picSearching = new System.Windows.Forms.PictureBox();
			this.picSearchCompleted = new System.Windows.Forms.PictureBox();
			this.picSearchCompletedErrors = new System.Windows.Forms.PictureBox();
			this.examListControl = new ZenlaDex.TextArea.ExamListControl(this.eventAggregator, new UserPreferencesStore(), StudyListLocation.StudyList);
			this.tabPageTeachingFiles = new Crownwood.Magic.Controls.TabPage();
			this.linkFindEnterpriseStudies = new System.Windows.Forms.LinkLabel();
			this.labelBlahEnterpriseStudies = new System.Windows.Forms.Label();
			this.tabPageRadiology.SuspendLayout();
			this.SuspendLayout();

			this.tabControl.BackColor = System.Drawing.Color.Black;
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ForeColor = System.Drawing.Color.FromArgb(((byte)(204)), ((byte)(204)), ((byte)(204)));
			this.tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
			this.tabControl.InsetBorderPagesOnly = true;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.PositionTop = true;
			this.tabControl.SelectedIndex = 0;
			this.tabControl.TextColor = System.Drawing.Color.FromArgb(((byte)(204)), ((byte)(204)), ((byte)(204)));
			this.tabControl.TextInactiveColor = System.Drawing.Color.FromArgb(((byte)(204)), ((byte)(204)), ((byte)(204)));
			this.tabControl.SelectedTab = this.tabPageRadiology;
			this.tabControl.Size = new System.Drawing.Size(344, 456);
			this.tabControl.Style = Crownwood.Magic.Common.VisualStyle.Plain;
			this.tabControl.TabIndex = 1;
			this.tabControl.BoldSelectedPage = true;
            this.tabControl.TabPages.AddRange(new[] {this.tabPageRadiology, this.tabPageTeachingFiles});
			this.tabControl.SelectionChanged += new System.EventHandler(OntabControlSelectionChanged);
			this.tabPageRadiology.Controls.Add(this.linkFindEnterpriseStudies);
			this.tabPageRadiology.Controls.Add(this.labelBlahEnterpriseStudies);
			this.tabPageRadiology.Controls.Add(this.picSearching);
			this.tabPageRadiology.Controls.Add(this.picSearchCompleted);
			this.tabPageRadiology.Controls.Add(this.picSearchCompletedErrors);
			this.tabPageRadiology.Controls.Add(this.examListControl);
			this.tabPageRadiology.Location = new System.Drawing.Point(0, 0);
			this.tabPageRadiology.Name = "tabPageRadiology";
			this.tabPageRadiology.Size = new System.Drawing.Size(345, 427);
			this.tabPageRadiology.TabIndex = 0;
			this.tabPageRadiology.Title = "*Radiology";

			if (TaskData.Instance.RisParameters != null && TaskData.Instance.RisServerParameters.LimitPriorStudiesOQL != "-")
			{
				filterButton = new CooperButton();

				filterButton.Size = new Size(24, 24);
				filterButton.FlatStyle = FlatStyle.Flat;

				filterButton.Image = (Bitmap) ImpaxGraphics.GetBitmap("BMP_filter_applied.bmp", Color.Cyan);
				filterButton.Location = new Point(5, 0);

				filterButton.Click += new EventHandler(FilterButtonClicked);

				ttTip = new CustomToolTip(ToolTipType.Balloon);
				ttTip.SetBalloonText(filterButton, filterButton.Handle, LR.GetString("LR_REMOVE_FILTER"));
				filterButton.Visible = true;
				filterButton.Enabled = true;

				filtered = true;

				this.tabPageRadiology.Controls.Add(filterButton);
			}

			this.picSearching.Image = ((System.Drawing.Image)(resources.GetObject("picSearching.Image")));
			this.picSearching.Location = new System.Drawing.Point(filterButton == null ? 20 : 30, -8);
			this.picSearching.Name = "picSearching";
			this.picSearching.Size = new System.Drawing.Size(42, 32);
			this.picSearching.TabIndex = 1;
			this.picSearching.TabStop = false;
			this.picSearching.Visible = false;

			this.picSearchCompleted.Image = (Bitmap) ImpaxGraphics.GetBitmap("BMP_find_multisite.bmp", Color.Cyan);
			this.picSearchCompleted.Location = new System.Drawing.Point(filterButton == null ? 35 : 45, 0);
			this.picSearchCompleted.Name = "picSearchCompleted";
			this.picSearchCompleted.Size = new System.Drawing.Size(22, 22);
			this.picSearchCompleted.TabIndex = 1;
			this.picSearchCompleted.TabStop = false;
			this.picSearchCompleted.Visible = false;
			this.picSearchCompleted.MouseHover += new System.EventHandler(_picSearchCompletedErrors_MouseHover);
			this.picSearchCompleted.MouseLeave += new System.EventHandler(_picSearchCompletedErrors_MouseLeave);
			this.picSearchCompleted.Click += new System.EventHandler(_picSearchCompletedErrors_Click);

			this.picSearchCompletedErrors.Image = (Bitmap) ImpaxGraphics.GetBitmap("BMP_Exclamation.bmp", Color.Cyan);
			this.picSearchCompletedErrors.Location = new System.Drawing.Point(filterButton == null ? 35 : 45, 0);
			this.picSearchCompletedErrors.Name = "picSearchCompletedErrors";
			this.picSearchCompletedErrors.Size = new System.Drawing.Size(22, 22);
			this.picSearchCompletedErrors.TabIndex = 1;
			this.picSearchCompletedErrors.TabStop = false;
			this.picSearchCompletedErrors.Visible = false;
			this.picSearchCompletedErrors.MouseHover += new System.EventHandler(_picSearchCompletedErrors_MouseHover);
			this.picSearchCompletedErrors.MouseLeave += new System.EventHandler(_picSearchCompletedErrors_MouseLeave);
			this.picSearchCompletedErrors.Click += new System.EventHandler(_picSearchCompletedErrors_Click);

			this.examListControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.examListControl.Location = new System.Drawing.Point(4, 26);
			this.examListControl.Name = "examListControl";
			this.examListControl.Size = new System.Drawing.Size(336, 400);
			this.examListControl.TabIndex = 0;
			this.examListControl.AutoScroll = true;
            this.examListControl.examListAction += examListControl_ExamListAction;
            this.examListControl.selectedStudyChanged += examListControl_SelectedStudyChanged;

			this.tabPageTeachingFiles.Location = new System.Drawing.Point(0, 0);
			this.tabPageTeachingFiles.Name = "tabPageTeachingFiles";
			this.tabPageTeachingFiles.Selected = false;
			this.tabPageTeachingFiles.Size = new System.Drawing.Size(345, 427);
			this.tabPageTeachingFiles.TabIndex = 1;
			this.tabPageTeachingFiles.Title = "_tabPageTeachingFiles";

			this.linkFindEnterpriseStudies.Location = new System.Drawing.Point(60, 0);
			this.linkFindEnterpriseStudies.Name = "linkFindEnterpriseStudies";
			this.linkFindEnterpriseStudies.Text = LR.GetString("LR_FIND_ENTERPRISE_STUDIES");
			this.linkFindEnterpriseStudies.TextAlign = ContentAlignment.MiddleLeft;
			this.linkFindEnterpriseStudies.Visible = false;
			this.linkFindEnterpriseStudies.AutoSize = true;
            this.linkFindEnterpriseStudies.DisabledLinkColor = GuiColors.TextareaText;
			this.linkFindEnterpriseStudies.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.linkFindEnterpriseStudies.LinkColor = GuiColors.TextareaTextEditingActive;
			this.linkFindEnterpriseStudies.VisitedLinkColor = GuiColors.TextareaTextTitle;
			this.linkFindEnterpriseStudies.ActiveLinkColor = GuiColors.TextareaTextTitle;
			this.linkFindEnterpriseStudies.TabStop = true;
			this.linkFindEnterpriseStudies.Links.Add(0, this.linkFindEnterpriseStudies.Text.Length);
			this.linkFindEnterpriseStudies.LinkClicked += new LinkLabelLinkClickedEventHandler(_linkFindEnterpriseStudies_LinkClicked);

			this.labelBlahEnterpriseStudies.Location = new System.Drawing.Point(60, 0);
			this.labelBlahEnterpriseStudies.Name = "labelBlahEnterpriseStudies";
			this.labelBlahEnterpriseStudies.Text = LR.GetString("LR_BLAH_RESULTS_FOUND_IN_ENTERPRISE", "99");
			this.labelBlahEnterpriseStudies.TextAlign = ContentAlignment.MiddleLeft;
			this.labelBlahEnterpriseStudies.Visible = false;
			this.labelBlahEnterpriseStudies.AutoSize = true;
			this.labelBlahEnterpriseStudies.ForeColor = GuiColors.TextareaText;
			this.labelBlahEnterpriseStudies.TabStop = false;

			this.Controls.Add(this.tabControl);
			this.Name = "StudyListView";
			this.Size = new System.Drawing.Size(344, 456);

			this.tabPageRadiology.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Request from the controller to start the view 
		/// </summary>
		protected override void OnModelAttached()
		{
			// The 'as' cast means a model of another type attaches without any of the three
			// subscriptions.
			StudyListModel model = Model as StudyListModel;
			if (model != null)
			{
				model.ModelChanged += StudyListView_ModelChanged;
				model.StartSearch += StudyListView_StartSearch;
				model.StopSearch += StudyListView_StopSearch;
			}
			base.OnModelAttached();
		}

        /// <summary>
        /// Toggles the filter and asks TaskData to fetch current and prior studies again. Failures
        /// are logged and swallowed, and the toggled flag stays as set.
        /// </summary>
        protected void FilterButtonClicked(object sender, EventArgs e)
        {
            try
            {
                filtered = !filtered;

                TaskData.Instance.FilterPriorStudies = filtered;

                TaskData.Instance.RequestCurrentAndPriorStudiesEnterprise();
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync request", ex);
            }

        }

		#region IXPanderContent Members

		/// <summary>
		/// Minimal requested height of this control
		/// </summary>
		int IXPanderContent.MinHeight
		{
			get
			{
				// The panel never shrinks below 28 pixels, enough for the tab strip.
				return 28;
			}
		}

		/// <summary>
		/// Maximal requested height of this control
		/// </summary>
		int IXPanderContent.MaxHeight
		{
			get
			{
				// A very large value so the panel can grow as tall as the XPander allows.
				return 10000;
			}
		}

		/// <summary>
		/// Request of the xpander to set the caption of the overlying contentpanel
        /// For now the xpand/collapse functionality of this content has been fixated.
        /// Since this content has no main caption, and only a sub caption which is always shown, we will always request a sub caption.
		/// </summary>
		public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption,
													out bool subCaptionRequested, out string subCaption)
		{

			// Only a sub caption is requested; it stays empty until the study list has loaded.
			mainCaptionRequested = false;
			mainCaption = "";
			subCaptionRequested = true;
			subCaption = GetSubCaptionForXPander();
		}
		#endregion

		/// <summary>
		/// The user changed the selected tab
		/// </summary>
		private void OntabControlSelectionChanged(object sender, EventArgs e)
		{
			wlog.InfoFormat("Study List View {0} tab selected", tabControl.SelectedTab.Name);

			StudyListTab studyListTab;
			// Maps the selected page to a StudyListTab. An unexpected page is logged and treated
			// as Radiology, so subscribers always get a valid tab.
			if (tabControl.SelectedTab == tabPageRadiology)
				studyListTab = StudyListTab.Radiology;
			else if (tabControl.SelectedTab == tabPageTeachingFiles)
				studyListTab = StudyListTab.TeachingFiles;
			else
			{
				log.ErrorFormat("{0}Unexpected tab page {1} selected.",
										 "OntabControlSelectionChanged: ", tabControl.SelectedTab.Name);
				studyListTab = StudyListTab.Radiology;
			}

			eventAggregator.Publish(new StudyListTabChangedEvent(studyListTab));
		}

		/// <summary>
		/// Update the captions of the xpander and the tab control
		/// </summary>
		private void UpdateXPanderAndTabCaptions()
		{
			// Raises the caption request so the XPander can refresh its sub caption. The radiology
			// tab shows a plain localized title until the list loads, then a caption built by the
			// exam list.
			string subCaption = GetSubCaptionForXPander();

			if(XpanderCaptionRequest != null)
			{
				XpanderCaptionRequest(this, new XpanderCaptionRequestEventArgs(subCaption));
			}

			if (!studyListModel.StudyListLoaded)
			{
				tabPageRadiology.Title = LR.GetString("LR_RADIOLOGY");
			}
			else
			{
				tabPageRadiology.Title = examListControl.GetCaptionForTab();
			}

			tabPageTeachingFiles.Title = LR.GetString("LR_TEACHING_FILES");
		}

		/// <summary>
		/// Returns an empty string before the list loads, because the exam list has nothing to
		/// summarize yet.
		/// </summary>
		private string GetSubCaptionForXPander()
		{
			if (studyListModel.StudyListLoaded)
			{
				return examListControl.GetSubCaptionForXPander();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Sets the search icons and the enterprise label. While searching, only the spinner shows,
		/// and the enterprise text is hidden and moved to Count if enterprise is on and either auto
		/// search is on with status Find or the user started the search. When not searching, the
		/// completion icon follows displayError, and the link or count label shows only for a
		/// global patient or when the site constrains by patient ID. Example: autoSearch true and
		/// status Find, then StartSearch gives Count, then StopSearch shows the count label instead
		/// of the link.
		/// </summary>
		private void applyAppropriateLabel(bool activelySearching)
		{
			if (activelySearching)
			{
				this.picSearching.Visible = true;
				this.picSearchCompleted.Visible = false;
				this.picSearchCompletedErrors.Visible = false;

				if (this.enterpriseEnabled && ((this.autoSearch && this.enterpriseLabelStatus == LabelStatus.Find) || this.initiatedEnterpriseSearch))
				{
					this.linkFindEnterpriseStudies.Visible = false;
					this.labelBlahEnterpriseStudies.Visible = false;
					
					log.Debug("applyAppropriateLabel():  setting LabelStatus to Count");
					this.enterpriseLabelStatus = LabelStatus.Count;
				}

				// Refresh repaints right away, so the spinner appears before the search work
				// continues.
				Refresh();
			}
			else
			{
				this.picSearching.Visible = false;
                this.picSearchCompleted.Visible = !this.displayError;
                this.picSearchCompletedErrors.Visible = this.displayError;

				// Without a global patient and without patient-ID constraining, every enterprise
				// indicator, including the completion icons, is hidden.
				if (enterpriseEnabled && (isGlobalPatient() || ApplicationConfiguration.Current.SiteInformation.StudyListConstrainsByPatientID))
				{
					this.linkFindEnterpriseStudies.Visible = true;
					
					if (this.enterpriseLabelStatus == LabelStatus.Count)
					{
						this.labelBlahEnterpriseStudies.Visible = true;
						this.linkFindEnterpriseStudies.Visible = false;
					}
					else
					{
						this.enterpriseLabelStatus = LabelStatus.NotReady;
					}
				}
				else
				{
					this.labelBlahEnterpriseStudies.Visible = false;
					this.linkFindEnterpriseStudies.Visible = false;
					this.picSearchCompleted.Visible = false;
					this.picSearchCompletedErrors.Visible = false;
				}
			}
		}

		/// <summary>
		/// Returns true only when the current patient has a global ID that is non-empty after
		/// trimming; an ID of "  " gives false.
		/// </summary>
		private bool isGlobalPatient()
		{
			if (currentPatientId == null)
			{
				log.Debug("isGlobalPatient:  _currentPatientId is NULL");
				return false;
			}

			// need to know if this is a TRUE patient id
			// which is an id with a valid patient ID and
			// no global patient ID

			if (currentPatientId.GlobalPatientId == null)
			{
				log.Debug("isGlobalPatient:  _currentPatientId.GlobalPatientId is NULL");
				return false;
			}

			log.Debug("isGlobalPatient:  _currentPatientId.GlobalPatientId = '" + currentPatientId.GlobalPatientId.Trim() + "'");

			return (currentPatientId.GlobalPatientId.Trim().Length > 0);
		}

        /// <summary>
        /// Shared by both completion icons so each shows a hand cursor, signalling that it can be
        /// clicked.
        /// </summary>
        private void _picSearchCompletedErrors_MouseHover(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Hand;
		}

		private void _picSearchCompletedErrors_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Opens the status dialog on the last command list and reads its result before disposing
        /// it. Bad requeries the sources and Good refreshes the enterprise list. Both mark the
        /// search as user-initiated, so the next StartSearch switches the label to Count. Any other
        /// result changes nothing.
        /// </summary>
        private void _picSearchCompletedErrors_Click(object sender, EventArgs e)
		{
            SearchStatusDialog dialog = new SearchStatusDialog(enterpriseCommandList, true, this.displayError);

			BringToFront();	// to eliminate strange overlapping artifacts

			dialog.ShowDialog(this);
			SearchStatusDialogResult statusDialogResult = dialog.StatusDialogResult;
			dialog.Dispose();
			switch (statusDialogResult)
			{
				case SearchStatusDialogResult.Bad:
                    initiatedEnterpriseSearch = true;
					if (requerySources != null)
					{
						requerySources(this.enterpriseCommandList);
					}
					break;

				case SearchStatusDialogResult.Good:
                    initiatedEnterpriseSearch = true;
					if (refreshEnterpriseStudyList != null)
					{
						refreshEnterpriseStudyList();
					}
					break;

				default:
					return;
			}
		}

		/// <summary>
		/// Handles a model change. It updates the filter button using the previous patient, logs
		/// both IDs, stores the new patient, rebinds or clears the grid, then refreshes captions
		/// and reselects the current study.
		/// </summary>
		private void StudyListView_ModelChanged(object sender, EventArgs e)
		{
			StudyListModel model = (StudyListModel) Model;

			PatientIdentifier shownPatientId = model.ShownPatientId;

			if(filterButton != null)
			{
				// && binds tighter than ||, so the filter stays applied when it is already on, or
				// when the patient changed. Example: filtered false, previous patient A and new
				// patient B gives the applied icon and sets filtered to true.
				if(filtered || currentPatientId != null && currentPatientId.CompareTo(shownPatientId) != 0)
				{
					filterButton.Image = (Bitmap) ImpaxGraphics.GetBitmap("BMP_filter_applied.bmp", Color.Cyan);
					ttTip.SetBalloonText(filterButton, filterButton.Handle, LR.GetString("LR_REMOVE_FILTER"));
					filterButton.Enabled = true;
					this.filtered = true;
				}
				else
				{
					// With the same patient and no active filter, the button shows the unfiltered
					// icon and is disabled.
					filterButton.Image = (Bitmap) ImpaxGraphics.GetBitmap("BMP_filter.bmp", Color.Cyan);
					ttTip.SetBalloonText(filterButton, filterButton.Handle, LR.GetString("LR_FILTER"));
					filterButton.Enabled = false;
				}
				filterButton.Refresh();

				TaskData.Instance.FilterPriorStudies = filtered;
			}

			// The ID strings are built only when debug logging is on.
			if (log.IsDebugEnabled)
			{
				if (currentPatientId == null)
				{
					log.Debug("StudyListView_ModelChanged(): _currentPatientId is NULL");
				}
				else
				{
					if (currentPatientId.PatientId != null)
					{
						log.Debug("StudyListView_ModelChanged(): _currentPatientId.PatientId = '" + currentPatientId.PatientId + "'");
					}
					else
					{
						log.Debug("StudyListView_ModelChanged(): _currentPatientId.PatientId is NULL");
					}

					if (currentPatientId.GlobalPatientId != null)
					{
						log.Debug("StudyListView_ModelChanged(): _currentPatientId.GlobalPatientId = '" + currentPatientId.GlobalPatientId + "'");
					}
					else
					{
						log.Debug("StudyListView_ModelChanged(): _currentPatientId.GlobalPatientId is NULL");
					}
				}

				if (shownPatientId == null)
				{
					log.Debug("StudyListView_ModelChanged(): shownPatientId is NULL");
				}
				else
				{
					if (shownPatientId.PatientId != null)
					{
						log.Debug("StudyListView_ModelChanged(): shownPatientId.PatientId = '" + shownPatientId.PatientId + "'");
					}
					else
					{
						log.Debug("StudyListView_ModelChanged(): shownPatientId.PatientId is NULL");
					}

					if (shownPatientId.GlobalPatientId != null)
					{
						log.Debug("StudyListView_ModelChanged(): shownPatientId.GlobalPatientId = '" + shownPatientId.GlobalPatientId + "'");
					}
					else
					{
						log.Debug("StudyListView_ModelChanged(): shownPatientId.GlobalPatientId is NULL");
					}
				}
			}

			// Updated only after the filter comparison above, which needs the old value.
			this.currentPatientId = shownPatientId;
			log.Debug("StudyListView_ModelChanged(): _currentPatientId updated to shownPatientId");

			// A null study set clears the grid and hides all search and enterprise indicators.
			if (model.Studies == null)
			{
				log.Debug("StudyListView_ModelChanged(): Studies in StudyListModel are NULL.  Calling ClearData on grid");
				ExamListControl.ClearData();
                linkFindEnterpriseStudies.Visible = false;
                labelBlahEnterpriseStudies.Visible = false;
                picSearching.Visible = false;
                picSearchCompleted.Visible = false;
                picSearchCompletedErrors.Visible = false;
			}
			else
			{
				log.Debug("StudyListView_ModelChanged(): Studies in StudyListModel are not null.  Calling DataBind on grid with new studies");
				ExamListControl.DataBind(model.Studies);
				// Runs after DataBind so the open and visible markers land on the newly bound
				// rows.
				MarkItemsInView();
			}
			UpdateXPanderAndTabCaptions();

			examListControl.SelectCurrentStudy();
		}


		#region Eventhandling for the exam list

		/// <summary>
		/// The user requested an action in the exam list control.
		/// Translate the request into StudyListEvent and send it. 
		/// </summary>
		private void examListControl_ExamListAction(object sender, ExamListActionEventArgs eventArgs)
		{
            // Translates an exam list action into a StudyListEvent. A null item is logged and
            // dropped. Report rows always publish ViewReport with this view as source. Other rows
            // map Edit to Reading, Review to OpenReport and NotViewing to Viewing, with the
            // controller as source, and unknown actions are logged and dropped.
            StudyListItem studyListItem = eventArgs.Item;

            if (studyListItem == null)
            {
                log.Error("examListControl_ExamListAction: StudyListItem is null");
                return;
            }

            if (studyListItem.IsReport)
            {
                eventAggregator.Publish(new StudyListEvent(this, StudyListLocation.StudyList, studyListItem, StudyListAction.ViewReport, eventArgs.StudyLockJustEngaged));
            }
            else
            {
                StudyListAction studyListAction;
                switch(eventArgs.ViewAction)
                {
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.Edit:
                        studyListAction = StudyListAction.Reading;
                        break;
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.Review:
                        studyListAction = StudyListAction.OpenReport;
                        break;
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.NotViewing:
                        studyListAction = StudyListAction.Viewing;
                        break;
                    default:
                        log.ErrorFormat("{0}Unknown action type of {1}. Ignoring action", "examListControl_ExamListAction: ", eventArgs.ViewAction);
                        return;
                }
                eventAggregator.Publish(new StudyListEvent(Controller, StudyListLocation.StudyList, studyListItem, studyListAction, eventArgs.StudyLockJustEngaged));
            }
		}

		/// <summary>
		/// Every selection change publishes an UpdatePreview request, always with the lock flag
		/// false.
		/// </summary>
		private void examListControl_SelectedStudyChanged(object sender, StudyListEventArgs eventArgs)
        {
            eventAggregator.Publish(new StudyListEvent(this, StudyListLocation.StudyList, eventArgs.StudyListItem, StudyListAction.UpdatePreview, false));
		}

		/// <summary>
		/// The link is marked visited. The search counts as user-initiated only when someone
		/// handles refreshEnterpriseStudyList.
		/// </summary>
		private void _linkFindEnterpriseStudies_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			e.Link.Visited = true;

			if (this.refreshEnterpriseStudyList != null)
			{
                this.initiatedEnterpriseSearch = true;
				this.refreshEnterpriseStudyList();
			}
		}

		/// <summary>
		/// The tab control is invalidated after the label change so the tab strip repaints with the
		/// new indicator state.
		/// </summary>
		private void StudyListView_StartSearch(object sender, EventArgs e)
		{
			applyAppropriateLabel(true);
			this.tabControl.Invalidate();
		}

		private void StudyListView_StopSearch(object sender, EventArgs e)
		{
			applyAppropriateLabel(false);
			this.tabControl.Invalidate();
		}
		#endregion Eventhandling for the exam list

		/// <summary>
		/// Places the teaching-file selector at (5,5) and sizes it 10 pixels smaller than the page
		/// in each direction, leaving a 5-pixel margin on every side. For example, a 345x427 client
		/// area gives 335x417. Anchoring on all four sides keeps that margin when the page resizes.
		/// </summary>
		public override bool EmbedChildView(string childViewId, Control childView)
		{
			bool success;
			switch (childViewId)
			{
				case c_childViewId_TeachFileSelector:
					tabPageTeachingFiles.Controls.Add(childView);
					childView.Dock = DockStyle.None;
					childView.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
					childView.Location = new Point(5,5);
					Size newSize = tabPageTeachingFiles.ClientSize;
					newSize.Width -= 10;
					newSize.Height -= 10;
					childView.Size = newSize;
					success = true;
					break;
				default:
					success = base.EmbedChildView(childViewId, childView);
					break;
			}
			return success;
		}

		/// <summary>
		/// Updates the exams within the alreadly set patient.
		/// </summary>
		public void UpdateExams()
        {
            // Rebinds or clears the grid and refreshes captions without touching the stored
            // patient, the filter button or the viewing markers.
            StudyListModel model = (StudyListModel) Model;

            if (model.Studies == null)
			{
				log.Debug("UpdateExams(): calling ClearData on exam list - clearing patient ID");
				ExamListControl.ClearData();
			}
			else
			{
				ExamListControl.DataBind(model.Studies);
			}

			UpdateXPanderAndTabCaptions();
		}

		/// <summary>
		/// Removes the viewing markers from every row of the exam list.
		/// </summary>
		public void ClearViewMarkers()
		{
			ExamListControl.ClearViewingMarkers();
		}
		/// <summary>
		/// Marks the studies in the list which are already open for viewing
		/// </summary>
		public void MarkItemsInView()
		{
			// Open studies are marked viewable first, then the currently visible ones are marked
			// in view.
			foreach (IWorkListItem item in studyListModel.OpenStudies)
			{
				MarkItemViewable(item, true);
			}

			foreach (IWorkListItem item in studyListModel.VisibleStudies)
			{
				MarkItemInView(item, true);
			}
		}

		public void MarkItemInView(IWorkListItem item, bool inView)
		{
            ExamListControl.UpdateItemsInView(item, inView); 
		}

		public void MarkItemViewable(IWorkListItem item, bool viewable)
		{
            ExamListControl.UpdateViewableItems(item, viewable);
		}

		#region Enterprise Study List Methods

		/// <summary>
		/// Ends an enterprise search. The label text uses the total gathered by
		/// EnterpriseStudyCount, which is then reset, so the next search starts from zero. For
		/// example, calls adding 3 and then 2 give a label with "5". The error icon shows only when
		/// enterprise is enabled. The label is switched to Find and redrawn at once only when the
		/// status is NotReady or the search was neither automatic nor user-initiated; otherwise the
		/// next StopSearch redraws it.
		/// </summary>
		public void EnterpriseSearchStatus(ArrayList enterpriseCommands, bool errorsOccurred)
		{
            this.autoSearch = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaAutoSearchEnterpriseForStudies", false, false); ;
			this.displayError = false;
            this.enterpriseCommandList = enterpriseCommands;

			if (this.enterpriseStudyCount > 0)
			{
				this.labelBlahEnterpriseStudies.Text = LR.GetString("LR_BLAH_RESULTS_FOUND_IN_ENTERPRISE", this.enterpriseStudyCount.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				this.labelBlahEnterpriseStudies.Text = LR.GetString("LR_NO_RESULTS_FOUND_IN_ENTERPRISE");
			}

            this.enterpriseStudyCount = 0;

			if (errorsOccurred && enterpriseEnabled)
			{
                this.displayError = true;
				this.picSearchCompletedErrors.Visible = true;
				this.picSearchCompleted.Visible = false;
			}

            if (this.enterpriseLabelStatus == LabelStatus.NotReady || (!this.autoSearch && !this.initiatedEnterpriseSearch))
            {
                this.enterpriseLabelStatus = LabelStatus.Find;
                applyAppropriateLabel(false);
            }

            // Cleared last so the decision above still sees whether the user started this search.
            this.initiatedEnterpriseSearch = false;
		}

		/// <summary>
		/// Adds to the running total, so counts from several sources accumulate until
		/// EnterpriseSearchStatus consumes them.
		/// </summary>
		public void EnterpriseStudyCount(int enterpriseStudies)
		{
			this.enterpriseStudyCount += enterpriseStudies;
		}
		#endregion Enterprise Study List Methods

		/// <summary>
		/// Returns a new empty list once the exam list is gone, for example after ShutDown.
		/// </summary>
		public List<StudyListItem> GetAllItems()
		{
			if (examListControl != null)
			{
				return examListControl.GetAllItems();
			}

			return new List<StudyListItem>();
		}

		/// <summary>
		/// Reselects the current study in the grid when the exam list still exists.
		/// </summary>
		public void SetSelection()
		{
			if(examListControl != null)
            {
                examListControl.SelectCurrentStudy();
			}
		}

        /// <summary>
        /// Reapplies row styles to the exam list.
        /// </summary>
        public void UpdateRowStyles()
        {
            examListControl.UpdateStudyListRowStyles();
        }

        /// <summary>
        /// Passes the changed selection of studies in view on to the exam list.
        /// </summary>
        public void SelectedStudiesInViewChanged(SelectedStudiesInViewChangedEvent eventArgs)
        {
            ExamListControl.UpdateSelectedStudiesInView(eventArgs);
        }
	}
}
