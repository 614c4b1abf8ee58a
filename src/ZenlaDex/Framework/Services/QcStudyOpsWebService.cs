/*
 * Exposes study QC operations (merge, split, fix-up, routing and object queries) through
 * IQcStudyOpsWebService by forwarding each interface member to the matching StudyOpsWebService
 * method. The constructor binds the default login session and the configured service address, so
 * an instance is ready to call once built.
 */
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Wrapper around StudyOpsWebService which exposes its QC operations through IQcStudyOpsWebService.
    /// </summary>
    public class QcStudyOpsWebService : StudyOpsWebService, IQcStudyOpsWebService
    {
        /// <summary>
        /// The default login session is fetched once, when the object is built, and handed to the
        /// base proxy.
        /// </summary>
        public QcStudyOpsWebService()
            : base(LoginSessionManager.GetDefaultSession())
        {
            // The endpoint comes from the StudyOpsService entry in application configuration and
            // overwrites whatever Url the base constructor left.
            this.Url = ApplicationConfiguration.Current.GetUri("StudyOpsService").ToString();
        }

        //
        // Propated Members
        //

        List<NonDisplayableObjectElement> IQcStudyOpsWebService.GetUncloneableObjects(GlobalStudyId studyId)
        {
            // These members are explicit interface implementations, so they can be reached only
            // through an IQcStudyOpsWebService reference; each one calls the base method of the
            // same name with the same arguments and returns its result unchanged.
            return base.GetUncloneableObjects(studyId);
        }

        string IQcStudyOpsWebService.GetHisAeTitle(GlobalStudyId studyId)
        {
            return base.GetHisAeTitle(studyId);
        }

        GlobalStudyId IQcStudyOpsWebService.MergeStudies(GlobalStudyId[] studyUids, GlobalStudyId mergeStudyUid)
        {
            return base.MergeStudies(studyUids, mergeStudyUid);
        }

        FixUpStudyStatus IQcStudyOpsWebService.FixUpStudy(GlobalStudyId studyId, FixUpStudyParams fixupStudyParams)
        {
            return base.FixUpStudy(studyId, fixupStudyParams);
        }

        bool IQcStudyOpsWebService.RouteStudy(string studyUid)
        {
            return base.RouteStudy(studyUid);
        }

        NonDisplayableObjectElement[] IQcStudyOpsWebService.GetNonDisplayableObjects(GlobalStudyId studyId)
        {
            return base.GetNonDisplayableObjects(studyId);
        }

        FixUpStudyStatus IQcStudyOpsWebService.SplitSegment(GlobalStudyId studyId, SegmentSplitStudy[] sseriesUids)
        {
            return base.SplitSegment(studyId, sseriesUids);
        }

        FixUpStudyStatus IQcStudyOpsWebService.SplitStudy(GlobalStudyId studyId, SegmentSplitStudy studyInfo)
        {
            return base.SplitStudy(studyId, studyInfo);
        }

        FixUpStudyStatus IQcStudyOpsWebService.SplitStudyNoOrder(GlobalStudyId studyId, SegmentSplitStudyNoOrder studyInfo)
        {
            return base.SplitStudyNoOrder(studyId, studyInfo);
        }
    }
}
