/*
 * Pairs a tab name with the details page view shown in that tab. It also keeps the entry's node
 * item type in step with that view.
 */
namespace ZenlaDex.ConfigArea
{
    public class DetailsPageViewTabEntry
    {
        public NodeItemArgs.ENodeItemType NodeItemType
        {
            get
            {
                return nodeItemType;
            }

            // Pushes the new type into the current page view; with no view the value is only
            // stored. Assigning PageView later does not copy the stored type into the new view, so
            // set NodeItemType after PageView when both change.
            set
            {
                nodeItemType = value;
                if (pageView != null)
                    pageView.NodeItemType = nodeItemType;
            }
        }

        /// <summary>
        /// nodeItemType keeps its default value here and nothing is pushed into the view until
        /// NodeItemType is set.
        /// </summary>
        public DetailsPageViewTabEntry(string tabName, BaseConfigDetailsPageView pageView)
        {
            this.tabName = tabName;
            this.pageView = pageView;
        }

        private BaseConfigDetailsPageView pageView;
        private string tabName;
        private NodeItemArgs.ENodeItemType nodeItemType;

        public string TabName
        {
            get
            {
                return tabName;
            }
            set
            {
                tabName = value;
            }
        }

        public BaseConfigDetailsPageView PageView
        {
            get
            {
                return pageView;
            }
            set
            {
                pageView = value;
            }
        }
 }
}
