/*
 * Tab page for scheduled worklists, built on the worklist library tab. The constructor adds a
 * Holiday button only for users allowed to create or edit schedules and shows New according to
 * IsAuthorizedForNew. It also puts a fill-docked content panel into dockPanel and exposes it for
 * other code to populate. Clicking Holiday raises OnHolidayButtonClicked, and the Layout handler
 * places the buttons at the top right with mainPanel below them. Initialize restores the filter
 * tree width, which each splitter move saves.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using C1.Win.C1FlexGrid;


namespace ZenlaDex.WorkListSelector
{
    internal class ScheduledWorklistTabPage : WorklistLibraryTabPage
    {

        public event EventHandler OnHolidayButtonClicked;

        private Button holidayButton;
        private Panel contentPanel;


        public Panel ContentPanel
        {
            get { return contentPanel; }
        }

        public ScheduledWorklistTabPage()
        {

            Title = LR.GetString("LR_SCHEDULED_WORKLISTS");
            Name = "ScheduledWorklistTabPage";

            // When the user holds neither right, holidayButton stays null, and the Layout handler
            // checks for that.
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE")
                || LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.EDIT"))
            {
                // Create the "Holiday" button
                holidayButton = new Button();
                holidayButton.ForeColor = GuiColors.ButtonForeColor;
                holidayButton.BackColor = GuiColors.ButtonBackColor;
                holidayButton.Text = LR.GetString("LR_HOLIDAYS");
                holidayButton.Click += new EventHandler(holidayButton_Click);
                GuiUtilities.SizeButton(this, holidayButton);

                // Add buttons to our control
                Controls.Add(holidayButton);
            }

            // Adjust the New Worklist Button
            filterTree.Tag = Name;
            newButton.Visible = IsAuthorizedForNew;

            // Add the content panel
            contentPanel = new Panel();
            contentPanel.Name = "contentPanel";
            contentPanel.Dock = DockStyle.Fill;
            dockPanel.Controls.Add(contentPanel);

            // Handle our Layout
            Layout += new LayoutEventHandler(ScheduledWorklistTabPage_Layout);
        }

        /// <summary>
        /// The constructor does not call this, so the stored tree width takes effect only once a
        /// caller runs it.
        /// </summary>
        public void Initialize()
        {
            // get the sticky splitter width
            filterTree.Width = UserPreferences.GetInt("zenlaDex-PreferencesImpaxListAreaSticky", "ScheduledWorklistTreeWidth", true, filterTree.Width);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Subscribers are dropped only on explicit disposal.
            if (disposing)
            {
                OnHolidayButtonClicked = null;
            }
        }

        private void holidayButton_Click(object sender, EventArgs e)
        {
            if (OnHolidayButtonClicked != null)
            {
                OnHolidayButtonClicked(this, e);
            }
        }

        /// <summary>
        /// Example: with a client area 600 wide, a New button 80 wide and a Holiday button 70 wide,
        /// New sits at x 515 and Holiday at x 440. mainPanel then starts 5 pixels below the bottom
        /// of New.
        /// </summary>
        private void ScheduledWorklistTabPage_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            if (newButton.Visible)
            {
                newButton.Location = new Point(ClientSize.Width - newButton.Width - 5, 0);
                mainPanel.Location = new Point(0, newButton.Bottom + 5);

                if (holidayButton != null)
                {
                    holidayButton.Location = new Point(newButton.Left - holidayButton.Width - 5, 0);
                }
            }
            else if (holidayButton != null)
            {
                holidayButton.Location = new Point(ClientSize.Width - holidayButton.Width - 5, 0);
                // With no New button, mainPanel starts right at the bottom of the Holiday button,
                // without the 5-pixel gap.
                mainPanel.Location = new Point(0, holidayButton.Bottom);
            }
            else
            {
                mainPanel.Location = new Point(0, 5);
            }

            // mainPanel takes the full width and all the height below its top.
            mainPanel.Size = new Size(ClientSize.Width, ClientSize.Height - mainPanel.Top);

            ResumeLayout();
        }

        protected override void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ScheduledWorklistTreeWidth", filterTree.Width.ToString(), true);
        }
    }
}
