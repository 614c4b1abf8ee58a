/*
 * A borderless, top-most floating menu for one screen of the image display. It is built from a
 * header panel that can be dragged, pinned and closed; a strip of tool buttons or, in its place, a
 * text menu of feature groups; a scope strip; and action strips for transmit, export, worklist,
 * teaching file and key images. ShowMenu is the entry point: it runs CheckIfAuthorized to decide
 * which strips the session and study allow, sets their visibility, sizes the form and places it
 * near the mouse, and the Layout handler then stacks the strips and sets the height. Clicks set
 * the selection mode and then raise ContextAction, addKeyImageEvent or FeatureClick. While the
 * form is unpinned, a timer hides it once the pointer is outside both the form and every tracked
 * drop-down; ShutDown stops the timer, unhooks the events and disposes the children.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

#endregion

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
	/// <summary>
	/// ShutDown is the teardown path for this form: it unhooks the static FeatureStateProvider
	/// events, which otherwise keep a reference to this instance alive, and it disposes the strips,
	/// the panels and the timer.
	/// </summary>
	public class DisplayMenuForm : BaseFormView
	{
		/// <summary>
		/// Passed as the group expression to EvaluateFeatureGroupExpression in AddTextMenu; the
		/// flag it returns selects the group menu that is kept as wizardMenu.
		/// </summary>
		private static readonly string WIZARDS_GROUP = "WIZARDS_GROUP";
        /// <summary>
        /// Timer.Interval is in milliseconds, so the auto-hide check runs about once a second, and
        /// an unpinned form can stay up for up to that long after the pointer leaves.
        /// </summary>
        private static readonly int TIMEOUT = 1000;
        /// <summary>
        /// Compared with FeatureState.FeatureId while the feature menus are built; the matching
        /// item is kept in recordNewWizardItem so that it can always be placed last in the wizard
        /// submenu, after the separator.
        /// </summary>
        private const int RECORD_NEW_WIZARD_FEATURE_ID = 2237;

		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set to true at the end of AddTextMenu and back to false in ShutDown; the
        /// FeatureRegistered and FeatureUnregistered handlers do nothing while it is false.
        /// </summary>
        private bool featureMenuInitialized = false;
        /// <summary>
        /// Set by SetTeachingFileContext; scopeToolStrip_scopeListChanged reads it to keep the
        /// study-scope teaching item visible but disabled.
        /// </summary>
        private bool TeachingFileSelected = false;
        /// <summary>
        /// Recomputed by each CheckIfAuthorized call. ShowMenu passes it to GetMaximumWidth, where
        /// true leaves the key image, teaching file, worklist and transmit widths out of the width.
        /// </summary>
        private bool isImageOnCD = false;

		private HeaderPanel headerPanel;
		private ButtonStripPanel buttonStripPanel;
		private MenuStrip separatorStrip;

        private ScopeToolStrip scopeToolStrip;
        private MenuStrip exportStrip;
		private MenuStrip teachingFileStrip;
        private ToolStripMenuItem teachingMenuItem;
        private MenuStrip transmitStrip;
        private MenuStrip keyImageStrip;
        private KeyImageToolStripMenuItem keyImageMenuItem;
        private MenuStrip worklistStrip;

        private Panel textMenuPanel;
        private ToolStripMenuItem wizardMenu;
        private ToolStripSeparator wizardSeparator;
        private FeatureMenuItem recordNewWizardItem;
        private Timer timer;

        /// <summary>
        /// These backing delegates hold the subscribers of the three custom events. The handlers
        /// read them directly and call them only when they are not null.
        /// </summary>
        private ContextActionHandler contextActionHandlers = null;
		private AddKeyImageHandler addKeyImageHandlers = null;
		private FeatureClickEventHandler featureClickHandlers = null;

		/// <summary>
		/// Only stored and returned here; ShowMenu resets it to false each time it runs.
		/// </summary>
		private bool restoreVisibleState = false;
	    /// <summary>
	    /// Chooses between the text menu panel and the button strip; both the width calculation and
	    /// the layout height read it.
	    /// </summary>
	    private bool showTextMenu;
        /// <summary>
        /// True between a mouse down and a mouse up on the header; while it is true, header mouse
        /// moves drag the form.
        /// </summary>
        private bool headerMouseDown;

        private static Color Back = Color.FromArgb(51, 51, 51);
        private static Color menuItemColor = Color.FromArgb(181, 181, 181);
        /// <summary>
        /// This field is static, so every instance shares it. The constructor assigns it again
        /// before the menus are built, and all later font settings read it.
        /// </summary>
        private static Font menuFont = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
        private static Pen sPen = new Pen(Color.FromArgb(90, 90, 90));
        /// <summary>
        /// The arrow bitmap marks items that open a submenu. Its height is also the least height
        /// the Layout handler gives an action strip.
        /// </summary>
        private static Image arrowImage = ImpaxGraphics.GetBitmap("BMP_more_arrow_light.bmp");

        /// <summary>
        /// The screen this form serves. It is passed on to the button strip and the feature items
        /// and used to pick each feature's per-screen state.
        /// </summary>
        private int screenNumber = -1;
        /// <summary>
        /// Screen rectangles of the drop-downs that are open now. They are added on DropDownOpened,
        /// removed on DropDownClosed and cleared on hide, and timer_Tick treats them as part of the
        /// form so that the form does not hide while the pointer is in a submenu.
        /// </summary>
        private List<Rectangle> bounds = new List<Rectangle>();
        /// <summary>
        /// The last mouse position seen during a header drag. Point.Empty means there is no earlier
        /// position, so the next move only records the position.
        /// </summary>
        private Point prevPoint = Point.Empty;

		/// <summary>
		/// Disposes only the designer container; the strips and panels are released in ShutDown.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}
		
		/// <summary>
		/// Sets up a chrome-less window: no border, icon, caption buttons or control box, so the
		/// header panel serves as its title bar.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "DisplayMenuForm";
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
        }

        /// <summary>
        /// The construction order matters. All child controls are created before InitializeMenus,
        /// because building the action menus reads scopeToolStrip.ScopeState and the other steps
        /// configure and add the created strips.
        /// </summary>
        public DisplayMenuForm(int screen)
		{
            screenNumber = screen;
            InitializeComponent();
			
			// Create controls
			headerPanel = new HeaderPanel();
            buttonStripPanel = new ButtonStripPanel(screenNumber);
            separatorStrip = new MenuStrip();
            scopeToolStrip = new ScopeToolStrip();
            exportStrip = new MenuStrip();
            teachingFileStrip = new MenuStrip();
            transmitStrip = new MenuStrip();
            keyImageStrip = new MenuStrip();
            keyImageMenuItem = new KeyImageToolStripMenuItem();
            worklistStrip = new MenuStrip();
            textMenuPanel = new Panel();

            // menuFont is chosen before InitializeMenus, because every menu item and strip copies
            // it when it is built; a later change would not reach items already created.
            if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.UseNormalFonts)
            {
                menuFont = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            }
            else
            {
                menuFont = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            }

            // The timer is created after the menus are built and before VisibleChanged is hooked,
            // so the VisibleChanged handler finds a timer to start.
            InitializeMenus();

            timer = new Timer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = TIMEOUT;

            // The screen number is appended to the name, which gives each screen's menu form its
            // own name.
            this.Name = "DisplayMenuForm" + screen;
            this.Padding = new Padding(1);
            this.BackColor = Back;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            // The Layout handler sets the positions of the action strips and the form height;
            // VisibleChanged starts and stops the auto-hide timer.
            this.Layout += new LayoutEventHandler(DisplayMenuForm_Layout);
			this.VisibleChanged += new EventHandler(DisplayMenuForm_VisibleChanged);
		}
		
        /// <summary>
        /// The order of these calls sets the order in which the controls join Controls, and with it
        /// the docking order of the top-docked strip, panels and header. AddActionMenu also
        /// subscribes to the static feature events before AddTextMenu marks the feature menu as
        /// initialized.
        /// </summary>
        private void InitializeMenus()
        {
            AddActionMenu();
            AddScopeMenuStrip();
            AddSeparatorStrip();
            AddTextMenu();
            AddButtonStripPanel();
            AddHeaderPanel();
        }

        /// <summary>
        /// Set only by the header's pin button. While it is true the auto-hide timer is stopped,
        /// and CheckIfAuthorized hides the scope, separator and action strips.
        /// </summary>
        public bool Pinned { get; private set; }

        /// <summary>
        /// These availability flags are recomputed by CheckIfAuthorized on every ShowMenu call and
        /// are read by ShowMenu, the Layout handler and GetMaximumWidth.
        /// </summary>
        public bool DeleteFeatureAvailable { get; private set; }

        public bool ExportStripAvailable { get; private set; }

        public bool KeyImageStripAvailable { get; private set; }

        public bool TeachingFileStripAvailable { get; private set; }

        public bool TransmitStripAvailable { get; private set; }

        public bool WorklistStripAvailable { get; private set; }

        public bool ScopeToolStripAvailable { get; private set; }

        public bool SeparatorStripAvailable { get; private set; }

        /// <summary>
        /// Releases the timer first and sets it to null; VisibleChanged, which runs when the final
        /// Hide is called, copes with the null timer.
        /// </summary>
        public override void ShutDown()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }

            // These events are static, so unless they are removed the provider keeps this form
            // reachable and would call the handlers after the menus are disposed. Clearing
            // featureMenuInitialized also makes any later call to those handlers return at once.
            FeatureStateProvider.FeatureRegistered -= new FeatureStateProvider.FeatureUpdateHandler(FeatureStateProvider_FeatureRegistered);
            FeatureStateProvider.FeatureUnregistered -= new FeatureStateProvider.FeatureUpdateHandler(FeatureStateProvider_FeatureUnregistered);
            featureMenuInitialized = false;

            // Each child has its handlers removed before it is disposed, so that it holds no
            // delegate back to this form.
            if (scopeToolStrip != null)
            {
                scopeToolStrip.scopeListChanged -= new ScopeToolStrip.ScopeListChanged(scopeToolStrip_scopeListChanged);
                scopeToolStrip.forceFocus -= new EventHandler(forcefocus);
                scopeToolStrip.Dispose();
            }
            if (buttonStripPanel != null)
            {
                buttonStripPanel.FeatureClick -= new FeatureClickEventHandler(buttonStripPanel_FeatureClick);
                buttonStripPanel.ShutDown();
                buttonStripPanel.Dispose();
            }
            if (keyImageMenuItem != null)
            {   
                keyImageMenuItem.documentTitleSelected -= new KeyImageToolStripMenuItem.DocumentTitleSelected(keyImageMenuItem_documentTitleSelected);
                keyImageMenuItem.documentTitleEdit -= new KeyImageToolStripMenuItem.DocumentTitleEditEvent(keyImageMenuItem_documentTitleEdit);
                keyImageMenuItem.itemDropDownOpening -= new EventHandler(menuItem_DropDownOpening);
                keyImageMenuItem.itemDropDownOpened -= new EventHandler(menuItem_DropDownOpened);
                keyImageMenuItem.itemDropDownClosed -= new EventHandler(menuItem_DropDownClosed);
                keyImageMenuItem.Dispose();
            }

            DisposeMenuStrip(separatorStrip);
            DisposeMenuStrip(exportStrip);
            DisposeMenuStrip(teachingFileStrip);
            DisposeMenuStrip(transmitStrip);
            DisposeMenuStrip(keyImageStrip);
            DisposeMenuStrip(worklistStrip);

            // The group strips of the text menu are walked two levels deep, strip to group item to
            // sub-item, and every FeatureMenuItem found is unhooked and shut down before the panel
            // is disposed.
            if (textMenuPanel != null)
            {
                foreach (Control c in textMenuPanel.Controls)
                {
                    MenuStrip menu = c as MenuStrip;
                    if (menu != null)
                    {
                        foreach (ToolStripItem item in menu.Items)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                            if (menuItem != null)
                            {
                                foreach (ToolStripItem subItem in menuItem.DropDownItems)
                                {
                                    FeatureMenuItem feature = subItem as FeatureMenuItem;

                                    if (feature != null)
                                    {
                                        feature.scopeChanged -= new FeatureMenuItem.ScopeChanged(feature_scopeChanged);
                                        feature.ShutDown();
                                    }
                                }
                            }
                        }
                    }
                }
                textMenuPanel.Dispose();
            }

            if (headerPanel != null)
            {
                headerPanel.mouseDownEvent -= new HeaderPanel.MouseDownEvent(headerPanel_MouseDown);
                headerPanel.mouseUpEvent -= new HeaderPanel.MouseUpEvent(headerPanel_MouseUp);
                headerPanel.mouseMoveEvent -= new HeaderPanel.MouseMoveEvent(headerPanel_MouseMove);
                headerPanel.pinChanged -= new HeaderPanel.PinChangedEvent(headerPanel_pinChanged);
                headerPanel.closeButtonClick -= new HeaderPanel.CloseButtonClick(headerPanel_closeButtonClick);
                headerPanel.Dispose();
            }

            // Hiding last raises VisibleChanged, which clears the tracked drop-down bounds and
            // informs DisplayController.
            Hide();
        }
        /// <summary>
        /// Walks one strip the same way the text menu is walked: strip, then top-level menu items,
        /// then their drop-down items. Each FeatureMenuItem has feature_scopeChanged removed and
        /// ShutDown called on it. A null strip is skipped.
        /// </summary>
        private void DisposeMenuStrip(MenuStrip menuStrip)
        {
            if (menuStrip != null)
            {
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        foreach (ToolStripItem subItem in menuItem.DropDownItems)
                        {
                            FeatureMenuItem feature = subItem as FeatureMenuItem;
                            if (feature != null)
                            {
                                feature.scopeChanged -= new FeatureMenuItem.ScopeChanged(feature_scopeChanged);
                                feature.ShutDown();
                            }
                        }
                    }
                }
                menuStrip.Dispose();
            }
        }

        /// <summary>
        /// Returns the first FeatureMenuItem whose text equals itemText inside a group item whose
        /// text equals menuText, both compared exactly. It returns null if the panel is null or
        /// nothing matches. ShowMenu uses it to find the delete-image item by its localized texts.
        /// </summary>
        private FeatureMenuItem FindFeatureItem(string menuText, string itemText)
        {
            if (textMenuPanel != null)
            {
                foreach (Control c in textMenuPanel.Controls)
                {
                    MenuStrip menu = c as MenuStrip;
                    if (menu != null)
                    {
                        foreach (ToolStripItem item in menu.Items)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                            if (menuItem != null && menuItem.Text.Equals(menuText))
                            {
                                foreach (ToolStripItem subItem in menuItem.DropDownItems)
                                {
                                    FeatureMenuItem feature = subItem as FeatureMenuItem;
                                    if (feature != null && feature.Text.Equals(itemText))
                                    {
                                        return feature;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs once per TIMEOUT while the form is visible. A pinned form is never hidden here.
        /// Otherwise the form stays if the pointer is inside its own bounds or inside any rectangle
        /// in bounds, and is hidden in every other case.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!Pinned)
            {
                Point pt = MousePosition;
                if (Bounds.Contains(pt))
                {
                    return;
                }

                foreach (Rectangle r in bounds)
                {
                    if (r.Contains(pt))
                    {
                        return;
                    }
                }
                Hide();
            }
        }

        /// <summary>
        /// The timer runs only while the form is visible. Hiding also clears bounds, because a form
        /// shown again has no drop-downs open from its last showing.
        /// </summary>
        private void DisplayMenuForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                timer.Start();
            }
            else
            {
                // ShutDown hides the form after it has released the timer.
                timer?.Stop();
                bounds.Clear();
                DisplayController.toolWindow_VisibleChanged(sender, e);
            }
        }

        /// <summary>
        /// Records the screen rectangle of the drop-down that has just opened, so the auto-hide
        /// check treats it as part of the menu.
        /// </summary>
        private void menuItem_DropDownOpened(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            bounds.Add(menuItem.DropDown.Bounds);
        }

        /// <summary>
        /// Removes the rectangle by value, so it matches the entry added on open only if the
        /// drop-down's bounds are still the same.
        /// </summary>
        private void menuItem_DropDownClosed(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            bounds.Remove(menuItem.DropDown.Bounds);
        }

		/// <summary>
		/// Builds the five action strips. They are not docked; DisplayMenuForm_Layout places them.
		/// The static feature events are hooked here, but their handlers act only after AddTextMenu
		/// sets featureMenuInitialized.
		/// </summary>
		private void AddActionMenu()
		{
            AddTransmitMenuItem();
			AddExportMenuItem();
			AddWorklistMenuItem();
			AddTeachingFileMenuItem();
            AddKeyImageMenuItem();

			FeatureStateProvider.FeatureRegistered += new FeatureStateProvider.FeatureUpdateHandler(FeatureStateProvider_FeatureRegistered);
			FeatureStateProvider.FeatureUnregistered += new FeatureStateProvider.FeatureUpdateHandler(FeatureStateProvider_FeatureUnregistered);
        }

        /// <summary>
        /// The header is docked at the top with a fixed height of 26, which also counts in
        /// baseHeight in the Layout handler.
        /// </summary>
        private void AddHeaderPanel()
        {
            headerPanel.BackColor = Color.FromArgb(80, 80, 80);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 26;
            // The standard mouse events and HeaderPanel's own mouse events lead to the same
            // handlers, so a drag works whichever of them the header raises.
            headerPanel.MouseDown += new MouseEventHandler(headerPanel_MouseDown);
            headerPanel.mouseDownEvent += new HeaderPanel.MouseDownEvent(headerPanel_MouseDown);
            headerPanel.MouseUp += new MouseEventHandler(headerPanel_MouseUp);
            headerPanel.mouseUpEvent += new HeaderPanel.MouseUpEvent(headerPanel_MouseUp);
            headerPanel.MouseMove += new MouseEventHandler(headerPanel_MouseMove);
            headerPanel.mouseMoveEvent += new HeaderPanel.MouseMoveEvent(headerPanel_MouseMove);
            headerPanel.pinChanged += new HeaderPanel.PinChangedEvent(headerPanel_pinChanged);
            headerPanel.closeButtonClick += new HeaderPanel.CloseButtonClick(headerPanel_closeButtonClick);
            
			Controls.Add(headerPanel);
		}

        /// <summary>
        /// Pinning stops the auto-hide timer and unpinning starts it again. ShowMenu then
        /// recomputes availability, because a pinned form hides the scope, separator and action
        /// strips, and it resizes the form.
        /// </summary>
        private void headerPanel_pinChanged(bool isPinned)
        {
            Pinned = isPinned;

            if (isPinned)
            {
                timer.Stop();
            }
            else
            {
                timer.Start();
            }
            ShowMenu();
        }

        private void headerPanel_closeButtonClick()
        {
            Hide();
        }

        /// <summary>
        /// Moves the form by the mouse's change since the last move. For example, prevPoint
        /// (100,100) and current (110,95) give dx = -10 and dy = 5, so the form moves 10 px right
        /// and 5 px up, following the pointer. When the button is not held, prevPoint is cleared.
        /// </summary>
        private void headerPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (headerMouseDown)
            {
                Point currentPoint = MousePosition;
                int dx = 0;
                int dy = 0; 
                if (prevPoint != Point.Empty)
                {
                    dx = prevPoint.X - currentPoint.X;
                    dy = prevPoint.Y - currentPoint.Y;
                }
                Location = new Point(Location.X - dx, Location.Y - dy);
                prevPoint = currentPoint;
            }
            else
            {
                prevPoint = Point.Empty;
            }
        }

        private void headerPanel_MouseUp(object sender, MouseEventArgs e)
        {
            headerMouseDown = false;
        }

        /// <summary>
        /// Records the start point of the drag, so the first move already has a delta to apply.
        /// </summary>
        private void headerPanel_MouseDown(object sender, MouseEventArgs e)
        {
            prevPoint = MousePosition;
            headerMouseDown = true;
        }

        /// <summary>
        /// Builds one vertical MenuStrip for each feature group label. Each strip holds a single
        /// group item whose submenu lists, sorted by text, every feature in that group. The strips
        /// are stacked in textMenuPanel, and the widest strip's width is saved in the panel's Tag
        /// for GetMaximumWidth.
        /// </summary>
        private void AddTextMenu()
        {
            Hashtable groupLabels = DisplayButtonFactory.GetFeatureGroupLabels();
            wizardSeparator = new ToolStripSeparator();
            wizardSeparator.Paint += new PaintEventHandler(wizardSeparator_Paint);
            // The returned flag is compared with each key of groupLabels to find the wizard group;
            // if no key matches, wizardMenu stays null and the feature register and unregister
            // handlers do nothing.
            int wizardFlag = DisplayButtonFactory.EvaluateFeatureGroupExpression("", WIZARDS_GROUP);

            // Setup all feature menu items.
            int maxWidth = 0;
            List<MenuStrip> menuStrips = new List<MenuStrip>();
            foreach (int groupFlag in groupLabels.Keys)
            {
                ToolStripMenuItem groupMenu = new ToolStripMenuItem()
                {
                    Text = LR.GetString(groupLabels[groupFlag] as string),
                    Tag = new MenuItemTag(MenuType.FeatureMenuItem, LR.GetString(groupLabels[groupFlag] as string)),
                    Name = groupLabels[groupFlag] as string,
                    ImageAlign = ContentAlignment.MiddleRight,
                    ImageTransparentColor = Color.Cyan,
                    TextAlign = ContentAlignment.MiddleLeft,
                    TextImageRelation = TextImageRelation.TextBeforeImage
                };
                // Hovering opens the submenu and leaving closes it. The drop-down handlers size
                // the submenu and track its bounds for auto-hide.
                groupMenu.MouseEnter += new EventHandler(menuItem_MouseEnter);
                groupMenu.MouseLeave += new EventHandler(menuItem_MouseLeave);
                groupMenu.DropDown.Name = groupMenu.Text.ToLower() + "Strip_SubMenu";
                groupMenu.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
                groupMenu.DropDownOpened += new EventHandler(menuItem_DropDownOpened);
                groupMenu.DropDownClosed += new EventHandler(menuItem_DropDownClosed);
                // AutoSize is off because menuItem_DropDownOpening sets the drop-down's bounds
                // itself.
                groupMenu.DropDown.AutoSize = false;

                // Get wizard menu for later referal.
                if (groupFlag == wizardFlag)
                {
                    wizardMenu = groupMenu;
                }
                MenuStrip groupStrip = new MenuStrip();
                groupStrip.Items.Add(groupMenu);
                groupStrip.Name = groupMenu.Name.ToLower() + "Strip";
                groupStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                groupStrip.Renderer = new MenuStripRenderer();
                groupStrip.ForeColor = menuItemColor;
                groupStrip.Font = menuFont;

                // The arrow is set when the provider has any features at all, so every group item
                // gets it, whatever the number of features in that group.
                IEnumerator featureList = FeatureStateProvider.AllFeatures.GetEnumerator();
                if (FeatureStateProvider.AllFeatures.Count > 0)
                {
                    groupMenu.Image = arrowImage;
                }

                List<FeatureMenuItem> menuItems = new List<FeatureMenuItem>();
                while (featureList.MoveNext())
                {
                    FeatureState feature = featureList.Current as FeatureState;
                    // Features with flags of -1 are skipped before the mask test; with every bit
                    // set they would otherwise match every group.
                    if (feature == null || feature.FeatureGroupFlags == -1)
                    {
                        continue;
                    }

                    // A feature belongs to a group when all bits of the group flag are set in its
                    // flags. For example, feature flags 0b0110 match group 0b0100 but not group
                    // 0b1000. A feature can therefore appear in several groups.
                    if ((feature.FeatureGroupFlags & groupFlag) == groupFlag)
                    {
                        FeatureMenuItem featureMenu = new FeatureMenuItem(feature, screenNumber);
                        // Every matching feature gets its own FeatureMenuItem for this screen; the
                        // one with the record-new-wizard id is also kept in a field for the wizard
                        // reordering.
                        if (feature.FeatureId == RECORD_NEW_WIZARD_FEATURE_ID)
                        {
                            recordNewWizardItem = featureMenu;
                        }
                        featureMenu.Font = menuFont;
                        featureMenu.AutoSize = false;
                        featureMenu.ForeColor = menuItemColor;
                        featureMenu.MouseUp += new MouseEventHandler(feature_MouseUp);
                        featureMenu.scopeChanged += new FeatureMenuItem.ScopeChanged(feature_scopeChanged);
                        menuItems.Add(featureMenu);
                    }
                }
                // The features are sorted by their displayed text with string.CompareTo before
                // they are added, so each submenu starts in alphabetical order.
                menuItems.Sort(delegate(FeatureMenuItem f1, FeatureMenuItem f2) {return f1.Text.CompareTo(f2.Text);} );
                foreach (FeatureMenuItem menuItem in menuItems)
                {
                    groupMenu.DropDownItems.Add(menuItem);
                }
                menuStrips.Add(groupStrip);

                // Estimates the strip width as the measured text width plus the horizontal padding
                // of each item, plus 30 px. For example, text of 90 px and padding of 4 + 4 give
                // 128 px. The largest value over all groups becomes maxWidth.
                int stripWidth = 0;
                using (Graphics g = CreateGraphics())
                {
                    foreach (ToolStripItem i in groupStrip.Items)
                    {
                        int width = GuiUtilities.MeasureDisplayStringWidth(g, i.Text, i.Font);
                        width += i.Padding.Left + i.Padding.Right;
                        stripWidth += width;
                    }
                }
                // Add an extra 30 pixels just in case
                stripWidth += 30;
                if (stripWidth > maxWidth)
                {
                    maxWidth = stripWidth;
                }
            }

            // Sort the Strips and use them from top to bottom.
            menuStrips.Sort(delegate(MenuStrip s1, MenuStrip s2)
            {
                return s1.Items[0].Text.CompareTo(s2.Items[0].Text);
            } );
            // The strips are sorted by the text of their group item and then reversed before being
            // added. The panel height below is read from Controls[0], the first strip added.
            menuStrips.Reverse();

            // From here on, registrations of new features are merged into wizardMenu.
            featureMenuInitialized = true; 
            foreach (MenuStrip groupStrip in menuStrips)
            {
                textMenuPanel.Controls.Add(groupStrip);
            }
            textMenuPanel.Name = "TextMenuPanel";
            // The Tag holds an int that GetMaximumWidth casts back to int; it must stay an int.
            textMenuPanel.Tag = maxWidth;
            textMenuPanel.Dock = DockStyle.Top;

            if (textMenuPanel.Controls.Count > 0)
            {
                // The panel height is set to the Bottom of its first control, the first group
                // strip added, and it stays 0 when there are no groups.
                textMenuPanel.Height = textMenuPanel.Controls[0].Bottom;
            }

            Controls.Add(textMenuPanel);
        }

        /// <summary>
        /// Draws the wizard separator as a single line in sPen across its middle, leaving 2 px at
        /// each end.
        /// </summary>
        void wizardSeparator_Paint(object sender, PaintEventArgs e)
        {
            Point star = new Point(2, e.ClipRectangle.Height / 2);
            Point end = new Point(e.ClipRectangle.Width - 2, e.ClipRectangle.Height / 2);
            e.Graphics.DrawLine(sPen, star, end);
        }

		/// <summary>
		/// When a feature item changes scope, the scope strip is updated to the selection scope of
		/// that feature's state index.
		/// </summary>
		private void feature_scopeChanged(ScreenFeatureState scopeFeature)
		{
            if (scopeToolStrip != null)
            {
			    scopeToolStrip.UpdateScopeToolbar(ScopeState.GetSelectionScope(scopeFeature.StateIndex));
            }
		}

        /// <summary>
        /// Subscribers receive the chosen action and the selection mode it applies to. The click
        /// handlers set DisplayController's selection mode before raising it.
        /// </summary>
        public delegate void ContextActionHandler(ContextActionEventArgs.ActionType actionType, SelectionModeEnum mode);

        /// <summary>
        /// Adds and removes without locking: the handler list is read, a combined or reduced copy
        /// is built, and CompareExchange stores the copy only if the field still holds the list
        /// that was read; if another thread changed it meanwhile, the loop retries with the new
        /// value. addKeyImageEvent and FeatureClick below follow the same pattern.
        /// </summary>
        public event ContextActionHandler ContextAction
        {
            add
            {
                ContextActionHandler prevHandlers = contextActionHandlers;
                ContextActionHandler newHandlers;
                do
                {
                    newHandlers = prevHandlers;
                    ContextActionHandler addHandlers = (ContextActionHandler)Delegate.Combine(newHandlers, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange(
                    ref contextActionHandlers, addHandlers, newHandlers);
                } while (prevHandlers != newHandlers);
            }
            remove
            {
                ContextActionHandler prevHandlers = contextActionHandlers;
                ContextActionHandler newHandlers;
                do
                {
                    newHandlers = prevHandlers;
                    ContextActionHandler removeHandlers =
                                     (ContextActionHandler)Delegate.Remove(newHandlers, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange(
                    ref contextActionHandlers, removeHandlers, newHandlers);
                } while (prevHandlers != newHandlers);
            }
        }

        public delegate void AddKeyImageHandler(DocumentTitle dt);

        /// <summary>
        /// Raised with the document title chosen from the key image item's submenu.
        /// </summary>
        public event AddKeyImageHandler addKeyImageEvent
        {
            add
            {
                AddKeyImageHandler prevHandlers = addKeyImageHandlers;
                AddKeyImageHandler newHandlers;
                do
                {
                    newHandlers = prevHandlers;
                    AddKeyImageHandler addHandlers =
                                     (AddKeyImageHandler)Delegate.
                                     Combine(newHandlers, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange(
                    ref addKeyImageHandlers, addHandlers, newHandlers);
                } while (prevHandlers != newHandlers);
            }
            remove
            {
                AddKeyImageHandler prevHandlers = addKeyImageHandlers;
                AddKeyImageHandler newHandlers;
                do
                {
                    newHandlers = prevHandlers;
                    AddKeyImageHandler removeHandlers =
                                     (AddKeyImageHandler)Delegate.Remove(newHandlers, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange(
                    ref addKeyImageHandlers, removeHandlers, newHandlers);
                } while (prevHandlers != newHandlers);
            }
        }

		/// <summary>
		/// Raised both for feature items of the text menu and, passed through, for the buttons of
		/// the button strip.
		/// </summary>
		public event FeatureClickEventHandler FeatureClick
		{
			add
			{
				FeatureClickEventHandler prevHandlers = featureClickHandlers;
				FeatureClickEventHandler newHandlers;
				do
				{
					newHandlers = prevHandlers;
					FeatureClickEventHandler addHandlers =
						(FeatureClickEventHandler)Delegate.
						Combine(newHandlers, value);
					prevHandlers = System.Threading.Interlocked.CompareExchange(
						ref featureClickHandlers, addHandlers, newHandlers);
				} while (prevHandlers != newHandlers);
			}
			remove
			{
                FeatureClickEventHandler prevHandlers = featureClickHandlers;
                FeatureClickEventHandler newHandlers;
				do
				{
					newHandlers = prevHandlers;
					FeatureClickEventHandler removeHandlers =
						(FeatureClickEventHandler)Delegate.Remove(newHandlers, value);
					prevHandlers = System.Threading.Interlocked.CompareExchange(
						ref featureClickHandlers, removeHandlers, newHandlers);
				} while (prevHandlers != newHandlers);
			}
		}

        /// <summary>
        /// Merges a newly registered feature into the wizard submenu. The new item and the existing
        /// FeatureMenuItems are gathered, the submenu is cleared, and each item is inserted again
        /// in text order; the record-new-wizard item is then moved to the end behind the separator.
        /// </summary>
        private void FeatureStateProvider_FeatureRegistered(FeatureState state)
        {
            if (!featureMenuInitialized || wizardMenu == null)
            {
                return;
            }

            FeatureMenuItem menuItem = new FeatureMenuItem(state, screenNumber);
            menuItem.Font = menuFont;
            menuItem.ForeColor = menuItemColor;
            menuItem.MouseUp += new MouseEventHandler(feature_MouseUp);
            List<FeatureMenuItem> wizardMenus = new List<FeatureMenuItem>();
            wizardMenus.Add(menuItem);

            // Only FeatureMenuItems are gathered, so the separator is dropped here and added again
            // below only if it is needed.
            IEnumerator wnzEnum = wizardMenu.DropDownItems.GetEnumerator();
            while (wnzEnum.MoveNext())
            {
                FeatureMenuItem wnzMenu = wnzEnum.Current as FeatureMenuItem;
                if (wnzMenu != null)
                {
                    wizardMenus.Add(wnzMenu);
                }
            }

            // Names are set to each item's text, so the items can be told apart by name after the
            // reordering.
            wizardMenu.DropDownItems.Clear();
            int insertPosition;
            bool inserted;
            int subMenuComp;
            // This is an insertion sort: each item goes before the first item whose text compares
            // greater, or at the end. For example, gathered [C, B, D] on an empty menu give [C],
            // then [B, C], then [B, C, D]. An item with the same text as one already placed goes
            // after it.
            foreach (FeatureMenuItem fmi in wizardMenus)
            {
                insertPosition = 0;
                inserted = false;
                fmi.Name = fmi.Text;

                foreach (FeatureMenuItem fmiSb in wizardMenu.DropDownItems)
                {
                    subMenuComp = fmi.Text.CompareTo(fmiSb.Text);
                    if (subMenuComp < 0) 
                    {
                        wizardMenu.DropDownItems.Insert(insertPosition, fmi);
                        inserted = true;
                        break;
                    }
                    insertPosition++;
                }
                if (!inserted)
                {
                    wizardMenu.DropDownItems.Add(fmi);
                }
            }
            
            // The record-new-wizard item is taken out together with the separator. The separator
            // comes back only if other items remain, and the record-new-wizard item is then added
            // last.
            if (recordNewWizardItem != null)
            {
                wizardMenu.DropDownItems.Remove(recordNewWizardItem);
                wizardMenu.DropDownItems.Remove(wizardSeparator);

                if (wizardMenu.DropDownItems.Count > 0)
                {
                    wizardMenu.DropDownItems.Add(wizardSeparator);
                }
                recordNewWizardItem.Name = "LR_RECORD_NEW_WIZARD";
                wizardMenu.DropDownItems.Add(recordNewWizardItem);
            }
        }

        /// <summary>
        /// Removes the wizard item whose FeatureId matches the unregistered feature; it returns
        /// without doing anything if there is none.
        /// </summary>
        private void FeatureStateProvider_FeatureUnregistered(FeatureState state)
        {
            if (!featureMenuInitialized || wizardMenu == null)
            {
                return;
            }
            ToolStripMenuItem itemToRemove = null;

            foreach (ToolStripItem item in wizardMenu.DropDownItems)
            {
                FeatureMenuItem fmi = item as FeatureMenuItem;
                if (fmi != null && fmi.FeatureState.FeatureId == state.FeatureId)
                {
                    itemToRemove = fmi;
                    break;
                }
            }
            if (itemToRemove != null)
            {
                wizardMenu.DropDownItems.Remove(itemToRemove);
                // When only the separator and one other item remain, the separator is removed, so
                // the record-new-wizard item is left on its own.
                if (wizardMenu.DropDownItems.Count == 2 && // 2 contains wizardSeparator and recordNewWizardItem.
                    wizardMenu.DropDownItems.Contains(wizardSeparator))
                {
                    wizardMenu.DropDownItems.Remove(wizardSeparator);
                }
            }
        }

        /// <summary>
        /// Mouse-up, not Click, raises the feature action, so a right button release is reported
        /// too; the last argument flags it.
        /// </summary>
        private void feature_MouseUp(object sender, MouseEventArgs e)
        {
            FeatureMenuItem feature = sender as FeatureMenuItem;
            if (feature == null)
            {
                return;
            }

            if (featureClickHandlers != null)
            {
                FeatureState fs = feature.FeatureState;
                if (fs != null)
                {
                    // The per-screen state of the feature supplies the feature id, state index and
                    // screen number, and the study number is looked up for that screen.
                    ScreenFeatureState sfs = fs.GetStateForScreen(screenNumber);
                    int studyNumber = FeatureStateProvider.GetStudyNumber(sfs.ScreenNumber);
                    featureClickHandlers(sender, new FeatureClickEventArgs(sfs.FeatureId, sfs.StateIndex, sfs.ScreenNumber, studyNumber,
                        null, false, (e.Button == MouseButtons.Right))); 
                }
            }
        }
        
        /// <summary>
        /// A one-pixel strip in caption-line colour that separates the tool area from the scope and
        /// action strips.
        /// </summary>
        private void AddSeparatorStrip()
        {
            separatorStrip.AutoSize = false;
            separatorStrip.Height = 1;
            separatorStrip.BackColor = GuiColors.XPanderCaptionLines;
            Controls.Add(separatorStrip);
        }

		private void AddButtonStripPanel()
		{
            buttonStripPanel.Dock = DockStyle.Top;
            buttonStripPanel.FeatureClick += new FeatureClickEventHandler(buttonStripPanel_FeatureClick);
			Controls.Add(buttonStripPanel);
		}

		/// <summary>
		/// Passes button strip clicks through unchanged to the subscribers of this form's
		/// FeatureClick.
		/// </summary>
		private void buttonStripPanel_FeatureClick(object source, FeatureClickEventArgs eventArgs)
		{
			if (featureClickHandlers != null)
			{
				featureClickHandlers(source, eventArgs);
            }
		}

        /// <summary>
        /// The scope strip's list change drives which scope sub-items the export, teaching and
        /// transmit menus show, and its forceFocus request puts the focus back on this form.
        /// </summary>
        private void AddScopeMenuStrip()
		{
            scopeToolStrip.Font = menuFont;
            scopeToolStrip.ForeColor = menuItemColor;
			scopeToolStrip.Renderer = new CustomToolStripRenderer();
			scopeToolStrip.Margin = new Padding(0);
			scopeToolStrip.Padding = new Padding(1, 4, 1, 4);
			scopeToolStrip.scopeListChanged+=new ScopeToolStrip.ScopeListChanged(scopeToolStrip_scopeListChanged);
			scopeToolStrip.forceFocus += new EventHandler(forcefocus);
            Controls.Add(scopeToolStrip);
        }

		/// <summary>
		/// The sub-items were built in ScopeState order, so the item at position index answers to
		/// IsScopeEnabled(index). A disabled scope is also hidden, which keeps each submenu to the
		/// scopes that can be used now.
		/// </summary>
		private void scopeToolStrip_scopeListChanged(ScopeState scopeState)
		{
			ToolStripMenuItem items = exportStrip.Items[0] as ToolStripMenuItem;
			if (items != null)
			{
				int index = 0;
				foreach (ToolStripMenuItem item in items.DropDownItems)
				{
					item.Enabled = scopeState.IsScopeEnabled(index);
                    item.Visible = item.Enabled;
					index++;
				}
			}

			items = teachingFileStrip.Items[0] as ToolStripMenuItem;
			if (items != null)
			{
				int index = 0;
				foreach (ToolStripMenuItem item in items.DropDownItems)
				{
					item.Enabled = scopeState.IsScopeEnabled(index);
                    item.Visible = item.Enabled;
                    // With a teaching file selected and site scope submenus in use, the
                    // study-scope item stays visible but disabled; in every other case the general
                    // rule of the loop applies.
                    if (TeachingFileSelected && ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.IMPAX)
                    {
                        MenuItemTag tag = item.Tag as MenuItemTag;
                        if (tag != null && tag.extra is SelectionModeEnum && (SelectionModeEnum)tag.extra == SelectionModeEnum.STUDY_SCOPE)
                        {
                            item.Enabled = false;
                            item.Visible = true;
                        }
                    }
                    index++;
				}
			}

			items = transmitStrip.Items[0] as ToolStripMenuItem;
			if (items != null)
			{
				int index = 0;
				foreach (ToolStripMenuItem item in items.DropDownItems)
				{
					item.Enabled = scopeState.IsScopeEnabled(index);
                    item.Visible = item.Enabled;
                    index++;
				}
			}
		}

        /// <summary>
        /// The key image item's submenu holds favourite document titles; choosing one raises
        /// addKeyImageEvent, and the edit entry opens the favourites editor.
        /// </summary>
        private void AddKeyImageMenuItem()
        {
            keyImageMenuItem.ImageAlign = ContentAlignment.MiddleRight;
            keyImageMenuItem.ImageTransparentColor = Color.Cyan;
            keyImageMenuItem.TextAlign = ContentAlignment.MiddleLeft;
            keyImageMenuItem.TextImageRelation = TextImageRelation.TextBeforeImage;
            keyImageMenuItem.Text = LR.GetString("LR_ADD_TO_KEY_IMAGES");
            keyImageMenuItem.Image = arrowImage;
            keyImageMenuItem.Font = menuFont;
            keyImageMenuItem.ForeColor = menuItemColor;
            keyImageMenuItem.DropDown.AutoSize = false; 
            keyImageMenuItem.Tag = new MenuItemTag(MenuType.MainMenuItem, keyImageMenuItem.Text);
            keyImageMenuItem.documentTitleSelected += new KeyImageToolStripMenuItem.DocumentTitleSelected(keyImageMenuItem_documentTitleSelected);
            keyImageMenuItem.documentTitleEdit += new KeyImageToolStripMenuItem.DocumentTitleEditEvent(keyImageMenuItem_documentTitleEdit);
            keyImageMenuItem.MouseEnter += new EventHandler(menuItem_MouseEnter);
            keyImageMenuItem.MouseLeave += new EventHandler(menuItem_MouseLeave);
            keyImageMenuItem.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
            keyImageMenuItem.DropDownOpened += new EventHandler(menuItem_DropDownOpened);
            keyImageMenuItem.DropDownClosed += new EventHandler(menuItem_DropDownClosed);
            // The item's own item-level drop-down events lead to the same handlers as the standard
            // ones, so the drop-downs it reports are sized and tracked for auto-hide in the same
            // way.
            keyImageMenuItem.itemDropDownOpening += new EventHandler(menuItem_DropDownOpening);
            keyImageMenuItem.itemDropDownOpened += new EventHandler(menuItem_DropDownOpened);
            keyImageMenuItem.itemDropDownClosed += new EventHandler(menuItem_DropDownClosed);

			keyImageStrip.Dock = DockStyle.None;
			keyImageStrip.AutoSize = false;
			keyImageStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			keyImageStrip.Renderer = new MenuStripRenderer();
            keyImageStrip.ForeColor = menuItemColor;
			// The location and size are only a starting point; DisplayMenuForm_Layout sets the
			// real position, width and height.
			keyImageStrip.Location = new Point(0, 126);
			keyImageStrip.Name = "keyImageStrip";
			keyImageStrip.Size = new Size(153, 26);
			keyImageStrip.TabIndex = 1;
			keyImageStrip.Text = "";
			keyImageStrip.Items.Add(keyImageMenuItem);
            keyImageStrip.MouseEnter += new EventHandler(forcefocus);
            keyImageMenuItem.DropDown.Name = keyImageStrip.Name + "_SubMenu";
            Controls.Add(keyImageStrip);
        }

        /// <summary>
        /// Builds the favourite and available title lists and shows the favourites editor; a save
        /// in the editor is written through documentTitleControl_saveFavoriteTitles. The handler is
        /// removed before ShutDown so that the controller keeps no reference to this form.
        /// </summary>
        private void keyImageMenuItem_documentTitleEdit()
        {
			ArrayList availableDocTitles = null;
            ArrayList favoriteDocTitles = null;
            DocumentTitleUtilities.BuildFavoriteAndAvailableCreationTitleLists(out favoriteDocTitles, out availableDocTitles);
			EditFavoritesListController controller = new EditFavoritesListController(
				availableDocTitles, favoriteDocTitles,
				"LR_EDIT_FAVORITE_DOCUMENT_TITLES_FOR_BLAH",
				"LR_FAVORITE_DOCUMENT_TITLES",
				"LR_AVAILABLE_DOCUMENT_TITLES");
			controller.saveFavoriteItems +=
			new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);
			controller.Initialize();
			controller.ShowDialogue(this);
			controller.saveFavoriteItems -=
			new EditFavoritesListController.SaveFavoriteItems(documentTitleControl_saveFavoriteTitles);
			controller.ShutDown();

            //display new favorite titles
            ArrayList newFavoriteDocTitles = new ArrayList();
			// Reads favoriteDocTitles, the same list object handed to the controller, and passes
			// the UniqueIdStr of each title to refresh the key image submenu.
			foreach (DocumentTitle docTitle in favoriteDocTitles)
			{
                newFavoriteDocTitles.Add(docTitle.UniqueIdStr);
			}

            keyImageMenuItem.ShowFavoriteTitles(newFavoriteDocTitles);
        }
        /// <summary>
        /// Static because it only forwards the list to the document title utilities and uses no
        /// instance state.
        /// </summary>
        private static void documentTitleControl_saveFavoriteTitles(ArrayList selectedTitles)
        {
            DocumentTitleUtilities.SaveFavoriteCreationDocumentTitles(selectedTitles);
        }

        /// <summary>
        /// Forwards the chosen title to addKeyImageEvent subscribers, if there are any.
        /// </summary>
        private void keyImageMenuItem_documentTitleSelected(DocumentTitle dt)
        {
            if (addKeyImageHandlers != null)
            {
                addKeyImageHandlers(dt);
            }
        }

		/// <summary>
		/// The teaching file item gets a scope submenu only when the site's teaching-file setting
		/// is the one tested below; otherwise it is a plain item acted on by its own Click.
		/// </summary>
		private void AddTeachingFileMenuItem()
		{
			teachingFileStrip.Dock = DockStyle.None;
			teachingFileStrip.AutoSize = false;
			teachingFileStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			teachingFileStrip.Renderer = new MenuStripRenderer();
            teachingFileStrip.ForeColor = menuItemColor;
			teachingFileStrip.Location = new Point(0, 126);
			teachingFileStrip.Name = "teachingFileStrip";
			teachingFileStrip.Size = new Size(153, 26);
			teachingFileStrip.TabIndex = 1;
			teachingFileStrip.Text = "";
            teachingFileStrip.MouseEnter += new EventHandler(forcefocus);

            teachingMenuItem = new ToolStripMenuItem()
            {
                ImageAlign = ContentAlignment.MiddleRight,
                ImageTransparentColor = Color.Cyan,
                TextAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.TextBeforeImage,
                Text = LR.GetString("LR_ADD_TO_TEACHING_FILE"),
                Font = menuFont,
                ForeColor = menuItemColor,
                Name = "LR_ADD_TO_TEACHING_FILE"
            };
            teachingMenuItem.DropDown.AutoSize = false;
            teachingMenuItem.Tag = new MenuItemTag(MenuType.MainMenuItem, teachingMenuItem.Text);
            teachingMenuItem.Click += new EventHandler(teachingMenuItem_Click);
			// Only in this case are the arrow, the hover handlers, the drop-down handlers and one
			// sub-item per scope state added.
			if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.IMPAX)
			{
                teachingMenuItem.Image = arrowImage;
                teachingMenuItem.MouseEnter += new EventHandler(menuItem_MouseEnter);
                teachingMenuItem.MouseLeave += new EventHandler(menuItem_MouseLeave);
                teachingMenuItem.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
                teachingMenuItem.DropDownOpened += new EventHandler(menuItem_DropDownOpened);
                teachingMenuItem.DropDownClosed += new EventHandler(menuItem_DropDownClosed);

                // Each sub-item's Tag keeps its original text and selection scope. The Tag's text
                // is the one the drop-down sizing restores before it wraps the text again, and the
                // scope is the one passed on a click.
                for (int i = 0; i < scopeToolStrip.ScopeState.NumberOfStates; i++)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem()
                    {
                        Text = scopeToolStrip.ScopeState.GetInfo(i).Tooltip,
                        TextAlign = ContentAlignment.MiddleLeft,
                        DisplayStyle = ToolStripItemDisplayStyle.Text,
                        Font = menuFont,
                        ForeColor = menuItemColor,
                        Name = scopeToolStrip.ScopeState.GetInfo(i).ImageIdentifier,
                        AutoSize = false
                    };
                    item.Tag = new MenuItemTag(MenuType.ScopeMenuItem, item.Text, ScopeState.GetSelectionScope(i));
                    item.Click += new EventHandler(teachingItem_Click);
                    teachingMenuItem.DropDownItems.Add(item);
                    teachingMenuItem.DropDown.Name = teachingFileStrip.Name + "_SubMenu";
                }
            }
            teachingFileStrip.Items.Add(teachingMenuItem);
			Controls.Add(teachingFileStrip);
		}

        /// <summary>
        /// The form is hidden first, then the action is raised. When teaching files are not enabled
        /// the mode is always ACTIVE_IMAGE; otherwise the scope strip's current mode is made the
        /// selection mode and passed on.
        /// </summary>
        private void teachingMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            if (contextActionHandlers != null)
            {
                if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.TeachingFilesNotEnabled)
                {
                    contextActionHandlers(ContextActionEventArgs.ActionType.AddToTeachingFile, SelectionModeEnum.ACTIVE_IMAGE);
                    return;
                }
                SelectionModeEnum mode = scopeToolStrip.SelectedMode;
                DisplayController.GetISelection().SelectionMode = mode;
                contextActionHandlers(ContextActionEventArgs.ActionType.AddToTeachingFile, mode);
            }
        }

        /// <summary>
        /// Sub-item click: when teaching files are not enabled the mode is always ACTIVE_STUDY;
        /// otherwise the scope stored in the item's Tag is used. A missing or foreign Tag raises
        /// nothing.
        /// </summary>
        private void teachingItem_Click(object sender, EventArgs e)
        {
            Hide();
            ToolStripItem item = sender as ToolStripItem;
            if (contextActionHandlers != null)
            {
                if (ApplicationConfiguration.Current.SiteInformation.TeachingFile == TeachingFiles.TeachingFilesNotEnabled)
                {
                    contextActionHandlers(ContextActionEventArgs.ActionType.AddToTeachingFile, SelectionModeEnum.ACTIVE_STUDY);
                    return;
                }
                if (item != null)
                {
                    MenuItemTag tag = item.Tag as MenuItemTag;
                    if (tag != null && tag.extra is SelectionModeEnum)
                    {
                        SelectionModeEnum mode = (SelectionModeEnum) tag.extra;
                        DisplayController.GetISelection().SelectionMode = mode;
                        contextActionHandlers(ContextActionEventArgs.ActionType.AddToTeachingFile, mode);
                    }
                }
            }
        }

		/// <summary>
		/// Changes only the visible text of the item; each scope sub-item keeps its original text
		/// in its Tag.
		/// </summary>
		public void SetTeachingFileContext(bool teachingFileSelected)
		{
            TeachingFileSelected = teachingFileSelected;
            ToolStripMenuItem items = teachingFileStrip.Items[0] as ToolStripMenuItem;
            if (items != null)
			{
				if (teachingFileSelected)
				{
                    items.Text = LR.GetString("LR_ADD_TO_TEACHING_FILE");
                }
				else 
				{
                    items.Text = LR.GetString("LR_ADD_TO_ADD_TO_NEW_TEACHING_FILE");
                }
            }
		}
	
		/// <summary>
		/// Export has a scope submenu like transmit. Clicking the main item uses the scope strip's
		/// current mode, and clicking a sub-item uses the scope stored in its Tag.
		/// </summary>
		private void AddExportMenuItem()
		{
            ToolStripMenuItem mainMenuItem = new ToolStripMenuItem()
            {
                ImageAlign = ContentAlignment.MiddleRight,
                ImageTransparentColor = Color.Cyan,
                TextAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.TextBeforeImage,
                Text = LR.GetString("LR_EXPORT"),
                Font = menuFont,
                Image = arrowImage,
                Name = "LR_EXPORT"
            };
            mainMenuItem.DropDown.AutoSize = false;
            mainMenuItem.Tag = new MenuItemTag(MenuType.MainMenuItem, mainMenuItem.Text);
            mainMenuItem.Click += new EventHandler(exportMenuItem_Click);
            mainMenuItem.MouseEnter += new EventHandler(menuItem_MouseEnter);
            mainMenuItem.MouseLeave += new EventHandler(menuItem_MouseLeave);
            mainMenuItem.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
            mainMenuItem.DropDownOpened += new EventHandler(menuItem_DropDownOpened);
            mainMenuItem.DropDownClosed += new EventHandler(menuItem_DropDownClosed);
           
			for (int i = 0; i < scopeToolStrip.ScopeState.NumberOfStates; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem()
                {
                    Text = scopeToolStrip.ScopeState.GetInfo(i).Tooltip,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Font = menuFont,
                	ForeColor = menuItemColor,
                    DisplayStyle = ToolStripItemDisplayStyle.Text,
                    Name = scopeToolStrip.ScopeState.GetInfo(i).ImageIdentifier,
                    AutoSize = false
                };
                // The stored selection scope is the value exportItem_Click later sets and passes
                // on.
                item.Tag = new MenuItemTag(MenuType.ScopeMenuItem, item.Text, ScopeState.GetSelectionScope(i));
                item.Click += new EventHandler(exportItem_Click);
                mainMenuItem.DropDownItems.Add(item);
            }

			exportStrip.Dock = DockStyle.None;
			exportStrip.AutoSize = false;
			exportStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			exportStrip.Renderer = new MenuStripRenderer();
            exportStrip.ForeColor = menuItemColor;			
			exportStrip.Location = new Point(0, 126);
			exportStrip.Name = "exportStrip";
			exportStrip.Size = new Size(153, 26);
			exportStrip.TabIndex = 1;
			exportStrip.Text = "";
			exportStrip.Items.Add(mainMenuItem);
			exportStrip.MouseEnter+=new EventHandler(forcefocus);
            mainMenuItem.DropDown.Name = exportStrip.Name + "_SubMenu";
            Controls.Add(exportStrip);
		}

        /// <summary>
        /// The menu is hidden before the action is raised, so it is gone while the export runs.
        /// </summary>
        private void  exportMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            if (contextActionHandlers != null)
            {
                SelectionModeEnum mode = scopeToolStrip.SelectedMode;
                DisplayController.GetISelection().SelectionMode = mode;
                contextActionHandlers(ContextActionEventArgs.ActionType.ExportImages, mode);
            }
        }

        /// <summary>
        /// A sub-item without a MenuItemTag holding a SelectionModeEnum is ignored, apart from the
        /// hide.
        /// </summary>
        private void  exportItem_Click(object sender, EventArgs e)
        {
            Hide();
            ToolStripItem item = sender as ToolStripItem;
            if (contextActionHandlers != null && item != null)
            {
                MenuItemTag tag = item.Tag as MenuItemTag;
                if (tag != null && tag.extra is SelectionModeEnum)
                {
                    SelectionModeEnum mode = (SelectionModeEnum) tag.extra;
                    DisplayController.GetISelection().SelectionMode = mode;
                    contextActionHandlers(ContextActionEventArgs.ActionType.ExportImages, mode);
                }
            }
        }

		/// <summary>
		/// The worklist item has no submenu; its fixed selection mode is carried in its Tag.
		/// </summary>
		private void AddWorklistMenuItem()
		{
            ToolStripMenuItem mainMenuItem = new ToolStripMenuItem()
            {
                ImageAlign = ContentAlignment.MiddleRight,
                ImageTransparentColor = Color.Cyan,
                TextAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.TextBeforeImage,
                Text = LR.GetString("LR_ADD_TO_WORKLIST"),
                Font = menuFont,
                ForeColor = menuItemColor,
                Name = "worklistMenuItem"
            };
            // The worklist action always uses this mode, whatever the scope strip shows.
            mainMenuItem.Tag = new MenuItemTag(MenuType.MainMenuItem, mainMenuItem.Text, SelectionModeEnum.SINGLE_IMAGE_SELECTED);
            mainMenuItem.Click += new EventHandler(worklistMenuItem_Click);

			worklistStrip.Name = "worklistStrip";
			worklistStrip.Dock = DockStyle.None;
			worklistStrip.AutoSize = false;
			worklistStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			worklistStrip.Renderer = new MenuStripRenderer();
            worklistStrip.ForeColor = menuItemColor;
			worklistStrip.Items.Add(mainMenuItem);
            Controls.Add(worklistStrip);
		}

        /// <summary>
        /// Reads the fixed mode from the clicked item's Tag, sets it on the selection and raises
        /// AddToWorklist.
        /// </summary>
        private void worklistMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            ToolStripItem item = sender as ToolStripItem;
            if(contextActionHandlers != null && item != null)
            {
                MenuItemTag tag = item.Tag as MenuItemTag;
                if (tag != null && tag.extra is SelectionModeEnum)
                {
                    SelectionModeEnum mode = (SelectionModeEnum)tag.extra;
                    DisplayController.GetISelection().SelectionMode = mode;
                    contextActionHandlers(ContextActionEventArgs.ActionType.AddToWorklist, mode);
                }
            }
        }

		/// <summary>
		/// Transmit is built like export: a main item that uses the current scope and sub-items for
		/// each scope state.
		/// </summary>
		private void AddTransmitMenuItem()
		{
            ToolStripMenuItem mainMenuItem = new ToolStripMenuItem()
            {
                ImageAlign = ContentAlignment.MiddleRight,
                ImageTransparentColor = Color.Cyan,
                TextAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = TextImageRelation.TextBeforeImage,
                Text = LR.GetString("LR_TRANSMIT"),
                Image = arrowImage,
                Font = menuFont,
                ForeColor = menuItemColor,
                Name = "LR_TRANSMIT"
            };
            mainMenuItem.DropDown.AutoSize = false;
            mainMenuItem.Tag = new MenuItemTag(MenuType.MainMenuItem, mainMenuItem.Text);
            mainMenuItem.Click += new EventHandler(transmitMenuItem_Click);
            mainMenuItem.MouseEnter += new EventHandler(menuItem_MouseEnter);
            mainMenuItem.MouseLeave += new EventHandler(menuItem_MouseLeave);
            mainMenuItem.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
            mainMenuItem.DropDownOpened += new EventHandler(menuItem_DropDownOpened);
            mainMenuItem.DropDownClosed += new EventHandler(menuItem_DropDownClosed);

            for (int i = 0; i < scopeToolStrip.ScopeState.NumberOfStates; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem()
                {
                    Text = scopeToolStrip.ScopeState.GetInfo(i).Tooltip,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Font = menuFont,
                    ForeColor = menuItemColor,
                    DisplayStyle = ToolStripItemDisplayStyle.Text,
                    Name = scopeToolStrip.ScopeState.GetInfo(i).ImageIdentifier,
                    AutoSize = false
                };
                item.Tag = new MenuItemTag(MenuType.ScopeMenuItem, item.Text, ScopeState.GetSelectionScope(i));
                item.Click += new EventHandler(transmitItem_Click);
                mainMenuItem.DropDownItems.Add(item);
            }

			transmitStrip.Dock = DockStyle.None;
			transmitStrip.AutoSize = false;
			transmitStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			transmitStrip.Renderer = new MenuStripRenderer();
			transmitStrip.Location = new Point(0, 126);
			transmitStrip.Name = "transmitStrip";
			transmitStrip.Size = new Size(153, 26);
			transmitStrip.TabIndex = 1;
			transmitStrip.Text = "";
			transmitStrip.Items.Add(mainMenuItem);
            transmitStrip.MouseEnter += new EventHandler(forcefocus);
            mainMenuItem.DropDown.Name = transmitStrip.Name + "_SubMenu";
            Controls.Add(transmitStrip);
		}

        /// <summary>
        /// Uses the scope strip's selected mode, the same path as a click on the main export item.
        /// </summary>
        private void transmitMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            if (contextActionHandlers != null)
            {
                SelectionModeEnum mode = scopeToolStrip.SelectedMode;
                DisplayController.GetISelection().SelectionMode = mode;
                contextActionHandlers(ContextActionEventArgs.ActionType.Transmit, mode);
            }
        }

        /// <summary>
        /// Uses the scope from the Tag of the clicked sub-item, and nothing is raised if the Tag
        /// does not hold one.
        /// </summary>
        private void transmitItem_Click(object sender, EventArgs e)
        {
            Hide();
            ToolStripItem item = sender as ToolStripItem;
            if (contextActionHandlers != null && item != null)
            {
                MenuItemTag tag = item.Tag as MenuItemTag;
                if (tag != null && tag.extra is SelectionModeEnum)
                {
                    SelectionModeEnum mode = (SelectionModeEnum)tag.extra;
                    DisplayController.GetISelection().SelectionMode = mode;
                    contextActionHandlers(ContextActionEventArgs.ActionType.Transmit, mode);
                }
            }
        }

        /// <summary>
        /// Hovering focuses the owning strip and opens the submenu at once, so no click is needed.
        /// </summary>
        private void menuItem_MouseEnter(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                item.Owner.Focus();
                item.ShowDropDown();
            }
        }

        /// <summary>
        /// Closes the submenu only if the pointer has not moved into it, so moving from the item
        /// onto its submenu keeps it open.
        /// </summary>
        private static void menuItem_MouseLeave(object sender, EventArgs e)
        {
            Point pt = MousePosition;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                if (!item.DropDown.Bounds.Contains(pt))
                {
                    item.HideDropDown(); 
                }
            }
        }

        /// <summary>
        /// Sizes the drop-down before it opens. SetDropDownProperties gives the width and the side;
        /// then each shown sub-item gets its original text back, is wrapped to that width if it is
        /// too wide, and gets a height of its measured text height plus 8. The drop-down's height
        /// is the sum of these heights plus its padding.
        /// </summary>
        private void menuItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null)
            {
                return;
            }
            // The submenu is drawn in its strip's menu colours (Mono does not hand a strip's renderer on to its items'
            // drop-downs: their light text stood on white).
            item.DropDown.Renderer = item.Owner.Renderer;

            // If the pointer is on no known screen, SetDropDownProperties leaves both values as
            // they are: Default direction and a width of 0.
            ToolStripDropDownDirection dir = ToolStripDropDownDirection.Default;
            int dropDownMaxWidth = 0;
            SetDropDownProperties(item, ref dir, ref dropDownMaxWidth);

            int dropDownMinHeight = 0;
            using (Graphics g = item.DropDown.CreateGraphics())
            {
                foreach (ToolStripItem subItem in item.DropDown.Items)
                {
                    MenuItemTag tag = subItem.Tag as MenuItemTag;
                    if (tag != null)
                    {
                        if (tag.extra is SelectionModeEnum)
                        {
                            SelectionModeEnum extra = (SelectionModeEnum)tag.extra;
                            // Disabled sub-items are skipped, except the study-scope one, matching
                            // scopeListChanged, which hides disabled items but keeps a disabled
                            // study-scope item visible. Skipped items add no height.
                            if(!subItem.Enabled && extra != SelectionModeEnum.STUDY_SCOPE)
                            {
                                continue;
                            }
                        }
                        // The text is restored from the Tag first, so wrapping starts again from
                        // the original text each time and line breaks do not pile up.
                        subItem.Text = tag.originalText;
                    }
                    if (subItem.Text.Length > 0)
                    {
                        int subItemWidth = GuiUtilities.MeasureDisplayStringWidth(g, subItem.Text, subItem.Font);
                        if (subItemWidth > dropDownMaxWidth)
                        {
                            // The room left for text is the drop-down width less its padding and,
                            // when the item shows an image, the image width.
                            int deltaWidth = dropDownMaxWidth - item.DropDown.Padding.Left - item.DropDown.Padding.Right;
                            if (subItem.Image != null)
                            {
                                deltaWidth -= subItem.Image.Width;
                            }
                            subItem.Text = GuiUtilities.WordWrap(subItem.Text, deltaWidth, g, subItem.Font);
                        }
                        SizeF size = g.MeasureString(subItem.Text, subItem.Font);
                        // For example, text measuring 15 px high gives a 23 px item, and two
                        // wrapped lines of 30 px give 38 px.
                        subItem.Height = Convert.ToInt32(size.Height) + 8;
                        subItem.Width = dropDownMaxWidth;
                    }
                    dropDownMinHeight += subItem.Height;
                }
            }
            dropDownMinHeight += item.DropDown.Padding.Top + item.DropDown.Padding.Bottom;

            // The position is kept and only the size is set, because AutoSize was turned off when
            // the drop-down was built.
            item.DropDown.SetBounds(item.DropDown.Bounds.X, item.DropDown.Bounds.Y, dropDownMaxWidth, dropDownMinHeight);
            item.DropDownDirection = dir;
        }

        /// <summary>
        /// Strips call this on mouse enter, so the form has the focus before a hover opens a
        /// submenu.
        /// </summary>
        private void forcefocus(object sender, EventArgs e)
		{
            Focus();
		}

        /// <summary>
        /// Finds the screen under the mouse and computes the drop-down width: the widest original
        /// sub-item text plus the drop-down and item padding and the widest icon, capped at half of
        /// the screen width left beside the owner. It then opens the drop-down to the right unless
        /// it would pass the screen's right edge.
        /// </summary>
        private static void SetDropDownProperties(ToolStripMenuItem item, ref ToolStripDropDownDirection dir, ref int width)
        {
            if (item == null)
            {
                return;
            }
            Point pt = MousePosition;
            Screen s = null;
            // SortedScreen.AllScreens is searched for the first screen whose bounds contain the
            // pointer.
            foreach (Screen screen in SortedScreen.AllScreens)
            {
                if (screen.Bounds.Contains(pt))
                {
                    s = screen;
                    break;
                }
            }

            if (s == null)
            {
                return;
            }

            int dropDownMaxWidth = 0;
            int iconMaxWidth = 0;
            using (Graphics g = item.DropDown.CreateGraphics())
            {
                foreach (ToolStripItem subItem in item.DropDown.Items)
                {
                    string str = subItem.Text;
                    MenuItemTag tag = subItem.Tag as MenuItemTag;
                    if (tag != null)
                    {
                        if (tag.extra is SelectionModeEnum)
                        {
                            SelectionModeEnum extra = (SelectionModeEnum)tag.extra;
                            // This is the same skip rule as in menuItem_DropDownOpening, so the
                            // width is measured over the same items that will be laid out.
                            if (!subItem.Enabled && extra != SelectionModeEnum.STUDY_SCOPE)
                            {
                                continue;
                            }
                        }
                        str = tag.originalText;
                    }
                    int subItemWidth = GuiUtilities.MeasureDisplayStringWidth(g, str, subItem.Font);
                    if (subItemWidth > dropDownMaxWidth)
                    {
                        dropDownMaxWidth = subItemWidth;
                    }
                    if (subItem.Image != null && subItem.Image.Width > iconMaxWidth)
                    {
                        iconMaxWidth = subItem.Image.Width;
                    }
                }
            }
            dropDownMaxWidth = dropDownMaxWidth + item.DropDown.Padding.Left + item.DropDown.Padding.Right +
                               item.Padding.Right + item.Padding.Left + iconMaxWidth;
            // For example, a screen 1920 px wide and an owner 200 px wide give a cap of (1920 −
            // 200) / 2 = 860 px.
            int maxWidth = (s.Bounds.Width - item.Owner.Width) / 2;

            if (dropDownMaxWidth > maxWidth)
            {
                dropDownMaxWidth = maxWidth;
            }

            // leftBound holds the right edge of the screen, screen X plus width, which is the
            // limit the drop-down's far edge is checked against.
            int leftBound = s.Bounds.X + s.Bounds.Width;
            Point topLeftScreen = Point.Empty;
            // A nested drop-down starts from its owner drop-down's location; a top-level strip
            // starts from its form's location.
            if (item.Owner is ToolStripDropDownMenu)
            {
                topLeftScreen = item.Owner.Location;
            }
            else if (item.Owner.TopLevelControl != null)
            {
                topLeftScreen = item.Owner.TopLevelControl.Location;
            }
            // For example, a form at X = 1700 with a 200 px owner and a 150 px drop-down reaches
            // 2050, past the 1920 edge, so the drop-down opens to the Left.
            int rightBound = (topLeftScreen.X + item.Owner.Width) + dropDownMaxWidth;
            if (rightBound > leftBound)
            {
                dir = ToolStripDropDownDirection.Left;
            }
            else
            {
                dir = ToolStripDropDownDirection.Right;
            }
            width = dropDownMaxWidth;
        }

		private void ShowToolBarButtons(bool show)
		{
			buttonStripPanel.Visible = show;
        }
		
		/// <summary>
		/// Clears the wizard submenu, separator included, and puts the record-new-wizard item back
		/// on its own when there is one; it reads wizardMenu without a null check.
		/// </summary>
		public void ResetContextToolbar()
		{
            // Disable all wizards except record new wizard.
            wizardMenu.DropDownItems.Clear();
            if (recordNewWizardItem != null)
            {
                recordNewWizardItem.Name = "LR_RECORD_NEW_WIZARD";
                wizardMenu.DropDownItems.Add(recordNewWizardItem);
            }
		}

        /// <summary>
        /// The study whose permissions and CD status CheckIfAuthorized checks; null or a StudyRef
        /// of 0 or below gives the CD case.
        /// </summary>
        public ZenlaDex.Clinical.Data.GlobalStudyId Gsid { get; set; }

        /// <summary>
        /// Rebuilds the buttons and the header text while layout is suspended, then performs one
        /// layout pass. A visible form is shown again through ShowMenu so that its availability and
        /// size follow the new toolbar.
        /// </summary>
        public void UpdateContextToolbar(ScreenToolbars info)
        {
            SuspendLayout();

			buttonStripPanel.AddButtonsToMenuStrip(info);
            // The header reads the localized Tools label followed by the modality and body part in
            // brackets.
            headerPanel.SetHeaderText(LR.GetString("LR_TOOLS") + " (" + info.Modality + " " + info.BodyPart + ")");
            
            ResumeLayout();
            PerformLayout();

            if (Visible)
            {
                ShowMenu();
            }
		}

		/// <summary>
		/// Feeds the scope state; the scope strip then decides which scopes are enabled.
		/// </summary>
		public bool KeyImage
		{
            set
            {
                if (scopeToolStrip != null)
                {
                    scopeToolStrip.ScopeState.KeyImagesAvailable = value;
                }
            }
		}

        public bool SelectedImage
		{
            set
            {
                if (scopeToolStrip != null)
                {
                    scopeToolStrip.ScopeState.SelectedImagesAvailable = value;
                }
            }
		}

		/// <summary>
		/// Passed straight to the scope strip, which selects this mode.
		/// </summary>
		public SelectionModeEnum SelectionMode
		{
            set
            {
                scopeToolStrip.UpdateScopeToolbar(value);
            }
		}

		public bool RestoreVisibleState
		{
			get
			{
				return restoreVisibleState;
			}
		
			set
			{
				restoreVisibleState = value;
			}
		}

		/// <summary>
		/// Checked together with the permissions: when false, CheckIfAuthorized makes every action
		/// strip unavailable.
		/// </summary>
		public bool ValidImage
		{
			get; set;
		}

        /// <summary>
        /// Only enables or disables the key image strip; whether it is visible is decided by
        /// CheckIfAuthorized.
        /// </summary>
        public bool ShowKeyImage 
		{
            set 
			{
				keyImageStrip.Enabled = value;
            }
        }

        /// <summary>
        /// Shows either the text menu or the button strip, never both. It does not lay the form out
        /// again itself; the next ShowMenu or layout pass reads showTextMenu to compute width and
        /// height.
        /// </summary>
        public bool ShowTextMenu
        {
            set
            {
                showTextMenu = value;
                if (showTextMenu)
                {
                    ShowToolBarButtons(false);
                    textMenuPanel.Visible = true;
                }
                else
                {
                    ShowToolBarButtons(true);
                    textMenuPanel.Visible = false;
                }
            }
        }

	    /// <summary>
	    /// Recomputes availability, applies it to the strips, refreshes the key image favourites
	    /// and the delete feature state, and sets the width. When the form is hidden it is also
	    /// placed at the mouse and shown.
	    /// </summary>
	    public void ShowMenu()
	    {
            CheckIfAuthorized();
			exportStrip.Visible = ExportStripAvailable;
			keyImageStrip.Visible = KeyImageStripAvailable;
			teachingFileStrip.Visible = TeachingFileStripAvailable;
			transmitStrip.Visible = TransmitStripAvailable;
			worklistStrip.Visible = WorklistStripAvailable;
            scopeToolStrip.Visible = ScopeToolStripAvailable;
            separatorStrip.Visible = SeparatorStripAvailable;

            string cText = LR.GetString("LR_ORGANIZATION");
            string itemToCheck = LR.GetString("LR_DELETE_IMAGE");

            keyImageMenuItem.ShowFavoriteTitles();

            // The delete-image item is looked up by its localized group and item texts. Its state
            // follows DeleteFeatureAvailable, and it is skipped if the lookup finds nothing.
            FeatureMenuItem deleteImageItem = FindFeatureItem(cText, itemToCheck);
            if (deleteImageItem != null)
            {
                deleteImageItem.ScreenFeatureState.SetState(DeleteFeatureAvailable, true);
            }
            
            // The width is set before the form is placed, because the placement below checks Width
            // against the screen edges.
            Width = GetMaximumWidth(isImageOnCD);
            textMenuPanel.PerformLayout();

			restoreVisibleState = false;
			TopMost = true;
			
			// Only a hidden form is moved; a form already showing stays where it is, including one
			// the user has dragged.
			if (!Visible)
			{
				Point pt = MousePosition;
				// This local is the screen rectangle under the pointer; it hides the field that
				// holds the tracked drop-down bounds.
				Rectangle bounds = Screen.FromPoint(pt).Bounds;
				int right = bounds.Right;
				int bottom = bounds.Bottom;
				// The default offset of -5 puts the pointer just inside the top-left corner of the
				// form.
				int x = -5;
				int y = -5;
                
                // If the form would pass the screen's edge, it is shifted back by the overflow.
                // For example, right edge 1920, pointer X 1800 and width 200 give x = 1920 − 2000
                // = −80, so the form spans 1720 to 1920.
                if (pt.X + Width > right)
				{
                    x = right - (pt.X + Width);
				}
				if (pt.Y + Height > bottom)
				{
                    y = bottom - (pt.Y + Height);
				}
				pt.Offset(x, y);
				Location = pt;
                Show();
			}
            Refresh();
		}

        /// <summary>
        /// Sets every availability flag from the pin state, the study and the session permissions.
        /// When pinned, the scope strip, the separator and every action strip are off;
        /// DeleteFeatureAvailable does not depend on the pin state or on ValidImage.
        /// </summary>
        public void CheckIfAuthorized()
        {
            isImageOnCD = false;
            ScopeToolStripAvailable = !Pinned;
            SeparatorStripAvailable = !Pinned;
            // A missing study reference or one of zero or below is treated as an image from CD:
            // export, key image, teaching file, transmit, worklist and delete are turned off, and
            // the method returns early.
            if (Gsid == null || Gsid.StudyRef <= 0)
            {
                isImageOnCD = true;
                ExportStripAvailable = false;
                KeyImageStripAvailable = false;
                TeachingFileStripAvailable = false;
                TransmitStripAvailable = false;
                WorklistStripAvailable = false;
                DeleteFeatureAvailable = false;
                return;
            }
            // The cached study supplies the CD flag; if the cache has no study, it is taken as not
            // on CD.
            PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(Gsid);
            bool isCDImage = false;
            if (pacsStudy != null)
            {
                isCDImage = pacsStudy.StudyIsOnCD;
            }

            bool canExportImages = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.EXPORT_IMAGES", Gsid);
            bool canExport = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_LOCAL", Gsid)
                            || LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EXTERNAL_MEDIA.EXPORT_REMOTE", Gsid)
                            || LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.PRINT.ENABLE", Gsid);

            // Export needs either the image-area export permission or any of the local export,
            // remote export or print permissions.
            ExportStripAvailable = (canExportImages || canExport) && !Pinned && ValidImage;
            KeyImageStripAvailable = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", Gsid) && !Pinned && ValidImage;
            // Teaching file needs both the per-study permission and the session-wide text area
            // permission.
            TeachingFileStripAvailable = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEACHING_FILES", Gsid) && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.ENABLE") && !Pinned && ValidImage;
            // Transmit is the only action also turned off for a study the cache marks as on CD.
            TransmitStripAvailable = !isCDImage && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TRANSMIT", Gsid) && !Pinned && ValidImage;
            // The worklist permission is checked for the session, not for the study.
            WorklistStripAvailable = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.ADD_STUDIES") && !Pinned && ValidImage;
            DeleteFeatureAvailable = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.DELETE_IMAGES", Gsid);
        }

        /// <summary>
        /// Sizes the action strips to a common height and the form width minus 5 px, stacks the
        /// available ones 1 px apart below the scope strip, and sets the form height from the
        /// header, separator, scope strip, stacked strips and the visible tool panel.
        /// </summary>
        private void DisplayMenuForm_Layout(object sender, LayoutEventArgs e)
        {
            if (keyImageStrip.Items.Count == 0)
            {
                return;
            }
            SuspendLayout();
            using (Graphics g = CreateGraphics())
            {
                SizeF size = g.MeasureString(keyImageStrip.Items[0].Text, keyImageStrip.Items[0].Font);
                // The height is the text height plus 1, raised to at least the arrow's height and
                // the first item's preferred height, plus the strip's and the form's vertical
                // padding.
                int height = Convert.ToInt32(size.Height) + 1;
                if (arrowImage.Height > height)
                {
                    height = arrowImage.Height;
                }
                // A menu strip does not overflow: under Mono an item taller than the strip gets no place (not drawn, not hit).
                height = Math.Max(height, keyImageStrip.Items[0].GetPreferredSize(Size.Empty).Height);
                height += keyImageStrip.Padding.Top +
                          keyImageStrip.Padding.Bottom + Padding.Top + Padding.Bottom;
                keyImageStrip.Width = Width - 5;
                keyImageStrip.Height = height;
                teachingFileStrip.Width = Width - 5;
                teachingFileStrip.Height = height;
                worklistStrip.Width = Width - 5;
                worklistStrip.Height = height;
                exportStrip.Width = Width - 5;
                exportStrip.Height = height;
                transmitStrip.Width = Width - 5;
                transmitStrip.Height = height;
            }

            // baseHeight counts the docked header, separator and scope strip; stacking starts 1 px
            // below the scope strip.
            int baseHeight = headerPanel.Height + separatorStrip.Height + scopeToolStrip.Height;
            int yLocation = 0;
            int stripHeight = scopeToolStrip.Bottom + 1;

            // Strips are placed in this fixed order, and only available ones take space. yLocation
            // sums their heights, not the 1 px gaps.
            if (KeyImageStripAvailable)
			{
				keyImageStrip.Location = new Point(1, stripHeight);
				stripHeight = keyImageStrip.Bottom + 1;
				yLocation = keyImageStrip.Height;
			}
			if (TeachingFileStripAvailable)
			{
				teachingFileStrip.Location = new Point(1, stripHeight);
				stripHeight = teachingFileStrip.Bottom + 1;
				yLocation += teachingFileStrip.Height;
			}
			if (WorklistStripAvailable)
			{
				worklistStrip.Location = new Point(1, stripHeight);
				stripHeight = worklistStrip.Bottom + 1;
				yLocation += worklistStrip.Height;
			}
			if (ExportStripAvailable)
			{
				exportStrip.Location = new Point(1, stripHeight);
				stripHeight = exportStrip.Bottom + 1;
				yLocation += exportStrip.Height;
			}
			if (TransmitStripAvailable)
			{
				transmitStrip.Location = new Point(1, stripHeight);
				yLocation += transmitStrip.Height;
			}

            // For example, header 26, separator 1 and scope 30 give baseHeight 57; with two 24 px
            // strips (yLocation 48) and a 100 px text panel, the height is 57 + 48 + 100 + 8 =
            // 213.
            if (!Pinned)
            {
                if (isImageOnCD)
                {
                    if (showTextMenu)
                    {
                        Height = baseHeight + yLocation + textMenuPanel.Height + (2 * 4);
                    }
                    else
                    {
                        Height = baseHeight + yLocation + buttonStripPanel.Height + (2 * 5);
                    }
                }
                else
                {
                    if (showTextMenu)
                    {
                        Height = baseHeight + yLocation + textMenuPanel.Height + (2 * 4);
                    }
                    else
                    {
                        Height = baseHeight + yLocation + buttonStripPanel.Height + (2 * 5);
                    }
                }
            }
            else
            {
                // A pinned form shows only the header and the tool panel, plus 5 px.
                if (!showTextMenu)
                {
                    Height = headerPanel.Height + buttonStripPanel.Height + 5;
                }
                else
                {
                    Height = headerPanel.Height + textMenuPanel.Height + 5;
                }
            }
            ResumeLayout();
		}

        /// <summary>
        /// Returns the form width. It starts from the toolbar bitmap scale, or from the header
        /// width when unpinned, which replaces it rather than being compared with it; the larger of
        /// that and the visible tool panel's width is taken next. When unpinned, the scope strip
        /// and the action strip text widths are also compared, and the form padding is added last.
        /// </summary>
        private int GetMaximumWidth(bool cdStudy)
        {
			int maxWidth = Convert.ToInt32(DisplayBaseToolbar.BitmapScale);
			if (!Pinned)
            {
					maxWidth = headerPanel.GetMaximumWidth();
            }
			if (!showTextMenu)
            {
				int width = buttonStripPanel.GetMaximumWidth();
                width = width + buttonStripPanel.Margin.Left + buttonStripPanel.Margin.Right + buttonStripPanel.Padding.Left + buttonStripPanel.Padding.Right;
				if (width > maxWidth)
				{
					maxWidth = width;
				}
			}
            else
            {
                // The text menu's width comes from the int stored in the panel's Tag by
                // AddTextMenu.
                int textMenuWidevoid = (int)textMenuPanel.Tag;
                if (textMenuWidevoid > maxWidth)
                {
                    maxWidth = textMenuWidevoid;
                }
            }

            if (!Pinned)
            {
					using (Graphics g = CreateGraphics())
					{
						int width = scopeToolStrip.GetMaximumWidth();
						if (width > maxWidth)
						{
							maxWidth = width;
						}

                        // For a CD study only the export strip's text is measured among the action
                        // strips; key image, teaching file, worklist and transmit are left out.
                        if (!cdStudy)
                        {
                            width = 0;
                            foreach (ToolStripItem item in keyImageStrip.Items)
                            {
                                int sizeW = GuiUtilities.MeasureDisplayStringWidth(g, item.Text, item.Font);
                                sizeW = sizeW + item.Padding.Left + item.Padding.Right;
                                width = width + sizeW;
                            }
                            width = width + 30;
                            if (width > maxWidth)
                            {
                                maxWidth = width;
                            }

                            width = 0;
                            foreach (ToolStripItem item in teachingFileStrip.Items)
                            {
                                int sizeW = GuiUtilities.MeasureDisplayStringWidth(g, item.Text, item.Font);
                                sizeW = sizeW + item.Padding.Left + item.Padding.Right;
                                width = width + sizeW;
                            }
                            width = width + 30;
                            if (width > maxWidth)
                            {
                                maxWidth = width;
                            }

                            width = 0;
                            foreach (ToolStripItem item in worklistStrip.Items)
                            {
                                int sizeW = GuiUtilities.MeasureDisplayStringWidth(g, item.Text, item.Font);
                                // The worklist width also counts the item margins, unlike the
                                // other strips.
                                sizeW = sizeW + item.Padding.Left + item.Padding.Right + item.Margin.Left + item.Margin.Right;
                                width = width + sizeW;
                            }
                            width = width + 30;
                            if (width > maxWidth)
                            {
                                maxWidth = width;
                            }

                            width = 0;
                            foreach (ToolStripItem item in transmitStrip.Items)
                            {
                                int sizeW = GuiUtilities.MeasureDisplayStringWidth(g, item.Text, item.Font);
                                sizeW = sizeW + item.Padding.Left + item.Padding.Right;
                                width = width + sizeW;
                            }
                            width = width + 30;
                            if (width > maxWidth)
                            {
                                maxWidth = width;
                            }
                        }

						// Export is measured whether or not the study is on CD, with the same 30
						// px allowance as the others.
						width = 0;
						foreach (ToolStripItem item in exportStrip.Items)
						{
							int sizeW = GuiUtilities.MeasureDisplayStringWidth(g, item.Text, item.Font);
							sizeW = sizeW + item.Padding.Left + item.Padding.Right;
							width = width + sizeW;
						}
						width = width + 30;
						if (width > maxWidth)
						{
							maxWidth = width;
						}
					}
                // Form padding is added only in the unpinned case.
                maxWidth = maxWidth + Padding.Left + Padding.Right;
            }

            return maxWidth;
        }
        /// <summary>
        /// Draws a one-pixel solid border around the client area after the base painting, in the
        /// same caption-line colour as the separator strip.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle borderRect = ClientRectangle;
            ControlPaint.DrawBorder(e.Graphics, borderRect,
                                    GuiColors.XPanderCaptionLines,
                                    ButtonBorderStyle.Solid);
        }
	}
}
