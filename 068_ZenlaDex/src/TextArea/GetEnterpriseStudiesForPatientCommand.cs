using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Enterprise;

namespace ZenlaDex.TextArea
{
    public class GetEnterpriseStudiesForPatientCommand : PatientStudiesCommand
    {
        public GetEnterpriseStudiesForPatientCommand(int commandKey, IPatientStudiesProgressHandler progressHandler,
            IEnterpriseStudyInfoService studyInfoService, Patient patient, GlobalAeId location)
            : base(commandKey, progressHandler, studyInfoService, patient, location)
        {
            // Marks this command as a query for the enterprise command handling in the base class.
            commandType = Enterprise.CommandType.QUERY;
        }

        public override string CommandName
        {
            get {return "GetEnterpriseStudiesForPatientCommand";}
        }

        /// <summary>
        /// Asks only the location given at construction, not every location the patient may have
        /// studies at.
        /// </summary>
        protected override StudyInfo[] QueryTheService()
        {
            return this.StudyInfoService.GetStudiesForPatientFromLocation(this.PatientToQueryFor, this.Location);
        }
    }
}
