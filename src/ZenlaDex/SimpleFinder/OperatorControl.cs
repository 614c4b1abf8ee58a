/*
 * Configures the physician combo for study.operator_name: it fills the combo with favourites, with
 * the "any" entry, and loads the stored sticky value into physicianValue. SetStickyValue saves the
 * current choice under the operator key.
 */
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.SimpleFinder
{
    public class OperatorControl : PhysicianControl
    {
        public OperatorControl()
        {
            // Constructor
            this.attribute = "study.operator_name";
            this.currentUserAttribute = "operator_name";

            this.label.Text = LR.GetString("LR_OPERATOR");

            Utilities.FillInAFavouriteCombo(this.combo, "study", this.currentUserAttribute, LR.GetString("LR_ANY_LOWER"));

            // get sticky value
            this.physicianValue = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "OperatorSticky", false, LR.GetString("LR_ANY_LOWER"));
        }

        // -------------------------------
        override protected void SetStickyValue()
        {
            // The base class's own sticky handling runs before the operator-specific value is
            // written.
            base.SetStickyValue();

            // "Any" is stored as empty. The "Edit..." entry and empty text leave the stored value
            // as it was.
            if (this.combo.Text == LR.GetString("LR_ANY_LOWER"))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "OperatorSticky", "", false);
            else if (((this.combo.Text != LR.GetString("LR_EDIT") + "...") && (this.combo.Text.Length > 0)))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "OperatorSticky", this.combo.Text, false);

        }
    }
}
