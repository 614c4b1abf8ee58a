/*
 * Requests retrieval or preparation of studies, optionally with prior studies chosen by relevancy
 * rules. Only the with-priors retrieval has an asynchronous Begin/End pair.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using ZenlaDex.Pacs.Data;
using System.Collections.Generic;


namespace ZenlaDex.Framework.Services
{
    public interface IStudyRetrieveService
    {
        List<StudyRetrieveData> RetrieveStudiesWithPriors(List<StudyRetrieveData> studyRetrieveData, string relevancyRules);

        IAsyncResult BeginRetrieveStudiesWithPriors(List<StudyRetrieveData> dataList, string relevancyRules, AsyncCallback retrieveStudiesWithPriorsCallback, Object asyncState);

        /// <summary>
        /// Pass the IAsyncResult from BeginRetrieveStudiesWithPriors to get the resulting list.
        /// </summary>
        List<StudyRetrieveData> EndRetrieveStudiesWithPriors(IAsyncResult result);

        List<StudyRetrieveData> RetrieveStudies(List<StudyRetrieveData> studiesToRetrieve);

        StudyPrepareData[] PrepareStudies(StudyPrepareData[] toArray);
    }
}
