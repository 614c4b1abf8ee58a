using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// The Simple Finder SpecialtyControl displays an item which allows the user to search for worklist 
    /// items by “specialty”.   
    /// </summary>
    public class SpecialtyControl : FinderComboBox, ISimpleFinderItem
    {
                /// <summary>
        /// Constructor for SpecialtyControl extends FinderComboBox and implements ISimpleFinderItem
        /// and sets up the label and the attribute of the Specialty Control.
        /// </summary>
        
        public SpecialtyControl()
            : base()
        {
            this.label.Text = LR.GetString("LR_SPECIALTY");
            this.attribute = "study.specialty";
        }

        /// <summary>
        /// Constraint property for SpecialtyControl returns a string
        /// to be used for building the simple finder query.
        /// </summary>
        public string Constraint
        {
            get
            {
                string constraint = "";
                string selecteditem = this.combo.Text;

                if (selecteditem == LR.GetString("LR_ANY_LOWER"))
                {
                    selecteditem = "";
                }
                else
                {
                    if (selecteditem.Length > 0)
                    {
                        constraint = "study.specialty = \"" + selecteditem + "\"";
                    }
                }
                
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SpecialtySticky", selecteditem, false);

                return constraint;
            }
        }

        /// <summary>
        /// ApplyPrefrences method for SpecialtyControl implements ISimpleFinderItem.ApplyPreferences()
        /// and uses the FindValueInACombo method to locate the preference in the combo to restore the
        /// preferences that were saved at the logout.
        /// </summary>
        public void ApplyPreferences()
        {
            String value = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "SpecialtySticky", false, LR.GetString("LR_ANY_LOWER"));
            FinderView.FindValueInACombo(this.combo, value);
        }
    }
}
