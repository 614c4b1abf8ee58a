/*
 * Label whose standard border is turned off and replaced by a white outline drawn after the normal
 * painting.
 */
using System.Windows.Forms;

namespace ZenlaDex.TextArea
{
    public class WhiteBorderLabel : Label
    {
        public WhiteBorderLabel()
        {
            this.BorderStyle = BorderStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int penWidth = (int)System.Drawing.Pens.White.Width;

            // Sizes shrink by the pen width because DrawRectangle spans width plus one pixels.
            e.Graphics.DrawRectangle(System.Drawing.Pens.White,
                this.ClientRectangle.Left,
                this.ClientRectangle.Top,
                this.ClientRectangle.Width - penWidth,
                this.ClientRectangle.Height - penWidth);
        }
    }
}
