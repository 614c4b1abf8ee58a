using System.Linq;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Study info service that can retrieve studies from a specific location.
    /// </summary>
    public interface IEnterpriseStudyInfoService : IStudyInfoService
    {
        /// <summary>
        /// Gets studies for the given patient from the specified source.
        /// </summary>
        /// <param name="patient">The patient.</param>
        /// <param name="location">The location.</param>
        /// <returns></returns>
        StudyInfo[] GetStudiesForPatientFromLocation(Patient patient, GlobalAeId location);
    }
}
