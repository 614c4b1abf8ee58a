/*
 * An editable combo for institution name. It builds a prefix LIKE constraint like the department
 * control, but never uppercases, and saves the raw text as a sticky preference.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class InstitutionControl : FinderComboBox, ISimpleFinderItem
	{
        public InstitutionControl()
        {
			label.Text = LanguageResources.LR.GetString("LR_INSTITUTION");
			attribute = "study.institution_name";
			combo.DropDownStyle = ComboBoxStyle.DropDown;
            Utilities.FillInAFavouriteCombo(combo, "study", "institution_name",
                                             LanguageResources.LR.GetString("LR_ANY_LOWER"));
        }

		public string Constraint
		{
			get
			{
				string s = "";
				string item = combo.Text.Trim();
				if (item == LanguageResources.LR.GetString("LR_ANY_LOWER"))
					item = "";
				if (item.Length > 0)
				{
					// "Mercy" becomes "Mercy%", and "*" anywhere becomes "%".
					if (!item.EndsWith("*"))
						item += "*";
					item = item.Replace("*",
					                    "%");
					// Doubling quotes keeps the value inside the quoted literal.
					item = item.Replace("\"", "\"\"");
					s = "study.institution_name LIKE \"" + item + "\"";
				}
				// The untrimmed combo text is saved on every read, even when empty.
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "InstitutionNameSticky", combo.Text, false);
				return s;
			}
		}

		public void ApplyPreferences()
		{
			string value = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "InstitutionNameSticky", false, "");
			FinderView.FindValueInACombo(combo, value);
		}
	}
}
