/*
 * Shows a patient's studies in a tabbed panel: a radiology tab holds an exam list grid and
 * enterprise-search status controls, and an optional teaching-files tab hosts an embedded child
 * view. The attached ExamSelectorModel drives the view. Its ModelChanged event rebinds the grid,
 * updates the prior-studies filter button and the captions, and restores the selection to the
 * shown study, while StartSearch and StopSearch switch the search indicators through
 * applyAppropriateLabel. Clicks in the grid and tab changes become application events fired
 * through Controller, and enterprise re-queries go out through the requerySources and
 * refreshEnterpriseStudyList events. Enterprise label state persists across calls in
 * enterpriseLabelStatus, _initiatedEnterpriseSearch and a running study count. Initialize must run
 * only after Model is attached, because it casts Model and reads StudyListLoaded from it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using log4net;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using System.Resources;
using ZenlaDex.Framework;
using Crownwood.Magic.Controls;
using ZenlaDex.User.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.DataGrid;
using ZenlaDex.Enterprise;
using ZenlaDex.Clinical.Data;
using Crownwood.Magic.Win32;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Choose exam and, if multiple images series, series from a dynamically generated list.
    /// Usage: n.a.
    /// </summary>
    public class ExamSelectorView : BaseTaControlView, IXPanderContent
    {
        public const string ViewId = "ExamSelector";
        /// <summary>
        /// EmbedChildView matches this id to decide that a child view goes into the teaching-files
        /// tab.
        /// </summary>
        public const string c_childViewId_TeachFileSelector = "TeachFileSelector";

        private ExamSelectorModel examSelectorModel;
        private Crownwood.Magic.Controls.TabControl _tabControl1;
        private Crownwood.Magic.Controls.TabPage _tabPageRadiology;
        private Crownwood.Magic.Controls.TabPage _tabPageTeachingFiles;

        private ExamListControl _examListControl;

        /// <summary>
        /// The patient shown before the latest model change. ModelChanged compares it with the
        /// model's ShownPatientId, and isGlobalPatient and UpdateExams read it.
        /// </summary>
        PatientIdentifier _currentPatientId = null;

        public event ResizeRequestEventHandler ResizeRequest;
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;

        /// <summary>
        /// Raised from the status dialog's RetryAll choice with the current enterprise command
        /// list.
        /// </summary>
        public delegate void RequerySourcesHandler(ArrayList commands);
        public event RequerySourcesHandler requerySources;

        /// <summary>
        /// Raised when the find link is clicked or when the status dialog returns FindPrior.
        /// </summary>
        public delegate void RefreshEnterpriseStudyListHandler();
        public event RefreshEnterpriseStudyListHandler refreshEnterpriseStudyList;

        /// <summary>
        /// NotReady means no enterprise label has been chosen yet, Find lets the find link show,
        /// and Count shows the result-count label in place of the link.
        /// </summary>
        private enum LabelStatus {NotReady, Count, Find};
        private PictureBox _picSearching;
        private PictureBox _picSearchCompleted;
        private PictureBox _picSearchCompletedErrors;
        private LinkLabel _linkFindEnterpriseStudies;
        private Label _labelBlahEnterpriseStudies;

        /// <summary>
        /// Passed as the StudyLockJustEngaged flag: true only from LockButtonPressed, false for
        /// plain selection changes.
        /// </summary>
        static readonly bool STUDY_LOCK_JUST_ENGAGED     = true;
        static readonly bool STUDY_LOCK_NOT_JUST_ENGAGED = false;
        
        private bool _isVisible = false;
        /// <summary>
        /// Summed by EnterpriseStudyCount until EnterpriseSearchStatus writes it into the label and
        /// resets it to zero.
        /// </summary>
        private int _enterpriseStudyCount = 0;
        /// <summary>
        /// Set when the user starts an enterprise search from the link or the dialog. The next
        /// StartSearch reads it, and EnterpriseSearchStatus clears it.
        /// </summary>
        private bool _initiatedEnterpriseSearch = false;
        /// <summary>
        /// Stays false until Initialize computes it, so the enterprise controls remain hidden
        /// before then.
        /// </summary>
        private bool _enterpriseEnabled = false;
        private CooperButton _filterButton;
        private CustomToolTip ttTip;
        /// <summary>
        /// Starts true when InitializeComponent creates the filter button, so a new view opens with
        /// the filter applied.
        /// </summary>
        private bool _filtered = false;

        private LabelStatus enterpriseLabelStatus = LabelStatus.NotReady;
        /// <summary>
        /// Replaced on each EnterpriseSearchStatus call, then handed to the status dialog and to
        /// requerySources.
        /// </summary>
        ArrayList _enterpriseCommandList = new ArrayList();
        
        /// <summary>
        /// Kept so that ModelChanged can re-mark current and prior studies after it rebinds the
        /// grid.
        /// </summary>
        private PacsStudy currentStudy = null;
        /// <summary>
        /// Chooses which completed icon applyAppropriateLabel shows: the error icon when true, the
        /// plain one when false.
        /// </summary>
        private bool displayError = false;
        /// <summary>
        /// Refreshed from user preferences on each EnterpriseSearchStatus call.
        /// </summary>
        bool autoSearch = false;
        /// <summary>
        /// Read once when the field initializes and used to pick fonts for this screen.
        /// </summary>
        private int _screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
        
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.ExamSelectorView");

        #region Constructors and Disposer

        public ExamSelectorView()
        {
            // The view registers itself before its controls exist, so the registry holds this
            // instance even while construction is still running.
            Views.ViewRegistry.Instance.ExamSelectorView = this;

            InitializeComponent();

            // The teaching-files page is removed unless the user is authorized and the site's
            // teaching-file setting matches. The page object stays in its field, so caption
            // updates and ShutDown still reach it.
            if ( (!LoginSessionManager.IsAuthorized ("ZENLADEX.PACS_CLIENT.TEACHING_FILES")) ||
                 (ApplicationConfiguration.Current.SiteInformation.TeachingFile != TeachingFiles.IMPAX))
            {
                _tabControl1.TabPages.Remove(_tabPageTeachingFiles);
            }
        }
        
        #endregion

        #region Initialization

        /// <summary>
        /// Casts Model into examSelectorModel, applies fonts and colors, sets the captions,
        /// prepares the grid, and decides whether enterprise features are on.
        /// </summary>
        public override bool Initialize()
        {
            examSelectorModel = (ExamSelectorModel)Model;
            Font = GuiFonts.NormalRegular(_screenIndex);
            _tabControl1.BackColor = CooperColors.Black;
            _tabControl1.ForeColor = CooperColors.Grey4;
            _tabControl1.TextColor = CooperColors.Grey4;
            _tabControl1.TextInactiveColor = CooperColors.Grey4;
            _tabControl1.Font = GuiFonts.NormalRegular(_screenIndex);
            
            UpdateXPanderAndTabCaptions();
     
            ExamListControl.InitialiseGui();
            // The grid's other two events are wired in InitializeComponent. ShutDown removes all
            // three.
            ExamListControl.ClickedOnGrid += new EventHandler(OnClickedOnExamListGrid);

            // Enterprise features need the site setting, a configured enterprise and the user's
            // permission, all together.
            _enterpriseEnabled = ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled &&
                                EnterpriseUtilities.IsEnterpriseConfigured &&
                                LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENTERPRISE_STUDY_LIST_ENABLE");
            
           return true;
         }

        /// <summary>
        /// Empties the control collections, detaches the handlers added in InitializeComponent and
        /// Initialize, disposes the tab control and grid, and nulls their fields. Methods that
        /// check ExamListControl for null do nothing after this.
        /// </summary>
        public override void ShutDown()        
        {
            base.ShutDown();

            Controls.Clear();
            if (_tabPageRadiology != null)
            {
                _tabPageRadiology.Controls.Clear();
                _tabPageRadiology = null;
            }
            if (_tabPageTeachingFiles != null)
            {
                _tabPageTeachingFiles.Controls.Clear();
                _tabPageTeachingFiles = null;
            }
            if (_tabControl1 != null)
            {
                // A new delegate to the same method on the same instance compares equal to the one
                // that was added, so this removes the original subscription.
                _tabControl1.SelectionChanged -= new EventHandler(OntabControlSelectionChanged);
                _tabControl1.TabPages.Clear();
                _tabControl1.Dispose();
                _tabControl1 = null;
            }
            if (ExamListControl != null)
            {
                ExamListControl.ClickedOnGrid -= new EventHandler(OnClickedOnExamListGrid);
                ExamListControl.ExamListAction -= new ExamListControl.ExamButtonEventHandler(examListControl_ExamButtonClicked);
                ExamListControl.SelectedStudyListItemChanged -= new ExamListControl.StudyListEventHandler(examListControl_SelectedExamChanged);
                ExamListControl.Cleanup();
                ExamListControl.Dispose();
                ExamListControl = null;
            }
         
            if (_picSearchCompleted != null)
            {
                _picSearchCompleted.MouseHover -= new EventHandler(_picSearchCompletedErrors_MouseHover);
                _picSearchCompleted.MouseLeave -= new EventHandler(_picSearchCompletedErrors_MouseLeave);
                _picSearchCompleted.Click -= new EventHandler(_picSearchCompletedErrors_Click);
            }

            if (_picSearchCompletedErrors != null)
            {
                _picSearchCompletedErrors.MouseHover -= new EventHandler(_picSearchCompletedErrors_MouseHover);
                _picSearchCompletedErrors.MouseLeave -= new EventHandler(_picSearchCompletedErrors_MouseLeave);
                _picSearchCompletedErrors.Click -= new EventHandler(_picSearchCompletedErrors_Click);
            }
         
            // Drops every subscriber to the caption event.
            XpanderCaptionRequest = null;
            }

        /// <summary>
        /// Disposes the bitmaps held by the three picture boxes and the tooltip, then lets the base
        /// class dispose the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (_picSearching != null && _picSearching.Image != null)
            {
                _picSearching.Image.Dispose();
                _picSearching.Image = null;
            }

            if (_picSearchCompleted != null && _picSearchCompleted.Image != null)
            {
                _picSearchCompleted.Image.Dispose();
                _picSearchCompleted.Image = null;
            }

            if (_picSearchCompletedErrors != null && _picSearchCompletedErrors.Image != null)
            {
                _picSearchCompletedErrors.Image.Dispose();
                _picSearchCompletedErrors.Image = null;
            }

            if (ttTip != null)
            {
                ttTip.Dispose();
                ttTip = null;
            }
            
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the controls. The filter button exists only when RIS parameters are present and
        /// LimitPriorStudiesOQL is not "-", and its presence shifts the search icons 10 px right:
        /// the spinner goes to x 30 instead of 20, the completed icons to 45 instead of 35. The two
        /// completed icons share one spot, as do the find link and the count label at x 60, so each
        /// pair is shown one at a time. The link's single Links entry spans its whole text, so all
        /// of the text is clickable.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExamSelectorView));
            this._tabControl1 = new Crownwood.Magic.Controls.TabControl();
            this._tabPageRadiology = new Crownwood.Magic.Controls.TabPage();
            this._picSearching = new PictureBox();
            this._picSearchCompleted = new PictureBox();
            this._picSearchCompletedErrors = new PictureBox();
            this.ExamListControl = new ExamListControl();
            this._tabPageTeachingFiles = new Crownwood.Magic.Controls.TabPage();
            this._linkFindEnterpriseStudies = new LinkLabel();
            this._labelBlahEnterpriseStudies = new Label();
            this._tabPageRadiology.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl1
            // 
            this._tabControl1.BackColor = System.Drawing.Color.Black;
            this._tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this._tabControl1.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this._tabControl1.InsetBorderPagesOnly = true;
            this._tabControl1.Location = new System.Drawing.Point(0, 0);
            this._tabControl1.Name = "_tabControl1";
            this._tabControl1.PositionTop = true;
            this._tabControl1.SelectedIndex = 0;
            this._tabControl1.SelectedTab = this._tabPageRadiology;
            this._tabControl1.Size = new System.Drawing.Size(344, 456);
            this._tabControl1.Style = Crownwood.Magic.Common.VisualStyle.Plain;
            this._tabControl1.TabIndex = 1;
            this._tabControl1.BoldSelectedPage = true;
            this._tabControl1.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
            this._tabPageRadiology,
			this._tabPageTeachingFiles});

            this._tabControl1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this._tabControl1.TextInactiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this._tabControl1.SelectionChanged += new EventHandler(OntabControlSelectionChanged);
            // 
            // _tabPageRadiology
            // 
            this._tabPageRadiology.Controls.Add(this._linkFindEnterpriseStudies);
            this._tabPageRadiology.Controls.Add(this._labelBlahEnterpriseStudies);
            this._tabPageRadiology.Controls.Add(this._picSearching);
            this._tabPageRadiology.Controls.Add(this._picSearchCompleted);
            this._tabPageRadiology.Controls.Add(this._picSearchCompletedErrors);
            this._tabPageRadiology.Controls.Add(this.ExamListControl);
            this._tabPageRadiology.Location = new System.Drawing.Point(0, 0);
            this._tabPageRadiology.Name = "_tabPageRadiology";
            this._tabPageRadiology.Size = new System.Drawing.Size(345, 427);
            this._tabPageRadiology.TabIndex = 0;
            this._tabPageRadiology.Title = "*Radiology";

            if (TaskData.Instance.RisParameters != null &&
                TaskData.Instance.RisServerParameters.LimitPriorStudiesOQL != "-") //Disable filter if there is no limit
            {
                _filterButton = new CooperButton();
                _filterButton.Size = new System.Drawing.Size(24, 24);
                _filterButton.FlatStyle = FlatStyle.Flat;
                _filterButton.TheImage = ImpaxGraphics.GetBitmap("BMP_filter_applied.bmp", Color.Cyan);
                _filterButton.Location = new System.Drawing.Point(5, 0);
                _filterButton.Click += new System.EventHandler(FilterButtonClicked);
                ttTip = new CustomToolTip(ToolTipType.Normal);
                ttTip.SetBalloonText(_filterButton, _filterButton.Handle, ZenlaDex.LanguageResources.LR.GetString("LR_REMOVE_FILTER"));
                _filterButton.Visible = true;
                _filterButton.Enabled = true;
                _filtered = true;
                this._tabPageRadiology.Controls.Add(_filterButton);
            }

            // 
            // picSearching
            // 
            this._picSearching.Image = ((System.Drawing.Image)(resources.GetObject("picSearching.Image")));
            this._picSearching.Location = new System.Drawing.Point(_filterButton == null? 20 : 30, -8);
            this._picSearching.Name = "_picSearching";
            this._picSearching.Size = new System.Drawing.Size(42, 32);
            this._picSearching.TabIndex = 1;
            this._picSearching.TabStop = false;
            this._picSearching.Visible = false;
            // 
            // picSearchCompleted
            // 
            this._picSearchCompleted.Image = ImpaxGraphics.GetBitmap("BMP_find_multisite.bmp", Color.Cyan);
            this._picSearchCompleted.Location = new System.Drawing.Point(_filterButton == null? 35 : 45, 0);
            this._picSearchCompleted.Name = "_picSearchCompleted";
            this._picSearchCompleted.Size = new System.Drawing.Size(22, 22);
            this._picSearchCompleted.TabIndex = 1;
            this._picSearchCompleted.TabStop = false;
            this._picSearchCompleted.Visible = false;
            this._picSearchCompleted.MouseHover += new System.EventHandler(_picSearchCompletedErrors_MouseHover);
            this._picSearchCompleted.MouseLeave += new System.EventHandler(_picSearchCompletedErrors_MouseLeave);
            this._picSearchCompleted.Click += new System.EventHandler(_picSearchCompletedErrors_Click);
            // 
            // picSearchCompletedErrors
            // 
            this._picSearchCompletedErrors.Image = ImpaxGraphics.GetBitmap("BMP_Exclamation.bmp", Color.Cyan);
            this._picSearchCompletedErrors.Location = new System.Drawing.Point(_filterButton == null? 35 : 45, 0);
            this._picSearchCompletedErrors.Name = "_picSearchCompletedErrors";
            this._picSearchCompletedErrors.Size = new System.Drawing.Size(22, 22);
            this._picSearchCompletedErrors.TabIndex = 1;
            this._picSearchCompletedErrors.TabStop = false;
            this._picSearchCompletedErrors.Visible = false;
            this._picSearchCompletedErrors.MouseHover += new System.EventHandler(_picSearchCompletedErrors_MouseHover);
            this._picSearchCompletedErrors.MouseLeave += new System.EventHandler(_picSearchCompletedErrors_MouseLeave);
            this._picSearchCompletedErrors.Click += new System.EventHandler(_picSearchCompletedErrors_Click);
            // 
            // _examListControl
            // 
            this.ExamListControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.ExamListControl.Location = new System.Drawing.Point(4, 26);
            this.ExamListControl.Name = "_examListControl";
            this.ExamListControl.Size = new System.Drawing.Size(336, 400);
            this.ExamListControl.TabIndex = 0;
            this.ExamListControl.ExamListAction += new ExamListControl.ExamButtonEventHandler(examListControl_ExamButtonClicked);
            this.ExamListControl.SelectedStudyListItemChanged += new ExamListControl.StudyListEventHandler(examListControl_SelectedExamChanged);
            // 
            // _tabPageTeachingFiles
            // 
            this._tabPageTeachingFiles.Location = new System.Drawing.Point(0, 0);
            this._tabPageTeachingFiles.Name = "_tabPageTeachingFiles";
            this._tabPageTeachingFiles.Selected = false;
            this._tabPageTeachingFiles.Size = new System.Drawing.Size(345, 427);
            this._tabPageTeachingFiles.TabIndex = 1;
            this._tabPageTeachingFiles.Title = "_tabPageTeachingFiles";
            //
            //_linkFindEnterpriseStudies
            //
            this._linkFindEnterpriseStudies.Location = new System.Drawing.Point(60, 0);
            this._linkFindEnterpriseStudies.Name = "_linkFindEnterpriseStudies";
            this._linkFindEnterpriseStudies.Text = LR.GetString("LR_FIND_ENTERPRISE_STUDIES");
            this._linkFindEnterpriseStudies.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._linkFindEnterpriseStudies.Visible = false;

            this._linkFindEnterpriseStudies.AutoSize = true;
            this._linkFindEnterpriseStudies.DisabledLinkColor = ZenlaDex.Framework.GuiColors.TextareaText;
            this._linkFindEnterpriseStudies.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this._linkFindEnterpriseStudies.LinkColor = ZenlaDex.Framework.GuiColors.TextareaTextEditingActive;
            this._linkFindEnterpriseStudies.VisitedLinkColor = ZenlaDex.Framework.GuiColors.TextareaTextTitle;
            this._linkFindEnterpriseStudies.ActiveLinkColor = ZenlaDex.Framework.GuiColors.TextareaTextTitle;

            this._linkFindEnterpriseStudies.TabStop = true;
            this._linkFindEnterpriseStudies.Links.Add(0, _linkFindEnterpriseStudies.Text.Length);
            this._linkFindEnterpriseStudies.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkFindEnterpriseStudies_LinkClicked);
            
            //
            //_labelBlahEnterpriseStudies
            //
            this._labelBlahEnterpriseStudies.Location = new System.Drawing.Point(60, 0);
            this._labelBlahEnterpriseStudies.Name = "_labelBlahEnterpriseStudies";
            this._labelBlahEnterpriseStudies.Text = LR.GetString("LR_BLAH_RESULTS_FOUND_IN_ENTERPRISE", "99");
            this._labelBlahEnterpriseStudies.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelBlahEnterpriseStudies.Visible = false;

            this._labelBlahEnterpriseStudies.AutoSize = true;
            this._labelBlahEnterpriseStudies.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            this._labelBlahEnterpriseStudies.TabStop = false;
            // 
            // ExamSelectorView
            // 
            this.Controls.Add(this._tabControl1);
            this.Name = "ExamSelectorView";
            this.Size = new System.Drawing.Size(344, 456);
            this._tabPageRadiology.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region MVCE

        /// <summary>
        /// Subscribes to the model's three events before letting the base class finish attaching.
        /// </summary>
        protected override void OnModelAttached()
        {
            (Model as ExamSelectorModel).ModelChanged += ExamSelectorView_ModelChanged;
            (Model as ExamSelectorModel).StartSearch += ExamSelectorView_StartSearch;
            (Model as ExamSelectorModel).StopSearch += ExamSelectorView_StopSearch;
            base.OnModelAttached();
        }

        /// <summary>
        /// Toggles the filter, stores it in TaskData and re-requests current and prior studies. Any
        /// exception is logged and not rethrown, so the flipped flag remains even if the request
        /// fails.
        /// </summary>
        protected void FilterButtonClicked(object sender, EventArgs e)
        {
            try
            {

                    _filtered = !_filtered;
                    TaskData.Instance.FilterPriorStudies = _filtered;
                    TaskData.Instance.RequestCurrentAndPriorStudiesEnterprise();

             }
            catch (Exception ex)
            {
                log.Error("Failed to sync request", ex);
            }

        }
        #endregion

        #region Resizing

        /// <summary>
        /// The smallest height the expander may give this content.
        /// </summary>
        int IXPanderContent.MinHeight {
            get {
                return 28; } }

        /// <summary>
        /// A large cap on the expander height.
        /// </summary>
        int IXPanderContent.MaxHeight {
            get {
                return 10000; } }
        #endregion
        #region Resizing

        /// <summary>
        /// The getter reports TeachingFile only when that page is selected and RegularStudy
        /// otherwise. The setter selects the radiology page for any value other than TeachingFile.
        /// </summary>
        public ViewSchemas ActiveTab
        {
            get
            {
                if (_tabControl1.SelectedTab == _tabPageTeachingFiles)
                {
                    return ViewSchemas.TeachingFile;
                }
                return ViewSchemas.RegularStudy;
            }
            set
            {
                if (value == ViewSchemas.TeachingFile)
                {
                    _tabControl1.SelectedTab = _tabPageTeachingFiles;
                }
                else
                {
                    _tabControl1.SelectedTab = _tabPageRadiology;
                }
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// Write-only, and passed straight on to the grid.
        /// </summary>
        public bool StudyInSyncWithDisplay
        {
            set { ExamListControl.StudyInSyncWithDisplay = value; }
        }

        /// <summary>
        /// Asks for a sub caption only, never a main caption. The sub caption stays empty until the
        /// study list has loaded.
        /// </summary>
        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
        {
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = true;
            subCaption = GetSubCaptionForXPander();
        }

        #endregion

        #region SelectionChanges

        /// <summary>
        /// Any selection other than the teaching-files page, including no page at all, is reported
        /// as CurrentAndPriorStudies.
        /// </summary>
        private void OntabControlSelectionChanged(object sender, EventArgs e)
        {
            StudyListTabChangedTaAEA.Tab selectedTab;
            if (_tabControl1.SelectedTab == _tabPageRadiology)
            {
                selectedTab = StudyListTabChangedTaAEA.Tab.CurrentAndPriorStudies;
            }
            else if (_tabControl1.SelectedTab == _tabPageTeachingFiles)
            {
                selectedTab = StudyListTabChangedTaAEA.Tab.TeachingFiles;
            }
            else
            {
                selectedTab = StudyListTabChangedTaAEA.Tab.CurrentAndPriorStudies;
            }
            Controller.FireApplicationEvent(Controller, new StudyListTabChangedTaAEA(selectedTab) );
        }
        #endregion

        #region CaptionGeneration

        /// <summary>
        /// Raises the caption event if anyone subscribes, then retitles both tabs. Until the list
        /// loads, the radiology tab shows the localized default title, and after that the grid
        /// supplies the title. Initialize, ModelChanged and UpdateExams call this.
        /// </summary>
        private void UpdateXPanderAndTabCaptions()
        {
            string subCaption = GetSubCaptionForXPander();


            if (XpanderCaptionRequest != null)
                XpanderCaptionRequest(this, new XpanderCaptionRequestEventArgs(subCaption));

            if (!examSelectorModel.StudyListLoaded)
            {
                _tabPageRadiology.Title = LR.GetString("LR_RADIOLOGY");
            }
            else
            {
                _tabPageRadiology.Title = ExamListControl.GetCaptionForTab();
            }

            _tabPageTeachingFiles.Title = LR.GetString("LR_TEACHING_FILES");
        }

        /// <summary>
        /// Returns an empty string until the study list has loaded, so the grid is only asked once
        /// it holds data.
        /// </summary>
        private string GetSubCaptionForXPander()
        {
            if (!examSelectorModel.StudyListLoaded)
            {
                return "";
            }

            return ExamListControl.GetSubCaptionForXPander();
        }

        #endregion

        #region GUI

        /// <summary>
        /// Forwards any click on the grid as an application event, with no item attached.
        /// </summary>
        private void OnClickedOnExamListGrid(object sender, EventArgs e)
        {
            Controller.FireApplicationEvent(Controller, new StudyListClickedTaAEA());
        }
        /// <summary>
        /// While a search runs, only the spinner shows. If enterprise is enabled and the search was
        /// started by the user, or by autoSearch while the status is Find, the link and label hide
        /// and the status becomes Count. When the search stops, the correct completed icon shows.
        /// For a global patient, or a site that constrains by patient id, the count label shows if
        /// the status is Count; otherwise the link shows and the status resets to NotReady.
        /// Example: link click, then StartSearch sets Count, then StopSearch shows the count label.
        /// </summary>
        private void applyAppropriateLabel(bool activelySearching)
        {
            string loc = "applyAppropriateLabel(): "; 
            if (activelySearching)
            {
                _picSearching.Visible = true;
                _picSearchCompleted.Visible = false;
                _picSearchCompletedErrors.Visible = false;
                if (_enterpriseEnabled)
                {
                    if ((autoSearch && (enterpriseLabelStatus == LabelStatus.Find)) || 
                            _initiatedEnterpriseSearch)
                    {
                        _linkFindEnterpriseStudies.Visible = false;
                        _labelBlahEnterpriseStudies.Visible = false;
                        log.Debug(loc + (" setting LabelStatus to Count"));
                        enterpriseLabelStatus = LabelStatus.Count;
                    }
                }
               // Repaints right away so the spinner appears before the search work continues.
               Refresh();
            }
            else
            {
                _picSearching.Visible = false;
                _picSearchCompleted.Visible = !displayError;
                _picSearchCompletedErrors.Visible = displayError;
                if (_enterpriseEnabled &&
                    (isGlobalPatient() || ApplicationConfiguration.Current.SiteInformation.StudyListConstrainsByPatientID))
                {
                    _linkFindEnterpriseStudies.Visible = true;
                    if (enterpriseLabelStatus == LabelStatus.Count)
                    {
                        _labelBlahEnterpriseStudies.Visible = true;
                        _linkFindEnterpriseStudies.Visible = false;
                    }
                    else
                    {
                        enterpriseLabelStatus = LabelStatus.NotReady;
                    }
                }
                else
                {
                    // Without enterprise, or for a patient that qualifies for neither condition,
                    // all four enterprise indicators are hidden, including the completed icons set
                    // just above.
                    _labelBlahEnterpriseStudies.Visible = false;
                    _linkFindEnterpriseStudies.Visible = false;
                    _picSearchCompleted.Visible = false;
                    _picSearchCompletedErrors.Visible = false;
                }
            }
        }

        /// <summary>
        /// True only when a patient is known and its global id has non-blank text. An id of just
        /// spaces counts as not global.
        /// </summary>
        private bool isGlobalPatient()
        {
            if (_currentPatientId == null)
                return false;
            if (_currentPatientId.GlobalPatientId == null)
                return false;
            return (_currentPatientId.GlobalPatientId.Trim().Length > 0);
        }
        
        /// <summary>
        /// Both completed icons share this handler, so each shows a hand cursor to signal it can be
        /// clicked.
        /// </summary>
        private void _picSearchCompletedErrors_MouseHover(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void _picSearchCompletedErrors_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// Opens the status dialog modally with the command list and the error flag, and reads the
        /// result before disposing the dialog. RetryAll re-queries those commands, FindPrior
        /// refreshes the enterprise list, and any other result does nothing. The initiated flag is
        /// set first, so the search that follows switches the label to Count.
        /// </summary>
        private void _picSearchCompletedErrors_Click(object sender, EventArgs e)
        {
            SearchStatusDialog dialog = new SearchStatusDialog(_enterpriseCommandList,
                                                                                                         true,
                                                                                                         displayError);
            this.BringToFront();
            dialog.ShowDialog(this);
            ZenlaDex.Framework.SearchStatusDialogResult statusDialogResult = dialog.StatusDialogResult;
            dialog.Dispose();
            switch (statusDialogResult)
            {
                    case ZenlaDex.Framework.SearchStatusDialogResult.RetryAll:
                        _initiatedEnterpriseSearch = true;
                        if (requerySources != null)
                            requerySources(_enterpriseCommandList);
                        break;
                    case ZenlaDex.Framework.SearchStatusDialogResult.FindPrior:
                        _initiatedEnterpriseSearch = true;
                        if (refreshEnterpriseStudyList != null)
                            refreshEnterpriseStudyList();
                        break;

                default:
                    break;
            }
             
        }
       
        /// <summary>
        /// The filter becomes applied when it already was, or when a known previous patient differs
        /// from the model's patient. Otherwise the filter icon shows with the button disabled.
        /// Example: the user removes the filter, and a change for the same patient leaves the
        /// button disabled; a change to another patient applies the filter again.
        /// </summary>
        private void ExamSelectorView_ModelChanged(object sender, EventArgs e)
        {
            ExamSelectorModel model = (ExamSelectorModel) Model;
            PatientIdentifier modelPatientId = model.ShownPatientId;
            if (_filterButton != null)
            {
                if (_filtered || (_currentPatientId != null && _currentPatientId.CompareTo(modelPatientId) != 0))
                {
                        _filterButton.TheImage = ImpaxGraphics.GetBitmap("BMP_filter_applied.bmp", Color.Cyan);
                        ttTip.SetBalloonText(_filterButton, _filterButton.Handle, LR.GetString("LR_REMOVE_FILTER"));
                        _filterButton.Enabled = true;
                        _filtered = true;
                }
                else
                {
                    _filterButton.TheImage = ImpaxGraphics.GetBitmap("BMP_filter.bmp", Color.Cyan);
                    ttTip.SetBalloonText(_filterButton, _filterButton.Handle, LR.GetString("LR_FILTER"));
                    _filterButton.Enabled = false;
                }
              
                _filterButton.Refresh();
                TaskData.Instance.FilterPriorStudies = _filtered;
            }

            // This must come after the filter check, because that check compares against the
            // previous patient.
            _currentPatientId = modelPatientId;
            // With no studies, the grid is cleared and every search indicator is hidden.
            if (model.Studies == null)
            {
                log.Debug("ExamSelectorView_ModelChanged(): Studies in ExamSelectorModel are NULL.  Calling ClearData on grid");
                ExamListControl.ClearData();
                _linkFindEnterpriseStudies.Visible = false;
                _labelBlahEnterpriseStudies.Visible = false;
                _picSearching.Visible = false;
                _picSearchCompleted.Visible = false;
                _picSearchCompletedErrors.Visible = false;
            }
            else
            {
                log.Debug("ExamSelectorView_ModelChanged(): Studies in ExamSelectorModel are not null.  Calling Databind on grid with new studies");
                // After rebinding, the open and visible markers and the current-and-prior marking
                // are applied again, using the study remembered from IdentifyCurrentAndPriors.
                ExamListControl.Databind(model.Studies, false, modelPatientId);
                MarkItemsInView();
                IdentifyCurrentAndPriors(currentStudy);
            }

            UpdateXPanderAndTabCaptions();
            // Selects the study the task shows if its id is known, and clears the selection
            // otherwise.
            if (model.TaskData != null && 
                   model.TaskData.ShownStudyId != null && 
                   model.TaskData.ShownStudyId.IdText != null)
            {
                ExamListControl.SetSelected(model.TaskData.ShownStudyId.IdText);
            }
            else
            {
                log.Debug("ExamSelectorView_ModelChanged(): calling _examListControl.ClearSelection()");
                ExamListControl.ClearSelection();
            }
        }

        /// <summary>
        /// A report item always opens the report. Otherwise the button state maps to open, close or
        /// add image, and any other state fires nothing. The lock flag from the grid is passed on
        /// unchanged.
        /// </summary>
        private void examListControl_ExamButtonClicked(object sender, ExamListControl.ExamButtonEventArgs eventArgs)
        {
            StudyListItem studyListItem = eventArgs.StudyListItem as StudyListItem;
            if (studyListItem == null) 
            { 
                log.Error("examListControl_ExamButtonClicked(): StudyListItem is null");
                return;
            }
            if (studyListItem.IsReport)
            {
                Controller.FireApplicationEvent(Controller, new StudyListActionEventArgs(studyListItem, StudyListAction.OpenReport, eventArgs.StudyLockJustEngaged));
            }
            else
            {
                switch (eventArgs.IsPushed)
                {
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.StartViewer:
                        Controller.FireApplicationEvent(Controller, new StudyListActionEventArgs(studyListItem, StudyListAction.OpenImage, eventArgs.StudyLockJustEngaged));
                        break;
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.CloseAll:
                        Controller.FireApplicationEvent(Controller, new StudyListActionEventArgs(studyListItem, StudyListAction.CloseImage, eventArgs.StudyLockJustEngaged));
                        break;
                    case WrappedDataGridButtonClickedEventArgs.ViewAction.Adding:
                        Controller.FireApplicationEvent(Controller, new StudyListActionEventArgs(studyListItem, StudyListAction.AddImage, eventArgs.StudyLockJustEngaged));
                        break;
                }
            }
        }
        
        /// <summary>
        /// Fires SelectStudy only for an item with a non-empty id. Otherwise, if a shown study is
        /// known, the grid selection goes back to it.
        /// </summary>
        private void examListControl_SelectedExamChanged(object sender, ExamListControl.StudyListEventArgs eventArgs)
        {
            StudyListItem studyListItem = eventArgs.StudyListItem as StudyListItem;
            IdType studyId = null;
            if (studyListItem != null && studyListItem.StudyInfo!= null)
            {
                studyId = studyListItem.StudyInfo.ID;
            }
            log.Debug("examListControl_SelectedExamChanged():  enter SelectedExamChanged id: " + (studyId != null ? studyId.IdText : null));
            if (studyId != null && studyId.IdText != null && studyId.IdText.Length > 0)
            {
                Controller.FireApplicationEvent(Controller, new StudyListActionEventArgs(studyListItem, StudyListAction.SelectStudy, STUDY_LOCK_NOT_JUST_ENGAGED));
            }
            else if (examSelectorModel.TaskData!=null && examSelectorModel.TaskData.ShownStudyId!=null)
            {
                ExamListControl.SetSelected(examSelectorModel.TaskData.ShownStudyId.IdText);
            }
            log.Debug("examListControl_SelectedExamChanged():  end SelectedExamChanged");
        }

        /// <summary>
        /// The initiated flag is set and the refresh raised only when someone subscribes. Without a
        /// subscriber, the click only marks the link visited.
        /// </summary>
        private void _linkFindEnterpriseStudies_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;
            if (refreshEnterpriseStudyList != null)
            {
                _initiatedEnterpriseSearch = true;
                refreshEnterpriseStudyList();
            }
        }
        /// <summary>
        /// Invalidating the tab control makes the tab header repaint along with the changed
        /// indicators.
        /// </summary>
        private void ExamSelectorView_StartSearch(object sender, EventArgs e)
        {
            applyAppropriateLabel(true);
            _tabControl1.Invalidate();
        }
        private void ExamSelectorView_StopSearch(object sender, EventArgs e)
        {
            applyAppropriateLabel(false);
            _tabControl1.Invalidate();
        }
        #endregion
        #region IViewResponder implementation

        /// <summary>
        /// Does nothing once ShutDown has nulled the grid.
        /// </summary>
        public void OnStudyAvailable(PacsStudy study)
        {
            if (ExamListControl != null)
                ExamListControl.OnStudyAvailable(study);
        }

        #endregion

        #region IEmbedder methods

        /// <summary>
        /// The teaching-file child is placed 5 px in from each edge and anchored on all sides, so
        /// it keeps that margin when resized. Example: a client area of 345 by 427 gives 335 by
        /// 417. Any other id goes to the base class.
        /// </summary>
        public override bool EmbedChildView(string childViewId, Control childView )
        {
            switch (childViewId)
            {
                case c_childViewId_TeachFileSelector:                 
                    _tabPageTeachingFiles.Controls.Add( childView );
                    childView.Dock = DockStyle.None;
                    childView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    childView.Location = new Point(5, 5);
                    Size size = _tabPageTeachingFiles.ClientSize;
                    size.Width -= 10;
                    size.Height -= 10;
                    childView.Size = size;
                    return true;
            }
            return base.EmbedChildView( childViewId, childView );
        }

        #endregion

        #region for upper GUI Control - Exams grid. 

        /// <summary>
        /// Unlike ModelChanged, this keeps the user's current grid selection across the rebind and
        /// uses the patient stored by the last model change.
        /// </summary>
        public void UpdateExams()
        {
            ExamSelectorModel model = (ExamSelectorModel)Model;
            if (model.Studies == null)
            {
                log.Debug("UpdateExams(): calling ClearData on exam list - clearing patient ID");
                ExamListControl.ClearData();
            }
            else
            {
                string shownItemId = ExamListControl.GetSelectedItem();
                ExamListControl.Databind(model.Studies, true, _currentPatientId);
                ExamListControl.SetSelected(shownItemId);
            }

            UpdateXPanderAndTabCaptions();
        }

        /// <summary>
        /// When updates are made to the item in the ownership table, this updates the corresponding item in the exam list.
        /// </summary>
        /// <param name="updatedItem"></param>
        /// <param name="status"></param>
        public void UpdateStudyStatus(IWorkListItem updatedItem, PacsStudyStatus status)
        {
            // Updates the open flag of the matching grid row.
            ExamListControl.UpdateStudyAttribute(updatedItem, StudyUpdateAttributes.UpdateIsOpenFlag, status);
        }

        /// <summary>
        /// when updates are made to the item in the ownership table, this updates
        /// the corresponding item in the exam list
        /// </summary>
        /// <param name="item"></param>
        /// <param name="priority"></param>
        public void UpdateStudyPriority(PacsStudy item, string priority)
        {
            // Updates the priority shown in the matching grid row.
            ExamListControl.UpdateStudyAttribute(item, StudyUpdateAttributes.Priority, priority);
        }

        public void RefreshRadiologist(PacsStudy item, string physician)
        {
            // Updates the reading physician shown in the matching grid row.
            ExamListControl.UpdateStudyAttribute(item, StudyUpdateAttributes.PhysicianReadingStudy, physician);    
        }
        /// <summary>
        /// Clears viewability and view flags on all 
        /// unviewable/in view, regardless of the last state.
        /// </summary>
        public void ClearViewMarkers()
        {
            // Skipped when the grid is gone.
            if (ExamListControl != null)
            {
                ExamListControl.ClearViewMarkers();
            }
        }

        /// <summary>
        /// Marks open studies as viewable, then visible studies as in view. It only sets markers;
        /// ClearViewMarkers is what removes them.
        /// </summary>
        public void MarkItemsInView()
        {
            foreach (IWorkListItem item in examSelectorModel.OpenStudies)
            {
                MarkItemViewable(item, true);
            }
            foreach (IWorkListItem item in examSelectorModel.VisibleStudies)
            {
                MarkItemInView(item, true);
            }
        }

        // mark the Item as in view in the ExamList
        //
        public void MarkItemInView(IWorkListItem item, bool inView)
        {
            if (ExamListControl != null)
            {
                ExamListControl.MarkItemInView(item, inView);
            }
        }

        public void MarkItemViewable(IWorkListItem item, bool viewable)
        {
            if (ExamListControl != null)
            {
                ExamListControl.MarkItemViewable(item, viewable);
            }
        }

        /// <summary>
        /// Stored so that a later ModelChanged can apply it again after rebinding.
        /// </summary>
        public void IdentifyCurrentAndPriors(PacsStudy parentStudy)
        {
            currentStudy = parentStudy;
            ExamListControl.IdentifyCurrentAndPriors(parentStudy);
        }

        /// <summary>
        /// Writes the accumulated count into the label, showing the count text when it is positive
        /// and the no-results text when it is zero, then resets the count. Example: counts of 3 and
        /// 2 give 5. Error icons change only when enterprise is enabled. If the status is NotReady,
        /// or the search was started neither automatically nor by the user, the status becomes Find
        /// and the labels are redrawn as not searching. Either way, the initiated flag ends
        /// cleared.
        /// </summary>
        public void EnterpriseSearchStatus(ArrayList enterpriseCommands, bool errorsOccurred)
        {
            autoSearch = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                      "TextAreaAutoSearchEnterpriseForStudies",
                                                                      false, false);
            displayError = false;
            _enterpriseCommandList = enterpriseCommands;
            if (_enterpriseStudyCount > 0)
                _labelBlahEnterpriseStudies.Text = LR.GetString("LR_BLAH_RESULTS_FOUND_IN_ENTERPRISE", _enterpriseStudyCount.ToString());
            else
                _labelBlahEnterpriseStudies.Text = LR.GetString("LR_NO_RESULTS_FOUND_IN_ENTERPRISE");
            _enterpriseStudyCount = 0;
            if (errorsOccurred && _enterpriseEnabled)
            {
                 displayError = true;
                 _picSearchCompletedErrors.Visible = errorsOccurred;
                _picSearchCompleted.Visible = !errorsOccurred;
            }
            if (enterpriseLabelStatus == LabelStatus.NotReady || 
                    ((!autoSearch) && (!_initiatedEnterpriseSearch)))
            {
                enterpriseLabelStatus = LabelStatus.Find;
                applyAppropriateLabel(false);
            }
            _initiatedEnterpriseSearch = false;
        }

        /// <summary>
        /// Adds to the running total. Call it for each source before EnterpriseSearchStatus
        /// consumes the total.
        /// </summary>
        public void EnterpriseStudyCount(int enterpriseStudies)
        {
            _enterpriseStudyCount += enterpriseStudies;
        }

        /// <summary>
        /// Loads a list of all open/visible studies in the Exam Selector View in an ArrayList
        /// and returns the ArrayList.  
        /// </summary>
        /// <returns>An ArrayList containing all the PacsStudy objects open/visible to this application.</returns>
        public ArrayList GetAllItems()
        {
            // Returns an empty list once the grid has been disposed.
            if (ExamListControl!= null)
            {
                return ExamListControl.GetAllItems();
            }

            return new ArrayList();
        }

        /// <summary>
        /// Only engaging the lock does anything. It then reactivates the current item with the
        /// just-engaged flag set.
        /// </summary>
        public void LockButtonPressed(bool locked)
        {
            if (locked && (ExamListControl != null))
            {
                ExamListControl.ActivateCurrentItem(STUDY_LOCK_JUST_ENGAGED);
            }
        }
        
        /// <summary>
        /// InitializeComponent and ShutDown assign the grid through this property.
        /// </summary>
        public ExamListControl ExamListControl
        {
            get { return _examListControl; }
            set { _examListControl = value; }
        }

        /// <summary>
        /// Calls SetSelected only when the grid's selection differs from the shown study's id.
        /// </summary>
        public void SetSelection()
        {
            if (examSelectorModel!=null && examSelectorModel.TaskData!=null && examSelectorModel.TaskData.ShownStudyId!=null)
            {
                string sel = ExamListControl.GetSelectedItem();
                if (sel != examSelectorModel.TaskData.ShownStudyId.IdText)
                {
                    ExamListControl.SetSelected(examSelectorModel.TaskData.ShownStudyId.IdText);
                }
            }
        }
        #endregion
    }
}
