/*
 * Configures the physician combo for study.name_of_physicians_reading_study: it fills the combo
 * with favourites, with the "any" entry, and starts physicianValue from the radiologist sticky
 * preference. SetStickyValue later saves the chosen name under the same key.
 */
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.SimpleFinder
{
    public class RadiologistControl : PhysicianControl
    {
        public RadiologistControl()
        {
            // Constructor
            this.attribute = "study.name_of_physicians_reading_study";
            this.currentUserAttribute = "name_of_physicians_reading_study";

            this.label.Text = LR.GetString("LR_RADIOLOGIST");

            Utilities.FillInAFavouriteCombo(this.combo, "study", this.currentUserAttribute, LR.GetString("LR_ANY_LOWER"));

            // get sticky value
            this.physicianValue = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "RadiologistSticky", false, LR.GetString("LR_ANY_LOWER"));
        }

        // -------------------------------
        override protected void SetStickyValue()
        {
            // Base sticky handling runs first, then the radiologist key is updated.
            base.SetStickyValue();

            // Choosing "any" clears the stored value. Choosing "Edit..." or leaving the text empty
            // keeps the previous one.
            if (this.combo.Text == LR.GetString("LR_ANY_LOWER"))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RadiologistSticky", "", false);
            else if (((this.combo.Text != LR.GetString("LR_EDIT") + "...") && (this.combo.Text.Length > 0)))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RadiologistSticky", this.combo.Text, false);
        }
    }
}
