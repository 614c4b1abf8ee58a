/*
 * Turns the typed requesting service into a query condition and keeps the raw text as a sticky
 * preference restored by ApplyPreferences.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
	public class RequestingServiceControl : FinderTextBox, ISimpleFinderItem
	{
		public RequestingServiceControl()
		{
			label.Text = LanguageResources.LR.GetString("LR_REQUESTING_SERVICE");
			attribute = "study.requesting_service";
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
					// Doubled quotes keep the value inside its quoted literal.
					item = item.Replace("\"", "\"\"");
					if (!caseSensitive)
						item = item.ToUpper();
					// A % after replacement selects LIKE; otherwise an exact = match is built.
					bool wc = item.IndexOf("%") >= 0;
					constraint = "study.requesting_service" + (wc ? " LIKE \"" + item + "\"" : " = \"" + item + "\"");
				}
				// Every read saves the untrimmed text, empty included.
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RequestingServiceSticky", textBox.Text, false);
				return constraint;
			}
		}

		public void ApplyPreferences()
		{
			textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "RequestingServiceSticky", false, "");
		}
	}
}
