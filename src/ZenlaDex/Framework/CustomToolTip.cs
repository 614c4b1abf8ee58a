using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The client's tool tip: a WinForms tool tip shown as a balloon or as a plain tip (see
	/// <see cref="ToolTipType"/>), with texts wrapped to a maximum width.
	/// </summary>
	public class CustomToolTip : Component
	{
		private readonly ToolTip toolTip = new ToolTip();
		private int maximumWidth;

		public CustomToolTip(ToolTipType type)
		{
			toolTip.IsBalloon = type == ToolTipType.Balloon;
			toolTip.ShowAlways = true;
		}

		/// <summary>
		/// Seconds a tip stays up.
		/// </summary>
		public int AutoPop
		{
			get { return toolTip.AutoPopDelay / 1000; }
			set { toolTip.AutoPopDelay = Math.Min(value * 1000, short.MaxValue); }
		}

		/// <summary>
		/// Milliseconds before a tip shows.
		/// </summary>
		public int Initial
		{
			get { return toolTip.InitialDelay; }
			set { toolTip.InitialDelay = value; }
		}

		/// <summary>
		/// Width in pixels beyond which texts wrap; 0 for no wrapping.
		/// </summary>
		public int MaximumWidth
		{
			get { return maximumWidth; }
			set { maximumWidth = value; }
		}

		/// <summary>
		/// Whether the tip follows the mouse; the WinForms tip shows at the mouse when it appears.
		/// </summary>
		public bool EnableTracking { get; set; }

		public bool Enabled
		{
			get { return toolTip.Active; }
			set { toolTip.Active = value; }
		}

		public string Title
		{
			get { return toolTip.ToolTipTitle; }
			set { toolTip.ToolTipTitle = value ?? string.Empty; }
		}

		public void SetBalloonText(Control control, string text)
		{
			toolTip.SetToolTip(control, Wrap(text));
		}

		/// <summary>
		/// Sets the text of the control (whose window handle is given).
		/// </summary>
		public void SetBalloonText(Control control, IntPtr handle, string text)
		{
			SetBalloonText(control, text);
		}

		/// <summary>
		/// Sets the text of the control; when the text is for a new place on the control (for
		/// example another grid cell) the tip shown so far is taken down first, so the new one pops up.
		/// </summary>
		public void SetBalloonText(Control control, string text, bool newPlace)
		{
			if (newPlace)
			{
				toolTip.Hide(control);
			}
			SetBalloonText(control, text);
		}

		public string GetBalloonText(Control control)
		{
			return toolTip.GetToolTip(control);
		}

		private string Wrap(string text)
		{
			if (string.IsNullOrEmpty(text) || maximumWidth <= 0)
				return text;

			Font font = SystemFonts.StatusFont;
			StringBuilder result = new StringBuilder();
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && TextRenderer.MeasureText(candidate, font).Width > maximumWidth)
					{
						result.AppendLine(line);
						line = word;
					}
					else
					{
						line = candidate;
					}
				}
				if (result.Length > 0 || line.Length > 0)
					result.AppendLine(line);
			}
			return result.ToString().TrimEnd('\r', '\n');
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				toolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
