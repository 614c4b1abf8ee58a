/*
 * Builds a small, centred, always-on-top tool window that stays off the taskbar and holds one
 * message label above a progress bar running from 0 to 100. The bar is public so the code that
 * shows the window can move it forward.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// A small window with a message and a progress bar, shown while Voxar 3D starts.
    /// </summary>
    internal class FeedbackPopup : Form
    {
        public readonly ProgressBar progressBar;

        public FeedbackPopup(string message)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            // Without the control box there is no close button, so whoever opens the window must
            // close it.
            ControlBox = false;
            ClientSize = new Size(320, 70);
            Label label = new Label { Text = message, Location = new Point(10, 10), Size = new Size(300, 20) };
            progressBar = new ProgressBar { Location = new Point(10, 38), Size = new Size(300, 20), Minimum = 0, Maximum = 100 };
            Controls.Add(label);
            Controls.Add(progressBar);
        }
    }
}
