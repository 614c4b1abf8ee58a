/*
 * Command that asks the enterprise study info service for one patient's studies at one location.
 * The base class takes the command key, progress handler, service, patient and location. This
 * class adds only the command name, the remote command type and the query.
 */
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
            // A remote location's command: the agent runs its system and remote commands.
            commandType = Enterprise.CommandType.REMOTE;
        }

        public override string CommandName
        {
            get {return "GetEnterpriseStudiesForPatientCommand";}
        }

        protected override StudyInfo[] QueryTheService()
        {
            // Sends the patient and location given to the constructor to the service and returns
            // the studies it finds.
            return this.StudyInfoService.GetStudiesForPatientFromLocation(this.PatientToQueryFor, this.Location);
        }
    }
}
