/*
 * Study quality-control operations addressed mostly by GlobalStudyId: merging, splitting, fix-ups,
 * routing and lookups of objects that cannot be cloned or displayed. The interface is disposable,
 * so callers release it after use.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    public interface IQcStudyOpsWebService : IDisposable
    {
        List<NonDisplayableObjectElement> GetUncloneableObjects(GlobalStudyId gsid);

        string GetHisAeTitle(GlobalStudyId gsid);

        /// <summary>
        /// Merges the studies in mergeFrom into mergeTo and returns a GlobalStudyId for the result.
        /// </summary>
        GlobalStudyId MergeStudies(GlobalStudyId[] mergeFrom, GlobalStudyId mergeTo);

        FixUpStudyStatus FixUpStudy(GlobalStudyId studyID, FixUpStudyParams fixupParams);

        bool RouteStudy(string studyUID);

        NonDisplayableObjectElement[] GetNonDisplayableObjects(GlobalStudyId gsid);

        /// <summary>
        /// SplitSegment takes an array of new studies, while SplitStudy and SplitStudyNoOrder each
        /// take one.
        /// </summary>
        FixUpStudyStatus SplitSegment(GlobalStudyId studyID, SegmentSplitStudy[] newStudies);

        FixUpStudyStatus SplitStudy(GlobalStudyId studyID, SegmentSplitStudy newStudy);

        FixUpStudyStatus SplitStudyNoOrder(GlobalStudyId studyID, SegmentSplitStudyNoOrder newStudy);
    }
}
