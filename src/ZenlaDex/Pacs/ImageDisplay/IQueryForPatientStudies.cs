/*
 * Internal contract that returns a patient's PACS studies as a list; one overload adds a force
 * flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ZenlaDex.Framework;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web;

namespace ZenlaDex.Pacs.ImageDisplay
{
	internal interface IQueryForPatientStudies
	{
        List<PacsStudy> GetPacsStudies(PatientIdentifier patientId);
        List<PacsStudy> GetPacsStudies(PatientIdentifier patientId, bool force);
    }
}
