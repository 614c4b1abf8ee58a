/*
 * Adapts the study information web service proxy it inherits to IAsyncEnterpriseStudyInfoService.
 * Every interface member is implemented explicitly and passes its arguments unchanged to the base
 * member of the same name. These members are therefore reached only through an interface
 * reference, while the base class members stay callable directly on the class. Each Begin call
 * returns an IAsyncResult that goes to the matching End call on the same instance to get the
 * result. GetStatus is the only synchronous operation the interface exposes.
 */
using System;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;

namespace ZenlaDex.Framework.Services
{
	public class AsyncEnterpriseStudyInfoService : EnterpriseStudyInfoService, IAsyncEnterpriseStudyInfoService
	{
        /// <summary>
        /// Binds the proxy to the default login session before the body runs, then points it at the
        /// address configured under StudyInfoService.
        /// </summary>
        public AsyncEnterpriseStudyInfoService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            Url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("StudyInfoService").ToString();
        }

		#region IAsyncEnterpriseStudyInfoService Members

		/// <summary>
		/// Passes callback and asyncState through, so the callback receives the IAsyncResult that
		/// EndGetStudiesForPatientFromLocation needs.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStudiesForPatientFromLocation(ZenlaDex.Clinical.Data.Patient patient, ZenlaDex.Pacs.Data.GlobalAeId serverAeId, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStudiesForPatientFromLocation(patient, serverAeId, callback, asyncState);
		}

		StudyInfo[] IAsyncEnterpriseStudyInfoService.EndGetStudiesForPatientFromLocation(IAsyncResult asyncResult)
		{
			return this.EndGetStudiesForPatientFromLocation(asyncResult);
		}

		/// <summary>
		/// Starts the base GetStudy call for studyId; the StudyInfo comes back only from
		/// EndGetStudy on this same instance.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStudy(ZenlaDex.Clinical.Data.IdType studyId, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStudy(studyId, callback, asyncState);
		}

		StudyInfo IAsyncEnterpriseStudyInfoService.EndGetStudy(IAsyncResult asyncResult)
		{
			return this.EndGetStudy(asyncResult);
		}

		/// <summary>
		/// The studyProperties array goes to the base call as given; the returned StudyInfo comes
		/// from EndGetStudyPartially.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStudyPartially(ZenlaDex.Clinical.Data.IdType studyId, ZenlaDex.Clinical.Data.StudyProperty[] studyProperties, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStudyPartially(studyId, studyProperties, callback, asyncState);
		}

		StudyInfo IAsyncEnterpriseStudyInfoService.EndGetStudyPartially(IAsyncResult asyncResult)
		{
			return this.EndGetStudyPartially(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStudiesForPatient(ZenlaDex.Clinical.Data.Patient patient, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStudiesForPatient(patient, callback, asyncState);
		}

		/// <summary>
		/// Returns whatever array the base End call returns; this class adds no copying or
		/// filtering.
		/// </summary>
		StudyInfo[] IAsyncEnterpriseStudyInfoService.EndGetStudiesForPatient(IAsyncResult asyncResult)
		{
			return this.EndGetStudiesForPatient(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStudiesForPatientPartially(ZenlaDex.Clinical.Data.Patient patient, ZenlaDex.Clinical.Data.StudyProperty[] studyProperties, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStudiesForPatientPartially(patient, studyProperties, callback, asyncState);
		}

		StudyInfo[] IAsyncEnterpriseStudyInfoService.EndGetStudiesForPatientPartially(IAsyncResult asyncResult)
		{
			return this.EndGetStudiesForPatientPartially(asyncResult);
		}

		/// <summary>
		/// Both currentStudyUid and patientFindCriteria go to the base call without any check in
		/// this class.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetRelevantStudies(string currentStudyUid, ZenlaDex.Clinical.Data.StudyInfo patientFindCriteria, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetRelevantStudies(currentStudyUid, patientFindCriteria, callback, asyncState);
		}

		StudyInfo[] IAsyncEnterpriseStudyInfoService.EndGetRelevantStudies(IAsyncResult asyncResult)
		{
			return this.EndGetRelevantStudies(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdateKeywords(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
			return this.BeginUpdateKeywords(study, callback, asyncState);
		}

		/// <summary>
		/// Returns nothing, but still takes the IAsyncResult from BeginUpdateKeywords, as every
		/// Begin/End pair in the asynchronous programming model does.
		/// </summary>
		void IAsyncEnterpriseStudyInfoService.EndUpdateKeywords(IAsyncResult asyncResult)
		{
			this.EndUpdateKeywords(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdatePacsStudyComments(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
			return this.BeginUpdatePacsStudyComments(study, callback, asyncState);
		}

		void IAsyncEnterpriseStudyInfoService.EndUpdatePacsStudyComments(IAsyncResult asyncResult)
		{
			this.EndUpdatePacsStudyComments(asyncResult);
		}

		/// <summary>
		/// The add, edit and delete comment operations each take both the study and the comment,
		/// and their End methods return a Comment array from the base call.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginAddPacsStudyComment(ZenlaDex.Clinical.Data.StudyInfo study, ZenlaDex.Clinical.Data.Comment comment, AsyncCallback callback, object asyncState)
		{
			return this.BeginAddPacsStudyComment(study, comment, callback, asyncState);
		}

		Comment[] IAsyncEnterpriseStudyInfoService.EndAddPacsStudyComment(IAsyncResult asyncResult)
		{
			return this.EndAddPacsStudyComment(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginEditPacsStudyComment(ZenlaDex.Clinical.Data.StudyInfo study, ZenlaDex.Clinical.Data.Comment comment, AsyncCallback callback, object asyncState)
		{
			return this.BeginEditPacsStudyComment(study, comment, callback, asyncState);
		}

		Comment[] IAsyncEnterpriseStudyInfoService.EndEditPacsStudyComment(IAsyncResult asyncResult)
		{
			return this.EndEditPacsStudyComment(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginDeletePacsStudyComment(ZenlaDex.Clinical.Data.StudyInfo study, ZenlaDex.Clinical.Data.Comment comment, AsyncCallback callback, object asyncState)
		{
			return this.BeginDeletePacsStudyComment(study, comment, callback, asyncState);
		}

		Comment[] IAsyncEnterpriseStudyInfoService.EndDeletePacsStudyComment(IAsyncResult asyncResult)
		{
			return this.EndDeletePacsStudyComment(asyncResult);
		}

		/// <summary>
		/// The performing physician and reading physician updates take only the study object, so
		/// whatever values are sent travel inside it.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdatePerformingPhysician(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
			return this.BeginUpdatePerformingPhysician(study, callback, asyncState);
		}

		void IAsyncEnterpriseStudyInfoService.EndUpdatePerformingPhysician(IAsyncResult asyncResult)
		{
			this.EndUpdatePerformingPhysician(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdatePhysicianReadingStudy(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
			return this.BeginUpdatePhysicianReadingStudy(study, callback, asyncState);
		}

		void IAsyncEnterpriseStudyInfoService.EndUpdatePhysicianReadingStudy(IAsyncResult asyncResult)
		{
			this.EndUpdatePhysicianReadingStudy(asyncResult);
		}

        /// <summary>
        /// No argument other than the study is passed, so the status that is sent travels inside
        /// the study object.
        /// </summary>
        IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdatePacsStudyStatus(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
            return this.BeginUpdatePacsStudyStatus(study, callback, asyncState);
		}

        void IAsyncEnterpriseStudyInfoService.EndUpdatePacsStudyStatus(IAsyncResult asyncResult)
		{
            this.EndUpdatePacsStudyStatus(asyncResult);
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginUpdateStudyProtection(ZenlaDex.Clinical.Data.StudyInfo study, AsyncCallback callback, object asyncState)
		{
			return this.BeginUpdateStudyProtection(study, callback, asyncState);
		}

		void IAsyncEnterpriseStudyInfoService.EndUpdateStudyProtection(IAsyncResult asyncResult)
		{
			this.EndUpdateStudyProtection(asyncResult);
		}

		/// <summary>
		/// Takes no arguments besides callback and state; EndGetAccessedApplicationServices yields
		/// an ApplicationServiceType array.
		/// </summary>
		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetAccessedApplicationServices(AsyncCallback callback, object asyncState)
		{
			return this.BeginGetAccessedApplicationServices(callback, asyncState);
		}

		ApplicationServiceType[] IAsyncEnterpriseStudyInfoService.EndGetAccessedApplicationServices(IAsyncResult asyncResult)
		{
			return this.EndGetAccessedApplicationServices(asyncResult);
		}

		/// <summary>
		/// Blocks the calling thread until the base GetStatus returns, unlike the Begin/End pair
		/// below for the same report.
		/// </summary>
		HealthCheckReport IAsyncEnterpriseStudyInfoService.GetStatus()
		{
			return this.GetStatus();
		}

		IAsyncResult IAsyncEnterpriseStudyInfoService.BeginGetStatus(AsyncCallback callback, object asyncState)
		{
			return this.BeginGetStatus(callback, asyncState);
		}

		HealthCheckReport IAsyncEnterpriseStudyInfoService.EndGetStatus(IAsyncResult asyncResult)
		{
			return this.EndGetStatus(asyncResult);
		}

		/// <summary>
		/// Through the interface, the address set in the constructor is read-only, while base.Url
		/// can still be changed on the class itself.
		/// </summary>
		string IAsyncEnterpriseStudyInfoService.Url
		{
			get { return base.Url; }
		}

		#endregion
	}
}
