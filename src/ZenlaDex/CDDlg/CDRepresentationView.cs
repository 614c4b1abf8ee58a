using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using log4net;

using ZenlaDex.LanguageResources;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// Provide the control panel for choosing the representation of a CD.  Controls are:
	/// <list type="bullet">
	/// <item>
	/// The language dropdown box (a ComboBox)
	/// </item>
	/// <item>
	/// The country representation for CJK dropdown box (a ComboBox)
	/// </item>
	/// </list>
	/// 
	/// </summary>
	public class CDRepresentationView : System.Windows.Forms.UserControl
	{
		#region Private variables / gui components
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label languageLabel;
		private System.Windows.Forms.Label cjkLabel;

		private System.Windows.Forms.ComboBox languageCombo;
		private System.Windows.Forms.ComboBox cjkCombo;
		#endregion

		#region Private static variables

		//the languages available to burn
		private readonly string[] languageList = new string[] {"danish", "dutch", "english", "finnish", "french", "german", "greek", "italian", "Japanese", "Korean", "norwegian", "polish", "portuguese", "russian", "Simplified Chinese", "spanish", "swedish", "Traditional Chinese", "Thai"};

		//the language aliases (for the drop down box)
		//This are the values as used in DICOM -> see Specific Character Set
		private readonly string[] aliasList = new string[] {"Danish", "Dutch", "English", "Finnish", "French", "German", "Greek", "Italian", "Japanese", "Korean", "Norwegian", "Polish", "Portuguese", "Russian", "Simplified Chinese", "Spanish", "Swedish", "Traditional Chinese", "Thai"};

		//list of CJK encodable languages
		private readonly bool[] cjkEncodable = new bool[] { false, false, false, false, false, false, false, false, true, true, false, false, false, false, true, false, false, true, true };

		#endregion

		#region Private log
		/// <summary>
		/// Utility variable to log errors and warnings.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgView");
		#endregion

		#region Construction and initialization
		/// <summary>
		/// Create a new instance of <see cref="CDRepresentationView"/>.
		/// </summary>
		public CDRepresentationView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Close and clean up resources.
		/// </summary>
		/// <param name="disposing">Whether to clean up data structures other than handles</param>
		protected override void Dispose(bool disposing)
		{
			// The handlers are detached before the child controls are disposed, so no layout or
			// selection event reaches them afterwards.
			Shutdown();

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Shutdown()
		{

			//detach the event handlers
			this.Layout -= new LayoutEventHandler(this.CDRepresentationView_Layout);
			// The combo only exists after Initialize, so Dispose may run on an instance that was
			// never initialized.
			if (languageCombo != null)
			{languageCombo.SelectedIndexChanged -= new System.EventHandler(this.languageCombo_SelectedIndexChanged);}
		}

		/// <summary>
		/// Initialize this instance.  Called by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion

		#region Control access functions

		/// <summary>
		/// The Country Representation that has been selected using the dropdown. See DICOM specification - the item Specific Character Set
		/// </summary>
		/// <value>
		/// The selected CJK representation.
		/// </value>
		public string SelectedCJKRepresentation
		{
			// This is one of "SingleByte", "Ideographic", "Phonetic" or "DICOM", or an empty
			// string when nothing is selected.
			get {return GetComboValue(cjkCombo.SelectedItem);}
		}

		/// <summary>
		/// The language that has been selected using the dropdown. See DICOM specification - the item Specific Character Set
		/// </summary>
		/// <value>
		/// The selected language.
		/// </value>
		public string SelectedLanguage
		{
			// This returns the internal value, for example "english", not the alias shown. It is
			// an empty string when nothing is selected.
			get {return GetComboValue(languageCombo.SelectedItem);}
		}

		/// <summary>
		/// Lay out the controls and set the default selected items.
		/// </summary>
		public void Initialize()
		{
			try
			{
				try {
						// The configured screen decides the font. If reading that configuration
						// throws, the font is based on this control instead.
						this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(
							ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
				} catch (Exception)
				{
						this.Font = Framework.GuiFonts.NormalRegular(this);
				}

				//self
				this.Dock = DockStyle.Fill;

				this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CDRepresentationView_Layout);
				this.Name = "CDRepresentationView";

				//languageLabel
				languageLabel = new System.Windows.Forms.Label();
				languageLabel.Name = "languageLabel";
				languageLabel.Font = Framework.GuiFonts.NormalRegular (this);

				this.languageLabel.Text = LR.GetString("LR_LANGUAGE_OF_CHOICE");
				this.languageLabel.AutoSize = true;


				languageCombo = new System.Windows.Forms.ComboBox();
				languageCombo.Name = "languageCombo";
				languageCombo.Font = Framework.GuiFonts.NormalRegular (this);
				//this means the user can't freech a value into the dropdown
				this.languageCombo.DropDownStyle = ComboBoxStyle.DropDownList;

				//this populates the combobox with the defaults
				string defaultLanguage = Framework.UserPreferences.GetString("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Language", false, "english");
				// The selection handler is not attached yet, so choosing the saved language here
				// does not update the CJK controls. Initialize applies it by hand once both combos
				// exist. The saved value is compared case-sensitively with languageList, so
				// "Japanese" and "english" must be stored exactly as spelled there.
				PopulateComboBox(languageCombo, languageList, aliasList, defaultLanguage);

				//cjkLabel
				cjkLabel = new System.Windows.Forms.Label();
				cjkLabel.Name = "cjkLabel";

				this.cjkLabel.Text = LR.GetString("LR_CJK_REP");
				this.cjkLabel.Font = Framework.GuiFonts.NormalRegular (this);


				this.cjkLabel.AutoSize = true;


				//get the default value from user preferences
				string cjkDefaultRepresentation = Framework.UserPreferences.GetString("zenlaDex-PreferencesImpaxCDExportDialogSticky", "CJKRepresentation", false, "DICOM");

				//this is the "country rep"
				cjkCombo = new System.Windows.Forms.ComboBox();
				cjkCombo.Name = "cjkCombo";
				cjkCombo.Font = Framework.GuiFonts.NormalRegular (this);
				//this means the user can't freech a value into the dropdown
				this.cjkCombo.DropDownStyle = ComboBoxStyle.DropDownList;

				//this populates the combobox with the 4 cjk values.  This is toggled by the language combo, which calls the
				//cjkCombo accordingly
				ComboBox combo = this.cjkCombo;
				//possible values
				string[] values    = new string[] { "SingleByte", "Ideographic", "Phonetic", "DICOM" };
				//corresponding displayed values
				string[] displayed = new string[] { LR.GetString("LR_SINGLE_BYTE"), LR.GetString("LR_IDEOGRAPHIC_ALPHABET"), LR.GetString("LR_PHONETIC_ALPHABET"), LR.GetString("LR_PLAIN_TEXT_ASCII") };

				//set up combo
				PopulateComboBox(combo, values, displayed, cjkDefaultRepresentation);

				this.Controls.Add(languageLabel);
				this.Controls.Add(languageCombo);
				this.Controls.Add(cjkLabel);
				this.Controls.Add(cjkCombo);
			}
			catch (Exception e)
			{
				// Only the message is logged. Execution continues into the event wiring below.
				log.Error("Initialize(): could not initialize. Error is: " + e.Message);
			}

			//events
			this.languageCombo.SelectedIndexChanged +=new EventHandler(this.languageCombo_SelectedIndexChanged);

			//apply the currently selected language
			languageCombo_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the languageCombo control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void languageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			//only if the user can materialize this language
			bool enabled = languageCombo.SelectedIndex >= 0 && cjkEncodable[languageCombo.SelectedIndex];

			// Item positions in languageCombo match languageList, aliasList and cjkEncodable one
			// for one, so SelectedIndex picks the CJK flag directly. Adding, removing or
			// reordering a language means changing all three arrays together.
			cjkLabel.Enabled = enabled;
			cjkCombo.Enabled = enabled;

			// For languages without CJK encoding, index 3 of cjkCombo is "DICOM", from the order
			// of the values array in Initialize. Moving that entry changes which value is forced
			// here.
			if (!enabled)
			{
				//set plain DICOM as default
				cjkCombo.SelectedIndex = 3;

			}

		}

		/// <summary>
		/// Layout.  Lays out the controls.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.Windows.Forms.LayoutEventArgs"/> instance containing the event data.</param>
		private void CDRepresentationView_Layout(object sender, LayoutEventArgs e)
		{
			// Layout is suspended while moving the children, so each Location and Width change
			// does not trigger a nested layout pass.
			SuspendLayout();

			const int margin = 10;

			languageLabel.Location = new Point(margin,margin);
			languageCombo.Location = new Point(languageLabel.Left, languageLabel.Bottom + 5);
			// Both combos stretch to the client width minus a margin on each side. For example, a
			// client width of 300 gives 280.
			languageCombo.Width = ClientSize.Width - (margin * 2);

			cjkLabel.Location = new Point(languageCombo.Left, languageCombo.Bottom + (margin));
			cjkCombo.Location = new Point(cjkLabel.Left, cjkLabel.Bottom + 5);
			cjkCombo.Width = languageCombo.Width;

			// The control's height follows its content. Label rows, two combos and gaps of 5 and
			// 10 end one margin below cjkCombo.
			Height = cjkCombo.Bottom + margin;


			ResumeLayout();
		}

		#endregion

		#region Utility functions

		/// <summary>
		/// Utility function to populate the combobox.
		/// </summary>
		/// <param name="cbo">The CBO.</param>
		/// <param name="values">The values.</param>
		/// <param name="alias">The alias.</param>
		/// <param name="selected">The selected.</param>
		private static void PopulateComboBox(ComboBox cbo, object[] values, string[] alias, object selected)
		{
			//only possible to do with an index...
			for (int i = 0; i < alias.Length; i ++)
			{
				cbo.Items.Add(new ComboItem(values[i], alias[i]));

				//selected
				if ((selected != null) && (selected.Equals(values[i])))
				{
					// Selection is set while items are still being added. If a value appeared
					// twice, the last match would win. If nothing matches, SelectedIndex stays -1.
					cbo.SelectedIndex = i;
				}
			}

			// The list shows Alias, which is the localized or capitalized text. Callers read Value
			// through GetComboValue, never the displayed text.
			cbo.DisplayMember = "Alias";
			cbo.ValueMember = "Value";
		}

		/// <summary>
		/// Utility function to extract a value from a combo.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		private static string GetComboValue(object item)
		{
			ComboItem thisItem = item as ComboItem;

			string retVal;

			if (thisItem != null)
			{
				// Value is typed as object, so it is turned into a string for callers.
				// Convert.ToString of a null value gives an empty string.
				retVal = Convert.ToString(thisItem.Value);
			}
			else
			{
				retVal = "";
			}

			return retVal;
		}
		#endregion
        
	}

	/// <summary>
	/// Class to assist with inserting and retrieving values into and out of comboboxes.
	/// </summary>
	public class ComboItem
	{
		/// <summary>
		/// This pairs a stored value with the text shown in a ComboBox. It is bound through
		/// DisplayMember "Alias" and ValueMember "Value", so those property names must not change.
		/// </summary>
		private readonly string alias;
		private readonly object val;

		/// <summary>
		/// Constructor of the ComboItem class
		/// </summary>
		/// <param name="val">The corresponding value of that entry</param>
		/// <param name="alias">The alias of that entry. This is what is displayed in the GUI</param>
		public ComboItem(object val, string alias)
		{
			this.val = val;
			this.alias = alias;
		}

		/// <summary>
		/// The corresponding value for that combo item
		/// </summary>
		/// <value>
		/// Returns the value
		/// </value>
		public object Value
		{
			get {return val;}
		}

		/// <summary>
		/// The alias item for that combo item. This is what is being displayed in the GUI
		/// </summary>
		/// <value>
		/// Returns the alias
		/// </value>
		public string Alias
		{
			get {return alias;}
		}
	}
}
