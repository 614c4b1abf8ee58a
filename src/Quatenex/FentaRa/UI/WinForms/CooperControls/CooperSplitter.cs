using System.Drawing;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Splitter in the Cooper colours with a grip in its middle: clicking the grip (or calling
	/// ClickArrow) collapses the control it sizes down to MinSize, and a second click restores the
	/// size it had.
	/// </summary>
	public class CooperSplitter : Splitter
	{
		private const int GRIP_LENGTH = 24;
		private int _expandedSplitPosition = -1;

		public CooperSplitter()
		{
			BackColor = CooperColors.Grey1;
		}

		public bool IsCollapsed()
		{
			return SplitPosition <= MinSize;
		}

		public void ClickArrow()
		{
			if (IsCollapsed())
			{
				if (_expandedSplitPosition > MinSize)
				{
					SplitPosition = _expandedSplitPosition;
				}
			}
			else
			{
				_expandedSplitPosition = SplitPosition;
				SplitPosition = MinSize;
			}
			OnSplitterMoved(new SplitterEventArgs(Left, Top, Left, Top));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Brush brush = new SolidBrush(CooperColors.Grey4))
			{
				e.Graphics.FillRectangle(brush, GripRectangle);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (GripRectangle.Contains(e.Location))
			{
				ClickArrow();
			}
		}

		private Rectangle GripRectangle
		{
			get
			{
				bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
				return vertical
					? new Rectangle(0, (Height - GRIP_LENGTH) / 2, Width, GRIP_LENGTH)
					: new Rectangle((Width - GRIP_LENGTH) / 2, 0, GRIP_LENGTH, Height);
			}
		}
	}
}
