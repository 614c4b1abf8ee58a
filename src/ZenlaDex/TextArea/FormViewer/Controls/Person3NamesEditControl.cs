/*
 * Edits a person name as three stacked name editors, one each for the single-byte, phonetic and
 * ideographic forms, each headed by a label. The designer code builds and places them, Initialise
 * restyles them, and SetPersonNameObj and GetUpdatedPersonNameObj move the three parts of a
 * PersonNameType in and out of the matching editors. The vertical layout is recomputed from actual
 * control heights after restyling and after each load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls {
	/// <summary>
	/// Edit control for a person name in its single-byte, phonetic and ideographic forms
	/// </summary>
	public class Person3NamesEditControl : System.Windows.Forms.UserControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label _lblSingleByte;
		private PersonNameEditControl _singleByteEditControl;

		private System.Windows.Forms.Label _lblPhonetic;
		private PersonNameEditControl _phoneticEditControl;

		private System.Windows.Forms.Label _lblIdeographic;
		private PersonNameEditControl _ideographicEditControl;

		/// <summary>
		/// Read from configuration when the instance is built; field initialisers run before the
		/// constructor body, so InitializeComponent can already pass it to GuiFonts.
		/// </summary>
		private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public Person3NamesEditControl()  {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the designer's small bold label fonts with normal bold ones; the labels
		/// auto-size, so their heights can change, which is why the layout is redone at the end.
		/// </summary>
		public void Initialise() {
			_lblSingleByte.Font = GuiFonts.NormalBold(screenIndex);
			_lblPhonetic.Font = GuiFonts.NormalBold(screenIndex);
			_lblIdeographic.Font = GuiFonts.NormalBold(screenIndex);
			this.BackColor = CooperColors.Grey1;
			_lblSingleByte.ForeColor = CooperColors.Grey4;
			_lblPhonetic.ForeColor = CooperColors.Grey4;
			_lblIdeographic.ForeColor = CooperColors.Grey4;
			_singleByteEditControl.Initialise(true);
			_phoneticEditControl.Initialise(true);
			_ideographicEditControl.Initialise(true);
			UpdatePostionAndSizes();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this._lblSingleByte = new System.Windows.Forms.Label();
			this._singleByteEditControl = new PersonNameEditControl();
			this._lblPhonetic = new System.Windows.Forms.Label();
			this._phoneticEditControl = new PersonNameEditControl();
			this._lblIdeographic = new System.Windows.Forms.Label();
			this._ideographicEditControl = new PersonNameEditControl();
			this.SuspendLayout();
			// 
			// _lblSingleByte
			// 
			this._lblSingleByte.Text = LR.GetString("LR_WESTERN_EUROPEAN_ALPHABET");
			// 
			// _lblPhonetic
			// 
			this._lblPhonetic.Text = LR.GetString("LR_PHONETIC_ALPHABET");
			// 
			// _lblIdeographic
			// 
			this._lblIdeographic.Text = LR.GetString("LR_IDEOGRAPHIC_ALPHABET");
			// 
			// _lblSingleByte
			// 
			this._lblSingleByte.AutoSize = true;
			this._lblSingleByte.Font = GuiFonts.SmallBold(screenIndex);
			this._lblSingleByte.Location = new System.Drawing.Point(0, 0);
			this._lblSingleByte.Name = "_lblSingleByte"; 
			this._lblSingleByte.TabIndex = 1;
			// 
			// _singleByteEditControl
			// 
			this._singleByteEditControl.Location = new System.Drawing.Point(0, 16);
			this._singleByteEditControl.Name = "_singleByteEditControl";
			this._singleByteEditControl.Size = new System.Drawing.Size(432, 105);
			this._singleByteEditControl.TabIndex = 2;
			// 
			// _lblPhonetic
			// 
			this._lblPhonetic.AutoSize = true;
			this._lblPhonetic.Font = GuiFonts.SmallBold(screenIndex);
			this._lblPhonetic.Location = new System.Drawing.Point(0, 121);
			this._lblPhonetic.Name = "_lblPhonetic";
			this._lblPhonetic.TabIndex = 8;
			// 
			// _phoneticEditControl
			// 
			this._phoneticEditControl.Location = new System.Drawing.Point(0, 137);
			this._phoneticEditControl.Name = "_phoneticEditControl";
			this._phoneticEditControl.Size = new System.Drawing.Size(432, 110);
			this._phoneticEditControl.TabIndex = 10;
			// 
			// _lblIdeographic
			// 
			this._lblIdeographic.AutoSize = true;
			this._lblIdeographic.Font = GuiFonts.SmallBold(screenIndex);
			this._lblIdeographic.Location = new System.Drawing.Point(0, 247);
			this._lblIdeographic.Name = "_lblIdeographic";
			this._lblIdeographic.TabIndex = 12;
			// 
			// _ideographicEditControl
			// 
			this._ideographicEditControl.Location = new System.Drawing.Point(0, 263);
			this._ideographicEditControl.Name = "_ideographicEditControl";
			this._ideographicEditControl.Size = new System.Drawing.Size(432, 111);
			this._ideographicEditControl.TabIndex = 13;
			// 
			// Person3NamesEditControl
			// 
			this.Controls.Add(this._ideographicEditControl);
			this.Controls.Add(this._lblIdeographic);
			this.Controls.Add(this._phoneticEditControl);
			this.Controls.Add(this._lblPhonetic);
			this.Controls.Add(this._singleByteEditControl);
			this.Controls.Add(this._lblSingleByte);
			this.Name = "Person3NamesEditControl";
			this.Size = new System.Drawing.Size(464, 400);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Set the values of this control from a PersonNameType object
		/// </summary>
		public void SetPersonNameObj(PersonNameType personNameObj) {
			// Each name form goes to its own editor; the layout is then recomputed from the
			// editors' current bounds.
			_singleByteEditControl.SetNameObj(personNameObj.SingleByteName);
			_phoneticEditControl.SetNameObj(personNameObj.PhoneticName);
			_ideographicEditControl.SetNameObj(personNameObj.IdeographicName);
			UpdatePostionAndSizes();
		}

		/// <summary>
		/// Get the values of this control into a new PersonNameType object
		/// </summary>
		public void GetUpdatedPersonNameObj(out PersonNameType personNameObj, out bool changesDone) {
			// A new object is always built from all three editors, and changesDone ends up true if
			// any one of them reports a change.
			personNameObj = new PersonNameType();
			changesDone = false;
			bool changes;
			personNameObj.SingleByteName
				= _singleByteEditControl.GetUpdatedNameObj(out changes);
			if (changes) {
				changesDone = true;
			}
			personNameObj.PhoneticName 
				= _phoneticEditControl.GetUpdatedNameObj(out changes);
			if (changes) {
				changesDone = true;
			}
			personNameObj.IdeographicName 
				= _ideographicEditControl.GetUpdatedNameObj(out changes);
			if (changes) {
				changesDone = true;
			}
		}

		/// <summary>
		/// Whether RIS is available - determines unknown button for name fields
		/// </summary>
		public bool IsRisAvailable {
			// Only the single-byte editor carries this flag; the phonetic and ideographic editors
			// are left unchanged.
			get {
				return _singleByteEditControl.IsRisAvailable;
			}
			set {
				_singleByteEditControl.IsRisAvailable = value;
			}
		}

		/// <summary>
		/// Stacks the controls with a 1-pixel gap under each label and 5 pixels before the next
		/// label. For example, a label ending at y=15 puts the single-byte editor at 16; at height
		/// 105 it ends at 121, so the phonetic label starts at 126.
		/// </summary>
		private void UpdatePostionAndSizes() {
			_singleByteEditControl.Location = new Point(0, _lblSingleByte.Bottom + 1);
			_lblPhonetic.Location = new Point(0, _singleByteEditControl.Bottom + 5);
			_phoneticEditControl.Location = new Point(0, _lblPhonetic.Bottom + 1);
			_lblIdeographic.Location = new Point(0, _phoneticEditControl.Bottom + 5);
			_ideographicEditControl.Location = new Point(0, _lblIdeographic.Bottom + 1);
			// Width comes from the single-byte editor alone and height from the ideographic
			// editor's bottom edge.
			this.Size = new Size(_singleByteEditControl.Right,_ideographicEditControl.Bottom);
		}
	}
}
