/*
 * Builds in code a resizable form with a fill panel that hosts a configuration view, plus a bottom
 * strip with OK and Cancel buttons. The DialogResult values on the buttons close the form when it
 * is shown with ShowDialog. AcceptButton and CancelButton map Enter and Escape to those buttons.
 * The form has no logic of its own: the opener places the view in ComponentContainer and reads the
 * result.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// A dialog of its own for a configuration section (station or preferences) opened outside
    /// the configuration area: the section's controller puts its view in ComponentContainer; OK
    /// closes the dialog to save, Cancel to discard.
    /// </summary>
    public class StandaloneConfigurationDialog : Form
    {
        private readonly Panel componentContainer;
        private readonly Panel buttonPanel;
        private readonly Button okButton;
        private readonly Button cancelButton;

        public StandaloneConfigurationDialog()
        {
            componentContainer = new Panel();
            buttonPanel = new Panel();
            okButton = new Button();
            cancelButton = new Button();
            // Layout is suspended while the children are configured and added, and resumed without
            // forcing a layout at the end.
            SuspendLayout();

            componentContainer.Dock = DockStyle.Fill;
            componentContainer.Name = "componentContainer";

            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Height = 40;
            buttonPanel.Name = "buttonPanel";

            okButton.Text = LR.GetString("LR_OK");
            okButton.DialogResult = DialogResult.OK;
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Positions are computed from the panel's default width before docking resizes it. The
            // Right anchor then keeps both buttons at a fixed distance from the right edge as the
            // dialog is resized. OK starts 170 pixels and Cancel 85 pixels left of that edge.
            okButton.Location = new Point(buttonPanel.Width - 170, 8);
            okButton.Name = "okButton";

            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.Location = new Point(buttonPanel.Width - 85, 8);
            cancelButton.Name = "cancelButton";

            buttonPanel.Controls.Add(okButton);
            buttonPanel.Controls.Add(cancelButton);
            // The fill panel is added before the strip. WinForms docks from the back of the
            // z-order, so the strip claims the bottom first and the fill panel takes what is left.
            Controls.Add(componentContainer);
            Controls.Add(buttonPanel);

            AcceptButton = okButton;
            CancelButton = cancelButton;
            BackColor = GuiColors.ConfigAreaBackground;
            ForeColor = GuiColors.ConfigAreaRegularTextColor;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1024, 768);
            Name = "StandaloneConfigurationDialog";
            ResumeLayout(false);
        }

        /// <summary>
        /// The panel the section's view is placed in.
        /// </summary>
        public Control ComponentContainer
        {
            get { return componentContainer; }
        }
    }
}
