/*
 * Windows Forms page for a printer's AE title, alias, host, port, colour flag and printer type,
 * working in ADD, EDIT or COPY mode. LoadPrinterData stores the installed and supported data sets
 * and calls LoadForm, which shows either the type combo or the read-only type box and fills the
 * fields. In EDIT mode, field changes are compared against row 0 of pciData to raise
 * dataModifiedEvent, Save raises saveButtonEvent, and ValidateChanges writes the values back into
 * pciData. In ADD and COPY modes, Next validates, builds or updates newPciData and raises
 * nextButtonEvent. Initialize must succeed before fixLayout positions anything, and ShutDown
 * detaches handlers and releases the controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// First page of the printer configuration steps, built on a base view that supplies panelLeft,
	/// panelRight and the Cancel, Next, Back, Save and Finish buttons.
	/// </summary>
	public class PrinterDetailsMainPageView : BasicConfigDetailsPageView
	{
		public delegate void CancelButtonEvent(object sender);

		/// <summary>
		/// Raised by Next in ADD and COPY modes with the type text of row 0 and the whole
		/// newPciData set, after its changes have been accepted.
		/// </summary>
		public delegate void NextButtonEvent(object sender, string printerType, PrinterConfigInstalledData printerConfigInstalledData);

		/// <summary>
		/// aliasChanged is the result of the last field comparison, which runs only outside ADD
		/// mode and never during loading.
		/// </summary>
		public delegate void SaveButtonEvent(object sender, bool aliasChanged, string newAlias);

		/// <summary>
		/// displayModifiedLabel is true when any field differs from row 0 of pciData, and false
		/// when all match again.
		/// </summary>
		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

		/// <summary>
		/// ValidateChanges raises this with index 0 before it shows validation dialogs.
		/// </summary>
		public delegate void TabFocusEvent(object sender, int tabIndex);

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsMainPageView");

		/// <summary>
		/// Set by Initialize and cleared by ShutDown; fixLayout does nothing while it is false.
		/// </summary>
		private bool initialized;

		private Label stepLabel;

		private Label lblPrinterType;

		private CheckBox acceptsColorCheckBox;

		private TextBox txtPrinterType2;

		private ComboBox cbPrinterType;

		private ConfigTextItem aeTitleText;

		private ConfigTextItem aliasText;

		private ConfigTextItem hostText;

		private ConfigTextItem portText;

		private PrinterDetailsEditMode editMode;

		/// <summary>
		/// True while LoadPrinterData fills the controls, so the change handler ignores value
		/// changes made by loading.
		/// </summary>
		private bool loadingData;

		private string sourcePrinterAlias;

		private bool aliasChanged;

		/// <summary>
		/// Installed data whose row 0 is the printer being edited or copied; in ADD mode its rows
		/// are the list checked for duplicate titles and aliases.
		/// </summary>
		private PrinterConfigInstalledData pciData;

		private PrinterConfigSupportedData pcsData;

		/// <summary>
		/// Set Next hands on: a fresh empty set in ADD mode, the same object as pciData in COPY
		/// mode, or whatever LoadFromBackButton supplied.
		/// </summary>
		private PrinterConfigInstalledData newPciData;

		/// <summary>
		/// Assigned only outside ADD mode; EDIT and COPY duplicate checks search this list instead
		/// of pciData.
		/// </summary>
		private PrinterConfigInstalledData installedPrinterList_forVer;

		private readonly System.ComponentModel.Container components;

		public event CancelButtonEvent cancelButtonEvent;

		public event NextButtonEvent nextButtonEvent;

		public event SaveButtonEvent saveButtonEvent;

		public event DataModifiedEvent dataModifiedEvent;

		public event TabFocusEvent tabFocusEvent;

		public PrinterDetailsMainPageView()
		{
			InitializeComponent();
		}

		public override bool Initialize()
		{
			// A failed base initialization is logged and reported by returning false, leaving
			// initialized unset so layout stays inert.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}
			Dock = DockStyle.Fill;
			BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			stepLabel.Font = GuiFonts.LargeBold(this);
			// Both type controls start hidden; LoadForm shows exactly one of them according to the
			// edit mode.
			cbPrinterType.Visible = false;
			txtPrinterType2.Visible = false;
			acceptsColorCheckBox.BackColor = GuiColors.ConfigAreaBackground;
			acceptsColorCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			lblPrinterType.BackColor = GuiColors.ConfigAreaBackground;
			lblPrinterType.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			txtPrinterType2.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			txtPrinterType2.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			cbPrinterType.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			cbPrinterType.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			initialized = true;
			return true;
		}

		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();
			// Runs after the base lays out its panels, because fixLayout sizes controls from
			// panelLeft and panelRight widths.
			fixLayout();
		}

		/// <summary>
		/// Expects both entities in printerConfigDataSets to be populated; in EDIT and COPY modes
		/// row 0 of the installed data must exist, as LoadEditData reads it directly.
		/// </summary>
		public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN, PrinterConfigInstalledData installedPrinterList)
		{
			loadingData = true;
			editMode = editModeIn;
			pciData = new PrinterConfigInstalledData();
			pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
			pcsData = new PrinterConfigSupportedData();
			pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;
			sourcePrinterAlias = sourcePrinterAliasIN;
			// In ADD mode the list is not stored, since duplicate checks then use pciData.
			if (editMode != PrinterDetailsEditMode.ADD)
			{
				installedPrinterList_forVer = installedPrinterList;
			}
			LoadForm();
			Dock = DockStyle.Fill;
			// Cleared only after LoadForm, so any change events raised while fields are filled do
			// not mark the page as modified.
			loadingData = false;
		}

		private void setLRStrings()
		{
			// Cleared here; LoadForm sets step text only for ADD and COPY.
			stepLabel.Text = "";
			lblPrinterType.Text = ZenlaDex.LanguageResources.LR.GetString("LR_PRINTER_TYPE");
			aeTitleText.ConfigTitle = ZenlaDex.LanguageResources.LR.GetString("LR_AE_TITLE");
			aliasText.ConfigTitle = ZenlaDex.LanguageResources.LR.GetString("LR_ALIAS");
			hostText.ConfigTitle = ZenlaDex.LanguageResources.LR.GetString("LR_HOST_NAME");
			portText.ConfigTitle = ZenlaDex.LanguageResources.LR.GetString("LR_PORT");
			// Port defaults to 104 on every load; EDIT and COPY then overwrite it from row 0.
			portText.ConfigValue = "104";
			acceptsColorCheckBox.Text = ZenlaDex.LanguageResources.LR.GetString("LR_ACCPETS_COLOR_IMAGES");
		}

		/// <summary>
		/// Stacks the left column top to bottom: step label, type label, type control, AE title,
		/// host, colour check box. Alias and port form the right column.
		/// </summary>
		private void fixLayout()
		{
			if (initialized)
			{
				SuspendLayout();
				stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
				stepLabel.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				stepLabel.Height = GuiUtilities.ControlHeight(stepLabel);
				lblPrinterType.Location = new Point(GuiUtilities.HorizontalSpacing, stepLabel.Bottom + GuiUtilities.VerticalSpacing);
				lblPrinterType.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				lblPrinterType.Height = GuiUtilities.ControlHeight(lblPrinterType);
				txtPrinterType2.Location = new Point(GuiUtilities.HorizontalSpacing, lblPrinterType.Bottom);
				txtPrinterType2.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				cbPrinterType.Location = new Point(GuiUtilities.HorizontalSpacing, lblPrinterType.Bottom);
				cbPrinterType.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				aeTitleText.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				aeTitleText.Left = GuiUtilities.HorizontalSpacing;
				// Combo and text box share one location, so the AE title goes below whichever one
				// is visible.
				if (cbPrinterType.Visible)
				{
					aeTitleText.Top = cbPrinterType.Bottom + GuiUtilities.VerticalSpacing;
				}
				else
				{
					aeTitleText.Top = txtPrinterType2.Bottom + GuiUtilities.VerticalSpacing;
				}
				hostText.Size = new Size(panelLeft.Width - GuiUtilities.HorizontalSpacing * 2, hostText.Height);
				hostText.Location = new Point(GuiUtilities.HorizontalSpacing, aeTitleText.Bottom + GuiUtilities.VerticalSpacing);
				acceptsColorCheckBox.Location = new Point(GuiUtilities.HorizontalSpacing, hostText.Bottom + GuiUtilities.VerticalSpacing);
				acceptsColorCheckBox.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
				acceptsColorCheckBox.Height = GuiUtilities.ControlHeight(acceptsColorCheckBox);
				aliasText.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;
				// Alias takes the AE title's point within panelRight, so both columns start at the
				// same height.
				aliasText.Location = aeTitleText.Location;
				portText.Width = panelRight.Width - GuiUtilities.HorizontalSpacing * 2;
				portText.Location = new Point(aliasText.Left, aliasText.Bottom + GuiUtilities.VerticalSpacing);
				ResumeLayout();
			}
		}

		private void LoadForm()
		{
			setLRStrings();
			// Save starts disabled; the host enables it later through EnableSaveButton.
			cmdSave.Enabled = false;
			// Step text shows this page as step 1 of 8 in the add and copy flows.
			string stepOfSteps = ZenlaDex.LanguageResources.LR.GetString("LR_STEP_BLAH_OF_BLAH", "1", "8");
			switch (editMode)
			{
			case PrinterDetailsEditMode.EDIT:
				cbPrinterType.Visible = false;
				txtPrinterType2.Visible = true;
				stepLabel.Text = "";
				cmdSave.Visible = true;
				cmdNext.Visible = false;
				LoadEditData();
				break;
			case PrinterDetailsEditMode.ADD:
				txtPrinterType2.Visible = false;
				cbPrinterType.Visible = true;
				stepLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + stepOfSteps;
				cmdNext.Visible = true;
				cmdSave.Visible = false;
				SetupNew();
				break;
			case PrinterDetailsEditMode.COPY:
				txtPrinterType2.Visible = true;
				cbPrinterType.Visible = false;
				stepLabel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_COPYING_PRINTER", sourcePrinterAlias) + " " + stepOfSteps;
				cmdNext.Visible = true;
				cmdSave.Visible = false;
				newPciData = new PrinterConfigInstalledData();
				// newPciData now refers to the same object as pciData, so it already holds the
				// source row; Next then takes the updateCopyData path and edits that row, keeping
				// its type and reference columns.
				newPciData = pciData;
				LoadEditData();
				break;
			}
		}

		/// <summary>
		/// Reads only row 0 of each table; the box is checked only when AcceptsColour is exactly
		/// "T".
		/// </summary>
		private void LoadEditData()
		{
			txtPrinterType2.Text = pciData.InstalledPrinterConfig[0].PrinterType_GUI;
			aeTitleText.ConfigValue = pciData.InstalledPrinterConfig[0].Name;
			aliasText.ConfigValue = pciData.InstalledPrinterConfig[0].Alias;
			hostText.ConfigValue = pciData.InstalledPrinterConfig[0].Host;
			portText.ConfigValue = pciData.InstalledPrinterConfig[0].Port.ToString();
			acceptsColorCheckBox.Checked = pciData.AcceptsColour[0].AcceptsColour == "T";
		}

		private void SetupNew()
		{
			newPciData = new PrinterConfigInstalledData();
			aeTitleText.ConfigValue = "";
			aliasText.ConfigValue = "";
			hostText.ConfigValue = "";
			portText.ConfigValue = "104";
			acceptsColorCheckBox.Checked = false;
			// The combo is bound once; later ADD loads keep the existing binding and its
			// selection.
			if (cbPrinterType.DataSource == null)
			{
				cbPrinterType.DataSource = pcsData.AvailablePrinterData;
				// The combo shows the GUI name of each supported type and holds the DB value,
				// while Next reads both through SelectedIndex.
				cbPrinterType.DisplayMember = "PrinterType_GUI";
				cbPrinterType.ValueMember = "PrinterType_DB";
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void ShutDown()
		{
			try
			{
				// Cleared first so any layout pass during teardown skips fixLayout.
				initialized = false;
				// Every handler wired in InitializeComponent is detached before its control is
				// disposed and the field set to null.
				if (cmdCancel != null)
				{
					cmdCancel.Click -= cmdCancel_Click;
				}
				if (cmdNext != null)
				{
					cmdNext.Click -= cmdNext_Click;
				}
				if (cmdSave != null)
				{
					cmdSave.Click -= cmdSave_Click;
				}
				if (aeTitleText != null)
				{
					aeTitleText.configValueChangedEvent -= generalText_configValueChangedEvent;
				}
				if (aliasText != null)
				{
					aliasText.configValueChangedEvent -= generalText_configValueChangedEvent;
					aliasText.configTextBoxEnter -= aliasText_enteredEvent;
				}
				if (hostText != null)
				{
					hostText.configValueChangedEvent -= generalText_configValueChangedEvent;
				}
				if (portText != null)
				{
					portText.configValueChangedEvent -= generalText_configValueChangedEvent;
				}
				if (acceptsColorCheckBox != null)
				{
					acceptsColorCheckBox.CheckedChanged -= acceptsColorCheckBox_CheckedChanged;
				}
				if (aeTitleText != null)
				{
					aeTitleText.Dispose();
				}
				if (aliasText != null)
				{
					aliasText.Dispose();
				}
				if (hostText != null)
				{
					hostText.Dispose();
				}
				if (portText != null)
				{
					portText.Dispose();
				}
				if (acceptsColorCheckBox != null)
				{
					acceptsColorCheckBox.Dispose();
				}
				if (txtPrinterType2 != null)
				{
					txtPrinterType2.Dispose();
				}
				if (cbPrinterType != null)
				{
					cbPrinterType.Dispose();
				}
				aeTitleText = null;
				aliasText = null;
				hostText = null;
				portText = null;
				acceptsColorCheckBox = null;
				txtPrinterType2 = null;
				cbPrinterType = null;
				pciData = null;
				pcsData = null;
				installedPrinterList_forVer = null;
				newPciData = null;
				base.ShutDown();
			}
			catch (Exception e)
			{
				// Any failure during teardown goes to the shared shutdown handler instead of
				// escaping.
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}

		private void InitializeComponent()
		{
			this.stepLabel = new System.Windows.Forms.Label();
			this.lblPrinterType = new System.Windows.Forms.Label();
			this.txtPrinterType2 = new System.Windows.Forms.TextBox();
			this.cbPrinterType = new System.Windows.Forms.ComboBox();
			this.aeTitleText = new ZenlaDex.ConfigArea.ConfigTextItem();
			this.aliasText = new ZenlaDex.ConfigArea.ConfigTextItem();
			this.hostText = new ZenlaDex.ConfigArea.ConfigTextItem();
			this.portText = new ZenlaDex.ConfigArea.ConfigTextItem();
			this.acceptsColorCheckBox = new System.Windows.Forms.CheckBox();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			base.SuspendLayout();
			this.panelLeft.Controls.Add(this.aeTitleText);
			this.panelLeft.Controls.Add(this.hostText);
			this.panelLeft.Controls.Add(this.txtPrinterType2);
			this.panelLeft.Controls.Add(this.cbPrinterType);
			this.panelLeft.Controls.Add(this.lblPrinterType);
			this.panelLeft.Controls.Add(this.acceptsColorCheckBox);
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(411, 477);
			this.panelRight.Controls.Add(this.aliasText);
			this.panelRight.Controls.Add(this.portText);
			this.panelRight.Location = new System.Drawing.Point(411, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(411, 477);
			this.cmdCancel.Location = new System.Drawing.Point(737, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
			this.cmdNext.Location = new System.Drawing.Point(657, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new System.EventHandler(cmdNext_Click);
			this.cmdBack.Location = new System.Drawing.Point(577, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdSave.Location = new System.Drawing.Point(657, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new System.EventHandler(cmdSave_Click);
			this.cmdFinish.Location = new System.Drawing.Point(657, 488);
			this.cmdFinish.Name = "cmdFinish";
			this.stepLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.stepLabel.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.stepLabel.ForeColor = System.Drawing.Color.Silver;
			this.stepLabel.Location = new System.Drawing.Point(8, 72);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new System.Drawing.Size(397, 22);
			this.stepLabel.TabIndex = 10;
			this.stepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPrinterType.Location = new System.Drawing.Point(80, 312);
			this.lblPrinterType.Name = "lblPrinterType";
			this.lblPrinterType.TabIndex = 11;
			this.txtPrinterType2.Location = new System.Drawing.Point(136, 16);
			this.txtPrinterType2.Name = "txtPrinterType2";
			this.txtPrinterType2.Size = new System.Drawing.Size(48, 22);
			this.txtPrinterType2.TabIndex = 12;
			this.txtPrinterType2.Text = "";
			this.txtPrinterType2.ReadOnly = true;
			this.txtPrinterType2.Enabled = false;
			this.cbPrinterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPrinterType.Location = new System.Drawing.Point(224, 24);
			this.cbPrinterType.Name = "cbPrinterType";
			this.cbPrinterType.Size = new System.Drawing.Size(128, 22);
			this.cbPrinterType.TabIndex = 0;
			this.aeTitleText.ConfigEnabled = true;
			this.aeTitleText.ConfigMaxLength = 16;
			this.aeTitleText.ConfigNumericOnly = false;
			this.aeTitleText.ConfigReadOnly = false;
			this.aeTitleText.ConfigTitle = "labelTextBox";
			this.aeTitleText.ConfigToolTipText = "";
			this.aeTitleText.ConfigValue = "";
			this.aeTitleText.Location = new System.Drawing.Point(8, 136);
			this.aeTitleText.Name = "aeTitleText";
			this.aeTitleText.PasswordChar = '\0';
			this.aeTitleText.Size = new System.Drawing.Size(383, 33);
			this.aeTitleText.TabIndex = 1;
			this.aeTitleText.TextBoxEnabled = true;
			this.aeTitleText.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigTextItem.ConfigValueChangedEvent(generalText_configValueChangedEvent);
			this.aliasText.ConfigEnabled = true;
			this.aliasText.ConfigMaxLength = 64;
			this.aliasText.ConfigNumericOnly = false;
			this.aliasText.ConfigReadOnly = false;
			this.aliasText.ConfigTitle = "labelTextBox";
			this.aliasText.ConfigToolTipText = "";
			this.aliasText.ConfigValue = "";
			this.aliasText.Location = new System.Drawing.Point(8, 112);
			this.aliasText.Name = "aliasText";
			this.aliasText.PasswordChar = '\0';
			this.aliasText.Size = new System.Drawing.Size(397, 33);
			this.aliasText.TabIndex = 3;
			this.aliasText.TextBoxEnabled = true;
			this.aliasText.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigTextItem.ConfigValueChangedEvent(generalText_configValueChangedEvent);
			this.aliasText.configTextBoxEnter += new ZenlaDex.ConfigArea.ConfigTextItem.ConfigTextBoxEnter(aliasText_enteredEvent);
			this.hostText.ConfigEnabled = true;
			this.hostText.ConfigMaxLength = 64;
			this.hostText.ConfigNumericOnly = false;
			this.hostText.ConfigReadOnly = false;
			this.hostText.ConfigTitle = "labelTextBox";
			this.hostText.ConfigToolTipText = "";
			this.hostText.ConfigValue = "";
			this.hostText.Location = new System.Drawing.Point(0, 200);
			this.hostText.Name = "hostText";
			this.hostText.PasswordChar = '\0';
			this.hostText.Size = new System.Drawing.Size(383, 33);
			this.hostText.TabIndex = 2;
			this.hostText.TextBoxEnabled = true;
			this.hostText.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigTextItem.ConfigValueChangedEvent(generalText_configValueChangedEvent);
			this.portText.ConfigEnabled = true;
			this.portText.ConfigMaxLength = 5;
			this.portText.ConfigNumericOnly = true;
			this.portText.ConfigReadOnly = false;
			this.portText.ConfigTitle = "labelTextBox";
			this.portText.ConfigToolTipText = "";
			this.portText.ConfigValue = "configTextBox";
			this.portText.Location = new System.Drawing.Point(8, 176);
			this.portText.Name = "portText";
			this.portText.PasswordChar = '\0';
			this.portText.Size = new System.Drawing.Size(397, 33);
			this.portText.TabIndex = 4;
			this.portText.TextBoxEnabled = true;
			this.portText.configValueChangedEvent += new ZenlaDex.ConfigArea.ConfigTextItem.ConfigValueChangedEvent(generalText_configValueChangedEvent);
			this.acceptsColorCheckBox.Location = new System.Drawing.Point(16, 272);
			this.acceptsColorCheckBox.Name = "acceptsColorCheckBox";
			this.acceptsColorCheckBox.Size = new System.Drawing.Size(200, 24);
			this.acceptsColorCheckBox.TabIndex = 5;
			this.acceptsColorCheckBox.CheckedChanged += new System.EventHandler(acceptsColorCheckBox_CheckedChanged);
			base.Name = "PrinterDetailsMainPageView";
			base.Size = new System.Drawing.Size(822, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// On entering an empty alias, the AE title is offered as its default; an alias already
		/// typed is never overwritten.
		/// </summary>
		private void aliasText_enteredEvent(object sender)
		{
			if (aliasText.ConfigValue == "" && aeTitleText.ConfigValue != "")
			{
				aliasText.ConfigValue = aeTitleText.ConfigValue;
			}
		}

		/// <summary>
		/// Checks fields in order: AE title, alias, host, port. A duplicate title or alias, or an
		/// invalid port, returns false at once with only its own message; empty fields are
		/// collected and reported together in one dialog at the end.
		/// </summary>
		private bool validateFields(bool showMessage)
		{
			string prompt = ZenlaDex.LanguageResources.LR.GetString("LR_ENTER_REQUIRED_VALUES") + "\n\n";
			string missingValues = "";
			if (aeTitleText.ConfigValue == "")
			{
				missingValues = missingValues + ZenlaDex.LanguageResources.LR.GetString("LR_AE_TITLE") + " \n";
			}
			else
			{
				// Single quotes are stripped and written back to the control before the value is
				// placed inside the quoted filter expression.
				aeTitleText.ConfigValue = aeTitleText.ConfigValue.Replace("'", "");
				if (editMode == PrinterDetailsEditMode.ADD)
				{
					DataRow[] sameTitleRows = pciData.InstalledPrinterConfig.Select("Name = '" + aeTitleText.ConfigValue + "'");
					if (sameTitleRows.Length > 0)
					{
						showAEErrorMsg(showMessage);
						return false;
					}
				}
				else
				{
					// Outside ADD mode the first matching row is allowed when its AeRef equals row
					// 0's AeRef. Example: editing a printer with AeRef 7 named X finds its own row
					// and passes, but a row with AeRef 9 named X fails.
					DataRow[] sameTitleRows = installedPrinterList_forVer.InstalledPrinterConfig.Select(string.Format("Name = '{0}'", aeTitleText.ConfigValue));
					if (sameTitleRows.Length > 0 && (long)sameTitleRows[0]["AeRef"] != pciData.InstalledPrinterConfig[0].AeRef)
					{
						showAEErrorMsg(showMessage);
						return false;
					}
				}
			}
			if (aliasText.ConfigValue == "")
			{
				missingValues = missingValues + ZenlaDex.LanguageResources.LR.GetString("LR_ALIAS") + " \n";
			}
			else
			{
				aliasText.ConfigValue = aliasText.ConfigValue.Replace("'", "");
				if (editMode == PrinterDetailsEditMode.ADD)
				{
					DataRow[] sameAliasRows = pciData.InstalledPrinterConfig.Select("Alias = '" + aliasText.ConfigValue + "'");
					if (sameAliasRows.Length > 0)
					{
						showAliasErrorMsg(showMessage);
						return false;
					}
				}
				else
				{
					DataRow[] sameAliasRows = installedPrinterList_forVer.InstalledPrinterConfig.Select(string.Format("Alias = '{0}'", aliasText.ConfigValue));
					if (sameAliasRows.Length > 0 && (long)sameAliasRows[0]["AeRef"] != pciData.InstalledPrinterConfig[0].AeRef)
					{
						showAliasErrorMsg(showMessage);
						return false;
					}
				}
			}
			if (hostText.ConfigValue == "")
			{
				missingValues = missingValues + ZenlaDex.LanguageResources.LR.GetString("LR_HOST_NAME") + " \n";
			}
			if (portText.ConfigValue == "")
			{
				// Port is the last possible entry, so it is added without a trailing newline.
				missingValues += ZenlaDex.LanguageResources.LR.GetString("LR_PORT");
			}
			else if (!Utilities.IsValidPort(portText.ConfigValue))
			{
				showPortErrorMsg(showMessage);
				return false;
			}
			if (missingValues != "")
			{
				if (showMessage)
				{
					GenericDialog.Show(this, prompt + missingValues, ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_MISSING_VALUES"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
				}
				return false;
			}
			return true;
		}

		private void showAEErrorMsg(bool showMessage)
		{
			if (showMessage)
			{
				string text = ZenlaDex.LanguageResources.LR.GetString("LR_AE_TITLE_ALREADY_EXISTS", "") + "\n" + ZenlaDex.LanguageResources.LR.GetString("LR_ENTER_UNIQUE_AE_TITLE");
				GenericDialog.Show(this, text, ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_NON_UNIQUE_AE_TITLE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void showAliasErrorMsg(bool showMessage)
		{
			if (showMessage)
			{
				string text = ZenlaDex.LanguageResources.LR.GetString("LR_ENTER_UNIQUE_ALIAS");
				GenericDialog.Show(this, text, ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_NON_UNIQUE_ALIAS"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void showPortErrorMsg(bool showMessage)
		{
			if (showMessage)
			{
				string text = ZenlaDex.LanguageResources.LR.GetString("LR_ENTER_VALID_PORT_VALUE");
				GenericDialog.Show(this, text, ZenlaDex.LanguageResources.LR.GetString("LR_ERROR_INVALID_VALUE"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Writes into pciData only in EDIT mode, changing a column only when the control differs.
		/// Port conversion relies on validateFields having accepted the text.
		/// </summary>
		private void gatherChanges()
		{
			if (editMode == PrinterDetailsEditMode.EDIT)
			{
				if (pciData.InstalledPrinterConfig != null && pciData.InstalledPrinterConfig[0].Alias != aliasText.ConfigValue)
				{
					pciData.InstalledPrinterConfig[0].Alias = aliasText.ConfigValue;
				}
				if (pciData.InstalledPrinterConfig != null && pciData.InstalledPrinterConfig[0].Name != aeTitleText.ConfigValue)
				{
					pciData.InstalledPrinterConfig[0].Name = aeTitleText.ConfigValue;
				}
				if (pciData.InstalledPrinterConfig != null && pciData.InstalledPrinterConfig[0].Host != hostText.ConfigValue)
				{
					pciData.InstalledPrinterConfig[0].Host = hostText.ConfigValue;
				}
				if (pciData.InstalledPrinterConfig != null && pciData.InstalledPrinterConfig[0].Port != Convert.ToInt32(portText.ConfigValue))
				{
					pciData.InstalledPrinterConfig[0].Port = Convert.ToInt32(portText.ConfigValue);
				}
				if (acceptsColorCheckBox.Checked)
				{
					if (pciData.AcceptsColour != null && pciData.AcceptsColour[0].AcceptsColour != "T")
					{
						pciData.AcceptsColour[0].AcceptsColour = "T";
					}
				}
				else if (pciData.AcceptsColour != null && pciData.AcceptsColour[0].AcceptsColour != "F")
				{
					pciData.AcceptsColour[0].AcceptsColour = "F";
				}
			}
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			if (cancelButtonEvent != null)
			{
				cancelButtonEvent(sender);
			}
		}

		/// <summary>
		/// Passes the alias flag from the last change check and the current alias; any exception
		/// from the handler is logged and shown as a save failure.
		/// </summary>
		private void cmdSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (saveButtonEvent != null)
				{
					saveButtonEvent(sender, aliasChanged, aliasText.ConfigValue);
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "could not save printer details", true);
				ExceptionLogger.DisplayGenericExceptionError(ex, ZenlaDex.LanguageResources.LR.GetString("LR_SAVE_FAILED_TITLE"));
			}
		}

		public void EnableSaveButton(bool enabled)
		{
			cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Validates silently first; on failure raises tabFocusEvent with 0 to bring this page
		/// forward, then validates again to show the messages and returns null. On success it
		/// applies the edits to pciData and returns that same object.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			if (!validateFields(false))
			{
				if (tabFocusEvent != null)
				{
					tabFocusEvent(this, 0);
				}
				validateFields(true);
				return null;
			}
			gatherChanges();
			return pciData;
		}

		/// <summary>
		/// Recomputes the modified state from scratch on every change, so setting a field back to
		/// its stored value raises false and clears the label.
		/// </summary>
		private void generalText_configValueChangedEvent(object sender)
		{
			if (loadingData || editMode == PrinterDetailsEditMode.ADD)
			{
				return;
			}
			bool modified = false;
			bool aliasModified = false;
			if (pciData.InstalledPrinterConfig[0].Alias != aliasText.ConfigValue)
			{
				modified = true;
				aliasModified = true;
			}
			if (pciData.InstalledPrinterConfig[0].Name != aeTitleText.ConfigValue)
			{
				modified = true;
			}
			if (pciData.InstalledPrinterConfig[0].Host != hostText.ConfigValue)
			{
				modified = true;
			}
			// Both branches compare the stored port's text with the control. Example: stored 104
			// against "104" is unchanged, against "" or "0104" it is modified.
			if (portText.ConfigValue != "")
			{
				int port = pciData.InstalledPrinterConfig[0].Port;
				if (port.ToString() != portText.ConfigValue)
				{
					modified = true;
				}
			}
			else if (pciData.InstalledPrinterConfig[0].Port.ToString() != portText.ConfigValue)
			{
				modified = true;
			}
			if (acceptsColorCheckBox.CheckState == CheckState.Checked)
			{
				if (pciData.AcceptsColour[0].AcceptsColour != "T")
				{
					modified = true;
				}
			}
			else if (pciData.AcceptsColour[0].AcceptsColour != "F")
			{
				modified = true;
			}
			if (modified)
			{
				if (dataModifiedEvent != null)
				{
					dataModifiedEvent(this, displayModifiedLabel: true);
				}
			}
			else if (dataModifiedEvent != null)
			{
				dataModifiedEvent(this, displayModifiedLabel: false);
			}
			// Updated even when nothing else changed, so Save always reports the alias state of
			// the latest edit.
			aliasChanged = aliasModified;
		}

		private void acceptsColorCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The check box is routed through the same comparison as the text fields.
			generalText_configValueChangedEvent(sender);
		}

		/// <summary>
		/// Validates with messages shown. An empty newPciData, as on the first Next in ADD mode,
		/// gets a new row; otherwise the existing row 0 is updated for COPY or ADD.
		/// </summary>
		private void cmdNext_Click(object sender, EventArgs e)
		{
			if (!validateFields(true))
			{
				return;
			}
			if (newPciData.InstalledPrinterConfig.Rows.Count == 0)
			{
				gatherNewData();
			}
			else
			{
				switch (editMode)
				{
				case PrinterDetailsEditMode.COPY:
					updateCopyData();
					break;
				case PrinterDetailsEditMode.ADD:
					updateNewData();
					break;
				}
			}
			string printerType = newPciData.InstalledPrinterConfig[0].PrinterType_GUI;
			// Accepting the changes marks every row of newPciData unchanged before it is handed to
			// the next step.
			newPciData.AcceptChanges();
			try
			{
				if (nextButtonEvent != null)
				{
					nextButtonEvent(sender, printerType, newPciData);
				}
			}
			catch (WizardStopException ex)
			{
				log.Debug("cmdNext_Click: Exception encountered. Attempting to cancel", ex);
				if (cancelButtonEvent != null)
				{
					cancelButtonEvent(sender);
				}
			}
		}

		/// <summary>
		/// Leaves each table holding exactly one row built from the controls, with -1 in the AeRef
		/// and ServiceRef columns.
		/// </summary>
		private void gatherNewData()
		{
			if (newPciData.InstalledPrinterConfig.Rows.Count >= 1)
			{
				newPciData.InstalledPrinterConfig.Rows.Clear();
			}
			DataRow dataRow = newPciData.InstalledPrinterConfig.NewInstalledPrinterConfigRow();
			dataRow["AeRef"] = -1;
			dataRow["ServiceRef"] = -1;
			// SelectedIndex indexes AvailablePrinterData directly, which matches because the combo
			// is bound to that same table in SetupNew.
			dataRow["PrinterType_DB"] = pcsData.AvailablePrinterData[cbPrinterType.SelectedIndex].PrinterType_DB;
			dataRow["PrinterType_GUI"] = pcsData.AvailablePrinterData[cbPrinterType.SelectedIndex].PrinterType_GUI;
			dataRow["CanPrint"] = "T";
			dataRow["Name"] = aeTitleText.ConfigValue;
			dataRow["Alias"] = aliasText.ConfigValue;
			dataRow["Host"] = hostText.ConfigValue;
			// The port goes into the row as the validated text, not as a converted integer.
			dataRow["Port"] = portText.ConfigValue;
			newPciData.InstalledPrinterConfig.Rows.Add(dataRow);
			dataRow = newPciData.AcceptsColour.NewAcceptsColourRow();
			dataRow["AeRef"] = -1;
			dataRow["AcceptsColour"] = ((!acceptsColorCheckBox.Checked) ? "F" : "T");
			// The colour row is created before the table is cleared; clearing first keeps the
			// table at one row when Next builds the data again.
			if (newPciData.AcceptsColour.Rows.Count >= 1)
			{
				newPciData.AcceptsColour.Rows.Clear();
			}
			newPciData.AcceptsColour.Rows.Add(dataRow);
		}

		/// <summary>
		/// Used in ADD mode when newPciData already has a row, for example after
		/// LoadFromBackButton; the type is read again from the combo along with the other fields.
		/// </summary>
		private void updateNewData()
		{
			newPciData.InstalledPrinterConfig[0].PrinterType_DB = pcsData.AvailablePrinterData[cbPrinterType.SelectedIndex].PrinterType_DB;
			newPciData.InstalledPrinterConfig[0].PrinterType_GUI = pcsData.AvailablePrinterData[cbPrinterType.SelectedIndex].PrinterType_GUI;
			newPciData.InstalledPrinterConfig[0].Name = aeTitleText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Alias = aliasText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Host = hostText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Port = Convert.ToInt32(portText.ConfigValue);
			newPciData.AcceptsColour[0].AcceptsColour = (acceptsColorCheckBox.Checked ? "T" : "F");
		}

		/// <summary>
		/// COPY mode leaves type and reference columns as they were in the copied row, since the
		/// type control is read-only there.
		/// </summary>
		private void updateCopyData()
		{
			newPciData.InstalledPrinterConfig[0].Name = aeTitleText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Alias = aliasText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Host = hostText.ConfigValue;
			newPciData.InstalledPrinterConfig[0].Port = Convert.ToInt32(portText.ConfigValue);
			newPciData.AcceptsColour[0].AcceptsColour = (acceptsColorCheckBox.Checked ? "T" : "F");
		}

		/// <summary>
		/// Replaces the working set with the one returned from a later step, so the next Next
		/// updates its row 0 instead of building a new one when that set has rows.
		/// </summary>
		public void LoadFromBackButton(PrinterConfigInstalledData printerConfigInstalledData)
		{
			newPciData = printerConfigInstalledData;
		}
	}
}
