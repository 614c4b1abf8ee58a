/*
 * Builds a details page split into a left and right panel, with a row of Cancel, Next, Back, Save
 * and Finish buttons along the bottom, placed by ResizePanels from a left-panel proportion.
 * Initialize styles and sizes the buttons, leaves only Cancel visible, sets the validation icon
 * and hooks Layout, so after it succeeds both Resize and Layout re-place the controls. Validity is
 * read back from the ErrorProvider: IsValid and ResetErrorProviders walk nested controls
 * recursively and treat non-empty error text on a control that causes validation as an error.
 * EndCurrentEdit commits pending edits through the binding manager for the data source given to
 * the constructor.
 */
using System;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using System.Linq;

namespace ZenlaDex.ConfigArea
{
    public class BasicPresetsConfigDetailsPageView: BaseComponentView
    {
        // Required designer variable.
        private System.ComponentModel.Container components = null;

        protected object dataSource;

        protected Panel panelLeft;
        protected Panel panelRight;
        protected Button cmdCancel;
        protected Button cmdNext;
        protected Button cmdBack;
        protected Button cmdSave;
        protected Button cmdFinish;
        protected ErrorProvider errorProvider;

        private static readonly log4net.ILog log
            = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.BasicPresetsConfigDetailsPageView");

        /// <summary>
        /// Only values strictly between 0 and 1 are stored, and each one re-runs ResizePanels at
        /// once; 0, 1 or anything outside that range is ignored without notice. For example, 0.3 on
        /// a width of 600 gives a 180-pixel left panel and a 420-pixel right panel.
        /// </summary>
        public double ConfigProportion
        {
            set
            {
                if (value < 1 && value > 0)
                {
                    proportion = value;
                    this.ResizePanels();
                }
            }
            get { return proportion; }
        }

        /// <summary>
        /// The default splits the width evenly between the two panels.
        /// </summary>
        private double proportion = 0.50;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BasicPresetsConfigDetailsPageView()
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
        }

        public BasicPresetsConfigDetailsPageView(Object dataSource)
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
            this.dataSource = dataSource;
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // GUI
            cmdCancel.BackColor = GuiColors.ButtonBackColor;
            cmdCancel.ForeColor = GuiColors.ButtonForeColor;
            // Only Cancel starts out visible; Next, Back, Save and Finish stay hidden until
            // something sets them visible.
            cmdCancel.Visible = true;

            cmdNext.BackColor = GuiColors.ButtonBackColor;
            cmdNext.ForeColor = GuiColors.ButtonForeColor;
            cmdNext.Visible = false;

            cmdBack.BackColor = GuiColors.ButtonBackColor;
            cmdBack.ForeColor = GuiColors.ButtonForeColor;
            cmdBack.Visible = false;

            cmdSave.BackColor = GuiColors.ButtonBackColor;
            cmdSave.ForeColor = GuiColors.ButtonForeColor;
            cmdSave.Visible = false;

            cmdFinish.BackColor = GuiColors.ButtonBackColor;
            cmdFinish.ForeColor = GuiColors.ButtonForeColor;
            cmdFinish.Visible = false;
            
            // Buttons are sized before the Layout hook below is added, because ResizePanels
            // positions every button from its width.
            GuiUtilities.SizeButton(this, cmdSave);
            GuiUtilities.SizeButton(this, cmdNext);
            GuiUtilities.SizeButton(this, cmdCancel);
            GuiUtilities.SizeButton(this, cmdBack);
            GuiUtilities.SizeButton(this, cmdFinish);

            errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

            // Layout handling starts only once Initialize has run. Unlike the Resize handler, it
            // also calls LayoutChildControls.
            this.Layout += (BasicPresetsConfigDetailsPageView_Layout);
            
            return true;
        }

        /// <summary>
        /// Forcibly commits unsaved changes from controls bound to a DataSource
        /// (in this/a relevant object's tree), that can be accepted.
        /// (According to on-line help).
        /// </summary>
        public virtual void EndCurrentEdit()
        {  // to be overridden
            // A page built without a data source has nothing to commit. A source never bound here
            // still reaches the indexer, and the null check below only covers a null manager.
            if (dataSource == null)
            {
                return;
            }

            BindingManagerBase bindingManagerBase = BindingContext[dataSource];

            if (bindingManagerBase != null)
            {
                bindingManagerBase.EndCurrentEdit();
            }
        }

        /// <summary>
        /// Resets error providers.
        /// </summary>
        public virtual void ResetErrorProviders()
        {  // to be overridden
            // Each direct child is passed in as a container, so error text is cleared on that
            // child's descendants, not on the child itself.
            foreach (Control aControl in this.Controls)
            {
                ResetErrorProvidersHelper(aControl);
            }
        }

        /// <summary>
        /// Resets error provider text of all controls contained inside the given container.
        /// </summary>
        /// <param name="container">Container.  May not be null.</param>
        private void ResetErrorProvidersHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("ResetErrorProvidersHelper(): container is null, returning immediately");
                return;
            }

            foreach (Control aControl in container.Controls)
            {
                log.Debug("ResetErrorProvidersHelper(): determining whether or not to reset error provider text for control '"
                          + aControl.Name
                          + "'"
                          );
                // Only controls that cause validation have their error text cleared, but the
                // recursion below still descends into every control.
                if (aControl.CausesValidation)
                {
                    log.Debug("ResetErrorProvidersHelper(): resetting error provider text for control '"
                            + aControl.Name
                            + "'"
                            );
                    // Setting an empty string removes the error icon and its text for that
                    // control.
                    errorProvider.SetError(aControl, "");
                }

                ResetErrorProvidersHelper(aControl);
            }
        }


        /// <summary>
        /// Checks whether or not all of the controls on this BasicPresetsConfigDetailsPageView
        /// are valid.
        /// </summary>
        /// <returns>True iff all of the controls within this BasicPresetsConfigDetailsPageView are valid.</returns>
        public virtual bool IsValid()
        {  // to be overridden
            // Checking stops at the first child whose subtree holds an error. As in
            // ResetErrorProviders, a direct child's own error text is never looked at, only that
            // of its descendants.
            foreach (Control aControl in this.Controls)
            {
                if (!IsValidHelper(aControl))
                {
                    return false;
                }
            }

            return true;
        }

         /// <summary>
         /// Checks whether or not all of the controls contained inside the given container are valid.
         /// </summary>
         /// <param name="container">Container.  Can be null since this method is recursive.</param>
         /// <returns>True iff all of the controls within the given container are valid.</returns>
        private bool IsValidHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("isValidHelper(): container is null, returning immediately");
                return true;
            }

            foreach (Control aControl in container.Controls)
            {
                log.Debug("isValidHelper(): validating control '" + aControl.Name + "'");
                // GetError returns an empty string for a control with no error, so any other text
                // counts as a failure.
                if (aControl.CausesValidation && errorProvider.GetError(aControl) != "")
                {
                    log.Debug("isValidHelper(): error found for control '" + aControl.Name + "'");
                    return false;
                }

                // The search is depth first, so an error at any depth makes the whole container
                // invalid.
                if (!IsValidHelper(aControl))
                {
                    log.Debug("isValidHelper(): error found in one of the children of control '" + aControl.Name + "'");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Empty hook called from the Layout handler after the panels and buttons have been placed.
        /// </summary>
        protected virtual void LayoutChildControls()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            base.ShutDown();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdBack = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdFinish = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.SuspendLayout();
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Right))));
            this.panelRight.Location = new System.Drawing.Point(424, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(200, 256);
            this.panelRight.TabIndex = 2;
            // 
            // panelLeft
            // 
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(88, 256);
            this.panelLeft.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(96, 72);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = LR.GetString("LR_CANCEL");
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(160, 112);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.TabIndex = 4;
            this.cmdNext.Text = LR.GetString("LR_NEXT") + " >";
            // 
            // cmdBack
            // 
            this.cmdBack.Location = new System.Drawing.Point(232, 144);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.TabIndex = 4;
            this.cmdBack.Text = "< " + LR.GetString("LR_BACK");
            // 
            // cmdSave
            // 
            this.cmdSave.Enabled = false;
            this.cmdSave.Location = new System.Drawing.Point(96, 152);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.TabIndex = 2;
            this.cmdSave.Text = LR.GetString("LR_OK");
            // 
            // cmdFinish
            // 
            this.cmdFinish.Location = new System.Drawing.Point(192, 48);
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.TabIndex = 2;
            this.cmdFinish.Text = LR.GetString("LR_FINISH");
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // BasicPresetsConfigDetailsPageView
            // 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.cmdFinish);
            this.Name = "BasicPresetsConfigDetailsPageView";
            this.Size = new System.Drawing.Size(624, 304);
            this.Resize += new System.EventHandler(this.BaseConfigDetailsPageView_Resize);
            this.ResumeLayout(false);
        }

        #endregion


        protected void ResizePanels()
        {
            // The casts truncate. At width 625 and proportion 0.5, both panels get 312 pixels and
            // the right panel starts at 313, which leaves a one-pixel gap at x = 312.
            panelLeft.Width = (int) (Width * proportion);
            panelRight.Width = (int) (Width*(1 - proportion));

            panelLeft.Top = 0;
            panelRight.Top = 0;

            panelRight.Left = Width - panelRight.Width;
            // Two button heights are kept free below the panels. With height 304 and a 23-pixel
            // button, the panels get 258 pixels and the buttons sit at top 258 + 11 = 269, centred
            // in that strip.
            panelRight.Height = Height - cmdCancel.Height*2;

            panelLeft.Height = panelRight.Height;

            // Cancel is kept 20 pixels from the right edge.
            cmdCancel.Location = new System.Drawing.Point(Width - 20 - cmdCancel.Width,
                                                           panelRight.Height + cmdCancel.Height/2);
            // Next, Save and Finish all take the same spot 5 pixels left of Cancel, so they
            // overlap if more than one of them is visible.
            cmdNext.Location = new System.Drawing.Point(cmdCancel.Left - 5 - cmdNext.Width, cmdCancel.Top);
            cmdSave.Location = new System.Drawing.Point(cmdCancel.Left - 5 - cmdSave.Width, cmdCancel.Top);
            cmdFinish.Location = new System.Drawing.Point(cmdCancel.Left - 5 - cmdFinish.Width, cmdCancel.Top);
            // Back is placed to the left of whichever of Next, Save or Finish is showing.
            int forwardLeft = cmdSave.Visible ? cmdSave.Left : (cmdFinish.Visible ? cmdFinish.Left : cmdNext.Left);
            cmdBack.Location = new System.Drawing.Point(forwardLeft - 5 - cmdBack.Width, cmdCancel.Top);
        }

        private void BaseConfigDetailsPageView_Resize(object sender, EventArgs e)
        {
            ResizePanels();
        }

        private void BasicPresetsConfigDetailsPageView_Layout(object sender, LayoutEventArgs e)
        {
            // Suspending layout lets the panel and child moves be applied together when layout
            // resumes, rather than one at a time.
            this.SuspendLayout();
            ResizePanels();
            LayoutChildControls();
            this.ResumeLayout();
        }

    }
}
