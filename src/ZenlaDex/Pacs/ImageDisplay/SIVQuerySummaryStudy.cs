/*
 * Finds a patient's summary studies by querying the study cache with a constraint on patient id
 * and summary flag. Each study's description serves as its name. Both public methods run the query
 * again on every call, so they reflect the cache at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Answers the viewer's questions about a patient's summary studies (the studies that gather the patient's key
    /// images): their names, and the study behind a name.
    /// </summary>
    public class SIVQuerySummaryStudy : IQuerySummaryStudy
    {
        private List<PacsStudy> QuerySummaryStudies(string patient_id)
        {
            // Embedded quotes are doubled to keep the id inside the quoted literal, so ab"c
            // becomes "ab""c". A null id queries with an empty id.
            string constraint = "patient.patient_id = \"" + (patient_id ?? "").Replace("\"", "\"\"") + "\" AND study.is_summary_study = \"Y\"";
            return PacsStudyCache.GetInstance().GetPacsStudies(constraint, PacsStudy.StudyQueryAttributes);
        }

        private static string NameOf(PacsStudy study)
        {
            // A missing or non-string description gives "", so the name list never holds null.
            return study.ColumnData["study.study_description"] as string ?? "";
        }

        public ArrayList SummaryStudyNames(string patient_id)
        {
            ArrayList names = new ArrayList();
            foreach (PacsStudy study in QuerySummaryStudies(patient_id))
            {
                names.Add(NameOf(study));
            }
            return names;
        }

        public GlobalStudyId GlobalStudyId(string patient_id, string summary_study_name)
        {
            foreach (PacsStudy study in QuerySummaryStudies(patient_id))
            {
                // The first study whose name matches wins, and later studies with the same name
                // are never returned. An empty name matches studies that have no description, and
                // null comes back when nothing matches.
                if (NameOf(study) == summary_study_name)
                {
                    return study.GlobalStudyId;
                }
            }
            return null;
        }
    }
}
