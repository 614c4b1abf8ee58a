/*
 * Edits a SearchConfiguration for a web search tab. The constructor builds every control in code,
 * Initialize copies the configuration's values into those controls, and the Save handler writes
 * the control states back into the same object before closing with DialogResult.OK.
 * SearchConfiguration must be assigned before Initialize and before Save, because both read it
 * directly. Search attributes are kept as two parallel arrays, stored names and localised
 * captions, and are converted by index in both directions. Positions are not set when controls are
 * created: the Layout handler stacks them vertically and shows the custom URL fields only while
 * the selected engine is the localised Custom entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Holds the configuration only by reference: Save changes the assigned object in place, while
	/// Cancel and Escape write nothing to it. A caller can therefore keep the original values
	/// simply by checking DialogResult, with no copy needed.
	/// </summary>
	public class WebSearchConfigDialog : BaseFormView
	{
		/// <summary>
		/// Controls placed at x = 10 end at x = 570, which is inside the 600-pixel form width set
		/// in the constructor.
		/// </summary>
		private const int controlWidth = 560;

		/// <summary>
		/// Null until a caller assigns SearchConfiguration. Initialize returns false in that state,
		/// and saveButton_Click reads and writes it with no null check, so it must be assigned
		/// before the form is used.
		/// </summary>
		private SearchConfiguration searchConfiguration;

        public SearchConfiguration SearchConfiguration
        {
            get { return searchConfiguration; }
            set { searchConfiguration = value; }
        }

        // List of Possible Attributes:
        private readonly string[] possibleSearchAttributes = new string[] {
                                                                    StudyProperty.Accession.ToString(),
                                                                    StudyProperty.StudyDescription.ToString(),
                                                                    StudyProperty.Modality.ToString(),
                                                                    StudyProperty.Region.ToString(),
                                                                    StudyProperty.Site.ToString(),
                                                                    StudyProperty.StudyDateTimeString.ToString(),
                                                                    StudyProperty.UID.ToString(),
                                                                    PatientProperty.Id.ToString(),
                                                                    OrderProperty.OrderingPhysicianFamilyName.ToString(),
                                                                    StudyProperty.PatientAge.ToString(),
                                                                };

        // and their translated equivalent
        private readonly string[] possibleSearchAttributesTranslated = new string[] {
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.Accession.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.StudyDescription.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.Modality.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.Region.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.Site.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.StudyDateTimeString.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.UID.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(PatientProperty.Id.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(OrderProperty.OrderingPhysicianFamilyName.ToString()),
                                                                    ViewConfiguration.ViewConfigurationSettings.GetLocalisedCaption(StudyProperty.PatientAge.ToString()),
                                                                };

        /// <summary>
        /// Returns the array instance itself, so a caller that changes an element also changes what
        /// Initialize and Save match against. Each entry is an enum member name, such as "Modality"
        /// from StudyProperty.Modality.ToString(), and these names are what get stored in
        /// SearchConfiguration.SearchAttributes.
        /// </summary>
        public string[] PossibleSearchAttributes
        {
            get { return this.possibleSearchAttributes; }
        }

        /// <summary>
        /// Localised captions in the same order as PossibleSearchAttributes: the caption at index i
        /// belongs to the stored name at index i. The attribute list shows only these captions, so
        /// if two attributes shared a caption, the caption-to-name lookup in saveButton_Click would
        /// always pick the first one.
        /// </summary>
        public string[] PossibleSearchAttributesTranslated
        {
            get { return this.possibleSearchAttributesTranslated; }
        }

		/// <summary>
		/// Created by InitializeComponent and released in Dispose. The controls built in the
		/// constructor are added to Controls, not to this container.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Each control below is created and styled in the constructor rather than in
		/// InitializeComponent, and is positioned only in WebSearchConfigDialog_Layout.
		/// </summary>
		private CheckBox enabledCheck;
        private Label nameLabel;
        private TextBox nameText;
        private Label hotkeyLabel;
        private ComboBox hotkeyCombo;
        private CheckBox hotkeyMaximizes;
        private CheckBox hideNavigationCheck;
        private CheckBox hideSearchEnginesCheck;
		private Label searchEngineLabel;
        private ComboBox searchEngineComboBox;
        private Label customLabel;
		private TextBox customText;
		private Label attributeLabel;
        private CheckedListBox attributeList;
		private Label ignoreLabel;
        private TextBox ignoreText;
		private Label ignoreHintLabel;
        private Button saveButton;
        private Button cancelButton;
		private Label loadTabLabel;
		private ComboBox loadTabCombo;
        /// <summary>
        /// Shows the custom URL hint over customText. It is not part of components, so Dispose
        /// releases it separately.
        /// </summary>
        private CustomToolTip tooltip;

		/// <summary>
		/// Creates the controls in the same top-to-bottom order the Layout handler later stacks
		/// them, and wires the Save, Cancel, engine selection, Escape, Layout and Load handlers. No
		/// configuration values are read here; Initialize fills the controls later.
		/// </summary>
		public WebSearchConfigDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			// Set the font for the form, and all its children recursively
			this.Font = GuiFonts.NormalRegular( this );

			// Disables the Maximize and Minimize option for this form
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			// Initialize centered
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.Text = LanguageResources.LR.GetString( "LR_CONFIGURE" );

            BackColor = GuiColors.PopupDialogBackColor;

            // This is only the starting height. WebSearchConfigDialog_Layout resets Height from
            // the Save button's position, so adding controls needs no change here.
            this.Size = new Size(600, 680);

            // With KeyPreview on, the form receives key presses before the focused child control,
            // so Escape cancels the dialog even while a text box has focus.
            this.KeyPreview = true;
            this.KeyPress += new KeyPressEventHandler(WebSearchConfigDialog_KeyPress);

            enabledCheck = new CheckBox();
            enabledCheck.ForeColor = GuiColors.LabelForeColor;
            enabledCheck.Text = LanguageResources.LR.GetString("LR_ENABLED");
            enabledCheck.Width = controlWidth;
            this.Controls.Add(enabledCheck);

            nameLabel = new Label();
            nameLabel.ForeColor = GuiColors.LabelForeColor;
            nameLabel.AutoSize = true;
            nameLabel.Text = LanguageResources.LR.GetString("LR_NAME") + ":";
            this.Controls.Add(nameLabel);
            nameText = new TextBox();
            nameText.Width = controlWidth;
            nameText.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nameText.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            nameText.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            this.Controls.Add(nameText);

            hotkeyLabel = new Label();
            hotkeyLabel.ForeColor = GuiColors.LabelForeColor;
            hotkeyLabel.AutoSize = true;
            hotkeyLabel.Text = LanguageResources.LR.GetString("LR_HOTKEY") + ":";
            this.Controls.Add(hotkeyLabel);
            hotkeyCombo = new ComboBox();
            hotkeyCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            // Each item pairs display text with a value string. The None entry has an empty value,
            // and the F-key values must match both the case labels in saveButton_Click and the
            // Keys.ToString() text compared in Initialize.
            hotkeyCombo.Items.AddRange(new ComboItem[] {
                new ComboItem(LanguageResources.LR.GetString("LR_NONE"), ""),
                new ComboItem(Keys.F2.ToString(), "F2"),
                new ComboItem(Keys.F3.ToString(), "F3"),
                new ComboItem(Keys.F4.ToString(), "F4"),
                new ComboItem(Keys.F5.ToString(), "F5"),
                new ComboItem(Keys.F6.ToString(), "F6"),
                new ComboItem(Keys.F7.ToString(), "F7"),
                new ComboItem(Keys.F8.ToString(), "F8"),
                new ComboItem(Keys.F9.ToString(), "F9"),
                new ComboItem(Keys.F10.ToString(), "F10"),
                new ComboItem(Keys.F11.ToString(), "F11"),
                new ComboItem(Keys.F12.ToString(), "F12")
                });
            // Selects None until Initialize picks the configured key.
            hotkeyCombo.SelectedIndex = 0;
            hotkeyCombo.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            hotkeyCombo.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            this.Controls.Add(hotkeyCombo);
            hotkeyMaximizes = new CheckBox();
            hotkeyMaximizes.ForeColor = GuiColors.LabelForeColor;
            hotkeyMaximizes.Text = LanguageResources.LR.GetString("LR_HOTKEY_MAXIMIZES");
            hotkeyMaximizes.Width = controlWidth;
            this.Controls.Add(hotkeyMaximizes);


            hideNavigationCheck = new CheckBox();
            hideNavigationCheck.ForeColor = GuiColors.LabelForeColor;
            hideNavigationCheck.Text = LanguageResources.LR.GetString("LR_HIDE_NAVIGATION_CONTROLS");
            hideNavigationCheck.Width = controlWidth;
            this.Controls.Add(hideNavigationCheck);

            hideSearchEnginesCheck = new CheckBox();
            hideSearchEnginesCheck.ForeColor = GuiColors.LabelForeColor;
            hideSearchEnginesCheck.Text = LanguageResources.LR.GetString("LR_HIDE_SEARCH_ENGINES");
            hideSearchEnginesCheck.Width = controlWidth;
            this.Controls.Add(hideSearchEnginesCheck);

            loadTabLabel = new Label();
            loadTabLabel.AutoSize = true;
            loadTabLabel.ForeColor = GuiColors.LabelForeColor;
            loadTabLabel.Text = LanguageResources.LR.GetString("LR_TAB_NAVIGATE_OPTION") + ":";
            this.Controls.Add(loadTabLabel);
            loadTabCombo = new ComboBox();
            loadTabCombo.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            loadTabCombo.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            loadTabCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            loadTabCombo.Width = controlWidth;
            loadTabCombo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            // These four entries are matched back to TabLoadOptions by their localised text in
            // both Initialize and saveButton_Click, so all three places must use the same resource
            // keys.
            loadTabCombo.Items.Add(LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STUDY_CHANGE"));
            loadTabCombo.Items.Add(LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_TAB_SELECTION"));
            loadTabCombo.Items.Add(LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STARTUP"));
            loadTabCombo.Items.Add(LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_PATIENT_CHANGE"));
            this.Controls.Add(loadTabCombo);

            searchEngineLabel = new Label();
            searchEngineLabel.AutoSize = true;
            searchEngineLabel.ForeColor = GuiColors.LabelForeColor;
            searchEngineLabel.Text = LanguageResources.LR.GetString("LR_DEFAULT_SEARCH_ENGINE") + ":";
            this.Controls.Add(searchEngineLabel);
            searchEngineComboBox = new ComboBox();
            searchEngineComboBox.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            searchEngineComboBox.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            searchEngineComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            searchEngineComboBox.Width = controlWidth;
            searchEngineComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(searchEngineComboBox);
            // SelectionChangeCommitted is raised only when the user changes the selection, not
            // when Initialize assigns SelectedItem; the Layout handler covers that programmatic
            // case.
            searchEngineComboBox.SelectionChangeCommitted += new EventHandler(searchEngineComboBox_SelectionChangeCommitted);

            customLabel = new Label();
            customLabel.AutoSize = true;
            // Hidden until the Custom engine is chosen. The Layout handler places them only in
            // that case, so no empty gap is left when they are hidden.
            customLabel.Visible = false;
            customLabel.ForeColor = GuiColors.LabelForeColor;
            customLabel.Text = LanguageResources.LR.GetString("LR_CUSTOM_URL") + ":";
            this.Controls.Add(customLabel);
            customText = new TextBox();
            customText.Visible = false;
            // Set backcolor,forecolor
            customText.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            customText.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            customText.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            customText.Width = controlWidth;
            this.Controls.Add(customText);

            // Set up the ToolTip and associate it with the custom URL TextBox
            tooltip = new CustomToolTip(ToolTipType.Normal);
            tooltip.MaximumWidth = 400;
            tooltip.AutoPop = 30;
            tooltip.EnableTracking = true;
            // The balloon is attached through the text box's window handle, and reading Handle
            // creates that handle if it does not yet exist.
            tooltip.SetBalloonText(this.customText, customText.Handle, LanguageResources.LR.GetString("LR_CUSTOM_URL_HINT"));

            attributeLabel = new Label();
            attributeLabel.AutoSize = true;
            attributeLabel.ForeColor = GuiColors.LabelForeColor;
            attributeLabel.Text = LanguageResources.LR.GetString("LR_ATTRIBUTE_NAME") + ":";
            this.Controls.Add(attributeLabel);
            attributeList = new CheckedListBox();
            // With CheckOnClick, one click toggles a row's check mark instead of first selecting
            // the row.
            attributeList.CheckOnClick = true;
            attributeList.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            attributeList.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            attributeList.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            attributeList.Size = new Size(controlWidth, 200);
            // Fills the list before it is added to the form, so the rows already exist when
            // Initialize sets their check states.
            this.PopulateAttributes();
            this.Controls.Add(attributeList);

            ignoreLabel = new Label();
            ignoreLabel.AutoSize = true;
            ignoreLabel.ForeColor = GuiColors.LabelForeColor;
            ignoreLabel.Text = LanguageResources.LR.GetString("LR_IGNORE_WORDS") + ":";
            this.Controls.Add(ignoreLabel);
            ignoreText = new TextBox();
            // Set backcolor,forecolor
            ignoreText.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey3;
            ignoreText.ForeColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
            // Multiline so the user can enter one ignore word per line; saveButton_Click turns the
            // line breaks into commas.
            ignoreText.Multiline = true;
            ignoreText.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            ignoreText.ScrollBars = ScrollBars.Vertical;
            ignoreText.Size = new Size(controlWidth, 75);
            this.Controls.Add(ignoreText);

            ignoreHintLabel = new Label();
            ignoreHintLabel.AutoSize = true;
            ignoreHintLabel.ForeColor = GuiColors.LabelForeColor;
            ignoreHintLabel.Text = LanguageResources.LR.GetString("LR_IGNORE_WORDS_HINT");
            this.Controls.Add(ignoreHintLabel);

            saveButton = new Button();
            saveButton.Text = LanguageResources.LR.GetString("LR_SAVE");
            saveButton.ForeColor = GuiColors.ButtonForeColor;
            saveButton.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, saveButton);
            saveButton.Click += new EventHandler(saveButton_Click);
            this.Controls.Add(saveButton);
            cancelButton = new Button();
            cancelButton.Text = LanguageResources.LR.GetString("LR_CANCEL");
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, cancelButton);
            cancelButton.Click += new EventHandler(cancelButton_Click);
            this.Controls.Add(cancelButton);

            // Layout is raised by every PerformLayout call, including those from Initialize, the
            // engine selection handler and Load. Each time it recomputes all positions and the
            // form height.
            this.Layout += new LayoutEventHandler(WebSearchConfigDialog_Layout);
            this.Load += new EventHandler(WebSearchConfigDialog_Load);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components and the tooltip are released only on an explicit dispose; the tooltip
			// needs its own call because it is not in components.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                if (tooltip != null)
                {
                    tooltip.Dispose();
                }
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Clears the list and refills it with the localised captions in array order, so each row's
        /// index equals its array index right after this call. BeginUpdate and EndUpdate stop the
        /// list from repainting after every added row.
        /// </summary>
        private void PopulateAttributes()
        {
            // Add the attributes to the list
            attributeList.BeginUpdate();
            attributeList.Items.Clear();

            for (int i = 0; i < this.possibleSearchAttributesTranslated.Length; i++)
            {
                attributeList.Items.Add(this.possibleSearchAttributesTranslated[i]);
            }
            attributeList.EndUpdate();
        }

        #region IGenericViewControl Members

        /// <summary>
        /// Copies the configuration into the controls, or returns false without touching any
        /// control when no configuration is assigned. It ends with PerformLayout, so a saved Custom
        /// engine also shows the custom URL fields.
        /// </summary>
        public override bool Initialize()
		{
			if (searchConfiguration == null)
            {
                return false;
            }
            enabledCheck.Checked = searchConfiguration.Enabled;
            searchEngineComboBox.BeginUpdate();
            searchEngineComboBox.Items.Clear();
            foreach (string engine in searchConfiguration.SearchEngineDisplayNames)
            {
                searchEngineComboBox.Items.Add(engine);
            }
            // The engine is selected by its display name, which must therefore be one of the
            // SearchEngineDisplayNames added just above.
            searchEngineComboBox.SelectedItem = searchConfiguration.SearchEngineDisplayName;
            searchEngineComboBox.EndUpdate();
		    // A null or empty CustomUrl leaves the text box's current contents in place.
		    if (searchConfiguration.CustomUrl != null && searchConfiguration.CustomUrl.Length > 0)
            {
                customText.Text = searchConfiguration.CustomUrl;
            }

            int i;
            int j;
            // Unchecks every row first, so a second Initialize call does not keep checks left over
            // from an earlier configuration.
            for (i = 0; i < attributeList.Items.Count; i++)
            {
                attributeList.SetItemChecked(i, false);
            }
            // For each stored name, finds its index in possibleSearchAttributes, then checks the
            // list row whose text is the caption at that same index. For example, a stored
            // "PatientAge" is at index 9, so the row showing the tenth caption gets checked.
            // Stored names that are not in the array are skipped.
            foreach (string attribute in searchConfiguration.SearchAttributes)
            {
                for (i = 0; i < this.possibleSearchAttributes.Length; i++)
                {
                    if (attribute == this.possibleSearchAttributes[i])
                    {
                        for (j = 0; j < attributeList.Items.Count; j++)
                        {
                            if (this.possibleSearchAttributesTranslated[i] == attributeList.Items[j] as string)
                            {
                                attributeList.SetItemChecked(j, true);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // Joins the ignore words with a comma and a space. For example, { "a", "b" } becomes
            // "a, b", which saveButton_Click splits back into the same two words.
            StringBuilder ignoreList = new StringBuilder();
            foreach (string ignoreItem in searchConfiguration.IgnoreWords)
            {
                if (ignoreList.Length > 0)
                {
                    ignoreList.Append(", ");
                }
                ignoreList.Append(ignoreItem);
            }
            ignoreText.Text = ignoreList.ToString();
            // Starts from None, so a stored hotkey that matches no item value leaves None
            // selected. Keys.Cancel, which Save stores for None, gives the text "Cancel" and so
            // selects None here.
            hotkeyCombo.SelectedIndex = 0;
            ComboItem item;
            for (i = 0; i < hotkeyCombo.Items.Count; i++)
            {
                item = hotkeyCombo.Items[i] as ComboItem;
                if (item != null && item.ValueMember == searchConfiguration.Hotkey.ToString())
                {
                    hotkeyCombo.SelectedIndex = i;
                    break;
                }
            }
            hotkeyMaximizes.Checked = searchConfiguration.MaximizeOnHotkey;
            hideNavigationCheck.Checked = searchConfiguration.HideNavigation;
            hideSearchEnginesCheck.Checked = searchConfiguration.HideSearchEngines;

            // Only these four TabLoadOptions values select an entry; any other value leaves the
            // combo's current selection unchanged.
            if (searchConfiguration.TabLoadOption == TabLoadOptions.OnLoadStudy)
            {
                loadTabCombo.SelectedItem = LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STUDY_CHANGE");
            }
            else if (searchConfiguration.TabLoadOption == TabLoadOptions.OnClick)
            {
                loadTabCombo.SelectedItem = LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_TAB_SELECTION");
            }
            else if (searchConfiguration.TabLoadOption == TabLoadOptions.OnShow)
            {
                loadTabCombo.SelectedItem = LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STARTUP");
            }
            else if (searchConfiguration.TabLoadOption == TabLoadOptions.OnLoadPatient)
            {
                loadTabCombo.SelectedItem = LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_PATIENT_CHANGE");
            }

            // TabName is copied as it is; saveButton_Click replaces an empty name with the
            // localised default.
            nameText.Text = searchConfiguration.TabName;
            this.PerformLayout();
			return true;
		}

		#endregion IGenericViewControl Members

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			//
			// ConfigurationDialog
			//
			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "WebSearchConfigDialog";
		}
		#endregion Component Designer generated code

        /// <summary>
        /// Shows the custom URL label and box only when the chosen text equals the localised Custom
        /// entry, then relayouts so the controls below move down or up to fit.
        /// </summary>
        private void searchEngineComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (searchEngineComboBox.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_CUSTOM"))
            {
                customLabel.Visible = true;
                customText.Visible = true;
            }
            else
            {
                customLabel.Visible = false;
                customText.Visible = false;
            }
            this.PerformLayout();
        }

        /// <summary>
        /// Writes every control back into the assigned configuration, then closes with
        /// DialogResult.OK. It reads SelectedItem from both the engine combo and the tab-load
        /// combo, and expects a tab-load option to be selected.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            this.searchConfiguration.Enabled = enabledCheck.Checked;
            // The index of the matching display name is cast to SearchEngines, so the display-name
            // array must list the engines in enum order. For example, the third name becomes
            // (SearchEngines)2. If no name matches, the previous engine is kept.
            for (int i=0; i < this.SearchConfiguration.SearchEngineDisplayNames.Length; i++)
            {
                if (searchEngineComboBox.SelectedItem as string == this.SearchConfiguration.SearchEngineDisplayNames[i])
                {
                    searchConfiguration.SearchEngine = (SearchEngines)i;
                    break;
                }
            }
            // An empty name falls back to the localised default tab name.
            if (nameText.Text.Length > 0)
            {
                searchConfiguration.TabName = nameText.Text;
            }
            else
            {
                searchConfiguration.TabName = LanguageResources.LR.GetString("LR_WEB");
            }
            ComboItem selectedHotkey = hotkeyCombo.SelectedItem as ComboItem;
            if (selectedHotkey != null)
            {
                // A non-empty value is one of F2 to F12. The empty value of the None entry stores
                // Keys.Cancel, which marks that no hotkey is set.
                if (selectedHotkey.ValueMember.Length > 0)
                {
                    switch (selectedHotkey.ValueMember)
                    {
                        case "F2":
                            searchConfiguration.Hotkey = Keys.F2;
                            break;
                        case "F3":
                            searchConfiguration.Hotkey = Keys.F3;
                            break;
                        case "F4":
                            searchConfiguration.Hotkey = Keys.F4;
                            break;
                        case "F5":
                            searchConfiguration.Hotkey = Keys.F5;
                            break;
                        case "F6":
                            searchConfiguration.Hotkey = Keys.F6;
                            break;
                        case "F7":
                            searchConfiguration.Hotkey = Keys.F7;
                            break;
                        case "F8":
                            searchConfiguration.Hotkey = Keys.F8;
                            break;
                        case "F9":
                            searchConfiguration.Hotkey = Keys.F9;
                            break;
                        case "F10":
                            searchConfiguration.Hotkey = Keys.F10;
                            break;
                        case "F11":
                            searchConfiguration.Hotkey = Keys.F11;
                            break;
                        case "F12":
                            searchConfiguration.Hotkey = Keys.F12;
                            break;
                    }
                }
                else
                {
                    searchConfiguration.Hotkey = Keys.Cancel;
                }
            }
            searchConfiguration.MaximizeOnHotkey = hotkeyMaximizes.Checked;
            searchConfiguration.HideNavigation = hideNavigationCheck.Checked;
            searchConfiguration.HideSearchEngines = hideSearchEnginesCheck.Checked;
            // Maps the selected option text back to its TabLoadOptions value, using the same four
            // resource keys as Initialize.
            if (loadTabCombo.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STUDY_CHANGE"))
            {
                searchConfiguration.TabLoadOption = TabLoadOptions.OnLoadStudy;
            }
            else if (loadTabCombo.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_TAB_SELECTION"))
            {
                searchConfiguration.TabLoadOption = TabLoadOptions.OnClick;
            }
            else if (loadTabCombo.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_STARTUP"))
            {
                searchConfiguration.TabLoadOption = TabLoadOptions.OnShow;
            }
            else if (loadTabCombo.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_TAB_NAVIGATE_ON_PATIENT_CHANGE"))
            {
                searchConfiguration.TabLoadOption = TabLoadOptions.OnLoadPatient;
            }

            // The custom URL is saved even when another engine is selected, so switching away from
            // Custom keeps the last typed address.
            searchConfiguration.CustomUrl = customText.Text;
            // Holds one slot per checked row, filled by mapping each caption to the stored name at
            // the same index. For example, checking only the Modality and PatientAge rows yields {
            // "Modality", "PatientAge" } in list order.
            string[] searchattributes = new string[attributeList.CheckedItems.Count];
            for (int i = 0; i < attributeList.CheckedItems.Count; i++)
            {
                string item = attributeList.CheckedItems[i] as string;
                for (int j = 0; j < this.possibleSearchAttributesTranslated.Length; j++) {                   
                    if (item == this.possibleSearchAttributesTranslated[j])
                    {
                        searchattributes[i] = this.possibleSearchAttributes[j];
                        break;
                    }
                }
            }
            searchConfiguration.SearchAttributes = searchattributes;
            string ignore = ignoreText.Text;
            // Line breaks are treated as commas before splitting, so words on separate lines
            // become separate entries. For example, "a, b" and "a" newline "b" both become
            // { "a", "b" }. Empty text yields one
            // empty entry, because Split always returns at least one element.
            ignore = ignore.Replace(Environment.NewLine, ",");
            // Only a single space after a comma is removed. For example, "a,  b" with two spaces
            // becomes "a, b" and then splits into "a" and " b".
            ignore = ignore.Replace(", ", ",");
            searchConfiguration.IgnoreWords = ignore.Split(',');
            
            // OK tells the caller that the configuration was updated in place.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Writes nothing back, so the configuration keeps the values it had before the dialog
        /// opened.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Places every control at x = 10 and stacks them top to bottom, each positioned from the
        /// Bottom of the control above. Moving or inserting a control therefore means updating the
        /// reference used by the control that follows it. The hotkey combo sits to the right of its
        /// label.
        /// </summary>
        private void WebSearchConfigDialog_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            SuspendLayout();
            enabledCheck.Location = new Point(10, 10);
            nameLabel.Location = new Point(10, enabledCheck.Bottom + 10);
            nameText.Location = new Point(10, nameLabel.Bottom + 5);

            hotkeyLabel.Location = new Point(10, nameText.Bottom + 10);
            hotkeyCombo.Location = new Point(hotkeyLabel.Right + 2, hotkeyLabel.Top);
            hotkeyMaximizes.Location = new Point(hotkeyCombo.Left, hotkeyCombo.Bottom + 10);
            hideNavigationCheck.Location = new Point(10, hotkeyMaximizes.Bottom + 10);
            hideSearchEnginesCheck.Location = new Point(10, hideNavigationCheck.Bottom + 10);

            loadTabLabel.Location = new Point(10, hideSearchEnginesCheck.Bottom + 10);
            loadTabCombo.Location = new Point(10, loadTabLabel.Bottom + 2);
            searchEngineLabel.Location = new Point(10, loadTabCombo.Bottom + 10);
            searchEngineComboBox.Location = new Point(searchEngineLabel.Left, searchEngineLabel.Bottom + 2);
            // Lets the optional custom URL row push the attribute list down: with Custom selected,
            // the list starts below customText; otherwise it starts just below the engine combo.
            int nextControlTop = this.searchEngineComboBox.Bottom + 10;
            if (searchEngineComboBox.SelectedItem != null && searchEngineComboBox.SelectedItem.ToString() == LanguageResources.LR.GetString("LR_CUSTOM"))
            {
                customLabel.Location = new Point(10, nextControlTop);
                // Visibility is also set here so that a Custom engine selected by Initialize,
                // which raises no SelectionChangeCommitted, still shows its fields.
                customLabel.Visible = true;
                customText.Location = new Point(10, customLabel.Bottom + 2);
                customText.Visible = true;
                nextControlTop = customText.Bottom + 10;
            }
            attributeLabel.Location = new Point(10, nextControlTop);
            attributeList.Location = new Point(10, attributeLabel.Bottom + 2);
            ignoreLabel.Location = new Point(10, attributeList.Bottom + 10);
            ignoreText.Location = new Point(10, ignoreLabel.Bottom + 2);
            ignoreHintLabel.Location = new Point(10, ignoreText.Bottom + 2);
            // Cancel sits 10 pixels from the right edge of the client area, and Save sits 10
            // pixels to its left on the same row.
            cancelButton.Location = new Point(this.ClientSize.Width - cancelButton.Width - 10, ignoreHintLabel.Bottom + 10);
            saveButton.Location = new Point(cancelButton.Left - saveButton.Width - 10, cancelButton.Top);
            // Height is the outer height of the form, so the 40 pixels past the buttons' bottom
            // edge must cover the title bar and borders as well as the bottom margin.
            Height = saveButton.Bottom + 40 ;

            ResumeLayout();

            ResumeLayout();
        }

        /// <summary>
        /// Runs one layout after the form loads, so positions reflect the final control sizes even
        /// if Initialize was never called.
        /// </summary>
        private void WebSearchConfigDialog_Load(object sender, EventArgs e)
        {
            this.PerformLayout();
        }

        /// <summary>
        /// '\x1b' is the Escape character. With KeyPreview on, Escape cancels from any control, the
        /// same as clicking the Cancel button.
        /// </summary>
        private void WebSearchConfigDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x1b')
            {
                cancelButton_Click(this, null);
            }
        }
	} // End of WebSearchConfigDialog
} // End of namespace ZenlaDex.TextArea
