/*
 * A text box for study description. It builds a "contains" LIKE constraint from the trimmed text
 * and saves the raw text as sticky.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class StudyDescriptionControl : FinderTextBox, ISimpleFinderItem
	{
		public StudyDescriptionControl()
		{
			label.Text = LanguageResources.LR.GetString("LR_STUDY_DESCRIPTION_CONTAINS");
			attribute = "study.study_description";
		}

		public string Constraint
		{
			get
			{
				string s = "";
				string item = textBox.Text.Trim();
				if (item.Length > 0)
				{

					if (!item.EndsWith("*"))
						item += "*";
					if (!item.StartsWith("*"))
						item = "*" + item;
					// Quotes are doubled before "*" becomes "%". Neither step adds the other's
					// character, so the order does not change the result. For example, "chest"
					// becomes "%chest%".
					item = item.Replace("\"", "\"\"").Replace("*",
					                    "%");
					s = "study.study_description LIKE \"" + item + "\"";
				}
				// The raw untrimmed text is saved on every read.
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "StudyDescriptionSticky", textBox.Text, false);
				return s;
			}
		}

		public void ApplyPreferences()
		{
			textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "StudyDescriptionSticky", false, "");
		}
	}
}
