using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// Finder criterion for an exact patient birth date, typed as text or picked from the calendar
    /// button.
    /// </summary>
    public class PatientBirthDateControl : DraggableControl, ISimpleFinderItem
    {
        #region Fields

        /// <summary>
        /// Determines if the query strings are case-significant.
        /// </summary>
        protected bool caseSensitive;

        /// <summary>
        /// Contains the finder control's label.
        /// </summary>
        protected Label label;

        /// <summary>
        /// Contains the criteria.
        /// </summary>
        protected TextBox textBox;

        /// <summary>
        /// Contains tooltip with format.
        /// </summary>
        private CustomToolTip toolTip;

        //Color of user date when wrong date format is selected
        private Color dateErrorColor;

        //Color of user date when right date format is selected
        private Color dateNoErrorColor;

        /// <summary>
        /// User Friendly Date String Box
        /// </summary>
        protected DateTimePicker dateTimePicker;

        /// <summary>
        /// Indicates what attribute to overwrite if we do a put operation
        /// </summary>
        private string attributeIdentifier;

        #endregion

        #region Properties

        public bool CaseSensitive
        {
            get { return this.caseSensitive; }
            set { this.caseSensitive = value; }
        }
        #endregion

        #region Constructors


        public PatientBirthDateControl()
        {
            this.dateErrorColor = Color.Red;
            this.dateNoErrorColor = GuiColors.WorklistEditControlsForeColor;

            // label
            this.label = new Label();
            this.label.AutoSize = true;
            label.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.label.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.label.MouseUp += new MouseEventHandler(this.OnMouseUp);

            // Sets the attribute used by the base finder item, which is separate from
            // AttributeIdentifier below.
            attribute = "patient.patient_birth_date";

            this.label.Text = LanguageResources.LR.GetString("LR_PATIENT_BIRTH_DATE");


            // Main Textbox
            this.textBox = new TextBox();
            this.textBox.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.textBox.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.textBox.Width = 150;
            textBox.Leave += new EventHandler(textBox_Leave);
            this.textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);

            // tooltip
            this.toolTip = new CustomToolTip(ToolTipType.Normal);
            this.toolTip.AutoPop = 32;
            this.toolTip.Initial = 1000;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.DateTimeFormatInfo dateFormat = culture.DateTimeFormat;
            // The tooltip shows the current culture's short date pattern in lower case as a hint
            // for the expected input.
            toolTip.SetBalloonText(textBox, textBox.Handle, dateFormat.ShortDatePattern.ToLower());


            // Calendar button
            this.dateTimePicker = new DateTimePicker();
            dateTimePicker.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.dateTimePicker.Width = 20;
            this.dateTimePicker.ValueChanged += new EventHandler(dateTimePicker_ValueChanged);

            // add in this order if you want the tabbing to be label, textBox,
            // calendar button
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.dateTimePicker);

            this.Layout += new LayoutEventHandler(this.finderComboBox_Layout);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
        }


        private void finderComboBox_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            this.label.Location = new Point(0, 0);
            this.textBox.Location = new Point(0, this.label.Bottom);
            // The text box fills the width left of the 20-pixel calendar button with a 2-pixel
            // gap; e.g. a 200-pixel client area gives a 178-pixel text box.
            this.textBox.Width = this.ClientSize.Width-this.dateTimePicker.Width-2 ;
            this.dateTimePicker.Location = new Point(this.textBox.Right, this.label.Bottom);


            // The control's height follows its children so it grows with the label's font.
            this.Height = this.dateTimePicker.Bottom;

            this.ResumeLayout();
        }
        #endregion



        #region ISimpleFinderItem Interface

        /// <summary>
        /// Restores the sticky date saved by Constraint. Only an 8-character value such as
        /// "19800517" is split into "1980 05 17"; any other length clears the box.
        /// </summary>
        public void ApplyPreferences()
        {
            String dateStr = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky",
                                                      "PatientBirthDateSticky", false, "");
            if (dateStr.Length == 8)
                textBox.Text = dateStr.Substring(0, 4) + " " + dateStr.Substring(4, 2) + " " +
                               dateStr.Substring(6, 2);
            else
                textBox.Text = "";

            // Re-parses so the text colour and tooltip match the restored text.
            ParseUserDate(textBox);
        }


        public void Reset()
        {
            this.textBox.Text = "";
            this.textBox.ForeColor = dateNoErrorColor;
        }

        public Boolean IsConstraintValid
        {
            get
            {
                return DateControl.FormatDateString(textBox);
            }
        }
        /// <summary>
        /// The attribute identifier used for this user control
        /// e.g. "patient.patient_name".
        /// </summary>
        public string AttributeIdentifier
        {
            get { return attributeIdentifier; }
            set { attributeIdentifier = value; }
        }

        /// <summary>
        /// Reading this property has a side effect: it saves the sticky birth date preference, and
        /// it clears that preference whenever the date is missing or invalid.
        /// </summary>
        public string Constraint
        {
            get
            {
                String value = "";
                //check to see if the user entered date is of the correct constraints
                Boolean correctDate = DateControl.FormatDateString(textBox);
                if (correctDate)
                {
                    String st = "";
                    // Tag holds the DateTime that was parsed from the text box; when it is not
                    // set, no constraint is produced.
                    if (textBox.Tag != null)
                    {
                        DateTime dt = (DateTime)textBox.Tag;
                        st = Framework.Utilities.ConvertDateToDicom(dt);
                    }

                    if (st.Length > 0)
                    {
                        // An empty string means no constraint. Otherwise the result is an equality
                        // on the DICOM-formatted date, e.g. patient.patient_birth_date =
                        // "19800517".
                        value = "patient.patient_birth_date = \"" + st + "\"";
                        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                            "PatientBirthDateSticky", st, false);
                    }
                    else
                        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                            "PatientBirthDateSticky", "", false);
                }
                else
                    UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                                        "PatientBirthDateSticky", "", false);
                return value;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Event Handler is invoked when date is selected from the calendar
        /// Text representation of DateTimePiker's value is written into the textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The picker's full date and time string is written into the box and then re-parsed,
            // so the text box stays the single source of the criterion.
            textBox.Text = dateTimePicker.Value.ToString();
            ParseUserDate(textBox);    
        }


        private void textBox_Leave(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box == null) return;
            // An empty box is left alone, so leaving the field without input never turns the text
            // red.
            if (box.Text.Length == 0) return;
            ParseUserDate(box);
        }
        #endregion
        //------------------------------------------------------------------------------------------

        #region Private Methods

        /// <summary>
        /// Invoked when user enters date into text box and hits 'Enter'. Takes user entered date and tries to parse it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box == null) return;
            // Any keystroke clears the error colour; the date is validated again only on Enter or
            // when focus leaves.
            box.ForeColor = this.dateNoErrorColor;
            if(e.KeyChar == (char)Keys.Enter && box.Text.Length!=0)
            {
                bool parsed = ParseUserDate(box);
                // Enter is forwarded to this control's key handlers only when the date parses, so
                // an invalid date does not start a search.
                if (parsed)
                    OnKeyPress(e);    
            }
        }
        /// <summary>
        /// Converts user entered date to DICOM date and saves it in TAG field of user input textbox for later use.
        /// </summary>
        /// <param name="box">The textbox that will be updated</param>
        private bool ParseUserDate(TextBox box)
        {
            string userFriendlyDate="";
            DateControl dc = new DateControl();
            bool valid = dc.FormatDateString(box, ref userFriendlyDate);
            // The tooltip is replaced by the parsed, readable form of the date, and it is updated
            // even when parsing fails.
            toolTip.SetBalloonText(box, box.Handle, userFriendlyDate);

            // An empty box counts as valid and is shown in the normal colour.
            if (!valid && box.Text.Length!=0) 
            {
                box.ForeColor = this.dateErrorColor;
                return false; // error
            }
            // no error 
            box.ForeColor = this.dateNoErrorColor;
            return true;
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">Indicates if we are disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The tooltip is created by this control, so it is disposed here and cleared to avoid
            // a second dispose.
            if (disposing && this.toolTip != null)
            {
                this.toolTip.Dispose();
                this.toolTip = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
