/*
 * Holds the controller's shared state: the view, the model, the Edit-mode tables, the remembered
 * search location and the query flags used by the other partial file.
 */
using ZenlaDex.AdvancedSearch;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;
namespace ZenlaDex.AdvancedSearch
{
    public partial class AdvancedSearchController : WorkListContentController, IAdvancedSearchController
    {
        private string queryConstraint;
        private bool waitForQueryCompletion;
        private System.Collections.ArrayList teachingFileColumns;
        private EmergencyAccessForm emergForm;
        private AdvancedSearchView advancedSearchView;
        private AdvancedSearchModel advancedSearchModel;
        private long oldSearchLocation;
        /// <summary>
        /// Both tables stay empty outside Edit mode and are keyed by SearchTypes.
        /// </summary>
        private System.Collections.Hashtable worklistEditConstraints;
        private System.Collections.Hashtable worklistEditColumns;

        /// <summary>
        /// Keeps the view's mode in step while a view exists.
        /// </summary>
        public WorklistModes Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                if (advancedSearchView != null)
                {
                    advancedSearchView.Mode = mode;
                }
            }
        }


        /// <summary>
        /// Set on every query, including blank ones, and reused by RefreshQuery.
        /// </summary>
        public string LastQuery
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to advancedSearchView_Query by RefreshQuery.
        /// </summary>
        public bool WaitForQueryCompletion
        {
            get { return waitForQueryCompletion; }
            set { waitForQueryCompletion = value; }
        }
    }
}
