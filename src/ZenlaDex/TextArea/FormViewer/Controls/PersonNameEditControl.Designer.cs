using System;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    public class PersonNameEditControl : System.Windows.Forms.UserControl
    {

        #region Member variables
        private static string prefixLabel =    LR.GetString("LR_PREFIX") + ":"; 
        private static string firstNameLabel = LR.GetString("LR_FIRST_NAME") + ":";
        private static string middleNameLabel = LR.GetString("LR_MIDDLE_NAME") + ":";
        private static string lastNameLabel =  LR.GetString("LR_LAST_NAME") + ":";
        private static string suffixLabel =    LR.GetString("LR_SUFFIX") + ":";

        private System.Windows.Forms.Panel pnlPrefix;
        private System.Windows.Forms.Panel pnlFirstName;
        private System.Windows.Forms.Panel pnlLastName;
        private System.Windows.Forms.Panel pnlSuffix;
        private System.Windows.Forms.TextBox tbPrefix;
        private System.Windows.Forms.TextBox tbFirstName;
        private System.Windows.Forms.TextBox tbLastName;
        private System.Windows.Forms.TextBox tbSuffix;
        private System.Windows.Forms.Label lblPrefixLabel;
        private System.Windows.Forms.Label lblFirstNameLabel;
        private System.Windows.Forms.Label lblLastNameLabel;
        private System.Windows.Forms.Label lblSuffixLabel;
        private System.ComponentModel.Container components;
        private Clinical.Data.NameType _nameObj;
        private System.Windows.Forms.Panel pnlMiddleName;
        private System.Windows.Forms.TextBox tbMiddleName;
        private System.Windows.Forms.Label lblMiddleNameLabel;
        private bool _isRisAvailable;
        private bool _userHasChangedthings;
        private int screenIndex = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        #region constants
        private const int c_HorizLabelspacing = 2;
        private const int c_VerticalControlSpacing = 1;
        #endregion
        #endregion Member variables
 
        #region constructors, destructor
        public PersonNameEditControl()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            tbPrefix.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbFirstName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbMiddleName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbLastName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbSuffix.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
        }

        public void Initialise(bool enabledTextFields)
        {
            lblPrefixLabel.BackColor = CooperColors.Grey1;
            lblFirstNameLabel.BackColor = CooperColors.Grey1;
            lblMiddleNameLabel.BackColor = CooperColors.Grey1;
            lblLastNameLabel.BackColor = CooperColors.Grey1;
            lblSuffixLabel.BackColor = CooperColors.Grey1;

            lblPrefixLabel.ForeColor = CooperColors.Grey4;
            lblFirstNameLabel.ForeColor = CooperColors.Grey4;
            lblMiddleNameLabel.ForeColor = CooperColors.Grey4;
            lblLastNameLabel.ForeColor = CooperColors.Grey4;
            lblSuffixLabel.ForeColor = CooperColors.Grey4;

            tbPrefix.BackColor = CooperColors.Grey2;
            tbFirstName.BackColor = CooperColors.Grey2;
            tbMiddleName.BackColor = CooperColors.Grey2;
            tbLastName.BackColor = CooperColors.Grey2;
            tbSuffix.BackColor = CooperColors.Grey2;

            tbPrefix.ForeColor = CooperColors.Grey4;
            tbFirstName.ForeColor = CooperColors.Grey4;
            tbMiddleName.ForeColor = CooperColors.Grey4;
            tbLastName.ForeColor = CooperColors.Grey4;
            tbSuffix.ForeColor = CooperColors.Grey4;

            tbPrefix.Enabled = enabledTextFields;
            tbFirstName.Enabled = enabledTextFields;
            tbMiddleName.Enabled = enabledTextFields;
            tbLastName.Enabled = enabledTextFields;
            tbSuffix.Enabled = enabledTextFields;

            UpdateLocationsAndSize();
        }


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
        #endregion
 
         #region Designer generated code

        private void InitializeComponent()
        {
            this.pnlPrefix = new System.Windows.Forms.Panel();
            this.tbPrefix = new System.Windows.Forms.TextBox();
            this.lblPrefixLabel = new System.Windows.Forms.Label();
            this.pnlFirstName = new System.Windows.Forms.Panel();
            this.tbFirstName = new System.Windows.Forms.TextBox();
            this.lblFirstNameLabel = new System.Windows.Forms.Label();
            this.pnlLastName = new System.Windows.Forms.Panel();
            this.tbLastName = new System.Windows.Forms.TextBox();
            this.lblLastNameLabel = new System.Windows.Forms.Label();
            this.pnlSuffix = new System.Windows.Forms.Panel();
            this.tbSuffix = new System.Windows.Forms.TextBox();
            this.lblSuffixLabel = new System.Windows.Forms.Label();
            this.pnlMiddleName = new System.Windows.Forms.Panel();
            this.tbMiddleName = new System.Windows.Forms.TextBox();
            this.lblMiddleNameLabel = new System.Windows.Forms.Label();
            this.pnlPrefix.SuspendLayout();
            this.pnlFirstName.SuspendLayout();
            this.pnlLastName.SuspendLayout();
            this.pnlSuffix.SuspendLayout();
            this.pnlMiddleName.SuspendLayout();
            this.SuspendLayout();
            // 
            // labels
            // 
            this.lblPrefixLabel.Text = prefixLabel;
            this.lblFirstNameLabel.Text = firstNameLabel;
            this.lblMiddleNameLabel.Text = middleNameLabel;
            this.lblLastNameLabel.Text = lastNameLabel;
            this.lblSuffixLabel.Text = suffixLabel;

            this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);

            this.lblPrefixLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
            this.lblFirstNameLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
            this.lblMiddleNameLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
            this.lblLastNameLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
            this.lblSuffixLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);

            // 
            // pnlPrefix
            // 
            this.pnlPrefix.Controls.Add(this.tbPrefix);
            this.pnlPrefix.Controls.Add(this.lblPrefixLabel);
            this.pnlPrefix.Location = new System.Drawing.Point(0, 0);
            this.pnlPrefix.Name = "pnlPrefix";
            this.pnlPrefix.Size = new System.Drawing.Size(496, 20);
            this.pnlPrefix.TabIndex = 4;
            // 
            // tbPrefix
            // 
            this.tbPrefix.Location = new System.Drawing.Point(100, 0);
            this.tbPrefix.Name = "tbPrefix";
            this.tbPrefix.Size = new System.Drawing.Size(132, 20);
            this.tbPrefix.TabIndex = 5;
            // 
            // lblPrefixLabel
            // 
            this.lblPrefixLabel.AutoSize = true;
            this.lblPrefixLabel.Location = new System.Drawing.Point(0, 0);
            this.lblPrefixLabel.Name = "lblPrefixLabel";
            this.lblPrefixLabel.TabIndex = 4;
            // 
            // pnlFirstName
            // 
            this.pnlFirstName.Controls.Add(this.tbFirstName);
            this.pnlFirstName.Controls.Add(this.lblFirstNameLabel);
            this.pnlFirstName.Location = new System.Drawing.Point(0, 20);
            this.pnlFirstName.Name = "pnlFirstName";
            this.pnlFirstName.Size = new System.Drawing.Size(496, 20);
            this.pnlFirstName.TabIndex = 5;
            // 
            // tbFirstName
            // 
            this.tbFirstName.Location = new System.Drawing.Point(100, 0);
            this.tbFirstName.Name = "tbFirstName";
            this.tbFirstName.Size = new System.Drawing.Size(312, 20);
            this.tbFirstName.TabIndex = 5;
            // 
            // lblFirstNameLabel
            // 
            this.lblFirstNameLabel.AutoSize = true;
            this.lblFirstNameLabel.Location = new System.Drawing.Point(0, 0);
            this.lblFirstNameLabel.Name = "lblFirstNameLabel";
            this.lblFirstNameLabel.TabIndex = 4;
            // 
            // pnlLastName
            // 
            this.pnlLastName.Controls.Add(this.tbLastName);
            this.pnlLastName.Controls.Add(this.lblLastNameLabel);
            this.pnlLastName.Location = new System.Drawing.Point(0, 60);
            this.pnlLastName.Name = "pnlLastName";
            this.pnlLastName.Size = new System.Drawing.Size(496, 20);
            this.pnlLastName.TabIndex = 11;
            // 
            // tbLastName
            // 
            this.tbLastName.Location = new System.Drawing.Point(100, 0);
            this.tbLastName.Name = "tbLastName";
            this.tbLastName.Size = new System.Drawing.Size(312, 20);
            this.tbLastName.TabIndex = 5;
            // 
            // lblLastNameLabel
            // 
            this.lblLastNameLabel.AutoSize = true;
            this.lblLastNameLabel.Location = new System.Drawing.Point(0, 0);
            this.lblLastNameLabel.Name = "lblLastNameLabel";
            this.lblLastNameLabel.TabIndex = 4;
            // 
            // pnlSuffix
            // 
            this.pnlSuffix.Controls.Add(this.tbSuffix);
            this.pnlSuffix.Controls.Add(this.lblSuffixLabel);
            this.pnlSuffix.Location = new System.Drawing.Point(0, 80);
            this.pnlSuffix.Name = "pnlSuffix";
            this.pnlSuffix.Size = new System.Drawing.Size(496, 20);
            this.pnlSuffix.TabIndex = 12;
            // 
            // tbSuffix
            // 
            this.tbSuffix.Location = new System.Drawing.Point(100, 0);
            this.tbSuffix.Name = "tbSuffix";
            this.tbSuffix.Size = new System.Drawing.Size(132, 20);
            this.tbSuffix.TabIndex = 5;
            // 
            // lblSuffixLabel
            // 
            this.lblSuffixLabel.AutoSize = true;
            this.lblSuffixLabel.Location = new System.Drawing.Point(0, 0);
            this.lblSuffixLabel.Name = "lblSuffixLabel";
            this.lblSuffixLabel.TabIndex = 4;
            // 
            // pnlMiddleName
            // 
            this.pnlMiddleName.Controls.Add(this.tbMiddleName);
            this.pnlMiddleName.Controls.Add(this.lblMiddleNameLabel);
            this.pnlMiddleName.Location = new System.Drawing.Point(16, 40);
            this.pnlMiddleName.Name = "pnlMiddleName";
            this.pnlMiddleName.Size = new System.Drawing.Size(496, 20);
            this.pnlMiddleName.TabIndex = 10;
            // 
            // tbMiddleName
            // 
            this.tbMiddleName.Location = new System.Drawing.Point(100, 0);
            this.tbMiddleName.Name = "tbMiddleName";
            this.tbMiddleName.Size = new System.Drawing.Size(312, 20);
            this.tbMiddleName.TabIndex = 5;
            // 
            // lblMiddleNameLabel
            // 
            this.lblMiddleNameLabel.AutoSize = true;
            this.lblMiddleNameLabel.Location = new System.Drawing.Point(0, 0);
            this.lblMiddleNameLabel.Name = "lblMiddleNameLabel";
            this.lblMiddleNameLabel.TabIndex = 4;
            // 
            // this
            // 
            this.Controls.Add(this.pnlSuffix);
            this.Controls.Add(this.pnlLastName);
            this.Controls.Add(this.pnlMiddleName);
            this.Controls.Add(this.pnlFirstName);
            this.Controls.Add(this.pnlPrefix);
            this.Name = "PersonNameEditControl";
            this.Size = new System.Drawing.Size(716, 284);
            this.pnlPrefix.ResumeLayout(false);
            this.pnlFirstName.ResumeLayout(false);
            this.pnlLastName.ResumeLayout(false);
            this.pnlSuffix.ResumeLayout(false);
            this.pnlMiddleName.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
 
        #region properties
        /// <summary>
        /// for the moment this controls changes the possibilities of the control by changing its enabled. Later on more will maybe change. So, for the moment only set it befoge initialisation
        /// </summary>
        public bool IsRisAvailable
        {
            set
            {
                _isRisAvailable = value;

                this.tbPrefix.Enabled = !_isRisAvailable;
                this.tbFirstName.Enabled = !_isRisAvailable;
                this.tbMiddleName.Enabled = !_isRisAvailable;
                this.tbLastName.Enabled = !_isRisAvailable;
                this.tbSuffix.Enabled = !_isRisAvailable;
            }
            get
            {
                return _isRisAvailable;
            }
        }
        #endregion
        #region methods
        public void SetNameObj(Clinical.Data.NameType nameObj)
        {
            _nameObj = nameObj;
            _userHasChangedthings = false;
            UpdateDisplayTexts();
            UpdateLocationsAndSize();
        }

        public Clinical.Data.NameType GetUpdatedNameObj(out bool changesDone)
        {
            if (!IsSameText(_nameObj.Prefix, tbPrefix.Text))
            {
                _nameObj.Prefix = tbPrefix.Text;
                _userHasChangedthings = true;
            }
            if (!IsSameText(_nameObj.FirstName, this.tbFirstName.Text))
            {
                _nameObj.FirstName = tbFirstName.Text;
                _userHasChangedthings = true;
            }
            if (!IsSameText(_nameObj.MiddleName, this.tbMiddleName.Text))
            {
                _nameObj.MiddleName = tbMiddleName.Text;
                _userHasChangedthings = true;
            }
            if (!IsSameText(_nameObj.LastName, this.tbLastName.Text))
            {
                _nameObj.LastName = tbLastName.Text;
                _userHasChangedthings = true;
            }
            if (!IsSameText(_nameObj.Suffix, this.tbSuffix.Text))
            {
                _nameObj.Suffix = tbSuffix.Text;
                _userHasChangedthings = true;
            }

            changesDone = _userHasChangedthings;
            return _nameObj;
        }

        private static bool IsSameText(string stored, string shown)
        {
            return string.Equals(stored ?? "", shown ?? "", StringComparison.CurrentCultureIgnoreCase);
        }

        private void UpdateDisplayTexts()
        {
            if (_nameObj == null)
            {
                tbPrefix.Text = "";
                tbFirstName.Text = "";
                tbMiddleName.Text = "";
                tbLastName.Text = "";
                tbSuffix.Text = "";
            }
            else
            {
                tbPrefix.Text = _nameObj.Prefix;
                tbFirstName.Text = _nameObj.FirstName;
                tbMiddleName.Text = _nameObj.MiddleName;
                tbLastName.Text = _nameObj.LastName;
                tbSuffix.Text = _nameObj.Suffix;
            }
        }

        private void UpdateLocationsAndSize()
        {
            int maxLabelSize = Math.Max(lblPrefixLabel.Width, lblFirstNameLabel.Width);
            maxLabelSize = Math.Max(maxLabelSize, lblMiddleNameLabel.Width);
            maxLabelSize = Math.Max(maxLabelSize, lblLastNameLabel.Width);
            maxLabelSize = Math.Max(maxLabelSize, lblSuffixLabel.Width);
            maxLabelSize += c_HorizLabelspacing;
            //all labels next to each other
            this.tbPrefix.Location = new System.Drawing.Point(maxLabelSize, 0);
            tbFirstName.Location = new System.Drawing.Point(maxLabelSize, 0);
            tbMiddleName.Location = new System.Drawing.Point(maxLabelSize, 0);
            tbLastName.Location = new System.Drawing.Point(maxLabelSize, 0);
            tbSuffix.Location = new System.Drawing.Point(maxLabelSize, 0);

            //find max width
            int maxRight = Math.Max(tbPrefix.Right, tbFirstName.Right);
            maxRight = Math.Max(maxRight, tbMiddleName.Right);
            maxRight = Math.Max(maxRight, tbLastName.Right);
            maxRight = Math.Max(maxRight, tbSuffix.Right);

            pnlPrefix.Height = Math.Max(lblPrefixLabel.Height, tbPrefix.Height) + c_VerticalControlSpacing;
            pnlFirstName.Height = Math.Max(lblFirstNameLabel.Height, tbFirstName.Height) + c_VerticalControlSpacing;
            pnlMiddleName.Height = Math.Max(lblMiddleNameLabel.Height, tbMiddleName.Height) + c_VerticalControlSpacing;
            pnlLastName.Height = Math.Max(lblLastNameLabel.Height, tbLastName.Height) + c_VerticalControlSpacing;
            pnlSuffix.Height = Math.Max(lblSuffixLabel.Height, tbSuffix.Height) + c_VerticalControlSpacing;

            pnlPrefix.Width = maxRight;
            pnlFirstName.Width = maxRight;
            pnlMiddleName.Width = maxRight;
            pnlLastName.Width = maxRight;
            pnlSuffix.Width = maxRight;

            pnlPrefix.Location = new System.Drawing.Point(0, 0);
            pnlFirstName.Location = new System.Drawing.Point(0, pnlPrefix.Bottom);
            pnlMiddleName.Location = new System.Drawing.Point(0, pnlFirstName.Bottom);
            pnlLastName.Location = new System.Drawing.Point(0, pnlMiddleName.Bottom);
            pnlSuffix.Location = new System.Drawing.Point(0, pnlLastName.Bottom);

            this.Size = new System.Drawing.Size(pnlSuffix.Right, pnlSuffix.Bottom);
        }


        #endregion
    }
}
