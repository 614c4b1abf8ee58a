/*
 * Shows the pre-study description for the study on screen as a tab control. Its first, fixed tab
 * holds a FormViewerControl bound to the PreStudyModel, and further attachment tabs are rebuilt
 * through AttachmentTabHelpers whenever the shown order changes. Initialize must run once the
 * model is set, and OnModelAttached subscribes to ModelChanged. Each model change then rebuilds a
 * strip of shortcut buttons for external applications, refreshes the form viewer, swaps the
 * attachment tabs and raises XpanderCaptionRequest with a new sub-caption. Shortcut clicks find or
 * start a process from a list of candidate names, pass a key through QDlink and bring that window
 * forward. Tab clicks and attachment-viewer resize requests become ResizeRequest events that only
 * ever ask for more height, and ShutDown undoes the hookups.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

//Non IDISP Namespaces
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.GraphicsResources;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.ViewConfiguration;

using log4net;

using Crownwood.Magic.Controls;
using Crownwood.Magic.Collections;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.Clinical.Data;

using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// This is the view class for the PreStudy Description
    /// technically this prestudy description:
    /// includes tabcontrol1 with main tabpage for description plus tabpages for every attachmenst set
    /// </summary>
    public sealed class PreStudyView : TextAreaConfigurableControlBaseView, IXPanderContent 
    {
        /// <summary>
        /// One logger shared by all instances; it records failures from tab clicks and shortcut
        /// launches instead of letting them reach the UI.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PreStudyView");
        public const string ViewId = "PreStudy";

        /// <summary>
        /// Typed copy of Model, assigned in Initialize; the event handlers read the model through
        /// this field, so they rely on Initialize having run first.
        /// </summary>
        private PreStudyModel  _preStudyModel;
        
        private System.ComponentModel.Container components;
        /// <summary>
        /// Created in InitializeComponent and set to null by ShutDown; SelectAttachmentTab checks
        /// for null so it does nothing after shutdown.
        /// </summary>
        private TabControl _tabControl1;
        private TabPage _tabPageDescription;
        /// <summary>
        /// Pages that survive every attachment rebuild; it holds only the description tab and is
        /// passed to UpdateAttachmentTabs as the pages to keep.
        /// </summary>
        private TabPageCollection _fixedTabPages;
        /// <summary>
        /// Viewer that fills the description tab; the tab-click handler uses its Height to work out
        /// the height the description tab needs.
        /// </summary>
        private FormViewerControl _formViewer;
        /// <summary>
        /// Built once in Initialize so that the same delegate instance goes to every
        /// UpdateAttachmentTabs call, including the one in ShutDown.
        /// </summary>
        private ResizeRequestEventHandler AttViewerResizeRequestHandler;

        /// <summary>
        /// Inset of the form viewer, counted twice (top and bottom) when the description tab's
        /// height is computed.
        /// </summary>
        const int c_formViewerPadding = 8;
        /// <summary>
        /// Height kept for the row of tab buttons, added to every content height before a
        /// ResizeRequest. The same value 28 also serves as the x position of the qporder order
        /// button.
        /// </summary>
        const int c_minHeightshowningTabButtons = 28; // minimum height for showing the tabbuttons

        /// <summary>
        /// Chooses the captions: TeachingFile gives the description caption and an empty
        /// sub-caption, and RegularStudy and Empty give the order caption.
        /// </summary>
        private ViewSchemas _viewSchema;
        /// <summary>
        /// Set by Suspend and cleared by the next model change, which resumes layout; so one
        /// Suspend is paired with the next ModelChanged notification.
        /// </summary>
        private bool layoutSuspended;

        #region Quadrat control private data

        /// <summary>
        /// The shortcut buttons are created lazily on the first SetQSelectionButtons call that gets
        /// past its early return. Later calls only change their Enabled state, their image and
        /// their parent container.
        /// </summary>
        private CooperButton dalmetroRequestSelectionButton;
        private CooperButton dalmetroPatSelectionButton;
        private CooperButton qplannerAppSelectionButton;
        private CooperButton qplannerOrderSelectionButton;
        private CooperButton qplannerPatSelectionButton;
        private CooperButton qpOrderOrderSelectionButton;
        private CooperButton qpOrderPatSelectionButton;
        private CooperButton protocolViewerButton;
        /// <summary>
        /// Balloon tooltip created together with the buttons and disposed in Dispose.
        /// </summary>
        private CustomToolTip ttTip;
        /// <summary>
        /// Order shown at the previous model change; the attachment tabs are rebuilt only when the
        /// newly shown order is not Equals to it.
        /// </summary>
        private OrderInfo previousOrderInfo;
        /// <summary>
        /// Read once when the instance is built; it picks the screen whose font the tab control
        /// uses.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        #endregion

        /// <summary>
        /// Candidate process names, tried in array order when looking for a running process, when
        /// starting one and when asking QDlink for an application tag; the first name that succeeds
        /// wins.
        /// </summary>
        private static readonly string[] possibleQdocs = new string[] { "dalmetro", "qdocfr", "qdocfr50", "qdocnw", "qdocnw50", "qdocint" };                   //for version 7.2 only
        private static readonly string[] possibleQplanners = new string[] { "qplanner", "qplannerfr", "qplannernw", "qplannerint" };
        private static readonly string[] possibleQporders = new string[] { "qporder", "qporderfr", "qpordernw", "qporderint" };
        private static readonly string[] possibleProtocolViewers = new string[] { "protocolviewer" };

        /// <summary>
        /// Command values passed as the second argument of QDLINK_GOTOAPPLICATION by the shortcut
        /// handlers.
        /// </summary>
        private const int USR_OPENREQUEST = 32518; //Dalmetro
        private const int USR_PATIENT = 31530; //Dalmetro
        /// <summary>
        /// 0 &lt; 0 is false, so this constant is -2; the three patient shortcuts pass it as the
        /// third argument.
        /// </summary>
        private const int PATSELECT = ((0 < 0) ? -1 : -2); //-2 //Dalmetro
        private const int USR_SHOWAPPOINTMENT = 33048; //Qplanner
        private const int USR_SHOWORDER = 33049; //Qplanner

        /// <summary>
        /// Raised with the total height the content needs, the tab-button row included; it is
        /// raised only when the view is currently shorter than that.
        /// </summary>
        public event ResizeRequestEventHandler ResizeRequest;
        /// <summary>
        /// Raised at the end of each model change, carrying the sub-caption from
        /// GetSubCaptionForXPander.
        /// </summary>
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;
               
        /// <summary>
        /// Constructor
        /// </summary>
        public PreStudyView()
        {
            // Builds the tab control and the description tab only; Initialize later styles them
            // and adds the form viewer.
            InitializeComponent();
            AutoScroll = true;             
        }

        /// <summary>
        /// Raised by the tab-click handler with the selected page. Exceptions thrown by subscribers
        /// are logged, and the resize request still follows.
        /// </summary>
        public delegate void TabSelected(TabPage tab);
        public event TabSelected tabSelected;

        #region implementation of abstract methods
        /// <summary>
        /// Init, overrides the base init.
        /// </summary>
        public override bool Initialize()
        {
            components = null;

            // A hard cast, so Initialize throws InvalidCastException if the attached model is not
            // a PreStudyModel.
            _preStudyModel =  (PreStudyModel) Model;

            // overall styling for tabbed viewer

            _tabControl1.AutoScroll = false; 
            // These colours replace the ones set in InitializeComponent, so changes to the tab
            // styling belong here.
            _tabControl1.BackColor  = CooperColors.Black;

            _tabControl1.ForeColor = CooperColors.Grey4;
            _tabControl1.TextColor = CooperColors.Grey4;
            _tabControl1.TextInactiveColor = CooperColors.Grey4;

            // The font follows the screen index read from configuration, so the tab titles match
            // the font size on that screen.
            _tabControl1.Font = GuiFonts.NormalRegular(screenIndex);  
            
            //main description tab

            _tabPageDescription.Title= LR.GetString("LR_DESCRIPTION");

            // The viewer shares the view's model, so it shows the same order and study that the
            // model-change handler works with.
            _formViewer = new FormViewerControl();
            _formViewer.Model = _preStudyModel;
            _formViewer.Location = new Point(c_formViewerPadding, c_formViewerPadding);
            // Because the viewer is docked to fill, the space around it comes from the tab page's
            // DockPadding of 8 set in InitializeComponent, not from Location.
            _formViewer.Dock = DockStyle.Fill;
            _formViewer.AutoScroll = true;
            _tabPageDescription.Controls.Add(_formViewer);
            
            // attachment pages
            _fixedTabPages = new TabPageCollection();
            // Listing the description tab as fixed keeps it in place when UpdateAttachmentTabs
            // replaces the attachment pages.
            _fixedTabPages.Add(_tabPageDescription);

            // create the delegate for resizing, which will be hooked up only in UpdateAttachmentTabs
            AttViewerResizeRequestHandler = new ResizeRequestEventHandler(OnAttViewerResizeRequest);

            // Hands the viewer to the base class through its FormViewerControl property.
            FormViewerControl = _formViewer;

            // overall options
            _tabPageDescription.Dock = DockStyle.Fill;

            this.Dock = DockStyle.Fill;

            // The base Initialize runs last, after the viewer and fixed pages exist, and its
            // result becomes the result of this method.
            return base.Initialize();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed parts are released only when disposing is true. The tooltip field is nulled
            // so a second Dispose skips it.
            if( disposing )
            {
                if ( components != null ) components.Dispose();

                if (ttTip != null)
                {
                    ttTip.Dispose();
                    ttTip = null;
                }
            }
            base.Dispose( disposing );
        }

        // empty out stuff when shutting down. almost fixes dr3646 and allows final
        // image panel to be closed without exceptions (there used to be exceptions).
        public override void ShutDown()
        {
            // The base shutdown runs first; the unhooking below follows it.
            base.ShutDown();
            // The type check skips the unsubscribe when the model is null or of another type,
            // where OnModelAttached would have thrown.
            if (Model is PreStudyModel)
            {
                (Model as PreStudyModel).ModelChanged    -= PreStudyView_ModelChanged;
            }
            
            // After the first ShutDown the field is null, so a repeated call skips the tab
            // cleanup.
            if (_tabControl1 != null)
            {
                _tabControl1.SelectionChanged -= OnNewTabSelected;
                _tabControl1.Click            -= _tabControl1_Click;
                // Unlike the model-change calls, this one passes no attachment sets and an empty
                // collection in place of _fixedTabPages, with the first flag set to true and the
                // same resize delegate.
                TabPageCollection scrapTabs = new TabPageCollection();
                AttachmentTabHelpers.UpdateAttachmentTabs(_tabControl1, true, null, scrapTabs, AttViewerResizeRequestHandler);
                // The selection and click handlers were removed above, so neither one runs against
                // this null field.
                _tabControl1 = null;
            }
            if (_formViewer != null)
            {
                // The viewer is cleared before the reference is dropped, while it is still
                // reachable.
                _formViewer.Clear();
                _formViewer = null;
            }
            // Dropping every subscriber means no resize or caption event reaches the host after
            // shutdown.
            ResizeRequest       = null;
            XpanderCaptionRequest  = null;
        }

        #endregion

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._tabControl1 = new Crownwood.Magic.Controls.TabControl();
            this._tabPageDescription = new Crownwood.Magic.Controls.TabPage();
            this._tabPageDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl1
            // 
            this._tabControl1.BackColor = System.Drawing.Color.Black;
            this._tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte) (204)), ((System.Byte) (204)), ((System.Byte) (204)));
            this._tabControl1.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this._tabControl1.InsetBorderPagesOnly = true;
            this._tabControl1.Location = new System.Drawing.Point(0, 0);
            this._tabControl1.Name = "_tabControl1";
            this._tabControl1.PositionTop = true;
            this._tabControl1.SelectedIndex = 0;
            this._tabControl1.SelectedTab = this._tabPageDescription;
            this._tabControl1.Size = new System.Drawing.Size(600, 284);
            this._tabControl1.Style = Crownwood.Magic.Common.VisualStyle.Plain;
            this._tabControl1.TabIndex = 1;
            this._tabControl1.BoldSelectedPage = true;
            this._tabControl1.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[]
                                                    {
                                                        this._tabPageDescription
                                                    });
            this._tabControl1.TextColor = System.Drawing.Color.FromArgb(((System.Byte) (204)), ((System.Byte) (204)), ((System.Byte) (204)));
            this._tabControl1.TextInactiveColor = System.Drawing.Color.FromArgb(((System.Byte) (204)), ((System.Byte) (204)), ((System.Byte) (204)));
            this._tabControl1.SelectionChanged += new EventHandler(OnNewTabSelected);
            this._tabControl1.Click += new EventHandler(_tabControl1_Click);
            // 
            // _tabPageDescription
            // 
            this._tabPageDescription.AutoScroll = false;
            this._tabPageDescription.DockPadding.All = 8;
            this._tabPageDescription.Location = new System.Drawing.Point(0, 0);
            this._tabPageDescription.Name = "_tabPageDescription";
            this._tabPageDescription.Size = new System.Drawing.Size(601, 255);
            this._tabPageDescription.TabIndex = 0;
            this._tabPageDescription.Title = LR.GetString("LR_DESCRIPTION");
            // 
            // PreStudyView
            // 
            this.Controls.Add(this._tabControl1);
            this.Name = "PreStudyView";
            this.Size = new System.Drawing.Size(600, 284);
            this._tabPageDescription.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Layout stays suspended until the next ModelChanged resumes it; a Suspend that no model
        /// change follows leaves layout suspended.
        /// </summary>
        public void Suspend()
        {
            base.SuspendLayout();
            this.layoutSuspended = true;
        }

        /// <summary>
        /// Dynamic styling for this class
        /// </summary>
        public ViewSchemas ViewSchema
        {
            // Plain storage with no side effects; the value is read only when captions are built.
            get
            {
                return _viewSchema;
            }
            set
            {
                _viewSchema = value;
            }
        }

        /// <summary>
        /// Selects the first tab whose Tag string equals aCategory under an ordinal,
        /// case-insensitive compare; for example, category "ecg" matches a tab tagged "ECG". If no
        /// tag matches, the selection is left as it was.
        /// </summary>
        public void SelectAttachmentTab(String aCategory)
        {
            if ((_tabControl1 == null) || (_tabControl1.TabPages == null))
            {
                return;
            }

            string tag;
            foreach (TabPage tp in _tabControl1.TabPages)
            {
                // A tab whose Tag is missing or not a string gives null here; String.Compare
                // treats two nulls as equal, so a null category selects the first such tab.
                tag = (tp.Tag as string);
                if (String.Compare(tag, aCategory, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _tabControl1.SelectedTab = tp;
                    break;
                }
            }
        }

        /// <summary>
        /// The subscription made here is removed in ShutDown. The as-cast followed by a dereference
        /// throws NullReferenceException if the model is not a PreStudyModel.
        /// </summary>
        protected override void OnModelAttached()
        {
            (Model as PreStudyModel).ModelChanged += PreStudyView_ModelChanged;
 	        base.OnModelAttached();
        }

        /// <summary>
        /// Runs in this order: shortcut buttons, form viewer, layout resume, attachment tabs, then
        /// the caption event.
        /// </summary>
        private void PreStudyView_ModelChanged(object sender, EventArgs e)
        {
            // if order is changed, enable/disable buttons for dalmetro and qplanner shortcuts (if setting shortcuts dr)
            SetQSelectionButtons(e is BaseTaModel.ModelChangedEventArgs && (e as BaseTaModel.ModelChangedEventArgs).Clearing);

            bool haveOrderData = _preStudyModel.OrderDataLoaded;
            TaUseContexts useContext = _preStudyModel.GetUseContextForShownStudy(true);

            // The inherited UpdateFormViewer gets whether order data is loaded and the use context
            // for the shown study.
            UpdateFormViewer(haveOrderData, useContext);

            // Layout is resumed only after the form viewer has been updated, so the new content is
            // laid out in one pass.
            if (this.layoutSuspended)
            {
                base.ResumeLayout(true);
                layoutSuspended = false;
            }

            // With no shown order the tabs are reduced to the fixed pages, with the flag false.
            if (_preStudyModel.ShownOrderInfo != null) // this gets annuilled on EndTransactions
            {
                // Repeated notifications for the same order leave the attachment tabs, and the
                // user's tab choice, untouched.
                if (!_preStudyModel.ShownOrderInfo.Equals(previousOrderInfo))
                {
                    // The second argument is true when order data is not loaded.
                    AttachmentTabHelpers.UpdateAttachmentTabs(
                        _tabControl1,
                        !haveOrderData,
                        _preStudyModel.GetAttachmentSets(),
                        _fixedTabPages,
                        AttViewerResizeRequestHandler);
                }
            }
            else
            {
                AttachmentTabHelpers.UpdateAttachmentTabs(_tabControl1, false, null, _fixedTabPages, AttViewerResizeRequestHandler);
            }
            // Stored after either branch, so after a null order the next order is compared against
            // null.
            previousOrderInfo = _preStudyModel.ShownOrderInfo;

            // get updated caption information to the xopander
            if (XpanderCaptionRequest != null)
            {
                // The sub-caption is rebuilt here because it depends on the order data that has
                // just changed.
                XpanderCaptionRequest(this, new XpanderCaptionRequestEventArgs(GetSubCaptionForXPander()));
            }
        }

        /// <summary>
        /// Unless the RisParameters are missing or the model is clearing, this puts the eight
        /// shortcut buttons into a fresh 224-by-25 strip, enables each one according to
        /// RisParameters and the available keys, and passes the strip, hidden, to the
        /// ExtraPanelEvent handler.
        /// </summary>
        private void SetQSelectionButtons(bool clearing)
        {
            if (TaskData.Instance.RisParameters == null || clearing)
            {
                return;
            }

            // Created before the buttons, because each new button registers its balloon text with
            // it.
            if (ttTip == null)
            {
                ttTip = new CustomToolTip(ToolTipType.Balloon);
            }

            #region setup buttons

            // A new container on every call. Adding a button that already exists moves it here
            // from the previous strip, since a WinForms control has only one parent.
            UserControl ucSync = new UserControl();

            // The buttons are 24 pixels wide and sit at x = 3, 28, 60, 86, 112, 142, 168 and 200
            // inside the 224-pixel strip. They start with grey images until the enable step below
            // swaps them.
            if (dalmetroRequestSelectionButton == null) //for version 7.2 only
            {
                dalmetroRequestSelectionButton = new CooperButton();
                dalmetroRequestSelectionButton.Size = new Size(24, 24);
                dalmetroRequestSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_request_grey.bmp", Color.Cyan);
                dalmetroRequestSelectionButton.FlatStyle = FlatStyle.Flat;
                dalmetroRequestSelectionButton.Location = new Point(168, 1);
                dalmetroRequestSelectionButton.Click += new EventHandler(DalmetroRequestSyncButtonClicked);
                // Reading Handle forces the button's window handle to be created so the tooltip
                // can be attached to it.
                ttTip.SetBalloonText(dalmetroRequestSelectionButton, dalmetroRequestSelectionButton.Handle, LR.GetString("LR_OPEN_ORDER"));
            }
            
            ucSync.Controls.Add(dalmetroRequestSelectionButton);

            if (dalmetroPatSelectionButton == null)
            {
                dalmetroPatSelectionButton = new CooperButton();
                dalmetroPatSelectionButton.Size = new Size(24, 24);
                dalmetroPatSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_patient_grey.bmp", Color.Cyan);
                dalmetroPatSelectionButton.FlatStyle = FlatStyle.Flat;
                dalmetroPatSelectionButton.Location = new Point(142, 1);
                dalmetroPatSelectionButton.Click += new EventHandler(DalmetroPatSelectionButtonClicked);
                ttTip.SetBalloonText(dalmetroPatSelectionButton, dalmetroPatSelectionButton.Handle, LR.GetString("LR_OPEN_PATIENT"));
            }
            
            ucSync.Controls.Add(dalmetroPatSelectionButton);

            if (qplannerOrderSelectionButton == null)
            {
                qplannerOrderSelectionButton = new CooperButton();
                qplannerOrderSelectionButton.Size = new Size(24, 24);
                qplannerOrderSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_qplanner_order_grey.bmp", Color.Cyan);
                qplannerOrderSelectionButton.FlatStyle = FlatStyle.Flat;
                qplannerOrderSelectionButton.Location = new Point(60, 1);
                qplannerOrderSelectionButton.Click += new EventHandler(QplannerOrderSyncButtonClicked);
                ttTip.SetBalloonText(qplannerOrderSelectionButton, qplannerOrderSelectionButton.Handle, LR.GetString("LR_OPEN_APPOINTMENT_ORDER"));
            }
            
            ucSync.Controls.Add(qplannerOrderSelectionButton);

            if (qplannerAppSelectionButton == null)
            {
                qplannerAppSelectionButton = new CooperButton();
                qplannerAppSelectionButton.Size = new Size(24, 24);
                qplannerAppSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_qplanner_grey.bmp", Color.Cyan);
                qplannerAppSelectionButton.FlatStyle = FlatStyle.Flat;
                qplannerAppSelectionButton.Location = new Point(86, 1);
                qplannerAppSelectionButton.Click += new EventHandler(QplannerAppointmentSyncButtonClicked);
                ttTip.SetBalloonText(qplannerAppSelectionButton, qplannerAppSelectionButton.Handle, LR.GetString("LR_OPEN_APPOINTMENT"));
            }
            
            ucSync.Controls.Add(qplannerAppSelectionButton);

            if (qplannerPatSelectionButton == null)
            {
                qplannerPatSelectionButton = new CooperButton();
                qplannerPatSelectionButton.Size = new Size(24, 24);
                qplannerPatSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_qplanner_patient_grey.bmp", Color.Cyan);
                qplannerPatSelectionButton.FlatStyle = FlatStyle.Flat;
                qplannerPatSelectionButton.Location = new Point(112, 1);
                qplannerPatSelectionButton.Click += new EventHandler(QplannerPatientSyncButtonClicked);
                ttTip.SetBalloonText(qplannerPatSelectionButton, qplannerPatSelectionButton.Handle, LR.GetString("LR_OPEN_APPOINTMENT_PATIENT"));
            }
            
            ucSync.Controls.Add(qplannerPatSelectionButton);

            if (qpOrderOrderSelectionButton == null)
            {
                qpOrderOrderSelectionButton = new CooperButton();
                qpOrderOrderSelectionButton.Size = new Size(24, 24);
                qpOrderOrderSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_qporder_grey.bmp", Color.Cyan);
                qpOrderOrderSelectionButton.FlatStyle = FlatStyle.Flat;
                // Its x position is c_minHeightshowningTabButtons, which places it at 28, right
                // after the qporder patient button at 3.
                qpOrderOrderSelectionButton.Location = new Point(c_minHeightshowningTabButtons, 1);
                qpOrderOrderSelectionButton.Click += new EventHandler(QporderOrderSyncButtonClicked);
                ttTip.SetBalloonText(qpOrderOrderSelectionButton, qpOrderOrderSelectionButton.Handle, LR.GetString("LR_OPEN_ORDERTOPIC"));
            }

            ucSync.Controls.Add(qpOrderOrderSelectionButton);

            if (qpOrderPatSelectionButton == null)
            {
                qpOrderPatSelectionButton = new CooperButton();
                qpOrderPatSelectionButton.Size = new Size(24, 24);
                qpOrderPatSelectionButton.Image = ImpaxGraphics.GetBitmap("BMP_qporder_patient_grey.bmp", Color.Cyan);
                qpOrderPatSelectionButton.FlatStyle = FlatStyle.Flat;
                qpOrderPatSelectionButton.Location = new Point(3, 1);
                qpOrderPatSelectionButton.Click += new EventHandler(QporderPatientSyncButtonClicked);
                ttTip.SetBalloonText(qpOrderPatSelectionButton, qpOrderPatSelectionButton.Handle, LR.GetString("LR_OPEN_ORDERTOPIC_PATIENT"));
            }

            ucSync.Controls.Add(qpOrderPatSelectionButton);

            if (protocolViewerButton == null)
            {
                protocolViewerButton = new CooperButton();
                protocolViewerButton.Size = new Size(24, 24);
                protocolViewerButton.Image = ImpaxGraphics.GetBitmap("BMP_ApplPatientViewer.bmp", Color.Cyan);
                protocolViewerButton.FlatStyle = FlatStyle.Flat;
                protocolViewerButton.Location = new Point(200, 1);
                protocolViewerButton.Click += new EventHandler(ProtocolViewerButtonClicked);
                ttTip.SetBalloonText(protocolViewerButton, protocolViewerButton.Handle, LR.GetString("LR_LAUNCH_PROTOCOLVIEWER"));
            }

            ucSync.Controls.Add(protocolViewerButton);

            #endregion

            #region set buttons visible/hidden

            // The enabled state is recomputed only when the model has loaded data and all order,
            // patient and identifier objects are present. Otherwise every button keeps its
            // previous Enabled state and image.
            if (_preStudyModel.DataLoaded && TaskData.Instance.ShownOrderInfo != null && TaskData.Instance.ShownPatientInfo != null &&
                _preStudyModel.ShownOrderInfo != null &&
                _preStudyModel.ShownOrderInfo.Identifiers != null && TaskData.Instance.ShownPatientInfo.Identifiers != null)
            {
                // The key is the value of the first identifier of type "QuadratRIS_Key", or 0 if
                // there is none. Int32.Parse throws on non-numeric text, and that exception leaves
                // the model-change handler.
                int orderKey = 0;
                foreach (InternalIdType i in _preStudyModel.ShownOrderInfo.Identifiers)
                {
                    if (i.Type == "QuadratRIS_Key")
                    {
                        orderKey = Int32.Parse(i.Value);
                        break;
                    }
                }

                int patientKey = 0;
                foreach (InternalIdType i in TaskData.Instance.ShownPatientInfo.Identifiers)
                {
                    if (i.Type == "QuadratRIS_Key")
                    {
                        patientKey = Int32.Parse(i.Value);
                        break;
                    }
                }

                // The appointment and order keys come from TaskData's shown order, while the
                // identifier-based keys come from the model's shown order.
                int appointmentKey = TaskData.Instance.ShownOrderInfo.AppointmentKey;
                int shownOrderKey = TaskData.Instance.ShownOrderInfo.OrderKey;

                // DalmetroShortcuts 1 turns on the order button, 2 the patient button and 3 both.
                dalmetroRequestSelectionButton.Enabled = (TaskData.Instance.RisParameters.DalmetroShortcuts == 1 || TaskData.Instance.RisParameters.DalmetroShortcuts == 3) && orderKey != 0;
                // The image follows the enabled state: the coloured bitmap when enabled, the grey
                // one when not.
                dalmetroRequestSelectionButton.Image = dalmetroRequestSelectionButton.Enabled
                                                       ? ImpaxGraphics.GetBitmap("BMP_request.bmp", Color.Cyan)
                                                       : ImpaxGraphics.GetBitmap("BMP_request_grey.bmp", Color.Cyan);

                dalmetroPatSelectionButton.Enabled = (TaskData.Instance.RisParameters.DalmetroShortcuts == 2 || TaskData.Instance.RisParameters.DalmetroShortcuts == 3) && patientKey != 0;
                dalmetroPatSelectionButton.Image = dalmetroPatSelectionButton.Enabled
                                                   ? ImpaxGraphics.GetBitmap("BMP_patient.bmp", Color.Cyan)
                                                   : ImpaxGraphics.GetBitmap("BMP_patient_grey.bmp", Color.Cyan);

                // QplannerShortcuts: 1 enables the appointment button, 2 the patient button, 3 the
                // order button and 4 all three. For example, 2 with a patient key of 57 enables
                // only the patient button. Each button also needs its key to be non-zero.
                qplannerPatSelectionButton.Enabled = (TaskData.Instance.RisParameters.QplannerShortcuts == 2 || TaskData.Instance.RisParameters.QplannerShortcuts == 4) && patientKey != 0;
                qplannerPatSelectionButton.Image = qplannerPatSelectionButton.Enabled
                                                       ? ImpaxGraphics.GetBitmap("BMP_qplanner_patient.bmp", Color.Cyan)
                                                       : ImpaxGraphics.GetBitmap("BMP_qplanner_patient_grey.bmp", Color.Cyan);

                // QporderShortcuts: 1 enables the order button, 2 the patient button and 3 both,
                // again only when the matching key is non-zero.
                qpOrderPatSelectionButton.Enabled = (TaskData.Instance.RisParameters.QporderShortcuts == 2 || TaskData.Instance.RisParameters.QporderShortcuts == 3) && patientKey != 0;
                qpOrderPatSelectionButton.Image = qpOrderPatSelectionButton.Enabled
                                                      ? ImpaxGraphics.GetBitmap("BMP_qporder_patient.bmp", Color.Cyan)
                                                      : ImpaxGraphics.GetBitmap("BMP_qporder_patient_grey.bmp", Color.Cyan);

                qplannerAppSelectionButton.Enabled = (TaskData.Instance.RisParameters.QplannerShortcuts == 1 || TaskData.Instance.RisParameters.QplannerShortcuts == 4) && appointmentKey != 0;
                qplannerAppSelectionButton.Image = qplannerAppSelectionButton.Enabled
                                                       ? ImpaxGraphics.GetBitmap("BMP_qplanner.bmp", Color.Cyan)
                                                       : ImpaxGraphics.GetBitmap("BMP_qplanner_grey.bmp", Color.Cyan);

                qplannerOrderSelectionButton.Enabled = (TaskData.Instance.RisParameters.QplannerShortcuts == 3 || TaskData.Instance.RisParameters.QplannerShortcuts == 4) && shownOrderKey != 0;
                qplannerOrderSelectionButton.Image = qplannerOrderSelectionButton.Enabled
                                                         ? ImpaxGraphics.GetBitmap("BMP_qplanner_order.bmp", Color.Cyan)
                                                         : ImpaxGraphics.GetBitmap("BMP_qplanner_order_grey.bmp", Color.Cyan);

                qpOrderOrderSelectionButton.Enabled = (TaskData.Instance.RisParameters.QporderShortcuts == 1 || TaskData.Instance.RisParameters.QporderShortcuts == 3) && shownOrderKey != 0;
                qpOrderOrderSelectionButton.Image = qpOrderOrderSelectionButton.Enabled
                                                        ? ImpaxGraphics.GetBitmap("BMP_qporder.bmp", Color.Cyan)
                                                        : ImpaxGraphics.GetBitmap("BMP_qporder_grey.bmp", Color.Cyan);

                // The protocol viewer button needs no key, only a ProtocolViewerShortcuts value of
                // 1.
                protocolViewerButton.Enabled = TaskData.Instance.RisParameters.ProtocolViewerShortcuts == 1;
                protocolViewerButton.Image = protocolViewerButton.Enabled
                                                 ? ImpaxGraphics.GetBitmap("BMP_ApplPatientViewer.bmp", Color.Cyan)
                                                 : ImpaxGraphics.GetBitmap("BMP_ApplPatientViewer_Greyedout.bmp", Color.Cyan);
            }

            #endregion

            if (ucSync != null)
            {
                // The strip matches the button layout: 224 wide, enough for the last button at 200
                // plus its 24 pixels.
                ucSync.Size = new Size(224, 25);
                ucSync.BackColor = CooperColors.Grey1;
                ucSync.Visible = false;

                // Nothing receives the strip when no ExtraPanelEvent handler is set.
                if (ExtraPanelEvent != null)
                {
                    ExtraPanelEvent(ucSync);
                }
            }
            return;
        }

        /// <summary>
        /// TeachingFile maps to the description text, RegularStudy and Empty map to the order text,
        /// and any other schema value gives an empty caption.
        /// </summary>
        private string GetCaptionForXPander()
        {
            string caption = "";

            switch (_viewSchema)
            {
                case ViewSchemas.TeachingFile:
                    caption = LR.GetString("LR_DESCRIPTION");
                    break;
                case ViewSchemas.RegularStudy:
                case ViewSchemas.Empty:
                    caption = LR.GetString("LR_ORDER");
                    break;
            }
            return caption;
        }

        /// <summary>
        /// Empty when order data is not loaded or the schema is TeachingFile. Otherwise it reads
        /// ShownOrderInfo, so OrderDataLoaded being true is taken to mean a shown order exists.
        /// </summary>
        private string GetSubCaptionForXPander()
        {
            string subCaption;
            if (!_preStudyModel.OrderDataLoaded || _viewSchema == ViewSchemas.TeachingFile)
            {
                subCaption = "";

            }
            else
            {
                OrderInfo order = _preStudyModel.ShownOrderInfo;

                if (! order.OrderPlacedDateTimeSpecified)
                {
                    // An order without a placed date gets its own fixed text rather than a
                    // formatted date.
                    subCaption = LR.GetString("LR_PLACED_ON_UNKNOWN_DATE");
                }
                else
                {
                    string datestring;
                    if (order.OrderPlacedDateTimeSpecified)
                    {
                        System.DateTime dateTime = order.OrderPlacedDateTime;
                        // Short date in the current culture, then a space, then
                        // Utilities.FormatTime for the same moment.
                        datestring = dateTime.ToShortDateString() + @" " + Utilities.FormatTime(dateTime);
                    }
                    else
                    {
                        datestring = LR.GetString("LR_UNKNOWN_DATE");
                    }

                    // The date text goes into the localised "placed on" pattern as its argument.
                    subCaption = LR.GetString("LR_PLACED_ON_BLAH", datestring);
                }
            }
            return subCaption;
        }

        /// <summary>
        /// Adds the tab-button row to the viewer's request. For example, a request of 300 gives
        /// 328: a view 250 high raises ResizeRequest(328), and a view already 400 high does
        /// nothing, so it never asks to shrink.
        /// </summary>
        void OnAttViewerResizeRequest(object sender, ResizeRequestEventArgs eventArgs)
        {
            int sizeneeded = c_minHeightshowningTabButtons + eventArgs.RequestedHeight;
            if (this.Height < sizeneeded && this.ResizeRequest != null)
            {
                this.ResizeRequest(this, new ResizeRequestEventArgs(sizeneeded));
            }
        }

        /// <summary>
        /// Repaints the newly selected tab at once and, when the tab's first child is an
        /// IAttachmentViewer, has it prepare its selection. It assumes a tab is selected.
        /// </summary>
        void OnNewTabSelected(object sender, EventArgs e)
        {
            TabPage tp = this._tabControl1.SelectedTab;
            tp.Invalidate();
            tp.Refresh();

            // reload correct page if new tab clicked
            if (tp.Controls.Count > 0 && (tp.Controls[0] is IAttachmentViewer))
            {
                ((IAttachmentViewer)tp.Controls[0]).PrepareSelection();
            }
        }

        //
        // workaround to ensure proper sizing: we have to resize when the user clicks on the tab button number!
        //
        void _tabControl1_Click(object sender, EventArgs e)
        {
            // The needed height depends on the tab. For the description tab it is 28 + viewer
            // height + 16, so a 200-high viewer gives 244. For an attachment tab it is 28 plus the
            // viewer's preferred height. Any other tab gets 500.
            int newsize;
            TabPage tp = this._tabControl1.SelectedTab;
            if (tp == _tabPageDescription)
            {
                newsize = c_minHeightshowningTabButtons + _formViewer.Height + c_formViewerPadding * 2;
                try

                {
                    if (this.tabSelected != null)
                    {
                        this.tabSelected(tp);
                    }
                }
                catch (Exception ex)
                {
                    // Failures in tabSelected subscribers are logged only; the height check below
                    // still runs.
                    log.Error("_tabControl1_Click(): could not restore description tab", ex);
                }
            }
            else if (tp.Controls.Count > 0 && (tp.Controls[0] is IAttachmentViewer))
            {
                // The preferred height is read before PrepareSelection runs, which this click
                // calls in addition to the selection-change handler.
                newsize = c_minHeightshowningTabButtons + ((IAttachmentViewer)tp.Controls[0]).GetPreferedHeight();
                ((IAttachmentViewer)tp.Controls[0]).PrepareSelection();
                try
                {
                    if (this.tabSelected != null)
                    {
                        this.tabSelected(tp);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("_tabControl1_Click(): could not maximize attachment tab", ex);
                }
            }
            else
            {
                log.ErrorFormat("{0}Unexpected {1} tab selected", "_tabControl1_Click(): ", tp.Name);
                // The fallback is used only for a tab that is neither the description tab nor
                // hosts an IAttachmentViewer; the error log marks that case.
                newsize = 500; //some kind of 'reasonable' fallback value
            }

            // As with attachment requests, ResizeRequest only asks to grow; a view that is already
            // tall enough is left unchanged.
            if (this.Height < newsize && this.ResizeRequest != null)
            {
                this.ResizeRequest(this, new ResizeRequestEventArgs(newsize));
            }

        }

        protected override string GetConfigDialogCaption()
        {
            // Caption for the base class's configuration dialog of this tab.
            return LR.GetString("LR_CONFIGURING_ORDER_DESCRIPTION_TAB");
        }

        protected override void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable, out bool studyPropsExposable, out bool reportPropsExposable, out FormViewerLayouts fvLayout)
        {
            // Every property group (patient, order, study, report) can be exposed in this view,
            // laid out in columns.
            patientPropsExposable = true;
            orderPropsExposable = true;
            studyPropsExposable = true;
            reportPropsExposable = true;
            fvLayout = FormViewerLayouts.ColumnLayout;
        }

        #region Quadrat shortcut events

        /// <summary>
        /// Gets the Qdoc process through GetCSapp(0) and takes the first QDlink tag above -1 from
        /// possibleQdocs. If the model's order key is positive, it sends USR_OPENREQUEST with 1 and
        /// that key, then raises the window. Any exception is logged.
        /// </summary>
        private void DalmetroRequestSyncButtonClicked(object sender, EventArgs e)  //for version 7.2 only
        {
            try
            {
                // GetCSapp may start the program and wait for up to about 31.5 seconds on the
                // calling UI thread.
                Process CSapplication = this.GetCSapp(0);

                if (CSapplication == null)
                {
                    // A null result leads to one more identical lookup; each lookup that starts
                    // nothing shows its own warning.
                    CSapplication = this.GetCSapp(0);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQdocs)
                    {
                        // The tag comes back as a handle-like value and is turned into an int; -1
                        // means that name has no tag.
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    // Without a tag the handler stops silently, even if GetCSapp has just started
                    // the process.
                    if (appTag == -1)
                    {
                        return;
                    }

                    int orderKey = 0;
                    foreach (InternalIdType i in _preStudyModel.ShownOrderInfo.Identifiers)
                    {
                        if (i.Type == "QuadratRIS_Key")
                        {
                            orderKey = Int32.Parse(i.Value);
                            break;
                        }
                    }

                    // A missing identifier leaves the key at 0, and zero or negative keys send
                    // nothing.
                    if (orderKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_OPENREQUEST, 1, orderKey, true);

                        // The window is shown and then brought to the foreground through the
                        // process's main window handle.
                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync request", ex);
            }
        }

        /// <summary>
        /// Same flow as the request shortcut, but the key comes from TaskData's shown patient and
        /// the call sends USR_PATIENT with PATSELECT (-2). ShownPatientInfo is not null-checked; a
        /// NullReferenceException lands in the catch and is logged.
        /// </summary>
        private void DalmetroPatSelectionButtonClicked(object sender, EventArgs e)  //for version 7.2 only
        {
            try
            {
                Process CSapplication = this.GetCSapp(0);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(0);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQdocs)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int patientKey = 0;
                    foreach (InternalIdType i in TaskData.Instance.ShownPatientInfo.Identifiers)
                    {
                        if (i.Type == "QuadratRIS_Key")
                        {
                            patientKey = Int32.Parse(i.Value);
                            break;
                        }
                    }

                    if (patientKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_PATIENT, PATSELECT, patientKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync request", ex);
            }
        }

        /// <summary>
        /// Uses the Qplanner name list (GetCSapp(1)). It sends USR_SHOWAPPOINTMENT with the
        /// appointment key as both values; the key stays 0, and nothing is sent, when TaskData has
        /// no shown order.
        /// </summary>
        private void QplannerAppointmentSyncButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(1);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(1);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQplanners)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int appointmentKey = 0;
                    if (TaskData.Instance.ShownOrderInfo != null)
                    {
                        appointmentKey = TaskData.Instance.ShownOrderInfo.AppointmentKey;
                    }

                    if (appointmentKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_SHOWAPPOINTMENT, appointmentKey, appointmentKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync appointment", ex);
            }
        }

        /// <summary>
        /// Same patient flow as the Dalmetro patient shortcut, but with the Qplanner process and
        /// name list.
        /// </summary>
        private void QplannerPatientSyncButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(1);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(1);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQplanners)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int patientKey = 0;
                    foreach (InternalIdType i in TaskData.Instance.ShownPatientInfo.Identifiers)
                    {
                        if (i.Type == "QuadratRIS_Key")
                        {
                            patientKey = Int32.Parse(i.Value);
                            break;
                        }
                    }

                    if (patientKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_PATIENT, PATSELECT, patientKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync patient", ex);
            }
        }

        /// <summary>
        /// Sends USR_SHOWORDER to the Qplanner tag with TaskData's order key as both values,
        /// provided the key is positive.
        /// </summary>
        private void QplannerOrderSyncButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(1);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(1);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQplanners)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int orderKey = 0;
                    if (TaskData.Instance.ShownOrderInfo != null)
                    {
                        orderKey = TaskData.Instance.ShownOrderInfo.OrderKey;
                    }

                    if (orderKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_SHOWORDER, orderKey, orderKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync order", ex);
            }
        }

        /// <summary>
        /// The same order command as the Qplanner order shortcut, but with the qporder process
        /// (GetCSapp(2)) and the qporder name list.
        /// </summary>
        private void QporderOrderSyncButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(2);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(2);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQporders)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int orderKey = 0;
                    if (TaskData.Instance.ShownOrderInfo != null)
                    {
                        orderKey = TaskData.Instance.ShownOrderInfo.OrderKey;
                    }

                    if (orderKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_SHOWORDER, orderKey, orderKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync order", ex);
            }
        }

        /// <summary>
        /// The patient flow for qporder: USR_PATIENT with PATSELECT and the patient key from
        /// TaskData's shown patient.
        /// </summary>
        private void QporderPatientSyncButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(2);

                if (CSapplication == null)
                {
                    CSapplication = this.GetCSapp(2);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleQporders)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    int patientKey = 0;
                    foreach (InternalIdType i in TaskData.Instance.ShownPatientInfo.Identifiers)
                    {
                        if (i.Type == "QuadratRIS_Key")
                        {
                            patientKey = Int32.Parse(i.Value);
                            break;
                        }
                    }

                    if (patientKey > 0)
                    {
                        QDlink.QDLINK_GOTOAPPLICATION(appTag, USR_PATIENT, PATSELECT, patientKey, true);

                        Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                        Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to sync patient", ex);
            }
        }

        #endregion

        #region  ProtocolViewer shortcut events

        /// <summary>
        /// Launches the protocol viewer: it finds or starts the process, looks up the tag among
        /// possibleProtocolViewers and sends zero values, since no key is involved.
        /// </summary>
        private void ProtocolViewerButtonClicked(object sender, EventArgs e)
        {
            try
            {
                Process CSapplication = this.GetCSapp(3);

                if (CSapplication == null)
                {
                    // On a null result the lookup repeats with index 0, the Qdoc list, while the
                    // tag below is still taken from the protocol viewer names.
                    CSapplication = this.GetCSapp(0);
                }

                if (CSapplication != null)
                {
                    int appTag = -1;
                    foreach (string application in possibleProtocolViewers)
                    {
                        appTag = QDlink.QDLINK_FIND_APP_TAG(application).ToInt32();
                        if (appTag > -1)
                        {
                            break;
                        }
                    }

                    if (appTag == -1)
                    {
                        return;
                    }

                    // All three values are 0 because this shortcut carries no order, patient or
                    // appointment key.
                    QDlink.QDLINK_GOTOAPPLICATION(appTag, 0, 0, 0, true);

                    Win32Utilities.ShowWindow(CSapplication.MainWindowHandle, 3);
                    Win32Utilities.SetForegroundWindow(CSapplication.MainWindowHandle);
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to launch ProtocolViewer.", ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns a process for the list chosen by csApp (0 and unknown values use the Qdoc
        /// names). A running process is used at once. Otherwise the names are started in order;
        /// after a start it polls until the process and its main window appear, and it shows a
        /// warning and returns null when nothing could be started.
        /// </summary>
        private Process GetCSapp(int csApp)
        {
            string[] possibleApplications;
            string errorMessage;

            switch (csApp)
            {
                case 0:
                    possibleApplications = possibleQdocs;
                    errorMessage = LR.GetString("LR_DALMETRO_NOT_FOUND");
                    break;
                case 1:
                    possibleApplications = possibleQplanners;
                    errorMessage = LR.GetString("LR_QPLANNER_NOT_FOUND");
                    break;
                case 2:
                    possibleApplications = possibleQporders;
                    errorMessage = LR.GetString("LR_QPORDER_NOT_FOUND");
                    break;
                case 3:
                    possibleApplications = possibleProtocolViewers;
                    errorMessage = LR.GetString("LR_PROTOCOL_VIEWER_NOT_FOUND");
                    break;
                default:
                    possibleApplications = possibleQdocs;
                    errorMessage = LR.GetString("LR_DALMETRO_NOT_FOUND");
                    break;
            }

            Process CSapplication = null;

            Process[] runnableCS = null;
            // The first name with any running process ends the search. Each name list has at least
            // one entry, so runnableCS is set before it is checked below.
            foreach (string application in possibleApplications)
            {
                runnableCS = Process.GetProcessesByName(application);
                if (runnableCS.Length > 0)
                {
                    break;
                }
            }

            if (runnableCS.Length == 0)
            {
                bool found = false;
                string foundFilename = null;
                foreach (string application in possibleApplications)
                {
                    if (!found)
                    {
                        try
                        {
                            // A new Process object is made for each attempt; the found flag skips
                            // the remaining names once one has started.
                            CSapplication = new Process();
                            CSapplication.StartInfo.FileName = application + ".exe";
                            CSapplication.Start();

                            found = true;
                            foundFilename = application;

                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            // A Win32Exception from Start only moves on to the next name; other
                            // exceptions go to the shortcut handler's catch.
                            found = false;
                        }
                    }
                }

                if (foundFilename == null)
                {
                    // The warning is shown only when no name in the list could be started; the
                    // method then returns null.
                    GenericDialog.Show(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm, errorMessage, LR.GetString("LR_WARNING"));
                    CSapplication = null;
                }

                if (foundFilename != null)
                {
                    // Both polling loops share this counter. The first allows up to 30 half-second
                    // waits for the process to appear, and the second waits for a main window
                    // until the counter reaches 60, so there are at most 60 waits (30 s) in all.
                    int count = 0;
                    runnableCS = Process.GetProcessesByName(foundFilename);
                    while (runnableCS.Length == 0 && count++ < 30)
                    {
                        Thread.Sleep(500);
                        runnableCS = Process.GetProcessesByName(foundFilename);
                    }

                    if (runnableCS.Length > 0)
                    {
                        // The process list is read again on every poll, and the first process
                        // found is the one checked for a window.
                        while (runnableCS[0].MainWindowHandle == IntPtr.Zero && count++ < 60)
                        {
                            Thread.Sleep(500);
                            runnableCS = Process.GetProcessesByName(foundFilename);
                        }

                        CSapplication = runnableCS[0];
                        // A fixed 1.5-second pause before returning, taken whether or not a main
                        // window handle appeared.
                        Thread.Sleep(1500);
                    }
                }
            }
            else
            {
                // An already running process is returned without any waiting; the first entry of
                // the array is used.
                CSapplication = runnableCS[0];
            }
            return CSapplication;
        }

        #endregion

        #region IXPandercontent

        int IXPanderContent.MinHeight
        {
            get { return 0; } // start low. 0 tested OK seems XPander takes care of this
        }

        int IXPanderContent.MaxHeight
        {
            get { return 10000; } // for now there is no upper limit
        }

        #endregion

        #region IExtraPanel

        public void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption) //IXPanderContent
        {
            // Both captions are requested on every call: the main one from the view schema, the
            // sub-caption from the order's placed date.
            mainCaptionRequested = true;
            mainCaption = GetCaptionForXPander();

            subCaptionRequested = true;
            subCaption = GetSubCaptionForXPander();
        }

        private event TextAreaView.ExtraPanelEventHandler extraPanelEvent;

        /// <summary>
        /// Assigning through this property replaces any handler set before; SetQSelectionButtons
        /// reads it to hand over the shortcut strip.
        /// </summary>
        public TextAreaView.ExtraPanelEventHandler ExtraPanelEvent
        {
            get { return extraPanelEvent; }
            set { extraPanelEvent = value; }
        }
        #endregion
    }
}
