using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// The Simple Finder KeywordsControl displays an item which allows the user to search for worklist
    /// items by keyword.
    /// </summary>
    public class KeywordsControl : FinderComboBox, ISimpleFinderItem
    {
        #region constructor/dispose
        /// <summary>
        /// Constructor for KeywordsControl extends FinderComboBox and implements ISimpleFinderItem
        /// and sets up the basic label and the attribute that will be bound with the value from the combo 
        /// box.
        /// </summary>
        public KeywordsControl()
            : base()
        {
            this.label.Text = LR.GetString("LR_KEYWORDS");
            this.attribute = "study_keyword.keywords";
        }
        #endregion

        #region methods

        /// <summary>
        /// InitializeComboItems method for KeywordsControl sets up the controldefault items when the
        /// list is first turned on.
        /// </summary>
        public virtual void InitializeComboItems()
        {

            this.combo.Sorted = false;
            this.combo.BeginUpdate();
            this.combo.Items.Clear();
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_ANY_LOWER"), ""));
            foreach (string item in KeywordsService.Instance.GetKeywordsList())
            {
                this.combo.Items.Add(item);
            }
            String editString = LR.GetString("LR_EDIT") + "...";
            this.combo.Items.Add(new ComboItem(editString, editString));
            this.combo.SelectedIndex = 0;
            this.combo.EndUpdate();
        }

        /// <summary>
        /// Constraint property for KeywordsControl returns a string
        /// to be used for building the simple finder query.
        /// </summary>

        public string Constraint
        {
            get
            {
                string constraint = "";
                string selecteditem = combo.Text;

                if (selecteditem == LR.GetString("LR_ANY_LOWER"))
                {
                    selecteditem = "";
                }
                else
                {
                    if (selecteditem.Length > 0)
                    {
                        constraint = "study_keyword.keywords = \"" + selecteditem.Replace("\"", "\"\"") + "\"";
                    }
                }

                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "KeywordsSticky", selecteditem, false);

                return constraint;
            }
        }

        /// <summary>
        /// ApplyPrefrences method for KeywordsControl implements ISimpleFinderItem.ApplyPreferences()
        /// and uses the FindValueInACombo method to locate the preference in the combo to restore the
        /// preferences that were saved at the logout.
        /// </summary>
        public void ApplyPreferences()
        {
            String value = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "KeywordsSticky", false, LR.GetString("LR_ANY_LOWER"));
            FinderView.FindValueInACombo(this.combo, value);
        }
    }
}
#endregion
