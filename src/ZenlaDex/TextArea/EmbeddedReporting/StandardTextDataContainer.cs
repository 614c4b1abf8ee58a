/*
 * Groups the values needed to insert or edit standard text in a report into one mutable object
 * with no behaviour of its own, so callers can pass them around together.
 */
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    public class StandardTextDataContainer
    {
        public StandardReportEditMode StandardReportEditMode { get; set; }
        public StandardReport StandardReport { get; set; }
        public string Location { get; set; }
        public int ParentKey { get; set; }
        /// <summary>
        /// Null until a caller assigns a list, because no list is created here.
        /// </summary>
        public List<string> Codes { get; set; }
        public int StandardTextCurrentLanguageId { get; set; }
        public string StandardTextPrefix { get; set; }
        public string StandardTextSuffix { get; set; }
        public string NewSelectedText { get; set; }
    }
}
