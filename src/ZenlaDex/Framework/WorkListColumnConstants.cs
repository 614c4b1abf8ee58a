namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class containing constants associated with commonly used worklist columns
    /// </summary>
    public static class WorkListColumnConstants
    {
        /// <summary>
        /// Constant for the views column
        /// </summary>
        public const string ViewColumn = "View";

        /// <summary>
        /// Constant for the group column
        /// </summary>
        public const string GroupColumn = "Group";

        /// <summary>
        /// Constant for the rank column
        /// </summary>
        public const string RankColumn = "Rank";

        /// <summary>
        /// constant for the ordinal column
        /// </summary>
        public const string OrdinalColumn = "Ordinal";

        /// <summary>
        /// Constant for the sort order column, an alias for ordinal. Used by Access.
        /// </summary>
        public const string SortOrderColumn = "sort_order";

        /// <summary>
        /// constant for the signed off column
        /// </summary>
        public const string SignedOffColumn = "SignOff";

        /// <summary>
        /// constant for the priors column
        /// </summary>
        public const string PriorsColumn = "study.Relevancy";

        /// <summary>
        /// Constant for the lucky charms column
        /// </summary>
        public const string LuckyCharmsColumn = "LuckyCharms";

        /// <summary>
        /// Constant for the priority grouping ordinal column
        /// </summary>
        public const string PriorityGroupingOrdinalColumn = "PriorityGroupingOrdinal";

        /// <summary>
        /// Constant for the priority grouping rule column
        /// </summary>
        public const string PriorityGroupingRuleColumn = "client_fill_in.priority_grouping_rule";

        /// <summary>
        /// Constant containing the value which when present in a caption indicates that the column does not wish to be displayed
        /// </summary>
        public const string CaptionInvisible = "-1";
    }
}
