using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Get the studies on this system for a given patient. This query
	/// can be synchronous or asynchronous. If it is asynchronous then
	/// it will call back to run the delegates that have been supplied
	/// </summary>
	public class GetSystemStudiesForPatientCommand : PatientStudiesCommand
	{
		/// <summary>
		/// One location shared by every instance, built once in the static constructor and passed
		/// to the base class as the place to query.
		/// </summary>
		static readonly GlobalAeId systemLocation;
		static GetSystemStudiesForPatientCommand()
		{
			systemLocation = new GlobalAeId();
			// An AeRef of zero is the value this command uses to mean the studies held on this
			// system.
			systemLocation.AeRef = 0L;
		}

		/// <summary>
		/// Constructor for this command
		/// </summary>
		/// <param name="commandKey">The integer that identifies this command</param>
		/// <param name="progressHandler">The object that is informed of the command's
		/// progress</param>
		/// <param name="studyInfoService">The server object that handles retrieving
		/// study infos for patients</param>
		/// <param name="patient">The patient for which we seek a study,
		/// including the ID to look for</param>
		public GetSystemStudiesForPatientCommand(
			int commandKey,
			IPatientStudiesProgressHandler progressHandler,
			IEnterpriseStudyInfoService studyInfoService,
			Patient patient
			)
			: base(commandKey, progressHandler, studyInfoService, patient, systemLocation)
		{
			// Marks the command as local so it is handled apart from queries to other locations.
			commandType = CommandType.SYSTEM;
		}
		/// <summary>
		/// The name of this command
		/// </summary>
		public override string CommandName
		{
			get { return "GetSystemStudiesForPatientCommand"; }
		}
		/// <summary>
		/// Attempt to get the required studies synchronously.
		/// This method does not do any error handling
		/// </summary>
		/// <returns>Studys matching the given patient, or 
		/// an empty array, but not null</returns>
		protected override StudyInfo[] QueryTheService()
		{
			return StudyInfoService.GetStudiesForPatient(PatientToQueryFor);
		}
	}
}
