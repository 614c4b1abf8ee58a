/*
 * Shows three collapsible panels (list, text and image/display areas) stacked in an XPanderList,
 * each holding its own area view, with an entity-name label above them. Initialize must run first,
 * because it creates the panels and area views that GetContainer, the Toggle and Select methods
 * and the sticky-settings methods dereference. The view relays events from its children. A
 * printer-preferences tab selection in the display area is raised as
 * PrinterPreferencesNeedsLoadingEvent. Maximizing the display panel is raised as Maximized. A
 * resize check in the panel list becomes the cancellable LeavingXPander event, which is muted
 * while the view maximizes a panel itself. UpdateStickySettings and RecoverStickySettings save and
 * restore the open panel and each panel's tab through PreferenceConfigController.StickySettings.
 */
namespace ZenlaDex.ConfigArea
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security.Policy;
	using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

	using ZenlaDex.ConfigArea.Model;
	using ZenlaDex.Framework;
	using log4net;
	using ZenlaDex.LanguageResources;
    internal class PreferenceConfigDetailsView : ZenlaDex.Framework.BaseComponentView, IPreferenceConfigDetailsView
    {
        public event PrinterPreferencesNeedsLoading PrinterPreferencesNeedsLoadingEvent;
        private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigDetailsView));
        private XPanderList xPanderList;
        private XPander listXPander;
        private XPander displayXPander;
        private XPander textXPander;

        private PreferenceConfigListAreaView preferenceConfigListAreaView;
        private PreferenceConfigTextAreaView preferenceConfigTextAreaView;
        private PreferenceConfigDisplayAreaView preferenceConfigDisplayAreaView;

        private Label entityNameLabel;
	    /// <summary>
	    /// Set to true only around Maximize calls made by this view, so LeavingXPander listeners
	    /// cannot cancel a panel switch the view performs itself.
	    /// </summary>
	    private bool SupressLeavingXPanderEvent = false;

        public delegate void MaximizedEventHandler(object sender);
        public event MaximizedEventHandler Maximized;

        public delegate void PrinterPreferencesNeedsLoading(object sender);

        public PreferenceConfigDetailsView()
        {
            // ResizeRedraw repaints the whole control on every resize, not only the newly exposed
            // area.
            SetStyle(ControlStyles.ResizeRedraw, true);
            UpdateStyles();
            InitializeComponent();
			this.Dock = DockStyle.Fill;
        }

        private void InitializeComponent()
        {
            this.xPanderList = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
            this.entityNameLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// xPanderList
			// 
			this.xPanderList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.xPanderList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.xPanderList.Location = new System.Drawing.Point(4, 36);
			this.xPanderList.Name = "xPanderList";
			this.xPanderList.Size = new System.Drawing.Size(768, 508);
			this.xPanderList.TabIndex = 0;
            // 
            // entityNameLabel
            // 
            this.entityNameLabel.Location = new System.Drawing.Point(8, 8);
            this.entityNameLabel.Name = "entityNameLabel";
            this.entityNameLabel.AutoSize = true;
            this.entityNameLabel.TabIndex = 3;
            this.entityNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// 
			// PreferenceConfigDetailsView
			// 
            this.Controls.Add(this.entityNameLabel);
            this.Controls.Add(this.xPanderList);
			this.Name = "PreferenceConfigDetailsView";
			this.Size = new System.Drawing.Size(776, 548);
			this.ResumeLayout(false);
        }

        // elements in detail view initialization
        public override bool Initialize()
        {
            // On failure nothing below runs, so the panels and area views stay null. ShutDown's
            // null checks cover this case.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // set entity name label colors and font
            entityNameLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            entityNameLabel.Font = GuiFonts.NormalBold(this);
            entityNameLabel.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;

            // The label is hidden when the user may configure but lacks the user-preferences
            // right, or when Standalone is true. Standalone must therefore be set before
            // Initialize to take effect. OnLayout then moves the panel list up into the freed
            // space.
            if ((LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG") &&
                 !LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES")) ||
                Standalone)
            {
                entityNameLabel.Hide();
            }

            // initialize custom XPander control
            xPanderList.SuspendXPanderLayouting();
            // The check runs before a panel resize, and the handler can cancel it through
            // LeavingXPander.
            xPanderList.CheckResizeAllowed += new CheckResizeAllowedEventHandler(xPanderList_CheckResizeAllowed);
            // Drag and drop is off, so the list, text and display panels keep the order in which
            // they are added below.
            xPanderList.EnableDragDropBehaviour = false;

            listXPander = new XPander { Name = "ListXPander", Caption = LR.GetString("LR_LIST_AREA") };
            xPanderList.AddXPander(listXPander);

            textXPander = new XPander { Name = "TextXPander", Caption = LR.GetString("LR_TEXT_AREA") };
            xPanderList.AddXPander(textXPander);

            displayXPander = new XPander { Name = "DisplayXPander", Caption = LR.GetString("LR_IMAGE_AREA") };
            xPanderList.AddXPander(displayXPander);

            // Layout was suspended while the three panels were added, so it is computed once here.
            xPanderList.ResumeXPanderLayouting();

            // The list panel is the one open by default, until RecoverStickySettings or a Select
            // call opens another.
            listXPander.Maximize();

            // list area initialization
            preferenceConfigListAreaView = new PreferenceConfigListAreaView();
            preferenceConfigListAreaView.Initialize();
            listXPander.ChildControl = preferenceConfigListAreaView;

            // text area initialization
            preferenceConfigTextAreaView = new PreferenceConfigTextAreaView();
            preferenceConfigTextAreaView.Initialize();
            textXPander.ChildControl = preferenceConfigTextAreaView;

            // display area initialization
            preferenceConfigDisplayAreaView = new PreferenceConfigDisplayAreaView(MainEventAggregator.Instance);
            preferenceConfigDisplayAreaView.Initialize();
            // The handler only forwards this as PrinterPreferencesNeedsLoadingEvent, with this
            // view as sender.
            preferenceConfigDisplayAreaView.PrinterPreferencesTabSelectedEvent += new PreferenceConfigDisplayAreaView.PrinterPreferencesTabSelected(preferenceConfigDisplayAreaView_PrinterPreferencesTabSelectedEvent);
            displayXPander.xpanderMaximized += new XPander.MaximizedDelegate(maximizeDisplayXPander);
            displayXPander.ChildControl = preferenceConfigDisplayAreaView;

            return true;
        }

        public override void ShutDown()
        {
            try
            {
                base.ShutDown();

                if (xPanderList != null)
                {
                    // Removing with a new delegate instance works, because delegates compare equal
                    // when their target and method match.
                    xPanderList.CheckResizeAllowed -= new CheckResizeAllowedEventHandler(xPanderList_CheckResizeAllowed);
                }

                if (preferenceConfigDisplayAreaView != null)
                {
                    preferenceConfigDisplayAreaView.PrinterPreferencesTabSelectedEvent -= new PreferenceConfigDisplayAreaView.PrinterPreferencesTabSelected(preferenceConfigDisplayAreaView_PrinterPreferencesTabSelectedEvent);
                }

                if (xPanderList != null)
                {
                    xPanderList.Dispose();
                }
                if (listXPander != null)
                {
                    listXPander.Dispose();
                }
                if (displayXPander != null)
                {
                    displayXPander.Dispose();
                }
                if (textXPander != null)
                {
                    textXPander.Dispose();
                }

                // Area views are ended through their own ShutDown rather than Dispose.
                if (preferenceConfigListAreaView != null)
                {
                    preferenceConfigListAreaView.ShutDown();
                }
                if (preferenceConfigTextAreaView != null)
                {
                    preferenceConfigTextAreaView.ShutDown();
                }
                if (preferenceConfigDisplayAreaView != null)
                {
                    preferenceConfigDisplayAreaView.ShutDown();
                }

                // With the fields nulled, OnLayout returns early, and a second ShutDown call skips
                // every guarded block.
                xPanderList = null;
                listXPander = null;
                displayXPander = null;
                textXPander = null;

                preferenceConfigListAreaView = null;
                preferenceConfigTextAreaView = null;
                preferenceConfigDisplayAreaView = null;
            }
            catch (Exception ex)
            {
                // An exception stops the remaining cleanup steps and is handed to
                // ConfigAreaHelper.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        public string EntityNameLabel
        {
            // Without a label, the setter ignores the value and the getter returns null.
            set { if (entityNameLabel != null) entityNameLabel.Text = value; }
            get
            {
                if (entityNameLabel == null) return null;
                return entityNameLabel.Text;
            }
        }

        #region Which element Containers are used ?

        /// <summary>
        /// Maps a component identifier to the tab page that hosts it. compositeLayoutEditor,
        /// printerPreferences, patientdataformats and printerPresets go to the display area, and
        /// reporting, behavior, studyCommentsConfig and configurationOptions go to the text area.
        /// Any other identifier goes to the list area. The comparisons are case-sensitive, so
        /// "PatientDataFormats" lands in the list area.
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            Control returnValue;
            if (componentIdentifier == "compositeLayoutEditor")
            {
                returnValue = preferenceConfigDisplayAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "printerPreferences"))
            {
                returnValue = preferenceConfigDisplayAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "reporting"))
            {
                returnValue = preferenceConfigTextAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "behavior"))
            {
                returnValue = preferenceConfigTextAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "studyCommentsConfig"))
            {
                returnValue = preferenceConfigTextAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "configurationOptions"))
            {
                returnValue = preferenceConfigTextAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "patientdataformats"))
            {
                returnValue = preferenceConfigDisplayAreaView.GetTabPage(componentIdentifier);
            }
            else if ((componentIdentifier == "printerPresets"))
            {
                returnValue = preferenceConfigDisplayAreaView.GetTabPage(componentIdentifier);
            }
            else
            {
                returnValue = preferenceConfigListAreaView.GetTabPage(componentIdentifier);
            }

            return returnValue;
        }
        #endregion

        public void ToggleConfigurableItemsDisplayArea(System.Collections.ArrayList preferencesConfigTab)
        {
            // Passes the list of tabs straight to the area view, which decides which tabs to show.
            preferenceConfigDisplayAreaView.ShowTabs(preferencesConfigTab);
        }

        public void ToggleConfigurableItemsListArea(System.Collections.ArrayList preferencesConfigTab)
        {
            preferenceConfigListAreaView.ShowTabs(preferencesConfigTab);
        }

        public void ToggleConfigurableItemsTextArea(System.Collections.ArrayList preferencesConfigTab)
        {
            preferenceConfigTextAreaView.ShowTabs(preferencesConfigTab);
        }

        public void SelectListAreaTab(string tabPageName)
        {
			// The flag is raised only for the Maximize call, so listeners cannot veto the switch.
			// The tab is selected after its panel is open.
			SupressLeavingXPanderEvent = true;
            listXPander.Maximize();
			SupressLeavingXPanderEvent = false;
            preferenceConfigListAreaView.SelectTab(tabPageName);
        }

        public void SelectTextAreaTab(string tabPageName)
        {
			SupressLeavingXPanderEvent = true;
            textXPander.Maximize();
			SupressLeavingXPanderEvent = false;
            preferenceConfigTextAreaView.SelectTab(tabPageName);
        }

        public void UpdateStickySettings(string displaySubTabName)
        {
            // The list panel's name is the fallback when no panel is maximized.
            string xpanderDrawerName = listXPander.Name;
            if (listXPander.IsMaximised)
            {
                xpanderDrawerName = listXPander.Name;
            }
            else if (textXPander.IsMaximised)
            {
                xpanderDrawerName = textXPander.Name;
            }
            else if (displayXPander.IsMaximised)
            {
                xpanderDrawerName = displayXPander.Name;
            }

            // Save data
            PreferenceConfigController.StickySettings.Drawers.Clear();
            PreferenceConfigController.StickySettings.Drawers.Add(preferenceConfigListAreaView.StickySettingsDrawer(listXPander.Name));
            PreferenceConfigController.StickySettings.Drawers.Add(preferenceConfigTextAreaView.StickySettingsDrawer(textXPander.Name));
            DrawerStickySettings displayAreaDrawer = preferenceConfigDisplayAreaView.StickySettingsDrawer(displayXPander.Name);
            displayAreaDrawer.SubTabName = displaySubTabName;
            PreferenceConfigController.StickySettings.Drawers.Add(displayAreaDrawer);
            PreferenceConfigController.StickySettings.SetActiveDrawer(xpanderDrawerName);
        }

        public string DisplayXPanderName
        {
            get
            {
                return displayXPander.Name;
            }
        }

        public void RecoverStickySettings()
        {
            // If Drawers is null, nothing is restored and the panel opened during Initialize stays
            // as it is.
            if (PreferenceConfigController.StickySettings.Drawers != null)
            {
                DrawerStickySettings activeDrawerStickySettings =
                        PreferenceConfigController.StickySettings.GetActiveDrawer();
                if (activeDrawerStickySettings != null)
                {
                    // Panel switches here are not offered to LeavingXPander listeners. A saved
                    // name that matches no panel falls back to the list panel.
                    SupressLeavingXPanderEvent = true;
                    if (activeDrawerStickySettings.DrawerName == listXPander.Name)
                    {
                        listXPander.Maximize();
                    }
                    else if (activeDrawerStickySettings.DrawerName == textXPander.Name)
                    {
                        textXPander.Maximize();
                    }
                    else if (activeDrawerStickySettings.DrawerName == displayXPander.Name)
                    {
                        displayXPander.Maximize();
                    }
                    else
                    {
                        listXPander.Maximize();
                    }
                    SupressLeavingXPanderEvent = false;
                }
                // Each saved drawer restores its own tab, whether or not its panel is the active
                // one. Drawers with unknown names are skipped.
                foreach (DrawerStickySettings stickySettingsDrawer in PreferenceConfigController.StickySettings.Drawers)
                {
                    if (stickySettingsDrawer.DrawerName == listXPander.Name)
                    {
                        preferenceConfigListAreaView.SelectTab(stickySettingsDrawer.TabName);
                    }
                    else if (stickySettingsDrawer.DrawerName == textXPander.Name)
                    {
                        preferenceConfigTextAreaView.SelectTab(stickySettingsDrawer.TabName);
                    }
                    else if (stickySettingsDrawer.DrawerName == displayXPander.Name)
                    {
                        preferenceConfigDisplayAreaView.SelectTab(stickySettingsDrawer.TabName);
                    }
                }
            }
        }

        public bool Standalone { get; set; }

        private void OnLeavingXPander(CancelEventArgs args)
        {
            // The event is raised only when it has subscribers and is not suppressed. Otherwise
            // Cancel stays false and the resize goes ahead.
            if (LeavingXPander != null && !SupressLeavingXPanderEvent) LeavingXPander(this, args);
        }
	    public event CancelEventHandler LeavingXPander;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // xPanderList is created in InitializeComponent, so this returns early only after
            // ShutDown.
            if (xPanderList == null) return;

            SuspendLayout();

            this.entityNameLabel.Location = new Point(8, 8);
            // With the label visible, the list starts at y=36 and leaves 8 px below. For a 776x548
            // client this gives 768x504. Without the label it starts at y=8, giving 768x532.
            if (entityNameLabel.Visible)
            {
                xPanderList.Location = new Point(4, 36);
                xPanderList.Size = new Size(ClientSize.Width - 8, ClientSize.Height - 44);
            }
            else
            {
                xPanderList.Location = new Point(4, 8);
                xPanderList.Size = new Size(ClientSize.Width - 8, ClientSize.Height - 16);
            }
            base.OnLayout(levent);
            ResumeLayout();
        }

        private void preferenceConfigDisplayAreaView_PrinterPreferencesTabSelectedEvent(object sender)
        {
            if (PrinterPreferencesNeedsLoadingEvent != null)
            {
                PrinterPreferencesNeedsLoadingEvent(this);
            }
        }

        private void maximizeDisplayXPander(Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander xpander)
        {
            if (Maximized != null)
            {
                // Raised only for the display panel, because this handler is attached only to
                // displayXPander. The xpander argument is not used.
                Maximized(this);
            }
        }

        private void xPanderList_CheckResizeAllowed(object sender, CheckResizeAllowedEventArgs crea)
        {
            CancelEventArgs cEArg = new CancelEventArgs();
            OnLeavingXPander(cEArg);
            // If any LeavingXPander handler sets Cancel, the panel list's resize is cancelled.
            if (cEArg.Cancel) crea.CancelResize = true;
        }

        public void SetEnableEmbeddedWordTabPage(bool embeddedIsChecked)
        {
            preferenceConfigTextAreaView.setEnableEmbeddedWordTabPage(embeddedIsChecked);
        }

        #region IPreferenceConfigDetailsView Members

        /// <summary>
        /// The explicit interface members only forward to the Control members that have the same
        /// names.
        /// </summary>
        void IPreferenceConfigDetailsView.Hide()
        {
            base.Hide();
        }

        void IPreferenceConfigDetailsView.Show()
        {
            base.Show();
        }

        Control IPreferenceConfigDetailsView.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        #endregion
    }
}
