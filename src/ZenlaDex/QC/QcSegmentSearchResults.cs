using System.Linq;
using ZenlaDex.ColumnSelector;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.QC {
    /// <summary>
    /// This class is just specific to a segment search.  We need to be able to multi-select, hence this needs
    /// to override the resultsWorklist.SelectedStudies in the base class.
    /// </summary>
    public class QcSegmentSearchResults : QcSearchResults {
        /// <summary>
        /// The only purpose of overriding this is to thunk the IWorkListItems in resultsWorklist.SelectedWorkListItems to
        /// PacsStudys, so that the segment fixup console can pass the list of studies selected to the fixup class (which needs)
        /// the concept of being a study).
        /// </summary>
        public System.Collections.Generic.List<PacsStudy> SelectedStudies {
            // Items that are not PacsStudy are dropped. Each read builds a new list.
            get {return resultsWorklist.SelectedWorkListItems.OfType<PacsStudy>().ToList();}
        }

        public QcSegmentSearchResults() {
            // Multi-select is enabled after the base constructor has built resultsWorklist.
            resultsWorklist.SingleSelect = false;
        }
    }  // Class def
}  // namespace
