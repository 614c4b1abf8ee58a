using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System;
using System.Windows.Forms;

namespace ZenlaDex.SimpleFinder
{
    /// <summary>
    /// The Simple Finder PatientNameControl displays an item which allows the user to search for worklist 
    /// items by patient_name.   
    /// </summary>
    public class PatientNameControl : FinderTextBox, ISimpleFinderItem
    {
        #region members
        protected bool meetsConstraints = false;
        #endregion

        #region constructor/dispose

        /// <summary>
        /// Constructor for PatientNameControl extends FinderTextBox and implements ISimpleFinderItem
        /// and sets up the label and the attribute of the PatientNameControl.
        /// </summary>
        
        public PatientNameControl()
            : base()
        {
            this.label.Text = LR.GetString("LR_LAST_FIRST_NAME");
            this.attribute = "patient.patient_name";
        }
        #endregion
        #region properties

        public bool MeetsConstraints
        {
            get
            {
                this.meetsConstraints = false;
                string ignore = this.Constraint;
                return this.meetsConstraints;
            }

            set
            {
                this.meetsConstraints = value;
            }
        }

        /// <summary>
        /// Constraint property for PatientNameControl returns a string
        /// to be used for building the simple finder query.
        /// </summary>
        public string Constraint
        {
            get
            {
                string constraint = "";
                string edittext = this.textBox.Text.Trim();
                
                if (edittext.Length > 0)
                {
                    // make sure it ends with a '*'
                    if (!edittext.EndsWith("*"))
                    {
                        edittext += "*";
                    }
                    // replace star with SQL wildcard
                    edittext = edittext.Replace("*", "%");
                    //if there's a comma, replace it with the delimiter
                    edittext = edittext.Replace(", ", "^");
                    edittext = edittext.Replace(",", "^");

                    //turn it into all upper case for a case insensitive search of the db
                    if (!caseSensitive)
                    {
                        edittext = edittext.ToUpper();
                    }
                    constraint = "patient.patient_name LIKE \"" + edittext.Replace("\"", "\"\"") + "\"";
                    string counttextwildcards = edittext.Replace("%", "");
                    counttextwildcards = counttextwildcards.Replace("?", "");
                    if (counttextwildcards.Length >= 3)
                    {
                        //this is fine, we'll allow this
                        this.meetsConstraints = true;
                    }

                }
                
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PatientNameSticky", this.textBox.Text, false);
                return constraint;
            }
        }

        /// <summary>
        /// ApplyPrefrences method for PatientNameControl implements ISimpleFinderItem.ApplyPreferences()
        /// and sets the Text of the TextBox to the value from UserPreferences
        /// </summary>
        
        public void ApplyPreferences()
        {
            this.textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "PatientNameSticky", false, "");
        }
        #endregion
    }
}
