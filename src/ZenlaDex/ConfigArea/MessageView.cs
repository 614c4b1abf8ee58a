using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// A plain view showing one line of text (for example "Loading..." or "Please select a role")
    /// in place of a configuration editor.
    /// </summary>
    public class MessageView : BaseComponentView
    {
        private readonly Label messageLabel;

        public MessageView(string message)
        {
            messageLabel = new Label();
            messageLabel.Dock = DockStyle.Fill;
            messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            messageLabel.Text = message;
            messageLabel.BackColor = GuiColors.ConfigAreaBackground;
            messageLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            Controls.Add(messageLabel);
        }

        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        public void ShowCursor(Cursor cursor)
        {
            Cursor = cursor;
        }
    }
}
