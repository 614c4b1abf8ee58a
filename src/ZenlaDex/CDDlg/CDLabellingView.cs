/*
 * Builds a Windows Forms panel for CD export labelling. It collects the site and department,
 * clinical and technical contacts, a description, an optional logo image, a language choice and
 * two CD format options, and exposes them through read-only properties. The constructor creates
 * only the component container; every control is created in Initialize. Initialize then fills the
 * fields from sticky user preferences and disables the format check boxes the user lacks rights
 * for. The Layout handler positions everything in two columns, and the prepare button raises
 * prepareJobEvent with this view as sender.
 */
using System;
using System.Drawing;
using log4net;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources; 

namespace ZenlaDex.CDDlg
{
    /// <summary>
    /// CDExport labelling view
    /// </summary>
	public class CDLabellingView : System.Windows.Forms.UserControl
	{
		#region delegates
		/// <summary>
		/// Signature of prepareJobEvent; the single argument is the view that raised it.
		/// </summary>
		public delegate void PrepareJobDelegate(object sender);
		#endregion 

		#region events
		/// <summary>
		/// Raised only from prepareButton_Click, passing this view. Shutdown sets it to null, which
		/// drops all subscribers.
		/// </summary>
		public event PrepareJobDelegate prepareJobEvent;
		#endregion
		
		#region member fields
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgView");
		/// <summary>
		/// Read once per instance when the field initializer runs, then used in Initialize to pick
		/// the regular font for the configured screen.
		/// </summary>
		private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		/// <summary>
		/// Created by InitializeComponent and disposed in Dispose. No control in this class is
		/// added to it; child controls are owned through Controls instead.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.CheckBox includeViewerCheckBox;
        private System.Windows.Forms.CheckBox includeReportsCheckBox;
        private System.Windows.Forms.PictureBox logoPic;
        private System.Windows.Forms.RichTextBox descriptionText;
        private System.Windows.Forms.Label logoLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox technicalContactText;
        private System.Windows.Forms.Label technicalContactLabel;
        private System.Windows.Forms.Label clinicalContactLabel;
        private System.Windows.Forms.TextBox technicalContactInfoText;
        private System.Windows.Forms.Label technicalContactInfoLabel;
        private System.Windows.Forms.Label departmentLabel;
        private System.Windows.Forms.TextBox departmentText;
        private System.Windows.Forms.TextBox siteText;
        private System.Windows.Forms.TextBox clinicalContactInfoText;
        private System.Windows.Forms.Label siteLabel;
        private System.Windows.Forms.Label clinicalContactInfoLabel;
        private System.Windows.Forms.Button selectLogoButton;
        private System.Windows.Forms.Button removeLogoButton;
        private System.Windows.Forms.TextBox clinicalContactText;
        /// <summary>
        /// Language and CJK representation selector hosted in languageGroup. SelectedLanguage and
        /// SelectedCJKRepresentation forward to it.
        /// </summary>
        private CDRepresentationView repView;
		private System.Windows.Forms.Button prepareButton;
        private System.Windows.Forms.GroupBox languageGroup;
        private System.Windows.Forms.GroupBox cdFormatGroup;
        private System.Windows.Forms.GroupBox labellingGroup;
		/// <summary>
		/// False unless CanBurnLocally is set. Only Initialize reads it, to decide whether the
		/// prepare button is added to Controls.
		/// </summary>
		private bool canBurnLocally;
        /// <summary>
        /// The image currently shown in logoPic, owned by this view. The click handlers dispose it
        /// when it is replaced or removed. Its file path is kept separately in logoPic.Tag.
        /// </summary>
        Image logoImage = null;
		#endregion

		#region constructors
		public CDLabellingView()
		{
			InitializeComponent();
		}
		#endregion

		#region construction and destruction

        /// <summary>
        /// Shutdown runs whether disposing is true or false, before the component container and the
        /// base control are disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            Shutdown();
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Detaches the handlers that Initialize attached. Removing with a new delegate works
        /// because delegates compare equal by target and method. The buttons are null-checked
        /// because Initialize may not have run, or may have thrown before creating them. Removing a
        /// Layout handler that was never added is a no-op, so that line needs no check.
        /// </summary>
        private void Shutdown()
        {
            #region Unsubscribe to the events
            this.Layout -= new LayoutEventHandler(this.CDLabellingView_Layout);
            if (this.removeLogoButton != null)
            {
                this.removeLogoButton.Click -= new System.EventHandler(this.removeLogoButton_Click);
            }

            if (this.selectLogoButton != null)
            {
                this.selectLogoButton.Click -= new System.EventHandler(this.selectLogoButton_Click); 
            }
                
            if (this.prepareButton != null)
            {
                this.prepareButton.Click -= new System.EventHandler(this.prepareButton_Click);
            }
            #endregion

            this.prepareJobEvent = null;
        }

		#endregion

		#region initialize
		/// <summary>
		/// Only creates the container. All visible controls are built in Initialize, which the
		/// owner must call after construction.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	
		/// <summary>
		/// Builds the controls in order: the site info group, the language group, the format group
		/// and the prepare button. Preferences are loaded last. An exception at any step is logged
		/// and swallowed, leaving later fields null. That is why the text properties and Shutdown
		/// test their controls for null.
		/// </summary>
		public void Initialize()
		{
			try
			{
				this.Font = GuiFonts.NormalRegular(this.screenIndex);
				this.Name = "CDLabellingView";
	
				this.Layout += new LayoutEventHandler(CDLabellingView_Layout);
				this.Dock = DockStyle.Fill;
				this.BackColor = GuiColors.PopupDialogBackColor;

                // site info group

				this.labellingGroup = new GroupBox();
			
				// site text box
				this.siteLabel = new Label();
				this.siteLabel.Name ="siteLabel";
				this.siteLabel.AutoSize = true;
				this.siteLabel.ForeColor = GuiColors.LabelForeColor;
				this.siteLabel.Text = LR.GetString("LR_SITE"); 
				
				this.siteText = new TextBox();
				this.siteText.Name = "siteText";
				// Length limits: site, department and both phone/e-mail boxes take 128 characters;
				// both contact names and the description take 256.
				this.siteText.MaxLength =128;
				// Tab order inside labellingGroup runs 0 to 8. The left column goes first (site,
				// clinical contact, its info, description), then the right column (department,
				// technical contact, its info), then the select and remove logo buttons.
				this.siteText.TabIndex = 0;

				// clinical contact
				this.clinicalContactLabel = new Label();
				this.clinicalContactLabel.Name = "clinicalContactLabel";
				this.clinicalContactLabel.Text = LR.GetString("LR_CLINICAL_SUPPORT");
				this.clinicalContactLabel.AutoSize = true;
				this.clinicalContactLabel.ForeColor = GuiColors.LabelForeColor;
				
				this.clinicalContactText = new TextBox();
				this.clinicalContactText.Name = "clinicalContactText";
				this.clinicalContactText.MaxLength = 256;
				this.clinicalContactText.TabIndex = 1;

				// clinical contact info
				this.clinicalContactInfoLabel = new Label();
				this.clinicalContactInfoLabel.Name = "clinicalContactInfoLabel";
				this.clinicalContactInfoLabel.Text = LR.GetString("LR_PHONE_AND_EMAIL");
				this.clinicalContactInfoLabel.AutoSize = true;
				this.clinicalContactInfoLabel.ForeColor = GuiColors.LabelForeColor;
				
				this.clinicalContactInfoText = new TextBox();
				this.clinicalContactInfoText.Name = "clinicalContactInfoText";
				this.clinicalContactInfoText.MaxLength = 128;
				this.clinicalContactInfoText.TabIndex = 2;

				// description
				this.descriptionLabel = new Label();
				this.descriptionLabel.Name = "descriptionLabel";
				this.descriptionLabel.Text = LR.GetString("LR_DESCRIPTION");
				this.descriptionLabel.AutoSize = true;
				this.descriptionLabel.ForeColor = GuiColors.LabelForeColor;
				
				this.descriptionText = new RichTextBox();
				this.descriptionText.Name = "descriptionText";
				this.descriptionText.BackColor = SystemColors.ControlLightLight;
				this.descriptionText.MaxLength = 256;
				this.descriptionText.TabIndex = 3;

				// department
				this.departmentLabel = new Label();
				this.departmentLabel.Name  = "departmentLabel";
				this.departmentLabel.Text = LR.GetString("LR_DEPARTMENT");
				this.departmentLabel.AutoSize = true;
				this.departmentLabel.ForeColor = GuiColors.LabelForeColor;
				
				this.departmentText = new TextBox();
				this.departmentText.Name = "departmentText";
				this.departmentText.MaxLength = 128;
				this.departmentText.TabIndex = 4;

				// technical contact
				this.technicalContactLabel = new Label();
				this.technicalContactLabel.Name = "technicalContactLabel";
				this.technicalContactLabel.AutoSize = true;
				this.technicalContactLabel.Text = LR.GetString("LR_TECHNICAL_SUPPORT");
				this.technicalContactLabel.ForeColor = GuiColors.LabelForeColor;

				this.technicalContactText = new TextBox();
				this.technicalContactText.Name = "technicalContactText";
				this.technicalContactText.MaxLength = 256;
				this.technicalContactText.TabIndex = 5;

				// technical contact info
				this.technicalContactInfoLabel = new Label();
				this.technicalContactInfoLabel.Name = "technicalContactInfoLabel";
				this.technicalContactInfoLabel.Text = LR.GetString("LR_PHONE_AND_EMAIL");
				this.technicalContactInfoLabel.AutoSize = true;
				this.technicalContactInfoLabel.ForeColor = GuiColors.LabelForeColor;
				
				this.technicalContactInfoText = new TextBox();
				this.technicalContactInfoText.Name = "technicalContactInfoText";
				this.technicalContactInfoText.MaxLength = 128;
				this.technicalContactInfoText.TabIndex = 6;

				// logo
				this.logoLabel = new Label();
				this.logoLabel.Name = "logoLabel";
				this.logoLabel.Text = LR.GetString("LR_LOGO");
				this.logoLabel.AutoSize = true;
				this.logoLabel.ForeColor = GuiColors.LabelForeColor;

				this.logoPic = new PictureBox();
				this.logoPic.Name = "logoPic";
				// The logo is stretched to the 100 by 100 box set in the Layout handler, so its
				// aspect ratio is not kept.
				this.logoPic.SizeMode = PictureBoxSizeMode.StretchImage;
				this.logoPic.BackColor = GuiColors.WorklistEditControlsBackColor;
				this.logoPic.BorderStyle = BorderStyle.Fixed3D;
				// The picture only displays the logo, so the Tab key skips it.
				this.logoPic.TabStop = false;

				this.selectLogoButton = new Button();
				this.selectLogoButton.Name = "selectLogoButton";
				this.selectLogoButton.TabIndex = 7;
				this.selectLogoButton.Text = LR.GetString("LR_SELECT") + "...";
	            this.selectLogoButton.BackColor = GuiColors.ButtonBackColor;
	            this.selectLogoButton.ForeColor = GuiColors.ButtonForeColor;
				GuiUtilities.SizeButton(this, this.selectLogoButton);
				// The Click handlers attached here and below are the ones Shutdown later removes.
				this.selectLogoButton.Click += new System.EventHandler(this.selectLogoButton_Click);

				this.removeLogoButton = new Button();
				this.removeLogoButton.Name = "removeLogoButton";
				this.removeLogoButton.TabIndex = 8;
				this.removeLogoButton.Text = LR.GetString("LR_REMOVE");
	            this.removeLogoButton.BackColor = GuiColors.ButtonBackColor;
	            this.removeLogoButton.ForeColor = GuiColors.ButtonForeColor;
				GuiUtilities.SizeButton(this, this.removeLogoButton);
				this.removeLogoButton.Click += new System.EventHandler(this.removeLogoButton_Click);
				
				// All site info controls become children of labellingGroup, so the coordinates set
				// in the Layout handler are relative to the group, not to this view.
				this.labellingGroup.Text = LR.GetString("LR_SITE_INFO");
				this.labellingGroup.Controls.Add(this.siteLabel);
				this.labellingGroup.Controls.Add(this.siteText);
				this.labellingGroup.Controls.Add(this.clinicalContactLabel);
				this.labellingGroup.Controls.Add(this.clinicalContactText);
				this.labellingGroup.Controls.Add(this.clinicalContactInfoLabel);
				this.labellingGroup.Controls.Add(this.clinicalContactInfoText);
				this.labellingGroup.Controls.Add(this.descriptionLabel);
				this.labellingGroup.Controls.Add(this.descriptionText);
				this.labellingGroup.Controls.Add(this.departmentLabel);
				this.labellingGroup.Controls.Add(this.departmentText);
				this.labellingGroup.Controls.Add(this.technicalContactLabel);
				this.labellingGroup.Controls.Add(this.technicalContactText);
				this.labellingGroup.Controls.Add(this.technicalContactInfoLabel);
				this.labellingGroup.Controls.Add(this.technicalContactInfoText);
				this.labellingGroup.Controls.Add(this.logoLabel);
				this.labellingGroup.Controls.Add(this.logoPic);
				this.labellingGroup.Controls.Add(this.selectLogoButton);
				this.labellingGroup.Controls.Add(this.removeLogoButton);
			
				// rep options group
				this.languageGroup = new System.Windows.Forms.GroupBox();
				this.languageGroup.Name = "languageGroup";
				this.languageGroup.Text = LR.GetString("LR_LANGUAGE_OF_CHOICE");
				this.languageGroup.ForeColor = GuiColors.FrameForeColor;

				this.repView = new CDRepresentationView();
				// Initialized at once because the Layout handler sizes languageGroup from
				// repView's height.
				this.repView.Initialize();

				this.languageGroup.Controls.Add(this.repView);

                // cd format group
                this.includeViewerCheckBox = new CheckBox();
                this.includeViewerCheckBox.AutoSize = true;
                this.includeViewerCheckBox.Name = "includeViewerCheckBox";
                // Tab indexes restart at 0 because these check boxes live in their own group.
                this.includeViewerCheckBox.TabIndex = 0;
                this.includeViewerCheckBox.Text = LR.GetString("LR_INCLUDE_IMAGE_VIEWER");

                this.includeReportsCheckBox = new CheckBox();
                this.includeReportsCheckBox.AutoSize = true;
                this.includeReportsCheckBox.Name = "includeReportsCheckBox";
                this.includeReportsCheckBox.TabIndex = 1;
                this.includeReportsCheckBox.Text = LR.GetString("LR_INCLUDE_AVAILABLE_REPORTS");

                this.cdFormatGroup = new System.Windows.Forms.GroupBox();
                this.cdFormatGroup.AutoSize = true;
                this.cdFormatGroup.Name = "cdFormatGroup";

                this.cdFormatGroup.Controls.Add(this.includeViewerCheckBox);
                this.cdFormatGroup.Controls.Add(this.includeReportsCheckBox);
                this.cdFormatGroup.Text = LR.GetString("LR_FORMAT");
                this.cdFormatGroup.ForeColor = GuiColors.FrameForeColor;
                
                // finally the button
				this.prepareButton = new Button();
				this.prepareButton.Name = "prepareButton";
	            this.prepareButton.BackColor = GuiColors.ButtonBackColor;
	            this.prepareButton.ForeColor = GuiColors.ButtonForeColor;
				// This font overload takes the control itself, not the screen index used for the
				// view's own font.
				this.prepareButton.Font = GuiFonts.NormalRegular(this);
				this.prepareButton.Text = LR.GetString("LR_PREPARE");

				// The handler is attached and the button sized even when the button is not shown.
				// Shutdown can then always detach it, and the Layout handler can still position
				// it.
				this.prepareButton.Click += new EventHandler(prepareButton_Click);
				GuiUtilities.SizeButton(this, this.prepareButton);

				this.Controls.Add(this.labellingGroup);
				this.Controls.Add(this.languageGroup);
                this.Controls.Add(this.cdFormatGroup);
                // Decided once here: setting CanBurnLocally after Initialize does not add or
                // remove the button.
                if (this.canBurnLocally)
                {
                    this.Controls.Add(this.prepareButton);
                }

				// Runs after every control exists, because it writes straight into them.
				LoadUserPreferences();
			}
			catch (Exception e)
			{
				// Only the message is logged. The view stays as far as it got, with no retry.
				log.Error("Initialize(): unable to initialize. error is " + e.Message);
			}
		}
		
		/// <summary>
		/// Each value is read from the same sticky preference section. A missing element leaves the
		/// text field empty, and the check boxes take the fixed defaults below. This class only
		/// reads these preferences and never writes them back.
		/// </summary>
		private void LoadUserPreferences()
		{
            log.Debug("LoadUserPreferences(): applying cd labelling sticky preferences");
            XmlElement siteElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Site", false);
            if (siteElement != null)
            {
                this.siteText.Text = siteElement.InnerText;
            }

            XmlElement depElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Department", false);
            if (depElement != null)
            {
                this.departmentText.Text = depElement.InnerText;
            }

            XmlElement clSupElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "ClinicalSupportSelected", false);
            if (clSupElement != null)
            {
                // This field reads InnerText like the others, so entity escapes stored in the
                // element appear in the text box as the characters they stand for.
                this.clinicalContactText.Text = clSupElement.InnerText;
            }
			
			XmlElement clSupInfoElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "ClinicalSupportInfo", false);
            if (clSupInfoElement != null)
            {
                this.clinicalContactInfoText.Text = clSupInfoElement.InnerText;
            }

 			XmlElement tecSupElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "TechnicalSupport", false);
            if (tecSupElement != null)
            {
				this.technicalContactText.Text = tecSupElement.InnerText;
            }			

			XmlElement tecSupInfoElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "TechnicalSupportInfo", false);
            if (tecSupInfoElement != null)
            {
				this.technicalContactInfoText.Text = tecSupInfoElement.InnerText;
            }			

            XmlElement descElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Description", false);
            if (descElement != null)
            {
                this.descriptionText.Text = descElement.InnerText;
            }

			XmlElement pathElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Logo", false);
            // Disabled first and re-enabled only when a logo loads. If the stored path no longer
            // exists, no logo is shown, Tag stays null and LogoPath returns an empty string.
            this.removeLogoButton.Enabled = false;
			if (pathElement != null && System.IO.File.Exists(pathElement.InnerText))
            {
                // Image.FromFile keeps the file locked while the image lives. A file that is not a
                // valid image throws here, and the exception goes to Initialize's catch, so the
                // check box preferences below are not applied.
                this.logoImage = System.Drawing.Image.FromFile(pathElement.InnerText);
				logoPic.Image = this.logoImage;
				logoPic.Tag = pathElement.InnerText;
                this.removeLogoButton.Enabled = true;
            }			
			
			XmlElement showViewerElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "IncludeImageViewer", false);
			if (showViewerElement != null)
			{
                // XmlConvert.ToBoolean accepts true, false, 1 or 0, with surrounding whitespace
                // trimmed. Any other text throws, which also ends preference loading through
                // Initialize's catch.
                includeViewerCheckBox.Checked = XmlConvert.ToBoolean(showViewerElement.InnerText);
			}
			else
			{
                // With no stored value, the viewer is left out by default.
                includeViewerCheckBox.Checked = false;
			}
			//if the user is not authorized for exporting studies with viewer
			//the check box should be unchecked
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_WITH_VIEWER"))
			{
                this.includeViewerCheckBox.Checked = false;
                this.includeViewerCheckBox.Enabled = false;
			}

			XmlElement includeReportsElement = UserPreferences.Get("zenlaDex-PreferencesImpaxCDExportDialogSticky", "IncludeReports", false);
			if (includeReportsElement != null)
			{
                this.includeReportsCheckBox.Checked = XmlConvert.ToBoolean(includeReportsElement.InnerText);
			}
			else
			{
                // With no stored value, reports are included by default, unlike the viewer.
                this.includeReportsCheckBox.Checked = true;
			}
			//if the user is not authorized for exporting reports with the study
			//the check box for exporting reports with examinations should be set to false 
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_STUDIES_WITH_REPORTS"))
			{
                this.includeReportsCheckBox.Checked = false;
                this.includeReportsCheckBox.Enabled = false;
			}
		}

		#endregion
		
		#region properties exposed
		/// <summary>
		/// These properties read the live control text each time. They return an empty string when
		/// Initialize has not created the box.
		/// </summary>
		public string SiteName
		{
			get
			{
				if (this.siteText != null) return this.siteText.Text;
				else return "";
			}
		}
		public string Department
		{
			get
			{
				if (this.departmentText != null) return this.departmentText.Text;
				else return "";
			}
		}

		public string ClinicalContactName
		{
			get
			{
				if (this.clinicalContactText != null) return this.clinicalContactText.Text;
				else return "";
			}
		}

		public string ClinicalContactInfo
		{
			get
			{
				if (this.clinicalContactInfoText != null) return this.clinicalContactInfoText.Text;
				else return "";
			}
		}
		
		public string TechnicalContactName
		{
			get
			{
				if (this.technicalContactText != null) return this.technicalContactText.Text;
				else return "";
			}
		}

		public string TechnicalContactInfo
		{
			get
			{
				if (this.technicalContactInfoText != null) return this.technicalContactInfoText.Text;
				else return "";
			}
		}
		
		public string Description
		{
			get
			{
				if (this.descriptionText != null) return this.descriptionText.Text;
				else return "";
			}
		}

		/// <summary>
		/// Taken from logoPic.Tag, not from logoImage. Tag holds the path of the loaded file and is
		/// cleared on removal, so an empty string means no logo.
		/// </summary>
		public string LogoPath
		{
			get
			{
				if ((this.logoPic != null) && (this.logoPic.Tag != null)) return this.logoPic.Tag.ToString();
				else return "";
			}
		}

		/// <summary>
		/// Reflects the check box as it stands, including the forced false when the user lacks the
		/// viewer export right.
		/// </summary>
		public bool IncludeViewer
		{
			get
			{
                return includeViewerCheckBox.Checked;
			}
		}
		
		public bool IncludeReports
		{
			get
			{
                return includeReportsCheckBox.Checked;
			}
		}

        /// <summary>
        /// Forwards to repView; empty before Initialize has created it.
        /// </summary>
        public string SelectedCJKRepresentation
        {
            get
            {
				if (this.repView == null) return "";
				else return this.repView.SelectedCJKRepresentation;
            }
        }

		public string SelectedLanguage
		{
			get
			{
				if (this.repView == null) return "";
				else return this.repView.SelectedLanguage;
			}
		}

		/// <summary>
		/// Write-only, and it only takes effect if set before Initialize.
		/// </summary>
		public bool CanBurnLocally
		{
			set
			{
				this.canBurnLocally = value;
			}
		}
		#endregion
	   
		#region event handlers
		/// <summary>
		/// Opens a JPEG file dialog that starts at the current logo when that file still exists.
		/// RestoreDirectory puts the process's current directory back after the dialog closes. With
		/// AddExtension false, a name typed without an extension is used as is.
		/// </summary>
		private void selectLogoButton_Click(object sender,EventArgs e)
		{
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            openFileDialog.AddExtension = false;
            openFileDialog.DefaultExt = "jpg";
            openFileDialog.Filter = LR.GetString("LR_JPEG_FILES_FILTER");
            if (this.logoPic.Tag != null && System.IO.File.Exists(this.logoPic.Tag.ToString()))
            {
                openFileDialog.FileName = this.logoPic.Tag.ToString();
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                log.Debug("selectLogoButton_Click(): user picked: " + openFileDialog.FileName);
                // A file that is not a valid image makes FromFile throw here; the error is logged
                // and the current logo is kept.
                try
                {
                    // The new image is loaded before anything is replaced. A failure therefore
                    // leaves the current image, Tag and remove button as they were. The old image
                    // is disposed only after the picture box points at the new one, so the box
                    // never holds a disposed image.
                    Image newImage = System.Drawing.Image.FromFile(openFileDialog.FileName);
                    Image oldImage = this.logoImage;
                    this.logoImage = newImage;
                    logoPic.Image = this.logoImage;
                    logoPic.Tag = openFileDialog.FileName;
                    this.removeLogoButton.Enabled = true;
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("selectLogoButton_Click(): unable to load logo. error is " + ex.Message);
                }
            }
		}

		/// <summary>
		/// Clears the picture box before disposing the old image, so the box never draws a disposed
		/// image, and disposing releases the file lock. Focus moves to the select button because
		/// the remove button is disabled at the end.
		/// </summary>
		private void removeLogoButton_Click(object sender,EventArgs e)
		{
            log.Debug("removeLogoButton_Click(); user removed logo file: " + this.logoPic.Tag);
            Image oldImage = this.logoImage;
            this.logoImage = null;
            logoPic.Image = null;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }

            // do not forget to remove the file name from the picture tag
            logoPic.Tag = null;
            this.selectLogoButton.Focus();
            this.removeLogoButton.Enabled = false;
		}

		/// <summary>
		/// Places every control with absolute coordinates on each layout pass. Each column is
		/// (ClientSize.Width - 40) / 2 wide. For a client width of 840, that is 400: the left
		/// column starts at x 10, and the right column at 410 + 20 = 430. labellingGroup's location
		/// is never set, so it sits at 0,0. Its width is departmentText.Right + 10 = 840, and its
		/// height reaches past the logo box.
		/// </summary>
		private void CDLabellingView_Layout(object sender,LayoutEventArgs e)
		{
			// Suspends layout so the many position changes below are applied as one batch.
			this.SuspendLayout();

			this.siteLabel.Location = new Point(10, this.siteLabel.Height + 10);
			this.siteText.Location = new Point(10, this.siteLabel.Bottom + 5);
			this.siteText.Width = Convert.ToInt32((this.ClientSize.Width - 40) / 2);
			
			this.clinicalContactLabel.Location = new Point(this.siteText.Left, this.siteText.Bottom + 10);
			this.clinicalContactText.Location = new Point(this.clinicalContactLabel.Left, this.clinicalContactLabel.Bottom + 5);
			this.clinicalContactText.Width = this.siteText.Width;
			this.clinicalContactInfoLabel.Location = new Point(this.clinicalContactText.Left, this.clinicalContactText.Bottom + 5);
			this.clinicalContactInfoText.Location = new Point(this.clinicalContactInfoLabel.Left, this.clinicalContactInfoLabel.Bottom + 5);
			this.clinicalContactInfoText.Width = this.siteText.Width;

			this.descriptionLabel.Location = new Point(this.clinicalContactInfoText.Left, this.clinicalContactInfoText.Bottom + 10);
			this.descriptionText.Location = new Point(this.descriptionLabel.Left, this.descriptionLabel.Bottom + 5);
			this.descriptionText.Size = new System.Drawing.Size(this.siteText.Width, 100);
			
			this.departmentLabel.Location = new Point(this.siteText.Right + 20, this.siteLabel.Top);
			this.departmentText.Location = new Point(departmentLabel.Left, siteText.Top);
			this.departmentText.Width = this.siteText.Width;
			
			this.technicalContactLabel.Location = new Point(this.departmentText.Left, this.departmentText.Bottom + 10);
			this.technicalContactText.Location = new Point(this.technicalContactLabel.Left, this.technicalContactLabel.Bottom + 5);
			this.technicalContactText.Width = this.siteText.Width;
			this.technicalContactInfoLabel.Location = new Point(this.technicalContactText.Left, this.technicalContactText.Bottom + 5);
			this.technicalContactInfoText.Location = new Point(this.technicalContactInfoLabel.Left, this.technicalContactInfoLabel.Bottom + 5);
			this.technicalContactInfoText.Width = this.siteText.Width;
			
			this.logoLabel.Location = new Point(this.technicalContactInfoText.Left, this.technicalContactInfoText.Bottom + 10);
			this.logoPic.Location = new Point(this.logoLabel.Left, this.logoLabel.Bottom + 5);
			this.logoPic.Size = new System.Drawing.Size(100, 100);
			this.selectLogoButton.Location = new Point(this.logoPic.Right + 10, this.logoPic.Top);
			this.removeLogoButton.Location = new Point(this.selectLogoButton.Left, this.selectLogoButton.Bottom + 10);
			
			this.labellingGroup.Size = new Size(this.departmentText.Right + 10, this.siteLabel.Top + this.logoPic.Bottom);

            // The language and format groups share one row, each half the client width less 10. At
            // width 840 each is 410 wide: the language group spans 0 to 410, and the format group
            // starts at 420.
            this.languageGroup.Width = (this.ClientSize.Width / 2) - 10;
            this.repView.Location = new Point(10, 10);
			this.repView.Width = this.languageGroup.ClientSize.Width - 20;
			// Adds 30 pixels to repView's height to leave room for the group caption and margins.
			this.languageGroup.Height = this.repView.Height + 30;
			this.languageGroup.Location = new Point(labellingGroup.Left, this.labellingGroup.Bottom + 10);

            this.cdFormatGroup.Width = this.languageGroup.Width;
			this.cdFormatGroup.Location = new Point(this.languageGroup.Right + 10, this.languageGroup.Top);
            this.includeViewerCheckBox.Location = new Point(10, this.siteLabel.Height + 10);
            this.includeReportsCheckBox.Location = new Point(this.includeViewerCheckBox.Left, this.includeViewerCheckBox.Bottom + 10);
			this.includeReportsCheckBox.Width = this.cdFormatGroup.Width - 20;
            this.includeViewerCheckBox.Width = this.includeReportsCheckBox.Width;
			// Fits two check boxes plus a caption of siteLabel's height, with 40 pixels of
			// padding.
			this.cdFormatGroup.Height = this.includeViewerCheckBox.Height * 2 + this.siteLabel.Height + 40;
            // Right-aligns the prepare button with the format group and places it 10 pixels below.
            // It is positioned even when not added to Controls.
            this.prepareButton.Location = new Point(this.cdFormatGroup.Right - this.prepareButton.Width, this.cdFormatGroup.Bottom + 10);
			
			this.Height = this.labellingGroup.Top + this.languageGroup.Bottom + 20;

			this.ResumeLayout();
		}
        
        /// <summary>
        /// Raises prepareJobEvent only when there is a subscriber. The view does nothing else
        /// itself; the subscriber reads the entered values from the sender's properties.
        /// </summary>
        private void prepareButton_Click(object sender, EventArgs e) 
		{
			if (this.prepareJobEvent != null) prepareJobEvent(this);
		}

		#endregion

	}
}
