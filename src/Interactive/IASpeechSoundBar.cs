using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interactive
{
    /// <summary>
    /// The sound level bar of the speech recorder: a bar filled from the left up to Value (between
    /// Minimum and Maximum), its colour going from ProgressBarMinColor at an empty bar to
    /// ProgressBarMaxColor at a full one.
    /// </summary>
    public class IASpeechSoundBar : Control
    {
        private int minimum;
        private int maximum = 100;
        private int value;

        public IASpeechSoundBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ProgressBarMinColor = Color.ForestGreen;
            ProgressBarMaxColor = Color.DarkRed;
        }

        public Color ProgressBarMinColor { get; set; }

        public Color ProgressBarMaxColor { get; set; }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        /// <summary>The level shown; kept within Minimum and Maximum.</summary>
        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(minimum, Math.Min(maximum, value));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float fraction = maximum > minimum ? (float)(value - minimum) / (maximum - minimum) : 0f;
            Color color = Color.FromArgb(
                (int)(ProgressBarMinColor.R + (ProgressBarMaxColor.R - ProgressBarMinColor.R) * fraction),
                (int)(ProgressBarMinColor.G + (ProgressBarMaxColor.G - ProgressBarMinColor.G) * fraction),
                (int)(ProgressBarMinColor.B + (ProgressBarMaxColor.B - ProgressBarMinColor.B) * fraction));
            using (Brush brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, 0, 0, (int)(Width * fraction), Height);
            }
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
        }
    }
}
