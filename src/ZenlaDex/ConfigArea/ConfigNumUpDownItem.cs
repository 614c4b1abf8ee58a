/*
 * Shows a configuration value as a title label above a NumericUpDown, and can swap the spinner for
 * a plain text label followed by a units label when SetAsLabel is true. The Config* properties
 * pass straight through to the inner controls. The spinner's ValueChanged, Validating and Leave
 * events are re-raised as this item's own events, with the item as sender. A Layout handler,
 * attached only after the constructor has styled the controls, stacks the label and spinner and
 * sizes the item to end at the spinner's bottom. Disposal clears the initialized flag so that
 * handler stops working before teardown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ConfigNumUpDownItem.
	/// </summary>
	public class ConfigNumUpDownItem : BaseComponentView
	{
		private Label       configLabel;
	    private Label       displayValues;
	    private NumericUpDown  configNumericUpDown;
        private Label       units;
        /// <summary>
        /// False until the constructor finishes and again from the start of disposal; the Layout
        /// handler returns at once while it is false.
        /// </summary>
        private bool        initialized;
        /// <summary>
        /// Remembers the last SetAsLabel value, which the getter reports.
        /// </summary>
        bool                setReadOnlyView = false;

        /// <summary>
        /// The three events re-raise the inner spinner's events with this item as sender, so
        /// subscribers never see the NumericUpDown itself.
        /// </summary>
        public delegate void    ConfigValueChangedEvent(object sender);
        public delegate void    ConfigValidating(object sender, System.ComponentModel.CancelEventArgs e);
        public delegate void    ConfigLeaveEvent(object sender);

        public event   ConfigValueChangedEvent  configValueChangedEvent;
        /// <summary>
        /// Receives the spinner's own CancelEventArgs, so a subscriber that sets Cancel keeps focus
        /// in the spinner.
        /// </summary>
        public event   ConfigValidating         configValidating;
        public event   ConfigLeaveEvent         configLeaveEvent; 

        private System.Windows.Forms.ToolTip configToolTip;

        public string ConfigTitle
        {
            get { return this.configLabel.Text; }
            set { this.configLabel.Text = value; }
        }

        public decimal ConfigMinValue
        {
            get { return this.configNumericUpDown.Minimum; }
            set { this.configNumericUpDown.Minimum = value; }
        }

        public decimal ConfigMaxValue
        {
            get { return this.configNumericUpDown.Maximum; }
            set { this.configNumericUpDown.Maximum = value; }
        }

        /// <summary>
        /// NumericUpDown rejects a value outside Minimum..Maximum with an exception, so set
        /// ConfigMinValue and ConfigMaxValue first; with the default range 0 to 100, assigning 500
        /// before raising the maximum throws.
        /// </summary>
        public decimal ConfigValue
        {
            get { return this.configNumericUpDown.Value; }
            set { this.configNumericUpDown.Value = value; }
        }

        public bool ConfigReadOnly
        {
            get { return this.configNumericUpDown.ReadOnly; }
            set { this.configNumericUpDown.ReadOnly = value; }
        }

        public Decimal ConfigIncrement
        {
            get { return this.configNumericUpDown.Increment; }
            set { this.configNumericUpDown.Increment = value; }
        }

        /// <summary>
        /// Affects only the spinner's display; the label view shows Value.ToString() and ignores
        /// this setting.
        /// </summary>
        public int ConfigDecimalPlaces
        {
            get { return this.configNumericUpDown.DecimalPlaces; }
            set { this.configNumericUpDown.DecimalPlaces = value; }
        }

        public string ConfigToolTipText
        {
            // The setter puts the same text on the title label and the spinner, and this getter
            // reads it back from the spinner only.
            get { return this.configToolTip.GetToolTip(this.configNumericUpDown); }
            set 
            {
                this.configToolTip.SetToolTip(this.configLabel, value);
                this.configToolTip.SetToolTip(this.configNumericUpDown, value);
            }
        }

        public bool SetAsLabel
        {
            // Returns the value SetAsLabel was last set to.
            get { return setReadOnlyView; }
            set
            {
                setReadOnlyView = value;

                // Label view: the spinner is hidden and the current value is copied into
                // displayValues at the spinner's position, with the units label after it.
                if (value)
                {
                    this.configNumericUpDown.BorderStyle = BorderStyle.None;
                    this.configNumericUpDown.Visible = false;

                    displayValues.Text = this.configNumericUpDown.Value.ToString();
                    displayValues.Location = (Point)(this.configNumericUpDown.Location);
                    displayValues.AutoSize = true;
                    displayValues.Visible = true;

                    this.units.BackColor = GuiColors.ConfigAreaBackground;
                    this.units.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

                    // Units sit 10 pixels right of the value text and 2 pixels lower; with
                    // displayValues at (0, 25) and 30 pixels wide, the units go to (40, 27).
                    units.Location = new Point(displayValues.Right + 10, displayValues.Top + 2);

                    units.Visible = true;
                }
                else
                {
                    // Edit view: restores the border and colours and shows the spinner; the value
                    // label keeps its last text but is hidden.
                    this.configNumericUpDown.BorderStyle = BorderStyle.Fixed3D;
                    this.configNumericUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
                    this.configNumericUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

                    this.configNumericUpDown.Visible = true;

                    displayValues.Visible = false;
                    units.Visible = false;
                }
            }
        }

        /// <summary>
        /// Owns the tooltip, which InitializeComponent creates with this container, and is disposed
        /// with it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

		public ConfigNumUpDownItem()
		{
			InitializeComponent();

            // These colours replace the BackColor set in InitializeComponent, so the item follows
            // GuiColors rather than the designer value.
            this.BackColor = GuiColors.ConfigAreaBackground;
            this.configLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.configLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;

            this.displayValues.BackColor = this.configLabel.BackColor;
            this.displayValues.ForeColor = this.configLabel.ForeColor;
            this.displayValues.AutoSize = true;

            this.configNumericUpDown.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.configNumericUpDown.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

            initialized = true;

            // Attached only after initialized is set, so the handler is never reached with the
            // flag still false during construction.
            this.Layout += new System.Windows.Forms.LayoutEventHandler(ConfigNumUpDownItem_Layout);
        }

        protected override void Dispose( bool disposing )
        {
            try
            {
                if( disposing )
                {
                    // Cleared first so any layout raised while the children are torn down is
                    // skipped by the Layout handler.
                    initialized = false;

                    if (configNumericUpDown != null)
                    {
                        // Detaches the same three handlers InitializeComponent attached, so the
                        // spinner can no longer raise this item's events.
                        configNumericUpDown.ValueChanged -= new System.EventHandler(configNumericUpDown_ValueChanged);
                        configNumericUpDown.Validating -= new System.ComponentModel.CancelEventHandler(configNumericUpDown_Validating);
                        configNumericUpDown.Leave -= new EventHandler(configNumericUpDown_Leave);
                    }

                    this.Layout -= new System.Windows.Forms.LayoutEventHandler(ConfigNumUpDownItem_Layout);

                    if (components != null)
                        components.Dispose();
                }
                base.Dispose( disposing );
            }
            catch (Exception threadAbortException)
            {
                // Re-throws the Exception if it is the threadAbortException.
                // NOTE: It appears that the ThreadAbortException is thrown when the
                // application is shutting-down, so this exception should be ignored.
                ConfigAreaHelper.HandleShutDownException(threadAbortException);
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.configLabel = new System.Windows.Forms.Label();
            this.displayValues = new System.Windows.Forms.Label();
            this.configNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.units = new System.Windows.Forms.Label();
            this.configToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.configNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // configLabel
            // 
            this.configLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.configLabel.Location = new System.Drawing.Point(0, 0);
            this.configLabel.Name = "configLabel";
            this.configLabel.Size = new System.Drawing.Size(200, 20);
            this.configLabel.TabIndex = 4;
            this.configLabel.Text = "configLabel";
            this.configLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // displayValues
            // 
            this.displayValues.Name = "displayValues";
            this.displayValues.Size = new System.Drawing.Size(0, 0);
            this.displayValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.displayValues.Visible = false;
            // 
            // configNumericUpDown
            // 
            this.configNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.configNumericUpDown.Location = new System.Drawing.Point(0, 20);
            this.configNumericUpDown.Name = "configNumericUpDown";
            this.configNumericUpDown.Size = new System.Drawing.Size(204, 22);
            this.configNumericUpDown.TabIndex = 5;
            this.configNumericUpDown.ValueChanged += new System.EventHandler(this.configNumericUpDown_ValueChanged);
            this.configNumericUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.configNumericUpDown_Validating);
            this.configNumericUpDown.Leave += new System.EventHandler(this.configNumericUpDown_Leave);
            // 
            // units
            // 
            this.units.Location = new System.Drawing.Point(20, 20);
            this.units.Size = new System.Drawing.Size(40, 20);
            this.units.Visible = false;
            this.units.Text = ZenlaDex.LanguageResources.LR.GetString("LR_MB");
            // 
            // ConfigNumUpDownItem
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.configNumericUpDown);
            this.Controls.Add(this.configLabel);
            this.Controls.Add(this.displayValues);
            this.Controls.Add(this.units);
            this.Name = "ConfigNumUpDownItem";
            this.Size = new System.Drawing.Size(204, 44);
            ((System.ComponentModel.ISupportInitialize)(this.configNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        
 
		}
		#endregion

        private void configNumericUpDown_Leave(object sender, EventArgs e)
        {
            //-------------------------------------------------------------
            // If someone is attached to the container's event handler,
            // invoke the event handler.
            //-------------------------------------------------------------
            if (configLeaveEvent != null)
                configLeaveEvent(this);
        }

        private void configNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            //-------------------------------------------------------------
            // If someone is attached to the container's event handler,
            // invoke the event handler.
            //-------------------------------------------------------------
            if (configValueChangedEvent != null)
            {
                // The text update and unit repositioning below happen whether or not a listener is
                // attached.
                configValueChangedEvent(this);
            }

            // Refreshed on every change, so the label view tracks values assigned through
            // ConfigValue while the item is shown as a label.
            displayValues.Text = configNumericUpDown.Value.ToString();

            // The units are moved only while the item is shown as a label.
            if (SetAsLabel)
            {
                // to readjust unit display location
                units.Location = new Point(displayValues.Right + 10, displayValues.Top + 2);
            }
        }

        private void configNumericUpDown_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //-------------------------------------------------------------
            // If someone is attached to the container's event handler,
            // invoke the event handler.
            //-------------------------------------------------------------
            if (configValidating != null)
                configValidating(this, e);
        }

        #region Private Methods
        //-----------------------------------------------------------
        // Occurs after preferences are actually initialized in the
        // control...
        //-----------------------------------------------------------
        private void ConfigNumUpDownItem_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            if (initialized == false)
                return;

            this.SuspendLayout();

            configLabel.Location = new Point(0, 0);
            configLabel.Width = (this.ClientSize.Width - (configLabel.Left));
            configLabel.Height = ConfigAreaHelper.ControlHeight(configLabel);

            // Worked layout: if ControlHeight gives the label a height of 20, the spinner goes to
            // y = 25 and, with a PreferredHeight of 22, the item's Height becomes 47. The
            // spinner's Left is 0, so its width equals the client width.
            configNumericUpDown.Location = new Point(0, (configLabel.Bottom + 5));
            configNumericUpDown.Size = new Size(this.ClientSize.Width - (configNumericUpDown.Left * 2), configNumericUpDown.PreferredHeight);

            if (SetAsLabel)
            {
                // In label view the value and units are re-anchored to the spinner's new position,
                // keeping the 10 and 2 pixel offsets.
                displayValues.Location = configNumericUpDown.Location;
                units.Location = new Point(displayValues.Right + 10, displayValues.Top + 2);
            }

            // Height ends at the spinner's bottom whichever view is active, since the hidden
            // spinner still holds its place.
            this.Height = configNumericUpDown.Bottom;
            this.ResumeLayout();
        }
        #endregion
    }
}
