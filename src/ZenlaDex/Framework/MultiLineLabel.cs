/*
 * A label whose height is recalculated to fit its word-wrapped text at the current width whenever
 * the text, font or size changes, with the automatic sizing of Label turned off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    public class MultiLineLabel : Label
    {
        /// <summary>
        /// Re-entrancy guard: setting Height inside ResizeLabel raises OnSizeChanged, which calls
        /// ResizeLabel again.
        /// </summary>
        private bool mGrowing;

        public MultiLineLabel()
        {
            // With AutoSize off, Height is set only by ResizeLabel or by code that sets it.
            this.AutoSize = false;
        }

        /// <summary>
        /// Sealed so derived classes cannot override AutoSize; the accessors only pass through to
        /// Label.
        /// </summary>
        public sealed override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        private void ResizeLabel()
        {
            if (this.mGrowing)
            {
                return;
            }

            try
            {
                this.mGrowing = true;
                // Reading Handle creates the window handle if it does not exist yet.
                using (Graphics graphics = Graphics.FromHwnd(this.Handle))
                {
                    // Measures the text wrapped at the current width; a measured height of 31.2
                    // becomes 32 plus 5, so 37.
                    this.Height = (int)Math.Ceiling
                        (graphics.MeasureString(this.Text, this.Font, this.Width).Height) + 5;
                }
            }
            finally
            {
                // The guard is cleared even if measuring throws, so later changes still resize the
                // label.
                this.mGrowing = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ResizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ResizeLabel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeLabel();
        }
    }
}
