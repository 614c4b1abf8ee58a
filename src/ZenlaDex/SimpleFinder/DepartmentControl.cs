/*
 * An editable combo for department name, filled with favourite values. It turns the typed or
 * picked text into a prefix LIKE constraint, uppercased unless case-sensitive, and saves the raw
 * text as a sticky preference.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.SimpleFinder
{
    public class DepartmentControl : FinderComboBox, ISimpleFinderItem
    {
        public DepartmentControl()
        {
            label.Text = LanguageResources.LR.GetString("LR_DEPARTMENT");
            attribute = "study.institutional_department_name";
            // DropDown lets the user type text not in the list, which Constraint reads through
            // combo.Text.
            combo.DropDownStyle = ComboBoxStyle.DropDown;
            Utilities.FillInAFavouriteCombo(combo, "study", "institutional_department_name",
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

                    // A trailing wildcard makes this a prefix match, and user "*" becomes SQL "%".
                    // For example, "Rad" becomes "Rad%" and "R*d" becomes "R%d%".
                    if (!item.EndsWith("*"))
                        item += "*";
                    item = item.Replace("*",
                                   "%");

                    // Uppercasing happens before the quote doubling below.
                    if (!caseSensitive)
                        item = item.ToUpper();
                    s = "study.institutional_department_name LIKE \"" + item.Replace("\"", "\"\"") + "\"";
                }
                // The untrimmed text is saved on every read, including empty text or the "any"
                // text.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "DepartmentNameSticky", combo.Text, false);
                return s;
            }
        }

        public void ApplyPreferences()
        {
            string value = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "DepartmentNameSticky", false, "");
            FinderView.FindValueInACombo(combo, value);
        }
    }
}
