/*
 * Builds and lays out a performance settings page whose compression checkbox and prefetch combo
 * box are tied to an IPerformancePageViewModel. Initialize must run after construction: it groups
 * the controls into two lists, styles and labels them, and wires data bindings and event handlers
 * in both directions before setting the initialized flag. Each layout pass goes through
 * LayoutChildControls to RedrawView, which sizes the controls, stacks each group with 10-pixel
 * gaps and sets the panels' height to fit. ShutDown clears the flag, unhooks the handlers,
 * disposes the two input controls and drops the view model reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Performance settings page with a web service compression checkbox and a prefetch disposition
    /// selector. The prefetch controls are shown only when the view model reports a station
    /// container.
    /// </summary>
    public class GeneralPerformancePageView : BaseConfigDetailsPageView
    {
        #region Fields

        /// <summary>
        /// Set only at the end of a successful Initialize and cleared first in ShutDown; RedrawView
        /// does nothing while it is false.
        /// </summary>
        private bool initialized;
        private readonly Container components;

        private CheckBox webServicesCompressionCheckBox;
        private Label labelHint;
        private Label prefetchSeparator;
        private Label prefetchDispositionNoteLabel;
        private Label  prefetchDispositionDescriptionLabel;
        private ConfigComboBox prefetchDispositionComboBox;
        private IPerformancePageViewModel viewModel;

        /// <summary>
        /// Both lists are built in Initialize and stay null until then, which is one reason
        /// RedrawView checks the flag first.
        /// </summary>
        private List<Control> compressionControls;
        private List<Control> prefetchControls;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor leaves viewModel null, so Initialize would fail on it; it serves only
        /// the designer.
        /// </summary>
        public GeneralPerformancePageView()
        {
            InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public GeneralPerformancePageView(IPerformancePageViewModel viewModel)
            : base(viewModel)
        {
            this.viewModel = viewModel;

            InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        #endregion

        #region Public Methods

        public override bool Initialize()
        {
            // When the base fails, initialized stays false, so later layout passes leave the
            // designer positions untouched.
            if (!base.Initialize())
            {
                log.Error("Initialize: call to base.Initialize() failed");
                return false;
            }

            // Layout groups: each list is stacked top to bottom in this order by RedrawView.
            compressionControls = new List<Control>
            {
                webServicesCompressionCheckBox,
                labelHint
            };

            prefetchControls = new List<Control>
            {
                prefetchSeparator,
                prefetchDispositionComboBox,
                prefetchDispositionDescriptionLabel,
                prefetchDispositionNoteLabel
            };

            // Styling runs before the separator colour below, which would otherwise be overwritten
            // with the background colour and make the line invisible.
            StyleControls(panelLeft.Controls.OfType<Control>());

            prefetchSeparator.BackColor = GuiColors.ConfigAreaRegularTextColor;
            
            webServicesCompressionCheckBox.Text = LR.GetString("LR_WEB_SERVICES_COMPRESSION_DESCRIPTION");
            labelHint.Text = LR.GetString("LR_WEB_SERVICES_COMPRESSION_HINT");

            // The title gets a trailing colon here; the resource string itself has none.
            prefetchDispositionComboBox.ConfigTitle = LR.GetString("LR_PREFETCH_OPTIONS") + ":";
            prefetchDispositionDescriptionLabel.Text = LR.GetString("LR_PREFETCH_DISPOSITION_DESCRIPTION");
            prefetchDispositionNoteLabel.Text = LR.GetString("LR_PREFETCH_DISPOSITION_NOTE");

            // DataSource is assigned before DisplayMember and ValueMember, so the combo box binds
            // to items exposing these two properties.
            prefetchDispositionComboBox.DataSource = viewModel.PrefetchDispositionDataSource;
            prefetchDispositionComboBox.DisplayMember = "DisplayMember";
            prefetchDispositionComboBox.ValueMember = "ValueMember";

            // The binding copies WebServicesCompression into the checkbox, and the CheckedChanged
            // handler wired in InitializeComponent writes the checkbox state back to the view
            // model.
            webServicesCompressionCheckBox.DataBindings.Add("Checked", viewModel, "WebServicesCompression");

            foreach (var control in prefetchControls)
            {
                // One binding per control ties visibility to IsStationContainer, so the whole
                // prefetch group shows or hides together.
                control.DataBindings.Add("Visible", viewModel, "IsStationContainer");
            }

            // User changes in the combo box reach the view model through this handler; changes in
            // the view model come back through PrefetchDispositionChanged below.
            prefetchDispositionComboBox.configValueChangedEvent += prefetchDispositionComboBox_configValueChangedEvent;

            viewModel.PrefetchDispositionChanged += viewModel_PrefetchDispositionChanged;

            // Setting this flag last keeps layout passes that happen during setup from running
            // RedrawView against unset lists.
            initialized = true;

            return true;
        }

        /// <summary>
        /// Only direct children of panelLeft are passed in, so every control on the page gets the
        /// same text and background colours, the separator included.
        /// </summary>
        private void StyleControls(IEnumerable<Control> controls)
        {
            foreach (var control in controls)
            {
                control.ForeColor = GuiColors.ConfigAreaRegularTextColor;
                control.BackColor = GuiColors.ConfigAreaBackground;
            }
        }

        /// <summary>
        /// The base layout runs first, and RedrawView then places the child controls.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            RedrawView();
        }

        #endregion

        #region Private Methods

        private void RedrawView()
        {
            // Layout events can arrive before Initialize and after ShutDown; at those times the
            // control lists or the controls are not usable.
            if (!initialized)
            {
                return;
            }


            SuspendLayout();
            
            // The checkbox is 10 pixels narrower than the panel and 5 pixels taller than the
            // helper's height.
            webServicesCompressionCheckBox.Size = new Size(panelLeft.Width - 10, ConfigAreaHelper.ControlHeight(webServicesCompressionCheckBox) + 5);
            // The hint is inset symmetrically, with its left offset reused as the right margin.
            labelHint.Size = new Size(panelLeft.Width - labelHint.Left*2, ConfigAreaHelper.ControlHeight(labelHint));

            // The separator, description and note all take the hint's width. With panelLeft 1145
            // wide, the first pass gives 1145 - 2*32 = 1081; after LayoutTopToBottom moves the
            // hint to Left 10, later passes give 1145 - 20 = 1125.
            prefetchSeparator.Size = new Size(labelHint.Width, 2);

            // A screen Graphics is created only to size the combo box, and the using block
            // disposes it right after.
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                prefetchDispositionComboBox.SizeToWidestItem(g);
            }

            prefetchDispositionDescriptionLabel.Size = new Size(labelHint.Width, ConfigAreaHelper.ControlHeight(prefetchDispositionDescriptionLabel));
            prefetchDispositionNoteLabel.Size = new Size(labelHint.Width, ConfigAreaHelper.ControlHeight(prefetchDispositionNoteLabel));


            // Starting at 10, the checkbox goes to Y = 10 and the hint to 10 pixels below the
            // checkbox's bottom.
            LayoutTopToBottom(10, compressionControls);
            // The prefetch block starts 10 pixels below the lowest compression control. Hidden
            // prefetch controls keep their bounds, so this spacing does not change when they are
            // hidden.
            LayoutTopToBottom(compressionControls.Max(c => c.Bottom) + 10, prefetchControls);


            // All three panels take the height of the lowest prefetch control, so the page scrolls
            // to fit its content.
            panelMain.Height = panelRight.Height = panelLeft.Height = prefetchControls.Max(c => c.Bottom);

            ResumeLayout();
        }

        /// <summary>
        /// Every control is placed at X = 10, which replaces the designer's X positions. For
        /// example, with top 10 and a 30-pixel-high first control, that control ends at 40 and the
        /// next starts at 50.
        /// </summary>
        private void LayoutTopToBottom(int top, IEnumerable<Control> controls)
        {
            foreach (var control in controls)
            {
                control.Location = new Point(10, top);
                top = control.Bottom + 10;
            }
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Shutdown

        /// <summary>
        /// An exception from any step here goes to ConfigAreaHelper.HandleShutDownException, so the
        /// steps after it, base.ShutDown included, are skipped.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // Cleared first so that any layout triggered during teardown returns early from
                // RedrawView.
                initialized = false;

                // The handler added in InitializeComponent is removed before the checkbox is
                // disposed.
                if (webServicesCompressionCheckBox != null)
                {
                    webServicesCompressionCheckBox.CheckedChanged -= webServicesCompressionCheckBox_CheckedChanged;
                    webServicesCompressionCheckBox.Dispose();
                }

                webServicesCompressionCheckBox = null;

                if (prefetchDispositionComboBox != null)
                {
                    prefetchDispositionComboBox.configValueChangedEvent -= prefetchDispositionComboBox_configValueChangedEvent;
                    prefetchDispositionComboBox.Dispose();
                    prefetchDispositionComboBox = null;
                }

                if (viewModel != null)
                {
                    // Unsubscribing keeps the view model from calling back into a disposed combo
                    // box.
                    viewModel.PrefetchDispositionChanged -= viewModel_PrefetchDispositionChanged;
                    viewModel = null;
                }

                // The base shutdown runs last, after this page has released its own controls and
                // view model.
                base.ShutDown();
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }
        #endregion

        /// <summary>
        /// These positions and sizes only hold until the first RedrawView after Initialize, which
        /// recomputes them. This is also where the checkbox's CheckedChanged handler is attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.webServicesCompressionCheckBox = new System.Windows.Forms.CheckBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.prefetchDispositionComboBox = new ZenlaDex.ConfigArea.ConfigComboBox();
            this.prefetchDispositionDescriptionLabel = new System.Windows.Forms.Label();
            this.prefetchDispositionNoteLabel = new System.Windows.Forms.Label();
            this.prefetchSeparator = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1151, 1261);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.prefetchSeparator);
            this.panelLeft.Controls.Add(this.prefetchDispositionNoteLabel);
            this.panelLeft.Controls.Add(this.prefetchDispositionDescriptionLabel);
            this.panelLeft.Controls.Add(this.prefetchDispositionComboBox);
            this.panelLeft.Controls.Add(this.labelHint);
            this.panelLeft.Controls.Add(this.webServicesCompressionCheckBox);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(1145, 355);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(1147, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(127, 136);
            // 
            // webServicesCompressionCheckBox
            // 
            this.webServicesCompressionCheckBox.Location = new System.Drawing.Point(16, 12);
            this.webServicesCompressionCheckBox.Name = "webServicesCompressionCheckBox";
            this.webServicesCompressionCheckBox.Size = new System.Drawing.Size(1116, 52);
            this.webServicesCompressionCheckBox.TabIndex = 0;
            this.webServicesCompressionCheckBox.CheckedChanged += new System.EventHandler(this.webServicesCompressionCheckBox_CheckedChanged);
            // 
            // labelHint
            // 
            this.labelHint.Location = new System.Drawing.Point(32, 72);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(1100, 48);
            this.labelHint.TabIndex = 1;
            // 
            // prefetchDispositionComboBox
            // 
            this.prefetchDispositionComboBox.ComboBoxEnabled = true;
            this.prefetchDispositionComboBox.ConfigSelectedIndex = -1;
            this.prefetchDispositionComboBox.ConfigText = "";
            this.prefetchDispositionComboBox.ConfigTitle = "prefetchDisposition";
            this.prefetchDispositionComboBox.ConfigToolTipText = "";
            this.prefetchDispositionComboBox.DataSource = null;
            this.prefetchDispositionComboBox.DisplayMember = "";
            this.prefetchDispositionComboBox.Location = new System.Drawing.Point(16, 136);
            this.prefetchDispositionComboBox.Name = "prefetchDispositionComboBox";
            this.prefetchDispositionComboBox.SelectedItem = null;
            this.prefetchDispositionComboBox.SelectedValue = null;
            this.prefetchDispositionComboBox.Size = new System.Drawing.Size(264, 39);
            this.prefetchDispositionComboBox.TabIndex = 3;
            this.prefetchDispositionComboBox.ValueMember = "";
            // 
            // prefetchDispositionDescriptionLabel
            // 
            this.prefetchDispositionDescriptionLabel.Location = new System.Drawing.Point(13, 188);
            this.prefetchDispositionDescriptionLabel.Name = "prefetchDispositionDescriptionLabel";
            this.prefetchDispositionDescriptionLabel.Size = new System.Drawing.Size(1100, 48);
            this.prefetchDispositionDescriptionLabel.TabIndex = 4;
            this.prefetchDispositionDescriptionLabel.Text = "prefetchDispositionDescription";
            // 
            // prefetchDispositionNoteLabel
            // 
            this.prefetchDispositionNoteLabel.Location = new System.Drawing.Point(13, 254);
            this.prefetchDispositionNoteLabel.Name = "prefetchDispositionNoteLabel";
            this.prefetchDispositionNoteLabel.Size = new System.Drawing.Size(1100, 48);
            this.prefetchDispositionNoteLabel.TabIndex = 5;
            this.prefetchDispositionNoteLabel.Text = "prefetchDispositionNote";
            // 
            // prefetchSeparator
            // 
            this.prefetchSeparator.BackColor = System.Drawing.SystemColors.ControlText;
            this.prefetchSeparator.Location = new System.Drawing.Point(16, 117);
            this.prefetchSeparator.Name = "prefetchSeparator";
            this.prefetchSeparator.Size = new System.Drawing.Size(1116, 2);
            this.prefetchSeparator.TabIndex = 6;
            // 
            // GeneralPerformancePageView
            // 
            this.ConfigProportion = 0.99D;
            this.Name = "GeneralPerformancePageView";
            this.Size = new System.Drawing.Size(1151, 1261);
            this.panelLeft.ResumeLayout(false);

        }

        /// <summary>
        /// This runs on every change of Checked, including changes pushed in by the data binding.
        /// </summary>
        private void webServicesCompressionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            viewModel.WebServicesCompression = webServicesCompressionCheckBox.Checked;
        }

        private void prefetchDispositionComboBox_configValueChangedEvent(object sender)
        {
            // The value comes from the ValueMember property of the selected item, so those values
            // must be strings for this cast to work; a null selection passes through as null.
            viewModel.PrefetchDisposition = (string)prefetchDispositionComboBox.SelectedValue;
        }

        /// <summary>
        /// The view model reports the new position as an index into the data source, not as a
        /// value.
        /// </summary>
        private void viewModel_PrefetchDispositionChanged(object sender, DataSourceIndexChangedArgs e)
        {
            // The selection follows the index from the view model, so changes made elsewhere show
            // here.
            prefetchDispositionComboBox.ConfigSelectedIndex = e.NewIndex;
        }

        /// <summary>
        /// There is one logger for the class, shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (GeneralPerformancePageView));
    }
}
