/*
 * Configures the physician combo for study.requesting_physician: it fills the combo with
 * favourites, with the "any" entry, and starts physicianValue from the requesting-physician sticky
 * preference. SetStickyValue writes the current choice back under that key.
 */
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.SimpleFinder
{
    public class RequestingPhysicianControl : PhysicianControl
    {
        public RequestingPhysicianControl()
        {
            // Constructor
            this.attribute = "study.requesting_physician";
            this.currentUserAttribute = "requesting_physician";

            this.label.Text = LR.GetString("LR_REQUESTING_PHYSICIAN");

            Utilities.FillInAFavouriteCombo(this.combo, "study", this.currentUserAttribute, LR.GetString("LR_ANY_LOWER"));

            // get sticky value
            this.physicianValue = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "RequestingPhysicianSticky", false, LR.GetString("LR_ANY_LOWER"));
        }

        // -------------------------------
        override protected void SetStickyValue()
        {
            // The base class's sticky handling runs before this key is written.
            base.SetStickyValue();

            // "Any" is saved as an empty string. The "Edit..." entry or empty text leaves the
            // saved value untouched.
            if (this.combo.Text == LR.GetString("LR_ANY_LOWER"))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RequestingPhysicianSticky", "", false);
            else if (((this.combo.Text != LR.GetString("LR_EDIT") + "...") && (this.combo.Text.Length > 0)))
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "RequestingPhysicianSticky", this.combo.Text, false);

        }
    }
}
