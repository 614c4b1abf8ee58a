using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using log4net;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// BaseConfigDetailsPageView
    /// </summary>
    /// <remarks>
    /// This is the top level view associated with the configuration detail tasks. It is responsible for
    /// triggering identification of the correct detail sheet to be displayed.
    /// </remarks>
    public class BaseConfigDetailsPageView : BaseComponentView
    {
        #region Private (and protected) members

        //
        // Logging
        // 
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        //
        // class members
        //
        private bool initialized = false; // flag to prevent Layout from being called before we're ready for it

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        protected System.Windows.Forms.ErrorProvider errorProvider;

        protected object dataSource;  // The data for this view
        protected System.Windows.Forms.Panel panelMain;
        protected System.Windows.Forms.Panel panelLeft;
        protected System.Windows.Forms.Panel panelRight;

        // left/right split ratio
        private double proportion = 0.5;
        protected NodeItemArgs.ENodeItemType nodeItemType = NodeItemArgs.ENodeItemType.None;

        #endregion
        #region Public Properties
        /// <summary>
        /// Accepted values lie strictly between 0 and 1; anything else, including exactly 0 or 1,
        /// is silently ignored and the previous ratio is kept.
        /// </summary>
        public double ConfigProportion
        {
            get { return proportion; }
            set
            {
                // Because 1.0 is rejected, a subclass setting ConfigProportion = 1 leaves the
                // ratio unchanged.
                if (value < 1.0 && value > 0.0)
                {
                    proportion = value;
                    ResizePanels();
                }
            }
        }

        public NodeItemArgs.ENodeItemType NodeItemType
        {
            get { return nodeItemType; }
            set { nodeItemType = value; }
        }
        #endregion        

        //------------------------------------------------
        //													CONSTRUCTORS 
        //------------------------------------------------		
        #region Constructors
        public BaseConfigDetailsPageView()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            BackColor = GuiColors.ConfigAreaXPanderBackColor;
        }


        public BaseConfigDetailsPageView(object dataSource)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
            this.dataSource = dataSource;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Inializes this instance.
        /// </summary>
        /// <returns>Boolean to indicate successfull initialization</returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // The icon can only be set once the base has initialized, so it happens here rather
            // than in the constructor.
            errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

            // Set before hooking Layout so the first layout pass can size the panels; ResizePanels
            // returns early while this is false.
            initialized = true;

            // on layout event (parent resize), call LayoutChildControls
            this.Layout += this.BaseConfigDetailsPageView_Layout;
            return true;
        }
        #endregion
        #region Protected Methods

        /// <summary>
        /// Commits any pending changes from the user
        /// </summary>
        public virtual void EndCurrentEdit()
        {
            // BindingContext creates a manager on demand for the data source, so edits pending in
            // bound controls are pushed into dataSource here.
            BindingManagerBase bm = this.BindingContext[dataSource];
            if (bm != null && !ReadingValues)
            {
                bm.EndCurrentEdit();
            }
        }

        /// <summary>
        /// While a newly loaded item's values are read into the bound controls, the controls' change handlers store
        /// nothing (EndCurrentEdit would store the controls not read yet, the last item's values, into the new one).
        /// </summary>
        public static bool ReadingValues { get; set; }

        /// <summary>
        /// Clears any existing error flags for all child controls
        /// </summary>
        public virtual void ResetErrorProviders()
        {
            foreach (Control ctl in this.Controls)
            {
                ResetErrorProvidersHelper(ctl);
            }
        }
        /// <summary>
        /// Recurses through every nesting level, clearing the error only on controls that take part
        /// in validation.
        /// </summary>
        private void ResetErrorProvidersHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("ResetErrorProvidersHelper(): container is null, returning immediately");
                return;
            }

            // A copy: under Mono the error provider adds its icon control beside each control it is given.
            foreach (Control ctl in new System.Collections.ArrayList(container.Controls))
            {
                if (ctl.CausesValidation)
                {
                    this.errorProvider.SetError(ctl, "");
                }
                ResetErrorProvidersHelper(ctl);
            }
        }

        /// <summary>
        /// Checks all control that cause validation for valid data
        /// </summary>
        /// <returns>True if all contained controls are valid</returns>
        public virtual bool IsValid()
        {
            foreach (Control ctl in this.Controls)
            {
                if (!IsValidHelper(ctl))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false on the first validating control, at any depth, that still carries a
        /// non-empty error text; a null container counts as valid.
        /// </summary>
        private bool IsValidHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("isValidHelper(): container is null, returning immediately");
                return true;
            }

            bool isValid = true;
            // A copy: under Mono the error provider adds its icon control beside each control it is asked about.
            foreach (Control ctl in new System.Collections.ArrayList(container.Controls))
            {
                if (ctl.CausesValidation && errorProvider.GetError(ctl) != "")
                {
                    return false;
                }
                if (!IsValidHelper(ctl))
                {
                    return false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Implement this to resposition controls when the parent is resized.
        /// </summary>
        protected virtual void LayoutChildControls()
        {
            // In the base class, do nothing but this will be overridden by sub-classes.
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first so any layout raised during teardown does not touch panels that
                // are about to be nulled.
                initialized = false;
                this.Layout -= this.BaseConfigDetailsPageView_Layout;

                if (errorProvider != null)
                {
                    errorProvider.Dispose();
                }

                // Subclasses that lay out after ShutDown would meet null panels, so they must
                // check their own initialized flag.
                this.panelMain = null;
                this.panelLeft = null;
                this.panelRight = null;

                this.errorProvider = null;
                this.dataSource = null;
                base.ShutDown();
            }
            catch (Exception e)
            {
                // Exceptions are handed off so a failure here does not stop shutdown of the rest
                // of the configuration area.
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }


        private void InitializeComponent()
        {
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.AutoScrollMargin = new System.Drawing.Size(5, 0);
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(624, 256);
            this.panelMain.TabIndex = 3;
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRight.Location = new System.Drawing.Point(424, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(200, 256);
            this.panelRight.TabIndex = 2;
            // 
            // panelLeft
            // 
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(200, 256);
            this.panelLeft.TabIndex = 1;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // BaseConfigDetailsPageView
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "BaseConfigDetailsPageView";
            this.Size = new System.Drawing.Size(624, 256);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// Resizes the left and right panels according to the current proportion.
        /// </summary>
        protected void ResizePanels()
        {
            // Panels may not exist or be sized sensibly before Initialize completes.
            if (initialized == false)
            {
                return;
            }
            this.SuspendLayout();
            this.panelMain.Width = this.ClientSize.Width;
            // Truncation of both widths can leave one pixel spare, e.g. width 625 at 0.5 gives 312
            // + 312.
            this.panelLeft.Width = (int)(this.panelMain.Width * proportion);
            this.panelRight.Width = (int)(this.panelMain.Width * (1 - proportion));
            // The right panel is placed directly after the left so no gap or overlap depends on
            // the designer positions.
            this.panelRight.Left = this.panelLeft.Right;
            this.ResumeLayout();
        }

        private void BaseConfigDetailsPageView_Layout(object sender, LayoutEventArgs e)
        {
            // Suspended so panel resizing and child layout apply as one pass instead of raising
            // nested layouts.
            this.SuspendLayout();
            ResizePanels();
            LayoutChildControls();
            this.ResumeLayout();
        }

     }// class BaseConfigDetailsPageView
}//namespace ZenlaDex.ConfigArea
