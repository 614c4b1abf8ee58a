using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// This is a drop down button.
	/// It shows a cooper button with a down arrow.
	/// When pressed, a control will appear.
	/// 
	/// The control that appears, can be set using DropDownContents.
	/// 
	/// If DropDownContents implements ICooperDropDownContents,
	/// the contents can invoke events that will close the drop down control
	/// and report the result (OK or Cancel)
	/// If the Form loses focus, the drop down will automatically close.
	/// 
	/// This means that the control should do a graceful exit, 
	/// for instance sending the results to the parent when it closes.
	/// 
	/// The drop down DropDownContents control can also be resized.
	/// In that case, the drop down button will search for the best place
	/// to display it.  It will also automatically escape the screen.
	/// </summary>
	public class CooperDropDownButton : CooperButton
	{
		private System.Windows.Forms.Form _dropDownForm;
		private System.Windows.Forms.Control _dropDownContents;
		private bool _dropDownVisible;

		// set to true when opening form, make it false when done
		private bool initializing;

		private System.EventHandler _dropDownFormClosedEventHandler;
		private System.EventHandler _dropDownFormDeactivateEventHandler;
		private System.EventHandler _dropDownFormMoveEventHandler;
		private System.EventHandler _dropDownContentsOkClickEventHandler;
		private System.EventHandler _dropDownContentsCancelClickEventHandler;
		private System.EventHandler _dropDownContentsResizeEventHandler;

		public delegate void BeforeDropDownVisibleDelegate(object sender, System.EventArgs ea);
		public event BeforeDropDownVisibleDelegate BeforeDropDownVisible;

		public enum DropDownResult
		{
			OK,
			Abort,
			Cancel,

			// Result no member above means
			CloseResultApplyAndOk = 3
		}

		public delegate void DropDownClosedDelegate(object sender, DropDownClosedEventArgs ea);

		public class DropDownClosedEventArgs : EventArgs
		{
			private DropDownResult _result = DropDownResult.Cancel;
			public DropDownClosedEventArgs(DropDownResult result)
			{
				_result = result;
			}
			public DropDownResult Result
			{
				get
				{
					return _result;
				}
			}
		}

		/// <summary>
		/// The event handler that is called after the drop down has been closed
		/// </summary>
		public event DropDownClosedDelegate DropDownClosed;

		/// <summary>
		/// ctor. Note that the size and position will be determined by the
		/// DropDownContents.  The client size of the control will be set to size
		/// of the DropDownContents.
		/// </summary>
		public CooperDropDownButton()
		{
			// The hidden base setter is used so every drop-down button draws the arrow.
			ShowDropDownButton = true;
			Click += new EventHandler(CooperDropdownButton_Click);

			BackColor = CooperColors.Grey2;

			// Handlers are created once and stored so the same delegate instances can be detached
			// in HideDropDown.
			_dropDownFormClosedEventHandler = new EventHandler(OnDropDownClosed);
			_dropDownFormDeactivateEventHandler = new EventHandler(OnDropDownDeactivated);
			_dropDownFormMoveEventHandler = new EventHandler(OnDropDownMoved);
			_dropDownContentsOkClickEventHandler = new EventHandler(OnDropDownContentsOkClicked);
			_dropDownContentsCancelClickEventHandler = new EventHandler(OnDropDownContentsCancelClicked);
			_dropDownContentsResizeEventHandler = new EventHandler(OnDropDownContentsResize);

		}

		/// <summary>
		/// The control that will be shown when the drop down button is pressed.
		/// It will show the drop down form and set it's size to the control's size.
		/// 
		/// It will also set up events so that the DropDownClosed event is triggered 
		/// when the control is closed.
		/// 
		/// </summary>
		public Control DropDownContents
		{
			get
			{
				return _dropDownContents;
			}
			set
			{
				_dropDownContents = value;
			}
		}

		private bool showControlBox = false;
		public bool ShowControlBox
		{
			get
			{
				return showControlBox;
			}
			set
			{
				showControlBox = value;
			}
		}
		private string formText = "";
		public string FormText
		{
			get
			{
				return formText;
			}
			set
			{
				formText = value;
			}
		}

		private Icon formIcon = null;
		public Icon FormIcon
		{
			get
			{
				return formIcon;
			}
			set
			{
				formIcon = value;
			}
		}

		/// <summary>
		/// Whether to show the down arrow image.
		/// This is called internally when the drop down form should be displayed or not.
		/// </summary>
		public new bool ShowDropDownButton
		{
			set
			{
				base.ShowDropDownButton = value;
			}
		}
		private void CooperDropdownButton_Click(object sender, System.EventArgs e)
		{
			ShowDropDown();
		}

		/// <summary>
		/// Shows the drop down form, in position under the Cooper button.
		/// </summary>
		private void ShowDropDown()
		{

			// While set, moves of the form caused by showing it trigger repositioning next to this
			// button.
			initializing = true;

			_dropDownVisible = true;
			_dropDownForm = new System.Windows.Forms.Form();
			_dropDownForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			_dropDownForm.ControlBox = showControlBox;
			_dropDownForm.Text = formText;
			if (formIcon != null)
			{
				_dropDownForm.Icon = formIcon;
			}
			_dropDownForm.MinimizeBox = !showControlBox;
			_dropDownForm.MaximizeBox = !showControlBox;
			_dropDownForm.BackColor = this.BackColor;
			_dropDownForm.ShowInTaskbar = false;
			_dropDownForm.AutoScroll = false;

			_dropDownForm.Closed += _dropDownFormClosedEventHandler;
			_dropDownForm.Deactivate += _dropDownFormDeactivateEventHandler;
			_dropDownForm.Move += _dropDownFormMoveEventHandler;

			_dropDownForm.KeyPreview = true;
			_dropDownForm.KeyPress += new KeyPressEventHandler(_dropDownForm_KeyPress);

			if (BeforeDropDownVisible != null)
			{
				BeforeDropDownVisible(this, new EventArgs());
			}
			
			if (_dropDownContents != null)
			{
				// The form's client area is sized to the contents before they are added, so the
				// contents fill it exactly at 0,0.
				_dropDownForm.ClientSize = _dropDownContents.Size;

				// The contents control is reused across openings, so earlier controls are cleared
				// before adding it.
				_dropDownForm.Controls.Clear();
				_dropDownForm.Controls.Add(_dropDownContents);
				_dropDownContents.Location = new Point(0, 0);
                _dropDownContents.Anchor = AnchorStyles.Top | AnchorStyles.Left; // {3A097926-8C83-4904-9536-E51E284B21DB}
                _dropDownContents.Dock = DockStyle.None; // {3A097926-8C83-4904-9536-E51E284B21DB}

				if (_dropDownContents is ICooperDropDownButtonContents)
				{
					((ICooperDropDownButtonContents)_dropDownContents).OkClicked += _dropDownContentsOkClickEventHandler;
					((ICooperDropDownButtonContents)_dropDownContents).CancelClicked += _dropDownContentsCancelClickEventHandler;
				}

				_dropDownContents.Resize += _dropDownContentsResizeEventHandler;
			}

			// Show is modeless; the button returns at once and the result arrives later through
			// DropDownClosed.
			_dropDownForm.Show();
			initializing = false;
		}

		private void HideDropDown(DropDownResult result)
		{

			// Cleared first so the Deactivate and Closed events raised by closing the form below
			// do not call HideDropDown again.
			_dropDownVisible = false;

			if (_dropDownContents != null)
			{
				// The contents are removed before the form is disposed so the reusable control
				// survives for the next opening.
				_dropDownForm.Controls.Remove(_dropDownContents);

				if (_dropDownContents is ICooperDropDownButtonContents)
				{
					((ICooperDropDownButtonContents)_dropDownContents).OkClicked -= _dropDownContentsOkClickEventHandler;
					((ICooperDropDownButtonContents)_dropDownContents).CancelClicked -= _dropDownContentsCancelClickEventHandler;
				}

				_dropDownContents.Resize -= _dropDownContentsResizeEventHandler;
			}

			_dropDownForm.Closed -= _dropDownFormClosedEventHandler;
			_dropDownForm.Deactivate -= _dropDownFormDeactivateEventHandler;
			_dropDownForm.Move -= _dropDownFormMoveEventHandler;
			
			// Focus returns to the button before closing, so the owning form rather than some
			// other window becomes active.
			this.Focus();
			_dropDownForm.Close();
			_dropDownForm.Dispose();
			_dropDownForm = null;

			if (DropDownClosed != null)
			{
				DropDownClosed(this, new DropDownClosedEventArgs(result));
			}
		}

		/// <summary>
		/// Tries to position the drop down form so that it doesn't escape the display
		/// area.
		/// </summary>
		/// <param name="size"></param>
		private void PositionDropDownForm(Size size)
		{
			Rectangle workArea = Screen.GetWorkingArea(this);

			// initially, the drop down button is at the left bottom position
			Point pDropDownButtonAtLeftBottom = PointToScreen(new Point(0, Height));
			Point p = pDropDownButtonAtLeftBottom;
			bool positionedInMiddle = false;

			Size usedSize;
			if (size.IsEmpty)
			{
				usedSize = _dropDownForm.Size;
			}
			else
			{
				usedSize = size;
			}
			// Room below the button in screen coordinates, measured to the bottom of the working
			// area.
			if (workArea.Top + workArea.Height - pDropDownButtonAtLeftBottom.Y < usedSize.Height)
			{
				// cannot show at bottom
				if (pDropDownButtonAtLeftBottom.Y - workArea.Top > usedSize.Height)
				{
					// position above the cooper button instead
					p.Y -= (1 + usedSize.Height + Height);
				}
				else
				{
					// if there is no room above, show in the middle of the screen
					positionedInMiddle = true;
				}
			}

			if (!positionedInMiddle)
			{
				if (workArea.X + workArea.Width - pDropDownButtonAtLeftBottom.X < usedSize.Width)
				{
					// cannot show from bottom left
					if (pDropDownButtonAtLeftBottom.X > usedSize.Width)
					{
						// show from bottom right.  Move lef
						Point movePoint = new Point(-1 - usedSize.Width, 0);
						p.X += movePoint.X;


						if (workArea.Top + workArea.Height - pDropDownButtonAtLeftBottom.Y < usedSize.Height)
						{
							// cannot show under cooper button at left/right
							// move up
							p.Y = (p.Y + Height);
						}
						else
						{
							// move down
							p.Y = (p.Y - Height);
						}
					}
					else
					{
						// if there is no room to move left, center in the middle of the screen
						positionedInMiddle = true;
					}
				}
			}

			if (positionedInMiddle)
			{
				p = new Point();
				// Centering uses the form's current size rather than the requested size.
				p.X = workArea.X + workArea.Width / 2 - _dropDownForm.Width / 2;
				p.Y = workArea.Top + workArea.Height / 2 - _dropDownForm.Height / 2;
			}

			_dropDownForm.Location = p;
		}

		#region DropDownForm, DropDownContents eventhandling

		private void OnDropDownMoved(object sender, EventArgs e)
		{
			if (initializing)
			{
				// Repositioning happens only during ShowDropDown; later moves by the user are left
				// alone.
				PositionDropDownForm(_dropDownForm.Size);
			}
		}

		private void OnDropDownDeactivated(object sender, EventArgs e)
		{
			if (_dropDownVisible)
			{
				// Clicking outside the popup closes it and reports Abort.
				HideDropDown(DropDownResult.Abort);
			}
		}

		/// <summary>
		/// Hide the drop down as soon as the drop down contents has raised an event
		/// If a potential event handler does some stuff that invokes another modal (?) form,
		/// then we want to be sure this control is closed before that happens.
		/// </summary>
		private void OnDropDownContentsOkClicked(object sender, EventArgs e)
		{
			if (_dropDownVisible)
			{
				HideDropDown(DropDownResult.OK);
			}
		}

		/// <summary>
		/// Same as for the OnDropDownContentsOkClicked
		/// </summary>
		private void OnDropDownContentsCancelClicked(object sender, EventArgs e)
		{
			if (_dropDownVisible)
			{
				HideDropDown(DropDownResult.Cancel);
			}
		}

		private void OnDropDownClosed(object sender, EventArgs e)
		{
			if (_dropDownVisible)
			{
				HideDropDown(DropDownResult.Abort);
			}
		}

		/// <summary>
		/// If the DropDownContents has been resized, this will try to resize the
		/// window and the reposition it
		/// </summary>
		private void OnDropDownContentsResize(object sender, EventArgs e)
		{
			// The form follows the contents' new size and is then placed again so it stays within
			// the working area.
			_dropDownForm.ClientSize = _dropDownContents.Size;
			PositionDropDownForm(_dropDownContents.Size);
		}

		private void _dropDownForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				if (_dropDownForm != null)
				{
					// Escape closes the form; OnDropDownClosed then reports Abort.
					_dropDownForm.Close();
				}
			}
		}

		#endregion

	}
}
