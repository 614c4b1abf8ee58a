/*
 * Turns the department visit number text into a contains-style LIKE constraint and saves the typed
 * text as a sticky preference that ApplyPreferences restores.
 */
using System;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// Summary description for DepartmentVisitNumberControl.
    /// </summary>
    public class DepartmentVisitNumberControl : FinderTextBox, ISimpleFinderItem
    {
        public DepartmentVisitNumberControl()
            : base()
        {
            label.Text = LanguageResources.LR.GetString("LR_DEPARTMENT_VISIT_NUMBER_CONTAINS");
            attribute = "study.department_visit_number";
        }
        
        #region ISimpleFinderItem Members

        /// <summary>
        /// Example: "AB*12" gets a wildcard at each end and becomes "%AB%12%". When the search is
        /// not case sensitive, it yields study.department_visit_number LIKE "%AB%12%". Double
        /// quotes are doubled so they stay inside the quoted literal, and blank text gives an empty
        /// constraint.
        /// </summary>
        public string Constraint
        {
            get
            {
                string constraint = "";

                string text = textBox.Text.Trim();
                if (text.Length > 0)
                {
                    if (!text.EndsWith("*"))
                        text += "*";
                    if (!text.StartsWith("*"))
                        text = "*" + text;

                    text = text.Replace("*", "%");
                    text = text.Replace("\"", "\"\"");

                    if (!caseSensitive)
                        text = text.ToUpper();

                    constraint = "study.department_visit_number LIKE \"" + text + "\"";
                }

                // Every read of Constraint saves the untrimmed text.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "DepartmentVisitNumberSticky", textBox.Text, false);
                return constraint;
            }
        }

        public void ApplyPreferences()
        {
            textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "DepartmentVisitNumberSticky", false, "");
        }

        #endregion
    }
}
