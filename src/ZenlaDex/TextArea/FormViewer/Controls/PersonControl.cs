using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// This control shows an EUN name, it can show an EUN person and the phone number of
	/// an EUN person also. A details pull-down with the rest of the details of the person
	/// is provided. Name/Phone editing is provided on the widget. The widget can be controlled 
	/// to remove stuff already on the widget from view (e.g. for the groups of persons)...
	/// </summary>
	public class PersonControl : System.Windows.Forms.UserControl, ILabelText, ILabel2Text, IClickableControl, IHighlightable
	{
		private const int c_controlSpacing = 1;

		#region Internal Private Data
		private PersonType      _personObj        = null;
		private PersonNameType  _personNameObj    = null;
        /// <summary>
        /// The screen index is read when the field is initialised, before InitializeComponent runs,
        /// so the fonts created there use it.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		#endregion // Internal Private Data

		#region Internal Controls

		private Panel _pnlName;
		private Panel _pnlPhone;
		private CooperDropDownButton	_dropDownButton;

		private PersonDetailsControl    _detailsControl;

		private Label   _lblPhoneContent;
		private Label   _lblPhoneLabel;
		private Label   _lblNameContent;
		private Label   _lblNameLabel;

		private ArrayList _dragControls;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Show/Hide
		private bool _showDetail   = true;
		private bool _showPhone    = true;
		private bool _underline    = true;
		private bool _enableNameEditing = true;
		#endregion


        #region Highlight support members

        /// <summary>
        /// Highlight status: enables the "normal" and the "change" related highlight mode
        /// </summary>
        private bool highlight = false;

        /// <summary>
        /// The highlighted status has changed
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion Highlight support members


		#region Constructor

		public PersonControl()
		{
			InitializeComponent();

            // The fonts are set again after InitializeComponent, in place of the designer values.
            this._lblNameLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
            this._lblNameContent.Font = GuiFonts.NormalBold(this.screenIndex);
            this._lblPhoneLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
            this._lblPhoneContent.Font = GuiFonts.NormalBold(this.screenIndex);

			// Controls that support dragdrop
			_dragControls = new ArrayList();
			_dragControls.Add(_lblNameLabel);
			_dragControls.Add(_lblNameContent);
			_dragControls.Add(_lblPhoneLabel);
			_dragControls.Add(_lblPhoneContent);
			_dragControls.Add(_pnlName);
			_dragControls.Add(_pnlPhone);
		
			// Create our controls
			_detailsControl = new PersonDetailsControl();
			// The details control is created once per widget and reused every time the pull-down
			// opens.
			_detailsControl.Initialise();

			_dropDownButton.DropDownContents              = _detailsControl;
			_dropDownButton.BeforeDropDownVisible        += OnBeforeDropDownVisible;
			_dropDownButton.DropDownClosed               += OnDetailsDropDownClosed;
		}
		#endregion // Constructor

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				// The button image comes from the graphics resources in InitializeComponent and is
				// disposed here, together with the control.
				_dropDownButton.Image.Dispose();	
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._pnlName = new System.Windows.Forms.Panel();
			this._dropDownButton = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperDropDownButton();
			this._lblNameContent = new System.Windows.Forms.Label();
			this._lblNameLabel = new System.Windows.Forms.Label();
			this._pnlPhone = new System.Windows.Forms.Panel();
			this._lblPhoneContent = new System.Windows.Forms.Label();
			this._lblPhoneLabel = new System.Windows.Forms.Label();
			this._pnlName.SuspendLayout();
			this._pnlPhone.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlName
			// 
			this._pnlName.Controls.Add(this._dropDownButton);
			this._pnlName.Controls.Add(this._lblNameContent);
			this._pnlName.Controls.Add(this._lblNameLabel);
			this._pnlName.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlName.Location = new System.Drawing.Point(0, 0);
			this._pnlName.Name = "_pnlName";
			this._pnlName.Size = new System.Drawing.Size(304, 28);
			this._pnlName.TabIndex = 0;
			// 
			// _dropDownButton
			// 
			this._dropDownButton.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
			this._dropDownButton.DropDownContents = null;
			this._dropDownButton.Font = GuiFonts.NormalRegular(this.screenIndex);
			this._dropDownButton.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this._dropDownButton.Image = ((System.Drawing.Image)(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_SHARE", System.Drawing.Color.Cyan)));
			this._dropDownButton.Location = new System.Drawing.Point(192, 0);
			this._dropDownButton.Name = "_dropDownButton";
			this._dropDownButton.Size = new System.Drawing.Size(40, 23);
			this._dropDownButton.TabIndex = 2;
			this._dropDownButton.FormText = ZenlaDex.LanguageResources.LR.GetString("LR_NAME");
			this._dropDownButton.FormIcon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			this._dropDownButton.Text = "";
			this._dropDownButton.ShowControlBox = true;
			// 
			// _lblNameContent
			// 
			this._lblNameContent.AutoSize = true;
			this._lblNameContent.Font = GuiFonts.NormalBold(this.screenIndex);
			this._lblNameContent.Location = new System.Drawing.Point(80, 8);
			this._lblNameContent.Name = "_lblNameContent";
			this._lblNameContent.TabIndex = 1;
			// 
			// _lblNameLabel
			// 
			this._lblNameLabel.AutoSize = true;
			this._lblNameLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
			this._lblNameLabel.Location = new System.Drawing.Point(0, 8);
			this._lblNameLabel.Name = "_lblNameLabel";
			this._lblNameLabel.TabIndex = 0;
			// 
			// _pnlPhone
			// 
			this._pnlPhone.Controls.Add(this._lblPhoneContent);
			this._pnlPhone.Controls.Add(this._lblPhoneLabel);
			this._pnlPhone.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlPhone.Font = GuiFonts.NormalRegular(this.screenIndex);
			this._pnlPhone.Location = new System.Drawing.Point(0, 28);
			this._pnlPhone.Name = "_pnlPhone";
			this._pnlPhone.Size = new System.Drawing.Size(304, 20);
			this._pnlPhone.TabIndex = 1;
			// 
			// _lblPhoneContent
			// 
			this._lblPhoneContent.AutoSize = true;
			this._lblPhoneContent.Font = new System.Drawing.Font(GuiFonts.ExtraRegular(this.screenIndex), System.Drawing.FontStyle.Bold);
			this._lblPhoneContent.Location = new System.Drawing.Point(62, 0);
			this._lblPhoneContent.Name = "_lblPhoneContent";
			this._lblPhoneContent.TabIndex = 1;
			// 
			// _lblPhoneLabel
			// 
			this._lblPhoneLabel.AutoSize = true;
			this._lblPhoneLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
			this._lblPhoneLabel.Location = new System.Drawing.Point(0, 0);
			this._lblPhoneLabel.Name = "_lblPhoneLabel";
			this._lblPhoneLabel.TabIndex = 0;
			// 
			// PersonControl
			// 
			this.Controls.Add(this._pnlPhone);
			this.Controls.Add(this._pnlName);
			this.Name = "PersonControl";
			this.Size = new System.Drawing.Size(304, 104);
			this._pnlName.ResumeLayout(false);
			this._pnlPhone.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion





		/// <summary>
		/// Whether RIS is available or not; if not available details will default to remote search instead of local search only
		/// </summary>
		public bool IsRisAvailable
		{
		    get
		    {
		        return _detailsControl.IsRisAvailable;
		    }
		    set
		    {
		        _detailsControl.IsRisAvailable = value;
		    }
		}


		/// <summary>
		/// Enables or disables the underline under the name.
		/// Property value: Default is true.
		/// </summary>
		public bool Underline
		{
			get
			{
				return _underline;
			}
			// Setting false does nothing: an underline, once added, is never removed and the
			// stored flag stays true.
			set
			{
				if (value)
				{
					System.Drawing.FontStyle style = _lblNameContent.Font.Style;
					style = style | FontStyle.Underline;
					// Builds a new Font from the current one, so the bold style set in the
					// constructor is kept.
					_lblNameContent.Font = new Font(_lblNameContent.Font, style);
					_underline = value;
				}
			}
		}


		/// <summary>
		/// The visible state of the details button. Default it is visible if possible to do so.
		/// </summary>
		public bool ShowDetailButton
		{
			get
			{
				return _showDetail;
			}
			set
			{
				_showDetail = value;
			    UpdateDetailsButtonVisibility();
				UpdateControlLocations();
			}
		}


		/// <summary>
		/// The phone row visibility. default it is visible if possible to do so.
		/// </summary>
		public bool ShowPhone
		{
			get
			{
				return _showPhone;
			}
			set
			{
				_showPhone = value;
				_pnlPhone.Visible = _showPhone;

				UpdateControlLocations();
			}
		}


		/// <summary>
		/// Get/set the name label string (e.g. pt name or Rad).
		/// </summary>
		public string NameLabel
		{
			get
			{
				return _lblNameLabel.Text;
			}
			set
			{
				_lblNameLabel.Text = value;
				UpdateControlLocations();
			}
		}


		/// <summary>
		/// Get/set the phone label string.
		/// </summary>
		public string PhoneLabel
		{
			get
			{
				return _lblPhoneLabel.Text;
			}
			set
			{
				_lblPhoneLabel.Text = value;
				UpdateControlLocations();
			}
		}

		/// <summary>
		/// Allows/disallows editing the name in the widget.
		/// </summary>
		public bool Editable
		{
			get
			{
				return _enableNameEditing;
			}
			set
			{
				_enableNameEditing = value;
			}
		}

		/// <summary>
		/// CJK name representation
		/// </summary>
		public TaskData.PossibleNameTypes CJKRepresentation
		{
			get
			{
				return _detailsControl.CJKRepresentation;
			}
			set
			{
				_detailsControl.CJKRepresentation = value;
			}
		}

		#region Public UI Control

		/// <summary>
		/// Removes any sort of data from this widget and sets it invisible.
		/// </summary>
		public void ClearContent()
		{
			_personObj = null;
			_personNameObj = null;

			_lblPhoneContent.Text    = "";
			_lblNameContent.Text     = "";

			_dropDownButton.Visible = false;
		}


		/// <summary>
		/// Update the data displayed on the control with the string from the data object.
		/// The methods only uses entities of the PersonType object (this can be a person, user or resource).
		/// </summary>
		/// <param name="person"> The source data object (several types may supported)</param>
		public void UpdateData(PersonType person)
		{
			// Save
			_personObj     = person;

            if (null == _personObj)
            {
                _personNameObj = null;
            }
            else
            {
                _personNameObj = person.Name;
            }
			
			// A null person also hides the phone row. ClearContent alone only blanks the text.
			if (null == _personObj)
			{
				ClearContent();
				ShowPhone = false;
				return;
			}

            // --- Set Name
			NameType name = GetOneOf3NameScriptsToShow(_personNameObj, this.CJKRepresentation);

			_lblNameContent.Text = AssembleNameDisplayString(name);


            // --- Set Phone

			ShowPhone = !string.IsNullOrEmpty(person.Phone);
			_lblPhoneContent.Text = person.Phone ?? "";


            // --- Update UI depending on which elements of text are there

			UpdateDetailsButtonVisibility();
			UpdateControlLocations();
		}



		/// <summary>
		/// Update the data displayed on the control with the string from the data object.
		/// The methods only uses entities of the PersonNameType object, the phone number (widget) becomes invisible.
		/// </summary>
		/// <param name="personName"> The source data object (several types may supported)</param>
		public void UpdateData(PersonNameType personName)
		{
			// Save
			_personObj     = null;
			// The person is dropped here, so GetData returns only this name and the details
			// pull-down gets blank address and phone.
			_personNameObj = personName;

			if (null == personName)
			{
				ClearContent();
				return;
			}

            // --- Set Name
			NameType name = GetOneOf3NameScriptsToShow(personName, this.CJKRepresentation);
			_lblNameContent.Text = AssembleNameDisplayString(name);
			

            // --- Hide Phone
		    _lblPhoneContent.Text = "";
		    _showPhone = false;

            // --- Update UI depending on which elements of text are there

			UpdateDetailsButtonVisibility();
			UpdateControlLocations();
		}




		/// <summary>
		/// Get the data currently being displayed on the widget back out
		/// </summary>
		public object GetData()
		{
			if (null != _personObj)
			{
				return _personObj;
			}

			return _personNameObj;
		}

		#endregion // Public UI Control

		#region Helper functions


		/// <summary>
		/// Chooses the preferred script and falls back through the other two when it is missing.
		/// Returns null for a null name or when all three scripts are null.
		/// </summary>
		internal static NameType GetOneOf3NameScriptsToShow(PersonNameType personNameObj, TaskData.PossibleNameTypes type)
		{
            NameType name = null;

            if (personNameObj != null)
            {
                switch (type)
                {
                    case TaskData.PossibleNameTypes.Ideographic:
                        if (personNameObj.IdeographicName != null)
                        {
                            name = personNameObj.IdeographicName;
                            break;
                        }

                        if (personNameObj.PhoneticName != null)
                        {
                            name = personNameObj.PhoneticName;
                            break;
                        }

                        if (personNameObj.SingleByteName != null)
                        {
                            name = personNameObj.SingleByteName;
                            break;
                        }

                        name = null;

                        break;


                    case TaskData.PossibleNameTypes.Phonetic:
                        if (personNameObj.PhoneticName != null)
                        {
                            name = personNameObj.PhoneticName;
                            break;
                        }

                        if (personNameObj.IdeographicName != null)
                        {
                            name = personNameObj.IdeographicName;
                            break;
                        }

                        if (personNameObj.SingleByteName != null)
                        {
                            name = personNameObj.SingleByteName;
                            break;
                        }

                        name = null;

                        break;

                    // Any other representation prefers the single-byte name, then phonetic, then
                    // ideographic.
                    default:
                        if (personNameObj.SingleByteName != null)
                        {
                            name = personNameObj.SingleByteName;
                        }
                        else if (personNameObj.PhoneticName != null)
                        {
                            name = personNameObj.PhoneticName;
                        }
                        else if (personNameObj.IdeographicName != null)
                        {
                            name = personNameObj.IdeographicName;
                        }
                        else
                        {
                            name = null;
                        }
                        break;

                } // switch CJK Representation

            } // if names

            return name;
        }

		
		/// <summary>
		/// Assemble a name-display string from a name structure (consistent with EUN name display rules)
		/// </summary>
		public static string AssembleNameDisplayString(NameType name)
		{
            if (name == null)
            {
                return "";
            }

		    return
                (string.IsNullOrEmpty(name.Prefix) ? "" : name.Prefix + " ")
                    + name.LastName + "," + name.FirstName 
                    + (string.IsNullOrEmpty(name.Suffix) ? "" : " " + name.Suffix);
		}



		#endregion // Helper functions

        #region Control updates

	    /// <summary>
	    /// Show/hide details button.
	    /// </summary>
	    private void UpdateDetailsButtonVisibility()
	    {
	        // The button is shown only when there is a name to edit, whichever UpdateData overload
	        // set it.
	        _dropDownButton.Visible = _showDetail && _personNameObj != null;
	    }

		private void UpdateControlLocations()
		{
			int maxHeight = Math.Max(_lblNameLabel.Height, _lblNameContent.Height);
			if (_showDetail && _personNameObj != null)
			{
				maxHeight    = Math.Max(maxHeight,     _dropDownButton.Height);
			}

			_pnlName.Height = maxHeight;

			// Labels are bottom-aligned on the tallest item. For example, a 13 px label in a 23 px
			// row goes at y = 10.
			_lblNameLabel.Location    = new Point(0,                                 maxHeight - _lblNameLabel.Height);
			_lblNameContent.Location  = new Point(_lblNameLabel.Right + c_controlSpacing,   maxHeight - _lblNameContent.Height);
			// The button trails the name text, so it moves each time the name changes width.
			_dropDownButton.Location  = new Point(_lblNameContent.Right + c_controlSpacing, maxHeight - _dropDownButton.Height);


			maxHeight = Math.Max(_lblPhoneLabel.Height, _lblPhoneContent.Height);
			
			_pnlPhone.Height            = maxHeight;
			_lblPhoneLabel.Location     = new Point(0,                               maxHeight - _lblPhoneLabel.Height);
			_lblPhoneContent.Location   = new Point(_lblPhoneLabel.Right + c_controlSpacing, maxHeight - _lblPhoneContent.Height);

			_pnlPhone.Visible           = _showPhone;

			// The control height follows the lowest visible row, so a parent that stacks these
			// controls closes the gap when the phone row is hidden.
			if (_showPhone)
			{
				this.Height                 = _pnlPhone.Bottom;
			}
			else
			{
				this.Height                 = _pnlName.Bottom;
			}
		}

		#endregion // Control updates

		#region Responders

		/// <summary>
		/// The onscreen details button was pressed.
		/// </summary>
		private void OnBeforeDropDownVisible(object sender, EventArgs ea)
		{
			if (_personObj != null)
			{
				// The pull-down is refilled each time it opens, so it always shows the current
				// name rather than stale data.
				_detailsControl.SetData(_personNameObj, _personObj.Address, _personObj.Phone, this._enableNameEditing);
			}
			else
			{
				_detailsControl.SetData(_personNameObj, "", "", this._enableNameEditing);
			}
		}


		/// <summary>
		/// The name details pulldown widget has closed, potentially with updated info
		/// </summary>
		private void OnDetailsDropDownClosed(object sender, CooperDropDownButton.DropDownClosedEventArgs ea)
		{
			switch (ea.Result)
			{
				case CooperDropDownButton.DropDownResult.OK:

					PersonNameType newName;
					bool valuesChanged;
					// Only an OK close with real changes writes back. Cancel and apply-and-OK
					// leave the data as it is.
					_detailsControl.GetUserChanges(out newName, out valuesChanged);

					if (valuesChanged)
					{
						_personNameObj = newName;
						if (_personObj != null)
						{
							// The new name is also stored on the person object, so GetData returns
							// it along with the change.
							_personObj.Name = _personNameObj;
						}

						_lblNameContent.Text = AssembleNameDisplayString(GetOneOf3NameScriptsToShow(_personNameObj, this.CJKRepresentation));
						UpdateDetailsButtonVisibility();
						UpdateControlLocations();

						if (ValueChanged != null)
						{
                            // Sender is this control and the event args are null. Handlers must
                            // not read the args.
                            ValueChanged(this, null);						
						}
					}
					break;

				case CooperDropDownButton.DropDownResult.Cancel:
				case CooperDropDownButton.DropDownResult.CloseResultApplyAndOk:
					break;

				default:
					break;
			}
		}




        /// <summary>
        /// Highlight mode ON (true) or OFF (false).
        /// </summary>
        public bool Highlight
        {
            get
            {
                return highlight;
            }
            set
            {
                highlight = value;
                BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
                ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
                Invalidate(true);
            }
        }

		#endregion // Responders


        #region ILabelText, ILabel2Text

        string ILabelText.LabelText
        {
            get
            {
                return NameLabel;
            }
            set
            {
                NameLabel = value;
            }
        }

        string ILabel2Text.Label2Text
        {
            get
            {
                return PhoneLabel;
            }
            set
            {
                PhoneLabel = value;
            }
        }

        #endregion

        #region IClickableControl members

        Control[] IClickableControl.ClickableChildControls
        {
            get
            {
                // A fresh array is built on every call, so callers cannot change the internal
                // list.
                return (Control[])_dragControls.ToArray(typeof(Control));
            }
        }

        bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)
        {
            switch (mode)
            {
                case ControlInteractionModes.NormalMode:
                case ControlInteractionModes.EditMode:
                    return true;

                default:
                    return false;
            }
        }

        ControlInteractionModes IClickableControl.InteractionMode
        {
            get
            {
                // The getter always reports normal mode, whatever was last set.
                return ControlInteractionModes.NormalMode;
            }
            set
            {
                switch (value)
                {
                    case ControlInteractionModes.NormalMode:
                        if (_detailsControl.Visible)
                        {
                            _detailsControl.EditMode = false;
                        }
                        break;

                    case ControlInteractionModes.EditMode:
                        // Edit mode opens the pull-down if it is closed. The second Visible check
                        // covers the case where the click did not open it.
                        if (_enableNameEditing)
                        {
                            if (!_detailsControl.Visible)
                            {
                                _dropDownButton.PerformClick();
                            }

                            if (_detailsControl.Visible)
                            {
                                _detailsControl.EditMode = true;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion // IClickableControl members
	}
}
