/*
 * A text box that selects all its text when focus enters and on alternate clicks. A mouse-down
 * while unselected arms selecting, so the following mouse-up selects all; the next click clears
 * both flags and leaves the caret where it lands. A Tab key-up marks it as selected, so the first
 * click after tabbing in keeps the caret.
 */
using System;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	public class AutoSelectTextBox : TextBox
	{
		private bool selecting = false;
		protected bool selected = false;

		#region Event Handlers

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			if (selected)
			{
				selecting = false;
				selected = false;
			}
			else
			{
				selecting = true;
			}
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (selecting)
			{
				SelectAll ();
				selected = true;
			}
			else
			{
				selected = false;
			}
			selecting = false;
		}
		
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);

			SelectAll ();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
			
			selected = false;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			
			if (e.KeyCode == Keys.Tab)
				selected = true;
		}

		#endregion

	}
}
