namespace ZenlaDex.Client.Core.Data
{
  /// <summary>
  /// Selects which items a worklist request returns.
  /// </summary>
  public enum GetWorklistFlags
  {
    /// <summary>
    /// Explicit values because the flag is stored as AutoCycleFlag and may be serialised.
    /// </summary>
    AllItems = 0,
    AllSelected = 1,
    PassedPriorityGroupingRules = 2,
    PassedPriorityGroupingRulesIncludeNonGrouped = 3,
    GlobalStudyIDs = 4,
    /// <summary>
    /// The items the priority grouping rules pass, in the order of the rules' priority or of
    /// their ordinals.
    /// </summary>
    PriorityGroupingRulePriorityFunction = 5,
    PriorityGroupingRuleOrdinalFunction = 6,
  }
}
