/*
 * Fills patient and study details for a CD study and returns a bool.
 */
using ZenlaDex.Clinical.Data;
namespace ZenlaDex.Pacs.Framework
{
    public interface ICdDataBroker
    {
        bool GetDetailsForCdStudy(PacsStudy cdStudy, out Patient patientData, out StudyInfo studyData);
    }
}
