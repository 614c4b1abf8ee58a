/*
 * Hosts worklists in an expandable panel whose caption row holds a caption panel and optional
 * buttons. The constructor adds the caption panel and wires it and the expand/collapse events.
 * Callers then add worklists with AddWorkList and opt into buttons with the Add methods; until
 * then the matching fields stay null. Clicks and caption selection are raised again as this
 * control's events. Per-worklist emergency and error flags live in the caption panel, so the icons
 * follow the selected caption. Expanding shows the text, image and action buttons; collapsing
 * hides them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using DotNetMagic.Controls;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Expander
{
    // -----------------------------------------------------------------------------------------
    // XPanderWorklist
    // This class implements and XPander, which contains a captionpanel.
    //   Clicking on the clickable areas in the captionpanel causes the captioned worklist to be
    //   shown in the content form of the XPander.
    // -----------------------------------------------------------------------------------------
    public class XPanderWorklist : XPander
    {
        /// <summary>
        /// Subscribers add items to the menu they receive; the menu is shown only if at least one
        /// item was added.
        /// </summary>
        public delegate void ActionButtonClick(XPanderWorklist sender, ContextMenu popupMenu);

        public delegate void CopyToSearch(object sender);

        public delegate void ImageButtonClick(object sender);

        public delegate void TextButtonClick(object sender);

        public delegate void WorkListErrorsIconClick(XPanderWorklist sender);

        /// <summary>
        /// Raised with the list reference of the caption just selected.
        /// </summary>
        public delegate void WorklistChangedHandler(Control sender, long listRef);

        /// <summary>
        /// These stay null until the matching Add method runs, and the Show and Enable properties
        /// below do nothing on a null button.
        /// </summary>
        private Button actionButton;
        private Button emergencyButton;
        private CustomButton textButton;
        private CustomButton imageButton;
        private PictureBox workListErrorsIcon;
        /// <summary>
        /// Holds the worklist captions and the per-worklist counts, emergency state and error
        /// state; created once in the constructor.
        /// </summary>
        private readonly CaptionPanel captionPanel;

        private Button copyToSearchButton;
        /// <summary>
        /// Menu from the latest action-button click, kept so it can be disposed at the next click
        /// or in Dispose.
        /// </summary>
        private ContextMenu popupMenu;

        public event EventHandler emergencyButtonSelected;
        public event ActionButtonClick actionButtonClick;
        public event TextButtonClick textButtonClick;
        public event ImageButtonClick imageButtonClick;
        public event WorkListErrorsIconClick workListErrorsIconClick;
        public event WorklistChangedHandler worklistChanged;
        public event CopyToSearch OnCopyToSearch;

        public bool ShowCopyToSearchButton
        {
            // Returns false when the button was never added, so reading the property back reveals
            // that an earlier set was ignored.
            get { return copyToSearchButton != null && copyToSearchButton.Visible; }
            set
            {
                if (copyToSearchButton != null)
                {
                    copyToSearchButton.Visible = value;
                }
            }
        }

        public bool ShowActionButton
        {
            get { return actionButton != null && actionButton.Visible; }
            set
            {
                if (actionButton != null)
                {
                    actionButton.Visible = value;
                }
            }
        }

        public bool ShowTextButton
        {
            get { return textButton != null && textButton.Visible; }
            set
            {
                if (textButton != null)
                {
                    textButton.Visible = value;
                }
            }
        }

        /// <summary>
        /// The setter repaints because CustomButton chooses its image, text brush and bevel from
        /// Enabled while painting.
        /// </summary>
        public bool EnableTextButton
        {
            get { return textButton != null && textButton.Enabled; }
            set
            {
                if (textButton != null)
                {
                    textButton.Enabled = value;
                    textButton.Invalidate();
                }
            }
        }

        public bool ShowImageButton
        {
            get { return imageButton != null && imageButton.Visible; }
            set
            {
                if (imageButton != null)
                {
                    imageButton.Visible = value;
                }
            }
        }

        public bool EnableImageButton
        {
            get { return imageButton != null && imageButton.Enabled; }
            set
            {
                if (imageButton != null)
                {
                    imageButton.Enabled = value;
                    imageButton.Invalidate();
                }
            }
        }

        public string CaptionDate
        {
            set { captionPanel.CaptionDate = value; }
        }

        public PriorityGroupingCountStates PriorityStudies
        {
            get { return captionPanel.PriorityStudies; }
        }

        /// <summary>
        /// Reads and writes the caption panel's active worklist; ShowEmergencyButton and
        /// ShowWorkListErrorsIcon compare their listref against this value.
        /// </summary>
        public virtual long ActiveWorklist
        {
            get { return captionPanel.ActiveWorkList; }
            set { captionPanel.ActiveWorkList = value; }
        }

        // ------------------------------------------------------------------------
        // XpanderWorklist constructor
        // ------------------------------------------------------------------------
        public XPanderWorklist():base(() => PriorityGroupingRulesModel.Instance.Rules, LoginSessionStore.Instance)
        {
            // The base receives a delegate that reads the current priority grouping rules, plus
            // the login session store. Initialize runs before the handlers are attached and before
            // the panel is added to Controls.
            captionPanel = new CaptionPanel {Name = "captionPanel", Font = GuiFonts.NormalBold(this)};
            captionPanel.Initialize();
            captionPanel.CaptionSelectedEvent += captionPanel_CaptionSelectedEvent;
            captionPanel.panelClicked += captionPanel_panelClicked;

            Controls.Add(captionPanel);
            // The worklist docked in the panel sits below the caption (XPander keeps DockPadding.Top at this sum).
            DockPadding.Top = CaptionHeight + TopPadding;

            // These handlers are removed again in Dispose.
            XPanderCollapsed += XPanderWorklist_XPanderCollapsed;
            XPanderExpanded += XPanderWorklist_XPanderExpanded;
        }

        // ------------------------------------------------------------------------
        // AddWorkList
        // ------------------------------------------------------------------------
        public void AddWorkList(WorkListMetaData metaData, string caption)
        {
            // The argument is checked before any state changes, so a null argument leaves the
            // panel untouched.
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            // ListRef and ListUid take the values of the latest worklist added, while the caption
            // panel keeps all of them.
            ListRef = metaData.ListRef;
            ListUid = metaData.ListUid;

            captionPanel.AddCaption(caption, metaData.ListRef);
            // Each new worklist becomes the active one, so the last one added ends up selected.
            captionPanel.ActiveWorkList = metaData.ListRef;
            // Only scheduled worklist types turn on the date in the caption; nothing here turns it
            // off again for later worklists.
            if (metaData.WorkListType.IsScheduled())
            {
                captionPanel.IncludeDateInCaption = true;
            }
        }

        public bool GetEmergencyButtonVisibility()
        {
            return emergencyButton != null && emergencyButton.Visible;
        }

        public bool ContainsWorklist(long listref)
        {
            return captionPanel.ContainsWorklist(listref);
        }

        public void UpdateCounts(long listref, int studies, PriorityGroupingCountStates priorityGroupingCountStates,
                                 bool results)
        {
            captionPanel.UpdateCounts(listref, studies, priorityGroupingCountStates, results);
        }

        public void UpdateCaption(string caption)
        {
            captionPanel.UpdateCaption(caption);
        }

        // ------------------------------------------------------------------------
        // OnLayout
        // ------------------------------------------------------------------------
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // If CaptionHeight were 30, the caption panel would be 22 pixels tall at (4, 4), the
            // same height the custom buttons get from captionheight - 8.
            captionPanel.Height = CaptionHeight - 8;
            captionPanel.Location = new Point(4, 4);
            base.OnLayout(levent);
        }


        public void HideEmergencyButton()
        {
            if (emergencyButton != null)
            {
                emergencyButton.Visible = false;
            }
        }

        public void ShowEmergencyButton(long listref, bool show)
        {
            // Without an emergency button, the flag is not recorded in the caption panel either.
            if (emergencyButton == null)
            {
                return;
            }

            // The flag is stored per worklist first, so a later caption selection can restore the
            // right visibility.
            captionPanel.EmergencyStudiesExists(listref, show);
            // This path can only turn the button on, and only for the active worklist. Passing
            // show false while the button is visible leaves it visible until HideEmergencyButton
            // or a caption selection.
            if (!emergencyButton.Visible && captionPanel.ActiveWorkList == listref)
            {
                emergencyButton.Visible = show;
            }
        }

        public void ShowWorkListErrorsIcon(long listref, bool show)
        {
            if (workListErrorsIcon == null)
            {
                return;
            }

            // The icon follows show in both directions, but only when listref is the active
            // worklist.
            captionPanel.ErrorExists(listref, show);
            if (captionPanel.ActiveWorkList == listref)
            {
                workListErrorsIcon.Visible = show;
            }
        }

        public void AddCopyToSearchButton()
        {
            // Reading Handle creates the window handle, which is then passed to the balloon text
            // call.
            copyToSearchButton = CreateButton();
            copyToSearchButton.Name = "copyToSearchButton";
            ToolTip.SetBalloonText(copyToSearchButton, copyToSearchButton.Handle, LR.GetString("LR_COPY_TO_SEARCH_WORKLIST"));
            copyToSearchButton.Image = ImpaxGraphics.GetBitmap("BMP_arrow-up.bmp",Color.Cyan);
            copyToSearchButton.Text = "";
            copyToSearchButton.Click += copyToSearchButton_Click;
            copyToSearchButton.BackColor = GuiColors.ButtonBackColor;
            copyToSearchButton.TabStop = false;
        }
        
        public void AddEmergencyButton()
        {
            emergencyButton = CreateButton();
            // Starts hidden; it appears through ShowEmergencyButton or through a caption selection
            // whose state asks for it.
            emergencyButton.Visible = false;
            emergencyButton.Name = "emergencyButton";
            ToolTip.SetBalloonText(emergencyButton, emergencyButton.Handle, LR.GetString("LR_EMERGENCY_ACCESS"));
            emergencyButton.Image = ImpaxGraphics.GetBitmap("BMP_locked.bmp", Color.Cyan);
            emergencyButton.Click += new EventHandler(emergencyButton_Click);
            emergencyButton.BackColor = GuiColors.ButtonBackColor;
            emergencyButton.TabStop = false;
        }

        public void AddActionButton()
        {
            actionButton = CreateButton();

            actionButton.Name = "actionButton";
            ToolTip.SetBalloonText(actionButton, actionButton.Handle, LR.GetString("LR_ACTION"));
            actionButton.Image = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);
            actionButton.Click += new EventHandler(actionButton_Click);
            actionButton.BackColor = GuiColors.ButtonBackColor;
            actionButton.TabStop = false;
        }

        private void emergencyButton_Click(object sender, EventArgs e)
        {
            if (emergencyButtonSelected != null)
            {
                emergencyButtonSelected(this, e);
            }
        }

        // ------------------------------------------------------------------------
        // actionButton_Click
        // ------------------------------------------------------------------------
        private void actionButton_Click(object sender, EventArgs e)
        {
            // Does nothing while the panel is collapsed or when nobody handles actionButtonClick.
            if (IsExpanded && actionButtonClick != null)
            {
                // The menu of the click before is disposed here, not after Show: the command of
                // the item chosen reaches this control only after Show has returned.
                if (popupMenu != null)
                {
                    popupMenu.Dispose();
                }
                popupMenu = new ContextMenu();

                actionButtonClick(this, popupMenu);

                // An empty menu is not shown but stays in popupMenu until the next click or
                // Dispose.
                if (popupMenu.MenuItems.Count > 0)
                {
                    // Opens at the bottom-right corner of the action button, in this control's
                    // coordinates.
                    popupMenu.Show(this, new Point(actionButton.Left + actionButton.Width,
                                                   actionButton.Top + actionButton.Height));
                }
            }
        }

        // ------------------------------------------------------------------------
        // Dispose
        // ------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached and every event field is cleared, so this control keeps no
            // references to subscribers. The popup menu is disposed only when disposing is true.
            captionPanel.panelClicked -= captionPanel_panelClicked;
            
            XPanderCollapsed -= XPanderWorklist_XPanderCollapsed;
            XPanderExpanded -= XPanderWorklist_XPanderExpanded;
            actionButtonClick = null;
            emergencyButtonSelected = null;
            OnCopyToSearch = null;
            textButtonClick = null;
            imageButtonClick = null;
            workListErrorsIconClick = null;
            worklistChanged = null;
            if (disposing && popupMenu != null)
            {
                popupMenu.Dispose();
                popupMenu = null;
            }
            base.Dispose(disposing);
        }

        // ------------------------------------------------------------------------
        // AddTextButton
        // ------------------------------------------------------------------------
        public void AddTextButton()
        {
            // The button is created only when the user lacks this authorization. Otherwise
            // textButton stays null, and ShowTextButton and EnableTextButton have no effect.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"))
            {
                textButton = CreateCustomButton(LR.GetString("LR_OPEN_TEXT"));
                
                textButton.Name = "textButton";
                // Copying CaptionHeight lets the button's layout match the caption panel's height.
                textButton.captionheight = CaptionHeight;
                textButton.Text = LR.GetString("LR_OPEN_TEXT");
                textButton.EnabledImage = ImpaxGraphics.GetBitmap("BMP_view_text.bmp",Color.Cyan);
                textButton.DisabledImage = ImpaxGraphics.GetBitmap("BMP_view_text_disabled.bmp", Color.Cyan);
                // Starts disabled with the disabled image; EnableTextButton switches the state,
                // and painting then assigns the matching image.
                textButton.Image = textButton.DisabledImage;
                textButton.ImageAlign = ContentAlignment.MiddleRight;
                textButton.Click += textButton_Click;
                textButton.BackColor = GuiColors.ButtonBackColor;
                textButton.TabStop = false;
                textButton.Enabled = false;
            }
        }

        private void textButton_Click(object sender, EventArgs e)
        {
            if (textButtonClick != null)
            {
                textButtonClick(this);
            }
        }

        // ------------------------------------------------------------------------
        // AddImageButton
        // ------------------------------------------------------------------------
        public void AddImageButton()
        {
            // Follows the same authorization rule as AddTextButton: when the user has the
            // authorization, imageButton stays null.
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CYCLE_STUDIES"))
            {
                imageButton = CreateCustomButton(LR.GetString("LR_OPEN_IMAGES"));
                
                imageButton.Name = "imageButton";
                imageButton.captionheight = CaptionHeight;
                imageButton.Text = LR.GetString("LR_OPEN_IMAGES");
                imageButton.EnabledImage = ImpaxGraphics.GetBitmap("BMP_view_image.bmp", Color.Cyan);
                imageButton.DisabledImage = ImpaxGraphics.GetBitmap("BMP_view_image_disabled.bmp", Color.Cyan);
                imageButton.Image = imageButton.DisabledImage;
                imageButton.ImageAlign = ContentAlignment.MiddleRight;
                imageButton.Click += imageButton_Click;
                imageButton.TabStop = false;
                imageButton.Enabled = false;
            }
        }

        private void imageButton_Click(object sender, EventArgs e)
        {
            if (imageButtonClick != null)
            {
                imageButtonClick(this);
            }
        }

        // ------------------------------------------------------------------------
        // AddWorklistErrorsIcon
        // ------------------------------------------------------------------------
        public void AddWorklistErrorsIcon()
        {
            // Starts hidden; ShowWorkListErrorsIcon or a caption selection shows it.
            workListErrorsIcon = CreatePictureBox();
            workListErrorsIcon.Name = "workListErrorsIcon";
            workListErrorsIcon.Click += workListErrorsIcon_Click;
            workListErrorsIcon.Image = ImpaxGraphics.GetBitmap("BMP_Exclamation.bmp", Color.Cyan);
            workListErrorsIcon.MouseEnter += workListErrorsIcon_MouseEnter;
            workListErrorsIcon.MouseLeave += workListErrorsIcon_MouseLeave;
            workListErrorsIcon.Visible = false;
        }

        private void workListErrorsIcon_Click(object sender, EventArgs e)
        {
            if (workListErrorsIconClick != null)
            {
                workListErrorsIconClick(this);
            }
        }

        private void workListErrorsIcon_MouseEnter(object sender, EventArgs e)
        {
            // The cursor is set on this whole control, not on the icon, and restored on leave.
            Cursor = Cursors.Hand;
        }

        private void workListErrorsIcon_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only the text, image and action buttons are hidden; the emergency button, errors icon
        /// and copy-to-search button keep their visibility.
        /// </summary>
        private void XPanderWorklist_XPanderCollapsed(XPander x)
        {
            ShowTextButton = false;
            ShowImageButton = false;
            ShowActionButton = false;
            captionPanel.XPanderCollapsed();
        }

        private void XPanderWorklist_XPanderExpanded(XPander x)
        {
            ShowTextButton = true;
            ShowImageButton = true;
            ShowActionButton = true;
            captionPanel.XPanderExpanded();
        }
    
        private void captionPanel_CaptionSelectedEvent(WorklistState state)
        {
            // Icon syncing happens only inside this check, so when nothing handles
            // worklistChanged, selecting a caption does not update the emergency button or the
            // errors icon.
            if (worklistChanged != null)
            {
                worklistChanged(this, state.ListRef);
                
                if (emergencyButton != null)
                {
                    emergencyButton.Visible = state.ShowEmergencyButton;
                }
                if (workListErrorsIcon != null)
                {
                    workListErrorsIcon.Visible = state.ShowErrorIcon;
                }
            }
        }

        /// <summary>
        /// Clicking the caption panel toggles between expanded and collapsed.
        /// </summary>
        private void captionPanel_panelClicked()
        {
            if (IsExpanded)
            {
                Collapse();
            }
            else
            {
                Expand();
            }
        }

        private void copyToSearchButton_Click(object sender, EventArgs e)
        {
            
            // Raised with this control, not the button, as sender.
            if (OnCopyToSearch != null)
            {
                OnCopyToSearch(this);
            }
        }
    }
}
