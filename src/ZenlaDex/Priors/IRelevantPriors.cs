/*
 * Declares a priors lookup. Given a study work list, an open action and a retrieve service, it
 * returns a list of studies directly and can raise OpenItems.
 */
using System.Collections.Generic;
using ZenlaDex.Framework.Services;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Priors
{
    public interface IRelevantPriors
    {
        List<PacsStudy> FetchRelevantPriorsAsync(List<PacsStudy> workList, WorkListItemOpenActions action, IStudyRetrieveService studyRetrieveService);

        event OpenItemsHandler OpenItems;
    }
}
