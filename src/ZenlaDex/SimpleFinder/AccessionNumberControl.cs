/*
 * Builds a query condition on study.accession_number from the trimmed text box text and saves the
 * raw text as a sticky user preference, which ApplyPreferences later puts back in the box. Reading
 * Constraint turns * into %, doubles double quotes and upper-cases the text unless caseSensitive
 * is set. Any % gives a LIKE clause; otherwise it gives an equality clause and sets
 * meetsConstraints. MeetsConstraints recomputes that flag by reading Constraint, so it also writes
 * the preference.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;



namespace ZenlaDex.SimpleFinder
{
    public class AccessionNumberControl : FinderTextBox, ISimpleFinderItem
    {
        /// <summary>
        /// When true, Constraint appends * to non-empty text that does not already end in one; it
        /// can only be set, not read.
        /// </summary>
        private bool implicitWildCard = false;
        // allows the calling application to set an implicit wildcard after any non-blank search string
        public bool ImplicitWildCard
        {
            set { this.implicitWildCard = value; }
        }

        protected bool meetsConstraints = false;

        public bool MeetsConstraints
        {
            get 
            {
                // Constraint only ever sets the flag to true, so it is cleared here first;
                // otherwise a true left over from an earlier exact match would survive a later
                // wildcard search.
                this.meetsConstraints = false;
                string constraint = this.Constraint; //this method sets the meetsConstraints field
                return this.meetsConstraints; 
            }
            set { this.meetsConstraints = value; }
        }

        public AccessionNumberControl()
        {
            this.label.Text = LR.GetString("LR_ACC_NUMBER");
            this.attribute = "study.accession_number";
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
                    // With the implicit wildcard on, "A12" becomes "A12*", then "A12%", which
                    // takes the LIKE branch below.
                    if (this.implicitWildCard && !theText.EndsWith("*"))
                        theText += "*";

                    theText = theText.Replace("*", "%");
                    // Doubling embedded quotes keeps the text inside the quoted literal built
                    // below.
                    theText = theText.Replace("\"", "\"\"");

                    if(!caseSensitive)
                        theText = theText.ToUpper();

                    // A % typed directly by the user also selects LIKE, since the check runs after
                    // conversion.
                    if (theText.IndexOf("%") >= 0)
                        tmpConstraint = "study.accession_number LIKE \"" + theText + "\"";
                    else
                    {
                        tmpConstraint = "study.accession_number = \"" + theText + "\"";
                        this.meetsConstraints = true;
                    }
                }

                // The untrimmed text is stored even when empty, so clearing the box also clears
                // the sticky value; this runs on every read of Constraint.
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "AccessionNumberSticky", this.textBox.Text, false);

                return tmpConstraint;
            }
        }

        public void ApplyPreferences()
        {
            this.textBox.Text = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "AccessionNumberSticky", false, "");
        }
        #endregion 	
    }
}
