/*
 * Shows the disc-organizing screen. It is a panel holding a group box with an OrganizeTreeView,
 * plus Burn and Cancel buttons, laid out to fill the client area. Callers set CdData and
 * IncludeImageViewer and then call Initialize, which builds the controls and copies those two
 * values into the tree view once. Notifications from the tree view come up through this control:
 * okToBurn toggles the Burn button, and media-type and split changes are raised again as this
 * control's events. Burn and Cancel save the split preference before raising onBurn or
 * onOrganizeCancelled, and Dispose detaches every handler and clears the public events.
 */
#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

using log4net;

#endregion

namespace ZenlaDex.CDDlg
{
    /// <summary>
    /// Summary description for CDOrganizeView.
    /// </summary>
    public class CDOrganizeView : UserControl
    {
        #region Declarations and definitions

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly ILog log = log4net.LogManager.GetLogger("ZenlaDex.MediaExportClient.CDOrganizeView");

        /// <summary>
        /// Delegate fired when the burn button is clicked.
        /// </summary>
        public delegate void BurnDelegate(object sender, RootNode cdData, int copies);

        /// <summary>
        /// Deletate fired when the cancel button is clicked.
        /// </summary>
        public delegate void OrganizeCancelledDelegate(object sender);

        /// <summary>
        /// Delegate fired when the media type radio buttons are toggled.
        /// </summary>
        public delegate void MediaTypeChangedDelegate(object sender, bool mediaIsCd);

        /// <summary>
        /// Delegate fired when the split option is changed
        /// </summary>
        public delegate void SplitPatientChangedDelegate(object sender, bool mediaIsCd);

        /// <summary>
        /// Delegate fired when the burn button is clicked.
        /// </summary>
        public event BurnDelegate onBurn;

        /// <summary>
        /// Delegate fired when the cancel button is clicked.
        /// </summary>
        public event OrganizeCancelledDelegate onOrganizeCancelled;

        /// <summary>
        /// Event fired when the media type radio buttons are toggled.
        /// </summary>
        public event MediaTypeChangedDelegate onMediaTypeChanged;

        /// <summary>
        /// Event fired when the split option is changed.
        /// </summary>
        public event SplitPatientChangedDelegate onSplitPatientChanged;

        /// <summary>
        /// Trees top-level data node.
        /// </summary>
        private RootNode cdData;

        /// <summary>
        /// The index of the screen.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        /// <summary>
        /// Container for components.
        /// </summary>
        private System.ComponentModel.Container components;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets/sets the tree data
        /// </summary>
        public RootNode CdData
        {
            get { return cdData; }
            // This only stores the reference. After Initialize the tree view keeps the value it
            // was given, and onBurn reports organizeTreeView.CdData rather than this field.
            set { cdData = value; }
        }

        /// <summary>
        /// Gets/sets whether image viewer should be included
        /// </summary>
        public bool IncludeImageViewer
        {
            get { return includeImageViewer; }
            // Only Initialize reads this, so it must be set before that call to reach the tree
            // view.
            set { includeImageViewer = value; }
        }

        // Do you want the viewer intcluded?
        private bool includeImageViewer = true;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Builds none of the visible UI; child controls, styling and event wiring are all created
        /// by Initialize.
        /// </summary>
        public CDOrganizeView()
        {
            // Every instance adds this handler to the whole AppDomain, and Shutdown removes it
            // when the view is disposed.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Shutdown is called whether or not disposing is true, before the child components and
            // the base class are released.
            Shutdown();

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Shutdown()
        {
            // Removing with a new delegate instance works because delegates compare equal when
            // they share target and method. Removing a handler that was never added does nothing,
            // so Shutdown also works if Initialize never ran.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Layout -= new LayoutEventHandler(IMPAXCDBurn_Layout);

            if (burnButton != null)
            {
                burnButton.Click -= new EventHandler(burnButton_Click);
            }

            if (cancelButton != null)
            {
                cancelButton.Click -= new EventHandler(cancelButton_Click);
            }

            if (organizeTreeView != null)
            {
                organizeTreeView.okToBurn -= new OrganizeTreeView.OkToBurnNotification(treeView_okToBurn);
                organizeTreeView.onMediaTypeChanged -= new OrganizeTreeView.MediaTypeChangedDelegate(organizeTreeView_onMediaTypeChanged);
                organizeTreeView.onSplitPatientChanged -= new OrganizeTreeView.SplitPatientChangedDelegate(organizeTreeView_onSplitPatientChanged);
            }

            // Clearing the events drops the references to outside subscribers, so later clicks or
            // tree notifications no longer reach them.
            onBurn = null;
            onOrganizeCancelled = null;
            onMediaTypeChanged = null;
            onSplitPatientChanged = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Custom initialization.
        /// </summary>
        public void Initialize()
        {
            // Initialize components
            InitializeComponent();

            // Set the text
            Dock = DockStyle.Fill;
            Text = LR.GetString("LR_DISC_BURNING");
            // With Dock set to Fill, this size is only a starting value until the parent lays the
            // control out.
            Size = new Size(960, 720);
            Font = GuiFonts.NormalRegular(screenIndex);
            BackColor = GuiColors.PopupDialogBackColor;
            ForeColor = GuiColors.LabelForeColor;

            // Layout is hooked only here, so positions are recalculated on resize only after
            // Initialize.
            Layout += new LayoutEventHandler(IMPAXCDBurn_Layout);

            // Create the tree panel
            treePanel.Visible = true;
            Controls.Add(treePanel);

            // Create the tree group
            treeGroup.Text = LR.GetString("LR_ORGANIZE_MEDIA");
            treeGroup.ForeColor = GuiColors.LabelForeColor;
            treePanel.Controls.Add(treeGroup);

            // These new buttons replace the ones from the field initializers. Only these have
            // Click handlers, and they are the ones the layout handler positions.
            burnButton = new Button();
            burnButton.Text = LR.GetString("LR_BURN");
            burnButton.BackColor = GuiColors.ButtonBackColor;
            burnButton.ForeColor = GuiColors.ButtonForeColor;
            burnButton.Font = GuiFonts.NormalRegular(this);
            GuiUtilities.SizeButton(this, burnButton);
            burnButton.Click += new EventHandler(burnButton_Click);

            cancelButton = new Button();
            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Font = GuiFonts.NormalRegular(this);
            GuiUtilities.SizeButton(this, cancelButton);
            cancelButton.Click += new EventHandler(cancelButton_Click);

            treePanel.Controls.Add(burnButton);
            treePanel.Controls.Add(cancelButton);

            // Create our custom tree view
            organizeTreeView = new OrganizeTreeView();
            // The tree view decides whether Burn is enabled by raising okToBurn.
            organizeTreeView.okToBurn += new OrganizeTreeView.OkToBurnNotification(treeView_okToBurn);
            organizeTreeView.onMediaTypeChanged += new OrganizeTreeView.MediaTypeChangedDelegate(organizeTreeView_onMediaTypeChanged);
            organizeTreeView.onSplitPatientChanged += new OrganizeTreeView.SplitPatientChangedDelegate(organizeTreeView_onSplitPatientChanged);
            // Both values are copied once, before CreateControls. Setting CdData or
            // IncludeImageViewer on this control afterwards does not reach the tree view.
            organizeTreeView.CdData = cdData;
            organizeTreeView.IncludeImageViewer = includeImageViewer;
            organizeTreeView.CreateControls();
            organizeTreeView.Location = new Point(10, 10);
            // This first size is provisional; IMPAXCDBurn_Layout resets the location and size
            // relative to the group box on every layout.
            organizeTreeView.Size = new Size(ClientSize.Width - 20, ClientSize.Height - 20);
            treeGroup.Controls.Add(organizeTreeView);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initialize components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public void ResizeGUI()
        {
            // Runs the layout calculation directly with null arguments, which the handler never
            // reads.
            IMPAXCDBurn_Layout(null, null);
        }

        /// <summary>
        /// Handles the Layout event of this control.
        /// </summary>
        private void IMPAXCDBurn_Layout(object sender, LayoutEventArgs e)
        {
            treePanel.Location = new Point(0, 0);
            treePanel.Size = ClientSize;

            treeGroup.Location = new Point(10, 10);
            // The group box leaves room below it for the buttons. With a 960x720 client area and
            // 30-pixel buttons it is 940x650 at (10,10), ending at y 660, so the buttons sit at y
            // 680 and end 10 pixels above the bottom edge.
            treeGroup.Size = new Size(ClientSize.Width - 20, ClientSize.Height - burnButton.Height - 40);

            // Starts 20 pixels down to clear the group box caption, keeps 10 pixels on each side
            // and leaves 30 at the bottom.
            organizeTreeView.Location = new Point(10, 20);
            organizeTreeView.Size = new Size(treeGroup.ClientSize.Width - 20, treeGroup.ClientSize.Height - 50);

            // Cancel is placed first, 10 pixels inside the group's right edge, because Burn is
            // positioned from Cancel's left edge and top.
            cancelButton.Location = new Point(treeGroup.Right - cancelButton.Width - 10, treeGroup.Bottom + 20);
            burnButton.Location = new Point(cancelButton.Left - burnButton.Width - 10, cancelButton.Top);
        }

        /// <summary>
        /// Handle the unhandled exception exception.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, so when the cast
            // yields null a generic message is logged instead.
            Exception ex = e.ExceptionObject as Exception;
            
            if (ex != null)
            {
                log.Error("CurrentDomain_UnhandledException(): error in the export client: " + ex.Message);
            }
            else
            {
                log.Error("CurrentDomain_UnhandledException(): unhandled exception error in the export client");
            }

            // After logging, the user sees a burn-failure dialog, and ExitThread then ends the
            // message loop of the thread handling the event.
            GenericDialog.Show(this, LR.GetString("LR_COULD_NOT_BURN_DISC"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
            Application.ExitThread();
        }

        private Button burnButton = new Button();
        private Button cancelButton = new Button();
        private GroupBox treeGroup = new GroupBox();
        private OrganizeTreeView organizeTreeView = new OrganizeTreeView();
        private Panel treePanel = new Panel();

        private void burnButton_Click(object sender, EventArgs e)
        {
            // When nothing subscribes to onBurn, a click does nothing, and preferences are not
            // saved either.
            if (onBurn != null)
            {
                SaveUserPreferences();
                // The data and copy count come from the tree view, so they include any edits made
                // there rather than the CdData field.
                onBurn(this, organizeTreeView.CdData, organizeTreeView.CopiesToBurn);
            }
        }

        private void SaveUserPreferences()
        {
            // XmlConvert writes the boolean as lowercase true or false under the SplitPatients key
            // of the sticky preferences.
            UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "SplitPatients", XmlConvert.ToString(organizeTreeView.SplitPatients), false);
        }

        private void treeView_okToBurn(object sender, bool okToBurn)
        {
            // Burn stays enabled only while the tree view's latest report says the current
            // organization can be burned.
            burnButton.Enabled = okToBurn;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // As with Burn, preferences are saved only when a handler is attached.
            if (onOrganizeCancelled != null)
            {
                SaveUserPreferences();
                onOrganizeCancelled(this);
            }
        }

        private void organizeTreeView_onMediaTypeChanged(object sender, bool mediaIsCd)
        {
            if (onMediaTypeChanged != null)
            {
                // Raised again with this control as sender, so listeners see the organize view
                // rather than the inner tree.
                onMediaTypeChanged(this, mediaIsCd);
            }
        }

        private void organizeTreeView_onSplitPatientChanged(object sender, bool splitPatient)
        {
            if (onSplitPatientChanged != null)
            {
                onSplitPatientChanged(this, splitPatient);
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds settings for a background task. The thread name and the indeterminate flag are fixed
    /// at construction, while the title can be changed later.
    /// </summary>
    public class ProcessParams
    {
        private string threadName;
        private string title;
        private bool indeterminate;
        public ProcessParams(string threadName, string title, bool indeterminate)
        {
            this.threadName = threadName;
            this.title = title;
            this.indeterminate = indeterminate;
        }

        public string ThreadName { get { return this.threadName; } }

        public string Title { get { return this.title; } set { this.title = value; } }

        public bool Indeterminate { get { return this.indeterminate; } }

    }
}
