/*
 * A finder combo box for date criteria. It fills a fixed list of date choices whose values are
 * caret-separated tokens such as "LAST^7^DAYS". It restores the last token saved in the user's
 * sticky preferences, and turns the selected token into an equality constraint on the configured
 * attribute. The constructor stores the default and the preference key, then builds the list.
 * ApplyPreferences either selects a matching item or builds a new one from the token's parts.
 * Reading Constraint writes the current token back to the same preference, so every read has that
 * side effect.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
	public class DateControlBase : FinderComboBox, ISimpleFinderItem
	{
		/// <summary>
		/// Passed as the last argument when the sticky value is read, and stored again whenever an
		/// item with an empty value is selected.
		/// </summary>
		protected readonly string DefaultValue;
		/// <summary>
		/// Key under the "zenlaDex-PreferencesImpaxListAreaSticky" group that holds this control's
		/// last token.
		/// </summary>
		protected readonly string StickyPreference;
		
		private void PopulateCombo()
		{
			combo.Sorted = false;
			combo.BeginUpdate();
			combo.Items.Clear();
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_ANY_LOWER"), ""));
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_TODAY_LOWER"), "DATE^TODAY"));
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_YESTERDAY_LOWER"), "DATE^YESTERDAY"));
			// The "..." entries carry empty values like "any", so selecting one alone yields no
			// constraint.
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_WITHIN_THE_LAST_LOWER") + "...", ""));
			combo.Items.Add(new ComboItem(
				LanguageResources.LR.GetString("LR_WITHIN_THE_LAST_LOWER") + "... 7 " +
				LanguageResources.LR.GetString("LR_DAYS_LOWER"), "LAST^7^DAYS"));
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_OLDER_THAN_LOWER") + "...", ""));
			combo.Items.Add(new ComboItem(LanguageResources.LR.GetString("LR_BETWEEN_LOWER") + "...", ""));
			combo.EndUpdate();
		}		
		
		protected DateControlBase(string labelText, string attributeName, string defaultValue, string stickyPreference)
		{
			DefaultValue = defaultValue;
			StickyPreference = stickyPreference;

			label.Text = labelText;
			attribute = attributeName;
			PopulateCombo();
		}
		
		public void ApplyPreferences()
		{
			string val = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", StickyPreference, false, DefaultValue);
			bool found = false;
			for (int i = 0; i < combo.Items.Count; i++)
			{
				ComboItem ci = combo.Items[i] as ComboItem;
				if (ci != null && ci.ValueMember == val)
				{
					found = true;
					combo.SelectedIndex = i;
					break;
				}
			}
			if (!found)
			{
				try
				{
					// Splits "KIND^num^unit", e.g. "LAST^14^DAYS" gives "LAST", "14", "DAYS".
					// Fewer than two carets, or a null value, throws here, and the catch leaves
					// the selection unchanged.
					int iPos = val.IndexOf("^");
					string dtDaily = val.Substring(0, iPos);
					int iPos2 = val.IndexOf("^", iPos + 1);
					string num = val.Substring(iPos + 1, iPos2 - iPos - 1);
					string tim = val.Substring(iPos2 + 1);
					string serialized = val;
					string item = "";
					// With any other prefix the label stays "" but the item is still added and
					// selected.
					if (dtDaily == "LAST")
					{
						item = LanguageResources.LR.GetString("LR_WITHIN_THE_LAST_LOWER") + "... " + num.ToString(NumberFormatInfo.CurrentInfo) + " " +
							   FinderView.TranslateStringUnits(tim);
					}
					else if (dtDaily == "OLDER")
					{
						item = LanguageResources.LR.GetString("LR_OLDER_THAN_LOWER") + "... " + num.ToString(NumberFormatInfo.CurrentInfo) + " " +
							   FinderView.TranslateStringUnits(tim);
					}
					else if (dtDaily == "RANGE")
					{
						// For RANGE both fields are dates, shown as "first - second" after date
						// formatting.
						item = Utilities.FormatData(DataTypes.Date, num) + " - " +
							   Utilities.FormatData(DataTypes.Date, tim);
					}
					ComboItem comboitem = new ComboItem(item, serialized);
					// Once added, a later call with the same token finds this item in the loop
					// above and does not add it again.
					int idx = combo.Items.Add(comboitem);
					combo.SelectedIndex = idx;
				}
				catch (Exception )
				{
					// ignored
				}
			}
		}

		public string Constraint
		{
			get
			{
				string s = "";
				ComboItem ci = combo.SelectedItem as ComboItem;
				if (ci != null)
				{
					string txtOrSerializedData = ci.ValueMember;
					// The "any" item's value is "", so it normally reaches the last branch, which
					// stores DefaultValue instead of "".
					if (txtOrSerializedData == LanguageResources.LR.GetString("LR_ANY_LOWER"))
						txtOrSerializedData = "";
					else if (txtOrSerializedData.Length > 0)
					{
						// E.g. "study.study_date" with "DATE^TODAY" gives study.study_date =
						// "DATE^TODAY".
						s = attribute + " = \"" + txtOrSerializedData + "\"";
						UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
						                    StickyPreference,
						                    txtOrSerializedData, false);
					}
					else
					{
						UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky",
						                    StickyPreference,
						                    DefaultValue, false);
					}
				}
				return s;
			}
		}
	}
}
