/*
 * Carries a full list of PacsStudy items and an optional selected subset for the
 * SyncReportingListToPacs event. Both lists are held by reference and can be replaced through
 * their setters.
 */
using System.Collections.Generic;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework {
    public class SyncReportingListToPacsEventArgs : ApplicationEventArgs {
        /// <summary>
        /// With one list, SelectedWorkListItemList keeps the empty list from its field initializer,
        /// so it is not null.
        /// </summary>
        public SyncReportingListToPacsEventArgs(List<PacsStudy> workListItemList)
            : base("SyncReportingListToPacs") {
            this.workListItemList = workListItemList;
        }

        public SyncReportingListToPacsEventArgs(List<PacsStudy> workListItemList, List<PacsStudy> selectedWorkListItemList)
            : base("SyncReportingListToPacs") {
            this.workListItemList = workListItemList;
            this.selectedWorkListItemList = selectedWorkListItemList;
        }

        /// <summary>
        /// These initializers run before either constructor body, and a null argument then
        /// overwrites them with null.
        /// </summary>
        List<PacsStudy> workListItemList = new List<PacsStudy>();
        List<PacsStudy> selectedWorkListItemList = new List<PacsStudy>();

        /// <summary>
        /// Gets the array list of workList items 
        /// </summary>
        public List<PacsStudy> WorkListItemList {
            get { return workListItemList; }
            set { workListItemList = value; }
        }

        /// <summary>
        /// Gets the array list of selected workList items 
        /// </summary>
        public List<PacsStudy> SelectedWorkListItemList {
            get { return selectedWorkListItemList; }
            set { selectedWorkListItemList = value; }
        }
    }
}
