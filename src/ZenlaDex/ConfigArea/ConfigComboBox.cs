/*
 * A caption label sits above a drop-down-list combo box, and the pair acts as one
 * configuration-area control. Most properties and methods pass straight through to the inner
 * label, combo or tooltip. Three combo events are raised again as this control's own events. The
 * constructor builds the children, applies the area colours, sets the initialized flag and only
 * then hooks Layout, which stacks the combo under the label and fits the control's height to it.
 * Dispose clears the flag and unhooks every handler before base disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
    public class ConfigComboBox : UserControl
    {
        public delegate void ConfigValueChangedEvent(object sender);
        /// <summary>
        /// Raised from the combo's SelectedValueChanged, which also fires on programmatic changes
        /// such as setting ConfigSelectedIndex or DataSource; the sender passed on is the inner
        /// ComboBox, not this control.
        /// </summary>
        public event ConfigValueChangedEvent configValueChangedEvent;

        public delegate void ConfigValidating(object sender, System.ComponentModel.CancelEventArgs e);
        /// <summary>
        /// Receives the combo's own CancelEventArgs, so a handler that sets Cancel keeps focus in
        /// the combo.
        /// </summary>
        public event ConfigValidating configValidating;

        public delegate void ConfigSelectionChangedEvent(object sender);
        /// <summary>
        /// Raised only from SelectionChangeCommitted, which fires when the user commits a choice
        /// and not for index changes made in code; the sender is this control.
        /// </summary>
        public event ConfigSelectionChangedEvent configSelectionChangedEvent;

        /// <summary>
        /// Stays false until the constructor has finished and is reset in Dispose, so
        /// ConfigComboBox_Layout does nothing outside that window.
        /// </summary>
        private bool initialized;
        private Label configLabel;
        private ComboBox configCombo;
        private ToolTip configToolTip;
        private IContainer components;

        #region Properties
        public string ConfigTitle
        {
            get { return (this.configLabel.Text); }
            set { this.configLabel.Text = value; }
        }

        public String ConfigText
        {
            get { return (this.configCombo.Text); }
            set { this.configCombo.Text = value; }
        }

        public ComboBox.ObjectCollection ConfigItems
        {
            get { return (this.configCombo.Items); }
        }

        public int ConfigSelectedIndex
        {
            get { return (this.configCombo.SelectedIndex); }
            set { this.configCombo.SelectedIndex = value; }
        }

        public Object SelectedValue
        {
            get { return (this.configCombo.SelectedValue); }
            set { this.configCombo.SelectedValue = value; }
        }

        public Object SelectedItem
        {
            get { return (this.configCombo.SelectedItem); }
            set { this.configCombo.SelectedItem = value; }
        }

        public Object DataSource
        {
            get { return (this.configCombo.DataSource); }
            set { this.configCombo.DataSource = value; }
        }

        public string DisplayMember
        {
            get { return (this.configCombo.DisplayMember); }
            set { this.configCombo.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return (this.configCombo.ValueMember); }
            set { this.configCombo.ValueMember = value; }
        }

        public ControlBindingsCollection ConfigDataBindings
        {
            get { return (this.configCombo.DataBindings); }
        }

        public string ConfigToolTipText
        {
            get { return (this.configToolTip.GetToolTip(this.configCombo)); }
            // The setter puts the text on both the label and the combo, while the getter reads
            // only the combo's tooltip.
            set 
            {
                this.configToolTip.SetToolTip(this.configLabel, value); 
                this.configToolTip.SetToolTip(this.configCombo, value); 
            }
        }
        #endregion

        #region Constructor
        public ConfigComboBox()
        {
            InitializeComponent();

            // Runs after InitializeComponent so these GuiColors values replace the designer's
            // fixed colours.
            this.BackColor = GuiColors.ConfigAreaBackground;
            this.configLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.configLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.configCombo.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.configCombo.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            initialized = true;

            Layout += ConfigComboBox_Layout;
        }
        #endregion

        public int AddItem(object item)
        {
            return (this.configCombo.Items.Add(item));
        }

        public void Clear()
        {
            this.configCombo.Items.Clear();
        }

        /// <summary>
        /// FindStringExact returns -1 when no item matches (the match ignores case), and assigning
        /// -1 clears the current selection rather than throwing.
        /// </summary>
        public void UpdateSelectedIndex(string itemName)
        {
            this.configCombo.SelectedIndex = this.configCombo.FindStringExact(itemName);
        }

        public void SelectedIndex(int valueIndex)
        {
            this.configCombo.SelectedIndex = valueIndex;
        }

        public int FindStringExact(string itemName)
        {
            return (this.configCombo.FindStringExact(itemName));
        }

        public void SizeToWidestItem(Graphics g)
        {
            this.configCombo.SizeToWidestItem(g);
        }

        public int FindString(string itemName)
        {
            return (this.configCombo.FindString(itemName));
        }

        public bool ComboBoxEnabled
        {
            set { this.configCombo.Enabled = value; }
            get { return (this.configCombo.Enabled); }
        }

        #region dispose
        /// <summary>
        /// Any exception from unhooking or base disposal goes to
        /// ConfigAreaHelper.HandleShutDownException instead of reaching the caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    initialized = false;

                    if (configCombo != null)
                    {
                        configCombo.Validating -= configCombo_Validating;
                        configCombo.SelectedValueChanged -= configCombo_SelectedValueChanged;
                        configCombo.SelectionChangeCommitted -= configCombo_SelectionChangeCommitted;
                        configCombo.DropDown -= configCombo_DropDown;
                    }

                    Layout -= ConfigComboBox_Layout;

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.configLabel = new System.Windows.Forms.Label();
            this.configCombo = new System.Windows.Forms.ComboBox();
            this.configToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // configLabel
            // 
            this.configLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.configLabel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.configLabel.ForeColor = System.Drawing.Color.Silver;
            this.configLabel.Location = new System.Drawing.Point(0, 0);
            this.configLabel.Name = "configLabel";
            this.configLabel.Size = new System.Drawing.Size(264, 20);
            this.configLabel.TabIndex = 5;
            this.configLabel.Text = "configLabel";
            this.configLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // configCombo
            // 
            this.configCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.configCombo.BackColor = System.Drawing.Color.Black;
            this.configCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.configCombo.ForeColor = System.Drawing.Color.Silver;
            this.configCombo.Location = new System.Drawing.Point(0, 20);
            this.configCombo.Name = "configCombo";
            this.configCombo.Size = new System.Drawing.Size(264, 22);
            this.configCombo.TabIndex = 6;
            this.configCombo.Validating += new System.ComponentModel.CancelEventHandler(this.configCombo_Validating);
            this.configCombo.SelectedValueChanged += new System.EventHandler(this.configCombo_SelectedValueChanged);
            this.configCombo.SelectionChangeCommitted += new System.EventHandler(this.configCombo_SelectionChangeCommitted);
            this.configCombo.DropDown += new System.EventHandler(this.configCombo_DropDown);
            // 
            // ConfigComboBox
            // 
            this.Controls.Add(this.configCombo);
            this.Controls.Add(this.configLabel);
            this.Name = "ConfigComboBox";
            this.Size = new System.Drawing.Size(264, 44);
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        private void configCombo_DropDown(object sender, EventArgs e)
        {
            // The Graphics comes from this control and is disposed as soon as SetDropDownWidth
            // returns.
            using (Graphics g = this.CreateGraphics())
            {
                this.configCombo.SetDropDownWidth(g);
            }
        }

        private void configCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (configValueChangedEvent != null)
            {
                configValueChangedEvent(sender);
            }
        }

        private void configCombo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (configValidating != null)
            {
                configValidating(this, e);
            }
        }

        private void configCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (configSelectionChangedEvent != null)
            {
                this.configSelectionChangedEvent(this);
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Recomputes the child geometry on each layout pass, and the control's own height follows
        /// from the result.
        /// </summary>
        private void ConfigComboBox_Layout(object sender, LayoutEventArgs e)
        {
            if (!initialized) return;

            this.SuspendLayout();

            // With a ClientSize width of 264 and the label at Left 0, the label spans all 264
            // pixels.
            this.configLabel.Width = this.ClientSize.Width - configLabel.Left;
            this.configLabel.Height = ConfigAreaHelper.ControlHeight(configLabel);
            // The 5-pixel gap is measured from the label's bottom after its height is reset; if
            // ControlHeight gives 20 for a label at Top 0, the combo's Top becomes 25.
            this.configCombo.Top = configLabel.Bottom + 5;
            // Subtracting Left twice leaves the same margin on both sides; at Left 0 the width is
            // 264, and at Left 3 it would be 258.
            this.configCombo.Width = this.ClientSize.Width - configCombo.Left * 2;
            this.configCombo.Height = ConfigAreaHelper.ControlHeight(configCombo);

            // Cuts the control off at the combo's bottom edge, so its final height depends only on
            // the label and combo heights plus the gap.
            this.Height = this.configCombo.Bottom;

            this.ResumeLayout();
        }
        #endregion
    }
}
