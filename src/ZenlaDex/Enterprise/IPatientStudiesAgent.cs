/*
 * Declares two bool-returning queries, one by patient and locations and one that re-runs commands,
 * each reporting to a loader.
 */
using System.Collections;

namespace ZenlaDex.Enterprise
{
    public interface IPatientStudiesAgent
    {
        bool GetStudiesForPatientFromLocations(Clinical.Data.Patient patient, IEnumerable locations, IStudyListLoader loader);
        bool ReQuerySources(ArrayList commands, IStudyListLoader loader);
    }
}
