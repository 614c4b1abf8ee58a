/*
 * Provides a base user control for configuration detail pages: a left and a right panel side by
 * side above a row of Cancel, Next, Back, Save and Finish buttons, plus an ErrorProvider that
 * subclasses use for field validation. Both constructors create the controls in
 * InitializeComponent, but styling, button sizing and the Layout handler take effect only once
 * Initialize succeeds and sets the initialized flag, which ResizePanels checks before touching any
 * control. On each layout pass the panels are split by ConfigProportion and the buttons are placed
 * along the bottom, and then subclasses arrange their own controls in LayoutChildControls. IsValid
 * and ResetErrorProviders walk the control tree, reading or clearing ErrorProvider texts, and
 * ShutDown disposes the buttons and the error provider and nulls their fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Base page for configuration details, with two panels and navigation buttons.
    /// </summary>
    public class BasicConfigDetailsPageView : BaseComponentView
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.ConfigArea.BasicConfigDetailsPageView" );

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by Initialize and cleared by ShutDown; while it is false, ResizePanels returns at
        /// once, so Resize events raised before Initialize or after teardown do nothing.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Key that EndCurrentEdit uses in this control's BindingContext; it is null when the
        /// parameterless constructor is used, and ShutDown clears it.
        /// </summary>
        protected object dataSource;

        protected Panel panelLeft;
        protected Panel panelRight;
        protected Button cmdCancel;
        protected Button cmdNext;
        protected Button cmdBack;
        protected Button cmdSave;
        protected Button cmdFinish;
        /// <summary>
        /// Holds a validation message per control; IsValid treats any non-empty message on a
        /// control with CausesValidation set as a failure.
        /// </summary>
        protected ErrorProvider errorProvider;

        /// <summary>
        /// Share of the control's width given to the left panel; the right panel takes the rest.
        /// </summary>
        public double ConfigProportion
        {
            set
            {
                // Makes sure that the proportion 0<n<1 is set
                if ( value < 1 && value > 0 )
                {
                    // A value such as 0, 1 or 1.5 leaves the previous proportion in place and
                    // raises no error.
                    this.proportion = value;
                    // Has a visible effect only after Initialize; before that, ResizePanels
                    // returns early and the value is applied on the first layout.
                    this.ResizePanels();
                }
            }
            get
            {
                return this.proportion;
            }
        }

        /// <summary>
        /// The default splits the width evenly, for example 312 and 312 pixels at the designer
        /// width of 624.
        /// </summary>
        private double proportion = 0.5;


        public BasicConfigDetailsPageView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;
        }


        /// <summary>
        /// Does the same setup as the parameterless constructor and also keeps the given object for
        /// EndCurrentEdit's binding lookup.
        /// </summary>
        public BasicConfigDetailsPageView( object dataSource ) : base()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.BackColor = GuiColors.ConfigAreaXPanderBackColor;

            this.dataSource = dataSource;
        }


        /// <summary>
        /// Must run before the page is laid out; if the base initialization fails, it returns false
        /// without styling anything.
        /// </summary>
        public override bool Initialize()
        {
            if ( !base.Initialize() )
            {
                log.Error( "Initialize(): call to base.Initialize() failed" );
                return false;
            }

            cmdCancel.BackColor = GuiColors.ButtonBackColor;
            cmdCancel.ForeColor = GuiColors.ButtonForeColor;
            // Only Cancel starts visible; subclasses decide which of Next, Back, Save or Finish to
            // show.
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

            // Buttons are sized before any layout pass, because ResizePanels reads their widths
            // and the Cancel height to place them.
            GuiUtilities.SizeButton( this, cmdSave );
            GuiUtilities.SizeButton( this, cmdNext );
            GuiUtilities.SizeButton( this, cmdCancel );
            GuiUtilities.SizeButton( this, cmdBack );
            GuiUtilities.SizeButton( this, cmdFinish );

            errorProvider.Icon = ImpaxGraphics.GetIcon( "ICON_ValidationError.ico" );

            // Set before the Layout handler is attached, so that the first layout pass is not
            // skipped by ResizePanels.
            initialized = true;
            
            // Attached here rather than in InitializeComponent, so no layout logic runs before the
            // buttons are styled and sized; ShutDown detaches it.
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.BasicConfigDetailsPageView_Layout);
            return true;
        }


        /// <summary>
        /// Only the binding manager kept for dataSource itself is ended; bindings to other objects,
        /// or through a data member path, have their own managers and are not committed here.
        /// </summary>
        public virtual void EndCurrentEdit()
        {
            // Make sure that to end the current edit, otherwise
            // the values wont be put into the data source.
            BindingManagerBase bm = this.BindingContext[dataSource];
            if ( bm != null )
            {
                bm.EndCurrentEdit();
            }
        }


        /// <summary>
        /// Each top-level child is passed to the helper only as a container, so texts are cleared
        /// on its descendants.
        /// </summary>
        public virtual void ResetErrorProviders()
        {
            // Runs through all child controls, and deletes all error providers.
            foreach ( Control theControl in Controls )
            {
                ResetErrorProvidersHelper( theControl );
            }
        }


        /// <summary>
        /// Walks the tree depth first; a control without CausesValidation is not cleared, but its
        /// children are still visited, so fields inside such a panel are still reset.
        /// </summary>
        private void ResetErrorProvidersHelper( Control container )
        {
            // Resets the contents of the error providers.
            if ( container == null )
            {
                log.Debug( "ResetErrorProvidersHelper(): container is null, returning immediately" );
                return;
            }

            // Goes through all children of the container control.
            foreach ( Control c in container.Controls )
            {
                log.Debug( "ResetErrorProvidersHelper(): determining whether or not to reset error provider text for control '" + c.Name + "'" );
                // Only controls that causes validation is checked.
                if ( c.CausesValidation )
                {
                    log.Debug( "ResetErrorProvidersHelper(): resetting error provider text for control '" + c.Name + "'" );
                    // An empty string removes the error icon for that control.
                    errorProvider.SetError( c, "" );
                }
                // Recursive call for the children of the control.
                ResetErrorProvidersHelper( c );
            }
        }


        /// <summary>
        /// Unlike the reset, this checks each top-level child itself before its descendants, and it
        /// stops at the first non-empty text. A page with no texts set, including one never
        /// validated, counts as valid, because only texts set earlier are read.
        /// </summary>
        public virtual bool IsValid()
        {
            // Makes sure that all validation has been made.
            foreach ( Control theControl in Controls )
            {
                // Short-circuits: for example, an error on panelRight returns false before its
                // children are searched.
                if ( ( theControl.CausesValidation && errorProvider.GetError( theControl ) != "" ) || !this.IsValidHelper( theControl ) )
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Same walk as ResetErrorProvidersHelper, but it only reads; a null container counts as
        /// valid.
        /// </summary>
        private bool IsValidHelper( Control container )
        {
            // returns whether or not the currently visible screen is valid, i.e. wheter all errorprovider texts are "" or not
            if ( container == null )
            {
                log.Debug( "isValidHelper(): container is null, returning immediately" );
                return true;
            }

            // Checks the value of all error providers on the screen.
            foreach ( Control c in container.Controls )
            {
                log.Debug( "isValidHelper(): validating control '" + c.Name + "'" );
                // Only checks controls that causes validation, the rest of the controls are ignored.
                if ( c.CausesValidation && errorProvider.GetError( c ) != "" )
                {
                    log.Debug( "isValidHelper(): error found for control '" + c.Name + "'" );
                    return false;
                }
                // Do a check on the eventual children of the control.
                if ( !this.IsValidHelper( c ) )
                {
                    // If the recursive call returns a validation error, the error is returned.
                    log.Debug( "isValidHelper(): error found in one of the children of control '" + c.Name + "'" );
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Called after ResizePanels on every Layout event, so overrides can position controls
        /// inside panelLeft and panelRight at their final sizes.
        /// </summary>
        protected virtual void LayoutChildControls()
        {
            // The default behavior is to do nothing
        }        


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only on an explicit Dispose call, while base.Dispose runs in
            // both cases.
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Any exception is passed to ConfigAreaHelper.HandleShutDownException instead of being
        /// thrown, so a failure part way through skips the remaining steps, including
        /// base.ShutDown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                // Cleared first so that any layout or resize raised during teardown stops in
                // ResizePanels before it reaches disposed buttons.
                this.initialized = false;

                // Removing with new delegate instances works because delegates compare equal by
                // target and method; this undoes the subscriptions made in Initialize and
                // InitializeComponent.
                this.Layout -= new System.Windows.Forms.LayoutEventHandler( BasicConfigDetailsPageView_Layout );
                this.Resize -= new System.EventHandler( this.BaseConfigDetailsPageView_Resize );

                if ( this.cmdCancel    != null ) { this.cmdCancel.Dispose();    }
                if ( this.cmdNext      != null ) { this.cmdNext.Dispose();      }
                if ( this.cmdBack      != null ) { this.cmdBack.Dispose();      }
                if ( this.cmdSave      != null ) { this.cmdSave.Dispose();      }
                if ( this.cmdFinish    != null ) { this.cmdFinish.Dispose();    }
                if ( this.errorProvider != null ) { this.errorProvider.Dispose(); }

                // With these fields null, Initialize cannot be run again on this instance.
                this.cmdCancel    = null;
                this.cmdNext      = null;
                this.cmdBack      = null;
                this.cmdSave      = null;
                this.cmdFinish    = null;
                this.errorProvider = null;
                this.dataSource    = null;

                base.ShutDown();
            }
            catch ( Exception e )
            {
                ConfigAreaHelper.HandleShutDownException( e );
            }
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
            this.panelLeft.Size = new System.Drawing.Size(88, 256);
            this.panelLeft.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(96, 72);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_CANCEL");
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(160, 112);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.TabIndex = 4;
            this.cmdNext.Text = ZenlaDex.LanguageResources.LR.GetString("LR_NEXT") + " >";
            // 
            // cmdBack
            // 
            this.cmdBack.Location = new System.Drawing.Point(232, 144);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.TabIndex = 4;
            this.cmdBack.Text = "< " + ZenlaDex.LanguageResources.LR.GetString("LR_BACK");
            // 
            // cmdSave
            // 
            this.cmdSave.Enabled = false;
            this.cmdSave.Location = new System.Drawing.Point(96, 152);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.TabIndex = 2;
            this.cmdSave.Text = ZenlaDex.LanguageResources.LR.GetString("LR_OK");
            // 
            // cmdFinish
            // 
            this.cmdFinish.Location = new System.Drawing.Point(192, 48);
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.TabIndex = 2;
            this.cmdFinish.Text = ZenlaDex.LanguageResources.LR.GetString("LR_FINISH");
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // BasicConfigDetailsPageView
            // 
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.cmdFinish);
            this.Name = "BasicConfigDetailsPageView";
            this.Size = new System.Drawing.Size(624, 304);
            this.Resize += new System.EventHandler(this.BaseConfigDetailsPageView_Resize);
            this.ResumeLayout(false);

        }


        #endregion


        // Resize all the panels inside the basic config page, considering the
        // size of the panel, and the given proportion.
        protected void ResizePanels()
        {
            // Returns early before Initialize and after ShutDown, when the buttons are unsized or
            // null.
            if ( !initialized )
            {
                return;
            }

            // Each width is truncated on its own, so together they can fall one pixel short: with
            // Width 624 and proportion 0.3 the left panel gets 187 and the right 436, and the
            // right panel starts at 624-436=188.
            this.panelLeft.Width  = (int)((double)this.Width * proportion);
            this.panelRight.Width = (int)((double)this.Width * (1 - proportion));

            this.panelLeft.Top  = 0;
            this.panelRight.Top = 0;

            this.panelRight.Left = this.Width - this.panelRight.Width;
            // Reserves twice the Cancel height at the bottom for the button row; for example,
            // Height 304 with a 23-pixel button gives panels 258 high and puts the buttons at
            // y=258+11=269 in the 46-pixel strip.
            this.panelRight.Height = this.Height - this.cmdCancel.Height*2;
            this.panelLeft.Height = this.panelRight.Height;

            // Reposition the buttons
            this.cmdCancel.Location = new Point( this.Width - GuiUtilities.HorizontalSpacing - this.cmdCancel.Width, this.panelRight.Height + this.cmdCancel.Height/2 );
            // Next, Save and Finish all take the same slot, half a spacing left of Cancel, so they
            // overlap if more than one is visible.
            this.cmdNext.Location   = new Point( this.cmdCancel.Left - GuiUtilities.HorizontalSpacing/2 - this.cmdNext.Width, this.cmdCancel.Top );
            this.cmdSave.Location   = new Point( this.cmdCancel.Left - GuiUtilities.HorizontalSpacing/2 - this.cmdSave.Width, this.cmdCancel.Top );
            this.cmdFinish.Location = new Point( this.cmdCancel.Left - GuiUtilities.HorizontalSpacing/2 - this.cmdNext.Width, this.cmdCancel.Top );
            // Back is placed from cmdNext.Left, so it keeps its position even when Next is hidden.
            this.cmdBack.Location   = new Point( this.cmdNext.Left - GuiUtilities.HorizontalSpacing/2 - this.cmdBack.Width, this.cmdCancel.Top );
        }


        /// <summary>
        /// Wired in InitializeComponent, so it can fire before Initialize; ResizePanels ignores it
        /// until then.
        /// </summary>
        private void BaseConfigDetailsPageView_Resize( object sender, EventArgs e )
        {
            ResizePanels();
        }


        private void BasicConfigDetailsPageView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Suspending layout lets the panel and button moves, and whatever LayoutChildControls
            // changes, apply as one batch.
            this.SuspendLayout();

            ResizePanels();
            LayoutChildControls();

            this.ResumeLayout();
        }
    }
}
