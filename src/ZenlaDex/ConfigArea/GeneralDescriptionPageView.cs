using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for GeneralDescriptionPageView.
	/// </summary>
	public class GeneralDescriptionPageView : ZenlaDex.ConfigArea.BaseConfigDetailsPageView
	{
		#region Data

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private TextBox					stationDescriptionTextBox;
		private Label					configLabel;
		private ConfigTextItem			ctiStationIdentifier;
		private ConfigTextItem			ctiDotNetFrameworkVersions;
		private ConfigTextItem			ctiVersion;
		private ConfigTextItem			ctiVersionLastConfirmedTime;
		private bool					initialized;					// will be true when initialization successfully completed

		#region Designer generated private members

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#endregion
		#region Class variables

		// Holds a reference to the master StationConfigDetailsModel object to which this view is bound
		private StationConfigDetailsModel	stationConfigDetailsModel;

		#endregion
		#region Construction and Initialization

		/// <summary>
		/// Constructor.
		/// </summary>
		public GeneralDescriptionPageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		} // !GeneralDescriptionPageView

		/// <summary>
		/// Constructor accepts a datasource parameter.
		/// </summary>
		public GeneralDescriptionPageView(object dataSource) : base(dataSource)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		} // !GeneralDescriptionPageView()

	/// <summary>
	/// Implements IWorkflowModuleView.
	/// </summary>
	public override bool Initialize()
	{
		// Base class must be successfully initialized in order for us to initialize.
		if (!base.Initialize())
		{
			log.Error("Initialize(): call to base.Initialize() failed");
				return false;
		} // !if

		// The cast throws InvalidCastException for a data source of another type; only a null data
		// source reaches the check below.
		stationConfigDetailsModel = (StationConfigDetailsModel) dataSource;

		if (stationConfigDetailsModel == null)
		{
			log.Error("Initialize(): station config details model is null, cannot continue");
			return false;
		} // if

		// Station description is the only editable list item on this form:
		stationDescriptionTextBox.DataBindings.Add("Text", dataSource, "StationDescription");

		// All these are 'read-only' items, for display only:
		ctiStationIdentifier.DataBindings.Add("ConfigValue", dataSource, "StationIdentifier");
		// Read-only rows: SetAsLabel below turns them into labels, although the designer leaves
		// ConfigReadOnly false.
		ctiDotNetFrameworkVersions.DataBindings.Add("ConfigValue", dataSource, "DotNetFrameworkVersions");
		ctiVersion.DataBindings.Add("ConfigValue", dataSource, "Version");
		ctiVersionLastConfirmedTime.DataBindings.Add("ConfigValue", dataSource, "VersionLastConfirmedTime");

		// Set styles:
		Dock				= DockStyle.Fill;
		BackColor			= GuiColors.ConfigAreaBackground;

		configLabel.ForeColor	= GuiColors.ConfigAreaUserControlTextColor;
		configLabel.BackColor	= GuiColors.ConfigAreaBackground;

		// Set text values for all configuration areas:
		configLabel.Text	= LR.GetString("LR_STATION_DESCRIPTION") + ":";

		stationDescriptionTextBox.BackColor	= GuiColors.ConfigAreaUserControlBackColor;
		stationDescriptionTextBox.ForeColor	= GuiColors.ConfigAreaUserControlTextColor;

		// Only some titles get a trailing colon; LR_VERSION and LR_DOT_NET_FRAMEWORK_VERSIONS are
		// shown as the resource gives them.
		ctiStationIdentifier.ConfigTitle	= LR.GetString("LR_STATION_IDENTIFIER") + ":";
		ctiStationIdentifier.SetAsLabel();
		ctiVersion.ConfigTitle				= LR.GetString("LR_VERSION");
		ctiVersion.SetAsLabel();
		ctiVersionLastConfirmedTime.ConfigTitle	= LR.GetString("LR_LAST_UPDATED") + ":";
		ctiVersionLastConfirmedTime.SetAsLabel();
		ctiDotNetFrameworkVersions.ConfigTitle	= LR.GetString("LR_DOT_NET_FRAMEWORK_VERSIONS");
		ctiDotNetFrameworkVersions.SetAsLabel();

		// Set last, so a failed Initialize leaves RedrawView doing nothing.
		initialized = true;

		return true;
	} // !Initialize()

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
		} // !Dipose()

	#endregion
		#region Overridden methods from BaseConfigDetailsPageView

		/// <summary>
		/// Disposes of the controls in this view and releases the references to them and to the model.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// Prevents any further redraw of this view.
				initialized	= false;

				if (stationDescriptionTextBox != null)
				{
					// Unhooked before Dispose so a late TextChanged cannot write into the model,
					// which is set to null a few lines below.
					stationDescriptionTextBox.TextChanged	-= new System.EventHandler(this.stationDescriptionTextBox_TextChanged);
					stationDescriptionTextBox.Dispose();
				}

				if (ctiStationIdentifier != null)
					ctiStationIdentifier.Dispose();

				if (ctiDotNetFrameworkVersions != null)
					ctiDotNetFrameworkVersions.Dispose();

				if (ctiVersion != null)
					ctiVersion.Dispose();

				if (ctiVersionLastConfirmedTime != null)
					ctiVersionLastConfirmedTime.Dispose();

				// Dereference the controls:
				stationDescriptionTextBox			= null;
				ctiStationIdentifier				= null;
				ctiDotNetFrameworkVersions			= null;
				ctiVersion							= null;
				ctiVersionLastConfirmedTime			= null;

				// Dereference local objects:
				stationConfigDetailsModel			= null;

				// Forward all remaining items on to base class:
				base.ShutDown( );
			} // !try()
			catch (Exception e)
			{
				// Any exception skips the remaining dereferencing and base.ShutDown, leaving them
				// to the helper.
				ConfigAreaHelper.HandleShutDownException(e);
			} // !catch()
		} // !ShutDown()

		/// <summary>
		/// This method is called when all our controls are ready to be arranged.
		/// </summary>		
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls();

			RedrawView();

		} // !LayoutChildControls()

		#endregion
		#region Private methods

		private void RedrawView()
		{
			// Layout can fire from the constructor's InitializeComponent and after ShutDown; until
			// Initialize succeeds the model is unbound and the colours and titles unset, so
			// positioning is skipped.
			if (!initialized)
				return;

			// All controls must be 'suspended' before changing their properties.
			SuspendLayout();

			// Always position the 1st item relative to the container, because when a user activates this view,
			// no second, subsequent Layout event is triggered; even though the container (panelRight &
			// panelLeft) may have changed its dimensions.
			configLabel.Top						= 10;
			configLabel.Left					= 10;						// Buffer space on left side
			// The label reaches the right edge of panelLeft; the text box below gets 10 pixels of
			// margin on both sides instead.
			configLabel.Width					= panelLeft.Width - configLabel.Left;
			configLabel.Height					= ConfigAreaHelper.ControlHeight(configLabel);

			// Each row hangs off the bottom of the one above with a 10 pixel gap, so reordering
			// these blocks means rewiring the Top chain and the panel heights below.
			stationDescriptionTextBox.Top		= configLabel.Bottom + 10;	// Buffer space on bottom side
			stationDescriptionTextBox.Left		= 10;						// Buffer space on left side
			// With panelLeft 1251 wide this gives 1251 - 20 = 1231.
			stationDescriptionTextBox.Width		= panelLeft.Width - (stationDescriptionTextBox.Left * 2);

			ctiStationIdentifier.Top			= stationDescriptionTextBox.Bottom + 10;	// Buffer space on bottom side
			ctiStationIdentifier.Left			= 10;						// Buffer space on left side
			ctiStationIdentifier.Width			= panelLeft.Width - (ctiStationIdentifier.Left);

			ctiVersion.Top						= ctiStationIdentifier.Bottom + 10;	// Buffer space on bottom side
			ctiVersion.Left						= 10;						// Buffer space on left side
			ctiVersion.Width					= panelLeft.Width - (ctiVersion.Left);

			ctiVersionLastConfirmedTime.Top		= ctiVersion.Bottom + 10;	// Buffer space on bottom side
			ctiVersionLastConfirmedTime.Left	= 10;						// Buffer space on left side
			ctiVersionLastConfirmedTime.Width	= panelLeft.Width - (ctiVersionLastConfirmedTime.Left);

			ctiDotNetFrameworkVersions.Top		= ctiVersionLastConfirmedTime.Bottom + 10;	// Buffer space on bottom side
			ctiDotNetFrameworkVersions.Left		= 10;						// Buffer space on left side
			ctiDotNetFrameworkVersions.Width	= panelLeft.Width - (ctiDotNetFrameworkVersions.Left);

		// Panels must force self to stretch around child controls:
		panelLeft.Height					= ctiDotNetFrameworkVersions.Bottom;
		panelRight.Height					= ctiDotNetFrameworkVersions.Bottom;
		panelMain.Height					= ctiDotNetFrameworkVersions.Bottom;

			// Resume layout now that all controls are positioned.
			ResumeLayout();

		} // !RedrawView()

		#region Designer generated methods

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			stationDescriptionTextBox		= new System.Windows.Forms.TextBox();
			configLabel						= new System.Windows.Forms.Label();
			ctiStationIdentifier			= new ZenlaDex.ConfigArea.ConfigTextItem();
			ctiDotNetFrameworkVersions		= new ZenlaDex.ConfigArea.ConfigTextItem();
			ctiVersion						= new ZenlaDex.ConfigArea.ConfigTextItem();
			ctiVersionLastConfirmedTime		= new ZenlaDex.ConfigArea.ConfigTextItem();
			panelMain.SuspendLayout();
			panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(1264, 715);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.ctiStationIdentifier);
			this.panelLeft.Controls.Add(this.ctiDotNetFrameworkVersions);
			this.panelLeft.Controls.Add(this.ctiVersion);
			this.panelLeft.Controls.Add(this.ctiVersionLastConfirmedTime);
			this.panelLeft.Controls.Add(this.configLabel);
			this.panelLeft.Controls.Add(this.stationDescriptionTextBox);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(1251, 272);
			// 
			// panelRight
			// 
			this.panelRight.Location = new System.Drawing.Point(1251, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(12, 224);
			// 
			// stationDescriptionTextBox
			// 
			this.stationDescriptionTextBox.BackColor = System.Drawing.Color.Black;
			this.stationDescriptionTextBox.ForeColor = System.Drawing.Color.Silver;
			this.stationDescriptionTextBox.Location = new System.Drawing.Point(16, 32);
			this.stationDescriptionTextBox.Multiline = true;
			this.stationDescriptionTextBox.Name = "stationDescriptionTextBox";
			this.stationDescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.stationDescriptionTextBox.Size = new System.Drawing.Size(1181, 168);
			this.stationDescriptionTextBox.TabIndex = 0;
			this.stationDescriptionTextBox.Text = "";
			stationDescriptionTextBox.TextChanged	+= new System.EventHandler(this.stationDescriptionTextBox_TextChanged);
			// 
			// configLabel
			// 
			this.configLabel.ForeColor = System.Drawing.Color.Silver;
			this.configLabel.Location = new System.Drawing.Point(16, 12);
			this.configLabel.Name = "configLabel";
			this.configLabel.Size = new System.Drawing.Size(1179, 16);
			this.configLabel.TabIndex = 1;
			this.configLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctiStationIdentifier
			// 
			this.ctiStationIdentifier.ConfigEnabled = true;
			this.ctiStationIdentifier.ConfigMaxLength = 32767;
			this.ctiStationIdentifier.ConfigNumericOnly = false;
			this.ctiStationIdentifier.ConfigReadOnly = false;
			this.ctiStationIdentifier.ConfigTitle = "labelTextBox";
			this.ctiStationIdentifier.ConfigToolTipText = "";
			this.ctiStationIdentifier.ConfigValue = "configTextBox";
			this.ctiStationIdentifier.Location = new System.Drawing.Point(16, 212);
			this.ctiStationIdentifier.Name = "ctiStationIdentifier";
			this.ctiStationIdentifier.PasswordChar='\0';
			this.ctiStationIdentifier.Size = new System.Drawing.Size(320, 44);
			this.ctiStationIdentifier.TabIndex = 3;
			this.ctiStationIdentifier.TextBoxEnabled = true;
			// 
			// ctiDotNetFrameworkVersions
			//
			this.ctiDotNetFrameworkVersions.ConfigEnabled = true;
			this.ctiDotNetFrameworkVersions.ConfigMaxLength = 32767;
			this.ctiDotNetFrameworkVersions.ConfigNumericOnly = false;
			this.ctiDotNetFrameworkVersions.ConfigReadOnly = false;
			this.ctiDotNetFrameworkVersions.ConfigTitle = "labelTextBox";
			this.ctiDotNetFrameworkVersions.ConfigToolTipText = "";
			this.ctiDotNetFrameworkVersions.ConfigValue = "configTextBox";
			this.ctiDotNetFrameworkVersions.Location = new System.Drawing.Point(16, 212);
			this.ctiDotNetFrameworkVersions.Name = "ctiStationDotNetFrameworkVersion";
			this.ctiDotNetFrameworkVersions.PasswordChar='\0';
			this.ctiDotNetFrameworkVersions.ParseMultiline = true;
			this.ctiDotNetFrameworkVersions.MultilineDelimiterChar = ',';
			this.ctiDotNetFrameworkVersions.Size = new System.Drawing.Size(320, 44);
			this.ctiDotNetFrameworkVersions.TabIndex = 3;
			this.ctiDotNetFrameworkVersions.TextBoxEnabled = true;
			// 
			// ctiVersion
			// 
			this.ctiVersion.ConfigEnabled = true;
			this.ctiVersion.ConfigMaxLength = 32767;
			this.ctiVersion.ConfigNumericOnly = false;
			this.ctiVersion.ConfigReadOnly = false;
			this.ctiVersion.ConfigTitle = "labelTextBox";
			this.ctiVersion.ConfigToolTipText = "";
			this.ctiVersion.ConfigValue = "configTextBox";
			this.ctiVersion.Location = new System.Drawing.Point(16, 212);
			this.ctiVersion.Name = "ctiStationVersion";
			this.ctiVersion.PasswordChar='\0';
			this.ctiVersion.Size = new System.Drawing.Size(320, 44);
			this.ctiVersion.TabIndex = 3;
			this.ctiVersion.TextBoxEnabled = true;
			// 
			// ctiVersionLastConfirmedTime
			// 
			this.ctiVersionLastConfirmedTime.ConfigEnabled = true;
			this.ctiVersionLastConfirmedTime.ConfigMaxLength = 32767;
			this.ctiVersionLastConfirmedTime.ConfigNumericOnly = false;
			this.ctiVersionLastConfirmedTime.ConfigReadOnly = false;
			this.ctiVersionLastConfirmedTime.ConfigTitle = "labelTextBox";
			this.ctiVersionLastConfirmedTime.ConfigToolTipText = "";
			this.ctiVersionLastConfirmedTime.ConfigValue = "configTextBox";
			this.ctiVersionLastConfirmedTime.Location = new System.Drawing.Point(16, 212);
			this.ctiVersionLastConfirmedTime.Name = "ctiLastUpdated";
			this.ctiVersionLastConfirmedTime.PasswordChar='\0';
			this.ctiVersionLastConfirmedTime.Size = new System.Drawing.Size(320, 44);
			this.ctiVersionLastConfirmedTime.TabIndex = 3;
			this.ctiVersionLastConfirmedTime.TextBoxEnabled = true;
			// 
			// Proportion
			// 
			ConfigProportion = 0.99;
			// 
			// GeneralDescriptionPageView
			// 
			this.Name = "GeneralDescriptionPageView";
			this.Size = new System.Drawing.Size(1264, 715);
			panelMain.ResumeLayout(false);
			panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		} // !InitializeComponent()

		#endregion

		#endregion
		#region Event handlers

		/// <summary>
		///  Pushes any user changes to station description into the view's underlying model.
		/// </summary>
		private void stationDescriptionTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// The Text binding added in Initialize pushes into the model as well; this handler
			// sets the same property from the same text, so the two never disagree.
			stationConfigDetailsModel.StationDescription	= stationDescriptionTextBox.Text;
		} // !stationDescriptionTextBox_TextChanged()

		#endregion

	} // !GeneralDescriptionPageView
} // !ZenlaDex
