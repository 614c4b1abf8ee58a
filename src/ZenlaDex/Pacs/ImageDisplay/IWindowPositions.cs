/*
 * Declares storage of layout state keyed by window name and screen number: a Rectangle position, a
 * slider position and a report state, each read through a ref argument with a bool result.
 */
using System.Drawing;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public interface IWindowPositions
	{
		bool GetWindowPosition(string windowName, int screen, ref Rectangle windowPosition);

		void SetWindowPosition(string windowName, int screen, Rectangle windowPosition);

		bool GetSliderPosition(string windowName, int screen, ref int sliderPosition);

		void SetSliderPosition(string windowName, int screen, int sliderPosition);

		bool GetReportState(string windowName, int screen, ref int reportState);

		void SetReportState(string windowName, int screen, int reportState);
	}
}
