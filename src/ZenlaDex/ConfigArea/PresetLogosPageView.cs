/*
 * A Windows Forms page where the user picks up to six logo files for one print preset. It serves
 * either as a step of the add/copy preset sequence or as a standalone edit page. LoadPresetData
 * keeps a copy of the incoming data and trims the caller's data set down to the target preset. It
 * then fills six combo boxes with the installed logo file names plus a localized "none" entry.
 * Selection changes are compared with the preset row and reported through dataModifiedEvent. Back,
 * Next and ValidateChanges write the combo values into the preset row, storing an empty string for
 * none. fixLayout runs on each layout pass and stacks the six label/combo rows on the left panel
 * and six numbered annotation boxes on the right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// This is the logo portion of the print preset settings added/edited in config.
	/// </summary>
	public class PresetLogosPageView : BasicPresetsConfigDetailsPageView
	{
		#region Data Members
		
		/// <summary>
		/// In the shown code this logger only records a failed base initialization.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PresetLogosPageView");

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Indicates whether we are in the process of loading data and should take any trigger events with a grain of salt
		/// </summary>
		private bool loadingData;

		/// <summary>
		/// Printer Config installed data before changes were made
		/// </summary>
		private PrinterConfigInstalledData originalPciData;

		/// <summary>
		/// Printer Config installed data as modified by the user
		/// </summary>
		private PrinterConfigInstalledData newPciData;

		/// <summary>
		/// Printer Config supported data
		/// </summary>
		private PrinterConfigSupportedData pcsData;

		/// <summary>
		/// Edit mode indicates whether we are adding from scratch, copying, or editing an preset
		/// </summary>
		private PresetDetailsEditMode editMode;
		#endregion

		/// <summary>
		/// Designer-created controls: six numbered label/combo pairs for panelLeft, and six
		/// numbered annotation labels inside annotationGroupBox for panelRight. The locations and
		/// sizes given in InitializeComponent are replaced by fixLayout on every layout pass.
		/// </summary>
		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.Label logoLabel;
		private System.Windows.Forms.Label logo1Label;
		private System.Windows.Forms.Label logo2Label;
		private System.Windows.Forms.Label logo3Label;
		private System.Windows.Forms.Label logo4Label;
		private System.Windows.Forms.Label logo5Label;
		private System.Windows.Forms.Label logo6Label;
		private System.Windows.Forms.ComboBox logo1ComboBox;
		private System.Windows.Forms.ComboBox logo2ComboBox;
		private System.Windows.Forms.ComboBox logo3ComboBox;
		private System.Windows.Forms.ComboBox logo4ComboBox;
		private System.Windows.Forms.ComboBox logo5ComboBox;
		private System.Windows.Forms.ComboBox logo6ComboBox;
		private System.Windows.Forms.GroupBox annotationGroupBox;
		private System.Windows.Forms.Label annotation1Label;
		private System.Windows.Forms.Label annotation2Label;
		private System.Windows.Forms.Label annotation3Label;
		private System.Windows.Forms.Label annotation4Label;
		private System.Windows.Forms.Label annotation5Label;
		private System.Windows.Forms.Label annotation6Label;

		/// <summary>
		/// The preset ref we are using
		/// </summary>
		long targetPreset;
		#region Constructors / Destructors
		/// <summary>
		/// Basic constructor
		/// </summary>
		public PresetLogosPageView()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// This method gets called by the runtime. Use this method to add any additional constructor code
		/// after <see cref="InitializeComponent"/> returns.
		/// </summary>
		public override bool Initialize()
		{
			// When the base fails, this returns false before any styling is applied, so the page
			// keeps the default colours.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// Fill lets the page take the whole host area, which fixLayout then divides using the
			// panel widths.
			this.Dock = DockStyle.Fill;
			this.BackColor = GuiColors.ConfigAreaBackground;

			//This is a non-standard setup.
			stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			// The step label uses the label colour and a large font, unlike the other labels,
			// which use regular text colour.
			stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.Font = GuiFonts.LargeRegular(this);

			logoLabel.BackColor = GuiColors.ConfigAreaBackground;
			logoLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			logo1Label.BackColor = GuiColors.ConfigAreaBackground;
			logo1Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo2Label.BackColor = GuiColors.ConfigAreaBackground;
			logo2Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo3Label.BackColor = GuiColors.ConfigAreaBackground;
			logo3Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo4Label.BackColor = GuiColors.ConfigAreaBackground;
			logo4Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo5Label.BackColor = GuiColors.ConfigAreaBackground;
			logo5Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo6Label.BackColor = GuiColors.ConfigAreaBackground;
			logo6Label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			logo1ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo1ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			logo2ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo2ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			logo3ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo3ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			logo4ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo4ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			logo5ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo5ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			logo6ComboBox.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			logo6ComboBox.ForeColor = GuiColors.ConfigAreaUserControlTextColor;

			annotationGroupBox.BackColor = GuiColors.ConfigAreaBackground;
			annotationGroupBox.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation1Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation1Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation1Label.BorderStyle = BorderStyle.Fixed3D;
			// Initial size only, later replaced by fixLayout: three quarters of the group width
			// minus 10, and one and a half combo heights. With a 300-wide group and a 22-high
			// combo this gives 300 - 75 - 10 = 215 by 22 + 11 = 33.
			annotation1Label.Size = new Size(annotationGroupBox.Width - annotationGroupBox.Width / 4 - 10,
				logo6ComboBox.Height + logo6ComboBox.Height / 2);
			annotation2Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation2Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation2Label.BorderStyle = BorderStyle.Fixed3D;
			annotation2Label.Size = new Size(annotation1Label.Width, annotation1Label.Height);
			annotation3Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation3Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation3Label.BorderStyle = BorderStyle.Fixed3D;
			// Box 3 takes the width left beside box 1, with a height two thirds of a combo. With
			// the numbers above that is 300 - 215 - 10 = 75 by 22 - 7 = 15, where 22 / 3 truncates
			// to 7.
			annotation3Label.Size = new Size(annotationGroupBox.Width - annotation1Label.Width - 10,
				logo6ComboBox.Height - logo6ComboBox.Height / 3);
			annotation4Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation4Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation4Label.BorderStyle = BorderStyle.Fixed3D;
			// Boxes 4, 5 and 6 copy box 3's size, while box 2 copies box 1's.
			annotation4Label.Size = new Size(annotation3Label.Width, annotation3Label.Height);
			annotation5Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation5Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation5Label.BorderStyle = BorderStyle.Fixed3D;
			annotation5Label.Size = new Size(annotation3Label.Width, annotation3Label.Height);
			annotation6Label.BackColor = GuiColors.ConfigAreaBackground;
			annotation6Label.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			annotation6Label.BorderStyle = BorderStyle.Fixed3D;
			annotation6Label.Size = new Size(annotation3Label.Width, annotation3Label.Height);
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The null check is needed because the shown InitializeComponent never creates
			// components.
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
		/// The base layout runs first, and then fixLayout places this page's rows from the current
		/// panelLeft and panelRight widths.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();
			fixLayout();
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.logoLabel = new System.Windows.Forms.Label();
			this.logo1Label = new System.Windows.Forms.Label();
			this.logo2Label = new System.Windows.Forms.Label();
			this.logo3Label = new System.Windows.Forms.Label();
			this.logo4Label = new System.Windows.Forms.Label();
			this.logo5Label = new System.Windows.Forms.Label();
			this.logo6Label = new System.Windows.Forms.Label();
			this.logo1ComboBox = new System.Windows.Forms.ComboBox();
			this.logo2ComboBox = new System.Windows.Forms.ComboBox();
			this.logo3ComboBox = new System.Windows.Forms.ComboBox();
			this.logo4ComboBox = new System.Windows.Forms.ComboBox();
			this.logo5ComboBox = new System.Windows.Forms.ComboBox();
			this.logo6ComboBox = new System.Windows.Forms.ComboBox();
			this.annotationGroupBox = new System.Windows.Forms.GroupBox();
			this.annotation1Label = new System.Windows.Forms.Label();
			this.annotation2Label = new System.Windows.Forms.Label();
			this.annotation3Label = new System.Windows.Forms.Label();
			this.annotation4Label = new System.Windows.Forms.Label();
			this.annotation5Label = new System.Windows.Forms.Label();
			this.annotation6Label = new System.Windows.Forms.Label();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.annotationGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.logoLabel);
			this.panelLeft.Controls.Add(this.logo1Label);	
			this.panelLeft.Controls.Add(this.logo2Label);
			this.panelLeft.Controls.Add(this.logo3Label);
			this.panelLeft.Controls.Add(this.logo4Label);
			this.panelLeft.Controls.Add(this.logo5Label);
			this.panelLeft.Controls.Add(this.logo6Label);
			this.panelLeft.Controls.Add(this.logo1ComboBox);	
			this.panelLeft.Controls.Add(this.logo2ComboBox);
			this.panelLeft.Controls.Add(this.logo3ComboBox);
			this.panelLeft.Controls.Add(this.logo4ComboBox);
			this.panelLeft.Controls.Add(this.logo5ComboBox);
			this.panelLeft.Controls.Add(this.logo6ComboBox);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(347, 477);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.annotationGroupBox);
			this.panelRight.Location = new System.Drawing.Point(347, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(347, 477);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(599, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(519, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.Location = new System.Drawing.Point(439, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(519, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(519, 488);
			this.cmdFinish.Name = "cmdFinish";
			// 
			// stepLabel
			// 
			this.stepLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.stepLabel.Location = new System.Drawing.Point(0, 48);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(447, 23);
			this.stepLabel.TabIndex = 10;
			// 
			// logoLabel
			// 
			this.logoLabel.Location = new System.Drawing.Point(8, 72);
			this.logoLabel.Name = "logoLabel";
			this.logoLabel.TabIndex = 11;
			// 
			// logo1Label
			// 
			this.logo1Label.Location = new System.Drawing.Point(8, 16);
			this.logo1Label.Name = "logo1Label";
			this.logo1Label.TabIndex = 12;
			//
			// logo2Label
			//  
			this.logo2Label.Location = new System.Drawing.Point(0, 0);
			this.logo2Label.Name = "logo2Label";
			this.logo2Label.TabIndex = 13;
			// 
			// logo3Label
			// 
			this.logo3Label.Location = new System.Drawing.Point(0, 0);
			this.logo3Label.Name = "logo3Label";
			this.logo3Label.TabIndex = 14;
			// 
			// logo4Label
			// 
			this.logo4Label.Location = new System.Drawing.Point(0, 0);
			this.logo4Label.Name = "logo4Label";
			this.logo4Label.TabIndex = 15;
			// 
			// logo5Label
			// 
			this.logo5Label.Location = new System.Drawing.Point(0, 0);
			this.logo5Label.Name = "logo5Label";
			this.logo5Label.TabIndex = 16;
			// 
			// logo6Label
			// 
			this.logo6Label.Location = new System.Drawing.Point(0, 0);
			this.logo6Label.Name = "logo6Label";
			this.logo6Label.TabIndex = 17;
			// 
			// logo1ComboBox
			// 
			this.logo1ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo1ComboBox.Location = new System.Drawing.Point(-16, 104);
			this.logo1ComboBox.Name = "logo1ComboBox";
			this.logo1ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo1ComboBox.TabIndex = 18;
			this.logo1ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo1ComboBox_SelectedIndexChanged);
			// 
			// logo2ComboBox
			// 
			this.logo2ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo2ComboBox.Location = new System.Drawing.Point(0, 152);
			this.logo2ComboBox.Name = "logo2ComboBox";
			this.logo2ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo2ComboBox.TabIndex = 19;
			this.logo2ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo2ComboBox_SelectedIndexChanged);
			// 
			// logo3ComboBox
			// 
			this.logo3ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo3ComboBox.Location = new System.Drawing.Point(0, 0);
			this.logo3ComboBox.Name = "logo3ComboBox";
			this.logo3ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo3ComboBox.TabIndex = 20;
			this.logo3ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo3ComboBox_SelectedIndexChanged);
			// 
			// logo4ComboBox
			// 
			this.logo4ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo4ComboBox.Location = new System.Drawing.Point(0, 0);
			this.logo4ComboBox.Name = "logo4ComboBox";
			this.logo4ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo4ComboBox.TabIndex = 21;
			this.logo4ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo4ComboBox_SelectedIndexChanged);
			// 
			// logo5ComboBox
			// 
			this.logo5ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo5ComboBox.Location = new System.Drawing.Point(0, 0);
			this.logo5ComboBox.Name = "logo5ComboBox";
			this.logo5ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo5ComboBox.TabIndex = 22;
			this.logo5ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo5ComboBox_SelectedIndexChanged);
			// 
			// logo6ComboBox
			// 
			this.logo6ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.logo6ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.logo6ComboBox.Location = new System.Drawing.Point(0, 0);
			this.logo6ComboBox.Name = "logo6ComboBox";
			this.logo6ComboBox.Size = new System.Drawing.Size(468, 22);
			this.logo6ComboBox.TabIndex = 23;
			this.logo6ComboBox.SelectedIndexChanged += new System.EventHandler(this.logo6ComboBox_SelectedIndexChanged);
			// 
			// annotationGroupBox
			// 
			this.annotationGroupBox.Controls.Add(this.annotation1Label);
			this.annotationGroupBox.Controls.Add(this.annotation2Label);
			this.annotationGroupBox.Controls.Add(this.annotation3Label);
			this.annotationGroupBox.Controls.Add(this.annotation4Label);
			this.annotationGroupBox.Controls.Add(this.annotation5Label);
			this.annotationGroupBox.Controls.Add(this.annotation6Label);
			this.annotationGroupBox.Location = new System.Drawing.Point(48, 48);
			this.annotationGroupBox.Name = "annotationGroupBox";
			this.annotationGroupBox.TabIndex = 0;
			this.annotationGroupBox.TabStop = false;
			// 
			// annotation1Label
			// 
			this.annotation1Label.Location = new System.Drawing.Point(8, 32);
			this.annotation1Label.Name = "annotation1Label";
			this.annotation1Label.TabIndex = 0;
			this.annotation1Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// annotation2Label
			// 
			this.annotation2Label.Location = new System.Drawing.Point(0, 0);
			this.annotation2Label.Name = "annotation2Label";
			this.annotation2Label.TabIndex = 1;
			this.annotation2Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// annotation3Label
			// 
			this.annotation3Label.Location = new System.Drawing.Point(0, 0);
			this.annotation3Label.Name = "annotation3Label";
			this.annotation3Label.TabIndex = 2;
			this.annotation3Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// annotation4Label
			// 
			this.annotation4Label.Location = new System.Drawing.Point(0, 0);
			this.annotation4Label.Name = "annotation4Label";
			this.annotation4Label.TabIndex = 3;
			this.annotation4Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// annotation5Label
			// 
			this.annotation5Label.Location = new System.Drawing.Point(0, 0);
			this.annotation5Label.Name = "annotation5Label";
			this.annotation5Label.TabIndex = 4;
			this.annotation5Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// annotation6Label
			// 
			this.annotation6Label.Location = new System.Drawing.Point(0, 0);
			this.annotation6Label.Name = "annotation6Label";
			this.annotation6Label.TabIndex = 5;
			this.annotation6Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PresetLogosPageView
			// 
			this.Name = "PresetLogosPageView";
			this.Size = new System.Drawing.Size(694, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.annotationGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion

		#region Public functions

		#region Events

		#region Delegates to allow interaction
		/// <summary>
		/// Back and Next hand the working data set to subscribers. DataModified carries whether any
		/// combo differs from the preset row. TabFocus carries the tab index the host should show,
		/// which is 0 in ValidateChanges.
		/// </summary>
		public delegate void CancelButtonEvent(object sender);
		public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void SaveButtonEvent(object sender);
		public delegate void TabFocusEvent(object sender, int tabIndex);
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

		#endregion Delegates to allow interaction


		#region Event Handlers for delegates

		/// <summary>
		/// Backing fields for the custom event accessors below. Each one is null while it has no
		/// subscribers, so every place that raises an event checks for null first.
		/// </summary>
		private CancelButtonEvent CancelButtonEventHandler;
		private BackButtonEvent BackButtonEventHandler;
		private NextButtonEvent NextButtonEventHandler;
		private SaveButtonEvent SaveButtonEventHandler;
		private DataModifiedEvent DataModifiedEventHandler;
		private TabFocusEvent TabFocusEventHandler;

		/// <summary>
		/// Delegate.Combine appends a subscriber and Delegate.Remove drops the last matching one.
		/// Removing the only subscriber leaves the field null again.
		/// </summary>
		public event CancelButtonEvent cancelButtonEvent
		{
			add
			{
				CancelButtonEventHandler = (CancelButtonEvent)Delegate.Combine(CancelButtonEventHandler, value);
			}
			remove
			{
				CancelButtonEventHandler = (CancelButtonEvent)Delegate.Remove(CancelButtonEventHandler, value);
			}
		}

		/// <summary>
		/// Raised from cmdBack_Click after the combo values have been written and accepted.
		/// </summary>
		public event BackButtonEvent backButtonEvent
		{
			add
			{
				BackButtonEventHandler = (BackButtonEvent)Delegate.Combine(BackButtonEventHandler, value);
			}
			remove
			{
				BackButtonEventHandler = (BackButtonEvent)Delegate.Remove(BackButtonEventHandler, value);
			}
		}

		/// <summary>
		/// Raised from cmdNext_Click with the same accepted working data set as Back.
		/// </summary>
		public event NextButtonEvent nextButtonEvent
		{
			add
			{
				NextButtonEventHandler = (NextButtonEvent)Delegate.Combine(NextButtonEventHandler, value);
			}
			remove
			{
				NextButtonEventHandler = (NextButtonEvent)Delegate.Remove(NextButtonEventHandler, value);
			}
		}

		/// <summary>
		/// Raised without validating or gathering changes. The preset row is brought up to date
		/// only by ValidateChanges, Back or Next.
		/// </summary>
		public event SaveButtonEvent saveButtonEvent
		{
			add
			{
				SaveButtonEventHandler = (SaveButtonEvent)Delegate.Combine(SaveButtonEventHandler, value);
			}
			remove
			{
				SaveButtonEventHandler = (SaveButtonEvent)Delegate.Remove(SaveButtonEventHandler, value);
			}
		}

		/// <summary>
		/// Raised with true when any combo differs from the preset row, and with false otherwise,
		/// so the host can also clear a modified indicator.
		/// </summary>
		public event DataModifiedEvent dataModifiedEvent
		{
			add
			{
				DataModifiedEventHandler = (DataModifiedEvent)Delegate.Combine(DataModifiedEventHandler, value);
			}
			remove
			{
				DataModifiedEventHandler = (DataModifiedEvent)Delegate.Remove(DataModifiedEventHandler, value);
			}
		}

		/// <summary>
		/// Raised only from ValidateChanges, with tab index 0, when silent validation fails.
		/// </summary>
		public event TabFocusEvent tabFocusEvent
		{
			add
			{
				TabFocusEventHandler = (TabFocusEvent)Delegate.Combine(TabFocusEventHandler, value);
			}
			remove
			{
				TabFocusEventHandler = (TabFocusEvent)Delegate.Remove(TabFocusEventHandler, value);
			}
		}
		#endregion Event Handlers for delegates

		#endregion Events

		/// <summary>
		/// Stores the printer supported data for this page.
		/// </summary>
		/// <param name="printerConfigSupportedData">Printer Supported Data</param>
		public void LoadSupportedPrinterData(PrinterConfigSupportedData printerConfigSupportedData)
		{
			// The new instance is replaced at once by the caller's object, so pcsData refers to
			// the same instance that was passed in.
			pcsData = new PrinterConfigSupportedData();
			pcsData = printerConfigSupportedData;
		}
		
		/// <summary>
		/// Loads the printer installed data for the preset and sets up the page
		/// </summary>
		/// <param name="printerConfigInstalledData">Printer installed data holding the presets and installed logos</param>
		/// <param name="editModeIn">Are we in add or edit mode?</param>
		/// <param name="primaryPresetRef">The presetRef we are trying to load if Edit or to duplicate from if Copy</param>
		public void LoadPresetData(PrinterConfigInstalledData printerConfigInstalledData, PresetDetailsEditMode editModeIn, long primaryPresetRef)
		{
			// While loadingData is true, the SelectedIndexChanged events fired by filling the
			// combos are ignored, so loading does not report the page as modified.
			loadingData = true;
			editMode = editModeIn;
			originalPciData = new PrinterConfigInstalledData();
			// The copy is taken before LoadEditData deletes the other preset rows, so
			// originalPciData still holds every preset as it arrived.
			originalPciData = (PrinterConfigInstalledData) printerConfigInstalledData.Copy();
			targetPreset = primaryPresetRef;
			newPciData = new PrinterConfigInstalledData();
			// newPciData is the caller's own object, not a copy, so the row deletions and logo
			// edits made here are visible to the caller.
			newPciData = printerConfigInstalledData;
			LoadForm();
			this.Dock = DockStyle.Fill;
			loadingData = false;
		}

		/// <summary>
		/// Do the initial setup of the page
		/// </summary>
		private void LoadForm()
		{
			// setLRStrings sets a hint into stepLabel, which the switch below then overwrites.
			// Save starts disabled until the host calls EnableSaveButton.
			setLRStrings();
			cmdBack.Visible = false;
			cmdSave.Enabled = false;
			
			// Add and copy show this page as step 6 of 7.
			string stepOfSteps = LR.GetString("LR_STEP_BLAH_OF_BLAH", "6", "7");

			switch (editMode)
			{
				// Edit mode shows only Save and no step text. A mode outside these three cases
				// skips LoadEditData, which leaves the combos unfilled.
				case PresetDetailsEditMode.EDIT:
					stepLabel.Text = "";
					cmdSave.Visible = true;
					cmdBack.Visible = false;
					cmdNext.Visible = false;
					LoadEditData();	
					break;
				case PresetDetailsEditMode.ADD:
					stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRESET") + " " + stepOfSteps;
					cmdNext.Visible = true;
					cmdBack.Visible = true;
					cmdSave.Visible = false;
					LoadEditData();		
					break;
				case PresetDetailsEditMode.COPY:
					stepLabel.Text = LR.GetString("LR_COPYING_PRESET") + " " + stepOfSteps;
					cmdNext.Visible = true;
					cmdBack.Visible = true;
					cmdSave.Visible = false;
					LoadEditData();		
					break;
			}
		}

		private void LoadEditData()
		{
			//Delete all preset rows other than the target preset
			foreach (PrinterConfigInstalledData.PresetsRow presetsRow in newPciData.Presets.Rows)
			{
				if (presetsRow.PresetRef != targetPreset)
				{
					presetsRow.Delete();
				}
			}

			// Commit changes so that the DataModifiedEvent is not triggered
			newPciData.AcceptChanges();

			// 1. Get all Installed Files, place them into the list.
			object[] logoFileList = new object[newPciData.InstalledLogos.Rows.Count + 1];
			// The list has one slot more than the number of installed logos, and slot 0 holds the
			// localized none text. With two installed logos the list is [none, a.bmp, b.bmp], so
			// SelectedIndex 0 means no logo.
			logoFileList[0] = LR.GetString("LR_NONE");
			int counter = 1;
			foreach (PrinterConfigInstalledData.InstalledLogosRow logoRow in newPciData.InstalledLogos.Rows)
			{
				logoFileList[counter] = logoRow.FileName;
				++counter;
			}

			//2. Select Active Logo
			logo1ComboBox.Items.Clear();
			logo1ComboBox.Items.AddRange(logoFileList);
			// A null or empty logo name selects the none entry; any other value selects the
			// matching file name.
			if (newPciData.Presets[0].Logo1 != null && newPciData.Presets[0].Logo1 != "")
			{
				logo1ComboBox.SelectedItem = newPciData.Presets[0].Logo1;
			}
			else
			{
				logo1ComboBox.SelectedIndex = 0;
			}
			// Slots 2 to 6 repeat slot 1's steps, each reading its own logo column.
			logo2ComboBox.Items.Clear();
			logo2ComboBox.Items.AddRange(logoFileList);
			if (newPciData.Presets[0].Logo2 != null && newPciData.Presets[0].Logo2 != "")
			{
				logo2ComboBox.SelectedItem = newPciData.Presets[0].Logo2;
			}
			else
			{
				logo2ComboBox.SelectedIndex = 0;
			}	
			logo3ComboBox.Items.Clear();
			logo3ComboBox.Items.AddRange(logoFileList);
			if (newPciData.Presets[0].Logo3 != null && newPciData.Presets[0].Logo3 != "")
			{
				logo3ComboBox.SelectedItem = newPciData.Presets[0].Logo3;
			}
			else
			{
				logo3ComboBox.SelectedIndex = 0;
			}	
			logo4ComboBox.Items.Clear();
			logo4ComboBox.Items.AddRange(logoFileList);
			if (newPciData.Presets[0].Logo4 != null && newPciData.Presets[0].Logo4 != "")
			{
				logo4ComboBox.SelectedItem = newPciData.Presets[0].Logo4;
			}
			else
			{
				logo4ComboBox.SelectedIndex = 0;
			}	
			logo5ComboBox.Items.Clear();
			logo5ComboBox.Items.AddRange(logoFileList);
			if (newPciData.Presets[0].Logo5 != null && newPciData.Presets[0].Logo5 != "")
			{
				logo5ComboBox.SelectedItem = newPciData.Presets[0].Logo5;
			}
			else
			{
				logo5ComboBox.SelectedIndex = 0;
			}	
			logo6ComboBox.Items.Clear();
			logo6ComboBox.Items.AddRange(logoFileList);
			if (newPciData.Presets[0].Logo6 != null && newPciData.Presets[0].Logo6 != "")
			{
				logo6ComboBox.SelectedItem = newPciData.Presets[0].Logo6;
			}
			else
			{
				logo6ComboBox.SelectedIndex = 0;
			}	
		}

		/// <summary>
		/// Checks required fields and validates data as required.  
		/// </summary>
		private bool validateFields(bool showMessage)
		{
			string blankFieldsMessage = LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
			string fieldsMessage = "";

			// The dialog is shown only when showMessage is true, which lets ValidateChanges test
			// validity silently before it switches tabs.
			if (fieldsMessage != "")
			{
				if (showMessage)
				{
					GenericDialog.Show(this, blankFieldsMessage + fieldsMessage, LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);

				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gathers whatever information is needed in this particular form and updates newPciData
		/// with the current values on the screen.
		/// </summary>
		private void gatherChanges()
		{
			// The none text is stored as an empty string, and a column is written only when its
			// value differs. For example, if the combo shows none and Logo1 holds "a.bmp", Logo1
			// becomes "". If both already match, the row is left untouched.
			if (logo1ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo1 != logo1ComboBox.Text)
					newPciData.Presets[0].Logo1 = logo1ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo1 != "")
					newPciData.Presets[0].Logo1 = "";
			}
			// Slots 2 to 6 follow the same rule as slot 1.
			if (logo2ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo2 != logo2ComboBox.Text)
					newPciData.Presets[0].Logo2 = logo2ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo2 != "")
					newPciData.Presets[0].Logo2 = "";
			}
			if (logo3ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo3 != logo3ComboBox.Text)
					newPciData.Presets[0].Logo3 = logo3ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo3 != "")
					newPciData.Presets[0].Logo3 = "";
			}
			if (logo4ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo4 != logo4ComboBox.Text)
					newPciData.Presets[0].Logo4 = logo4ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo4 != "")
					newPciData.Presets[0].Logo4 = "";
			}
			if (logo5ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo5 != logo5ComboBox.Text)
					newPciData.Presets[0].Logo5 = logo5ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo5 != "")
					newPciData.Presets[0].Logo5 = "";
			}
			if (logo6ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo6 != logo6ComboBox.Text)
					newPciData.Presets[0].Logo6 = logo6ComboBox.Text;
			}
			else
			{
				if (newPciData.Presets[0].Logo6 != "")
					newPciData.Presets[0].Logo6 = "";
			}
		}

		/// <summary>
		/// Event that gets triggered when user cancels this step.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Cancel only notifies the host. The combo values are not gathered and newPciData is
			// not changed.
			if (CancelButtonEventHandler != null)
			{
				CancelButtonEventHandler(sender);
			}
		}

		/// <summary>
		/// Event that gets triggered when user decides to save these settings without going further in the process.
		/// </summary>
		private void cmdSave_Click(object sender, EventArgs e)
		{
			if (SaveButtonEventHandler != null)
			{
				SaveButtonEventHandler(sender);
			}
		}

		/// <summary>
		/// Event that gets triggered when user decides to go back one step in the add process.
		/// </summary>
		private void cmdBack_Click(object sender, EventArgs e)
		{
			// Back and Next share one order: validate, then write the combos into the row, then
			// accept the changes so they become the data set's baseline, and only then pass the
			// data set on.
			if (!validateFields(true))
			{
				return;
			}
			gatherChanges();
			// Accepting the changes here means later change tracking on newPciData starts from the
			// values this page just wrote.
			newPciData.AcceptChanges();
			if (BackButtonEventHandler != null)
			{
				BackButtonEventHandler(sender, newPciData);
			}
		}

		/// <summary>
		/// Event that gets triggered when user advances to the next step
		/// </summary>
		private void cmdNext_Click(object sender, EventArgs e)
		{
			if (!validateFields(true))
			{
				return;
			}
			gatherChanges();
			newPciData.AcceptChanges();
			if (NextButtonEventHandler != null)
			{
				NextButtonEventHandler(sender, newPciData);
			}
		}

		/// <summary>
		/// Allows the master control to disable the Save button if nothing has changed
		/// </summary>
		/// <param name="enabled">Whether the Save button is enabled</param>
		public void EnableSaveButton(bool enabled)
		{
			// Called by the host, typically from dataModifiedEvent, because LoadForm always starts
			// with Save disabled.
			cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Validated the changes and returns the PrinterConfigInstalledData if every thing is correct
		/// </summary>
		/// <returns>PrinterConfigInstalledData if validated otherwise returns null</returns>
		public PrinterConfigInstalledData ValidateChanges()
		{
			// Validates silently first. On failure it asks the host to show tab 0, then validates
			// again with the message, so the dialog appears after the tab switch. Unlike Back and
			// Next, this path does not accept the changes, so they stay pending for the caller.
			if (!validateFields(false))
			{
				if(TabFocusEventHandler != null)
				{
					TabFocusEventHandler(this, 0);
				}
				validateFields(true);
				return null;
			}
			gatherChanges();
			return newPciData;
		}

		/// <summary>
		/// Event that gets triggered when user makes a change in one of the value boxes on the page
		/// </summary>
		private void general_configValueChangedEvent(object sender, System.EventArgs e)
		{
			// Ignored during loading and always in add mode, so in add mode dataModifiedEvent is
			// never raised from this page.
			if (loadingData || (editMode == PresetDetailsEditMode.ADD))
			{
				return;
			}
			// The comparison mirrors gatherChanges exactly, so a true result means gatherChanges
			// would write at least one column. For example, if Logo3 holds "" and the combo shows
			// none, there is no change; picking an installed file counts as a change.
			bool change = false;

			if (logo1ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo1 != logo1ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo1 != "")
					change = true;
			}
			if (logo2ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo2 != logo2ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo2 != "")
					change = true;
			}
			if (logo3ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo3 != logo3ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo3 != "")
					change = true;
			}
			if(logo4ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo4 != logo4ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo4 != "")
					change = true;
			}
			if (logo5ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo5 != logo5ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo5 != "")
					change = true;
			}
			if (logo6ComboBox.Text != LR.GetString("LR_NONE"))
			{
				if (newPciData.Presets[0].Logo6 != logo6ComboBox.Text)
					change = true;
			}
			else
			{
				if (newPciData.Presets[0].Logo6 != "")
					change = true;
			}
			// Also raised with false, so reverting every combo to its stored value can turn the
			// host's modified state off again.
			if (DataModifiedEventHandler != null)
			{
				DataModifiedEventHandler(this, change);
			}
		}
		#endregion Public functions

		#region Event handlers

		/// <summary>
		/// All six handlers use the same check, which re-examines all six combos rather than only
		/// the sender.
		/// </summary>
		private void logo1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void logo2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void logo3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void logo4ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void logo5ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		private void logo6ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			general_configValueChangedEvent(sender, e);
		}

		#endregion Event handlers


		#region Private functions
		/// <summary>
		/// The stepLabel text set here is replaced by LoadForm for each of the three edit modes.
		/// Clearing the combo text happens before their item lists are loaded.
		/// </summary>
		private void setLRStrings()
		{
			stepLabel.Text = LR.GetString("LR_ADDING_PRESET_HINT", "6");
			annotationGroupBox.Text = ""; // nothing showed
			annotation1Label.Text = "1";
			annotation2Label.Text = "2";
			annotation3Label.Text = "3";
			annotation4Label.Text = "4";
			annotation5Label.Text = "5";
			annotation6Label.Text = "6";
			logoLabel.Text = LR.GetString("LR_LOGO_FILES");
			logo1Label.Text = "1";
			logo2Label.Text = "2";
			logo3Label.Text = "3";
			logo4Label.Text = "4";
			logo5Label.Text = "5";
			logo6Label.Text = "6";
			logo1ComboBox.Text = "";
			logo2ComboBox.Text = "";
			logo3ComboBox.Text = "";
			logo4ComboBox.Text = "";
			logo5ComboBox.Text = "";
			logo6ComboBox.Text = "";
		}

		/// <summary>
		/// Lays out the internal window components based on changing size of available viewing area
		/// </summary>
		private void fixLayout()
		{
			// Rows are stacked top-down, each placed below the previous one plus VerticalSpacing.
			// Suspending layout prevents intermediate layout passes while the controls move.
			this.SuspendLayout();

			stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			stepLabel.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);

			logoLabel.Location = new Point(stepLabel.Left, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			logoLabel.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			logoLabel.Height = GuiUtilities.ControlHeight(logoLabel);

			logo1Label.Location = new Point(logoLabel.Left, logoLabel.Bottom + GuiUtilities.VerticalSpacing);
			// logo1Label autosizes to its "1" text, and every other row label copies its size. All
			// six combos share logo1ComboBox's left edge and size.
			logo1Label.AutoSize = true;
			logo1Label.Height = GuiUtilities.ControlHeight(logo1Label);
			logo1ComboBox.Location = new Point(logo1Label.Right + GuiUtilities.HorizontalSpacing/2, logo1Label.Top);
			// The combo stretches from just right of its label to the panel width minus two
			// horizontal spacings.
			logo1ComboBox.Width = panelLeft.Width - logo1ComboBox.Left - GuiUtilities.HorizontalSpacing * 2;

			logo2Label.Location = new Point(logoLabel.Left, logo1ComboBox.Bottom + GuiUtilities.VerticalSpacing);
			logo2Label.Size = logo1Label.Size;
			logo2ComboBox.Location = new Point(logo1ComboBox.Left, logo2Label.Top);
			logo2ComboBox.Size = logo1ComboBox.Size;

			logo3Label.Location = new Point(logoLabel.Left, logo2ComboBox.Bottom + GuiUtilities.VerticalSpacing);
			logo3Label.Size = logo1Label.Size;
			logo3ComboBox.Location = new Point(logo1ComboBox.Left, logo3Label.Top);
			logo3ComboBox.Size = logo1ComboBox.Size;

			logo4Label.Location = new Point(logoLabel.Left, logo3ComboBox.Bottom + GuiUtilities.VerticalSpacing);
			logo4Label.Size = logo1Label.Size;
			logo4ComboBox.Location = new Point(logo1ComboBox.Left, logo4Label.Top);
			logo4ComboBox.Size = logo1ComboBox.Size;

			logo5Label.Location = new Point(logoLabel.Left, logo4ComboBox.Bottom + GuiUtilities.VerticalSpacing);
			logo5Label.Size = logo1Label.Size;
			logo5ComboBox.Location = new Point(logo1ComboBox.Left, logo5Label.Top);
			logo5ComboBox.Size = logo1ComboBox.Size;

			logo6Label.Location = new Point(logoLabel.Left, logo5ComboBox.Bottom + GuiUtilities.VerticalSpacing);
			logo6Label.Size = logo1Label.Size;
			logo6ComboBox.Location = new Point(logo1ComboBox.Left, logo6Label.Top);
			logo6ComboBox.Size = logo1ComboBox.Size;

			// The group box runs from half a spacing above the first combo to the bottom of the
			// sixth, so the annotation boxes line up vertically with the logo rows.
			annotationGroupBox.Location = new Point(GuiUtilities.HorizontalSpacing, logo1ComboBox.Top - GuiUtilities.VerticalSpacing/2);
			annotationGroupBox.Height = logo6ComboBox.Bottom - annotationGroupBox.Top;
			annotationGroupBox.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;
			annotation1Label.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing * 2);
			// Box 1 is three quarters of the group width minus one spacing, and two combo heights
			// plus a spacing tall. With a 300-wide group, spacing 8 and a 22-high combo, that is
			// 300 - 75 - 8 = 217 by 52.
			annotation1Label.Size = new Size(annotationGroupBox.Width - annotationGroupBox.Width / 4 - GuiUtilities.HorizontalSpacing,
					logo6ComboBox.Height * 2 + GuiUtilities.VerticalSpacing);
			// Box 2 sits against the bottom of the group box, one spacing up, at the same size as
			// box 1.
			annotation2Label.Location = new Point(GuiUtilities.HorizontalSpacing,
					annotationGroupBox.Height - GuiUtilities.VerticalSpacing - annotation1Label.Height);
			annotation2Label.Size =  annotation1Label.Size;		
			// Box 3 sits right of box 1 and fills the rest of the width at one combo high. Box 4
			// goes under box 3, box 5 aligns with the top of box 2, and box 6 aligns with the
			// bottom of box 2.
			annotation3Label.Location = new Point(annotation1Label.Right + GuiUtilities.HorizontalSpacing/2, annotation1Label.Top);
			annotation3Label.Size = new Size(annotationGroupBox.Width - annotation3Label.Left - GuiUtilities.HorizontalSpacing,
					logo6ComboBox.Height);
			annotation4Label.Size = annotation3Label.Size;	
			annotation5Label.Size = annotation3Label.Size;	
			annotation6Label.Size = annotation3Label.Size;	
			annotation4Label.Location = new Point(annotation3Label.Left, annotation3Label.Bottom + GuiUtilities.VerticalSpacing);
			annotation5Label.Location = new Point(annotation3Label.Left, annotation2Label.Top);
			annotation6Label.Location = new Point(annotation3Label.Left, annotation2Label.Bottom - annotation6Label.Height);

			// The tab order is reset to 1 through 6 on every layout pass, replacing the designer's
			// indexes 18 to 23.
			logo1ComboBox.TabIndex = 1;
			logo2ComboBox.TabIndex = 2;
			logo3ComboBox.TabIndex = 3;
			logo4ComboBox.TabIndex = 4;
			logo5ComboBox.TabIndex = 5;
			logo6ComboBox.TabIndex = 6;

			// Focus moves to the first combo box when the layout runs while the page does not
			// hold it, so a later layout pass leaves the user's control focused.
			if (!this.ContainsFocus)
			{
				logo1ComboBox.Focus();
			}
			this.ResumeLayout();
		}
		#endregion Private functions
	}	
}
