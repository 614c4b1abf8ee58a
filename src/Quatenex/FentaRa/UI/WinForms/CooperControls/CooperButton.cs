using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaDex.Framework;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{

	/// <summary>
	/// cooper (button)
	/// </summary>
	public class CooperButton : System.Windows.Forms.Button
	{
		#region members
		private bool isPressed = false;
		#endregion

		#region Properties
		public bool IsPressed
		{
			get
			{
				return isPressed;
			}
		}

		[DefaultValue(false)]
		public bool AutoSizeWidth { get; set; }

        #region code for showing image and text
        [DefaultValue(true)]
        public bool ShowText { get; set; }

        [DefaultValue(false)]
        internal bool ShowDropDownButton { get; set; }

        /// <summary>
        /// The button's Image under the name some callers use.
        /// </summary>
        public Image TheImage { get { return Image; } set { Image = value; } }
        #endregion
        #endregion

		/// <summary>
		/// Standard ctor
		/// </summary>
		public CooperButton()
			: this(true)
		{
		}

		/// <summary>
		/// ctor, which allows to specify whether to show the (inherited) text
		/// </summary>
		public CooperButton(bool showText)
		{
			//Force the controls to look Cooper compliant instead of inheriting the 'Windows style'
			BackColor = CooperColors.Grey2;
			// GrowAndShrink only takes effect when AutoSize is set; AutoSizeWidth is the separate
			// width-fitting path.
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

            ShowText = showText;
            TextChanged += new EventHandler(OnTextChanged);
		}

		/// <summary>
		/// Painting of our button
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs eventArguments)
		{
			base.OnPaint(eventArguments);

			ButtonState state = ButtonState.Normal;
			// Enabled and pressed flags are combined, so a disabled button can still be drawn
			// pushed while held.
			state |= Enabled ? 0 : ButtonState.Inactive;
			state |= IsPressed ? ButtonState.Pushed : 0;

            Color containerColor;
		    // The container's back colour is passed as the outer colour for the 3D edge; without a
		    // Control container the button's own colour is used.
		    if (Parent != null)
            {
                if (Parent is Control)
                {
                    containerColor = Parent.BackColor;
                }
                else
                {
                    containerColor = BackColor;
                }
            }
            else
            {
                containerColor = BackColor;
            }

		    CooperControlPaint.DrawButton(
                eventArguments.Graphics, ClientRectangle, state, Focused, 
                containerColor, BackColor, // defines our 3d effect
                ForeColor, Font,
                ShowText ? Text : String.Empty, Image, ShowDropDownButton);
        }

		/// <summary>
		/// When the left mouse button is pressed, the IsPressed property is set to true.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs eventArguments)
		{
			if (eventArguments.Button == MouseButtons.Left)
				isPressed = true;

			base.OnMouseDown(eventArguments);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs eventArguments)
		{
			isPressed = false;

			base.OnMouseUp(eventArguments);
			Invalidate();
		}

        private void OnTextChanged(object sender, EventArgs eventArguments)
        {
            if (AutoSizeWidth)
            {
              UpdateOurWidth();
            }
        }

        public void UpdateOurWidth()
        {
            // Reading Handle creates the window handle if it does not exist yet, so calling this
            // before the button is shown forces handle creation.
            IntPtr handle = Handle;

            using (Graphics g = Graphics.FromHwnd(handle))
            {
                int buttonWidth;
                Size captionSize;
                CooperControlPaint.CalcButtonCaptionMetrics(g, Font, (ShowText ? Text : String.Empty), Image, ShowDropDownButton, out buttonWidth, out captionSize);
                // 16 pixels of padding are added to the measured caption width; the height is left
                // unchanged.
                Size = new Size(buttonWidth + 16, Height);
            }
        }
	}
}
