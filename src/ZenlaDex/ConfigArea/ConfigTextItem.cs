/*
 * A WinForms user control that shows a title label above a text box, optionally followed by an MB
 * units label, a two-digit percent box and a "(%)" label. SetUnits switches the control into MB
 * mode and/or percent mode by styling and placing those extra controls, and every Layout event
 * then calls RedrawView, which positions everything from the mbMode, percentMode, asLabel and
 * parseMultiline flags. Events of the inner text box reach subscribers through private backing
 * events exposed by public add/remove accessors. Percent edits are broadcast on Return or when
 * focus leaves the percent box. The initialized flag is set at the end of the constructor and
 * cleared in Dispose, and it gates both layout routines.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Holds its own state only in the private fields below, so the parent form has to call
    /// SetUnits, SetAsLabel or the mode setters before the next layout pass for them to show.
    /// </summary>
    public class ConfigTextItem : System.Windows.Forms.UserControl
    {
        #region Controls
        
        private Label labelTextBox;
        private TextBox configTextBox;
        private Label unitsMB;
        private Label unitsPercent;
        private TextBox percentBox;
        private ToolTip configToolTip;
        private IContainer components;
        #endregion

        #region Vars

        private int percentBoxLocation;
        /// <summary>
        /// Set only by SetAsLabel, never by SetAsLabelWithBorder; when true, both layout routines
        /// pin the text box's Left to 2.
        /// </summary>
        private bool asLabel;

        /// <summary>
        /// False until the constructor has finished and again once Dispose runs, so layout requests
        /// during construction or teardown do nothing.
        /// </summary>
        private bool initialized = false;

        #endregion

        #region Events
        
        public delegate void ConfigValueChangedEvent(object sender);
        /// <summary>
        /// Raised from configTextBox_TextChanged with this control as sender, not the inner text
        /// box.
        /// </summary>
        private event ConfigValueChangedEvent configValue; 
        
        public delegate void PercentMemoryChangedEvent(object sender);
        private event PercentMemoryChangedEvent percentMemory;

        public delegate void ConfigTextBoxEnter(object sender);
        private event ConfigTextBoxEnter configEnter;

        public delegate void ConfigTextBoxLeave(object sender);
        private event ConfigTextBoxLeave configLeave;
        
        /// <summary>
        /// The same CancelEventArgs instance from the inner text box is passed on, so a subscriber
        /// that sets Cancel keeps the standard Validating behaviour of holding focus in the box.
        /// </summary>
        public delegate void ConfigValidating(object sender, CancelEventArgs e);
        private event ConfigValidating validate;

        /// <summary>
        /// Raised by OnConfigKeyPress, which receives every key press of the inner text box through
        /// configTextBox_KeyPress_Relay.
        /// </summary>
        private event KeyPressEventHandler keyPress;

        /// <summary>
        /// Triggred if percent value is changed
        /// </summary>
        public event PercentMemoryChangedEvent percentMemoryChangedEvent
        {
            add { percentMemory += value; }
            remove { percentMemory -= value; }
        }

        /// <summary>
        /// Triggred if config text value has changed
        /// </summary>
        public event ConfigValueChangedEvent configValueChangedEvent
        {
            add { configValue += value; }
            remove { configValue -= value; }
        }

        /// <summary>
        /// Triggred if config text entered
        /// </summary>
        public event ConfigTextBoxEnter configTextBoxEnter
        {
            // Unlike the value, percent and validating events, the enter and leave events pass the
            // inner TextBox as sender, not this control.
            add { configEnter += value; }
            remove { configEnter -= value; }
        }

        /// <summary>
        /// Triggered if config text leaved
        /// </summary>
        public event ConfigTextBoxLeave configTextBoxLeave
        {
            add { configLeave += value; }
            remove { configLeave -= value; }
        }

        /// <summary>
        /// Triggered if config text validated
        /// </summary>
        public event ConfigValidating configValidating
        {
            add { validate += value; }
            remove { validate -= value; }
        }

        
        /// <summary>
        /// Triggered if key is pressed
        /// </summary>
        public event KeyPressEventHandler ConfigKeyPress
        {
            add { keyPress += value; }
            remove { keyPress -= value; }
        }
        #endregion

        #region Properties
         
        /// <summary>
        /// Gets/Sets title 
        /// </summary>
        public string ConfigTitle
        {
            // Reads and writes the label above the text box; the constructor sets UseMnemonic to
            // false, so an ampersand in the title is shown as written.
            get { return this.labelTextBox.Text; }
            set { this.labelTextBox.Text = value; }
        }

        /// <summary>
        /// Gets/Sets config text of config text
        /// </summary>
        public string ConfigValue
        {
            get 
            {
                return this.configTextBox.Text; 
            }

            set 
            { 
                this.configTextBox.Text = value; 
            }
        }

        /// <summary>
        /// Gets/Sets value of percent  textbox
        /// </summary>
        public string ConfigPercentValue 
        {
            get
            {
                // Surrounding whitespace is trimmed on both read and write, so " 5 " is stored and
                // returned as "5".
                return this.percentBox.Text.Trim();
            }
            
            set
            {
                // A null value throws here because Trim is called on it.
                this.percentBox.Text = value.Trim();
            }
        }

        /// <summary>
        ///  Is the percent textbox read-only
        /// </summary>
        public bool ConfigPercentReadOnly 
        {
            get
            {
                return this.percentBox.ReadOnly;
            }
            
            set
            {
                this.percentBox.ReadOnly = value;
            }
        }

        /// <summary>
        /// Set/Get the Enablity of the percenttextbox
        /// </summary>
        public bool ConfigPercentTextBoxEnabled
        {
            get
            {
                return this.percentBox.Enabled;
            }

            set
            {
                this.percentBox.Enabled = value;
            }
        }

        /// <summary>
        /// Set/Get the read-only of the Configtextbox
        /// </summary>
        public bool ConfigReadOnly
        {
            get
            {
                return this.configTextBox.ReadOnly;
            }

            set
            {
                this.configTextBox.ReadOnly = value;
            }
        }

        /// <summary>
        /// Set/Get the Enablity of the textbox
        /// </summary>
        public bool TextBoxEnabled
        {
            get
            {
                return this.configTextBox.Enabled;
            }

            set
            {
                this.configTextBox.Enabled = value;
            }
        }

        /// <summary>
        /// Set/Get the current value of ConfigNumericOnly
        /// </summary>
        public bool ConfigNumericOnly
        {
            get
            {
                // Only consulted by configTextBox_KeyPress, which then lets through only digits
                // and backspace typed into the main text box.
                return this.configNumericOnly;
            }

            set
            {
                this.configNumericOnly = value;
            }
        }

        /// <summary>
        /// Set/Get the current value of ConfigMaxLength
        /// </summary>
        public int ConfigMaxLength
        {
            get
            {
                return this.configTextBox.MaxLength;
            }

            set
            {
                // Applies to the main text box only; the percent box keeps the MaxLength of 2 set
                // in InitializeComponent.
                this.configTextBox.MaxLength = value;
            }
        }

        /// <summary>
        /// Set/Get the Enablity of the textbox
        /// </summary>
        public bool ConfigEnabled
        {
            get
            {
                // Reads and writes the same TextBox.Enabled property as TextBoxEnabled, so the two
                // are interchangeable.
                return this.configTextBox.Enabled;
            }

            set
            {
                this.configTextBox.Enabled = value;
            }
        }

        /// <summary>
        /// Sets ability to parse multiline data
        /// </summary>
        public bool ParseMultiline
        {
            set
            {
                // Keeps TextBox.Multiline in step with the flag; the splitting itself happens in
                // configTextBox_TextChanged and the height change in RedrawView.
                this.parseMultiline = value;
                if (parseMultiline)
                    configTextBox.Multiline = true;
                
                else
                    configTextBox.Multiline = false;
            }
        }

        /// <summary>
        /// sets current multiline delimiter char
        /// </summary>
        public char MultilineDelimiterChar
        {
            set
            {
                // Write-only; until it is set the field holds the default char '\0', and that is
                // what the text is split on.
                this.multilineDelimiterChar = value;
            }
        }

        /// <summary>
        /// Set/Get the PasswordChar of the textbox
        /// </summary>
        public char PasswordChar
        {
            get
            {
                return this.configTextBox.PasswordChar;
            }

            set
            {
                this.configTextBox.PasswordChar = value;
            }
        }

        public string ConfigToolTipText
        {
            get
            {
                // The getter reads the tip from the text box only, while the setter puts the same
                // tip on both the label and the text box.
                return configToolTip.GetToolTip(this.configTextBox);
            }
            set
            {
                this.configToolTip.SetToolTip(this.labelTextBox, value);
                this.configToolTip.SetToolTip(this.configTextBox, value);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Sets unit type of configItem
        /// </summary>
        /// <param name="unitsType">Unit Type of configItem</param>
        /// <param name="textBoxType">What type of  Config textbox it is</param>
        /// <param name="setDelimiter">Tells if delimiter should be set</param>
        /// <param name="startPoint">Location of starting point</param>
        /// <returns>How far did we set it</returns>
        public int SetUnits(UnitsType unitsType, TextBoxType textBoxType, bool setDelimiter, int startPoint)
        {
           
            // Stored whatever textBoxType is given, even on the paths that return 0.
            this.percentBoxLocation = startPoint;

            //Is the configTextbox MB or Percent
            if (textBoxType != TextBoxType.ConfigTextBox && textBoxType != TextBoxType.PercentTextBox)
                return 0;

            // ConfigTextBox sets up the MB label and returns its right edge; PercentTextBox sets
            // up the percent box and always returns the right edge of the "(%)" label; any other
            // value returns 0.
            switch (textBoxType)
            {
                case TextBoxType.ConfigTextBox:
                    // With ConfigTextBox but units other than UnitsMB, nothing changes and the
                    // break below leads to returning 0.
                    if (unitsType == UnitsType.UnitsMB)
                    {
                        //Asure configtextbox autosize is set
                        this.configTextBox.AutoSize = true;

                        //set unitsMB location after textbox
                        this.unitsMB.Location = new Point(this.configTextBox.Right, this.configTextBox.Top);
                        this.unitsMB.BackColor = GuiColors.ConfigAreaBackground;
                        this.unitsMB.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
                        this.unitsMB.Visible = true;
                        this.unitsMB.AutoSize = true;

                        //Hide Percent textbox
                        this.percentBox.Visible = false;
                        
                        //set delimiter
                        if (setDelimiter)
                        {                            
                            // Appends " / " unless the second-to-last character is already "/", so
                            // repeated calls add it once: "MB" becomes "MB / ", and a second call
                            // sees "/" at index 3 and leaves it. The label text must have at least
                            // two characters for the Substring call.
                            if (this.unitsMB.Text.Substring(this.unitsMB.Text.Length - 2, 1) != "/")
                                this.unitsMB.Text += " / ";
                            else
                                this.unitsMB.Text = this.unitsMB.Text;
                        }
                        
                        this.mbMode = true;

                        // Gives the caller the x coordinate just after the MB label, which is
                        // where the percent box is placed.
                        return this.unitsMB.Right;
                    }
                    break;

                case TextBoxType.PercentTextBox:

                    // The percent box is placed at unitsMB.Right, so it lines up only after a
                    // ConfigTextBox/UnitsMB call has positioned the MB label.
                    if (unitsType == UnitsType.UnitsPercent)
                    {
                        //Configtextbox readonly
                        this.configTextBox.BorderStyle = BorderStyle.None;
                        this.configTextBox.BackColor = GuiColors.ConfigAreaBackground;
                        this.configTextBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
                        this.configTextBox.ReadOnly = true;
                        this.configTextBox.AutoSize = true;
                        
                        this.percentBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
                        this.percentBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
                        this.percentBox.BorderStyle = BorderStyle.Fixed3D;
                        // Raised 2 pixels above the text box top to line up with the borderless
                        // text box set just above.
                        this.percentBox.Location = new Point(this.unitsMB.Right, this.configTextBox.Top - 2);

                        this.unitsPercent.Location = new Point(this.percentBox.Right + 5, this.unitsMB.Top);
                        this.unitsPercent.BackColor = GuiColors.ConfigAreaBackground;
                        this.unitsPercent.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
                        this.unitsPercent.AutoSize = true;

                        this.percentBox.Visible = true;
                        this.unitsPercent.Visible = true;
                        this.percentMode = true;
                        
                        
                    }
                    // Reached for any units type here, so it returns the "(%)" label's right edge
                    // even when nothing was styled.
                    return unitsPercent.Right;
            }
            return 0;
        }

        /// <summary>
        /// Sets and draws default view of this item
        /// </summary>
        public void DefaultView()
        {
            //If object is not created
            if (!this.initialized)
                return;

            this.SuspendLayout();

            //hide percentBox units and percent textbox
            this.percentBox.Visible = false;
            // The mbMode and percentMode flags are left as they are; only visibility changes, so
            // the next RedrawView still positions the hidden units controls.
            this.unitsMB.Visible = false;
            this.unitsPercent.Visible = false;

            //set label
            this.labelTextBox.Width = this.ClientSize.Width - this.labelTextBox.Left;
            // The label stretches from its Left to the client's right edge, and its height comes
            // from ConfigAreaHelper.ControlHeight.
            this.labelTextBox.Height = ConfigAreaHelper.ControlHeight(this.labelTextBox);
             

            //configTextBox            
            this.configTextBox.Top = this.labelTextBox.Bottom + 5;            

            //textBoxconfig as Label moves the textbox 2pixels to the left
            if (asLabel)
                this.configTextBox.Left = 2;

            //configTextBox calc

            this.configTextBox.Width = ClientSize.Width - (this.configTextBox.Left * 2);
            // Width leaves the same margin on both sides: with asLabel, Left is 2 and a 300-pixel
            // client gives a width of 296.
            this.configTextBox.Height = ConfigAreaHelper.ControlHeight(this.configTextBox);
            
            //this textbox height
            this.Height = configTextBox.Bottom;

            this.ResumeLayout();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigTextItem()
        {
            // InitializeComponent builds and wires the child controls first; the colours it sets
            // are then overwritten with the GuiColors values.
            InitializeComponent();

            //Base
            BackColor = GuiColors.ConfigAreaBackground;

            //labels
            labelTextBox.BackColor = GuiColors.ConfigAreaBackground;
            unitsMB.BackColor = GuiColors.ConfigAreaBackground;
            unitsPercent.BackColor = GuiColors.ConfigAreaBackground;
            labelTextBox.UseMnemonic = false;
            labelTextBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            unitsMB.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            unitsPercent.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;



            //config textboxes
            this.percentBox.BackColor = this.configTextBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            // Chained assignment gives the percent box and the main text box the same background
            // and text colours.
            this.percentBox.ForeColor = this.configTextBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            //initialized
            this.initialized = true;

            // init callbacks
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ConfigTextItem_Layout);
            // Re-raises the inner text box's KeyDown as this control's own KeyDown, so a parent
            // can listen on the user control.
            configTextBox.KeyDown += new KeyEventHandler(configTextBox_KeyDown);
            // The relay handler was attached in InitializeComponent, so it runs before this
            // numeric filter, and ConfigKeyPress subscribers see a key before Handled may be set.
            configTextBox.KeyPress += new KeyPressEventHandler(configTextBox_KeyPress);

            // Both modes start off, so RedrawView uses the full-width layout until SetUnits turns
            // a mode on.
            mbMode = false;
            percentMode = false;

        }

        void configTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Sets as label type
        /// </summary>
        public void SetAsLabel()
        {
            this.configTextBox.BorderStyle = BorderStyle.None;
            this.configTextBox.BackColor = GuiColors.ConfigAreaBackground;
            this.configTextBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.configTextBox.ReadOnly = true;
            // Read-only and borderless with the area's background, the text box looks like a
            // label; asLabel makes layout place it at Left = 2.
            this.asLabel = true;
        }

        public void SetAsLabelWithBorder()
        {
            // Same read-only label colours, but the border stays and asLabel is left unchanged, so
            // the text box keeps its usual Left.
            this.configTextBox.BorderStyle = BorderStyle.Fixed3D;
            this.configTextBox.BackColor = GuiColors.ConfigAreaBackground;
            this.configTextBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.configTextBox.ReadOnly = true;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overriden Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Any exception here, including one from base.Dispose, is passed to
            // ConfigAreaHelper.HandleShutDownException instead of being thrown.
            try
            {
                //if user code
                if (disposing)
                {
                    //tell that this object is no longer valid
                    this.initialized = false;

                    // Each removal uses a new delegate for the same target and method, which
                    // compares equal to the one added, so the matching subscription is removed.
                    if (this.configTextBox != null)
                    {
                        this.configTextBox.KeyPress -= new KeyPressEventHandler(configTextBox_KeyPress);
                        this.configTextBox.KeyPress -= new KeyPressEventHandler(configTextBox_KeyPress_Relay);
                        this.configTextBox.Validating -= new CancelEventHandler(configTextBox_Validating);
                        this.configTextBox.TextChanged -= new EventHandler(configTextBox_TextChanged);
                        this.configTextBox.Leave -= new EventHandler(configTextBox_Leave);
                        this.configTextBox.Enter -= new EventHandler(configTextBox_Enter);
                    }
                    
                    //layout event
                    this.Layout -= new System.Windows.Forms.LayoutEventHandler(this.ConfigTextItem_Layout);

                    if (components != null) 
                    {
                        components.Dispose();
                    }
                }
                
                base.Dispose(disposing);
            }
            catch (Exception eDispose)
            {
                ConfigAreaHelper.HandleShutDownException(eDispose);
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Builds the child controls and hooks the text box's TextChanged, Leave, KeyPress relay,
        /// Enter and Validating handlers, plus the percent box's KeyDown, KeyPress and LostFocus.
        /// The percent box allows two characters, so values run from 0 to 99. The units label text
        /// comes from the language resources, and the percent label's Text is assigned twice,
        /// ending as "(%)".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelTextBox = new System.Windows.Forms.Label();
            this.configTextBox = new System.Windows.Forms.TextBox();
            this.percentBox = new System.Windows.Forms.TextBox();
            this.unitsMB = new System.Windows.Forms.Label();
            this.unitsPercent = new System.Windows.Forms.Label();
            this.configToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelTextBox
            // 
            this.labelTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTextBox.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelTextBox.ForeColor = System.Drawing.Color.Silver;
            this.labelTextBox.Location = new System.Drawing.Point(0, 0);
            this.labelTextBox.Name = "labelTextBox";
            this.labelTextBox.Size = new System.Drawing.Size(300, 16);
            this.labelTextBox.TabIndex = 3;
            this.labelTextBox.Text = "labelTextBox";
            this.labelTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // configTextBox
            // 
            this.configTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.configTextBox.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.configTextBox.ForeColor = System.Drawing.Color.Silver;
            this.configTextBox.Location = new System.Drawing.Point(0, 19);
            this.configTextBox.AutoSize = true;
            this.configTextBox.Name = "configTextBox";
            this.configTextBox.Size = new System.Drawing.Size(112, 20);
            this.configTextBox.TabIndex = 2;
            this.configTextBox.Text = "configTextBox";
            this.configTextBox.TextChanged += new System.EventHandler(this.configTextBox_TextChanged);
            this.configTextBox.Leave += new System.EventHandler(this.configTextBox_Leave);
            this.configTextBox.KeyPress += new KeyPressEventHandler(configTextBox_KeyPress_Relay);
            this.configTextBox.Enter += new System.EventHandler(this.configTextBox_Enter);
            this.configTextBox.Validating += new CancelEventHandler(configTextBox_Validating);
            // 
            // percentBox
            // 
            this.percentBox.Location = new System.Drawing.Point(0, 0);
            this.percentBox.MaxLength = 2;
            this.percentBox.Name = "percentBox";
            this.percentBox.Size = new System.Drawing.Size(20, 20);
            this.percentBox.TabIndex = 5;
            this.percentBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.percentBox.Visible = false;
            this.percentBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.percentBox_KeyDown);
            this.percentBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.percentBox_KeyPress);
            this.percentBox.LostFocus += new System.EventHandler(this.percentBox_LostFocus);
            // 
            // unitsMB
            // 
            this.unitsMB.Location = new System.Drawing.Point(0, 0);
            this.unitsMB.Name = "unitsMB";
            this.unitsMB.Size = new System.Drawing.Size(40, 20);
            this.unitsMB.TabIndex = 4;
            this.unitsMB.Text = LanguageResources.LR.GetString( "LR_MB");
            this.unitsMB.Visible = false;
            // 
            // unitsPercent
            // 
            this.unitsPercent.Location = new System.Drawing.Point(0, 0);
            this.unitsPercent.Name = "unitsPercent";
            this.unitsPercent.Size = new System.Drawing.Size(20, 20);
            this.unitsPercent.TabIndex = 6;
            this.unitsPercent.Text = " (%) ";
            this.unitsPercent.Visible = false;
            this.unitsPercent.Text = "(%)";
            // 
            // ConfigTextItem
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelTextBox);
            this.Controls.Add(this.configTextBox);
            this.Controls.Add(this.unitsMB);
            this.Controls.Add(this.percentBox);
            this.Controls.Add(this.unitsPercent);
            this.Name = "ConfigTextItem";
            this.Size = new System.Drawing.Size(300, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Losing focus is one of the two triggers for broadcasting the percent value, the other
        /// being Return in percentBox_KeyDown.
        /// </summary>
        private void percentBox_LostFocus(object sender, EventArgs e)
        {
            BroadcastMemoryChanged();
        }

        private void percentBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
             {
                 BroadcastMemoryChanged();
             }
        }

        /// <summary>
        /// Empty or whitespace text is not broadcast; Undo rolls back the last edit in the percent
        /// box instead. Otherwise subscribers are told with this control as sender.
        /// </summary>
        private void BroadcastMemoryChanged()
        {
            if (this.percentBox.Text == null || String.IsNullOrEmpty(this.percentBox.Text.Trim()))
                this.percentBox.Undo();
            else if (this.percentMemory != null)
                this.percentMemory(this);
        }

        private void percentBox_KeyPress(object sender, KeyPressEventArgs e)
        {

            // Only digits and backspace ('\b') get through; every other character is marked
            // handled and never reaches the box.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)'\b')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs on every Layout event. In MB mode the text box is a fixed 55 pixels wide with the
        /// units controls laid out after it; otherwise it fills the client width. Multiline then
        /// scales its height by the line count.
        /// </summary>
        private void RedrawView()
        {
            if (!this.initialized)
                return;
            
            this.SuspendLayout();

            this.labelTextBox.Width = this.ClientSize.Width - this.labelTextBox.Left;
            this.labelTextBox.Height = ConfigAreaHelper.ControlHeight(this.labelTextBox);           
            this.configTextBox.Top = this.labelTextBox.Bottom + 5;

            if (this.asLabel)
                this.configTextBox.Left = 2;

            if (this.mbMode)
            {
                if (this.percentMode)
                {
                    // Widens the percent box from its designer width of 20 to 30 pixels when
                    // percent mode is on.
                    this.percentBox.Width = 30;
                }
                this.Height = percentBox.Bottom;

                //mb mode
                this.configTextBox.Width = 55;

                // Chain left to right: MB label at the text box's right edge, percent box at the
                // label's right edge and 2 pixels higher, "(%)" 5 pixels past the percent box.
                this.unitsMB.Location = new Point(this.configTextBox.Right, configTextBox.Top);
                this.percentBox.Location = new Point(this.unitsMB.Right, this.configTextBox.Top-2);
                this.unitsPercent.Location = new Point(this.percentBox.Right + 5, this.unitsMB.Top);
            }
            else
            {
                // Without MB mode the control's height ends at the text box's bottom.
                this.Height = this.configTextBox.Bottom;
                                
                //calc
                this.configTextBox.Width = ClientSize.Width - (this.configTextBox.Left * 2);
                this.configTextBox.Height = ConfigAreaHelper.ControlHeight(this.configTextBox);
            }

            // Height is multiplied by the number of lines: a 20-pixel box with 3 lines becomes 60
            // pixels.
            if (this.parseMultiline)
                this.configTextBox.Height = this.configTextBox.Height * configTextBox.Lines.GetLength(0);

            // Repeats the units chain for every mode, so it also runs after the multiline height
            // change.
            this.unitsMB.Location = new Point(this.configTextBox.Right, configTextBox.Top);
            this.percentBox.Location = new Point(this.unitsMB.Right, this.configTextBox.Top-2);
            this.unitsPercent.Location = new Point(this.percentBox.Right + 5, this.unitsMB.Top);

            this.ResumeLayout();

        }

        private void configTextBox_TextChanged(object sender, EventArgs e)
        {
            // When a configValueChangedEvent listener is attached, the handler notifies it and
            // returns here unless multiline parsing is on, in which case the split below runs too.
            if (this.configValue != null)
            {
                // Keeps the MB label attached to the text box's current right edge whenever the
                // text changes.
                if (this.mbMode)
                {
                    this.unitsMB.Location = new Point(configTextBox.Right, configTextBox.Top);                    
                }

                this.configValue(this);
                if (!this.parseMultiline)
                    return;
            }

            if (this.parseMultiline)
            {
                // Each delimiter marks a line break: with ';' as delimiter, "a;b;c" becomes three
                // lines.
                string[] multiTextValues = configTextBox.Text.Split(this.multilineDelimiterChar);
                this.configTextBox.Lines = multiTextValues;

                //Redraw view
                this.RedrawView();
            }
                
        }

        private void configTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            
            // With numeric-only off, every key goes through.
            if (!this.configNumericOnly)
                return;
            
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)'\b')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Protected so derived controls can raise ConfigKeyPress; the sender is passed through
        /// unchanged.
        /// </summary>
        protected void OnConfigKeyPress (object sender, KeyPressEventArgs e)
        {
            if (this.keyPress != null)
                this.keyPress(sender, e);
        }

        private void configTextBox_Enter(object sender, EventArgs e)
        {
            if (this.configEnter != null)
                this.configEnter(sender);
        }

        private void configTextBox_Leave(object sender, EventArgs e)
        {
            if (this.configLeave != null)
                this.configLeave(sender);
        }

        /// <summary>
        /// Validating is forwarded with this control as sender.
        /// </summary>
        private void configTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (this.validate != null)
                this.validate(this, e);
        }

        #endregion

        #region private members 2

        /// <summary>
        /// Is multiline enabled
        /// </summary>
        private bool parseMultiline;

        /// <summary>
        /// Multiline delimiter char
        /// </summary>
        private char multilineDelimiterChar;

        /// <summary>
        /// MB mode
        /// </summary>
        private bool mbMode;

        /// <summary>
        /// Percent mode
        /// </summary>
        private bool percentMode;

        /// <summary>
        /// If we can use numbers only
        /// </summary>
        private bool configNumericOnly;

        #endregion
        
        #region Event Handlers
        
        /// <summary>
        /// Attached in InitializeComponent, so every key press of the main text box reaches
        /// ConfigKeyPress subscribers whatever ConfigNumericOnly is set to.
        /// </summary>
        private void configTextBox_KeyPress_Relay(object sender, KeyPressEventArgs e)
        {
            this.OnConfigKeyPress(sender, e);
        }

        /// <summary>
        /// Attached in the constructor after initialized is set, so every later layout pass
        /// repositions the children through RedrawView.
        /// </summary>
        private void ConfigTextItem_Layout(object sender, LayoutEventArgs e)
        {
            this.RedrawView();
        }        
        #endregion

        #region Public constants
        
        /// <summary>
        /// Chooses the units that SetUnits lays out; it only acts on UnitsMB with ConfigTextBox and
        /// UnitsPercent with PercentTextBox.
        /// </summary>
        public enum UnitsType { UnitsMB, UnitsPercent };
        /// <summary>
        /// Chooses which part SetUnits sets up: the MB label after the main text box, or the
        /// percent box with its "(%)" label.
        /// </summary>
        public enum TextBoxType { ConfigTextBox, PercentTextBox };
        
        #endregion
    }
}
