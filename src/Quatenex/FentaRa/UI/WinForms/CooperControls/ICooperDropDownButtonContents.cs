using System;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Summary description for ICooperDropDownButtonContents.
	/// </summary>
	public interface ICooperDropDownButtonContents 
	{
		/// <summary>
		/// Raised when the drop-down content is confirmed or dismissed.
		/// </summary>
		event EventHandler OkClicked;
		event EventHandler CancelClicked;
	}
}
