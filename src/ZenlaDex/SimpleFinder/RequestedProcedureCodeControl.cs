/*
 * Turns the typed requested procedure code into a query condition and keeps the raw text as a
 * sticky preference that ApplyPreferences restores.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
	public class RequestedProcedureCodeControl : FinderTextBox, ISimpleFinderItem
	{
		public RequestedProcedureCodeControl()
		{
			label.Text = LanguageResources.LR.GetString("LR_REQUESTED_PROCEDURE_CODE");
			attribute = "study.requested_procedure_code";
		}

		public string Constraint
		{
			get
			{
				string constraint = "";
				string item = textBox.Text.Trim();
				if (item.Length > 0)
				{
					item = item.Replace("*", "%");
					// Doubling quotes keeps the value inside the quoted literal.
					item = item.Replace("\"", "\"\"");
					if (!caseSensitive)
						item = item.ToUpper();
					// Wildcards decide the operator: AB* gives LIKE "AB%", AB gives = "AB".
					bool wc = item.IndexOf("%") >= 0;
					constraint = "study.requested_procedure_code" + (wc ? " LIKE \"" + item + "\"" : " = \"" + item + "\"");
				}
				// Saves the untrimmed text on every read, even when empty.
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RequestedProcedureCodeSticky", textBox.Text, false);
				return constraint;
			}
		}

		public void ApplyPreferences()
		{
			textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "RequestedProcedureCodeSticky", false, "");
		}
	}
}
