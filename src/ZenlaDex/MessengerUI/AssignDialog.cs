/*
 * Shows a small fixed dialog whose combo box lists the physician names already on the given
 * studies, plus the logged-in user, and lets the user pick or type a name. OK stays disabled until
 * the text holds something other than blanks. Clicking it publishes one Claim event for all the
 * studies with the trimmed name, and the button's DialogResult then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// Assigns the selected studies to a physician: the user picks or types the physician's name and
    /// OK claims the studies on that physician's behalf (a ClaimOrUnclaimStudiesEvent through the event
    /// aggregator, which writes the physician reading the studies). The dialog keeps its position.
    /// </summary>
    public class AssignDialog : Form
    {
        readonly List<PacsStudy> studies;
        readonly IEventAggregator eventAggregator;
        readonly ComboBox physicianCombo;
        readonly Button okButton;
        readonly Button cancelButton;

        /// <summary>
        /// The area (list or image area) the dialog was opened from.
        /// </summary>
        public ContactListLocation ContactListLocation { get; private set; }

        public AssignDialog(ContactListLocation location, List<PacsStudy> studies, IEventAggregator eventAggregator)
        {
            ContactListLocation = location;
            this.studies = studies;
            this.eventAggregator = eventAggregator;

            Name = "AssignDialog";
            Text = LR.GetString("LR_ASSIGN");
            Font = GuiFonts.NormalRegular(this);
            ClientSize = new Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            physicianCombo = new ComboBox { Name = "physicianCombo", DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(12, 12), Width = 296, TabIndex = 0 };
            // The physicians already reading the studies and the user logged in are offered.
            foreach (string name in GetPhysicianNames())
            {
                physicianCombo.Items.Add(name);
            }
            // The lambda reads okButton only when the text changes, which is after the button
            // below exists. Blank-only text, such as three spaces, trims to length 0 and disables
            // OK.
            physicianCombo.TextChanged += (sender, e) => okButton.Enabled = physicianCombo.Text.Trim().Length > 0;

            // Disabled at first because the combo starts with no text.
            okButton = new Button { Name = "okButton", Text = LR.GetString("LR_OK"), DialogResult = DialogResult.OK, TabIndex = 1, Enabled = false };
            cancelButton = new Button { Name = "cancelButton", Text = LR.GetString("LR_CANCEL"), DialogResult = DialogResult.Cancel, TabIndex = 2 };
            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);
            // Cancel sits 12 pixels from the bottom-right corner and OK sits 6 pixels to its left.
            // With 75x23 buttons, Cancel lands at (233, 55) and OK at (152, 55).
            cancelButton.Location = new Point(ClientSize.Width - 12 - cancelButton.Width, ClientSize.Height - 12 - cancelButton.Height);
            okButton.Location = new Point(cancelButton.Left - 6 - okButton.Width, cancelButton.Top);
            okButton.Click += okButton_Click;

            Controls.Add(physicianCombo);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            GuiUtilities.CreateWindowPersister("zenlaDex-PreferencesImpaxListAreaSticky", UserPreferences.AssignDialogPosition, this);
        }

        /// <summary>
        /// Collects distinct non-empty names in study order, then adds the session's user name last
        /// if it is not already there. Attribute values that are not strings are skipped. For names
        /// "A", "A" and "" with user "B", the list is "A", "B".
        /// </summary>
        List<string> GetPhysicianNames()
        {
            var names = new List<string>();
            foreach (PacsStudy study in studies)
            {
                string name = study.Attributes[PacsStudy.PhysiciansReadingStudyAttribute] as string;
                if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            LoginSession session = LoginSessionManager.GetDefaultSession();
            if (session != null && !string.IsNullOrEmpty(session.UserName) && !names.Contains(session.UserName))
            {
                names.Add(session.UserName);
            }
            return names;
        }

        /// <summary>
        /// A typed name does not have to be in the list. An empty or null study list publishes
        /// nothing, yet the dialog still closes with OK.
        /// </summary>
        void okButton_Click(object sender, EventArgs e)
        {
            string physicianName = physicianCombo.Text.Trim();
            if (physicianName.Length > 0 && studies != null && studies.Count > 0)
            {
                eventAggregator.Publish(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Claim, studies, physicianName));
            }
        }
    }
}
