/*
 * Lets the user enter alternate names one per line in a multiline text box, with a label above it
 * and a hint below it. The AlternateNames property converts between that text and a string array:
 * reading it builds the array through BuildAlternateNames, and writing it fills the box through
 * SetAlternateNames. Each change to the box's text, whether typed or written by the setter, raises
 * configValueChangedEvent. The Layout handler stacks the three child controls and sizes the
 * control to fit them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    public partial class ConfigAlternateNames : UserControl
    {
        /// <summary>
        /// Subscribers receive this control as the sender and no other data, so they must read
        /// AlternateNames themselves to get the new value.
        /// </summary>
        public delegate void ConfigValueChangedEvent(object sender);
        public event ConfigValueChangedEvent configValueChangedEvent;

        private Container components = null;

        private Label alternateNamesLabel;
        private TextBox alternateNamesText;
        private Label hintLabel;

        /// <summary>
        /// Each read rebuilds the array from the current text, so two reads give two separate
        /// arrays. Each write replaces all of the text.
        /// </summary>
        public string[] AlternateNames
        {
            get
            {
                return BuildAlternateNames();
            }
            set
            {
                SetAlternateNames(value);
            }
        }

        public ConfigAlternateNames()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.BackColor = GuiColors.ConfigAreaBackground;

            alternateNamesLabel = new Label();
            alternateNamesLabel.AutoSize = true;
            alternateNamesLabel.Text = LR.GetString("LR_ALTERNATE_NAMES");
            alternateNamesLabel.BackColor = GuiColors.ConfigAreaBackground;
            alternateNamesLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.Controls.Add(alternateNamesLabel);

            // The Graphics object is used only to measure text height and is disposed at the end
            // of the block.
            using (Graphics g = this.CreateGraphics())
            {
                alternateNamesText = new TextBox();
                alternateNamesText.BackColor = GuiColors.ConfigAreaUserControlBackColor;
                alternateNamesText.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
                alternateNamesText.Multiline = true;
                // The height comes to five measured lines of "Aq", a string with both a tall
                // letter and a descender. For example, if one line measures 13 pixels, the box is
                // 65 pixels tall.
                alternateNamesText.Size = new Size(400, Convert.ToInt32(g.MeasureString("Aq", this.Font).Height * 5));
                alternateNamesText.ScrollBars = ScrollBars.Vertical;
                alternateNamesText.TextChanged += new EventHandler(alternateNamesText_TextChanged);
                this.Controls.Add(alternateNamesText);

                hintLabel = new Label();
                hintLabel.Text = LR.GetString("LR_ALTERNATE_NAMES_HINT");
                // The hint starts at three lines tall, but the Layout handler later sets it to
                // five lines and to the full client width.
                hintLabel.Size = new Size(400, Convert.ToInt32(g.MeasureString("Aq", this.Font).Height * 3));
            }
            hintLabel.BackColor = GuiColors.ConfigAreaBackground;
            hintLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
            this.Controls.Add(hintLabel);

            this.Layout += new LayoutEventHandler(ConfigAlternateNames_Layout);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Clearing the event drops the references to subscribers so that a disposed
                // control no longer calls them.
                configValueChangedEvent = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Places the label at the top, the text box 5 pixels below it and the hint 10 pixels below
        /// the text box. Both the box and the hint are stretched to the client width and sized from
        /// the measured line height.
        /// </summary>
        private void ConfigAlternateNames_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            alternateNamesLabel.Location = new Point(0, 0);

            alternateNamesText.Location = new Point(0, alternateNamesLabel.Bottom + 5);
            using (Graphics g = this.CreateGraphics())
            {
                alternateNamesText.Size = new Size(this.ClientSize.Width, Convert.ToInt32(g.MeasureString("Aq", this.Font).Height * 5));
                hintLabel.Location = new Point(0, alternateNamesText.Bottom + 10);
                hintLabel.Size = new Size(this.ClientSize.Width, Convert.ToInt32(g.MeasureString("Aq", this.Font).Height * 5));
            }

            // Sets the control's own height to 5 pixels below the bottom of the hint. For example,
            // if the hint's bottom is at 150, the control becomes 155 pixels tall.
            this.Height = hintLabel.Bottom + 5;

            this.ResumeLayout();
        }

        /// <summary>
        /// Convert the string input in the text box to an array of string objects.
        /// </summary>
        /// <returns>An array of strings.</returns>
        private string[] BuildAlternateNames()
        {
            // Empty text gives null rather than an empty array, and callers must handle both.
            string altNamesString = alternateNamesText.Text;
            if (altNamesString.Length > 0)
            {
                // Lines splits the text at line breaks, so each line is one name.
                string[] list = alternateNamesText.Lines;

                // Convert commas to '^'s and '*' wildcards to '%'.
                ArrayList aList = new ArrayList();
                for (int i = 0; i < list.Length; i++)
                {
                    string item = Utilities.ReplaceCommasWithCarets(list[i], CharacterCasing.Normal);

                    if (item.IndexOf("*") > -1)
                    {
                        // '*' is turned into '%', and SetAlternateNames turns it back, so the user
                        // sees '*' while the stored value holds '%'.
                        item = item.Replace("*", "%");
                    }

                    // Lines that come out empty are dropped. Text made only of line breaks
                    // therefore yields an empty array, not null.
                    if (item.Length > 0)
                    {
                        aList.Add(item);
                    }
                }
                string[] names = (string[])aList.ToArray(typeof(string));

                return names;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Set the string names in the textbox with the values in the parameter.
        /// </summary>
        /// <param name="names"></param>
        private void SetAlternateNames(string[] names)
        {
            // The box is cleared even when names is null or empty, which leaves no text, and a
            // later read then returns null.
            alternateNamesText.Clear();
            if (names != null && names.Length > 0)
            {
                // The ListBox is never added to Controls. It is used only for its Sorted property,
                // which puts the formatted names in order, and it is disposed at the end.
                ListBox lb = new ListBox();
                for (int i = 0; i < names.Length; i++)
                {
                    string item = Utilities.FormatName(names[i]);
                    if (item.IndexOf("%") > -1)
                    {
                        // This reverses the '*' to '%' mapping done in BuildAlternateNames.
                        item = item.Replace("%", "*");
                    }
                    if (item.Length > 0)
                    {
                        lb.Items.Add(item);
                    }
                }

                if (lb.Items.Count > 0)
                {
                    // sort the items in the list
                    lb.Sorted = true;

                    // add each item in the list
                    for (int i = 0; i < lb.Items.Count; i++)
                    {
                        // A line break is written only before the second and later names, so the
                        // text has no leading or trailing empty line.
                        if (alternateNamesText.Text.Length > 0)
                        {
                            // Clear and each AppendText change the text, so a single write to
                            // AlternateNames can raise configValueChangedEvent several times.
                            alternateNamesText.AppendText(Environment.NewLine);
                        }
                        string item = lb.Items[i] as string;
                        if (item != null)
                        {
                            if (item.Length > 0)
                            {
                                alternateNamesText.AppendText(item);
                            }
                        }
                    }
                }
                lb.Dispose();
            }
        }

        /// <summary>
        /// Handle alternateNamesText.TextChanged events. Signal that a configuration change
        /// event has occurred.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void alternateNamesText_TextChanged(object sender, EventArgs e)
        {
            // The null check skips raising the event when there are no subscribers.
            if (configValueChangedEvent != null)
            {
                configValueChangedEvent(this);
            }
        }
    }
}
