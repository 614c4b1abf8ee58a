/*
 * Base page view for configuration details that holds a data source, a left panel docked to fill
 * the view and an ErrorProvider for flagging invalid input. Initialize loads the error icon, sets
 * initialized and hooks Layout. Resize and SizeChanged are hooked when the components are built,
 * and all three events end in ResizePanels, which does nothing until initialized is set. IsValid
 * and ResetErrorProviders walk the control tree recursively to read or clear error texts, and
 * EndCurrentEdit commits pending binding edits for the data source. ShutDown clears initialized,
 * unhooks the three events and disposes the error provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class SimpleConfigDetailsPageView : BaseComponentView
	{
		#region Fields
		private Container				            components;
        /// <summary>
        /// Protected so derived pages can bind to it; set only by the one-argument constructor and
        /// cleared in ShutDown.
        /// </summary>
        protected object                            dataSource;
        /// <summary>
        /// Gates ResizePanels, so resize events raised while the components are built or after
        /// ShutDown leave the panel alone.
        /// </summary>
        private bool                                initialized = false;
        protected System.Windows.Forms.Panel			panelLeft;
        protected System.Windows.Forms.ErrorProvider errorProvider;
        #endregion


        #region Constructors

        public SimpleConfigDetailsPageView()
        {
            InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;

            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
        }

        public SimpleConfigDetailsPageView(object dataSource)
        {
            InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;

            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;

            this.dataSource = dataSource;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes this view.
        /// </summary>
        /// <returns>true when successful, false otherwise</returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

            // Set before Layout is hooked, so the first layout pass already resizes the panel.
            initialized = true;

            // Hook up events
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.SimpleConfigDetailsPageView_Layout);

            return true;
        }

        public virtual void EndCurrentEdit()
        {
            // The binding context returns the manager for the data source, and ending its edit
            // pushes pending control values into the bound object.
            BindingManagerBase currencyManager = this.BindingContext[dataSource];
            if (currencyManager != null)
            {
                currencyManager.EndCurrentEdit();
            }
        }

        public virtual void ResetErrorProviders()
        {
            // Each direct child is passed as a container, so errors are cleared on its descendants
            // at any depth but not on the child itself.
            foreach (Control control in this.Controls)
            {
                ResetErrorProvidersHelper(control);
            }
        }

        private void ResetErrorProvidersHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("ResetErrorProvidersHelper(): container is null, returning immediately");
                return;
            }

            foreach (Control control in container.Controls)
            {
                log.Debug("ResetErrorProvidersHelper(): determining whether or not to reset error provider " +
                          "text for control '" + control.Name + "'");

                if (control.CausesValidation)
                {
                    log.Debug("ResetErrorProvidersHelper(): resetting error provider text for control '" +
                              control.Name + "'");

                    // An empty string removes the error icon and text for the control.
                    errorProvider.SetError(control, "");
                }

                // Recurses whether or not the control causes validation, so nested controls are
                // still reached.
                ResetErrorProvidersHelper(control);
            }
        }

        /// <summary>
        /// Returns false at the first control found with a non-empty error, searching depth first.
        /// As in ResetErrorProviders, the direct children are only searched through, not checked
        /// themselves.
        /// </summary>
        public virtual bool IsValid()
        {
            foreach (Control control in this.Controls)
            {
                if (!IsValidHelper(control))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsValidHelper(Control container)
        {
            if (container == null)
            {
                log.Debug("isValidHelper(): container is null, returning immediately");
                return true;
            }

            foreach (Control control in container.Controls)
            {
                log.Debug("isValidHelper(): validating control '" + control.Name + "'");

                // Only controls with CausesValidation set count; an error text left on any other
                // control is ignored.
                if (control.CausesValidation && errorProvider.GetError(control) != "")
                {
                    log.Debug("isValidHelper(): error found for control '" + control.Name + "'");

                    return false;
                }

                if (!IsValidHelper(control))
                {
                    log.Debug("isValidHelper(): error found in one of the children of control '" + control.Name + "'");

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Empty hook that the Layout handler calls after resizing the panel; derived pages can
        /// override it to place their own controls.
        /// </summary>
        protected virtual void LayoutChildControls()
        {
        }

        #region Shutdown
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first so any layout or resize event raised during teardown returns early
                // in ResizePanels.
                initialized = false;

                this.Layout -= new System.Windows.Forms.LayoutEventHandler(this.SimpleConfigDetailsPageView_Layout);
                this.Resize -= new System.EventHandler(this.BaseConfigDetailsPageView_Resize);
                this.SizeChanged -= new System.EventHandler(this.BaseConfigDetailsPageView_SizeChanged);
            
                // The error provider is null from here on, so IsValid and ResetErrorProviders must
                // not be called once ShutDown has run.
                if (errorProvider != null)
                {
                    errorProvider.Dispose();
                }

                dataSource = null;
                errorProvider = null;
                

                base.ShutDown();
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }
       #endregion

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer method.
        /// </summary>
		private void InitializeComponent()
		{
            this.panelLeft = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(624, 304);
            this.panelLeft.TabIndex = 1;
            this.errorProvider.ContainerControl = this;
            // 
            // BasicConfigDetailsPageView
            // 
            this.Controls.Add(this.panelLeft);
            this.Name = "BasicConfigDetailsPageView";
            this.Size = new System.Drawing.Size(624, 304);
            this.Resize += new System.EventHandler(this.BaseConfigDetailsPageView_Resize);
            this.SizeChanged += new System.EventHandler(this.BaseConfigDetailsPageView_SizeChanged);
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Stretches the left panel to the view's full width and height, and does nothing before
        /// Initialize or after ShutDown. For example, a 624 by 304 view gives a 624 by 304 panel at
        /// top 0.
        /// </summary>
        protected void ResizePanels()
        {
            if (!initialized)
            {
                return;
            }
            panelLeft.Width = Width;
            panelLeft.Top = 0;
            panelLeft.Height = Height;
        }

        private void BaseConfigDetailsPageView_Resize(object sender, EventArgs e)
        {
            this.ResizePanels();
        }

        private void BaseConfigDetailsPageView_SizeChanged(object sender, EventArgs e)
        {
            this.ResizePanels();
        }

        private void SimpleConfigDetailsPageView_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended while the panel is resized and LayoutChildControls runs, so
            // those changes do not start nested layout passes before ResumeLayout.
            this.SuspendLayout();
            this.ResizePanels();
            this.LayoutChildControls();
            this.ResumeLayout();
        }

		private static readonly ILog log = LogManager.GetLogger(typeof(SimpleConfigDetailsPageView));
    }
}
