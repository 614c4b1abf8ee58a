using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// Represents a control containing personal information such as name, address and phone number. Calling 'SetData()' loads 
    /// address and phone info; name info needs to be loaded after the control has been created.
	/// </summary>
    public class PersonDetailsControl : UserControl, ICooperDropDownButtonContents
    {
        private Label lblNameLabel;
        private Label lblAddressLabel;
        private Label lblPhoneLabel;
        private Label lblNameContent;
        private Label lblAddressContent;
        private Label lblPhoneContent;
        private Panel pnlName;
        private Panel pnlAddress;
        private Panel pnlPhone;
        /// <summary>
        /// The name currently accepted by the popup; replaced only when OK is pressed in edit mode
        /// with changes made.
        /// </summary>
        private PersonNameType _personNameObj;
        private bool _userHasMadeChanges;
        private CooperButton btnOk;
        private CooperButton btnCancel;
        private CooperButton btnEdit;
        private Panel pnlButtons;

        /// <summary>
        /// Starts true so the Edit button shows unless SetData or Editable turns it off.
        /// </summary>
        private bool _enableNameEditing = true;
        private Control _nameContentControl;
        private bool _editMode;
        private Person3NamesEditControl _personNameEditableControl;
        /// <summary>
        /// Read once at construction to choose which screen's font size is used in Initialise.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
        private TaskData.PossibleNameTypes _cjkrepresentation;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        
        /// <summary>
        /// Raised when the user indicates that edit mode has ended and the name should be used.
        /// If the name has not been changed, only this event is fired.
        /// If the name has been changed, 'NameChanged' will fire first
        /// </summary>
        public event EventHandler OkClicked;

        /// <summary>
        /// Raised when the user indicates that edit mode has ended and the name should not be used
        /// </summary>
        public event EventHandler CancelClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonDetailsControl"/> class.
        /// </summary>
        public PersonDetailsControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


        /// <summary>
        /// Performs initialization of this instance. MUST be called after control is added to the gui!
        /// </summary>
        public void Initialise()
        {
            // The edit control is created here, not in the constructor, so IsRisAvailable,
            // EditMode and any name display path that uses it all require Initialise to have run
            // first.
            this._personNameEditableControl = new Person3NamesEditControl();
            //must call this function, adds all annotation object to control.
            this._personNameEditableControl.Initialise();

            this.btnOk.Text = LR.GetString("LR_OK");
            this.btnCancel.Text = LR.GetString("LR_CANCEL");
            this.btnEdit.Text = LR.GetString("LR_EDIT");

            GuiUtilities.SizeButton(this, btnEdit);
            GuiUtilities.SizeButton(this, btnOk);
            GuiUtilities.SizeButton(this, btnCancel);

            //Set the style standards
            lblNameLabel.ForeColor = CooperColors.Grey4;
            lblNameLabel.BackColor = CooperColors.Grey1;
            lblAddressLabel.ForeColor = CooperColors.Grey4;
            lblAddressLabel.BackColor = CooperColors.Grey1;
            lblPhoneLabel.ForeColor = CooperColors.Grey4;
            lblPhoneLabel.BackColor = CooperColors.Grey1;
            lblNameContent.ForeColor = CooperColors.Grey4;
            lblNameContent.BackColor = CooperColors.Grey1;
            lblAddressContent.ForeColor = CooperColors.Grey4;
            lblAddressContent.BackColor = CooperColors.Grey1;
            lblPhoneContent.ForeColor = CooperColors.Grey4;
            lblPhoneContent.BackColor = CooperColors.Grey1;

            btnEdit.ForeColor = CooperColors.Grey4;
            btnEdit.BackColor = CooperColors.Grey1;

            btnOk.ForeColor = CooperColors.Grey4;
            btnOk.BackColor = CooperColors.Grey1;

            btnCancel.ForeColor = CooperColors.Grey4;
            btnCancel.BackColor = CooperColors.Grey1;

            this.Font = GuiFonts.NormalRegular(screenIndex);

            //Set the background color of this control
            this.BackColor = CooperColors.Grey1;
            this.ForeColor = CooperColors.Grey4;

            // The read-only label is the first name display; EditMode swaps this reference between
            // the label and the edit control.
            this._nameContentControl = lblNameContent;

            //shown unless editing has been disabled by the caller
            this.btnEdit.Visible = _enableNameEditing;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Whichever name display is not currently in the panel is not disposed with it.
                if (_personNameEditableControl != null && _personNameEditableControl.Parent == null)
                {
                    _personNameEditableControl.Dispose();
                }
                if (lblNameContent != null && lblNameContent.Parent == null)
                {
                    lblNameContent.Dispose();
                }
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
            this.lblNameLabel = new System.Windows.Forms.Label();
            this.lblAddressLabel = new System.Windows.Forms.Label();
            this.lblPhoneLabel = new System.Windows.Forms.Label();
            this.lblNameContent = new System.Windows.Forms.Label();
            this.lblAddressContent = new System.Windows.Forms.Label();
            this.lblPhoneContent = new System.Windows.Forms.Label();
            this.pnlName = new System.Windows.Forms.Panel();
            this.pnlAddress = new System.Windows.Forms.Panel();
            this.pnlPhone = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOk = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.btnCancel = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.btnEdit = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.pnlName.SuspendLayout();
            this.pnlAddress.SuspendLayout();
            this.pnlPhone.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblNameLabel
            // 
            this.lblNameLabel.Text = LR.GetString("LR_NAME") + ":";
            this.lblNameLabel.AutoSize = true;
            this.lblNameLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblNameLabel.Location = new System.Drawing.Point(0, 0);
            this.lblNameLabel.Name = "lblNameLabel";
            this.lblNameLabel.TabIndex = 0;
            // 
            // lblAddressLabel
            // 
            this.lblAddressLabel.Text = LR.GetString("LR_ADDRESS") + ":";
            this.lblAddressLabel.AutoSize = true;
            this.lblAddressLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAddressLabel.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.lblAddressLabel.Location = new System.Drawing.Point(0, 0);
            this.lblAddressLabel.Name = "lblAddressLabel";
            this.lblAddressLabel.TabIndex = 1;
            // 
            // lblPhoneLabel
            // 
            this.lblPhoneLabel.Text = LR.GetString("LR_PHONE_NUMBER") + ":";
            this.lblPhoneLabel.AutoSize = true;
            this.lblPhoneLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblPhoneLabel.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.lblPhoneLabel.Location = new System.Drawing.Point(0, 0);
            this.lblPhoneLabel.Name = "lblPhoneLabel";
            this.lblPhoneLabel.TabIndex = 2;
            // 
            // lblNameContent
            // 
            this.lblNameContent.AutoSize = true;
            this.lblNameContent.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.lblNameContent.Location = new System.Drawing.Point(112, 0);
            this.lblNameContent.Name = "lblNameContent";
            this.lblNameContent.TabIndex = 3;
            // 
            // lblAddressContent
            // 
            this.lblAddressContent.AutoSize = true;
            this.lblAddressContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAddressContent.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.lblAddressContent.Location = new System.Drawing.Point(75, 0);
            this.lblAddressContent.Name = "lblAddressContent";
            this.lblAddressContent.TabIndex = 4;
            // 
            // lblPhoneContent
            // 
            this.lblPhoneContent.AutoSize = true;
            this.lblPhoneContent.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblPhoneContent.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.lblPhoneContent.Location = new System.Drawing.Point(66, 0);
            this.lblPhoneContent.Name = "lblPhoneContent";
            this.lblPhoneContent.TabIndex = 5;
            // 
            // pnlName
            // 
            this.pnlName.Controls.Add(this.lblNameContent);
            this.pnlName.Controls.Add(this.lblNameLabel);
            this.pnlName.Location = new System.Drawing.Point(8, 8);
            this.pnlName.Name = "pnlName";
            this.pnlName.Size = new System.Drawing.Size(328, 24);
            this.pnlName.TabIndex = 6;
            // 
            // pnlAddress
            // 
            this.pnlAddress.Controls.Add(this.lblAddressContent);
            this.pnlAddress.Controls.Add(this.lblAddressLabel);
            this.pnlAddress.Location = new System.Drawing.Point(8, 32);
            this.pnlAddress.Name = "pnlAddress";
            this.pnlAddress.Size = new System.Drawing.Size(328, 24);
            this.pnlAddress.TabIndex = 7;
            // 
            // pnlPhone
            // 
            this.pnlPhone.Controls.Add(this.lblPhoneContent);
            this.pnlPhone.Controls.Add(this.lblPhoneLabel);
            this.pnlPhone.Location = new System.Drawing.Point(8, 56);
            this.pnlPhone.Name = "pnlPhone";
            this.pnlPhone.Size = new System.Drawing.Size(328, 24);
            this.pnlPhone.TabIndex = 8;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnEdit);
            this.pnlButtons.Location = new System.Drawing.Point(8, 80);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(328, 32);
            this.pnlButtons.TabIndex = 10;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.btnOk.Image = null;
            this.btnOk.Location = new System.Drawing.Point(160, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.OnOkButtonClicked);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.btnCancel.Image = null;
            this.btnCancel.Location = new System.Drawing.Point(248, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.OnCancelButtonClicked);
            // 
            // btnEdit
            // 
            this.btnEdit.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnEdit.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.btnEdit.Image = null;
            this.btnEdit.Location = new System.Drawing.Point(0, 8);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.TabIndex = 10;
            this.btnEdit.Text = "Edit Name";
            this.btnEdit.Click += new System.EventHandler(this.OnEditNameClicked);
            // 
            // PersonDetailsControl
            // 
            this.BackColor = System.Drawing.Color.Empty;
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlPhone);
            this.Controls.Add(this.pnlAddress);
            this.Controls.Add(this.pnlName);
            this.DockPadding.All = 8;
            this.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.Name = "PersonDetailsControl";
            this.Size = new System.Drawing.Size(400, 168);
            this.pnlName.ResumeLayout(false);
            this.pnlAddress.ResumeLayout(false);
            this.pnlPhone.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether [ris is available].
        /// </summary>
        /// <value><c>true</c> if [ris is available]; otherwise, <c>false</c>.</value>
        public bool IsRisAvailable
        {
            // Forwards to the edit control, so it throws if Initialise has not been called yet.
            get { return this._personNameEditableControl.IsRisAvailable; }
            set { this._personNameEditableControl.IsRisAvailable = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PersonDetailsControl"/> is editable.
        /// </summary>
        /// <value><c>true</c> if editable; otherwise, <c>false</c>.</value>
        public bool Editable
        {
            get
            {
                return this._enableNameEditing;
            }
            set
            {
                this._enableNameEditing = value;
                // Only sets Edit visibility directly; UpdateCommandButtonVisibility later also
                // hides it while in edit mode.
                this.btnEdit.Visible = this._enableNameEditing;
            }
        }

        public TaskData.PossibleNameTypes CJKRepresentation
        {
            get
            {
                return _cjkrepresentation;
            }
            set
            {
                this._cjkrepresentation = value;
            }
        }

        /// <summary>
        /// Loads address and phone data from the Strings provided. Also loads name data, if provided.
        /// </summary>
        public void SetData(PersonNameType personNameObj, string addressText, string phoneText, bool enableNameEditing)
        {
            // Set before EditMode below so the button visibility computed there uses the new
            // editing flag.
            this.Editable = enableNameEditing;
            this._personNameObj = personNameObj;

            // Runs before EditMode is forced off, so if the popup was left in edit mode the edit
            // control gets a fresh copy of the new name.
            UpdatePersonNameDisplayText(this._personNameObj);

            lblAddressContent.Text = addressText;
            lblPhoneContent.Text = phoneText;

            // Ensure edit mode is turned off and updated
            EditMode = false;

            // No user changes have been made yet
            _userHasMadeChanges = false;

            // Lay things out correctly
            UpdateLocationOfControlsAndSize();
        }

        /// <summary>
        /// Reports the name and change flag as they stood at the last OK; before any OK the flag is
        /// false from SetData.
        /// </summary>
        public void GetUserChanges(out PersonNameType personNameObj, out bool userHasMadeChanges)
        {
            personNameObj = this._personNameObj;
            userHasMadeChanges = _userHasMadeChanges;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PersonDetailsControl"/> is in edit mode
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                // Swapping controls only on a real change avoids removing and re-adding the same
                // child, but button visibility is refreshed on every set.
                if (_editMode != value)
                {
                    // The old control is removed before the reference changes, because the field
                    // is the only record of which control is currently in the panel.
                    pnlName.Controls.Remove(_nameContentControl);
                    _editMode = value;
                    if (_editMode)
                    {                        
                        _nameContentControl = _personNameEditableControl;
                    }
                    else
                    {
                        _nameContentControl = lblNameContent;
                    }

                    pnlName.Controls.Add(_nameContentControl);
                    // Dock is cleared so the explicit Location set in
                    // UpdateLocationOfControlsAndSize is honored.
                    _nameContentControl.Dock = DockStyle.None;
                    _nameContentControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                    // Entering edit mode loads a fresh duplicate of the accepted name, discarding
                    // edits left over from a cancelled session.
                    UpdatePersonNameDisplayText(_personNameObj);
                    UpdateCommandButtonVisibility();
                    UpdateLocationOfControlsAndSize();
                }

                UpdateCommandButtonVisibility();
            }            
        }

        private void UpdateCommandButtonVisibility()
        {
            this.btnEdit.Visible = !_editMode && Editable;
            // Cancel only makes sense while editing; OK stays visible in both modes to close the
            // popup.
            this.btnCancel.Visible = _editMode ;
            this.btnOk.Visible = true;
        }

        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            if (EditMode)
            {
                //The 'EditControl' stays alive and keeps its contents when switching edit mode off, so we need to manually reset it when OK is selected
                //(To fix a bug whereby the user can switch to edit mode, make changes, cancel, go back to edit mode the name entry is retained )
                PersonNameType updatedPersNameObj;
                // The out parameter writes the change flag straight into the field, so it is
                // updated even when no new name is taken.
                _personNameEditableControl.GetUpdatedPersonNameObj(out updatedPersNameObj, out _userHasMadeChanges);

                if (_userHasMadeChanges)
                {
                    //the user has made changes - store a copy of it locally, so the person name can be retrieved with a call to GetUpdatedPersonNameObj() and a bool
                   this._personNameObj = updatedPersNameObj;
                }
            }
            else
            {
                //no changes have been made if in non edit mode
                this._userHasMadeChanges = false;
            }

            // Any name change is stored before OkClicked fires, so handlers can read it through
            // GetUserChanges.
            if (OkClicked != null)
            {
                OkClicked(this, null);
            }
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            if (CancelClicked != null)
            {
                CancelClicked(this, null);
            }
        }

        private void OnEditNameClicked(object sender, EventArgs e)
        {
            // Editing needs a name to start from; with none loaded the Edit button does nothing.
            if (_personNameObj != null)
            {
                EditMode = true;
            }
        }

        private void UpdatePersonNameDisplayText(PersonNameType personNameObj)
        {
            if (_nameContentControl == _personNameEditableControl)
            {
                // The edit control gets a copy, so edits that are cancelled never touch the
                // accepted name object.
                PersonNameType editablePersonNameObj = DuplicatePersonNameObj(this._personNameObj);
                _personNameEditableControl.SetPersonNameObj(editablePersonNameObj);
            }
            else if (_nameContentControl == lblNameContent)
            {
                if (personNameObj == null)
                {
                    lblNameContent.Text = "";
                    return;
                }

                // Chooses which of the three name scripts to show according to CJKRepresentation;
                // a null result leaves the label blank.
                NameType personNameToShow = PersonControl.GetOneOf3NameScriptsToShow(personNameObj, CJKRepresentation);

                if (personNameToShow == null)
                {
                    lblNameContent.Text = "";
                    return;
                }

                lblNameContent.Text = PersonControl.AssembleNameDisplayString(personNameToShow);
            }
        }

        private void UpdateLocationOfControlsAndSize()
        {
            this.SuspendLayout();

            // Set the size of the panel to be wide enough for the name, label etc. (assuming that the name is bigger)

            if (_nameContentControl == _personNameEditableControl)
            {
                // The edit control sits below the label baseline, while the read-only label sits
                // on the same row at y = 0.
                _nameContentControl.Location = new Point(lblNameLabel.Right + 1, lblNameLabel.Bottom);
            }
            else
            {
                _nameContentControl.Location = new Point(lblNameLabel.Right + 1, 0);
            }
            
            int controlWidth = System.Math.Max(_nameContentControl.Right, lblAddressContent.Right);
            controlWidth = System.Math.Max(controlWidth, lblPhoneContent.Right);
            // The 20 pixels leave room for the gaps between and beside the three buttons, so the
            // button row fits even when all contents are short.
            controlWidth = System.Math.Max(controlWidth, btnEdit.Width + btnOk.Width + btnCancel.Width + 20);
            pnlName.Size = new Size(controlWidth, System.Math.Max(lblNameLabel.Bottom, _nameContentControl.Bottom));
            pnlAddress.Size = new Size(controlWidth, System.Math.Max(lblAddressLabel.Bottom, lblAddressContent.Bottom));
            pnlPhone.Size = new Size(controlWidth, System.Math.Max(lblPhoneLabel.Bottom, lblPhoneContent.Bottom));
            // The button panel height ends at OK's bottom edge, so the buttons set the panel
            // height.
            pnlButtons.Size = new Size(controlWidth, btnOk.Bottom);
            
            pnlName.Location = new Point(DockPadding.Left, DockPadding.Top);
            // Panels are stacked from the previous bottom, so a taller name panel in edit mode
            // pushes the rest down.
            pnlAddress.Location = new Point(DockPadding.Left, pnlName.Bottom);
            pnlPhone.Location = new Point(DockPadding.Left, pnlAddress.Bottom);
            pnlButtons.Location = new Point(DockPadding.Left, pnlPhone.Bottom);

            // Adds both side paddings, e.g. width 300 with 8 on each side gives 316.
            int controlX = controlWidth + this.DockPadding.Left + this.DockPadding.Right;
            this.Size = new Size(controlX, pnlButtons.Bottom + this.DockPadding.Bottom);

            // Buttons are right-aligned from OK with 5-pixel gaps; Edit moves next to OK when
            // Cancel is hidden so no gap remains.
            btnOk.Location = new Point(pnlButtons.Width - btnOk.Width - 5, btnOk.Top);
            if (btnCancel.Visible)
            {
                btnCancel.Location = new Point(btnOk.Left - 5 - btnCancel.Width, btnOk.Top);
                btnEdit.Location = new Point(btnCancel.Left - 5 - btnEdit.Width, btnOk.Top);
            }
            else
            {
                btnEdit.Location = new Point(btnOk.Left - 5 - btnEdit.Width, btnOk.Top);
            }

            // Move dialog box up if it's half-off the bottom of the screen
            if (this.Parent != null && this.Parent is Form)
            {
                // We can't just use 'Screen.PrimaryScreen.WorkingArea' here because the popup is not always on the primary screen
                int workingAreaBottom = Screen.FromControl(this).WorkingArea.Bottom;
                int popupBottom = this.Parent.Bottom;
               
                // Keeps a 3-pixel margin: a popup bottom at 1000 with working area bottom 990
                // moves up by 13.
                if (popupBottom > workingAreaBottom - 3)
                {
                    this.Parent.Top -= popupBottom - workingAreaBottom + 3;
                }
            }

            this.ResumeLayout();
        }

        private PersonNameType DuplicatePersonNameObj(PersonNameType pn)
        {
            PersonNameType personNameObj = new PersonNameType();
            //set lower names to empty
            personNameObj.SingleByteName = new NameType();
            personNameObj.PhoneticName = new NameType();
            personNameObj.IdeographicName = new NameType();

            if (pn != null)
            {
                if (pn.SingleByteName != null)
                {
                    // Copies field by field into the new NameType instead of sharing the source
                    // object, so edits leave the original unchanged.
                    CopyNameProperties(pn.SingleByteName, ref personNameObj.SingleByteName);
                }
                if (pn.PhoneticName != null)
                {
                    CopyNameProperties(pn.PhoneticName, ref personNameObj.PhoneticName);
                }
                if (pn.IdeographicName != null)
                {
                    CopyNameProperties(pn.IdeographicName, ref personNameObj.IdeographicName);
                }
            }
            return personNameObj;
        }

        private void CopyNameProperties(NameType n1, ref NameType n2)
        {
            // Only these five parts are copied; any other NameType member stays at its default in
            // the duplicate.
            n2.Prefix = n1.Prefix;
            n2.FirstName = n1.FirstName;
            n2.MiddleName = n1.MiddleName;
            n2.LastName = n1.LastName;
            n2.Suffix = n1.Suffix;
        }
    }
}
