/*
 * Builds an equality condition on study.body_part from the combo text and stores that text as a
 * sticky preference, which ApplyPreferences selects again in the combo.
 */
using System.Text;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.SimpleFinder
{
    public class BodyPartControl : FinderComboBox, ISimpleFinderItem
    {
        // CONSTRUCTOR ---------------------------------------
        public BodyPartControl()
        {
            this.label.Text = LR.GetString("LR_BODY_PART");
            this.attribute = "study.body_part";
        }

        #region ISimpleFinderItem Members
        public string Constraint
        {
            get
            {
                string tmpConstraint = "";
                string theText = this.combo.Text;

                // The localized "any" entry counts as no choice: it yields an empty condition, and
                // an empty string is what gets stored as sticky.
                if (theText == LR.GetString("LR_ANY_LOWER"))
                    theText = "";
                else if (theText.Length > 0)
                    tmpConstraint = "study.body_part = \"" + theText + "\"";

                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "BodyPartSticky", theText, false);

                return tmpConstraint;
            }
        }

        public void ApplyPreferences()
        {
            // When nothing is stored, the "any" entry is the default, so the combo falls back to
            // it.
            string val = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "BodyPartSticky", false, LR.GetString("LR_ANY_LOWER"));
            FinderView.FindValueInACombo(this.combo, val);
        }
        #endregion 

    }
}
