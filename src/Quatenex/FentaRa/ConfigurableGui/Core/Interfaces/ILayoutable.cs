using System;
using System.Drawing;

namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// Something a layout manager can place: the position and size it would like to have, and
	/// events raised when one of them changes.
	/// </summary>
	public interface ILayoutable
	{
		event EventHandler PreferredSizeChanged;
		event EventHandler PreferredHeightChanged;
		event EventHandler PreferredWidthChanged;
		event EventHandler PreferredLocationChanged;
		event EventHandler PreferredXPositionChanged;
		event EventHandler PreferredYPositionChanged;

		Point PreferredLocation { get; set; }
		int PreferredXPosition { get; set; }
		int PreferredYPosition { get; set; }
		int PreferredWidth { get; set; }
		int PreferredHeight { get; set; }
		Size PreferredSize { get; set; }
	}
}
