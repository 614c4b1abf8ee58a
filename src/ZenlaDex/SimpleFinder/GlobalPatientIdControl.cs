/*
 * Builds a query condition on patient.global_patient_id from the trimmed text box text and saves
 * the raw text as a sticky preference, which ApplyPreferences restores. Reading Constraint turns *
 * into %, upper-cases unless caseSensitive is set, and doubles quotes. It then picks LIKE when a %
 * is present and equality otherwise. Only the equality case sets meetsConstraints, and
 * MeetsConstraints recomputes that flag by reading Constraint. Unlike the accession number
 * control, no implicit wildcard is added.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.SimpleFinder
{
    public class GlobalPatientIdControl : FinderTextBox, ISimpleFinderItem
    {
        protected bool meetsConstraints = false;
        public bool MeetsConstraints
        {
            get 
            {
                // Cleared first because Constraint only sets the flag to true, never back to
                // false.
                this.meetsConstraints = false;
                string constraint = this.Constraint; //this method sets the meetsConstraints field
            return this.meetsConstraints; 
            }
            set { this.meetsConstraints = value; }
        }

        public GlobalPatientIdControl()
	    {
            this.label.Text = LR.GetString("LR_GLOBAL_PATIENT_ID");
            this.attribute = "patient.global_patient_id";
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
                    // For example, "ab*" becomes "ab%" and then "AB%", giving a LIKE clause; "ab"
                    // gives an equality match on "AB".
                    theText = theText.Replace("*", "%");

                    if(!caseSensitive)
                        theText = theText.ToUpper();

                    theText = theText.Replace("\"", "\"\"");

                    if (theText.IndexOf("%") >= 0)
                        tmpConstraint = "patient.global_patient_id LIKE \"" + theText + "\"";
                    else
                    {
                        tmpConstraint = "patient.global_patient_id = \"" + theText + "\"";
                        this.meetsConstraints = true;
                    }
                }

                // The untrimmed text is written on every read, including empty text.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "GlobalPatientIdSticky", this.textBox.Text, false);
                                
                return tmpConstraint;
            }
        }

        public void ApplyPreferences()
        {
            this.textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "GlobalPatientIdSticky", false, "");
        }
        #endregion 	
    }
}
