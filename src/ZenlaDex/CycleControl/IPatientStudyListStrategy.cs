using System.Collections;
using System.Xml.Linq;

namespace ZenlaDex.CycleControl
{
    /// <summary>
    /// Turns an XML description of reader actions into patient study lists.
    /// </summary>
    public interface IPatientStudyListStrategy
    {
        /// <summary>
        /// This method builds comparing lists between exams based on the actions
        /// selected by the user. It parses XML that describes the actions to perform.
        /// </summary>
        /// <param name="patientXml">XML that describes the actions to perform.</param>
        /// <param name="allowDuplicatePatients">Whether we should allow multiple lists of the same patient.</param>
        /// <returns></returns>
        ArrayList GetPatientStudyLists(XContainer patientXml, bool allowDuplicatePatients);
    }
}
