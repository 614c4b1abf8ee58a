/*
 * Groups a study retrieve service, a list of studies, a relevant-priors callback and an open
 * action into one object with settable properties.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    class PriorsBaggage
    {
        public IStudyRetrieveService Service { get; set; }
        public List<PacsStudy> Studies { get; set; }
        public PacsStudy.RelevantPriorsCallbackDelegate Callback { get; set; }
        public WorkListItemOpenActions Action { get; set; }

    }
}
