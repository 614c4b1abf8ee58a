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
    GlobalStudyIDs = 4
  }
}
