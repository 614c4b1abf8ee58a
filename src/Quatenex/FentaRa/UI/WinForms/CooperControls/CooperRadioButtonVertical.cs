using System.Drawing;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Narrow Cooper radio button (usually a button-like strip) whose caption, VerticalText, is
	/// written from top to bottom. Its owner sets Checked; clicking does not check it.
	/// </summary>
	public class CooperRadioButtonVertical : CooperRadioButton
	{
		private string _verticalText = string.Empty;

		public CooperRadioButtonVertical()
		{
			AutoCheck = false;
			Text = string.Empty;
		}

		public string VerticalText
		{
			get { return _verticalText; }
			set
			{
				_verticalText = value == null ? string.Empty : value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (StringFormat format = new StringFormat(StringFormatFlags.DirectionVertical))
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : CooperColors.Grey3))
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(_verticalText, Font, brush, ClientRectangle, format);
			}
		}
	}
}
