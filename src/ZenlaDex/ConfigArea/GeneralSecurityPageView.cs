/*
 * Shows the automatic logoff setting on the General>>Security configuration page as a checkbox
 * plus a minutes spinner, and writes it into a StationConfigDetailsModel taken from the page's
 * data source. Initialize casts the data source to that model, sets strings, colours, the 0–999
 * range and defaults, and only then hooks the handlers. After that, every checkbox change, spinner
 * change or key release in the spinner calls UpdateDataset, which stores 0 when logoff is off and
 * the spinner value otherwise. When the model raises newItemLoadedEvent, LoadControls copies the
 * model's value back into the controls. ShutDown reverses this by unhooking the handlers and
 * dropping the model before the base class shuts down.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// View for the General>>Security configuration screen
    /// Has a datasource of a StationConfigDetailsModel object
    /// </summary>
    public class GeneralSecurityPageView : ZenlaDex.ConfigArea.BaseConfigDetailsPageView
    {
        /// <summary>
        /// Logger for this page; Initialize uses it to report a failed base initialization or a
        /// missing model.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.GeneralSecurityPageView");
        /// <summary>
        /// Gates RedrawView so layout passes before Initialize do nothing; ShutDown clears it first
        /// so a late layout pass does not touch controls being released.
        /// </summary>
        private bool initialized = false;

        #region Member Variables
        /// <summary>
        /// Set in Initialize from the base data source and shared by LoadControls (read) and
        /// UpdateDataset (write).
        /// </summary>
        private StationConfigDetailsModel stationConfigDetailsModel;
        private System.Windows.Forms.Label lblHint;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.NumericUpDown udAutomaticLogoffMins;
        private System.Windows.Forms.CheckBox chkAutomaticLogoff;
        private System.Windows.Forms.Label lblAutomaticLogoffMins;
        /// <summary>
        /// Used both by SetDefaultValues and when the checkbox is re-checked while the spinner
        /// shows 0.
        /// </summary>
        private const int DEFAULT_AUTOMATIC_LOGOFF_MINS = 20; //20 minutes is the default
        #endregion
        /// <summary>
        /// Instantiate the gui
        /// </summary>
        public GeneralSecurityPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Instantiate the gui with the model as the datasource
        /// </summary>
        public GeneralSecurityPageView(object dataSource) : base(dataSource)
        {
            // The data source is not read here; Initialize later casts it to
            // StationConfigDetailsModel.
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Shut down the GUI
        /// </summary>
        /// /// <remarks>
        /// Call before dumping
        /// </remarks>
        public override void ShutDown()
        {
            // Handlers are removed before the controls are disposed, and the model subscription is
            // dropped so the model no longer calls LoadControls on this view.
            try
            {
                // unhook the evet handlers
                this.initialized = false;

                if (this.chkAutomaticLogoff != null)
                {
                    chkAutomaticLogoff.CheckedChanged -= new EventHandler(this.chkAutomaticLogoff_CheckedChanged);
                }
                if (this.udAutomaticLogoffMins != null)
                {
                    udAutomaticLogoffMins.ValueChanged -= new System.EventHandler(this.udAutomaticLogoffMins_ValueChanged);
                    udAutomaticLogoffMins.Leave -= new EventHandler(udAutomaticLogoffMins_ValueChanged);
                }

                if (this.stationConfigDetailsModel != null)
                {
                    stationConfigDetailsModel.newItemLoadedEvent -= new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
                }

            if( this.chkAutomaticLogoff != null )
                {
                    chkAutomaticLogoff.Dispose();
                }

                if( this.udAutomaticLogoffMins != null )
                {
                    udAutomaticLogoffMins.Dispose();
                }
                this.chkAutomaticLogoff = null;
                this.udAutomaticLogoffMins = null;
                this.stationConfigDetailsModel = null;
            }
            catch(Exception exMain)
            {
                // Exceptions go to the shared helper so base.ShutDown below still runs.
                ConfigAreaHelper.HandleShutDownException(exMain);
            }

            // shutdown base class
            base.ShutDown();
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.udAutomaticLogoffMins = new System.Windows.Forms.NumericUpDown();
            this.lblAutomaticLogoffMins = new System.Windows.Forms.Label();
            this.lblHint = new System.Windows.Forms.Label();
            this.chkAutomaticLogoff = new System.Windows.Forms.CheckBox();
            this.chkAutomaticLogoff.AutoSize = true;
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udAutomaticLogoffMins)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.lblHint);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1094, 697);
            this.panelMain.Controls.SetChildIndex(this.lblHint, 0);
            this.panelMain.Controls.SetChildIndex(this.panelRight, 0);
            this.panelMain.Controls.SetChildIndex(this.panelLeft, 0);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.chkAutomaticLogoff);
            this.panelLeft.Controls.Add(this.lblAutomaticLogoffMins);
            this.panelLeft.Controls.Add(this.udAutomaticLogoffMins);
            this.panelLeft.Location = new System.Drawing.Point(16, 24);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(547, 620);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(563, 12);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(547, 636);
            // 
            // udAutomaticLogoffMins
            // 
            this.udAutomaticLogoffMins.Location = new System.Drawing.Point(56, 68);
            this.udAutomaticLogoffMins.Name = "udAutomaticLogoffMins";
            this.udAutomaticLogoffMins.Size = new System.Drawing.Size(112, 28);
            this.udAutomaticLogoffMins.TabIndex = 1;
            // 
            // lblAutomaticLogoffMins
            // 
            this.lblAutomaticLogoffMins.Location = new System.Drawing.Point(196, 72);
            this.lblAutomaticLogoffMins.Name = "lblAutomaticLogoffMins";
            this.lblAutomaticLogoffMins.Size = new System.Drawing.Size(140, 23);
            this.lblAutomaticLogoffMins.TabIndex = 21;
            this.lblAutomaticLogoffMins.Text = "lblAutomaticLogoffMins";
            // 
            // lblHint
            // 
            this.lblHint.Location = new System.Drawing.Point(36, 660);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(484, 23);
            this.lblHint.TabIndex = 3;
            this.lblHint.Text = "lblHint";
            // 
            // chkAutomaticLogoff
            // 
            this.chkAutomaticLogoff.Location = new System.Drawing.Point(24, 32);
            this.chkAutomaticLogoff.Name = "chkAutomaticLogoff";
            this.chkAutomaticLogoff.Size = new System.Drawing.Size(360, 24);
            this.chkAutomaticLogoff.TabIndex = 0;
            this.chkAutomaticLogoff.Text = "chkAutomaticLogoff";
            // 
            // GeneralSecurityPageView
            // 
            this.Name = "GeneralSecurityPageView";
            this.Size = new System.Drawing.Size(1094, 697);
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udAutomaticLogoffMins)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Initialize the GUI
        /// </summary>
        public override bool Initialize()
        {
            bool result=true;
            
            // initialize base class
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                result=false;
            } 
            else
            {
                // A data source of another type makes this cast throw; a null one passes the cast
                // and is caught by the check below.
                stationConfigDetailsModel = (StationConfigDetailsModel) dataSource;
                if (stationConfigDetailsModel == null)
                {
                    log.Error("Initialize(): station config details model is null, cannot continue");
                    result=false;
                }
                else
                {
                    // The order matters: the range is set before SetDefaultValues assigns 20, and
                    // handlers are attached last so filling in defaults does not write into the
                    // model.
                    SetupLRStrings();
                    SetupFontsAndColours();
                    SetupControlParameters();
                    SetDefaultValues();
                    SetupEventHandlers();
                }
            }

            // Set after the setup steps so RedrawView can lay out controls from now on.
            this.initialized = true;

            return result;
        }	

        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            // Every layout pass of the base class is followed by this page's own placement of its
            // controls.
            this.RedrawView();
        }

        private void RedrawView()
        {
            if(!this.initialized)
            {
                return;
            }
            this.SuspendLayout();
            this.panelLeft.Top = 0;
            this.panelLeft.Left = 0;
            this.panelRight.Top = 0;
            this.chkAutomaticLogoff.Location = new Point(10, 10);
            // The spinner is indented 50 pixels and placed 10 below the checkbox; e.g. a checkbox
            // bottom of 34 puts the spinner at (60, 44).
            this.udAutomaticLogoffMins.Location=new Point(this.chkAutomaticLogoff.Left+50,this.chkAutomaticLogoff.Bottom+10);
            this.udAutomaticLogoffMins.Width=ConfigAreaHelper.ControlWidth(this.udAutomaticLogoffMins,false);
            this.lblAutomaticLogoffMins.Location=new Point(this.udAutomaticLogoffMins.Right+25,this.udAutomaticLogoffMins.Top);
            // The label stretches from its left edge to the right edge of its parent's client
            // area.
            this.lblAutomaticLogoffMins.Size=new Size((this.lblAutomaticLogoffMins.Parent.ClientSize.Width - this.lblAutomaticLogoffMins.Left),ConfigAreaHelper.ControlHeight(this.lblAutomaticLogoffMins));
            
            int leftHalfPanelHeight=this.panelLeft.Top;
            // The left panel's height reaches whichever of the label or spinner ends lower; if the
            // label is not lower, its bottom is aligned with the spinner's bottom.
            if(this.lblAutomaticLogoffMins.Bottom>this.udAutomaticLogoffMins.Bottom)
            {
                leftHalfPanelHeight+=this.lblAutomaticLogoffMins.Bottom;
            }
            else
            {
                this.lblAutomaticLogoffMins.Top=this.udAutomaticLogoffMins.Bottom-this.lblAutomaticLogoffMins.Height;
                leftHalfPanelHeight+=this.udAutomaticLogoffMins.Bottom;
            }
            // The right panel holds no controls of this page, so its height just follows the
            // spinner's bottom.
            int rightHalfPanelHeight=this.panelRight.Top+this.udAutomaticLogoffMins.Bottom;

            int maxHalfPanelHeight = (leftHalfPanelHeight > rightHalfPanelHeight) ? leftHalfPanelHeight : rightHalfPanelHeight;
       		// The hint sits 10 pixels below the taller half; e.g. a height of 100 puts it at y =
       		// 110 and makes panelMain 110 plus the hint height.
       		this.lblHint.Location=new Point(10,maxHalfPanelHeight+10);
            this.lblHint.Size=new Size(this.ClientSize.Width-this.lblHint.Left-20,ConfigAreaHelper.ControlHeight(this.lblHint));
            // extend pages to lowest contained control
            this.panelLeft.Height=maxHalfPanelHeight;
            this.panelRight.Height=maxHalfPanelHeight;
            this.panelMain.Height=maxHalfPanelHeight+10+this.lblHint.Height;
            this.ResumeLayout();
        }

        /// <summary>
        /// Setup the localized language strings
        /// </summary>
        private void SetupLRStrings()
        {
            this.chkAutomaticLogoff.Text = LanguageResources.LR.GetString("LR_AUTOMATIC_LOGOFF");
            this.lblAutomaticLogoffMins.Text = LanguageResources.LR.GetString("LR_MINUTES");
            this.lblHint.Text = LanguageResources.LR.GetString("LR_SECURITY_HINT");
        }

        /// <summary>
        /// Setup the fonts and colours
        /// </summary>
        private void SetupFontsAndColours()
        {
            this.BackColor=GuiColors.ConfigAreaBackground;
            this.ForeColor=GuiColors.ConfigAreaUserControlLabelColor;
            this.udAutomaticLogoffMins.BackColor=GuiColors.ConfigAreaUserControlBackColor;
            this.udAutomaticLogoffMins.ForeColor=GuiColors.ConfigAreaUserControlTextColor;
        }

        /// <summary>
        /// Setup the parameters of the gui controls
        /// </summary>
        private void SetupControlParameters()
        {
            // Whole minutes from 0 to 999; assigning a value outside this range to Value throws,
            // so the model value loaded in LoadControls must lie within it.
            udAutomaticLogoffMins.DecimalPlaces=0;
            udAutomaticLogoffMins.Minimum=0;
            udAutomaticLogoffMins.Maximum=999;       
        }

        /// <summary>
        /// Connect the event handlers for the GUI
        /// </summary>
        private void SetupEventHandlers()
        {				
            this.chkAutomaticLogoff.CheckedChanged += new System.EventHandler(this.chkAutomaticLogoff_CheckedChanged);

            // Both value changes and key releases update the model; only ValueChanged and
            // CheckedChanged are removed again in ShutDown.
            this.udAutomaticLogoffMins.ValueChanged += new EventHandler(this.udAutomaticLogoffMins_ValueChanged);
            udAutomaticLogoffMins.KeyUp += new KeyEventHandler(udAutomaticLogoffMins_KeyUp);

            this.stationConfigDetailsModel.newItemLoadedEvent += new StationConfigDetailsModel.NewItemLoadedEvent(stationConfigDetailsModel_newItemLoadedEvent);
        }

        /// <summary>
        /// Load the provided data into the controls
        /// </summary>
        private void LoadControls()
        {
            int timeout=stationConfigDetailsModel.SecurityAutomaticLogoffMins;
            
            // A positive timeout means logoff is on; 0 turns it off. Checked is set first, so its
            // handler may write to the model, and the Value set next writes the final value back,
            // e.g. 45 ends as 45.
            this.chkAutomaticLogoff.Checked = (timeout>0);
            this.udAutomaticLogoffMins.Value=timeout;
        }

        /// <summary>
        /// Set the controls to the default values
        /// </summary>
        private void SetDefaultValues()
        {
            // No handlers are attached yet when this runs, so the model is not changed.
            this.chkAutomaticLogoff.Checked = true;
            this.udAutomaticLogoffMins.Value=DEFAULT_AUTOMATIC_LOGOFF_MINS;				
        }		

        /// <summary>
        /// Update the dataset
        /// </summary>
        private void UpdateDataset()
        {
            // When unchecked, 0 is stored whatever the spinner shows, e.g. 30 shown with the box
            // cleared stores 0.
            if (this.chkAutomaticLogoff.Checked)
            {
                stationConfigDetailsModel.SecurityAutomaticLogoffMins=(int) udAutomaticLogoffMins.Value;
            }
            else
            {
                stationConfigDetailsModel.SecurityAutomaticLogoffMins=0;
            }
        }
        /// <summary>
        /// A new station has been loaded
        /// </summary>
        /// <param name="sender"></param>
        private void stationConfigDetailsModel_newItemLoadedEvent(object sender)
        {
            // Raised when the model loads another item, so the controls reflect that item's
            // timeout.
            this.LoadControls();
        }
        /// <summary>
        /// check box checked
        /// </summary>
        private void chkAutomaticLogoff_CheckedChanged(object sender, System.EventArgs e)
        {
            this.udAutomaticLogoffMins.Enabled = chkAutomaticLogoff.Checked;
            this.lblAutomaticLogoffMins.Enabled=chkAutomaticLogoff.Checked;
            
            // Re-checking with 0 shown sets 20 so "on" never stores a zero timeout; that
            // assignment raises ValueChanged, which updates the model before the call below does
            // so again.
            if(chkAutomaticLogoff.Checked && udAutomaticLogoffMins.Value == 0)
            {
                udAutomaticLogoffMins.Value = DEFAULT_AUTOMATIC_LOGOFF_MINS;
            }
            this.UpdateDataset();
        }             

        /// <summary>
        /// value has changed in numenric up down
        /// </summary>
        private void udAutomaticLogoffMins_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateDataset();
        }
        /// <summary>
        /// Once the final key has been pressed, then update the dataset
        /// </summary>
        private void udAutomaticLogoffMins_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release writes the spinner's current Value into the model, in addition to
            // the ValueChanged path.
            this.UpdateDataset();
        }
    }
}
