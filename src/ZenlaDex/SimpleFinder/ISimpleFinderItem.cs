namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// A search criterion of the simple finder: it gives its part of the query constraint and keeps its sticky value.
  /// </summary>
  public interface ISimpleFinderItem : IDragFinderItem
  {
    string Constraint { get; }
    bool IsConstraintValid { get; }
    string AttributeIdentifier { get; set; }
    string Text { get; }
    bool CaseSensitive { get; set; }

    void ApplyPreferences();
  }
}
