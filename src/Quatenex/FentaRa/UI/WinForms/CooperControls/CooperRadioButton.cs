using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Radio button in the Cooper colours and fonts; flat, so it follows BackColor and ForeColor.
	/// </summary>
	public class CooperRadioButton : RadioButton
	{
		public CooperRadioButton()
		{
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderColor = CooperColors.Grey3;
			FlatAppearance.CheckedBackColor = CooperColors.Grey3;
			BackColor = CooperColors.Grey1;
			ForeColor = CooperColors.Grey4;
			Font = CooperFonts.NormalRegular;
		}
	}
}
