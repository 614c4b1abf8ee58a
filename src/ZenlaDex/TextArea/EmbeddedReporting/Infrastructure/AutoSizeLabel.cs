using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    public sealed class AutoSizeLabel : Label
    {
        public AutoSizeLabel()
        {
            AutoSize = true;

            // This will resize the label in case there is text.
            // In that way we fire the AdaptHeight.
            FireTextChangedEvent();
        }

        public AutoSizeLabel(string text)
            : this()
        {
            Text = text;
        }

        private void AdaptHeight()
        {
            SuspendLayout();
            int newHeight;
            using (var g = CreateGraphics())
            {
                // Width is the wrapping limit, so the measured height covers every wrapped line;
                // rounding up keeps the last line whole, e.g. 31.2 becomes 32.
                var sizef = g.MeasureString(Text, Font, Width);
                newHeight = (int)Math.Ceiling(sizef.Height);
            }

            // If we don't wrap with if-clause, then the OnControlSizeChanged will be triggered always
            // and resume layout will be exeuted always, and a new "dpi validation" will be triggered ->
            // which is in a library where memory consumation is 10MB growing per 1 second.
            if (Height != newHeight)
            {
                // Setting Height raises OnSizeChanged, which calls AdaptHeight again; the second
                // pass measures the same height and stops here, so the guard also ends that
                // recursion.
                Height = newHeight;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Resizing before the base call lets TextChanged handlers see the new height.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            AdaptHeight();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            AdaptHeight();
            base.OnFontChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            AdaptHeight();
            base.OnSizeChanged(e);
        }

        private void FireTextChangedEvent()
        {
            OnTextChanged(EventArgs.Empty);
        }
    }
}
