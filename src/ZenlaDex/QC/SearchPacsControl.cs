/*
 * Turns the search fields into a query constraint string and hands it to whoever subscribes to
 * OnSearchPacs. Each filled field adds one clause: days, patient name, patient ID, modality and
 * accession number, in that order, with " AND " between clauses. A search that has a numeric days
 * value is also recorded as a recent search of days plus modality. Recent searches are loaded from
 * user preferences in ApplyRecentSearches and saved back under the same keys in ShutDown. Clicking
 * a recent search puts its values back into the fields and runs the search again.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using log4net;

using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.WorkList;

namespace ZenlaDex.QC
{
    /// <summary>
    /// Reuses the RIS search form's fields and recent-search list, but the constraint it builds
    /// uses study and patient column names.
    /// </summary>
    public class SearchPacsControl : SearchRisControl
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.QC.SearchPacsControl");

        /// <summary>
        /// Listeners receive the finished constraint text, not the individual field values.
        /// </summary>
        public delegate void SearchPacs(Object sender, string constraint);
        public event SearchPacs OnSearchPacs;

        public SearchPacsControl() : base()
        {
        }

        public override bool Initialize()
        {
            return base.Initialize();
        }

        protected override void ApplyRecentSearches()
        {
            // Uses the same preference section and key that ShutDown writes, so searches saved in
            // one session are restored in the next.
            System.Xml.XmlElement urecent = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "QcRecentPacsSearches", false);
            if (urecent != null)
            {
                ArrayList recentSearchArray = new ArrayList();
                // The result replaces the empty list, and the null check below covers a result of
                // null.
                recentSearchArray = recentSearches.Deserialize(urecent.InnerText);
                if (recentSearchArray != null)
                {
                    foreach (RecentSearch r in recentSearchArray)
                    {
                        AddRecentSearch(r.WithinLast, r.Modality);
                    }
                }
            }
        }

        public override void ShutDown()
        {
            // Clears every subscriber, so a search started after shutdown reaches no handler.
            this.OnSearchPacs = null;

            if (recentSearches != null)
            {
                // Serializes the list before ShutDown and Dispose are called on it, so the saved
                // text reflects the live list.
                string recents = recentSearches.Serialize();
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "QcRecentPacsSearches", recents, false);
                this.recentSearches.ShutDown();
                this.recentSearches.Dispose();
            }
        }

        // Removes double quotes so that a value cannot end its quoted literal in the constraint.
        private static string RemoveQuotes(string value)
        {
            return value.Replace("\"", "");
        }

        protected override void searchButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            StringBuilder constraint = new StringBuilder();

            // Within Last
            int withinDays;
            // Text that does not parse as an integer, such as "abc", adds no date clause. For
            // example, "7" produces study.study_date = "LAST^7^DAYS".
            if (daysCombo.Text.Trim().Length > 0 && int.TryParse(daysCombo.Text.Trim(), out withinDays))
            {
                // The days text is embedded only when it parses as a number.
                constraint.Append("study.study_date = \"LAST^" + RemoveQuotes(daysCombo.Text.Trim()) + "^DAYS\"");
            }

            // First Name
            string firstName = patientNameText.Text.Trim().Replace('*', '%');
            // A '*' typed by the user becomes '%', and a '%' is appended when the value does not
            // already end with one. For example, "Smith, J" becomes "Smith, J%", then "Smith^J%",
            // and is matched with LIKE.
            if (firstName.Length > 0)
            {
                if (firstName.EndsWith("%") == false)
                    firstName = firstName + "%";

                if (constraint.Length > 0)
                {
                    constraint.Append(" AND ");
                }
                // convert commas to the name component separator
                firstName = firstName.Replace(", ", "^");
                firstName = firstName.Replace(",", "^");
                if (firstName.IndexOf("%") > -1)
                    constraint.Append("patient.patient_name LIKE \"" + RemoveQuotes(firstName) + "\"");
                else
                    constraint.Append("patient.patient_name = \"" + RemoveQuotes(firstName) + "\"");
            }

            // ID
            // Note that query uses a wildcard match if finds an * (translates to %).
            string pid = patientIdText.Text.Trim().Replace('*', '%');
            if (pid.Length > 0)
            {
                if (pid.EndsWith("%") == false)
                    pid = pid + "%";

                if (constraint.Length > 0)
                {
                    constraint.Append(" AND ");
                }
                if (pid.IndexOf("%") > -1)
                    constraint.Append("patient.patient_id LIKE \"" + RemoveQuotes(pid) + "\"");
                else
                    constraint.Append("patient.patient_id = \"" + RemoveQuotes(pid) + "\"");
            }

            // Modality
            string modality = modalityCombo.Text.Trim();
            // The localized "any" entry means no modality filter, so no clause is added for it.
            if (modality.Length > 0 && modality != LR.GetString("LR_ANY"))
            {
                if (constraint.Length > 0)
                {
                    constraint.Append(" AND ");
                }
                constraint.Append("study.modality = \"" + RemoveQuotes(modality) + "\"");
            }

            // Accession number
            // Note that query uses a wildcard match if finds an * (translates to %).
            string accNum = accessionNumberText.Text.Trim().Replace('*', '%');
            if (accNum.Length > 0)
            {
                if (accNum.EndsWith("%") == false)
                    accNum = accNum + "%";

                if (constraint.Length > 0)
                {
                    constraint.Append(" AND ");
                }
                if (accNum.IndexOf("%") > -1)
                    constraint.Append("study.accession_number LIKE \"" + RemoveQuotes(accNum) + "\"");
                else
                    constraint.Append("study.accession_number = \"" + RemoveQuotes(accNum) + "\"");
            }

            // Records the search only when the days text converts to a whole number. The -1
            // starting value stays in place on a conversion failure, and the check below also
            // skips any negative number typed in.
            if (daysCombo.Text.Length > 0)
            {
                int days = -1;
                try
                {
                    string daysStr = daysCombo.Text.Trim();
                    if (daysStr.Length > 0)
                    {
                        days = Convert.ToInt32(daysStr);
                    }
                }
                catch (Exception)
                {
                    // ignore exception - no days
                }

                if (days > -1)
                {
                    // The modality is recorded even when it is empty or the "any" entry.
                    AddRecentSearch(days, modality);
                }
            }

            SetStickyValues();

            // Make the query
            log.Debug("searchButton_Click(): querying pacs: " + constraint.ToString());
            // The event is null when no handler is attached or after ShutDown. In that case the
            // constraint is only logged.
            if (OnSearchPacs != null)
                OnSearchPacs(this, constraint.ToString());


            this.Cursor = Cursors.Default;
        }


        protected override void AddRecentSearch(int withinLast, string modality)
        {
            recentSearches.AddRecentSearch(withinLast, modality);
        }

        /// <summary>
        /// Sets the modality and days first, so that the search that follows builds its date and
        /// modality clauses from them. The name, ID and accession fields keep whatever text they
        /// already hold.
        /// </summary>
        protected override void recentSearches_RecentSearchClicked(object sender, RecentSearch search)
        {
            SelectModality(search.Modality);
            daysCombo.Text = search.WithinLast.ToString();

            // Make the query
            searchButton_Click(sender, null);
        }
    }

}
