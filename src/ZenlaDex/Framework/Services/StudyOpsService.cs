using System;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Data;
using System.Collections.Generic;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// ZenlaDex.Framework.Services StudyOpsService class.
    /// </summary>
    public class StudyOpsService :
        ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService,
        IStudyRetrieveService
    {
        public StudyOpsService()
            : base((LoginSessionManager.GetDefaultSession()))
        {
            // The base constructor receives the default login session, and then the URL is taken
            // from configuration, replacing the proxy's default address.
            this.Url = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("StudyOpsService").ToString();
        }

        /// <summary>
        /// Retrieve data for list of studies. Each row should be assigned row id.
        /// </summary>    
        /// <param name="studies">List of Studies</param>
        List<StudyRetrieveData> IStudyRetrieveService.RetrieveStudiesWithPriors(List<StudyRetrieveData> studies, string patientId)
        { return RetrieveStudiesWithPriors(studies, patientId); }
        /// <summary>
        /// The explicit interface members forward to the proxy's web methods, so callers reach the
        /// server only through IStudyRetrieveService.
        /// </summary>
        IAsyncResult IStudyRetrieveService.BeginRetrieveStudiesWithPriors(List<StudyRetrieveData> studies, string patientId, AsyncCallback callback, object state)
        { return BeginRetrieveStudiesWithPriors(studies, patientId, callback, state); }
        List<StudyRetrieveData> IStudyRetrieveService.EndRetrieveStudiesWithPriors(IAsyncResult asyncResult)
        { return EndRetrieveStudiesWithPriors(asyncResult); }

        /// <summary>
        /// Retrieve data for list of studies. Each row should be assigned row id.
        /// </summary>    
        /// <param name="studies">List of Studies</param>
        List<StudyRetrieveData> IStudyRetrieveService.RetrieveStudies(List<StudyRetrieveData> studies)
        {
            return RetrieveStudies(studies);
        }

        /// <summary>
        /// Call the server with new prepared studies.
        /// </summary>    
        /// <param name="studies">List of Studies</param>
        StudyPrepareData[] IStudyRetrieveService.PrepareStudies(StudyPrepareData[] studies)
        {
            return PrepareStudies(studies);
        }

    }
}
