using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// The Simple Finder StatusControl displays an item which allows the user to search for worklist 
    /// items by "status".   
    /// </summary>
    public class StatusControl : FinderComboBox, ISimpleFinderItem
    {
                /// <summary>
        /// Constructor for StatusControl extends FinderComboBox and implements ISimpleFinderItem
        /// and sets the Status Control up with entries from the Language resources
        /// </summary>
        /// 
        public StatusControl()
            : base()
        {
            this.attribute = "study.status";

            this.label.Text = LR.GetString("LR_STATUS");
            this.combo.Sorted = false;
            this.combo.BeginUpdate();
            this.combo.Items.Clear();
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_ANY_LOWER"), ""));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_NEW_LOWER"), "N"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_TRAINEE_DICTATION_STARTED_LOWER"), "t"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_TRAINEE_DICTATED_LOWER"), "T"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_DICTATION_STARTED_LOWER"), "d"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_DICTATED_LOWER"), "D"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_REPORTED_LOWER"), "r"));
            this.combo.Items.Add(new ComboItem(LR.GetString("LR_APPROVED_LOWER"), "R"));
            this.combo.EndUpdate();
        }

        /// <summary>
        /// Constraint property for StatusControl returns a string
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
                        foreach (object entry in this.combo.Items)
                        {
                            ComboItem item = entry as ComboItem;
                            if (item != null && item.DisplayMember == selecteditem)
                            {
                                selecteditem = item.ValueMember;
                                break;
                            }
                        }
                        constraint = "study.status = \"" + selecteditem + "\"";
                    }
                }
                    
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "StatusSticky", selecteditem, false);

                return constraint;
            }
        }
       
        /// <summary>
        /// ApplyPrefrences method for StatusControl implements ISimpleFinderItem.ApplyPreferences()
        /// Even though most Simple Finder Items implement this method, the Status Control cannot use it
        /// the same way the others do because the logic of displaying the preference value is not the same.
        /// </summary>
        public void ApplyPreferences()
        {
            String value = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "StatusSticky", false, LR.GetString("LR_ANY_LOWER"));
            FinderView.FindStatusInACombo(this.combo, value);
        }
        
        /// <summary>
        /// StatusDatabaseValue property for StatusControl returns the ValueMember from the selected ComboItem.
        /// </summary>
        public string StatusDatabaseValue
        {
            get
            {
                return ((ComboItem)this.combo.SelectedItem).ValueMember.ToString();
            }
        }
    }
}
