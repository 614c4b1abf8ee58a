/*
 * A Windows Forms dialog for editing a set of form definitions, one per use context (new studies,
 * preliminary reports, approved reports), while the host shows the design being edited. Initialise
 * clones the caller's set, so all edits go into the copy and the original stays as it was for
 * Cancel. The dialog gets data from its host only through events.
 * RequestToShowCustomFormDefinition hands the host an XML definition to show, and the host fills
 * in the bindings and highlighted ids. RequestToRetreiveShownFormDefinitionXml asks the host for
 * the XML of the layout now shown, and that XML is stored under every checked context. Callers
 * must subscribe before calling Initialise, because Initialise already raises the show request.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Linq;

using ZenlaDex.Framework;  // for constructor's display
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.ViewConfiguration
{
	public class ViewConfigurationDialog : Form
	{
		// make sure to add classname also in  Name generation of Class constructor
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.ViewConfiguration.ViewConfigurationDialog");

		/// <summary>
		/// Raised from OnClosing with either the modified or the original set; a handler can set
		/// CancelClosing to keep the dialog open.
		/// </summary>
		public event ClosingEventHandler DialogClosing;
		/// <summary>
		/// Raised each time a context starts being configured; the handler receives the XML to show
		/// and fills ControlDataBindingTable and HighlightedControlIds on the args.
		/// </summary>
		public event RequestToShowCustomFormDefinitionEventHandler RequestToShowCustomFormDefinition;
		/// <summary>
		/// Raised before storing; the handler writes the XML of the currently shown layout into
		/// ShownFormDefinitionXml.
		/// </summary>
		public event RequestToRetreiveShownFormDefinitionXmlEventHandler RequestToRetreiveShownFormDefinitionXml;
		/// <summary>
		/// Forwarded from either config box after their selections have been kept mutually
		/// exclusive.
		/// </summary>
		public event ViewConfigActionEventHandler ViewConfigElementManipulated;

		/// <summary>
		/// The data-field box lists bindings for every exposable source object; the separator box
		/// holds the single PatientInfo binding.
		/// </summary>
		private ViewConfigBox _viewConfigBox;
		private ViewConfigBox _seperatorConfigBox;
		
		// variables for data displayed in anchored control UseContext
		private Panel _pnlUseContext;
		private CheckBox    _checkNewPerformed;
		private CheckBox    _checkPreliminaryReported;
		private CheckBox    _checkApprovedReported;

		// variables for data displayed in anchored control DataField
		private Panel _pnlButtons;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton _btnCancel;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton _btnOK;

		private Panel _pnlDataField;
		private Panel _viewConfigBoxHolder;

		// labels for data in header
		private Label _lblShow;
		private Label _lblHighlight;
		private Label _lblDataFields;
		/// <summary>
		/// Set to true only while InitialiseViewCheckBoxes rewrites the three check states.
		/// </summary>
		private bool _suppressCheckboxChanges;
		
		/// <summary>
		/// Kept untouched so that Cancel, Escape or the title-bar close hand back exactly what the
		/// caller passed in.
		/// </summary>
		private FormDefinitionSet _originalFormDefinitions;
		private FormDefinitionSet _modifiedFormDefinitions;

		private Label _lblConfiguredUseCtxs;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton _butShowNewStudies;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton _butShowPrelimStudies;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton _butShowApprovedStudies;
		private Panel _seperatorConfigBoxHolder;

		
		/// <summary>
		/// Read once at construction and used to pick fonts for the configured screen.
		/// </summary>
		private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public ViewConfigurationDialog()
		{
			// Double-buffered user painting, so the dialog redraws without flicker when resized.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | 
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
			
			this.InitializeComponent();

			// KeyPreview lets the form see Escape even when a child control has focus.
			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(ViewConfigurationDialog_KeyPress);            
            this.Layout += new LayoutEventHandler(ViewConfigurationDialog_Layout);
		}

		private void ViewConfigurationDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 27 is Escape; the null EventArgs is never read by OnCancelClicked.
			if ((int)e.KeyChar == 27)
				this.OnCancelClicked(this, null);
		}

		/// <summary>
		/// Call once after construction and before showing. The order matters: the look is set up
		/// first, then the clone is made, then both boxes are created, and only then the first
		/// context is loaded, because that step updates both boxes.
		/// </summary>
		public void Initialise(string dialogCaption, ConfigurabilityInfo confInfo, FormDefinitionSet formDefinitionSetToConfigure, TaUseContexts currentlyShownUseContext)
		{
			InitialiseLook(dialogCaption);

			_originalFormDefinitions = formDefinitionSetToConfigure;
			// Edits go into this clone; the caller's set is only handed back as modified when OK
			// is pressed.
			_modifiedFormDefinitions = _originalFormDefinitions.Clone();

			_viewConfigBox = new ViewConfigBox();
			_viewConfigBoxHolder.Controls.Add(_viewConfigBox);
			_viewConfigBox.Dock = DockStyle.Fill;
			_viewConfigBox.ViewConfigElementManipulated += new ViewConfigActionEventHandler(this.OnViewConfigElementManipulated);
			InitialiseConfigBox(confInfo);

			_seperatorConfigBox = new ViewConfigBox();
			_seperatorConfigBoxHolder.Controls.Add(_seperatorConfigBox);
			_seperatorConfigBox.Dock = DockStyle.Fill;
			_seperatorConfigBox.ViewConfigElementManipulated += new ViewConfigActionEventHandler(this.OnViewConfigElementManipulated);
			InitialiseSeparatorConfigBox(confInfo.FormViewerLayout);

			StartConfiguringUsecontext(currentlyShownUseContext);

			// Defaults to Cancel, so any close other than OK reports the original definitions.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs on every layout pass. The header labels sit in a row: Show at x=0, Highlight 8px
		/// after it, and the field label 15px after Highlight. For example, with Show 40px wide and
		/// Highlight 60px wide, Highlight sits at 48 and the field label at 48+60+15=123.
		/// </summary>
		private void ViewConfigurationDialog_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();
			_lblShow.Location = new System.Drawing.Point(0, 0);
			_lblHighlight.Location = new System.Drawing.Point(_lblShow.Size.Width+8, 0);
			_lblDataFields.Location = new System.Drawing.Point(_lblHighlight.Location.X + _lblHighlight.Width + 15, 0);
			
			_pnlDataField.Location = new System.Drawing.Point(8, _pnlUseContext.Bottom);
			_pnlButtons.Location = new System.Drawing.Point(8, _pnlDataField.Bottom + 10);
			// Cancel is placed 20px in from the right client edge, and OK is placed 5px to its
			// left on the same row.
			_btnCancel.Location = new Point(this.ClientSize.Width - _btnCancel.Width - 20, 5);
			_btnOK.Location = new Point(_btnCancel.Left - _btnOK.Width - 5, _btnCancel.Top);
			this.ResumeLayout();
		}

		private void InitialiseLook(string dialogCaption)
		{
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.ForeColor = GuiColors.LabelForeColor;
			this.Font = GuiFonts.NormalRegular(screenIndex);
			_lblConfiguredUseCtxs.Font = GuiFonts.NormalBold(screenIndex);
			_lblDataFields.Font = GuiFonts.SmallBold(screenIndex);
			_lblShow.Font = GuiFonts.SmallBold(screenIndex);
			_lblHighlight.Font = GuiFonts.SmallBold(screenIndex);
			this.Text = dialogCaption;

			// initialise _pnlUseContext
			_lblConfiguredUseCtxs.Text = LanguageResources.LR.GetString("LR_CONDITIONS_FOR_CURRENT_DESIGN")+ "...";
			_checkNewPerformed.Text = LanguageResources.LR.GetString("LR_NEW_STUDIES_TO_READ");
			_checkNewPerformed.Location = new System.Drawing.Point(_lblConfiguredUseCtxs.Left, _lblConfiguredUseCtxs.Bottom+10);
			_checkPreliminaryReported.Text = LanguageResources.LR.GetString("LR_STUDIES_WITH_PRELIMINARY_REPORTS");
			_checkPreliminaryReported.Location = new System.Drawing.Point(_checkNewPerformed.Left, _checkNewPerformed.Bottom+10);
			_checkApprovedReported.Text = LanguageResources.LR.GetString("LR_STUDIES_WITH_APPROVED_REPORTS");
			_checkApprovedReported.Location = new System.Drawing.Point(_checkPreliminaryReported.Left, _checkPreliminaryReported.Bottom+10);
			// The panel grows to fit the last check box plus a 10px margin, so longer localized
			// texts push the data-field area down.
			_pnlUseContext.Height = _checkApprovedReported.Bottom + 10;

			// calculate dialog size
			int width = _butShowApprovedStudies.Width + 64;  // Biggest control on panel (approved show button) has width + 64
            width += new System.Collections.Generic.List<int>() { _checkPreliminaryReported.Width, _checkNewPerformed.Width, _checkApprovedReported.Width }.Max();
			this.ClientSize = new System.Drawing.Size(width, 500); // dynamic calculation of window width based on the widths of the labels contained in the window using Linq

			_butShowNewStudies.Text = LanguageResources.LR.GetString("LR_SHOWN_DESIGN");
			_butShowNewStudies.ForeColor = GuiColors.ButtonForeColor;
			_butShowNewStudies.BackColor = GuiColors.ButtonBackColor;
			// These buttons are right-aligned against the ClientSize set just above, so they must
			// be positioned after it; each one lines up with the top of its check box.
			_butShowNewStudies.Location = new Point(ClientSize.Width - _butShowNewStudies.Width - 20, _checkNewPerformed.Top);

			_butShowPrelimStudies.Text = LanguageResources.LR.GetString("LR_SHOWN_DESIGN");
			_butShowPrelimStudies.Location = new Point(ClientSize.Width - _butShowPrelimStudies.Width - 20, _checkPreliminaryReported.Top);
			_butShowPrelimStudies.ForeColor = GuiColors.ButtonForeColor;
			_butShowPrelimStudies.BackColor = GuiColors.ButtonBackColor;
			_butShowApprovedStudies.Text = LanguageResources.LR.GetString("LR_SHOWN_DESIGN");
			_butShowApprovedStudies.Location = new Point(ClientSize.Width - _butShowApprovedStudies.Width - 20, _checkApprovedReported.Top);
			_butShowApprovedStudies.ForeColor = GuiColors.ButtonForeColor;
			_butShowApprovedStudies.BackColor = GuiColors.ButtonBackColor;

			// initialise _pnlDataField
			_lblShow.Text = LanguageResources.LR.GetString("LR_SHOW");
			_lblHighlight.Text = LanguageResources.LR.GetString("LR_HIGHLIGHT");
			_lblDataFields.Text = LanguageResources.LR.GetString("LR_AVAILABLE_DATA_FIELDS") + ":";

			_pnlDataField.Height = 300;


			_btnCancel.ForeColor = GuiColors.ButtonForeColor;
			_btnCancel.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, _btnCancel);

			_btnOK.ForeColor = GuiColors.ButtonForeColor;
			_btnOK.BackColor = GuiColors.ButtonBackColor;
			GuiUtilities.SizeButton(this, _btnOK);

			// Sized from the OK button's bottom edge, so this must run after SizeButton has sized
			// it.
			_pnlButtons.Height = _btnOK.Bottom+10;
		}

		// methods for clean disposal of object; part of the IDisposable pattern (fxcop compliance)
		protected override void Dispose(bool disposing)
		{
			// Clearing the event fields drops this dialog's references to its subscribers once it
			// is disposed.
			base.Dispose(disposing);

			if (disposing)
			{
				this._viewConfigBox.Dispose();
				this._seperatorConfigBox.Dispose();
				
				RequestToShowCustomFormDefinition = null;
				RequestToRetreiveShownFormDefinitionXml = null;
				ViewConfigElementManipulated = null;
			}
		}




		#region InitializeComponent
		/// <summary>
		/// The sizes, texts and positions set here are only starting values; InitialiseLook and the
		/// Layout handler override most of them.
		/// </summary>
		private void InitializeComponent()
		{
			this._pnlUseContext = new System.Windows.Forms.Panel();
			this._butShowNewStudies = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this._lblConfiguredUseCtxs = new System.Windows.Forms.Label();
			this._checkNewPerformed = new System.Windows.Forms.CheckBox();
			this._checkPreliminaryReported = new System.Windows.Forms.CheckBox();
			this._checkApprovedReported = new System.Windows.Forms.CheckBox();
			this._butShowPrelimStudies = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this._butShowApprovedStudies = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this._pnlButtons = new System.Windows.Forms.Panel();
			this._btnCancel = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this._btnOK = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
			this._pnlDataField = new System.Windows.Forms.Panel();
			this._seperatorConfigBoxHolder = new System.Windows.Forms.Panel();
			this._lblShow = new System.Windows.Forms.Label();
			this._lblHighlight = new System.Windows.Forms.Label();
			this._lblDataFields = new System.Windows.Forms.Label();
			this._viewConfigBoxHolder = new System.Windows.Forms.Panel();
			this._pnlUseContext.SuspendLayout();
			this._pnlButtons.SuspendLayout();
			this._pnlDataField.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlUseContext
			// 
			this._pnlUseContext.Controls.Add(this._butShowNewStudies);
			this._pnlUseContext.Controls.Add(this._lblConfiguredUseCtxs);
			this._pnlUseContext.Controls.Add(this._checkNewPerformed);
			this._pnlUseContext.Controls.Add(this._checkPreliminaryReported);
			this._pnlUseContext.Controls.Add(this._checkApprovedReported);
			this._pnlUseContext.Controls.Add(this._butShowPrelimStudies);
			this._pnlUseContext.Controls.Add(this._butShowApprovedStudies);
			this._pnlUseContext.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlUseContext.Location = new System.Drawing.Point(8, 8);
			this._pnlUseContext.Name = "_pnlUseContext";
			this._pnlUseContext.Size = new System.Drawing.Size(376, 150);
			this._pnlUseContext.TabIndex = 10;
			// 
			// _butShowNewStudies
			// 
			this._butShowNewStudies.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this._butShowNewStudies.Location = new System.Drawing.Point(252, 56);
			this._butShowNewStudies.Name = "_butShowNewStudies";
			this._butShowNewStudies.AutoSize = true;
			this._butShowNewStudies.TabIndex = 7;
			this._butShowNewStudies.Text = "Show Design";
			this._butShowNewStudies.Click += new System.EventHandler(this.OnViewOtherUseContextClicked);
			// 
			// _lblConfiguredUseCtxs
			// 
			this._lblConfiguredUseCtxs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._lblConfiguredUseCtxs.Location = new System.Drawing.Point(4, 4);
			this._lblConfiguredUseCtxs.Name = "_lblConfiguredUseCtxs";
			this._lblConfiguredUseCtxs.Size = new System.Drawing.Size(372, 40);
			this._lblConfiguredUseCtxs.AutoSize = true;
			this._lblConfiguredUseCtxs.TabIndex = 5;
			this._lblConfiguredUseCtxs.Text = "Conditions in which the current design is to be used::";
			// 
			// _checkNewPerformed
			// 
			this._checkNewPerformed.Location = new System.Drawing.Point(44, 44);
			this._checkNewPerformed.Name = "_checkNewPerformed";
			this._checkNewPerformed.Size = new System.Drawing.Size(16, 36);
			this._checkNewPerformed.TabIndex = 0;
			this._checkNewPerformed.CheckedChanged += new System.EventHandler(this.OnViewCheckChanged);
			this._checkNewPerformed.AutoSize = true;
			// 
			// _checkPreliminaryReported
			// 
			this._checkPreliminaryReported.Location = new System.Drawing.Point(44, 84);
			this._checkPreliminaryReported.Name = "_checkPreliminaryReported";
			this._checkPreliminaryReported.Size = new System.Drawing.Size(16, 36);
			this._checkPreliminaryReported.TabIndex = 0;
			this._checkPreliminaryReported.CheckedChanged += new System.EventHandler(this.OnViewCheckChanged);
			this._checkPreliminaryReported.AutoSize = true;
			// 
			// _checkApprovedReported
			// 
			this._checkApprovedReported.Location = new System.Drawing.Point(44, 124);
			this._checkApprovedReported.Name = "_checkApprovedReported";
			this._checkApprovedReported.Size = new System.Drawing.Size(16, 36);
			this._checkApprovedReported.TabIndex = 0;
			this._checkApprovedReported.CheckedChanged += new System.EventHandler(this.OnViewCheckChanged);
			this._checkApprovedReported.AutoSize = true;
			// 
			// _butShowPrelimStudies
			// 
			this._butShowPrelimStudies.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this._butShowPrelimStudies.Location = new System.Drawing.Point(252, 96);
			this._butShowPrelimStudies.Name = "_butShowPrelimStudies";
			this._butShowPrelimStudies.AutoSize = true;
			this._butShowPrelimStudies.TabIndex = 7;
			this._butShowPrelimStudies.Text = "Show Design";
			this._butShowPrelimStudies.Click += new System.EventHandler(this.OnViewOtherUseContextClicked);
			// 
			// _butShowApprovedStudies
			// 
			this._butShowApprovedStudies.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this._butShowApprovedStudies.Location = new System.Drawing.Point(252, 136);
			this._butShowApprovedStudies.Name = "_butShowApprovedStudies";
			this._butShowApprovedStudies.AutoSize = true;
			this._butShowApprovedStudies.TabIndex = 7;
			this._butShowApprovedStudies.Text = "Show Design";
			this._butShowApprovedStudies.Click += new System.EventHandler(this.OnViewOtherUseContextClicked);
			// 
			// _pnlButtons
			// 
			this._pnlButtons.Controls.Add(this._btnCancel);
			this._pnlButtons.Controls.Add(this._btnOK);
			this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._pnlButtons.Name = "_pnlButtons";
			this._pnlButtons.Size = new System.Drawing.Size(376, 60);
			this._pnlButtons.TabIndex = 16;
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this._btnCancel.Location = new System.Drawing.Point(300, 20);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.TabIndex = 0;
			this._btnCancel.Text = LanguageResources.LR.GetString("LR_CANCEL");
			this._btnCancel.Click += new System.EventHandler(this.OnCancelClicked);
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
			this._btnOK.Location = new System.Drawing.Point(220, 20);
			this._btnOK.Name = "_btnOK";
			this._btnOK.TabIndex = 0;
			this._btnOK.Text = LanguageResources.LR.GetString("LR_OK");
			this._btnOK.Click += new System.EventHandler(this.OnOkClicked);
			// 
			// _pnlDataField
			// 
			this._pnlDataField.Controls.Add(this._seperatorConfigBoxHolder);
			this._pnlDataField.Controls.Add(this._lblShow);
			this._pnlDataField.Controls.Add(this._lblHighlight);
			this._pnlDataField.Controls.Add(this._lblDataFields);
			this._pnlDataField.Controls.Add(this._viewConfigBoxHolder);
			this._pnlDataField.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnlDataField.Name = "_pnlDataField";
			this._pnlDataField.Size = new System.Drawing.Size(376, 409);
			this._pnlDataField.TabIndex = 17;
			// 
			// _seperatorConfigBoxHolder
			// 
			this._seperatorConfigBoxHolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._seperatorConfigBoxHolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._seperatorConfigBoxHolder.Location = new System.Drawing.Point(0, 360);
			this._seperatorConfigBoxHolder.Name = "_seperatorConfigBoxHolder";
			this._seperatorConfigBoxHolder.Size = new System.Drawing.Size(376, 48);
			this._seperatorConfigBoxHolder.TabIndex = 15;
			// 
			// _lblShow
			// 
			this._lblShow.AutoSize = true;
			this._lblShow.Dock = System.Windows.Forms.DockStyle.None;
			this._lblShow.Location = new System.Drawing.Point(0, 0);
			this._lblShow.Name = "_lblShow";
			this._lblShow.AutoSize = true;
			this._lblShow.TabIndex = 12;
			this._lblShow.Text = "Show";
			// 
			// _lblHighlight
			// 
			this._lblHighlight.AutoSize = true;
			this._lblHighlight.Dock = System.Windows.Forms.DockStyle.None;
			this._lblHighlight.Name = "_lblHighlight";
			this._lblHighlight.AutoSize = true;
			this._lblHighlight.TabIndex = 13;
			this._lblHighlight.Text = "Highlight";
			// 
			// _lblDataFields
			// 
			this._lblDataFields.AutoSize = true;
			this._lblDataFields.Dock = System.Windows.Forms.DockStyle.None;
			this._lblDataFields.Name = "_lblDataFields";
			this._lblDataFields.AutoSize = true;
			this._lblDataFields.TabIndex = 14;
			this._lblDataFields.Text = "Available DataFields:";
			// 
			// _viewConfigBoxHolder
			// 
			this._viewConfigBoxHolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._viewConfigBoxHolder.AutoScroll = true;
			this._viewConfigBoxHolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._viewConfigBoxHolder.Location = new System.Drawing.Point(0, 24);
			this._viewConfigBoxHolder.Name = "_viewConfigBoxHolder";
			this._viewConfigBoxHolder.Size = new System.Drawing.Size(376, 332);
			this._viewConfigBoxHolder.TabIndex = 4;
			// 
			// ViewConfigurationDialog
			// 
			this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			this.ClientSize = new System.Drawing.Size(452, 500);
			this.Controls.Add(this._pnlDataField);
			this.Controls.Add(this._pnlButtons);
			this.Controls.Add(this._pnlUseContext);
			this.DockPadding.All = 8;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewConfigurationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this._pnlUseContext.ResumeLayout(false);
			this._pnlButtons.ResumeLayout(false);
			this._pnlDataField.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		public string WindowTitle
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// Stores first, so the layout currently shown is written under the checked contexts before
		/// the set is returned.
		/// </summary>
		public FormDefinitionSet GetModifiedFormDefinitionSet()
		{
			this.StoreConfiguredChanges();
			return _modifiedFormDefinitions;
		}
		
		/// <summary>
		/// A select clears both selections first, so only the box that knows the id is left with a
		/// selection.
		/// </summary>
		public void ControlManipulatedInView(string controlID, Operations operation)
		{
			if (operation == Operations.select)
			{
				_viewConfigBox.SetSelection(null);
				_seperatorConfigBox.SetSelection(null);
			}

			bool isFoundControl = false;
			// The non-short-circuit |= makes sure both boxes are always told about the change,
			// even when the first one already found the id.
			isFoundControl |= _viewConfigBox.ControlManipulatedInView(controlID, operation);
			isFoundControl |= _seperatorConfigBox.ControlManipulatedInView(controlID, operation);

			if (!isFoundControl)
				log.Warn("ControlManipulatedInView: A control is manipulated in the FormViewer " + 
					"of which the Id is not known in the configuration dialog.");
		}



		/// <summary>
		/// Builds one DataBindingsCollection per exposable source object, each filled with every
		/// binding possible for the layout, and hands them to the data-field box as a typed array.
		/// </summary>
		private void InitialiseConfigBox(ConfigurabilityInfo confInfo)
		{			
			//Make a real TaskData.SourceObjects array
			TaskData.SourceObjects[] sourceObjects = confInfo.ExposableObjects;
			//fill with databindingcollections for each sourceobject
			ArrayList dataBindingsCollections = new ArrayList();
			foreach(TaskData.SourceObjects sourceObject in sourceObjects)
			{
				DataBindingsCollection dataBindings = new DataBindingsCollection(sourceObject);
				dataBindings.AddAllPossibleDataBindings(sourceObject, confInfo.FormViewerLayout);
				dataBindingsCollections.Add(dataBindings);
			}
			
			DataBindingsCollection[] dataBindingCollections = (DataBindingsCollection[])(dataBindingsCollections.ToArray(typeof(DataBindingsCollection)));
			_viewConfigBox.InitialiseData(dataBindingCollections, confInfo.FormViewerLayout, true);
		}

		/// <summary>
		/// The separator box gets a single collection with a null source that contains only one
		/// PatientInfo binding.
		/// </summary>
		private void InitialiseSeparatorConfigBox(FormViewerLayouts fvLayout)
		{
			DataBindingsCollection[] dbCollectionArray = new DataBindingsCollection[1];
			dbCollectionArray[0] = new DataBindingsCollection(null);
			DataBindingInfo info = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
			info.InitialiseDisplayName();
			dbCollectionArray[0].Add(info);

			_seperatorConfigBox.InitialiseData(dbCollectionArray, fvLayout, false);
		}



		/// <summary>
		/// Stores before switching, so the edits to the current design are saved under its checked
		/// contexts before another context's definition replaces the view. An unknown sender falls
		/// back to PerformedStudies.
		/// </summary>
		private void OnViewOtherUseContextClicked(object sender, EventArgs e)
		{
			this.StoreConfiguredChanges();

			TaUseContexts viewToShow; 
			if (sender == _butShowNewStudies)
			{
				viewToShow = TaUseContexts.PerformedStudies; 
			}
			else if (sender == _butShowPrelimStudies) 
			{
				viewToShow = TaUseContexts.PreliminaryReportedStudies; 
			}
			else if(sender == _butShowApprovedStudies)
			{
				viewToShow = TaUseContexts.ReportedStudies; 
			}
			else // default: select first 
			{
				viewToShow = TaUseContexts.PerformedStudies; 
			}

			this.StartConfiguringUsecontext(viewToShow);
		}




		/// <summary>
		/// With no handler attached, the XML stays at whatever the new args hold by default. With
		/// no box checked, the collection passed on is empty.
		/// </summary>
		private void StoreConfiguredChanges()
		{
			// First retreive xml that represents form definition of the currently shown layout (hosting boxes, labels and datafields)
			RequestToRetreiveShownFormDefinitionXmlEventArgs ea = new RequestToRetreiveShownFormDefinitionXmlEventArgs();
			if (RequestToRetreiveShownFormDefinitionXml != null)
				RequestToRetreiveShownFormDefinitionXml(this, ea);
			string xmlOfShownFormDefinition = ea.ShownFormDefinitionXml;

			// then store result for all checked use contexts
			UseContextsCollection ucsToSaveUnder = this.GetCheckedUseContexts();
			_modifiedFormDefinitions.SetFormDefinitions(ucsToSaveUnder, xmlOfShownFormDefinition);
		}


		/// <summary>
		/// Fetches the context's XML from the modified set and asks the host to show it. The
		/// bindings and highlighted ids the host returns are pushed into both boxes, and their
		/// counts of unknown bindings are added together. Finally the check boxes are synced.
		/// </summary>
		private void StartConfiguringUsecontext(TaUseContexts ucToConfigure)
		{
			string xmlOfFormDefinitionToConfigure = _modifiedFormDefinitions.GetFormDefinition(ucToConfigure);

			RequestToShowCustomFormDefinitionEventArgs ea = new RequestToShowCustomFormDefinitionEventArgs(xmlOfFormDefinitionToConfigure);
			if (RequestToShowCustomFormDefinition != null)
				RequestToShowCustomFormDefinition(this, ea);

			// also pass result on to ViewConfigBox for updating Enabled and Datavisible of all bindings!
			Hashtable updatedControlDataBindingTable = ea.ControlDataBindingTable;
			ArrayList highlightedControlIds = ea.HighlightedControlIds;

			int numberOfControlsWithNonExistentDataBinding = 0;
			numberOfControlsWithNonExistentDataBinding += _viewConfigBox.UpdateControlDataBindingInfo(updatedControlDataBindingTable, highlightedControlIds);
			numberOfControlsWithNonExistentDataBinding += _seperatorConfigBox.UpdateControlDataBindingInfo(updatedControlDataBindingTable, highlightedControlIds);

			if (numberOfControlsWithNonExistentDataBinding != 0)
				log.Warn("StartConfiguringUsecontext: The view that is being configured " + 
					"contains controls that have a databinding that is not recognised by the configuration dialog.");

			this.InitialiseViewCheckBoxes(ucToConfigure);
		}

		private void InitialiseViewCheckBoxes(TaUseContexts currentlyShownUseContext)
		{
			// For example, if PerformedStudies and ReportedStudies share identical XML, both of
			// those boxes end checked and the preliminary box ends unchecked.
			UseContextsCollection usecontextsWithIdenticalFormDef = _modifiedFormDefinitions.GetUseContextsWithIdenticalFormDef(currentlyShownUseContext);
			_suppressCheckboxChanges = true;
			// All three are cleared first so that no check left over from the previous context
			// survives.
			_checkNewPerformed.Checked = false;
			_checkPreliminaryReported.Checked = false;
			_checkApprovedReported.Checked = false;
			for(int i=0; i<usecontextsWithIdenticalFormDef.Count; ++i)
			{
				switch (usecontextsWithIdenticalFormDef[i])
				{
					case TaUseContexts.PerformedStudies:
						_checkNewPerformed.Checked = true;
						break;
					case TaUseContexts.PreliminaryReportedStudies:
						_checkPreliminaryReported.Checked = true;
						break;
					case TaUseContexts.ReportedStudies:
						_checkApprovedReported.Checked = true;
						break;
				}
			}
			_suppressCheckboxChanges = false;
		}



		private void OnOkClicked(object sender, EventArgs e)
		{
			// DialogResult must be OK before Close, because OnClosing uses it to choose between
			// the modified and the original set.
			this.DialogResult = DialogResult.OK;
			this.StoreConfiguredChanges();
			this.Close();
		}

		private void OnCancelClicked(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// OK sends the modified set; every other result sends the original. The handler's
		/// CancelClosing then decides e.Cancel before the base class runs.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			ClosingEventArgs ea;
			if (this.DialogResult == DialogResult.OK)
				ea = new ClosingEventArgs(true, _modifiedFormDefinitions);
			else
				ea = new ClosingEventArgs(false, _originalFormDefinitions);

			if (DialogClosing != null)
				DialogClosing(this, ea);
			e.Cancel = ea.CancelClosing;
			
			base.OnClosing (e);
		}

 
		/// <summary>
		/// Selecting in one box clears the selection in the other, so at most one item is selected
		/// across the two boxes.
		/// </summary>
		private void OnViewConfigElementManipulated(object sender, ViewConfigActionArgs ea)
		{
			if (ea.Operation == Operations.select)
			{
				if(sender == _seperatorConfigBox)
				{ 
					_viewConfigBox.SetSelection(null);
				}
				else if(sender == _viewConfigBox)
				{ 
					_seperatorConfigBox.SetSelection(null);
				}
			}

			if (ViewConfigElementManipulated != null)
				ViewConfigElementManipulated(this, ea);
		}
		
		/// <summary>
		/// A checked context already receives the shown design when storing, so its Show Design
		/// button is hidden; unchecked contexts keep a button for switching to them.
		/// </summary>
		private void OnViewCheckChanged(object sender, EventArgs e)
		{
			_butShowNewStudies.Visible		= !_checkNewPerformed.Checked;
			_butShowPrelimStudies.Visible	= !_checkPreliminaryReported.Checked;
			_butShowApprovedStudies.Visible	= !_checkApprovedReported.Checked;
		}
		


		/// <summary>
		/// Adds contexts in a fixed order (performed, preliminary, approved) and returns an empty
		/// collection when nothing is checked.
		/// </summary>
		private UseContextsCollection GetCheckedUseContexts()
		{
			UseContextsCollection columnsToView = new UseContextsCollection();
			if (_checkNewPerformed.Checked)
				columnsToView.Add(TaUseContexts.PerformedStudies);
			if (_checkPreliminaryReported.Checked)
				columnsToView.Add(TaUseContexts.PreliminaryReportedStudies);
			if (_checkApprovedReported.Checked)
				columnsToView.Add(TaUseContexts.ReportedStudies);

			return columnsToView;
		}

	}
}
