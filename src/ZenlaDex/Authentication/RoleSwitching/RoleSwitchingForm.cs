/*
 * Implements the role switching view as a fixed-size modal WinForms dialog with a sorted role
 * list, an affiliation list, continue and cancel buttons and a timeout warning. The constructor
 * adds the controls, Initialize lays them out and wires the handlers, and ShutDown closes the form
 * and unhooks them again. When the dialog loads, the auto-close timer starts and continue stays
 * disabled until the list handlers see a role selected and, if any affiliations exist, an
 * affiliation too. Continue raises RoleAndAffiliationSelected and leaves closing to the
 * subscriber; cancel, Escape and the timer close the dialog without raising it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Authentication.RoleSwitching
{
    /// <summary>
    /// View for role switching dialog.
    /// </summary>
    public class RoleSwitchingForm : BaseFormView, IRoleSwitchingView
    {
        /// <summary>
        /// The resource key used for the warning label names 60 seconds, so the warning has to be
        /// kept in step with this value.
        /// </summary>
        const int AutoCloseTimeoutInMs = 60000; // Dialog will close automatically after 60 seconds if no selection is made

        readonly Label selectRoleLabel = new Label();
        readonly Label selectAffiliationLabel = new Label();
        readonly Label timeoutWarningLabel = new Label();
        readonly ListBox roleListBox = new ListBox();
        readonly ListBox affiliationListBox = new ListBox();
        readonly Button continueButton = new Button();
        readonly Button cancelButton = new Button();
        readonly System.Windows.Forms.Timer autoCloseTimer = new System.Windows.Forms.Timer();

        static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.Authentication.RoleSwitchingForm");

        static readonly log4net.ILog workflowLog = 
            log4net.LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// Raised when a role and affiliation have been selected to login or cancel dialogs.
        /// </summary>
        public event RoleAndAffiliationSelectedDelegate RoleAndAffiliationSelected;
        
        /// <summary>
        /// Create a new instance of the RoleSwitchForm class.
        /// </summary>
        public RoleSwitchingForm()
        {
            // A WinForms timer raises Tick on the UI thread, so its handler can close the form
            // directly; the timer is enabled only when the form loads.
            autoCloseTimer.Interval = AutoCloseTimeoutInMs;

            // Layout is suspended while controls are added; ResumeLayout(false) resumes without
            // forcing an immediate layout pass, and positions are set later in Initialize.
            SuspendLayout();

            base.Name = "RoleSwitchingForm";
            // This size fixes the ClientSize that Initialize uses to anchor the buttons at the
            // bottom right.
            base.Size = new Size(640, 480);
            base.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            // Without a control box the title bar offers no close button; AcceptButton and
            // CancelButton below map Enter and Escape to continue and cancel.
            base.ControlBox = false;
            base.Controls.Add(selectRoleLabel);
            base.Controls.Add(roleListBox);
            base.Controls.Add(selectAffiliationLabel);
            base.Controls.Add(affiliationListBox);
            base.Controls.Add(continueButton);
            base.Controls.Add(cancelButton);
            base.Controls.Add(timeoutWarningLabel);
            base.AcceptButton = continueButton;
            base.CancelButton = cancelButton;

            ResumeLayout(false);
        }

        /// <inheritdoc cref="BaseFormView.Initialize" />
        public override bool Initialize()
        {
            // Positioning runs first and reads the Width and Height set in the constructor.
            TryCenterOnListAreaScreen();

            BackColor = ZenlaDex.Framework.GuiColors.FormBackColor;
            Font = ZenlaDex.Framework.GuiFonts.NormalRegular();

            Text = LR.GetString("LR_SELECT_ROLE_AND_AFFILIATION");

            selectRoleLabel.Name = "selectRoleLabel";
            selectRoleLabel.Text = LR.GetString("LR_PLEASE_SELECT_ROLE");
            selectRoleLabel.AutoSize = false;
            selectRoleLabel.TabStop = false;
            selectRoleLabel.Font = ZenlaDex.Framework.GuiFonts.LargeRegular(this);
            selectRoleLabel.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            selectRoleLabel.Width = 245;
            selectRoleLabel.Height = GuiUtilities.ControlHeight(selectRoleLabel);
            selectRoleLabel.Location = new Point(10, 10);

            cancelButton.Name = "cancelButton";
            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.TabIndex = 3;
            cancelButton.BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
            cancelButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, cancelButton);
            // Controls are placed from the bottom right upward, each using one positioned before
            // it: with a client height of 440 and a button height of 25, cancel's Top is 405,
            // continue shares that Top, and the role list runs from below its label down to 395.
            cancelButton.Top = ClientSize.Height - 10 - cancelButton.Height;
            cancelButton.Left = ClientSize.Width - 10 - cancelButton.Width;
            cancelButton.Click += cancelButton_Click;

            continueButton.Name = "continueButton";
            continueButton.Text = LR.GetString("LR_CONTINUE");
            continueButton.TabIndex = 2;
            continueButton.BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
            continueButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
            GuiUtilities.SizeButton(this, continueButton);
            continueButton.Top = cancelButton.Top;
            continueButton.Left = cancelButton.Left - 10 - continueButton.Width;
            continueButton.Click += continueButton_Click;

            roleListBox.Name = "RoleListBox";
            roleListBox.TabIndex = 0;
            // Sorting makes the role order alphabetical whatever order the dictionary keys arrive
            // in; the affiliation list is unsorted and keeps the order it is given.
            roleListBox.Sorted = true;
            roleListBox.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackgroundEditable;
            roleListBox.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            roleListBox.Left = 10;
            roleListBox.Top = selectRoleLabel.Bottom + 10;
            roleListBox.Height = continueButton.Top - roleListBox.Top - 10;
            roleListBox.Width = 245;
            roleListBox.SelectedIndexChanged += roleListBox_SelectedIndexChanged;

            selectAffiliationLabel.Name = "selectAffiliationLabel";
            selectAffiliationLabel.Text = LR.GetString("LR_PLEASE_SELECT_AFFILIATION");
            selectAffiliationLabel.AutoSize = false;
            selectAffiliationLabel.TabStop = false;
            selectAffiliationLabel.Font = ZenlaDex.Framework.GuiFonts.LargeRegular(this);
            selectAffiliationLabel.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            selectAffiliationLabel.Top = 10;
            selectAffiliationLabel.Left = roleListBox.Right + 20;
            selectAffiliationLabel.Width = 350;
            selectAffiliationLabel.Height = GuiUtilities.ControlHeight(selectAffiliationLabel);

            affiliationListBox.Name = "affiliationListBox";
            affiliationListBox.TabIndex = 1;
            affiliationListBox.BackColor = ZenlaDex.Framework.GuiColors.TextareaBackgroundEditable;
            affiliationListBox.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            affiliationListBox.Left = selectAffiliationLabel.Left;
            affiliationListBox.Top = selectAffiliationLabel.Bottom + 10;
            // Matching heights make both lists end 10 pixels above the buttons.
            affiliationListBox.Height = roleListBox.Height;
            affiliationListBox.Width = 350;
            affiliationListBox.SelectedIndexChanged += affiliationListBox_SelectedIndexChanged;

            timeoutWarningLabel.Name = "timeoutWarningLabel";
            timeoutWarningLabel.Text = LR.GetString("LR_IF_NO_SELECTION_IS_MADE_WITHIN_60_SECONDS_YOU_WILL_BE_LOGGED_OUT_OF_IMPAX");
            timeoutWarningLabel.AutoSize = false;
            timeoutWarningLabel.TabStop = false;
            timeoutWarningLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
            timeoutWarningLabel.ForeColor = ZenlaDex.Framework.GuiColors.TextareaText;
            // The warning spans from the left margin to 10 pixels short of the continue button, on
            // the same row as the buttons.
            timeoutWarningLabel.Width = continueButton.Left - 20;
            timeoutWarningLabel.Height = GuiUtilities.ControlHeight(timeoutWarningLabel);
            timeoutWarningLabel.Location = new Point(10, continueButton.Top);

            // Each handler attached here is detached again in ShutDown.
            autoCloseTimer.Tick += autoCloseTimer_Tick;
            
            // Load fires before the form is displayed, so the timeout countdown begins when the
            // dialog appears.
            Load += RoleSwitchingForm_Load;

            return true;
        }

        /// <inheritdoc cref="BaseFormView.ShutDown" />
        public override void ShutDown()
        {
            // Close runs first, so the dialog is gone before its handlers are detached and the
            // base class shuts down.
            Close();

            autoCloseTimer.Tick -= autoCloseTimer_Tick;
            continueButton.Click -= continueButton_Click;
            cancelButton.Click -= cancelButton_Click;
            roleListBox.SelectedIndexChanged -= roleListBox_SelectedIndexChanged;
            affiliationListBox.SelectedIndexChanged -= affiliationListBox_SelectedIndexChanged;
            Load -= RoleSwitchingForm_Load;

            base.ShutDown();
        }

        /// <inheritdoc cref="IRoleSwitchingView.Show" />
        public void Show()
        {
            // ShowDialog blocks the caller until the form closes, which is what makes the
            // controller's LoginUser wait for a choice.
            ShowDialog();
        }

        /// <inheritdoc cref="IRoleSwitchingView.PopulateRoles" />
        public void PopulateRoles(IEnumerable<string> roles)
        {
            // Clearing first makes each call replace the list rather than append to it.
            roleListBox.Items.Clear();

            foreach (string role in roles)
            {
                roleListBox.Items.Add(role);
            }
        }

        /// <inheritdoc cref="IRoleSwitchingView.PopulateAffiliations" />
        public void PopulateAffiliations(IEnumerable<string> affiliations)
        {
            affiliationListBox.Items.Clear();

            foreach (string affiliation in affiliations)
            {
                affiliationListBox.Items.Add(affiliation);
            }
        }
        
        /// <inheritdoc cref="BaseFormView.Dispose(bool)" />
        protected override void Dispose(bool disposing)
        {
            Icon.Dispose(); // ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon(..); will leak GDI handle unless disposed
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses the configured screen index; an index outside Screen.AllScreens falls back to
        /// FormStartPosition.CenterScreen.
        /// </summary>
        void TryCenterOnListAreaScreen()
        {
            int screenNumber = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
            if (screenNumber < 0 || screenNumber > Screen.AllScreens.Length - 1)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                Rectangle screenWorkingArea = Screen.AllScreens[screenNumber].WorkingArea;
                StartPosition = FormStartPosition.Manual;

                // Centres the form inside the working area, with Math.Max keeping the top-left
                // corner inside it: a 640-wide form on an area at X 1920 with width 1920 gets X
                // 2560, but on an area 500 wide it gets X 1920 rather than 1850.
                Location = new Point
                    {
                        X = Math.Max(screenWorkingArea.X, screenWorkingArea.X + (screenWorkingArea.Width - Width) / 2),
                        Y = Math.Max(screenWorkingArea.Y, screenWorkingArea.Y + (screenWorkingArea.Height - Height) / 2)
                    };
            }
        }

        void RoleSwitchingForm_Load(object sender, EventArgs e)
        {
            // Continue is disabled before the preselection below, whose SelectedIndexChanged
            // events re-enable it once a complete choice exists.
            autoCloseTimer.Enabled = true;
            continueButton.Enabled = false;

            // Single entries are preselected and other lists are cleared. With one role and one
            // affiliation, the role event finds no affiliation yet and leaves continue disabled,
            // then the affiliation event sees the role and enables it.
            if (roleListBox.Items.Count == 1)
            {
                roleListBox.SelectedIndex = 0;
            }
            else
            {
                roleListBox.ClearSelected();
            }

            if (affiliationListBox.Items.Count == 1)
            {
                affiliationListBox.SelectedIndex = 0;
            }
            else
            {
                affiliationListBox.ClearSelected();
            }

            // Focus goes to the role list, so keyboard selection starts there.
            roleListBox.Select();
        }

        /// <summary>
        /// Enables continue once a role is picked, provided there are no affiliations or one is
        /// already picked; neither list handler ever disables it again.
        /// </summary>
        void roleListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (affiliationListBox.Items.Count == 0 || (affiliationListBox.Items.Count > 0 && affiliationListBox.SelectedItem != null))
            {
                continueButton.Enabled = true;
            }
        }

        /// <summary>
        /// Enables continue when an affiliation is picked after a role.
        /// </summary>
        void affiliationListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (roleListBox.SelectedItem != null)
            {
                continueButton.Enabled = true;
            }
        }

        void continueButton_Click(object sender, EventArgs e)
        {
            // Stopping the timer keeps the dialog from timing out once a choice is submitted;
            // closing the dialog is left to the event subscriber.
            autoCloseTimer.Enabled = false;

            string role = roleListBox.SelectedItem.ToString();
            // With no affiliation selected the empty string is sent, matching what the controller
            // stores when there are no affiliations.
            string affiliation = "";
            
            if (affiliationListBox.SelectedItem != null)
            {
                affiliation = affiliationListBox.SelectedItem.ToString();
            }

            workflowLog.InfoFormat("{0} role and {1} affiliation selected", role, affiliation);

            if (RoleAndAffiliationSelected != null)
            {
                RoleAndAffiliationSelected(sender, new SelectionEventArgs { Role = role, Affiliation = affiliation });
            }
        }
        
        /// <summary>
        /// Cancel, including Escape through CancelButton, closes without raising the event, so the
        /// controller sees no selection.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs eventArgs)
        {
            log.Debug("cancelButton_Click: User has cancelled role and affiliation selection.");

            autoCloseTimer.Enabled = false;
            Close();
        }

        /// <summary>
        /// Fires after AutoCloseTimeoutInMs and, like cancel, closes the dialog without a
        /// selection; disabling the timer keeps it from ticking again.
        /// </summary>
        void autoCloseTimer_Tick(object sender, EventArgs eventArgs)
        {
            log.Debug("autoCloseTimer_Tick: Timer has expired - cancelling role and affiliation selection.");

            autoCloseTimer.Enabled = false;
            Close();
        }

        // Disambiguate the Form.Close() called body from this interface method
        void IRoleSwitchingView.Close()
        {
            // Form.Close ends the modal ShowDialog started in Show.
            Close();
        }
    }
}
