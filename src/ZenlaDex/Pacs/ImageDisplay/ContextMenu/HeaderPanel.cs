/*
 * Builds a 24-pixel header strip with a pin toggle on the left, a bold auto-sized caption, and a
 * close button on the right, and turns their input into events for the host. A click on the close
 * button raises closeButtonClick. A click on the pin flips the pinned state and raises pinChanged
 * with the new value. Mouse down, move and up on the caption are passed on unchanged through the
 * three mouse events. Child positions are recomputed on each Layout event, and GetMaximumWidth
 * reports the width needed to show the whole caption between the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    /// <summary>
    /// Header of a context menu with a pin button, a caption and a close button.
    /// </summary>
    public class HeaderPanel : Panel
    {
        public delegate void CloseButtonClick();

        public delegate void PinChangedEvent(bool pinned);

        public delegate void MouseDownEvent(object sender, MouseEventArgs e);

        public delegate void MouseMoveEvent(object sender, MouseEventArgs e);

        public delegate void MouseUpEvent(object sender, MouseEventArgs e);

        public event CloseButtonClick closeButtonClick;
        public event PinChangedEvent pinChanged;
        public event MouseDownEvent mouseDownEvent;
        public event MouseUpEvent mouseUpEvent;
        public event MouseMoveEvent mouseMoveEvent;

        /// <summary>
        /// Starts false to match the pin-out icon the constructor loads; pinButton_Click keeps the
        /// flag and the icon in step.
        /// </summary>
        private bool pinned = false;
        private Label headerLabel;
        private Button pinButton;
        private Button closeButton;
        /// <summary>
        /// Shared by the caption label and the panel itself, so GetMaximumWidth measures the text
        /// in the font it is drawn with.
        /// </summary>
        private Font captionFont = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);

        public HeaderPanel()
        {
            // Control Button Panel
            pinButton = new Button();
            pinButton.BackColor = GuiColors.ButtonBackColor;
            pinButton.Size = new Size(22, 22);
            pinButton.Image =
                ImpaxGraphics.GetIcon("ICON_pin_out.ico")
                             .ToBitmap();
            pinButton.Click += new EventHandler(this.pinButton_Click);

            // header label
            headerLabel = new Label();
            headerLabel.AutoSize = true;
            headerLabel.Font = captionFont;
            headerLabel.ForeColor = GuiColors.ButtonForeColor;
            headerLabel.MouseDown += new MouseEventHandler(headerLabel_MouseDown);
            headerLabel.MouseUp += new MouseEventHandler(headerLabel_MouseUp);
            headerLabel.MouseMove += new MouseEventHandler(headerLabel_MouseMove);

            // close button
            closeButton = new Button();
            closeButton.BackColor = GuiColors.ButtonBackColor;
            closeButton.Size = new Size(22, 22);
            closeButton.Image = ImpaxGraphics.GetBitmap("BMP_close.bmp",
                                                            Color.Cyan);
            closeButton.Click += new EventHandler(closeButton_Click);

            // Add to this control panel
            this.Controls.Add(closeButton);
            this.Controls.Add(headerLabel);
            this.Controls.Add(pinButton);

            this.Name 		= "MenuHeaderPanel";
            this.Font 		= captionFont;
            // 24 pixels fits the 22-pixel buttons that the layout places 2 pixels from the top.
            this.Height		= 24;
            this.Layout += new LayoutEventHandler(HeaderPanel_Layout);
        }

        public void SetHeaderText(string txt)
        {
            headerLabel.Text = txt;
        }

        /// <summary>
        /// Example: with zero padding and margins and a caption measuring 60 pixels, the result is
        /// 22 + 60 + 22 + 8 = 112. The caption is measured with a temporary Graphics from this
        /// panel, which the using block disposes.
        /// </summary>
        public int GetMaximumWidth()
        {
            int width = 0;
            width += closeButton.Width;
            using (Graphics g = this.CreateGraphics())
            {
                width += GuiUtilities.MeasureDisplayStringWidth(g, headerLabel.Text, headerLabel.Font);
            }
            width += pinButton.Width;
            width += this.Padding.Left + this.Padding.Right + this.Margin.Left + this.Margin.Right;
            width += 8; // buttons inside panel have 2 px spacing
            return width;
        }

        private void HeaderPanel_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            pinButton.Location = new Point(2, 2);
            headerLabel.Location = new Point(pinButton.Right+2, 5);
            // The close button is placed from the current Width on every layout, so it stays at
            // the right edge after a resize. At a width of 112 it sits at x = 88, while the
            // caption starts at x = 26, 2 pixels past the pin button's right edge at 24.
            closeButton.Location = new Point(this.Width - closeButton.Width - 2, 2);
            
            this.ResumeLayout();
        }

        #region Event Handling and Repeating

        private void headerLabel_MouseMove(object sender, MouseEventArgs e)
        {
            // The null check lets these relays run when nobody has subscribed; the label's sender
            // and arguments are forwarded as received, so subscribers see the label rather than
            // the panel as sender.
            if (mouseMoveEvent != null)
                mouseMoveEvent(sender, e);
        }

        private void headerLabel_MouseUp(object sender, MouseEventArgs e)
        {
            if (mouseUpEvent != null)
                mouseUpEvent(sender, e);
        }

        private void headerLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (mouseDownEvent != null)
                mouseDownEvent(sender, e);
        }

        private void pinButton_Click(object sender, EventArgs e)
        {
            Image oldImage = pinButton.Image;
            if (pinned)
            {
                pinButton.Image =
                    ImpaxGraphics.GetIcon("ICON_pin_out.ico").ToBitmap();

                pinned = false;
            }
            else
            {
                pinButton.Image =
                    ImpaxGraphics.GetIcon("ICON_pin_in.ico").
                      ToBitmap();

                pinned = true;
            }

            // The previous image is disposed only after the new one is assigned, so the button
            // never holds a disposed bitmap.
            if (oldImage != null)
                oldImage.Dispose();

            // Subscribers receive the state after the toggle, so true means the pin-in icon is now
            // shown.
            if (pinChanged != null)
                pinChanged(pinned);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            if (closeButtonClick != null)
                closeButtonClick();
        }

        #endregion
    }
}
