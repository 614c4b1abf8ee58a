/*
 * A WinForms panel that paints itself as a filled box with a one-pixel border and its text centred
 * inside. Setting Inverted swaps the text and background colours, passes the same value to each
 * child control, and repaints. The colours come from GuiColors, and the text is kept in a private
 * field that only the painting code reads.
 */
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.TextAreaLayout
{
    public class CustomPanel : Panel
    {
        public CustomPanel()
        {
            this.BackColor = GuiColors.PopupDialogBackColor;
            this.Size = new Size(10, 10);
        }

        private string text;
        /// <summary>
        /// The text is stored only in this class's own field, which OnPaint reads. The setter does
        /// not call Invalidate, so a new value shows only on the next repaint.
        /// </summary>
        public override string Text
        {
            get{ return text; }
            set { text = value; }
        }

        private bool inverted = false;
        public bool Inverted
        {
            get { return inverted; }
            // Each child control is cast to CustomPanel and given the same value, so inverting a
            // container inverts everything nested in it. Invalidate then repaints this panel with
            // the swapped colours.
            set { inverted = value; foreach (CustomPanel csp in this.Controls) { csp.Inverted = value; } this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color foreColor = GuiColors.LabelForeColor;
            Color backColor = this.BackColor;
            // When inverted, the text and border use the panel's BackColor, and the fill uses the
            // label colour.
            if (inverted)
            {
                Color temp = foreColor;
                foreColor = backColor;
                backColor = temp;
            }
            using (SolidBrush foreBrush = new SolidBrush(foreColor))
            {
                using (SolidBrush backBrush = new SolidBrush(backColor))
                {
                    using (Pen pen = new Pen(foreBrush))
                    {
                        e.Graphics.FillRectangle(backBrush, 0, 0, ClientSize.Width, ClientSize.Height);
                        // One is subtracted because a one-pixel pen draws a rectangle one pixel
                        // wider and taller than the given size. For a 10x10 client area the border
                        // spans pixels 0 to 9.
                        e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);

                        float width = e.Graphics.MeasureString(text, this.Font).Width;
                        float height = e.Graphics.MeasureString(text, this.Font).Height;
                        // The text is centred by halving the leftover space. A client 100 high
                        // with text 14 high gives top = 43.
                        float top = (ClientSize.Height - height) / 2;
                        float left = (ClientSize.Width - width) / 2;
                        e.Graphics.DrawString(text, this.Font, foreBrush, left, top);
                    }
                }
            }
        }
    }
}
