using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;

using log4net;

using Crownwood.Magic.Controls;
using Crownwood.Magic.Collections;

using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.Views;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Client.Core.Data;

using ZenlaDex.Framework;
using ZenlaDex.Ris.Framework;

using ZenlaDex.LanguageResources;
using ZenlaDex.Xml.Serialization;

using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;


using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;


namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Shows the study description, the study status and keywords, the attachments, the protocol
	/// and the configurable web search tabs.
	/// </summary>
	public class StudyView : TextAreaConfigurableControlBaseView, IXPanderContent
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(StudyView));
		#region Members

        public const string ViewId = "Study";

		/// <summary>
		/// Child View ID for the Study comments
		/// </summary>
		public const string c_childViewID_StudyComments = "StudyComments";


		/// <summary>
		/// Child View ID for KeyWords
		/// </summary>
		public const string c_childViewId_KeyWords = "KeyWords";

		private const int c_minHeightshowningTabButtons = 28;

		private StudyModel studyModel;
        
		private TabControl tabControl;
		private TabPage tabPageDescription;
		private TabPage tabPageProtocol;
		private ProtocolTabControl protocolControl;
        private FormViewer.FormViewerControl formViewer;

		private ViewSchemas viewSchema;

		private readonly ArrayList webTabs = new ArrayList();
		private readonly TabPageCollection fixedTabPages = new TabPageCollection();

		ResizeRequestEventHandler AttViewerResizeRequestHandler;
		private Panel panelFormViewer;
		private Panel panelStatusAndKeywords;

		private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		private bool suppressStudyStatusChangedEvent;
		private bool layoutSuspended;
		private Panel panelStatus;
		private Label labelStudyStatus;
		private Panel panelKeywords;
		private Label labelKeywords;
		private NoMouseWheelComboBox comboStudyStatus;
		private NoMouseWheelComboBox comboKeywords;
		private KeywordsForm keywordsForm;
		private System.ComponentModel.Container components;
		private CustomToolTip tooltip;
		private string lastPatientId;

		/// <summary>
		/// The ScrollResize of the Xpander Control
		/// </summary>
        public event ResizeRequestEventHandler ResizeRequest;
	
		/// <summary>
		/// The XPanderCaptionRequest of the Xpander Control
		/// </summary>
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;



		/// <summary>
		/// The delegate for the EventHandler
		/// </summary>
		public delegate void KeywordsInitializeRequestEventHandler(object sender);



		/// <summary>
		/// The KeywordsInitializeRequest of the StudyView
		/// </summary>
		public event KeywordsInitializeRequestEventHandler KeywordsInitializeRequest;

		/// <summary>
		/// The delegate for the WebTabPage EventHandler
		/// </summary>
		public delegate void MaximizeWebTabs(object sender, TabControl tc ); 

		/// <summary>
		/// The event that is called when the webtab maximises.
		/// </summary>
		public event MaximizeWebTabs maximizeWebTabs;

		/// <summary>
		/// The delegate for Hiding the WebTab EventHandler
		/// </summary>
		public delegate void HideWebTab( object sender); 

		/// <summary>
		/// Called when the webtab control needs to restore it's size.
		/// </summary>
		public event HideWebTab hideWebTab;

        /// <summary>
        /// model-controller.view-1-0-n-schema for FormViewer.
        /// </summary>
        public ViewSchemas ViewSchema
        {
            get { return viewSchema; ; }
            set { viewSchema = value; }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the StudyView class.
		/// </summary>
		public StudyView()
		{
			// Registers this instance before the controls exist, so anything reading the registry
			// during construction sees a view whose fields are still null.
			ViewRegistry.Instance.StudyView = this;
			
			InitializeComponent();
		}


		#endregion


		#region Initialization

		/// <summary>
		/// Initializes all fields.
		/// </summary>
		public override bool Initialize()
		{
			components = null;

			// Initialize assumes the attached model is a StudyModel. Any other model type throws
			// an InvalidCastException here.
			studyModel = (StudyModel)Model;

			// Both panels stay hidden until StudyView_ModelChanged reports that data is loaded, so
			// an empty form is never shown.
			panelStatusAndKeywords.Visible = false;
			panelFormViewer.Visible = false;
            
			tabControl.ShowArrows = true;
			tabControl.ShowClose = false;
			tabControl.AllowDragReorder = true;
			tabControl.ShrinkPagesToFit = false;
			//if doesn't have authorization, the new button stays hidden
			if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.SMART_SEEK_CONFIGURE"))
				tabControl.ShowNewButton = true;
			tooltip = new CustomToolTip(ToolTipType.Normal);
			tooltip.SetBalloonText(tabControl.NewButton, tabControl.NewButton.Handle, LR.GetString("LR_NEW"));
			tooltip.SetBalloonText(tabControl.MaximizeButton, tabControl.MaximizeButton.Handle, LR.GetString("LR_MAXIMIZE"));
			tooltip.SetBalloonText(tabControl.RestoreButton, tabControl.RestoreButton.Handle, LR.GetString("LR_RESTORE"));
			tooltip.SetBalloonText(tabControl.LeftButton, tabControl.LeftButton.Handle, LR.GetString("LR_PREVIOUS"));
			tooltip.SetBalloonText(tabControl.RightButton, tabControl.RightButton.Handle, LR.GetString("LR_NEXT"));


			tabControl.BackColor = CooperColors.Black;
			tabControl.ForeColor = CooperColors.Grey4;
			tabControl.TextColor = CooperColors.Grey4;
			tabControl.TextInactiveColor = CooperColors.Grey3;

			tabControl.Font = GuiFonts.NormalRegular( this.screenIndex );

			// The combos take the palette's editable back and its text colour (the text area's palette gives Grey3 its
			// regular border and Black its background: in a light theme their text was light on black).
			comboStudyStatus.BackColor = CooperColors.Grey1;
			comboStudyStatus.ForeColor = CooperColors.Grey4;

			comboKeywords.BackColor = CooperColors.Grey1;
			comboKeywords.ForeColor = CooperColors.Grey4;
			// Keywords stay disabled until a study is shown, so the user cannot pick "..." and
			// associate keywords with nothing.
			comboKeywords.Enabled = (studyModel.ShownStudyInfo != null); //to avoid user attempting to associate keywords before study is loaded


			tabPageDescription.Title = LR.GetString("LR_DESCRIPTION");
			labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ":";
			labelKeywords.Text = LR.GetString("LR_KEYWORDS") + ":";


			// Now align the combo boxes and the labels, to look good for any language.
			comboKeywords.Left = labelKeywords.Bounds.Right + 5;
			labelStudyStatus.Left = 0;
			comboStudyStatus.Left = labelStudyStatus.Bounds.Right + 5;

			// The status combo must be sized before the panel width is taken from its right edge
			// on the next line.
			InitialiseStudyStatusCombo();

			panelStatus.Width = comboStudyStatus.Left + comboStudyStatus.Width;

			formViewer = new ZenlaDex.TextArea.FormViewer.FormViewerControl();
			formViewer.Model = studyModel;
			formViewer.Location = new Point(0, 0);
			formViewer.Dock = DockStyle.Fill;
			
            // The panel follows the form viewer's height through this handler, and the form viewer
            // follows the panel's width through the holder handler below. Each handler acts only
            // when its size differs, which stops the two from resizing each other in a loop.
            formViewer.Resize += new EventHandler(OnFormViewerResize);
			//this ensures the xpander works properly on study change - formviewer height
			//remains zero if form has no properties but still visible if multiple calls occur
			//quickly one after another
			
            panelFormViewer.Controls.Add(formViewer);
			panelFormViewer.Resize += new EventHandler(OnFormViewerHolderResize);


            // Pages in this collection are passed to the attachment tab update as fixed, so they
            // are kept when attachment tabs are rebuilt.
            fixedTabPages.Add(tabPageDescription);

			AttViewerResizeRequestHandler = new ResizeRequestEventHandler(OnAttViewerResizeRequest);

			// Set tab control to take the full view. 
			tabControl.Dock = DockStyle.Fill;
			tabPageDescription.Dock = DockStyle.Fill;


            this.Dock = DockStyle.Fill;

            FormViewerControl = formViewer;
			// Web tabs need tabControl to exist already, because AddWebPage scans its pages for
			// duplicates and CreateWebTabs adds the pages to it.
			CreateWebTabs();
			return base.Initialize();
		}

		private void InitialiseStudyStatusCombo()
		{
			int width = 0, height = 0;

			// Create a Graphics object for measuring the string.
			using (Graphics g = Graphics.FromHwnd(comboStudyStatus.Handle))
			{
				foreach (PACSStudyStatusElement element in PACSStudyStatusElement.OrderedPACSStudyStatusElement)
				{
					string open = element.ToString(); // Get the localized string of the study status

					// Statuses whose localized text is empty are left out of the combo entirely,
					// not just left out of the measurement.
					if (open.Length > 0)
					{
						SizeF sizeOfOpen = g.MeasureString(open, comboStudyStatus.Font);
						height = Math.Max(height, (int)sizeOfOpen.Height);
						width = Math.Max(width, (int)sizeOfOpen.Width);
						comboStudyStatus.Items.Add(element);
					}
				}
			}
			// The width is the widest status text plus 25 for the drop-down button, and never less
			// than the designer's 169. For example, text 120 wide gives 169, and text 160 wide
			// gives 185.
			comboStudyStatus.Width = Math.Max(width + 25, 169);
			comboStudyStatus.Height = height;
			// Clearing the selection goes through ClearStudyStatusCombo so that no
			// StatusUpdateEvent is published during setup.
			ClearStudyStatusCombo();
			comboStudyStatus.Enabled = false;
		}

		/// <summary>
		/// Disabling also empties the list, so a stale "..." entry cannot be picked later.
		/// </summary>
		public void EnableKeywords(bool enable)
		{
			if (!enable)
			{
				comboKeywords.Items.Clear();
			}
			comboKeywords.Enabled = enable;
			labelKeywords.Enabled = enable;
		}

		/// <summary>
		/// Loads the list of keywords into the combo box and enables all the
		/// controls in the panel, including the text label.
		/// </summary>
		/// <param name="keywords">The list of keywords to load - can be empty.</param>
        internal void LoadStudyKeywords(string[] keywords)
        {
            // Clearing the list also removes the designer's "..." entry. It is added back below
            // only for authorized users.
            comboKeywords.Items.Clear();
            int width = 0, height = 0;
            // Create a Graphics object for measuring the string.
            using (Graphics g = Graphics.FromHwnd(comboKeywords.Handle))
            {
                if (keywords != null)
                {
                    foreach (string item in keywords)
                    {
                        SizeF sizeOfItem = g.MeasureString(item, comboKeywords.Font);
                        height = Math.Max(height, (int)sizeOfItem.Height);
                        width = Math.Max(width, (int)sizeOfItem.Width);
                        comboKeywords.Items.Add(item);
                    }
                }
            }
           
            
            // Uses the same sizing rule as the status combo: widest item plus 25, and at least
            // 169. The "..." entry is added after measuring, so it never widens the box.
            comboKeywords.Width = Math.Max(width + 25, 169);
            comboKeywords.Height = height;
            // make sure No accidentaly edit event.
            if (comboKeywords.Items.Count > 0 )
            {
                // Selecting a real keyword first means "..." is not the initial selection, which
                // would otherwise open the keywords dialog at once.
                comboKeywords.SelectedIndex = 0;
            }
            bool  isAssociateKewordsAutorized = false;
            // The per-study associate right can only be checked for a PacsStudy. Any other
            // worklist item relies on the two global rights below.
            if (this.studyModel.WorkListItem is PacsStudy)
            {
                GlobalStudyId globalStudyId = ((WorkListItem)this.studyModel.WorkListItem).GlobalStudyId;
                isAssociateKewordsAutorized = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE", globalStudyId);
            }
            if ( isAssociateKewordsAutorized ||
                 LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.KEYWORDS.EDIT") || 
                 LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.KEYWORDS.SYSTEM"))
            {
                
                // "..." is the entry that opens the keywords dialog in
                // _comboKeywords_SelectedValueChanged.
                comboKeywords.Items.Add("...");
            }

            // Adjust the outer panel.
            panelKeywords.Width = comboKeywords.Left + comboKeywords.Width;

            // Recomputed after loading because the study info can still be null even though
            // keywords were passed in.
            comboKeywords.Enabled = (this.studyModel.ShownStudyInfo != null); //some error occurred after loading study properties
            
        }

		#endregion Initialize

		#region Building Tabpages
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (tooltip != null)
				{
					tooltip.Dispose();
					tooltip = null;
				}
				maximizeWebTabs = null;
				hideWebTab = null;
				ResizeRequest = null;
				XpanderCaptionRequest = null;
				KeywordsInitializeRequest = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Clean up any resources being used, especially event hookups.This is the first method
        /// called by ReadingControl ...
		/// </summary>
		public override void ShutDown()
		{
			StudyModel attachedModel = Model as StudyModel;
			if (attachedModel != null)
			{
				attachedModel.ModelChanged -= new EventHandler(StudyView_ModelChanged);
			}
			base.ShutDown();

			if (comboKeywords != null)
			{
				comboKeywords.SelectedValueChanged -= _comboKeywords_SelectedValueChanged;
			}
			// Controls are cleared before tabControl is disposed below, so the tab control is
			// detached from this view first.
			Controls.Clear();


			if (tabControl != null)
			{
				tabControl.PageGotFocus -= OnTabPageGotFocus;
				tabControl.DoubleClickTab -= tabControl_DoubleClickTab;
				tabControl.PopupMenuDisplay -= tabControl_PopupMenuDisplay;
				tabControl.MaximizedPressed -= tabControl_MaximizedPressed;
				tabControl.NewPressed -= tabControl_NewPressed;
				tabControl.PageDragEnd -= tabControl_PageDragEnd;
				tabControl.OnTabClicked -= tabControl_OnTabClicked;

				// remove each tabpage from tabcontrol
				for (int i = 0; i < tabControl.TabPages.Count; i++)
				{
					// Each page is disposed before Clear, because Clear only removes pages from
					// the collection.
					tabControl.TabPages[i].Dispose();
				}
				tabControl.TabPages.Clear();
				tabControl.Dispose();
				tabControl = null;
			}
			if (keywordsForm != null)
			{
				keywordsForm.Dispose();
				keywordsForm = null;
			}
            if (formViewer != null)
            {
                formViewer.Resize -= new EventHandler(OnFormViewerResize);
                formViewer.Clear();
                formViewer = null;
            }
		}


		private void CreateProtocolTabPage()
		{
			// Built in InitializeComponent but not added to the tab control there.
			// ShowOrHideTabPageProtocol adds it only when the shown study has a procedure
			// protocol.
			tabPageProtocol = new TabPage();

			tabPageProtocol.AutoScroll = true;
			tabPageProtocol.DockPadding.All = 8;
			tabPageProtocol.Location = new System.Drawing.Point(0, 0);
			tabPageProtocol.Name = "_tabPageProcol";
			tabPageProtocol.Size = new System.Drawing.Size(745, 351);
			tabPageProtocol.TabIndex = tabControl.TabPages.Count;
            tabPageProtocol.Title = LR.GetString("LR_EXT_AUTHENTICATION_PROTOCOL");

			tabPageProtocol.Tag = LR.GetString("LR_EXT_AUTHENTICATION_PROTOCOL");
			tabPageProtocol.AutoScroll = true;

			this.protocolControl = new ProtocolTabControl(this);
			tabPageProtocol.Controls.Add(protocolControl);
		}
		/// <summary>
		/// Creates the web tabs from setting in user preferences. Parses the search configurations into various tabs.
		/// </summary>
		private void CreateWebTabs()
		{
			try
			{
                SearchConfigurations configs = null;

                // Reads the older format: a plain ArrayList of SearchConfiguration items.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ArrayList), new Type[] { typeof(SearchConfiguration) });

                XElement preferences = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "WebSearchConfig");

                if (preferences != null)
                {
                    // The preference element wraps the stored document, and the first descendant
                    // is taken as the serialized root. If there is no descendant, this is null and
                    // the ToString calls below throw. That exception is caught by the outer
                    // handler.
                    XElement xmlSearchConfigs = preferences.Descendants().Select(access => access).FirstOrDefault();

                    // Check to see if this is using the new data contract serializer
                    try
                    {
                        // Any failure here is taken to mean the data is in the legacy ArrayList
                        // format.
                        configs = (SearchConfigurations)SerializationHelper.FromXml(typeof(SearchConfigurations), xmlSearchConfigs.ToString(SaveOptions.DisableFormatting));
                    }
                    catch
                    {
                        //Must be a legacy ArrayList
                        ArrayList al = xmlSerializer.Deserialize(new StringReader(xmlSearchConfigs.ToString(SaveOptions.DisableFormatting))) as ArrayList;

                        if (al != null)
                        {
                            configs = new SearchConfigurations();
                            foreach (object config in al)
                            {
                                SearchConfiguration sc = config as SearchConfiguration;
                                if (sc != null)
                                {
                                    configs.Add(sc);
                                }
                                else
                                {
                                    // Items that are not SearchConfiguration are logged and
                                    // dropped, so one bad entry does not discard the rest.
                                    ExceptionLogger.LogException(new Exception("Null SearchConfiguration"), "CreateWebTabs(): null search configuration item found", true, true);
                                }
                            }
                        }
                        //otherwise no Search Configuration(s) exist
                        //Now we save in the new serialization model so next time will be picked up by above decleration
                        SaveSearchConfigurations(configs);
                    }
                }

				// When there are no preferences or nothing could be read, configs stays null and
				// only the final sort runs.
				if(configs != null)
				{	
					foreach(SearchConfiguration config in configs)
					{
						// A tab with no name gets the localized default title, so its header is
						// never blank.
						if(string.IsNullOrEmpty(config.TabName)) 
						{
							config.TabName = LR.GetString("LR_TITLE");
						}
						// The configs here are the ones just loaded, so the duplicate check in
						// AddWebPage only catches web tabs already in tabControl.
						AddWebPage(config);
					}

					//sort the pages before we add
					webTabs.Sort(new TabPageCollectionComparer());

					//now add the webtab pages (which are sorted) to the tabcontrol
					TabPage[] pages = (TabPage[])webTabs.ToArray(typeof(TabPage));
					// Pages are added as an array in one AddRange call, once sorting is done.
					tabControl.TabPages.AddRange(pages);
				}
			}
		
			catch(Exception ex)
			{
				ExceptionLogger.LogException(ex, "CreateWebTabs(): could not deserialize web search config", true, true);
			}

			//need to sort again here (not embedded code in sorting above) to order user created tabs:
			tabControl.TabPages.Sort(new TabPageCollectionComparer());
		}

		/// <summary>
		/// Adds the web page.
		/// </summary>
		/// <param name="config">The config to create tab.</param>
		private void AddWebPage(SearchConfiguration config)
		{
			try
			{
				// check to see if this tab already exists.
				bool found = false;
				int i;
				// TabUid acts as the identity of a tab. A config whose Uid is already shown is
				// skipped, so no duplicate tab appears.
				for (i = 0; i < tabControl.TabPages.Count; i++) 
				{
					WebTabPage page = tabControl.TabPages[i] as WebTabPage;
					if (page != null) 
					{
						if (page.Uid.ToString() == config.TabUid) 
						{
							found = true;
							break;
						}
					}

				}

				// don't draw the tab if it already exists.
				if(found)
				{
					return;
				}

				WebTabPage newTab = new WebTabPage();
				// A TabUid that is not a valid Guid throws here. The catch below logs it and skips
				// only this tab.
				newTab.Uid = new Guid(config.TabUid);
				newTab.AllowDragReorder = true;
				// The saved TabIndex is what the later comparer sorts by.
				newTab.TabIndex = config.TabIndex;
				newTab.AutoScroll = true;
				newTab.SearchConfiguration = config;
				newTab.Location = new System.Drawing.Point(0, 0);
				newTab.Name = config.TabUid;
				newTab.Dock = DockStyle.Fill;
				newTab.Title = config.TabName;
				newTab.navigateWeb += new WebTabPage.NavigateWeb(this.page_navigateWeb);
				newTab.configSaved += new WebTabPage.ConfigSaved(this.newTab_configSaved);
				newTab.OnKeyDown += new KeyEventHandler(page_OnKeyDown);
				newTab.DockPadding.All = 8;
				// The tab goes into webTabs only. CreateWebTabs adds it to tabControl later.
				webTabs.Add(newTab);
				if (config.TabLoadOption == TabLoadOptions.OnShow)
				{
					// OnShow tabs start their search at once, without study info.
					newTab.NavigateWebSearch(null, config.TabLoadOption);
				}
			}
			catch(Exception ex)
			{
				log.Error("Problem adding Search Configuration Tab.", ex);
			}
		}

		/// <summary>
		/// Creates the new web tab.
		/// </summary>
		private void CreateNewWebTab()
		{
			// Put cursor in wait state.
			// This could happen with really old machines...
			Cursor = Cursors.WaitCursor;

			// new web page
			SearchConfiguration config = new SearchConfiguration();
			config.Enabled = true;
			config.SearchEngine = SearchEngines.Ignore;
			// Starts with a single empty ignore word, not an empty array.
			config.IgnoreWords = new string[]{""};
			config.SearchAttributes = new string[]{"StudyDescription"};
			config.CustomUrl = string.Empty; // just in case.
            config.MaximizeOnHotkey = false;

			config.TabName = LR.GetString("LR_TITLE");
			config.HideConfigureButton = false;

			WebTabPage newWebPage = new WebTabPage();

			newWebPage.SearchConfiguration = config;
			newWebPage.AutoScroll = true;
			newWebPage.DockPadding.All = 8;
			newWebPage.Location = new System.Drawing.Point(0, 0);
			newWebPage.Name = "newTab";
			newWebPage.Dock = DockStyle.Fill;
			newWebPage.AllowDragReorder = true;
			// The localized title is only the initial name. The user's chosen name is stored in
			// the config when it is saved.
			newWebPage.Title = LR.GetString("LR_TITLE"); //the new tab will use a localized name and add it to 
			//the config when it's saved
			newWebPage.configSaved += new WebTabPage.ConfigSaved(this.newTab_configSaved);
			newWebPage.navigateWeb += new WebTabPage.NavigateWeb(this.page_navigateWeb);
			newWebPage.OnKeyDown += new KeyEventHandler(page_OnKeyDown);
			//set the tab index to the count of the tabs in the tabcontrol.
			config.TabIndex = tabControl.TabPages.Count;
			tabControl.TabPages.Add(newWebPage);
			tabControl.SelectedTab = newWebPage;
			webTabs.Add(newWebPage);
			// The new tab is saved at once, so it is kept even if it is never configured.
			SaveWebTabs();

			//Put cursor back to default
			Cursor = Cursors.Default;
		}


        

	
		#endregion
        #region Layout
        private void InitializeComponent()
        {
            this.tabControl = new Crownwood.Magic.Controls.TabControl();
            this.tabPageDescription = new Crownwood.Magic.Controls.TabPage();
            this.panelStatusAndKeywords = new System.Windows.Forms.Panel();
            this.panelKeywords = new System.Windows.Forms.Panel();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.comboStudyStatus = new ZenlaDex.Pacs.Framework.NoMouseWheelComboBox();
            this.comboKeywords = new ZenlaDex.Pacs.Framework.NoMouseWheelComboBox();
            this.labelStudyStatus = new System.Windows.Forms.Label();
            this.panelFormViewer = new System.Windows.Forms.Panel();
            this.tabPageDescription.SuspendLayout();
            this.panelStatusAndKeywords.SuspendLayout();
            this.panelKeywords.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.BackColor = System.Drawing.Color.Black;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.DockPadding.All = 8;
            this.tabControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this.tabControl.InsetBorderPagesOnly = true;
            this.tabControl.InsetPlain = false;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.PositionTop = true;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTab = this.tabPageDescription;
            this.tabControl.Size = new System.Drawing.Size(744, 380);
            this.tabControl.Style = Crownwood.Magic.Common.VisualStyle.Office2003;
            this.tabControl.TabIndex = 1;
            this.tabControl.BoldSelectedPage = true;
            this.tabControl.ShowMaximizeRestore = true;
            this.tabControl.HandleTabKeys = true;
            this.tabControl.DoubleClickTab += new Crownwood.Magic.Controls.TabControl.DoubleClickTabHandler(this.tabControl_DoubleClickTab);
            this.tabControl.PopupMenuDisplay += new System.ComponentModel.CancelEventHandler(this.tabControl_PopupMenuDisplay);
            this.tabControl.MaximizedPressed += new System.EventHandler(this.tabControl_MaximizedPressed);
            this.tabControl.PageGotFocus += new System.EventHandler(this.OnTabPageGotFocus);
            this.tabControl.NewPressed += new System.EventHandler(this.tabControl_NewPressed);
            this.tabControl.PageDragEnd += new Crownwood.Magic.Controls.PageDropHandler(this.tabControl_PageDragEnd);
            this.tabControl.OnTabClicked += new Crownwood.Magic.Controls.TabClickedHandler(this.tabControl_OnTabClicked);

            CreateProtocolTabPage();

            this.tabControl.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
            this.tabPageDescription});
            this.tabControl.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.tabControl.TextInactiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            // 
            // tabPageDescription
            // 
            this.tabPageDescription.AutoScroll = true;
            this.tabPageDescription.Controls.Add(this.panelStatusAndKeywords);
            this.tabPageDescription.Controls.Add(this.panelFormViewer);
            this.tabPageDescription.DockPadding.All = 8;
            this.tabPageDescription.Location = new System.Drawing.Point(0, 0);
            this.tabPageDescription.Name = "_tabPageDescription";
            this.tabPageDescription.Size = new System.Drawing.Size(745, 351);
            this.tabPageDescription.TabIndex = 0;
            this.tabPageDescription.Title = LR.GetString("LR_DESCRIPTION");
            this.tabPageDescription.Tag = "Description";
            this.tabPageDescription.Resize += new System.EventHandler(this.tabPageDescription_Resize);
            // 
            // panelStatusAndKeywords
            // 
            this.panelStatusAndKeywords.Controls.Add(this.panelKeywords);
            this.panelStatusAndKeywords.Controls.Add(this.panelStatus);
            this.panelStatusAndKeywords.Location = new System.Drawing.Point(8, 108);
            this.panelStatusAndKeywords.Name = "_panelStatusAndKeywords";
            this.panelStatusAndKeywords.Size = new System.Drawing.Size(410, 70);
            this.panelStatusAndKeywords.TabIndex = 4;
            // 
            // panelKeywords
            // 
            this.panelKeywords.Controls.Add(this.labelKeywords);
            this.panelKeywords.Controls.Add(this.comboKeywords);
            this.panelKeywords.Location = new System.Drawing.Point(0, 35);
            this.panelKeywords.Name = "_panelKeywords";
            this.panelKeywords.Size = new System.Drawing.Size(360, 32);
            this.panelKeywords.TabIndex = 4;
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.labelStudyStatus);
            this.panelStatus.Controls.Add(this.comboStudyStatus);
            this.panelStatus.Name = "_panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(352, 32);
            this.panelStatus.Location = new System.Drawing.Point(0, 0);
            this.panelStatus.TabIndex = 3;
            // 	
            // comboStudyStatus
            // 
            this.comboStudyStatus.Location = new System.Drawing.Point(90, 0);
            this.comboStudyStatus.Name = "comboStudyStatus";
            this.comboStudyStatus.Size = new System.Drawing.Size(169, 21);
            this.comboStudyStatus.TabIndex = 3;
            this.comboStudyStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStudyStatus.SelectedValueChanged += new System.EventHandler(this.OnSelectedStudyStatusChanged);
            // 
            // labelStudyStatus
            //
            this.labelStudyStatus.AutoSize = true;
            this.labelStudyStatus.Location = new System.Drawing.Point(0, 0);
            this.labelStudyStatus.Name = "_labelStudyStatus";            
            this.labelStudyStatus.Size = new System.Drawing.Size(71, 17);
            this.labelStudyStatus.TabIndex = 2;
            this.labelStudyStatus.Text = "labelStudyStatus";
            this.labelStudyStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboKeywords
            // 
            this.comboKeywords.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboKeywords.Location = new System.Drawing.Point(96, 0);
            this.comboKeywords.Name = "_comboKeywords";
            this.comboKeywords.Size = new System.Drawing.Size(169, 96);
            this.comboKeywords.TabIndex = 3;
            this.comboKeywords.Items.Add("...");
            this.comboKeywords.SelectedValueChanged += new System.EventHandler(this._comboKeywords_SelectedValueChanged);

            // 
            // labelKeywords
            // 
            this.labelKeywords.AutoSize = true;
            this.labelKeywords.Location = new System.Drawing.Point(0, 0);
            this.labelKeywords.Name = "_labelKeywords";
            this.labelKeywords.Size = new System.Drawing.Size(71, 17);
            this.labelKeywords.TabIndex = 0;
            this.labelKeywords.Text = "labelKeywords";
            this.labelKeywords.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // panelFormViewer
            // 
            this.panelFormViewer.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFormViewer.Location = new System.Drawing.Point(8, 8);
            this.panelFormViewer.Name = "_panelFormViewer";
            this.panelFormViewer.Size = new System.Drawing.Size(729, 100);
            this.panelFormViewer.TabIndex = 2;
            // 
            // StudyView
            // 
            this.Controls.Add(this.tabControl);
            this.Name = "StudyView";
            this.Size = new System.Drawing.Size(744, 380);
            this.tabPageDescription.ResumeLayout(false);
            this.panelStatusAndKeywords.ResumeLayout(false);
            this.panelKeywords.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		#region Embedding childviews


		/// <summary>
		/// Overrides the base in order to embed the component with the specified id into a container. If the component should
		/// not be embedded, because the container already displays it, return null.
		/// </summary>
		/// <param name="componentIdentifier">The identification of the component that is requested.</param>
		/// <returns>The displayable component.</returns>
		public override Control GetContainer(string componentIdentifier)
		{
			if (componentIdentifier == c_childViewId_KeyWords)
			{
				if (keywordsForm != null)
				{
					keywordsForm.Dispose();
				}
				keywordsForm = new KeywordsForm();
				keywordsForm.BackColor = CooperColors.Black;
				keywordsForm.Text = LR.GetString("LR_KEYWORDS");
				return keywordsForm;
			}
			return base.GetContainer(componentIdentifier);
		}


        /// <summary>
        /// Hides the container of the component with the specified id.
        /// </summary>
        /// <param name="componentIdentifier">The identification of the component.</param>
        public void HideContainer(string componentIdentifier)
        {
            if (componentIdentifier == c_childViewId_KeyWords)
            {
                // Close only hides the form here. GetContainer creates a new one the next time it
                // is asked for. If keywordsForm was never created, this call throws.
                keywordsForm.Close(); // just hiding from the UI.
            }
        }

		/// <summary>
		/// Suspends the control from layout..
		/// </summary>
		public void Suspend()
		{	
			tabPageDescription.SuspendLayout();
			// The flag makes the next ModelChanged resume layout exactly once.
			layoutSuspended = true;
		}

		/// <summary>
		/// Selects the first attachment tab that has a specified category for an attachment.
		/// </summary>
		/// <param name="aCategory">The attachment category</param>
		public void SelectAttachmentTab(string aCategory)
		{
			foreach (TabPage page in tabControl.TabPages)
			{
				string category = page.Tag as string;
				// The match is not case sensitive and is against the page Tag. The Description
				// page has the Tag "Description", and the protocol page has its localized title as
				// its Tag.
				if (String.Compare(category, aCategory, true) == 0)
				{
					tabControl.SelectedTab = page;
					break;
				}
			}
		}

		/// <summary>
		/// Overrides the base in order to embed the child view claiming the specified identifier.
		/// </summary>
		/// <param name="childViewId">The id of the child view.</param>
		/// <param name="childView">The control representing the child view.</param>
		/// <returns>True if the child view was successfully embedded.</returns>
		public override bool EmbedChildView(string childViewId, Control childView)
		{
			bool retVal;
			switch (childViewId)
			{
				case c_childViewId_KeyWords:
					{
						panelKeywords.Controls.Add(childView);
						childView.Dock = DockStyle.Fill;
						retVal = true;
						break;
					}
				default:
					{
						retVal = base.EmbedChildView(childViewId, childView);
						break;
					}
			}
			return retVal;
		}

		#endregion


		#region MVC events

		protected override void OnModelAttached()
		{
			StudyModel model = Model as StudyModel;

			// protocolControl is created in InitializeComponent, so it exists before any model is
			// attached. It is given the model even when the model is null.
			this.protocolControl.StudyModel = model;
			
			if (model != null)
			{
				model.ModelChanged += new EventHandler(StudyView_ModelChanged);
			}
			
			base.OnModelAttached ();
		}

		void ShowOrHideTabPageProtocol()
		{
			if (studyModel.ShownStudyInfo != null && studyModel.ShownStudyInfo.ProcedureProtocol != null)
			{
				if (!tabControl.TabPages.Contains(tabPageProtocol))
				{
					// The protocol page is appended after all existing pages.
					tabPageProtocol.TabIndex = tabControl.TabPages.Count;
					tabControl.TabPages.Add(tabPageProtocol);
				}

				// Marking the page as fixed keeps it through attachment tab rebuilds while a
				// protocol exists. It is unmarked again when no protocol is shown.
				if (!fixedTabPages.Contains(tabPageProtocol))
				{
					fixedTabPages.Add(tabPageProtocol);
				}
			}
			else
			{
				if (tabControl.TabPages.Contains(tabPageProtocol))
				{
					tabControl.TabPages.Remove(tabPageProtocol);
				}
				if (fixedTabPages.Contains(tabPageProtocol))
				{
					fixedTabPages.Remove(tabPageProtocol);
				}
			}
		}
		/// <summary>
		/// Handles the ModelChanged event.
		/// </summary>
		private void StudyView_ModelChanged(object sender, EventArgs e)
		{
			bool isDataLoaded = studyModel.DataLoaded;
			TaUseContexts context = studyModel.GetUseContextForShownStudy(true);
			// The form viewer is updated first, so its height is settled before layout resumes
			// below.
			UpdateFormViewer(isDataLoaded, context);
            
			//to remove flickering: allow resizing of formviewer panel only after study is loaded
			//show panels after study is loaded
			if (layoutSuspended)
			{	
                tabPageDescription.ResumeLayout(true);
				layoutSuspended = false;
			}


			if ( isDataLoaded)
			{
				panelStatusAndKeywords.Visible = true;
				panelFormViewer.Visible = true;

				// Status can only be edited for studies in the temporary location, with the edit
				// right, and with an empty AETitle. Everything else shows the status as read-only
				// text or leaves it blank.
				if((bool) studyModel.RetrieveStudyProperty(StudyProperty.IsInTempLocation))
				{
					PACSStudyStatusElement studyStatus = PACSStudyStatusElement.GetElement((PacsStudyStatus) studyModel.RetrieveStudyProperty(StudyProperty.PacsStatus));

					GlobalStudyId globalId = (GlobalStudyId) studyModel.RetrieveStudyProperty(StudyProperty.GlobalStudyId);
					if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_STATUS", globalId) && String.IsNullOrEmpty(studyModel.ShownStudyInfo.AETitle))
					{
						comboStudyStatus.Show();
						labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ": ";
						UpdateStudyStatusCombo(studyStatus.Status);
						comboStudyStatus.Enabled = true;
						// Editing stays disabled while dictating, because a status change can
						// delete temporary files that belong to the current report in the PR work
						// area.
						if ((EmbeddedReportingContext.Instance.EmbeddedReportingModel != null)&&
							(EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsCurrentlyDictating))
						{
							//Cannot change study status during dictation
							//To avoid triggering deletion of temporary files in the PR work area associated with
							//current Report
							comboStudyStatus.Enabled = false;
						} 
					}
					else
					{
						comboStudyStatus.Hide();
						labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ": " +  studyStatus;
					}
				}
				else
				{
					// Study is loaded from RIS, or a patient search... not much we can do beyond this point.
					comboStudyStatus.Hide();
					labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ": " ;
				}


				string previousPatientId = lastPatientId;
				for (int count = 0; count < tabControl.TabPages.Count; count++)
				{
					WebTabPage webTab = tabControl.TabPages[count] as WebTabPage;
					if (webTab != null)
					{
						// OnLoadStudy tabs search again on every model change that has data
						// loaded.
						if (webTab.SearchConfiguration.TabLoadOption == TabLoadOptions.OnLoadStudy)
						{
							webTab.NavigateWebSearch(studyModel.ShownStudyInfo, webTab.SearchConfiguration.TabLoadOption);
						}
						else
						{
							bool navigated = false; //avoid navigating twice because tabLoadOption=OnLoadPatient and Study Load
							if (webTab.SearchConfiguration.TabLoadOption == TabLoadOptions.OnLoadPatient)
							{
								if (studyModel != null && studyModel.ShownStudyInfo != null 
									&& studyModel.ShownStudyInfo.Order != null 
									&& studyModel.ShownStudyInfo.Order.Patient != null && studyModel.ShownStudyInfo.Order.Patient.Id != null)
								{
									// OnLoadPatient tabs search only when the patient differs from
									// the last one. Loading another study of the same patient does
									// not reload them.
									if (this.studyModel.ShownStudyInfo.Order.Patient.Id.IdText != previousPatientId)
									{
										navigated = true;
									}
								}
							}
							else
							{
								// Any other load option, such as OnShow or OnClick, navigates
								// again here without study info.
								webTab.NavigateWebSearch(null, webTab.SearchConfiguration.TabLoadOption);
							}
							if (navigated)
							{
								if (studyModel != null && studyModel.ShownStudyInfo != null 
									&& studyModel.ShownStudyInfo.Order != null 
									&& studyModel.ShownStudyInfo.Order.Patient != null && studyModel.ShownStudyInfo.Order.Patient.Id != null)
								{
									// The patient id is recorded, so a later model change with
									// the same patient does not navigate again.
									lastPatientId = studyModel.ShownStudyInfo.Order.Patient.Id.IdText;
								}
								webTab.NavigateWebSearch(studyModel.ShownStudyInfo, webTab.SearchConfiguration.TabLoadOption);
							}
						}
					}
				}
			}
			else
			{
				comboKeywords.Items.Clear();
				comboKeywords.Enabled = false;
				comboStudyStatus.Hide();
				labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ": " ;
			}



			// The selected index is saved because rebuilding the attachment tabs and the protocol
			// tab can change the pages. It is restored only if that index still exists.
			int currentTab = tabControl.SelectedIndex;
			// Update the tabs
			AttachmentTabHelpers.UpdateAttachmentTabs(tabControl, !isDataLoaded, studyModel.GetAttachmentSets(), fixedTabPages, AttViewerResizeRequestHandler);

			if (XpanderCaptionRequest != null) 
			{
				XpanderCaptionRequest(this, new XpanderCaptionRequestEventArgs(GetSubCaptionForXpander()));
			}
			
			// Update the protocol control.
			protocolControl.OnModelChanged(sender, e);
			this.ShowOrHideTabPageProtocol();
			// For example, with 3 pages and currentTab 2, the check 3 >= 3 holds, so index 2 is
			// selected again.
			if (tabControl.TabPages.Count >= currentTab +1)
			{
				tabControl.SelectedIndex = currentTab;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Gets The Caption For Xpander
		/// </summary>
		/// <returns>The XPander Header String</returns>
		private string GetCaptionForXpander()
		{
			string newHeader = "";
			switch (viewSchema)
			{
				case ViewSchemas.TeachingFile:
					newHeader = LR.GetString("LR_COMMENTS");
					break;
				case ViewSchemas.Empty:
				case ViewSchemas.RegularStudy:
					newHeader = LR.GetString("LR_STUDY");
					break;
			}
			return newHeader;
		}

		private string GetSubCaptionForXpander()
		{
			// The sub caption is empty while nothing is loaded, and always empty for teaching
			// files.
			if ((studyModel.DataLoaded == false) || viewSchema == ViewSchemas.TeachingFile)
			{
				return "";
			}
			else
			{
                StudyModel studyModel = (StudyModel)Model;
                object studyStatusObject = studyModel.RetrieveStudyProperty(StudyProperty.PacsStatus);
                
                if (studyStatusObject == null)
                {
                    return LR.GetString("LR_UNKNOWN_STATUS");
                }
                else
                {
                    PacsStudyStatus status = (PacsStudyStatus)studyStatusObject;
                    return PACSStudyStatusElement.GetElement(status).ToString();
                }
			}
		}

		/// <summary>
		/// Called when the panel needs to be resized because the attachment viewer provides
		/// its GUI but wants more room for it.
		/// </summary>
		/// <param name="sender">The sender of the request.</param>
		/// <param name="rrea">The event argument describing the request.</param>
		private void OnAttViewerResizeRequest(object sender, ResizeRequestEventArgs rrea)
		{
			// c_minHeightshowningTabButtons (28) is added for the tab header. For example, a
			// viewer that asks for 200 makes the view request 228.
			int totalRequestedHeight = c_minHeightshowningTabButtons + rrea.RequestedHeight; // add height for tab header
			// Make sure the Xpander is really high enough. 
			if (this.Height < totalRequestedHeight)
			{
				if (ResizeRequest != null) 
				{
					ResizeRequest(this, new ResizeRequestEventArgs(totalRequestedHeight));
				}
			}
		}

		/// <summary>
		/// Called when the form part resizes.
		/// </summary>
		/// <param name="sender">The sender is the form part.</param>
		/// <param name="e">The event arguments.</param>
		private void OnFormViewerResize(object sender, EventArgs e)
		{
            if (this.panelFormViewer.Height != formViewer.Height)
            {
                panelFormViewer.Size = new Size(panelFormViewer.Width, formViewer.Height);
                //absolute positioning - ensures that if user changes component order within a group,
                //panels will stay put despite
                PositionPanelsInDescriptionTab();
            }
		}

		private void OnFormViewerHolderResize(object sender, EventArgs e)
		{
			if (this.panelFormViewer.Width != formViewer.Width)
			{
				formViewer.Size = new Size(panelFormViewer.Width, formViewer.Height);
				//absolute positioning - ensures that if user changes component order within a group,
				//panels will stay put despite
				PositionPanelsInDescriptionTab();
			}
		}


		/// <summary>
		/// Called when the Tabpage got focus.
		/// </summary>
		/// <param name="sender">This will be the Tab Control for the study</param>
		/// <param name="e">Event Args</param>
		private void OnTabPageGotFocus(object sender, EventArgs e)
		{

			int requestedHeight;
			// The description and protocol pages, and any other page, request room for the form
			// panel, the status and keywords row and their padding. Attachment viewers give their
			// own preferred height instead.
			if (tabControl.SelectedTab == tabPageDescription)
			{
				requestedHeight = c_minHeightshowningTabButtons + 
					panelFormViewer.Height +
					panelStatusAndKeywords.Height +
					tabPageDescription.DockPadding.Top +
					tabPageDescription.DockPadding.Bottom;
			}
			else if ((tabControl.SelectedTab.Controls.Count > 0) && (tabControl.SelectedTab.Controls[0] is IAttachmentViewer))
			{
				IAttachmentViewer viewer = tabControl.SelectedTab.Controls[0] as IAttachmentViewer;

				requestedHeight = c_minHeightshowningTabButtons + viewer.GetPreferedHeight();

				// Tell the selected attachment viewer that it has got focus.
				viewer.PrepareSelection();
			}
			else if (tabControl.SelectedTab == tabPageProtocol)
			{
				requestedHeight = c_minHeightshowningTabButtons + 
					panelFormViewer.Height +
					panelStatusAndKeywords.Height +
					tabPageProtocol.DockPadding.Top +
					tabPageProtocol.DockPadding.Bottom;
			}
			else
			{
				requestedHeight = c_minHeightshowningTabButtons + 
					panelFormViewer.Height +
					panelStatusAndKeywords.Height +
					tabControl.SelectedTab.DockPadding.Top + 
					tabControl.SelectedTab.DockPadding.Bottom;
			}
			
			// Make sure the Xpander is really high enough. 
			if (this.Height < requestedHeight)
			{
				if (ResizeRequest != null) 
				{
					ResizeRequest(this, new ResizeRequestEventArgs(requestedHeight));
				}
			}
		}

        /// <summary>
        /// Handles the event when the study status is changed in the <see cref="comboStudyStatus"/>, notifying the status update event
        /// that occurs when the status of a study has been changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event argument that contains the event data.</param>
		private void OnSelectedStudyStatusChanged(object sender, EventArgs e)
		{
			// Set while the code changes the selection itself, so only choices made by the user
			// publish a status update.
			if (!suppressStudyStatusChangedEvent)
			{
				Object selectedObject = comboStudyStatus.SelectedItem;

				if (selectedObject != null)
				{
					PACSStudyStatusElement newStatus = selectedObject as PACSStudyStatusElement;

					if (newStatus != null)
					{
						// Temporarily reset the status label.
						labelStudyStatus.Text = LR.GetString("LR_STUDY_STATUS") + ": ";

						// make sure the form is updated, before we call the controller...
						Application.DoEvents();

						PACSStudyStatusElement currentStatus = PACSStudyStatusElement.GetElement((PacsStudyStatus) studyModel.RetrieveStudyProperty(StudyProperty.PacsStatus));
						// If they've asked for unknown; do not tell the RIS ... 
						if (newStatus.Status != PacsStudyStatus.Unknown && newStatus.Status != currentStatus.Status)
						{
							// For unit testing.. a worklistItem might be a pacsStudy Derived Item...
							// For live.. it is a pacs study. For PR... it will be a report.
                            PacsStudy ws = this.studyModel.WorkListItem as PacsStudy;
                            if (ws == null)
                            {
                                // A Report is mapped to its study through the PacsStudyCache. If
                                // the study is not cached, nothing is published.
                                Report report = this.studyModel.WorkListItem as Report;
                                if (report != null)
                                {
                                    GlobalStudyId id = new GlobalStudyId();
                                    id.StudyUid = report.CorrespStudyUid;
                                    if (PacsStudyCache.GetInstance().Contains(id))
                                    {
                                        ws = PacsStudyCache.GetInstance().GetPacsStudy(id);
                                    }
                                }
                            }

                            if (ws != null)
							{
                                Controller.Publish<StatusUpdateEvent>(new StatusUpdateEvent(Controller, ws, ((PACSStudyStatusElement)selectedObject).Status));
							}
						}
					}
				}
			}
		}

		private void ClearStudyStatusCombo()
		{
			suppressStudyStatusChangedEvent = true;
			comboStudyStatus.SelectedItem = null;
			suppressStudyStatusChangedEvent = false;
		}

		private void UpdateStudyStatusCombo(PacsStudyStatus ss)
		{
			PACSStudyStatusElement newSelectedItem = null;
			System.Windows.Forms.ComboBox.ObjectCollection items = comboStudyStatus.Items;
			foreach (PACSStudyStatusElement element in items)
			{
				if (element.Status == ss)
				{
					newSelectedItem = element;
					break;
				}
			}

			suppressStudyStatusChangedEvent = true;
			comboStudyStatus.SelectedItem = newSelectedItem;
			suppressStudyStatusChangedEvent = false;
		}

		/// <summary>
		/// Opens the keywords dialog when the "..." entry of the keywords combo box is selected.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void _comboKeywords_SelectedValueChanged(object sender, EventArgs e)
		{
			// The dialog opens only for the "..." entry, and only after GetContainer has created
			// keywordsForm.
			if (comboKeywords.SelectedItem != null && comboKeywords.SelectedItem.ToString() == "..." && keywordsForm != null)
			{
				if (KeywordsInitializeRequest != null)
				{
					KeywordsInitializeRequest(this);
				}
				keywordsForm.Location = PointToScreen(new Point(comboKeywords.Left, comboKeywords.Bottom));
				keywordsForm.ShowDialog(ViewRegistry.Instance.ApplicationForm);
			}
		}

		/// <summary>
		/// Gets the caption of the configuration dialog.
		/// </summary>
		protected override string GetConfigDialogCaption()
		{
			return LR.GetString("LR_CONFIGURING_STUDY_DESCRIPTION_TAB");
		}

		/// <summary>
		/// Gets the configuration settings of the form viewer.
		/// </summary>
		protected override void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable, out bool studyPropsExposable, out bool reportPropsExposable, out FormViewerLayouts fvLayout)
		{
			patientPropsExposable = true;
			orderPropsExposable = true;
			studyPropsExposable = true;
			reportPropsExposable = true;
			fvLayout = FormViewerLayouts.ColumnLayout;
		}
        #endregion Event Handlers

		int IXPanderContent.MinHeight
		{
			// The view sets no minimum height. Its height is driven through ResizeRequest.
			get {return 0;}
		}

		int IXPanderContent.MaxHeight
		{
			get {return 10000;}
		}
		
		/// <summary>
		/// Returns the study status combo box.
		/// </summary>
		public ComboBox ComboStudyStatus
		{
			get { return this.comboStudyStatus; }
		}


		/// <summary>
		/// Returns the caption and subCaption dependent on the entered information
		/// </summary>
		/// <param name="mainCaptionRequested"></param>
		/// <param name="mainCaption"></param>
		/// <param name="subCaptionRequested"></param>
		/// <param name="subCaption"></param>
		public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
		{
			mainCaptionRequested = true;
			mainCaption = GetCaptionForXpander();
			subCaptionRequested = true;
			subCaption = GetSubCaptionForXpander();
		}

		#region Web Tab events / functionality
		private void closeTabMenuItemClick(object sender, EventArgs e)
		{
			// Put cursor in wait state.
			// This could happen with really old machines...
			Cursor = Cursors.WaitCursor;
			WebTabMenuItem webTabMenuItem = sender as WebTabMenuItem;

			if( webTabMenuItem != null) 
			{
				// remove the web tab.
				int index = -1;	
				// need to find the matching index in webtabs
				// because tabcontrol could be the indices could be different
				for (int i = 0; i < webTabs.Count; i++)
				{
					WebTabPage webTp = webTabs[i] as WebTabPage;
					if (webTp != null)
					{
						if (webTabMenuItem.Page.SearchConfiguration.TabUid == webTp.SearchConfiguration.TabUid)
						{
							index = i;
							break;
						}
					}
				}	

				if(index != -1)
				{
					webTabs.RemoveAt(index);

					//update the saved settings (further code checks for empty webtabs - e.g -1)
					SaveWebTabs();
				}

				// note: can't disable close button, because SelectedTab = ... does not work in TabClosing event.
				if (tabControl.TabPages.IndexOf(webTabMenuItem.Page) > -1)
				{
					tabControl.TabPages.Remove(webTabMenuItem.Page);
				}

				// The problem is the removed tab is still there - we have to remove it again, from tabpages
				if (tabControl.TabPages.IndexOf(webTabMenuItem.Page) > -1)
				{
					tabControl.TabPages.Remove(webTabMenuItem.Page); // too bad it's up to tabControl
				}

				webTabMenuItem.Page.navigateWeb -= new WebTabPage.NavigateWeb(this.page_navigateWeb);
				webTabMenuItem.Page.configSaved -= new WebTabPage.ConfigSaved(this.newTab_configSaved);
				webTabMenuItem.Page.OnKeyDown -= new KeyEventHandler(page_OnKeyDown);
				webTabMenuItem.Page.Dispose();
			}
			//Put cursor back to default
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Handles the PopupMenuDisplay event of the tabControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		private void tabControl_PopupMenuDisplay(object sender, CancelEventArgs e)
		{
			// ignore the first tab if right clicked...
			if(tabControl.SelectedTab == tabPageDescription || tabControl.SelectedTab == tabPageProtocol)
			{
				//do nothing
				return;
			}

			// show a menu with options
			if(tabControl.SelectedTab is WebTabPage)
			{
				WebTabMenuItem webTabItem = new WebTabMenuItem(LR.GetString("LR_REMOVE"), new EventHandler(closeTabMenuItemClick));
				webTabItem.Page = tabControl.SelectedTab as WebTabPage;
				ContextMenu contextMenu = new ContextMenu();
				contextMenu.MenuItems.Add(webTabItem);
				contextMenu.Show(this.tabControl, tabControl.PointToClient(System.Windows.Forms.Cursor.Position));
			}
		}


		/// <summary>
		/// Handles the Double Click of the Tab.  Should only be enabled when the tab is showning the web tab.
		/// </summary>
        /// <param name="sender">The sender is the source tab control.</param>
        /// <param name="page">Data about the Tab page.</param>
		private void tabControl_DoubleClickTab( Crownwood.Magic.Controls.TabControl sender, TabPage page)
		{	
			Maximize();
		}

		/// <summary>
		/// Maximizes the Search Tab page.
		/// </summary>
		private void Maximize() 
		{ 
			{
				// must of called the event - the window will maximize.
				if (maximizeWebTabs != null) 
				{
					tabControl.Maximized = true;
					maximizeWebTabs(this, tabControl); // pass web tabcontrol - WebViewSchemaView needs to hide a bunch of controls
				}
			}
		}

		/// <summary>
		/// Restores the state of the WebTabPage.
		/// </summary>
		public void Restore() 
		{ 
			tabControl.Maximized = false;
			// Adds tabControl back to this view, in case the maximize handler moved it to another
			// parent.
			Controls.Add(tabControl);
			if (hideWebTab != null) 
			{
				hideWebTab(this);
			}
		}

		/// <summary>
		/// Serialize the web tab info
		/// </summary>
		private void SaveWebTabs() 
		{ 
			// Put cursor in wait state.
			// This could happen with really old machines...
			Cursor.Current = Cursors.WaitCursor; 

			SearchConfigurations searchConfigs = new SearchConfigurations();
			// Only tabs in webTabs are saved. Pages that are shown but not in webTabs are dropped
			// from the saved settings.
			foreach(WebTabPage webTab in webTabs)
			{
				searchConfigs.Add(webTab.SearchConfiguration);
			}

			try 
			{
				// Tab order must be copied into the configurations before they are serialized.
				SaveTabOrder();
				SaveSearchConfigurations(searchConfigs);
			}	
			catch(Exception ex)
			{
				ExceptionLogger.LogException(ex, "SaveWebTabs(): could not serialize web search config", true, true);
			}

			// Put back to default.
			Cursor.Current = Cursors.Default;
		
		}

		private static void SaveSearchConfigurations(SearchConfigurations searchConfigs)
		{
			// Use the SearchConfigurations data contract to serialize
			try
            {
				 // Always writes the new data contract format, which is why legacy data is saved
				 // again once it has been read.
				 XElement element = XElement.Parse(SerializationHelper.ToXml(searchConfigs));

				 UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "WebSearchConfig", element, false, false);
			}
			catch(Exception exception)
			{
				ExceptionLogger.LogException(exception, "SaveSearchConfigurations: could not serialize web search config", true, true);
			}

		}


		/// <summary>
		/// Stores the tab page order in the search configurations.
		/// </summary>
		private void SaveTabOrder()
		{
			for (int i = 0; i < tabControl.TabPages.Count; i++)
			{
				WebTabPage webTabPage = tabControl.TabPages[i] as WebTabPage;
				if (webTabPage != null)
				{
					// Takes each page's current position in the tab control.
					webTabPage.SearchConfiguration.TabIndex = i;
				}
			}
		}

		/// <summary>
		/// Handles the saved configuration of a web tab.
		/// </summary>
		private void newTab_configSaved(object sender)
		{
			// Put cursor in wait state.
			// This could happen with really old machines...
			Cursor = Cursors.WaitCursor;
			WebTabPage webTab = sender as WebTabPage;

			if(webTab != null)
			{
				// Configs are matched by TabUid. Only the first match is updated.
				foreach(WebTabPage tab in webTabs)
				{
					if(tab.SearchConfiguration.TabUid == webTab.SearchConfiguration.TabUid)
					{
						tab.SearchConfiguration = webTab.SearchConfiguration;
						if (studyModel != null)
						{
							if (tab.SearchConfiguration.TabLoadOption == TabLoadOptions.OnLoadStudy ||
								tab.SearchConfiguration.TabLoadOption == TabLoadOptions.OnLoadPatient)
							{
								if (studyModel != null && studyModel.ShownStudyInfo != null && studyModel.ShownStudyInfo.Order != null
									&& studyModel.ShownStudyInfo.Order.Patient != null && studyModel.ShownStudyInfo.Order.Patient.Id != null)
								{
									// Updating lastPatientId here stops ModelChanged from loading
									// this patient's search a second time.
									lastPatientId = studyModel.ShownStudyInfo.Order.Patient.Id.IdText;
								}
								tab.NavigateWebSearch(this.studyModel.ShownStudyInfo, tab.SearchConfiguration.TabLoadOption);
							}
							else
							{
								tab.NavigateWebSearch(null, tab.SearchConfiguration.TabLoadOption);
							}
						}
						break;
					}
				}			

				//Now update the Tabs.
				for (int i = 0; i < tabControl.TabPages.Count; i++)
				{
					WebTabPage wtp = tabControl.TabPages[i] as WebTabPage;
					if (wtp != null)
					{
						if (wtp.SearchConfiguration != null && wtp.SearchConfiguration.TabUid == webTab.SearchConfiguration.TabUid)
						{
							this.tabControl.TabPages[i].Title = wtp.SearchConfiguration.TabName;
							break;
						}
					}
					
				}
			}
			

			// serialize the web tabs
			SaveWebTabs();

			//Put cursor back to default
			Cursor = Cursors.Default;

		}

		/// <summary>
		/// page_navigateWeb
		/// </summary>
		private void page_navigateWeb(object sender)
		{
			if (studyModel != null)
			{				
				WebTabPage webPage = sender as WebTabPage;
				if (webPage != null)
				{
					webPage.NavigateWebSearch(studyModel.ShownStudyInfo, webPage.SearchConfiguration.TabLoadOption);
				}
			}
		}

		/// <summary>
		/// Handles the KeyDown event of the Smart Search Control
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
		private void page_OnKeyDown(object sender, KeyEventArgs e)
		{
			HandleTextAreaKeyDown(e);
		}

		/// <summary>
		/// Loop through the tabs looking for web tabs.. If the key matches the hotkey, make the control show.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
		public void HandleTextAreaKeyDown(KeyEventArgs e)
		{
			for (int i = 0; i < tabControl.TabPages.Count; i++)
			{
				WebTabPage webTab = tabControl.TabPages[i] as WebTabPage;
				if(webTab != null && webTab.SearchConfiguration != null)
				{
					// The first web tab whose hotkey matches wins. A second press while maximized
					// restores the view.
					if (webTab.SearchConfiguration.Hotkey == e.KeyCode)
					{
						tabControl.SelectedTab = webTab;
						if (webTab.SearchConfiguration.MaximizeOnHotkey && !tabControl.Maximized)
						{
							this.Maximize();
						}
						else
						{
							this.Restore();
						}

						break;
					}
				}
			}
		}

		/// <summary>
		/// Handles the MaximizedPressed event of the tabControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void tabControl_MaximizedPressed(object sender, EventArgs e)
		{
			Maximize();
		}


		/// <summary>
		/// Handles the NewPressed event of the tabControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void tabControl_NewPressed(object sender, EventArgs e)
		{
			CreateNewWebTab();
		}

		/// <summary>
		/// Handles the PageDragEnd event of the tabControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="Crownwood.Magic.Controls.TabDropEventArgs"/> instance containing the event data.</param>
		private void tabControl_PageDragEnd(object sender, TabDropEventArgs args)
		{
			SaveWebTabs();
		}

		/// <summary>
		/// Handles the OnTabClicked event of the tabControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="Crownwood.Magic.Controls.TabClickEventArgs"/> instance containing the event data.</param>
		private void tabControl_OnTabClicked(object sender, TabClickEventArgs args)
		{
			WebTabPage webTabPage = args.ClickPage as WebTabPage;
			if (webTabPage != null &&  webTabPage.SearchConfiguration.TabLoadOption == TabLoadOptions.OnClick) 
			{
				webTabPage.NavigateWebSearch(studyModel.ShownStudyInfo, webTabPage.SearchConfiguration.TabLoadOption);
			}
		}
		#endregion


		#region Layout Helpers


		/// <summary>
		/// Called when the size of title data tab changes. We make room for the panels that
		/// contain the form view and the status and keywords row.
		/// </summary>
		private void tabPageDescription_Resize(object sender, System.EventArgs e)
		{
			PositionPanelsInDescriptionTab();

			// If the two panels plus a 10 gap do not fit in the width, keywords move to a second
			// row, 5 below the status. Otherwise they sit side by side with a 5 gap.
			if (panelStatus.Width + panelKeywords.Width + 10 > tabPageDescription.ClientSize.Width)
			{
				// Position the controls on the 2 rows.
				panelKeywords.Location = new Point(0, panelStatus.Height + 5);
				panelStatusAndKeywords.Width = panelStatus.Width + 5;
			}
			else
			{
				// Put the 2 rows on one row.
				panelKeywords.Location  = new Point(panelStatus.Width + 5, 0);
				panelStatusAndKeywords.Width = panelKeywords.Right + 5;
			}
		}

		/// <summary>
		/// Positions the panels in the description tab. First comes the formviewer part,
		/// below that is the row containing the study status and the keywords.
		/// Everything is aligned to the left.
		/// </summary>
		private void PositionPanelsInDescriptionTab()
		{
			this.panelFormViewer.Location = new Point(8,8);
			// The status row sits 2 below the form panel. With a form panel 100 high starting at
			// 8, the row starts at 110.
			this.panelStatusAndKeywords.Location = new Point(8,panelFormViewer.Height + 10);
		}
		#endregion
    }

}
