/*
 * Builds a RIS search form with patient id, patient name and accession number fields, each with a
 * toggle that copies its value from SourceStudy, plus a day range and a modality. Initialize fills
 * the modality list and restores stored choices and recent searches. ValidateSearch runs after
 * edits and disables Search when the range exceeds 3 days with no text criteria.
 * searchButton_Click turns the inputs into a constraint string, records a recent search and sticky
 * preferences, and passes the string to OnSearchRis subscribers. ShutDown saves recent searches
 * and releases the child controls.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Xml;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.QC
{
    public class SearchRisControl : BaseQCControl
    {
        protected Label searchErrorLabel;
        /// <summary>
        /// Recent searches list. Clicking an entry reruns a search with its stored day count and
        /// modality. ShutDown saves the contents and ApplyRecentSearches restores them.
        /// </summary>
        protected QcRecentSearches recentSearches;
        
        /// <summary>
        /// Subscriber list behind OnSearchRis. searchButton_Click invokes it with the built
        /// constraint, and ShutDown sets it to null.
        /// </summary>
        private SearchRis searchRis;
        /// <summary>
        /// Modality codes offered after the "any" entry. This list is read only in Initialize, so
        /// changes made after that don't show until Initialize runs again.
        /// </summary>
        private ArrayList allowedModalities = new ArrayList();
        private QcHelpControl helpControl;
        private string helpTitle, helpText;
        private bool showDefaultPatientId;
        private PacsStudy sourceStudy;
        /// <summary>
        /// These flags remember whether each toggle was last switched on, so assigning a new
        /// SourceStudy refills only those fields.
        /// </summary>
        private bool patientIdButtonWasClicked;
        private bool patientNameButtonWasClicked;
        private bool accessionNumberButtonWasClicked;
        private System.ComponentModel.Container components = null;
        private CheckBox patientIdButton;
        private CheckBox patientNameButton;
        private CheckBox accessionNumberButton;
        protected TextBox patientIdText;
        protected TextBox patientNameText;
        protected TextBox accessionNumberText;
        protected ComboBox daysCombo;
        protected ComboBox modalityCombo;
        private Label patientIdLabel;
        private Label patientNameLabel;
        private Label accessionNumberLabel;
        private Label withinLastLabel;
        private Label daysLabel;
        private Label modalityLabel;
        protected Button searchButton;
        private static readonly ILog log = LogManager.GetLogger(typeof(SearchRisControl));

        #region SearchRisControl Delegates and Events

        /// <summary>
        /// Handlers receive the sender and the full constraint string built by searchButton_Click.
        /// </summary>
        public delegate void SearchRis(object sender, String constraint);
        /// <summary>
        /// Custom accessors update the delegate field without taking a lock.
        /// </summary>
        public event SearchRis OnSearchRis
        {
            add
            {
                SearchRis oldUpdate, newUpdate;
                do
                {                    
                    // Reads the current list, builds a combined copy, and stores it only if the
                    // field still holds what was read. If another thread changed the field in
                    // between, CompareExchange returns the newer value and the loop retries with
                    // it.
                    oldUpdate = searchRis;
                    newUpdate = (SearchRis)System.Delegate.Combine(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref searchRis, newUpdate, oldUpdate) != oldUpdate);
            }
            remove
            {
                SearchRis oldUpdate, newUpdate;
                do
                {                    
                    oldUpdate = searchRis;
                    // Uses the same compare-and-retry pattern as add, with Delegate.Remove.
                    // Removing a handler that isn't present leaves the list unchanged.
                    newUpdate = (SearchRis)System.Delegate.Remove(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref searchRis, newUpdate, oldUpdate) != oldUpdate);
            }
        }
        #endregion

        #region SearchRisControl Properties

        public string HelpTitle
        {
            set { helpTitle = value; }
            get { return helpTitle; }
        }

        public string HelpText
        {
            set { helpText = value; }
            get { return helpText; }
        }

        /// <summary>
        /// When set, Initialize copies the source study's patient id into the id field.
        /// </summary>
        public bool ShowDefaultPatientId
        {
            set { showDefaultPatientId = value; }
            get { return showDefaultPatientId; }
        }

        public PacsStudy SourceStudy
        {
            // Reapplies the three toggles against the new study. A field whose toggle is on is
            // refilled from the new study; any other field is cleared. The handlers are called
            // with null event args because they only read the toggle's Checked state. If the new
            // study is null, the handlers do nothing, so toggled fields keep their old text.
            set
            { 
                sourceStudy = value;

                if (patientIdButtonWasClicked)
                {
                    patientIdButton_Click(this, null);
                }
                else
                {
                    patientIdText.Text = "";
                }
                
                if (patientNameButtonWasClicked)
                {
                    patientNameButton_Click(this, null);
                }
                else
                {
                    patientNameText.Text = "";
                }
                
                if (accessionNumberButtonWasClicked)
                {
                    accessionNumberButton_Click(this, null);
                }
                else
                {
                    accessionNumberText.Text = "";
                }

            }
            get { return sourceStudy; }
        }

        /// <summary>
        /// Must be set before Initialize, which is where the list is copied into modalityCombo.
        /// </summary>
        public ArrayList AllowedModalities
        {
            set { allowedModalities = value; }
            get { return allowedModalities; }
        }
        #endregion

        #region SearchRisControl Methods

        public SearchRisControl()
        {
            InitializeComponent();

            this.BackColor = GuiColors.WorklistLightBackground;

            // create teh patientId button and patientId text box
            patientIdButton = new CheckBox();
            // A checkbox with button appearance gives a toggle that stays pressed. Its Click
            // handler reads Checked after the state has flipped.
            patientIdButton.Appearance = Appearance.Button;
            patientIdButton.Click += new EventHandler(patientIdButton_Click);

            patientIdButton.Image = ImpaxGraphics.GetBitmap("BMP_setaside_black_small.bmp", Color.Cyan);
            GuiUtilities.SizeButton(this, patientIdButton);

            // create the patientName button and patientName text box
            patientNameButton = new CheckBox();
            patientNameButton.Appearance = Appearance.Button;
            patientNameButton.Click += new EventHandler(patientNameButton_Click);

            patientNameButton.Image = ImpaxGraphics.GetBitmap("BMP_setaside_black_small.bmp", Color.Cyan);
            GuiUtilities.SizeButton(this, patientNameButton);

            // create the accessionNumber button and accessionNumber text box
            accessionNumberButton = new CheckBox();
            accessionNumberButton.Appearance = Appearance.Button;
            accessionNumberButton.Click += new EventHandler(accessionNumberButton_Click);

            accessionNumberButton.Image = ImpaxGraphics.GetBitmap("BMP_setaside_black_small.bmp", Color.Cyan);
            GuiUtilities.SizeButton(this, accessionNumberButton);

            // patient id
            patientIdText = new TextBox();
            patientIdText.Width = 150;
            patientIdText.BackColor = GuiColors.WorklistEditControlsBackColor;
            patientIdText.ForeColor = GuiColors.WorklistEditControlsForeColor;
            // Patient id and name are forced to upper case as typed; the accession field below is
            // left as entered.
            patientIdText.CharacterCasing = CharacterCasing.Upper;
            // Enter in any of the three fields starts a search, and every key release revalidates.
            patientIdText.KeyPress += new KeyPressEventHandler(OnControlKeyPress);
            patientIdText.KeyUp += new KeyEventHandler(OnControlKeyUp);

            // patient name
            patientNameText = new TextBox();
            patientNameText.Width = 150;
            patientNameText.BackColor = GuiColors.WorklistEditControlsBackColor;
            patientNameText.ForeColor = GuiColors.WorklistEditControlsForeColor;
            patientNameText.CharacterCasing = CharacterCasing.Upper;
            patientNameText.KeyPress += new KeyPressEventHandler(OnControlKeyPress);
            patientNameText.KeyUp += new KeyEventHandler(OnControlKeyUp);

            // accession number
            accessionNumberText = new TextBox();
            accessionNumberText.Width = 150;
            accessionNumberText.BackColor = GuiColors.WorklistEditControlsBackColor;
            accessionNumberText.ForeColor = GuiColors.WorklistEditControlsForeColor;
            accessionNumberText.KeyPress += new KeyPressEventHandler(OnControlKeyPress);
            accessionNumberText.KeyUp += new KeyEventHandler(OnControlKeyUp);

            // patient labels
            patientIdLabel = new Label();
            patientIdLabel.AutoSize = true;
            patientIdLabel.Text = LR.GetString("LR_PATIENT_ID");

            patientNameLabel = new Label();
            patientNameLabel.AutoSize = true;
            patientNameLabel.Text = LR.GetString("LR_PATIENT_NAME");

            accessionNumberLabel = new Label();
            accessionNumberLabel.AutoSize = true;
            accessionNumberLabel.Text = LR.GetString("LR_ACC_NUMBER");

            // within the last and days labels
            withinLastLabel = new Label();
            withinLastLabel.AutoSize = true;
            withinLastLabel.Text = LR.GetString("LR_WITHIN_THE_LAST");

            daysLabel = new Label();
            daysLabel.AutoSize = true;
            daysLabel.Text = LR.GetString("LR_DAYS");

            modalityLabel = new Label();
            modalityLabel.AutoSize = true;
            modalityLabel.Text = LR.GetString("LR_MODALITY");

            daysCombo = new ComboBox();
            daysCombo.Width = 150;
            daysCombo.BackColor = GuiColors.WorklistEditControlsBackColor;
            daysCombo.ForeColor = GuiColors.WorklistEditControlsForeColor;
            // Four characters cap a typed day count at 9999, well inside Int32, so the conversions
            // below cannot overflow from typed input.
            daysCombo.MaxLength = 4;
            // Preset day counts. The box's style is left editable, so it still accepts typed
            // digits.
            daysCombo.Items.AddRange(new object[] { "1", "3", "5", "7", "30" });
            // TextChanged clears text that isn't a whole number, and KeyPress limits typing to
            // digits, Enter and backspace.
            daysCombo.TextChanged += new EventHandler(daysCombo_TextChanged);
            daysCombo.KeyPress += new KeyPressEventHandler(daysCombo_KeyPress);
            daysCombo.KeyUp += new KeyEventHandler(OnControlKeyUp);

            modalityCombo = new ComboBox();
            modalityCombo.BackColor = GuiColors.WorklistEditControlsBackColor;
            modalityCombo.ForeColor = GuiColors.WorklistEditControlsForeColor;
            // DropDownList allows only listed entries, so the modality text is the "any" entry, an
            // allowed code, or empty when nothing is selected.
            modalityCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            modalityCombo.Width = 150;

            searchButton = new Button();
            searchButton.Text = LR.GetString("LR_SEARCH");
            searchButton.BackColor = GuiColors.ButtonBackColor;
            searchButton.ForeColor = GuiColors.ButtonForeColor;
            searchButton.Click += new EventHandler(searchButton_Click);
            GuiUtilities.SizeButton(this, searchButton);

            searchErrorLabel = new Label();
            searchErrorLabel.Text = "";
            searchErrorLabel.AutoSize = true;
            // Shows the unconstrained-search message set by ValidateSearch; it is empty otherwise.
            searchErrorLabel.ForeColor = Color.Red;
            this.Controls.Add(searchErrorLabel);
            
            recentSearches = new QcRecentSearches();
            recentSearches.RecentSearchClicked += new QcRecentSearches.RecentSearchClick(recentSearches_RecentSearchClicked);
            // Runs the recent-searches control's own Initialize here, before ApplyRecentSearches
            // later adds stored entries to it.
            recentSearches.Initialize();

            // Help panel whose title and text are copied from HelpTitle and HelpText in
            // Initialize.
            helpControl = new QcHelpControl();

            this.Controls.Add(patientIdButton);
            this.Controls.Add(patientNameButton);
            this.Controls.Add(accessionNumberButton);
            this.Controls.Add(patientIdText);
            this.Controls.Add(patientNameText);
            this.Controls.Add(accessionNumberText);
            this.Controls.Add(patientIdLabel);
            this.Controls.Add(patientNameLabel);
            this.Controls.Add(accessionNumberLabel);
            this.Controls.Add(withinLastLabel);
            this.Controls.Add(modalityLabel);
            this.Controls.Add(daysCombo);
            this.Controls.Add(daysLabel);
            this.Controls.Add(modalityCombo);
            this.Controls.Add(searchButton);
            this.Controls.Add(recentSearches);
            this.Controls.Add(helpControl);

            // All positioning happens in the Layout handler, so auto-sized label widths are used
            // when layout runs rather than here.
            this.Layout += new LayoutEventHandler(SearchRisControl_Layout);
        }

        public override bool Initialize()
        {
            // The localized "any" entry is always item 0, and searchButton_Click maps it back to
            // no modality clause.
            modalityCombo.Items.Clear();
            modalityCombo.Items.Add(LR.GetString("LR_ANY"));
            foreach (String s in allowedModalities)
            {
                modalityCombo.Items.Add(s);
            }

            helpControl.Title = helpTitle;
            helpControl.Help = helpText;

            // Fills the id only when requested. This reads sourceStudy, so SourceStudy must be
            // assigned before Initialize when ShowDefaultPatientId is on.
            if (showDefaultPatientId && !sourceStudy.PatientId.Equals(null) && sourceStudy.PatientId.PatientId != null)
            {
                patientIdText.Text = sourceStudy.PatientId.PatientId;
            }

            // Preferences are applied after the modality list is built, because SelectModality
            // only matches items already in the combo. ValidateSearch then sets the button state
            // for the restored values.
            ApplyUserPreferences();
            ApplyRecentSearches();
            ValidateSearch();

            return true;
        }

        protected virtual void ApplyUserPreferences()
        {
            // The empty default means a missing stored modality leaves the selection untouched.
            // The day count defaults to "1".
            String modality = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "QcModalitySearch",
                                                        false, "");
            SelectModality(modality);
            daysCombo.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "QcDaysSearch",
                                                       false, "1");    
        }

        protected virtual void ApplyRecentSearches()
        {
            // ShutDown saves the Serialize output under this same key. Here the element's inner
            // XML is passed back to Deserialize.
            XmlElement recentRisSearches = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky",
                "QcRecentRisSearches", false);
            if (recentRisSearches != null)
            {
                ArrayList searches = recentSearches.Deserialize(recentRisSearches.InnerXml);
                if (searches != null)
                {
                    foreach (RecentSearch search in searches)
                    {
                        // Goes through the virtual AddRecentSearch, so subclasses see restored
                        // entries the same way as new ones.
                        AddRecentSearch(search.WithinLast, search.Modality);
                    }
                }
            }
        }

        public override void ShutDown()
        {
            // Subscribers are dropped first, so later search clicks reach no handler.
            this.searchRis = null;
            if (recentSearches != null)
            {
                // The list is saved before it is disposed, so ApplyRecentSearches can restore it
                // next time.
                String recentSearchList = recentSearches.Serialize();
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "QcRecentRisSearches", recentSearchList,
                    false);
                recentSearches.ShutDown();
                recentSearches.Dispose();
            }
            if (helpControl != null)
            {
                helpControl.Dispose();
            }
        }

        protected void SelectModality(String modality)
        {
            // An empty name or an empty list leaves the current selection. Otherwise the first
            // exact, case-sensitive match is selected; no match also leaves the selection
            // unchanged.
            if (modality.Length > 0 && modalityCombo.Items.Count > 0)
            {
                for (int i = 0; i < modalityCombo.Items.Count; i++)
                {
                    if (modalityCombo.Items[i] as string == modality)
                    {
                        modalityCombo.SelectedIndex = i;
                        break;                        
                    }
                }
            }
        }
        #endregion

        #region BaseQCControl Member Functions

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region SearchRisControl GUI Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #region SearchRisControl Event Handlers

        private void SearchRisControl_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();
            
            // Each text box sits 5 pixels right of its toggle, and rows stack 5 pixels apart. The
            // toggle is centred vertically on its box; for example, a 20-pixel box and a 16-pixel
            // button give a 2-pixel offset.
            patientIdText.Location = new Point(patientIdButton.Width + 5, 0);
            patientIdButton.Location = new Point(0, patientIdText.Top + (patientIdText.Height - patientIdButton.Height)/2);
            patientIdLabel.Location = new Point(patientIdText.Right + 5, patientIdText.Top);
            
            patientNameText.Location = new Point(patientIdText.Left, patientIdText.Bottom + 5);
            patientNameButton.Location = new Point(0, patientNameText.Top + (patientNameText.Height - patientNameButton.Height)/2);
            patientNameLabel.Location = new Point(patientNameText.Right + 5, patientNameText.Top);
            
            accessionNumberText.Location = new Point(patientNameText.Left, patientNameText.Bottom + 5);
            accessionNumberButton.Location = new Point(0, accessionNumberText.Top + (accessionNumberText.Height - accessionNumberButton.Height)/2);
            accessionNumberLabel.Location = new Point(accessionNumberText.Right + 5, accessionNumberText.Top);

            // labelRight is the rightmost edge of the three field labels plus 10, and serves as
            // the left edge of the second column.
            int labelRight = accessionNumberLabel.Right;
            if (patientIdLabel.Right > labelRight)
            {
                labelRight = patientIdLabel.Right;
            }
            if (patientNameLabel.Right > labelRight)
            {
                labelRight = patientNameLabel.Right;
            }
            labelRight += 10;

            // The wider of the two labels starts at labelRight, and the narrower is right-aligned
            // 5 pixels before its combo, so both combos share one left edge.
            if (withinLastLabel.Width > modalityLabel.Width)
            {
                withinLastLabel.Location = new Point(labelRight, patientIdLabel.Top);
                daysCombo.Location = new Point(withinLastLabel.Right + 5, patientIdText.Top);
                modalityCombo.Location = new Point(daysCombo.Left, patientNameText.Top);
                modalityLabel.Location = new Point(modalityCombo.Left - 5 - modalityLabel.Width, modalityCombo.Top);
            }
            else
            {
                modalityLabel.Location = new Point(labelRight, patientNameLabel.Top);
                modalityCombo.Location = new Point(modalityLabel.Right + 5, patientNameText.Top);
                daysCombo.Location = new Point(modalityCombo.Left, patientIdText.Top);
                withinLastLabel.Location = new Point(daysCombo.Left - 5 - withinLastLabel.Width, daysCombo.Top);
            }
            daysLabel.Location = new Point(daysCombo.Right + 5, daysCombo.Top);

            // The Search button sits 30 pixels below the last row, and the error label goes into
            // that gap, 8 pixels below the row.
            searchButton.Location = new Point(accessionNumberText.Left, accessionNumberText.Bottom + 30);
            searchErrorLabel.Location = new Point(searchButton.Left, accessionNumberText.Bottom + 8);
            recentSearches.Location = new Point(labelRight, searchButton.Top);

            if (helpControl != null)
            {
                helpControl.Location = new Point(daysLabel.Right + 10, daysLabel.Top);
                // The help panel takes the space right of the days label, ending 10 pixels from
                // the right edge and 10 pixels above the Search button.
                helpControl.Size = new Size(this.ClientSize.Width-helpControl.Left-10, searchButton.Top-helpControl.Top-10);
            }

            // Height follows the content, so this control grows to fit the button.
            this.Height = searchButton.Bottom + 10;
            this.ResumeLayout();
        }

        /// <summary>
        /// Virtual so subclasses can change how a search is recorded. Both restored and new
        /// searches pass through here.
        /// </summary>
        protected virtual void AddRecentSearch(int withinLast, String modality)
        {
            recentSearches.AddRecentSearch(withinLast, modality);
        }

        protected virtual void searchButton_Click(object sender, EventArgs e)
        {
            // The wait cursor covers the synchronous call to subscribers and is reset at the end.
            this.Cursor = Cursors.WaitCursor;
                        
            // create the constraint string 
            StringBuilder constraint = new StringBuilder();

            // Opens three parentheses: the date clause closes two, each added clause is
            // self-contained, and the final Append closes the outer one. For example, days 7 and
            // id "12*" give (((study.study_date = "LAST7DAYS")) AND ((patient.patient_id LIKE
            // "12%"))).
            constraint.Append("(((study.study_date = \"LAST" + daysCombo.Text.Trim() + "DAYS\"))");

            // * becomes the % wildcard and a trailing % is added; then commas become ^, with ", "
            // replaced first. For example, "SMITH, JOHN" becomes SMITH^JOHN% in a LIKE clause, and
            // "SMITH,JOHN" gives the same.
            string patientName = patientNameText.Text.Trim().Replace('*', '%');
            if (patientName.Length > 0)
            {
                if (!patientName.EndsWith("%"))
                {
                    patientName += "%";
                }
                patientName = patientName.Replace(", ", "^");
                patientName = patientName.Replace(",", "^");
                if (patientName.IndexOf("%") > -1)
                {
                    constraint.Append(" AND ((patient.patient_name LIKE \"" + patientName + "\"))");
                }
                else
                {
                    constraint.Append(" AND ((patient.patient_name = \"" + patientName + "\"))");
                }
            }
                
            // Same wildcard rule as the name, without the comma step; "12" becomes 12%.
            string patientId = patientIdText.Text.Trim().Replace('*', '%');
            if (patientId.Length > 0)
            {
                if (!patientId.EndsWith("%"))
                {
                    patientId += "%";
                }
                if (patientId.IndexOf("%") > -1)
                {
                    constraint.Append(" AND ((patient.patient_id LIKE \"" + patientId + "\"))");
                }
                else
                {
                    constraint.Append(" AND ((patient.patient_id = \"" + patientId + "\"))");
                }
            }
                
            string modality = modalityCombo.Text.Trim();
            // Selecting the localized "any" entry means no modality clause, and the empty string
            // is what gets recorded in recent searches.
            if (modality == LR.GetString("LR_ANY"))
            {
                modality = "";
            }
            if (modality.Length > 0)
            {
                constraint.Append(" AND ((study.modality = \"" + modality + "\"))");
            }

            // The accession number gets the same * to % and trailing % treatment.
            string accessionNumber = accessionNumberText.Text.Trim().Replace('*', '%');
            if (accessionNumber.Length > 0)
            {
                if (!accessionNumber.EndsWith("%"))
                {
                    accessionNumber += "%";
                }
                if (accessionNumber.IndexOf("%") > -1)
                {
                    constraint.Append(" AND ((study.accession_number LIKE \"" + accessionNumber + "\"))");
                }
                else
                {
                    constraint.Append(" AND ((study.accession_number = \"" + accessionNumber + "\"))");
                }
            }

            constraint.Append(")");
            
            // A recent search is recorded only when the day text parses as a whole number.
            // Unparsable text leaves days at -1, so nothing is recorded.
            if (daysCombo.Text.Length > 0)
            {
                int days = -1;
                try
                {
                    string within = daysCombo.Text.Trim();
                    if (within.Length > 0)
                    {
                        days = Convert.ToInt32(within);
                    }
                }
                catch (Exception) {/* ignore */}

                if (days > -1)
                {
                    AddRecentSearch(days, modality);
                }
            }

            // Sticky values are saved before the empty-day fallback below, so an empty day count
            // is stored as empty.
            SetStickyValues();
            // Matches only when the day text was empty and no other clause was added. The day
            // count then falls back to 3 and the constraint is rebuilt from the date clause alone.
            // Setting daysCombo.Text here also fires daysCombo_TextChanged.
            if (constraint.ToString().Equals("(((study.study_date = \"LASTDAYS\")))"))
            {
                daysCombo.Text = "3";
                constraint = new StringBuilder();
                constraint.Append("(((study.study_date = \"LAST" + daysCombo.Text.Trim() + "DAYS\"))");
            }
            
            log.Debug("searchButton_Click(): querying ris: " + constraint.ToString());
            // With no subscribers, the search is built and logged but goes nowhere.
            if (searchRis != null)
            {
                searchRis(this, constraint.ToString());
            }
            this.Cursor = Cursors.Default;
        }

        protected void SetStickyValues()
        {
            // The modality is stored as displayed, including the localized "any" text, which
            // SelectModality matches back on the next Initialize.
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "QcModalitySearch", modalityCombo.Text.Trim(), false,
                false);
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "QcDaysSearch", daysCombo.Text.Trim(), false);
        }

        /// <summary>
        /// Runs after the toggle has flipped. Switching it on copies the study's patient id and
        /// remembers the state; switching it off clears the field. With no source study, the click
        /// changes nothing but the toggle.
        /// </summary>
        private void patientIdButton_Click(object sender, EventArgs e)
        {
            if (sourceStudy != null)
            {
                if (patientIdButton.Checked)
                {
                    patientIdText.Text = sourceStudy.PatientId.PatientId;
                    patientIdButtonWasClicked = true;
                }
                else
                {
                    patientIdText.Text = "";
                    patientIdButtonWasClicked = false;
                }

                ValidateSearch();
            }
        }

        private void patientNameButton_Click(object sender, EventArgs e)
        {
            if (sourceStudy != null)
            {
                if (patientNameButton.Checked)
                {
                    // The name is passed through Utilities.FormatName before display.
                    patientNameText.Text = Utilities.FormatName(sourceStudy.PatientName);
                    patientNameButtonWasClicked = true;
                }
                else
                {
                    patientNameText.Text = "";
                    patientNameButtonWasClicked = false;
                }

                ValidateSearch();
            }
        }

        private void accessionNumberButton_Click(object sender, EventArgs e)
        {
            if (sourceStudy != null)
            {
                if (accessionNumberButton.Checked)
                {
                    // Read from the study's column data. A missing or non-string value yields
                    // null, which the text box shows as empty.
                    accessionNumberText.Text = sourceStudy.ColumnData["study.accession_number"] as string;
                    accessionNumberButtonWasClicked = true;
                }
                else
                {
                    accessionNumberText.Text = "";
                    accessionNumberButtonWasClicked = false;
                }

                ValidateSearch();
            }
        }

        /// <summary>
        /// Convert.ToInt32 is used only as a check. Text it cannot parse is cleared, which raises
        /// this handler again with empty text, and that run then validates.
        /// </summary>
        private void daysCombo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string within = daysCombo.Text.Trim();
                if (within.Length > 0)
                {
                    Convert.ToInt32(within);
                }
                ValidateSearch();
            }
            catch (Exception) {daysCombo.Text = "";}
        }

        private void daysCombo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 13 is Enter: the key is consumed, and a search runs if validation leaves the button
            // enabled. Digits 48–57 and backspace (8) pass through; any other key is dropped.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                ValidateSearch();
                if (searchButton.Enabled)
                {
                    searchButton_Click(sender, e);
                }
            }
            else if (e.KeyChar >= 48 && e.KeyChar <= 57 || e.KeyChar == 8)
            {
                // let them pass through
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Restores the stored modality and day count, then searches at once if the criteria pass
        /// validation. The text fields are left as they are.
        /// </summary>
        protected virtual void recentSearches_RecentSearchClicked(object sender, RecentSearch search)
        {
            this.SelectModality(search.Modality);
            daysCombo.Text = search.WithinLast.ToString();
            ValidateSearch();
            if (searchButton.Enabled)
            {
                this.searchButton_Click(sender, null);
            }
        }

        private void OnControlKeyPress(object sender, KeyPressEventArgs e)
        { 
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                ValidateSearch();
                if (searchButton.Enabled)
                {
                    searchButton_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Runs on each key release, so the button state tracks the text as it is typed.
        /// </summary>
        private void OnControlKeyUp(object sender, KeyEventArgs e)
        {
            ValidateSearch();
        }

        /// <summary>
        /// Empty or non-numeric day text counts as 99 days. Above 3 days, at least one of id, name
        /// or accession must be filled, or Search is disabled with a message. For example, 7 days
        /// with all fields blank disables Search, while 3 days with all fields blank enables it.
        /// </summary>
        private void ValidateSearch()
        {
            int days = 99;

            if (daysCombo.Text.Length > 0)
            {
                try
                {
                    days = Convert.ToInt32(daysCombo.Text);
                }
                catch (Exception) {/* ignore */}
            }
            
            if (days > 3) 
            {
                if (patientIdText.Text.Trim().Length == 0 && patientNameText.Text.Trim().Length == 0 && accessionNumberText.Text.Trim().Length == 0)
                {
                    searchErrorLabel.Text = LR.GetString("LR_QC_UNCONSTRAINED_SEARCH_MESSAGE");
                    searchButton.Enabled = false;
                }
                else
                {
                    searchErrorLabel.Text = "";
                    searchButton.Enabled = true;
                }
            }
            else
            {
                searchErrorLabel.Text = "";
                searchButton.Enabled = true;
            }
        }

        #endregion
    }
}
