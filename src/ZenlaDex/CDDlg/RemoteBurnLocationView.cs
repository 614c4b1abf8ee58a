using log4net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using ZenlaDex.MediaExportClient;
using IMAPI2.Interop;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// View for burning to a destination reachable via the network.
	/// </summary>
	public class RemoteBurnLocationView : UserControl
	{
		#region Private variables

		// The required designer variable
		private Container components;
		#endregion

		#region Private Fields

		// remote burn
		private readonly GroupBox burnLocationGroup = new GroupBox();
		private	Button burnButton = new Button();
		private	ComboBox remoteCombo = new ComboBox();
		private	Label remoteLabellingHelpLabel = new Label();
		private	Label remoteMediaHelpLabel = new Label();
		private GroupBox languageGroup;
		private	CDRepresentationView repView;

		private	ArrayList remoteLocationList = new ArrayList();

		/// <summary>
		/// The logger is named after CDDlgView, so entries from this class appear under that name.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgView");
		#endregion

		#region Constructors and Initialization

		/// <summary>
		/// Default Constructor. Called by designer. Use setters to initialize with application data.
		/// </summary>
		public RemoteBurnLocationView()
		{
			// Required for designer support.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Runs on both the disposing and the finalizer path. It detaches the click and layout
			// handlers and drops all initiateBurn subscribers.
			Shutdown();
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Shutdown
		/// <summary>
		/// Delegate for initiating a burn.
		/// </summary>
		public delegate void InitiateBurnDelegate(object sender);

		private void Shutdown()
		{
			if (burnButton != null)
			{
				// Removing with a fresh delegate instance works because delegates compare equal by
				// target and method.
				burnButton.Click -= new EventHandler(burnButton_Click);
			}
			Layout -= new LayoutEventHandler(BurnLocationView_Layout);
			this.initiateBurn = null;
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion

		#region Public events

		/// <summary>
		/// Event initiating burn process.
		/// </summary>
		public event InitiateBurnDelegate initiateBurn;
		#endregion

		#region Public Properties
		/// <summary>
		/// The combo containing the remote stations that can be used as burn stations.
		/// </summary>
		public ComboBox RemoteCombo 
		{
			get { return remoteCombo; }
		}

        /// <summary>
        /// Property holding the TransmitLocationInfo instances containing remote burn locations AE Title and Alias.
        /// </summary>
		public ArrayList RemoteLocationList
		{
			get { return remoteLocationList; }
			// The combo binds to whatever list is held when Initialize runs. Set this before
			// calling Initialize, because a later assignment does not rebind.
			set { remoteLocationList = value; }
		}

		/// <summary>
		/// Property holding the remote burn station the user selected.
		/// </summary>
		public string SelectedRemoteLocation
		{
			get
			{
				// Returns null when nothing is selected, and "" only when the combo itself is
				// null.
				if (remoteCombo != null)
					return (string) remoteCombo.SelectedValue;
				return "";
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Initializes this burn location view.
		/// </summary>
		public void Initialize()
		{
			try
			{
				Dock = DockStyle.Fill;
				Layout +=new LayoutEventHandler(BurnLocationView_Layout);

				burnLocationGroup.Font = GuiFonts.NormalRegular(this);
				burnLocationGroup.Text = LR.GetString("LR_REMOTE_BURN_STATION");

				// This replaces the combo created by the field initializer. A reference taken from
				// RemoteCombo before this call points at a control that is never added to the
				// view.
				remoteCombo = new ComboBox();
				remoteCombo.DropDownStyle = ComboBoxStyle.DropDownList;
				burnLocationGroup.Controls.Add(remoteCombo);

				int height = GuiUtilities.ControlHeight(remoteCombo);
				remoteCombo.Height = height;

				// An ArrayList raises no change notifications, so items added after binding do not
				// show until the DataSource is reset. Every item must expose Alias and AeTitle,
				// and SelectedValue is then the AeTitle string.
				remoteCombo.DataSource = remoteLocationList;
				remoteCombo.DisplayMember = "Alias";
				remoteCombo.ValueMember = "AeTitle";


				remoteLabellingHelpLabel = new Label();
				remoteLabellingHelpLabel.BackColor = GuiColors.PopupDialogBackColor;
				remoteLabellingHelpLabel.ForeColor = GuiColors.CaptionTextHighlightColor;
				remoteLabellingHelpLabel.Text = LR.GetString("LR_REMOTE_LABELLING_HELP");
				burnLocationGroup.Controls.Add(remoteLabellingHelpLabel);

				remoteMediaHelpLabel = new Label();
				remoteMediaHelpLabel.BackColor = GuiColors.PopupDialogBackColor;
				remoteMediaHelpLabel.ForeColor = GuiColors.CaptionTextHighlightColor;
				remoteMediaHelpLabel.Text = LR.GetString("LR_REMOTE_MEDIA_HELP");
				burnLocationGroup.Controls.Add(remoteMediaHelpLabel);

				burnButton = new Button();
				burnButton.Text = LR.GetString("LR_BURN");
				burnButton.BackColor = GuiColors.ButtonBackColor;
				burnButton.ForeColor = GuiColors.ButtonForeColor;
				burnButton.Click += new EventHandler(burnButton_Click);
			
				GuiUtilities.SizeButton(this, burnButton);
				burnLocationGroup.Controls.Add(burnButton);

				languageGroup = new GroupBox();
				languageGroup.Text = LR.GetString("LR_LANGUAGE_OF_CHOICE");
				languageGroup.ForeColor = GuiColors.FrameForeColor;

				repView = new CDRepresentationView();
				repView.Initialize();
				languageGroup.Controls.Add(repView);

				burnLocationGroup.Controls.Add(languageGroup);

				Controls.Add(burnLocationGroup);
				// Must follow the DataSource assignment, because it searches the bound items.
				LoadUserPreferences();
			}
			catch (Exception e)
			{
				// Errors are only logged. The caller sees no exception, and the view may be left
				// partly built.
				log.Error("Initialize(): could not initialize. Error is: " + e.Message);
			}
		}

		#endregion

		#region Private Methods

		///<summary>
		/// Applies the sticky remote burn station preference.
		///</summary>
		private void LoadUserPreferences()
		{
			log.Debug("LoadUserPreferences(): applying burn location sticky preferences");
			string selectedAeTitle = UserPreferences.GetString("zenlaDex-PreferencesImpaxCDExportDialogSticky", "RemoteBurnAeTitle", true, "");
			if(!String.IsNullOrEmpty(selectedAeTitle))
			{
				// Each item is cast to TransmitLocationInfo. If several items share the title, the
				// last one is selected; if none match, the combo keeps its default selection.
				foreach(TransmitLocationInfo remote in remoteCombo.Items)
				{
					if(remote.AeTitle == selectedAeTitle)
					{
						remoteCombo.SelectedItem = remote;
					}
				}
			}
		}

		/// <summary>
		/// Saves the remote burn sticky preferences.
		/// </summary>
		private void SaveUserPreferences()
		{
			log.Debug("SaveUserPreferences(): saving remote burn dialog sticky preferences");
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "CJKRepresentation", repView.SelectedCJKRepresentation, false);			
			UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Language", repView.SelectedLanguage, false);
			
			// When nothing is selected, the previously stored station is left unchanged.
			if(remoteCombo != null && remoteCombo.SelectedValue!= null)
				UserPreferences.Set("zenlaDex-PreferencesImpaxCDExportDialogSticky", "RemoteBurnAeTitle", (string)remoteCombo.SelectedValue, true);
		}

		/// <summary>
		/// Handles the Layout event for the BurnLocationView.
		/// </summary>
		private void BurnLocationView_Layout(object sender, LayoutEventArgs e)
		{
			using (Graphics g = CreateGraphics())
			{

				burnLocationGroup.Location = new Point(0, 0);
				burnLocationGroup.Width = ClientSize.Width - 20;

				remoteLabellingHelpLabel.Location = new Point(20, 40);
				SizeF size = g.MeasureString(remoteLabellingHelpLabel.Text, remoteLabellingHelpLabel.Font);
				int width = Convert.ToInt32(size.Width);
				// Integer division plus one, so any partial line counts as a whole one. For
				// example, 900 px of text over 400 px of available width gives 900/400+1 = 3
				// lines. The available width is kept at no less than 1 px.
				int textWidth = Math.Max(1, burnLocationGroup.ClientSize.Width - 50);
				int lines = width / textWidth + 1;
				remoteLabellingHelpLabel.Size = new Size(textWidth, GuiFonts.NormalRegular(this).Height * lines);

				// Each control is placed relative to the Bottom of the one before it, so these
				// steps must keep this order.
				remoteCombo.Location = new Point(remoteLabellingHelpLabel.Left, remoteLabellingHelpLabel.Bottom + 5);
				remoteCombo.Width = burnLocationGroup.ClientSize.Width/2;

				remoteMediaHelpLabel.Location = new Point(remoteCombo.Left, remoteCombo.Bottom + 10);
				width = Convert.ToInt32(g.MeasureString(remoteMediaHelpLabel.Text, remoteMediaHelpLabel.Font).Width);
				lines = width/textWidth + 1;
				remoteMediaHelpLabel.Size = new Size(textWidth, GuiFonts.NormalRegular(this).Height * lines);

				languageGroup.Width = ClientSize.Width / 2 - 10;
				repView.Location = new Point(10, 10);
				repView.Width = languageGroup.ClientSize.Width - 20;

				languageGroup.Height = repView.Height + 30;

				languageGroup.Location = new Point(remoteMediaHelpLabel.Left, remoteMediaHelpLabel.Bottom + 10);

				burnButton.Location = new Point(burnLocationGroup.ClientSize.Width - burnButton.Width - 20,
					languageGroup.Bottom + 20);

				// now that the other controls have been laid out the
				// burnLocationGroup can be sized to their sum
				burnLocationGroup.Height = 40 +
					remoteLabellingHelpLabel.Height + 5 + 
				    remoteCombo.Height + 10 +
					remoteMediaHelpLabel.Height + 10 +
					languageGroup.Height + 10 +
					burnButton.Height + 20;
			}
		}

		/// <summary>
		/// Handles the click event on the burn button. Fires the initiateBurn delegate.
		/// </summary>
		private void burnButton_Click(object sender, EventArgs e)
		{
			// Preferences are saved before the event is raised, so the choice is stored even when
			// there is no subscriber or a handler throws.
			SaveUserPreferences();
			if (initiateBurn != null)
				initiateBurn(this);
			
		}
		#endregion
	}
}
