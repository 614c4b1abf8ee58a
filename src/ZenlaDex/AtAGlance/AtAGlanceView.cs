/*
 * Builds a collapsible announcement drawer: a date label and drawer button along the top and, when
 * open, an edit button and a list of three expandable panels for the message of the day and
 * today's and upcoming ronds. Initialize must run after the constructor to read the IncludeRonds
 * flag and saved panel heights from preferences and to hook the Layout handler. That handler sizes
 * the view from its parent according to the expanded field, which clicks toggle while publishing
 * opened or closed events. Mouse-up captures panel heights, and ShutDown writes them back to
 * preferences.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.AtAGlance
{
    public class AtAGlanceView : BaseComponentView, IAtAGlanceView
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AtAGlance.AtAGlanceView");

        #region Private Variables
        /// <summary>
        /// Tracks whether the hand cursor is showing, so SetHighlight and ClearHighlight change the
        /// cursor only when the state actually flips.
        /// </summary>
        private bool highlight;
        /// <summary>
        /// The open image is shown while the drawer is collapsed and the close image while it is
        /// expanded.
        /// </summary>
        private readonly Image openImage, closeImage;
        private readonly Label dateLabel;
        private readonly Button drawerButton;
        private readonly Button editButton;
        private readonly Container components = null;
        private readonly XPanderList xPanders;
        private readonly XPander todaysWorklistsXPander;
        private readonly XPander upcomingWorklistsXPander;
        private readonly XPander messageOfTheDayXPander;
        /// <summary>
        /// Panel heights stay zero unless Initialize finds exactly three stored values. They are
        /// reapplied on every expanded layout and refreshed on mouse-up in any panel.
        /// </summary>
        private int todaysWorklistsXPanderHeight;
        private int upcomingWorklistsXPanderHeight;
        private int messageOfTheDayXPanderHeight;
        /// <summary>
        /// Set from the IncludeRonds preference element; when false, layout keeps both ronds panels
        /// hidden.
        /// </summary>
        private bool includeRonds;
        #endregion Private Variables

        #region Public Members
        /// <summary>
        /// When set and the drawer is expanded, layout maximizes the message panel; any drawer
        /// toggle clears it.
        /// </summary>
        public bool FlagNewMessages { get; set; }

        /// <summary>
        /// Starts true, so the first layout pass shows the drawer open.
        /// </summary>
        private bool expanded = true;
        #endregion Public Members

        #region Constructor

        /// <summary>
        /// Builds the child controls inside one suspended layout pass. Clicks on the view
        /// background and on the date label toggle the drawer exactly as the drawer button does.
        /// </summary>
        public AtAGlanceView()
        {
            FlagNewMessages = false;
            InitializeComponent();

            this.SuspendLayout();
            this.Click += drawerButton_Click;

            #region Date label
            dateLabel = new Label()
            {
                Name = "dateLabel",
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = GuiFonts.ExtraRegular(this),
                ForeColor = GuiColors.LabelForeColor
            };
            dateLabel.Click += drawerButton_Click;
            dateLabel.MouseMove += dateLabel_MouseMove;
            dateLabel.MouseLeave += dateLabel_MouseLeave;
            dateLabel.SendToBack();

            #endregion Date label

            #region Edit Button
            editButton = new Button()
            {
                TabStop = false,
                Name = "editButton",
                Text = LR.GetString("LR_EDIT"),
                BackColor = GuiColors.ButtonBackColor,
                ForeColor = GuiColors.ButtonForeColor
            };
            editButton.Click += editButton_Click;
            editButton.Visible = false;
            GuiUtilities.SizeButton(this, editButton);

            // Without the edit permission the button is never added to Controls and is shrunk to
            // zero size. Layout still positions it, so the panel list then starts 15 pixels below
            // the date label instead of below the button.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.AT_A_GLANCE.EDIT"))
            {
                this.Controls.Add(editButton);
            }
            else
            {
                editButton.Size = new Size(0, 0);
            }

            #endregion Edit Button

            #region Drawer button

            openImage = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);
            closeImage = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-close-highlight.bmp", Color.Cyan);
            drawerButton = new Button()
            {
                Name = "drawerButton",
                TabStop = false
            };
            drawerButton.Click += drawerButton_Click;
            drawerButton.Image = openImage;
            // The button is two pixels larger than its image in each direction.
            drawerButton.Width = drawerButton.Image.Width + 2;
            drawerButton.Height = drawerButton.Image.Height + 2;
            drawerButton.BackColor = GuiColors.ButtonBackColor;
            drawerButton.ForeColor = GuiColors.ButtonForeColor;
            drawerButton.MouseMove += drawerButton_MouseMove;
            drawerButton.MouseLeave += drawerButton_MouseLeave;
            drawerButton.BringToFront();
            #endregion Drawer button
            // Both ronds panels start hidden; each expanded layout shows or hides them according
            // to includeRonds.
            todaysWorklistsXPander = new XPander()
            {
                Caption = LR.GetString("LR_TODAY_RONDS"),
                Font = GuiFonts.NormalBold(this),
                AutoScroll = false,
                Visible = false,
            };

            upcomingWorklistsXPander = new XPander()
            {
                Caption = LR.GetString("LR_TOMORROW_RONDS"),
                AutoScroll = false,
                Visible = false,
                Font = GuiFonts.NormalBold(this),
            };

            messageOfTheDayXPander = new XPander()
            {
                Caption = LR.GetString("LR_DAY_MESSAGE"),
                Font = GuiFonts.NormalBold(this),
            };
                        
            xPanders = new XPanderList()
            {
                Name = "xPanderList_At_A_Glance",
                BackColor = Color.Transparent,
            };
            xPanders.AddXPander(messageOfTheDayXPander);
            xPanders.AddXPander(todaysWorklistsXPander);
            xPanders.AddXPander(upcomingWorklistsXPander);

            Controls.Add(dateLabel);
            Controls.Add(drawerButton);
            Controls.Add(xPanders);

            this.ResumeLayout(true);
        }


        #endregion constructor

        #region Finalize
        /// <summary>
        /// Clean up an component allocated ressources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                // The panel list is disposed explicitly before the base dispose runs.
                if (xPanders != null) xPanders.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Initialization

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AtAGlanceView
            // 
            this.Name = "AtAGlanceView";
            this.Size = new System.Drawing.Size(440, 188);
            this.BackColor = GuiColors.FormBackColor;
            this.ResumeLayout(false);
        }
        #endregion Initialization

        #region IComponentView
        /// <summary>
        /// Initialize the component within the container
        /// </summary>
        /// <returns>False if the component could not be properly initialized</returns>
        public override bool Initialize()
        {
            log.Info("Initialize(): setting up at a glance view");
            this.SuspendLayout();
            this.BackColor = GuiColors.FormBackColor;

            try
            {
                // Each child element named IncludeRonds sets the flag, so the last one read wins;
                // XmlConvert accepts true, false, 1 or 0. Any exception is logged and
                // initialization carries on.
                XmlElement root = UserPreferences.Get("zenlaDex-PreferencesImpaxWorklistBehaviour",
                "WorklistBehaviour", false);
                if (root != null)
                {
                    foreach (XmlElement e in root)
                    {
                        if ("IncludeRonds" == e.Name)
                        {
                            includeRonds = XmlConvert.ToBoolean(e.InnerText);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.LogException(exc, "Initialize():  Exception parsing xml", true);
            }

            // The message panel starts hidden here; the expanded layout branch makes it visible.
            drawerButton.Visible = true;
            messageOfTheDayXPander.Visible = false;

            dateLabel.SendToBack();
            drawerButton.BringToFront();

            // Layout events are handled only from this subscription on; until then the view keeps
            // its designer size.
            this.Layout += new LayoutEventHandler(AtAGlanceView_Layout);

            // Load xpander heights from user preferences
            ArrayList heights = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky",
                "AtAGlanceXPanderHeights", false);

            // Values are used only when exactly three are stored, in the order today, upcoming,
            // message, as UpdateUserPreference writes them. A parse error is logged, and any
            // height not yet assigned keeps its earlier value.
            if (heights.Count == 3)
            {
                try
                {
                    todaysWorklistsXPanderHeight = int.Parse(heights[0].ToString());
                    upcomingWorklistsXPanderHeight = int.Parse(heights[1].ToString());
                    messageOfTheDayXPanderHeight = int.Parse(heights[2].ToString());
                }
                catch (Exception of)
                {
                    ExceptionLogger.LogException(of, "Initialize():  Exception parsing xpander heights from user preferences", true);
                }
            }

            // Mouse-up on any of the three panels copies all current heights back into the fields.
            messageOfTheDayXPander.MouseUp += internalXPanders_MouseUp;
            todaysWorklistsXPander.MouseUp += internalXPanders_MouseUp;
            upcomingWorklistsXPander.MouseUp += internalXPanders_MouseUp;
            this.ResumeLayout(false);
            log.Info("Initialize(): finished setting up at a glance view");
            return true;
        }

        /// <summary>
        /// Setting Expanded only stores the state; a layout pass must follow before the view
        /// changes.
        /// </summary>
        public bool Expanded
        {
            set
            { expanded = value; }
            get
            { return expanded; }
        }


        /// <summary>
        /// Clean up component resources
        /// </summary>
        public override void ShutDown()
        {
            messageOfTheDayXPander.MouseUp -= internalXPanders_MouseUp;
            todaysWorklistsXPander.MouseUp -= internalXPanders_MouseUp;
            upcomingWorklistsXPander.MouseUp -= internalXPanders_MouseUp;

            // Persists the current panel heights before the base shutdown runs.
            UpdateUserPreference();
            base.ShutDown();
        }

        /// <summary>
        /// Maps content component identifiers to the panels that host them; an unknown identifier
        /// returns null.
        /// </summary>
        public override Control GetContainer(string componentIdentifier)
        {
            switch (componentIdentifier)
            {
                case "MESSAGE_OF_THE_DAY":
                    return messageOfTheDayXPander;
                case "TODAY_RONDS":
                    return todaysWorklistsXPander;
                case "UPCOMING_RONDS":
                    return upcomingWorklistsXPander;
                default:
                    return null;
            }
        }
        #endregion IComponentView

        #region IDiaryView

        public void SetDate(DateTime today)
        {
            // When called off the UI thread, the method re-posts itself through BeginInvoke and
            // returns, so the label update happens asynchronously. The date is shown in the
            // current culture's long date format.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => SetDate(today)), null);
                return;
            }

            try
            {
                Label temp = dateLabel;
                if (temp != null)
                    temp.Text = today.ToLongDateString();
            }
            catch (Exception exc)
            {
                ExceptionLogger.LogException(exc, true);
            }
        }

        #endregion IDiaryView


        #region Private Methods
        private void UpdateUserPreference()
        {
            // Stores the heights as invariant-culture strings in the order today, upcoming,
            // message, matching the order Initialize parses back.
            ArrayList heights = new ArrayList() { todaysWorklistsXPanderHeight.ToString(System.Globalization.CultureInfo.InvariantCulture),
                upcomingWorklistsXPanderHeight.ToString(System.Globalization.CultureInfo.InvariantCulture),
                messageOfTheDayXPanderHeight.ToString(System.Globalization.CultureInfo.InvariantCulture) };

            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
                "AtAGlanceXPanderHeights",
                heights, false);
        }

        /// <summary>Set highlight (if not yet highlighted)</summary>
        private void SetHighlight()
        {
            if (!highlight)
            {
                highlight = true;
                Cursor = Cursors.Hand;
            }
        }

        /// <summary>Clears highlight (if highlighted)</summary>
        private void ClearHighlight()
        {
            if (highlight)
            {
                highlight = false;
                Cursor = Cursors.Default;
            }
        }

        public void AtAGlanceView_Layout(object sender, LayoutEventArgs e)
        {
            // All sizes derive from Parent.ClientSize, so nothing happens without a parent.
            if (Parent == null)
            {
                return;
            }
            this.SuspendLayout();

            // Example for the expanded branch: a 440 by 300 client area, a 20 pixel date label at
            // top 0 and a 23 pixel edit button put the button top at 30. The panel list then sits
            // at y 58 with height 300-23-30-5 = 242.
            dateLabel.Location = new Point(0, 0);
            drawerButton.Location = new Point(Parent.ClientSize.Width - drawerButton.Width, 0);

            if (expanded)	// if expanded
            {
                xPanders.Visible = true;
                Size = Parent.ClientSize;
                editButton.Visible = true;
                editButton.Location = new Point(Parent.ClientSize.Width - editButton.Width - 10, dateLabel.Top + dateLabel.Height + 10);
                messageOfTheDayXPander.Visible = true;
                xPanders.Location = new Point(0, editButton.Height + editButton.Top + 5);
                xPanders.Size = new Size(Parent.ClientSize.Width, Parent.ClientSize.Height - editButton.Height - editButton.Top - 5);

                // Saved heights are reapplied on every expanded pass, so a panel's size survives
                // only after mouse-up has copied it into the fields.
                todaysWorklistsXPander.Height = todaysWorklistsXPanderHeight;
                upcomingWorklistsXPander.Height = upcomingWorklistsXPanderHeight;
                messageOfTheDayXPander.Height = messageOfTheDayXPanderHeight;

                xPanders.AdjustXPanderHeights();

                if (includeRonds)
                {
                    todaysWorklistsXPander.Visible = true;
                    upcomingWorklistsXPander.Visible = true;
                }
                else
                {
                    todaysWorklistsXPander.Visible = false;
                    upcomingWorklistsXPander.Visible = false;
                }

                // flag to maximize message xpander if we're displaying content due to new messages
                if (FlagNewMessages)
                {
                    messageOfTheDayXPander.Maximize();
                }

                drawerButton.Image = closeImage;
            }
            else	// if closed
            {
                xPanders.Visible = false;
                editButton.Visible = false;
                // Example: a 20 pixel label at top 0 gives a 24 pixel strip, which still contains
                // the line OnPaint draws at y 23.
                Size = new Size(Parent.ClientSize.Width, dateLabel.Top + dateLabel.Height + 4);	// make sure to include room for border...
                drawerButton.Image = openImage;
            }

            this.ResumeLayout(false);
        }

        #endregion methods 

        #region Event Handlers

        /// <summary>
        /// Shared by the drawer button, the date label and the view background.
        /// </summary>
        private void drawerButton_Click(object sender, EventArgs e)
        {
            // clear flag if open/close button is clicked
            FlagNewMessages = false;

            // Toggles the state, publishes the matching opened or closed event through the
            // controller, then lays out directly. The layout handler never reads the null
            // LayoutEventArgs.
            expanded = !expanded;
            if (expanded)
            {
                Controller.Publish(new AtAGlanceDrawerOpenedEvent());
            }
            else
            {
                Controller.Publish(new AtAGlanceDrawerClosedEvent());
            }
            AtAGlanceView_Layout(this, null);
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            // Runs the configuration controller's whole lifecycle under a wait cursor. The finally
            // block shuts the controller down and restores the cursor even if any step throws.
            Cursor = Cursors.WaitCursor;
            Config.AtAGlanceConfigController controller = new Config.AtAGlanceConfigController();
            try
            {
                controller.AdminServiceUrl = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                controller.Initialize();
                controller.LoadData();
                controller.ShowView();
            }
            finally
            {
                controller.ShutDown();
                Cursor = Cursors.Default;
            }
        }

        #region Mouse event handlers
        /// <summary>Handle OnMouseMove event</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHighlight();
        }

        /// <summary>Handle OnMouseLeave event</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            ClearHighlight();
        }

        /// <summary>Handle OnPaint event - do our super custom painting here :)</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Draw a line just under the message label to visualize the "non-client" area
            int labelBottom = dateLabel.Top + dateLabel.Height + 3;
            // The horizontal line sits 3 pixels below the label and spans the full width. When
            // expanded, vertical lines at x 0 and x Width-2 frame the panel area down to the
            // bottom.
            Color clr = GuiColors.ThreeDLineLight;
            using (Pen pen = new Pen(clr, 1.0F))
            {
                // draw around the xPanderList
                e.Graphics.DrawLine(pen, new Point(0, labelBottom), new Point(ClientSize.Width, labelBottom));
                if (expanded)
                {
                    e.Graphics.DrawLine(pen, new Point(0, labelBottom), new Point(0, ClientSize.Height));
                    e.Graphics.DrawLine(pen, new Point(ClientSize.Width - 2, labelBottom), new Point(ClientSize.Width - 2, ClientSize.Height));
                }
            }
        }

        /// <summary>
        /// Moving over the label or the drawer button sets the hand cursor. Leaving either one
        /// clears it even while the pointer stays over the view, until the next move over the
        /// background sets it again.
        /// </summary>
        private void dateLabel_MouseMove(object sender, MouseEventArgs e)
        {
            SetHighlight();
        }

        private void dateLabel_MouseLeave(object sender, EventArgs e)
        {
            ClearHighlight();
        }

        private void drawerButton_MouseMove(object sender, MouseEventArgs e)
        {
            SetHighlight();
        }

        private void drawerButton_MouseLeave(object sender, EventArgs e)
        {
            ClearHighlight();
        }

        private void internalXPanders_MouseUp(object sender, EventArgs e)
        {
            // All three heights are captured whichever panel raised the event, so
            // UpdateUserPreference saves the latest sizes.
            messageOfTheDayXPanderHeight = messageOfTheDayXPander.Height;
            todaysWorklistsXPanderHeight = todaysWorklistsXPander.Height;
            upcomingWorklistsXPanderHeight = upcomingWorklistsXPander.Height;
        }
        #endregion Mouse event handlers
        #endregion Event Handlers

        /// <summary>
        /// Explicit interface member that forwards to the control's own Parent, letting
        /// IAtAGlanceView callers attach the view to a container.
        /// </summary>
        Control IAtAGlanceView.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }
    }
}
