/*
 * Declares content shown in an XPander: its minimum and maximum height, and events for resize and
 * caption requests. It also has a method returning main and sub captions, each with a flag saying
 * whether it is requested.
 */
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Specifies the xpander content interface.
	/// </summary>
	public interface IXPanderContent
	{
		int MinHeight
		{
			get;
		}

		int MaxHeight
		{ 
			get;
		}

		event ResizeRequestEventHandler ResizeRequest;

		event XpanderCaptionRequestEventHandler XpanderCaptionRequest;

		void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption);
	}
}
