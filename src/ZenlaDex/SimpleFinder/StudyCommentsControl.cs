/*
 * A text box for study comments. It builds a "contains" LIKE constraint from the trimmed text and
 * saves the raw text as sticky.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class StudyCommentsControl : FinderTextBox, ISimpleFinderItem
	{
		public StudyCommentsControl()
		{
			label.Text = LanguageResources.LR.GetString("LR_STUDY_COMMENTS_CONTAINS");
			attribute = "study.study_comments";
		}

		public string Constraint
		{
			get
			{
				string s = "";
				string item = textBox.Text.Trim();
				if (item.Length > 0)
				{
					// Wrapping the text in wildcards makes a contains match: "lung" becomes
					// "%lung%", and "*lung" becomes "%lung%" too. No uppercasing is applied.
					if (!item.EndsWith("*"))
						item += "*";
					if (!item.StartsWith("*"))
						item = "*" + item;
					item = item.Replace("*",
					                    "%").Replace("\"", "\"\"");
					s = "study.study_comments LIKE \"" + item + "\"";
				}
				// The raw text is saved on every read, even when empty.
				UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "StudyCommentsSticky", textBox.Text, false);
				return s;
			}
		}

		public void ApplyPreferences()
		{
			textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "StudyCommentsSticky", false, "");
		}
	}
}
