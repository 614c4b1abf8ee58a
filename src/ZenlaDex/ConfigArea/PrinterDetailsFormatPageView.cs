/*
 * A wizard/edit page that lets the user choose, for each modality, which print formats a printer
 * offers. LoadPrinterData takes the installed and supported data sets and reconciles the installed
 * SelectedFormatsAndModalities table against every supported format-and-modality pair. It then
 * fills the modality combo, and a checked list shows the formats of the chosen modality. Check
 * changes raise dataModifiedEvent, and leaving the list writes the check states back into the
 * table's Selected column as "T" or "F". Next and Back commit the table and hand it to
 * subscribers. The loadingData flag keeps the handlers quiet while the code fills the controls.
 */
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using log4net;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
namespace ZenlaDex.ConfigArea
{
	public class PrinterDetailsFormatPageView : BasicConfigDetailsPageView
	{
		public delegate void CancelButtonEvent(object sender);

		public delegate void NextButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

		public delegate void BackButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);

		public delegate void SaveButtonEvent(object sender);

		public delegate void DataModifiedEvent(object sender, bool displayModifiedLabel);

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterDetailsFormatPageView");

		private PrinterDetailsFormatPageView.CancelButtonEvent cancelButtonEventHandlers;

		private PrinterDetailsFormatPageView.NextButtonEvent nextButtonEventHandlers;

		private PrinterDetailsFormatPageView.BackButtonEvent backButtonEventHandlers;

		private PrinterDetailsFormatPageView.SaveButtonEvent saveButtonEventHandlers;

		private PrinterDetailsFormatPageView.DataModifiedEvent dataModifiedEventHandlers;

		private bool initialized;

		private Label stepLabel;

		private Label lblFormat;

		private CheckedListBox lbFormat;

		private ConfigComboBox cboModality;

		private PrinterDetailsEditMode editMode;

		private bool loadingData;

		private string sourcePrinterAlias;

		private bool loadedWithChanges;

		private PrinterConfigInstalledData pciData;

		private PrinterConfigSupportedData pcsData;

		private Container components = null;

		/// <summary>
		/// Each of the five event accessors adds or removes a handler without a lock. It reads the
		/// current delegate, builds the combined or reduced delegate and swaps it in with
		/// CompareExchange, retrying if another thread replaced the field in between, so no
		/// concurrent add or remove is lost.
		/// </summary>
		public event PrinterDetailsFormatPageView.CancelButtonEvent cancelButtonEvent
		{
			add
			{
				PrinterDetailsFormatPageView.CancelButtonEvent originalDelegates = this.cancelButtonEventHandlers;
				PrinterDetailsFormatPageView.CancelButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.CancelButtonEvent newDelegates = (PrinterDetailsFormatPageView.CancelButtonEvent)Delegate.Combine(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.CancelButtonEvent>(ref this.cancelButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
			remove
			{
				PrinterDetailsFormatPageView.CancelButtonEvent originalDelegates = this.cancelButtonEventHandlers;
				PrinterDetailsFormatPageView.CancelButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.CancelButtonEvent newDelegates = (PrinterDetailsFormatPageView.CancelButtonEvent)Delegate.Remove(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.CancelButtonEvent>(ref this.cancelButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
		}

		public event PrinterDetailsFormatPageView.NextButtonEvent nextButtonEvent
		{
			add
			{
				PrinterDetailsFormatPageView.NextButtonEvent originalDelegates = this.nextButtonEventHandlers;
				PrinterDetailsFormatPageView.NextButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.NextButtonEvent newDelegates = (PrinterDetailsFormatPageView.NextButtonEvent)Delegate.Combine(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.NextButtonEvent>(ref this.nextButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
			remove
			{
				PrinterDetailsFormatPageView.NextButtonEvent originalDelegates = this.nextButtonEventHandlers;
				PrinterDetailsFormatPageView.NextButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.NextButtonEvent newDelegates = (PrinterDetailsFormatPageView.NextButtonEvent)Delegate.Remove(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.NextButtonEvent>(ref this.nextButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
		}

		public event PrinterDetailsFormatPageView.BackButtonEvent backButtonEvent
		{
			add
			{
				PrinterDetailsFormatPageView.BackButtonEvent originalDelegates = this.backButtonEventHandlers;
				PrinterDetailsFormatPageView.BackButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.BackButtonEvent newDelegates = (PrinterDetailsFormatPageView.BackButtonEvent)Delegate.Combine(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.BackButtonEvent>(ref this.backButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
			remove
			{
				PrinterDetailsFormatPageView.BackButtonEvent originalDelegates = this.backButtonEventHandlers;
				PrinterDetailsFormatPageView.BackButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.BackButtonEvent newDelegates = (PrinterDetailsFormatPageView.BackButtonEvent)Delegate.Remove(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.BackButtonEvent>(ref this.backButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
		}

		public event PrinterDetailsFormatPageView.SaveButtonEvent saveButtonEvent
		{
			add
			{
				PrinterDetailsFormatPageView.SaveButtonEvent originalDelegates = this.saveButtonEventHandlers;
				PrinterDetailsFormatPageView.SaveButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.SaveButtonEvent newDelegates = (PrinterDetailsFormatPageView.SaveButtonEvent)Delegate.Combine(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.SaveButtonEvent>(ref this.saveButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
			remove
			{
				PrinterDetailsFormatPageView.SaveButtonEvent originalDelegates = this.saveButtonEventHandlers;
				PrinterDetailsFormatPageView.SaveButtonEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.SaveButtonEvent newDelegates = (PrinterDetailsFormatPageView.SaveButtonEvent)Delegate.Remove(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.SaveButtonEvent>(ref this.saveButtonEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
		}

		public event PrinterDetailsFormatPageView.DataModifiedEvent dataModifiedEvent
		{
			add
			{
				PrinterDetailsFormatPageView.DataModifiedEvent originalDelegates = this.dataModifiedEventHandlers;
				PrinterDetailsFormatPageView.DataModifiedEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.DataModifiedEvent newDelegates = (PrinterDetailsFormatPageView.DataModifiedEvent)Delegate.Combine(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.DataModifiedEvent>(ref this.dataModifiedEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
			remove
			{
				PrinterDetailsFormatPageView.DataModifiedEvent originalDelegates = this.dataModifiedEventHandlers;
				PrinterDetailsFormatPageView.DataModifiedEvent comparandDelegates;
				do
				{
					comparandDelegates = originalDelegates;
					PrinterDetailsFormatPageView.DataModifiedEvent newDelegates = (PrinterDetailsFormatPageView.DataModifiedEvent)Delegate.Remove(comparandDelegates, value);
					originalDelegates = Interlocked.CompareExchange<PrinterDetailsFormatPageView.DataModifiedEvent>(ref this.dataModifiedEventHandlers, newDelegates, comparandDelegates);
				}
				while (originalDelegates != comparandDelegates);
			}
		}

		public PrinterDetailsFormatPageView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Returns false without styling anything if the base setup fails. Otherwise it sets
		/// initialized, and only from then on does fixLayout position the controls.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				PrinterDetailsFormatPageView.log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}
			this.Dock = DockStyle.Fill;
			this.BackColor = GuiColors.ConfigAreaBackground;
			this.stepLabel.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			this.stepLabel.BackColor = GuiColors.ConfigAreaBackground;
			this.stepLabel.Font = GuiFonts.LargeBold(this);
			this.lblFormat.ForeColor = GuiColors.ConfigAreaUserControlLabelColor;
			this.lblFormat.BackColor = GuiColors.ConfigAreaBackground;
			this.lbFormat.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.lbFormat.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
			this.cboModality.BackColor = GuiColors.ConfigAreaBackground;
			this.initialized = true;
			return true;
		}

		/// <summary>
		/// Runs the base layout first so panelLeft and panelRight have their final sizes before
		/// fixLayout sizes the children from them.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();
			this.fixLayout();
		}

		/// <summary>
		/// loadingData stays true for the whole load so ItemCheck and Leave ignore the check states
		/// set by code. The page keeps references to the caller's data objects, so all edits land
		/// in the caller's data set.
		/// </summary>
		public void LoadPrinterData(PrinterConfigDataSets printerConfigDataSets, PrinterDetailsEditMode editModeIn, string sourcePrinterAliasIN)
		{
			this.loadingData = true;
			this.editMode = editModeIn;
			this.sourcePrinterAlias = sourcePrinterAliasIN;
			this.pciData = new PrinterConfigInstalledData();
			this.pciData = printerConfigDataSets.PrinterConfigInstalledEntity.printerConfigInstalledData;
			this.pcsData = new PrinterConfigSupportedData();
			this.pcsData = printerConfigDataSets.PrinterConfigSupportedEntity.printerConfigSupportedData;
			this.LoadForm();
			this.loadingData = false;
		}

		/// <summary>
		/// The host calls this, because LoadForm always starts with Save disabled.
		/// </summary>
		public void EnableSaveButton(bool enabled)
		{
			this.cmdSave.Enabled = enabled;
		}

		/// <summary>
		/// Returns the same installed data object the page edits in place, not a copy.
		/// </summary>
		public PrinterConfigInstalledData ValidateChanges()
		{
			this.gatherChanges();
			return this.pciData;
		}

		/// <summary>
		/// stepLabel gets a placeholder here. LoadForm then replaces it with the step text in ADD
		/// and COPY mode and blanks it in EDIT mode.
		/// </summary>
		private void setLRStrings()
		{
			this.stepLabel.Text = "stepLabel";
			this.lblFormat.Text = LR.GetString("LR_FORMAT");
			this.cboModality.ConfigTitle = LR.GetString("LR_MODALITY") + ":";
		}

		/// <summary>
		/// Does nothing until Initialize has run or after ShutDown has cleared initialized. It
		/// stacks the step label and the modality combo in the left panel, aligns the format label
		/// with the combo in the right panel and lets the list fill the rest. Example with spacings
		/// of 8, a label height of 22 and a format label of 18: the step label spans 8 to 30 and
		/// the combo and format label start at 38. The list then starts at 56 and, in a 477-high
		/// panel, is 477 - 56 - 8 = 413 high.
		/// </summary>
		private void fixLayout()
		{
			if (!this.initialized)
			{
				return;
			}
			base.SuspendLayout();
			this.stepLabel.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
			this.stepLabel.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			this.stepLabel.Height = GuiUtilities.ControlHeight(this.stepLabel);
			this.cboModality.Location = new Point(GuiUtilities.HorizontalSpacing, this.stepLabel.Bottom + GuiUtilities.VerticalSpacing);
			this.cboModality.Width = this.panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
			this.lblFormat.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing + this.stepLabel.Bottom);
			this.lblFormat.Width = this.panelRight.Width - GuiUtilities.HorizontalSpacing * 2;
			this.lblFormat.Height = GuiUtilities.ControlHeight(this.lblFormat);
			this.lbFormat.Location = new Point(this.lblFormat.Left, this.lblFormat.Bottom);
			this.lbFormat.Size = new Size(this.panelRight.Width - GuiUtilities.HorizontalSpacing * 2, this.panelRight.Height - this.lbFormat.Top - GuiUtilities.VerticalSpacing);
			base.ResumeLayout();
		}

		/// <summary>
		/// Every mode calls UpdateForEdit before LoadData, so the combo and list are built from the
		/// reconciled table. cmdNext, cmdSave and cmdFinish share one location, so the visibility
		/// switch decides which of them shows.
		/// </summary>
		private void LoadForm()
		{
			this.cmdSave.Enabled = false;
			this.setLRStrings();
			string stepOfSteps = LR.GetString("LR_STEP_BLAH_OF_BLAH", "4", "8");
			switch (this.editMode)
			{
			case PrinterDetailsEditMode.EDIT:
				this.stepLabel.Text = "";
				this.cmdSave.Visible = true;
				this.cmdNext.Visible = false;
				this.cmdBack.Visible = false;
				this.UpdateForEdit();
				break;
			case PrinterDetailsEditMode.ADD:
				this.stepLabel.Text = LR.GetString("LR_ADDING_A_NEW_PRINTER") + " " + stepOfSteps;
				this.cmdNext.Visible = true;
				this.cmdBack.Visible = true;
				this.cmdSave.Visible = false;
				this.UpdateForEdit();
				break;
			case PrinterDetailsEditMode.COPY:
				this.stepLabel.Text = LR.GetString("LR_COPYING_PRINTER", this.sourcePrinterAlias) + " " + stepOfSteps;
				this.cmdNext.Visible = true;
				this.cmdSave.Visible = false;
				this.UpdateForEdit();
				break;
			}
			// Reset before LoadData so only rows found now count. If loading found added or
			// deleted rows, subscribers are told at once that the data is modified.
			this.loadedWithChanges = false;
			this.LoadData();
			if (this.loadedWithChanges && this.dataModifiedEventHandlers != null)
			{
				this.dataModifiedEventHandlers(this, true);
			}
		}

		/// <summary>
		/// Collects the distinct modalities in first-seen order, skipping deleted rows.
		/// </summary>
		private void LoadData()
		{
			ArrayList modalities = new ArrayList();
			foreach (PrinterConfigInstalledData.SelectedFormatsAndModalitiesRow selectedFormatsAndModalitiesRow in this.pciData.SelectedFormatsAndModalities.Rows)
			{
				// A deleted row's current values can't be read, so RowState is checked before
				// Modality is touched.
				if (selectedFormatsAndModalitiesRow.RowState != DataRowState.Deleted)
				{
					if (!modalities.Contains(selectedFormatsAndModalitiesRow.Modality))
					{
						modalities.Add(selectedFormatsAndModalitiesRow.Modality);
						// Rows imported by UpdateForEdit come from a table filled with Rows.Add,
						// so they arrive in Added state and mark the load as changed.
						if (selectedFormatsAndModalitiesRow.RowState == DataRowState.Added)
						{
							this.loadedWithChanges = true;
						}
					}
				}
				else
				{
					this.loadedWithChanges = true;
				}
			}
			// After the combo is bound, LoadFocus fills the format list for whatever value the
			// combo now holds.
			this.cboModality.DataSource = modalities;
			this.cboModality.SelectedItem = 0;
			this.LoadFocus();
		}

		/// <summary>
		/// Fills the checked list with the formats of the selected modality, in the order Select
		/// returns the rows, checking each row whose Selected is "T". The filtered Select leaves
		/// out deleted rows. If the modality has no rows, the list stays empty.
		/// </summary>
		private void LoadFocus()
		{
			DataTable dataTable = this.pciData.SelectedFormatsAndModalities.Clone();
			dataTable.Clear();
			this.lbFormat.Items.Clear();
			DataRow[] modalityRows = this.pciData.SelectedFormatsAndModalities.Select("Modality ='" + (string)this.cboModality.SelectedValue + "'");
			foreach (DataRow dataRow in modalityRows)
			{
				DataRow copiedRow = dataTable.NewRow();
				copiedRow.ItemArray = dataRow.ItemArray;
				dataTable.Rows.Add(copiedRow);
			}
			if (modalityRows.Length != 0)
			{
				// Adding items with a check state can raise ItemCheck, which the flag makes
				// lbFormat_ItemCheck ignore.
				this.loadingData = true;
				this.lbFormat.Items.Clear();
				foreach (DataRow dataRow in modalityRows)
				{
					if (dataRow["Selected"].ToString() == "T")
					{
						this.lbFormat.Items.Add(dataRow["Format_GUI"].ToString(), true);
					}
					else
					{
						this.lbFormat.Items.Add(dataRow["Format_GUI"].ToString(), false);
					}
				}
				this.loadingData = false;
			}
		}

		/// <summary>
		/// Brings the installed table in line with the full listing in two passes.
		/// </summary>
		private void UpdateForEdit()
		{
			DataTable fullFormatListing = this.GetFullFormatListing();
			if (fullFormatListing == null)
			{
				PrinterDetailsFormatPageView.log.Error("UpdateForEdit : Unable to aquire default listing of Formats / Modalities.");
			}
			// First pass: any modality-and-format pair in the listing that the printer lacks is
			// imported with the listing's default Selected value. Pairs it already has keep their
			// own Selected.
			foreach (DataRow dataRow in fullFormatListing.Rows)
			{
				DataRow[] rows = this.pciData.SelectedFormatsAndModalities.Select("Modality = '" + dataRow["Modality"] + "' and Format_DB = '" + dataRow["Format_DB"] + "'");
				if (rows.Length == 0)
				{
					this.pciData.SelectedFormatsAndModalities.ImportRow(dataRow);
				}
			}
			// Second pass: installed rows whose pair is not in the listing are marked deleted.
			// LoadData then skips them and reports the load as changed.
			foreach (PrinterConfigInstalledData.SelectedFormatsAndModalitiesRow selectedFormatsAndModalitiesRow in this.pciData.SelectedFormatsAndModalities.Rows)
			{
				DataRow[] rows2 = fullFormatListing.Select("Modality = '" + selectedFormatsAndModalitiesRow["Modality"] + "' and Format_DB = '" + selectedFormatsAndModalitiesRow["Format_DB"] + "'");
				if (rows2.Length == 0)
				{
					Console.Write("Removing : " + selectedFormatsAndModalitiesRow["Modality"]);
					selectedFormatsAndModalitiesRow.Delete();
				}
			}
		}

		/// <summary>
		/// Builds one row for every available modality combined with every distinct supported
		/// format name. For example, 2 modalities and 3 formats give 6 rows. Each row takes the
		/// AeRef of the first installed printer config row, so that table must have at least one
		/// row, and gets -1 as SelectedRef.
		/// </summary>
		private DataTable GetFullFormatListing()
		{
			ArrayList formatNames = new ArrayList();
			foreach (PrinterConfigSupportedData.SupportedFormatsForFilmSizesRow supportedFormatsForFilmSizesRow in this.pcsData.SupportedFormatsForFilmSizes.Rows)
			{
				if (!formatNames.Contains(supportedFormatsForFilmSizesRow.FormatName_DB))
				{
					formatNames.Add(supportedFormatsForFilmSizesRow.FormatName_DB);
				}
			}
			DataTable dataTable = this.pciData.SelectedFormatsAndModalities.Clone();
			dataTable.Clear();
			foreach (PrinterConfigSupportedData.AvailableModalitiesAndStationsRow availableModalitiesAndStationsRow in this.pcsData.AvailableModalitiesAndStations.Rows)
			{
				for (int k = 0; k < formatNames.Count; k++)
				{
					DataRow dataRow = dataTable.NewRow();
					dataRow["AeRef"] = this.pciData.InstalledPrinterConfig[0].AeRef;
					dataRow["SelectedRef"] = -1;
					dataRow["Format_DB"] = formatNames[k];
					dataRow["Modality"] = availableModalitiesAndStationsRow.Name;
					dataRow["Selected"] = "F";
					// If the supported table has rows for this modality, only an exact
					// modality-and-format match changes Selected from "F". If it has none, the
					// 'DEFAULT' modality row for the format supplies the value. For example, a
					// modality with no rows of its own and a DEFAULT row marked "T" for a format
					// gets "T".
					DataRow[] matchingRows = this.pcsData.SupportedFormatsAndModalities.Select("Modality_DB = '" + dataRow["Modality"] + "'");
					if (matchingRows.Length != 0)
					{
						matchingRows = this.pcsData.SupportedFormatsAndModalities.Select("Modality_DB = '" + dataRow["Modality"] + "' and Format_DB = '" + dataRow["Format_DB"] + "'");
						if (matchingRows.Length != 0)
						{
							dataRow["Selected"] = matchingRows[0]["Selected"].ToString();
						}
					}
					else
					{
						matchingRows = this.pcsData.SupportedFormatsAndModalities.Select("Modality_DB = 'DEFAULT' and Format_DB = '" + dataRow["Format_DB"] + "'");
						if (matchingRows.Length != 0)
						{
							dataRow["Selected"] = matchingRows[0]["Selected"].ToString();
						}
						else
						{
							dataRow["Selected"] = "F";
						}
					}
					// The format names come from this same table, so a match is found and
					// Format_GUI takes the display name from the first row with that name.
					matchingRows = this.pcsData.SupportedFormatsForFilmSizes.Select("FormatName_DB = '" + dataRow["Format_DB"] + "'");
					if (matchingRows.Length != 0)
					{
						dataRow["Format_GUI"] = matchingRows[0]["FormatName_GUI"].ToString();
					}
					dataTable.Rows.Add(dataRow);
				}
			}
			return dataTable;
		}

		private void gatherChanges()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Clears initialized first so layout passes during teardown do nothing. Handlers are
		/// unhooked before the controls are disposed and the data references are nulled, so no
		/// handler runs against null data. Any exception goes to ConfigAreaHelper instead of
		/// propagating.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				this.initialized = false;
				if (this.cmdCancel != null)
				{
					this.cmdCancel.Click -= new EventHandler(this.cmdCancel_Click);
				}
				if (this.cmdNext != null)
				{
					this.cmdNext.Click -= new EventHandler(this.cmdNext_Click);
				}
				if (this.cmdBack != null)
				{
					this.cmdBack.Click -= new EventHandler(this.cmdBack_Click);
				}
				if (this.cmdSave != null)
				{
					this.cmdSave.Click -= new EventHandler(this.cmdSave_Click);
				}
				if (this.lbFormat != null)
				{
					this.lbFormat.Leave -= new EventHandler(this.lbFormat_Leave);
					this.lbFormat.ItemCheck -= new ItemCheckEventHandler(this.lbFormat_ItemCheck);
				}
				if (this.cboModality != null)
				{
					this.cboModality.configValueChangedEvent -= new ConfigComboBox.ConfigValueChangedEvent(this.cboModality_configValueChangedEvent);
				}
				if (this.lbFormat != null)
				{
					this.lbFormat.Dispose();
				}
				if (this.cboModality != null)
				{
					this.cboModality.Dispose();
				}
				this.lbFormat = null;
				this.cboModality = null;
				this.pciData = null;
				this.pcsData = null;
				base.ShutDown();
			}
			catch (Exception e)
			{
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}

		/// <summary>
		/// Creates the step label, format label, checked format list and modality combo, and places
		/// them in the base class's panels. It positions the inherited buttons and wires all
		/// button, list and combo handlers that ShutDown later removes. lbFormat uses CheckOnClick,
		/// so one click toggles an item and raises ItemCheck.
		/// </summary>
		private void InitializeComponent()
		{
			this.stepLabel = new Label();
			this.lblFormat = new Label();
			this.lbFormat = new CheckedListBox();
			this.cboModality = new ConfigComboBox();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			base.SuspendLayout();
			this.panelLeft.Controls.Add(this.stepLabel);
			this.panelLeft.Controls.Add(this.cboModality);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new Size(327, 477);
			this.panelRight.Controls.Add(this.lbFormat);
			this.panelRight.Controls.Add(this.lblFormat);
			this.panelRight.Location = new Point(327, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new Size(327, 477);
			this.cmdCancel.Location = new Point(559, 488);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
			this.cmdNext.Location = new Point(479, 488);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Click += new EventHandler(this.cmdNext_Click);
			this.cmdBack.Location = new Point(399, 488);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Click += new EventHandler(this.cmdBack_Click);
			this.cmdSave.Location = new Point(479, 488);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
			this.cmdFinish.Location = new Point(479, 488);
			this.cmdFinish.Name = "cmdFinish";
			this.stepLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
			this.stepLabel.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.stepLabel.ForeColor = Color.Silver;
			this.stepLabel.Location = new Point(16, 32);
			this.stepLabel.Name = "stepLabel";
			this.stepLabel.Size = new Size(313, 22);
			this.stepLabel.TabIndex = 10;
			this.stepLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.lblFormat.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
			this.lblFormat.Location = new Point(359, 72);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new Size(0, 18);
			this.lblFormat.TabIndex = 11;
			this.lbFormat.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top);
			this.lbFormat.CheckOnClick = true;
			this.lbFormat.Location = new Point(359, 96);
			this.lbFormat.Name = "lbFormat";
			this.lbFormat.Size = new Size(312, 480);
			this.lbFormat.TabIndex = 2;
			this.lbFormat.Leave += new EventHandler(this.lbFormat_Leave);
			this.lbFormat.ItemCheck += new ItemCheckEventHandler(this.lbFormat_ItemCheck);
			this.lbFormat.HorizontalScrollbar = true;
			this.cboModality.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
			this.cboModality.ComboBoxEnabled = true;
			this.cboModality.ConfigSelectedIndex = -1;
			this.cboModality.ConfigText = "";
			this.cboModality.ConfigTitle = "configLabel";
			this.cboModality.ConfigToolTipText = "";
			this.cboModality.DataSource = null;
			this.cboModality.DisplayMember = "";
			this.cboModality.Location = new Point(24, 96);
			this.cboModality.Name = "cboModality";
			this.cboModality.SelectedItem = null;
			this.cboModality.SelectedValue = null;
			this.cboModality.Size = new Size(327, 45);
			this.cboModality.TabIndex = 1;
			this.cboModality.ValueMember = "";
			this.cboModality.configValueChangedEvent += new ConfigComboBox.ConfigValueChangedEvent(this.cboModality_configValueChangedEvent);
			base.Name = "PrinterDetailsFormatPageView";
			base.Size = new Size(654, 523);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Only forwards the click. The table is not committed and no data is passed, unlike Next
		/// and Back.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			if (this.cancelButtonEventHandlers != null)
			{
				this.cancelButtonEventHandlers(sender);
			}
		}

		/// <summary>
		/// Only forwards the click, with no data. Saving is left to the subscribers, which can read
		/// the data through ValidateChanges.
		/// </summary>
		private void cmdSave_Click(object sender, EventArgs e)
		{
			if (this.saveButtonEventHandlers != null)
			{
				this.saveButtonEventHandlers(sender);
			}
		}

		/// <summary>
		/// ItemCheck fires before the item's state changes, so the new state is compared with the
		/// stored Selected value. The table itself is only updated on Leave.
		/// </summary>
		private void lbFormat_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (this.loadingData)
			{
				return;
			}
			bool dataModified = false;
			DataRow[] modalityRows = this.pciData.SelectedFormatsAndModalities.Select("Modality = '" + this.cboModality.SelectedValue.ToString() + "'");
			if (modalityRows.Length != 0)
			{
				foreach (DataRow dataRow in modalityRows)
				{
					if (this.lbFormat.GetItemText(this.lbFormat.Items[e.Index]) == dataRow["Format_GUI"].ToString())
					{
						// Unchecking a format that presets use for this modality is refused: a
						// warning is shown, the check is put back to its current value and no
						// modified event is raised.
						if (e.NewValue == CheckState.Unchecked)
						{
							DataRow[] presetRows = this.pciData.Presets.Select("Modality = '" + this.cboModality.ConfigText + "' and FormatName = '" + dataRow["Format_DB"] + "'");
							if (presetRows.Length != 0)
							{
								string message = LR.GetString("LR_PRINTER_MODALITY_DEPENDENCY") + "\n" + LR.GetString("LR_PRINTER_PRESET_DELETE_WARNING");
								GenericDialog.Show(this, message, LR.GetString("LR_PRESET_DEPENDENCY_FOUND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Exclamation);
								e.NewValue = e.CurrentValue;
								return;
							}
						}
						// True when the new check state differs from the stored value. For
						// example, stored "T" and new Unchecked gives true, and stored "F" and new
						// Unchecked gives false. If no row matches, the event still fires, with
						// false.
						if ((!(dataRow["Selected"].ToString() == "F") || e.NewValue != CheckState.Unchecked) && (!(dataRow["Selected"].ToString() == "T") || e.NewValue != CheckState.Checked))
						{
							dataModified = true;
							break;
						}
					}
				}
			}
			if (this.dataModifiedEventHandlers != null)
			{
				this.dataModifiedEventHandlers(this, dataModified);
			}
		}

		/// <summary>
		/// Rebuilds the format list whenever the modality changes. The check states are written to
		/// the table only by updateSelected, on Leave.
		/// </summary>
		private void cboModality_configValueChangedEvent(object sender)
		{
			this.LoadFocus();
		}

		/// <summary>
		/// Writes the list's check states into the table when focus leaves the list, unless the
		/// code is filling it.
		/// </summary>
		private void lbFormat_Leave(object sender, EventArgs e)
		{
			if (this.loadingData)
			{
				return;
			}
			this.updateSelected();
		}

		/// <summary>
		/// AcceptChanges commits the table first: added rows become unchanged and deleted rows are
		/// removed. So when the page is loaded again, LoadData no longer reports them as changes.
		/// </summary>
		private void cmdBack_Click(object sender, EventArgs e)
		{
			this.pciData.AcceptChanges();
			if (this.backButtonEventHandlers != null)
			{
				this.backButtonEventHandlers(sender, this.pciData);
			}
		}

		/// <summary>
		/// Same commit as Back, so the next page receives a table with no pending row states.
		/// </summary>
		private void cmdNext_Click(object sender, EventArgs e)
		{
			this.pciData.AcceptChanges();
			if (this.nextButtonEventHandlers != null)
			{
				this.nextButtonEventHandlers(sender, this.pciData);
			}
		}

		/// <summary>
		/// LoadFocus built the list from the same filter on the same table, so row i is the row
		/// that supplied item i. Each row is first set to "F", then the row whose Format_GUI
		/// matches item i gets "T" if that item is checked. With three items where only the second
		/// is checked, the rows end as "F", "T", "F".
		/// </summary>
		private void updateSelected()
		{
			DataRow[] modalityRows = this.pciData.SelectedFormatsAndModalities.Select("Modality = '" + this.cboModality.SelectedValue.ToString() + "'");
			// Set while writing so that handlers triggered by the row changes return early.
			this.loadingData = true;
			if (modalityRows.Length != 0)
			{
				for (int i = 0; i < this.lbFormat.Items.Count; i++)
				{
					modalityRows[i]["Selected"] = "F";
					foreach (DataRow dataRow in modalityRows)
					{
						if (dataRow["Format_GUI"].ToString() == this.lbFormat.GetItemText(this.lbFormat.Items[i]).ToString())
						{
							if (!this.lbFormat.GetItemChecked(i))
							{
								break;
							}
							dataRow["Selected"] = "T";
							break;
						}
					}
				}
			}
			this.loadingData = false;
		}
	}
}
