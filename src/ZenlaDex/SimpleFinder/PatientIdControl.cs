/*
 * Turns the patient ID typed in the text box into a query condition on patient.patient_id and
 * records that text as a sticky preference. Reading Constraint rebuilds the condition each time
 * and also sets the meetsConstraints flag, which MeetsConstraints reads back. ApplyPreferences
 * restores the stored text into the box.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.SimpleFinder
{
    public class PatientIdControl : FinderTextBox, ISimpleFinderItem
    {
        private bool addWildCard = false;
        // adds an implicit wildcard after any non-blank search string (site setting)
        public bool AddWildCard
        {
            get { return this.addWildCard; }
            set { this.addWildCard = value; }
        }

        protected bool meetsConstraints = false;
        public bool MeetsConstraints
        {
            get 
            {
                // Reset first, so blank or wildcard text reports false; only an exact match sets
                // it true inside Constraint.
                this.meetsConstraints = false;
                string constraint = this.Constraint; //this method sets the meetsConstraints field
                return this.meetsConstraints; 
            }
            set { this.meetsConstraints = value; }
        }

        public PatientIdControl()
        {
            this.label.Text = LR.GetString("LR_PATIENT_ID");
            this.attribute = "patient.patient_id";
        }

        #region ISimpleFinderItem Members
        public string Constraint
        {
            get
            {
                string tmpConstraint = "";
                string theText = this.textBox.Text.Trim();
                if (theText.Length > 0)
                {
                    // With AddWildCard on, "AB1" becomes "AB1*", then "AB1%", and so takes the
                    // LIKE branch.
                    if (this.addWildCard && !theText.EndsWith("*"))
                        theText += "*";

                    theText = theText.Replace("*", "%");
                    // Doubling quotes keeps the value inside the quoted literal, so 12"3 becomes
                    // 12""3.
                    theText = theText.Replace("\"", "\"\"");

                    if(!caseSensitive)
                        theText = theText.ToUpper();

                    if (theText.IndexOf("%") >= 0)
                        tmpConstraint = "patient.patient_id LIKE \"" + theText + "\"";
                    else
                    {
                        tmpConstraint = "patient.patient_id = \"" + theText + "\"";
                        this.meetsConstraints = true;
                    }
                }

                // Runs on every read, MeetsConstraints included, and stores the raw untrimmed text
                // even when blank.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "PatientIdSticky", this.textBox.Text, false);

                return tmpConstraint;
            }
        }

        public void ApplyPreferences()
        {
            this.textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "PatientIdSticky", false, "");
        }
        #endregion 	
    }
}
