/*
 * Provides a text box that consumes the Enter key and raises OnQuietEnterKeyPressed instead, and
 * draws prompt text while it is empty. drawPrompt follows whether Text is empty. The prompt is
 * drawn in OnPaint when the control uses user painting, and otherwise in WndProc after the native
 * paint or reflected command. Entering the box selects any existing text unless FocusSelect is
 * false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
#pragma warning disable 105

namespace ZenlaDex.Framework
{
    public class QuietTextBox : TextBox
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SETFOCUS = 7;
        private const int WM_KILLFOCUS = 8;
        private const int WM_ERASEBKGND = 14;
        private const int WM_PAINT = 0x0F;
        private const int OCM_COMMAND = 0x2111;

        public delegate void QuietEnterKeyPressed();
        public event QuietEnterKeyPressed OnQuietEnterKeyPressed;

        private bool drawPrompt = true;
        private string promptText = "";
        private Color promptColor = SystemColors.GrayText;
        private Font promptFont;
        private Boolean focusSelect = true;

		public QuietTextBox()
		{
		}

		protected override void OnEnter(EventArgs e)
		{
            if ((Text.Length > 0) && (focusSelect))
            {
                SelectAll();
            }
			base.OnEnter(e);
		}

		protected override void OnTextAlignChanged(EventArgs e)
		{
			base.OnTextAlignChanged(e);
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Typing the first character hides the prompt, and clearing the text shows it again.
			drawPrompt = Text.Length == 0;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			if (drawPrompt)
				DrawTextPrompt(e.Graphics);
		}

        public override Boolean PreProcessMessage(ref Message msg)
        {
            // The low 16 bits of WParam hold the virtual key code.
            Keys keypress = (Keys)((int)msg.WParam & (ushort)0xffff);

            // Returning true marks the key as handled, so the native control never processes
            // Enter.
            if (msg.Msg == WM_KEYDOWN && keypress == Keys.Return)
            {
                msg.WParam = IntPtr.Zero;
                if (OnQuietEnterKeyPressed != null)
                {
                    OnQuietEnterKeyPressed();
                }
                return true;
            }
            return base.PreProcessMessage(ref msg);
        }

        protected override void WndProc(ref Message m)
        {
            // The native control paints first, and the prompt is then drawn over it. Without
            // UserPaint, a standard TextBox does not call OnPaint, which is why this path is
            // needed.
            base.WndProc(ref m);

            if ((m.Msg == WM_PAINT && (drawPrompt && !GetStyle(ControlStyles.UserPaint))) ||
                (m.Msg == OCM_COMMAND && (drawPrompt && !GetStyle(ControlStyles.UserPaint))))
            {
                DrawTextPrompt();
            }
        }

		protected virtual void DrawTextPrompt()
		{
			using( Graphics g = CreateGraphics() )
				DrawTextPrompt( g );
		}

		protected virtual void DrawTextPrompt(Graphics g)
		{
			TextFormatFlags flags = TextFormatFlags.EndEllipsis |
                TextFormatFlags.NoPadding;
			Rectangle rc = ClientRectangle;

			// Shifts the rectangle down one pixel; left alignment also shifts it right one pixel.
			switch (TextAlign)
			{
				case HorizontalAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					rc.Offset(0, 1);
					break;

				case HorizontalAlignment.Left:
					flags = flags;
					rc.Offset(1, 1);
					break;

				case HorizontalAlignment.Right:
					flags |= TextFormatFlags.Right;
					rc.Offset(0, 1);
					break;
			}

            // Draws with PromptFont, falling back to Font when no prompt font is set.
            TextRenderer.DrawText(g, promptText, promptFont ?? Font, rc, promptColor, BackColor, flags);
		}

		public string PromptText
		{
			get { return promptText; }
			// A null value is ignored, so the old prompt stays. Other values are trimmed, so an
			// all-space prompt becomes empty.
			set
			{
				if (value != null)
					promptText = value.Trim();
                Invalidate();
            }
		}

		public Color PromptForeColor
		{
			get { return promptColor; }
			set
			{
				promptColor = value;
				Invalidate();
			}
		}

		public Font PromptFont
		{
			// Returns Font when no prompt font is set, which matches what DrawTextPrompt draws
			// with.
			get { return promptFont ?? Font; }
			set
			{
				promptFont = value;
				Invalidate();
			}
		}
        /// <summary>
        /// Enables autoselect when focused and contents present.
        /// default true.
        /// </summary>
        public Boolean FocusSelect
        {
            get
            {
                return focusSelect;
            }

            set
            {
                focusSelect = value;
            }
        }
	}
}
