// ReSharper disable once CheckNamespace
namespace JetBrains.Annotations {
  /// <summary>
  /// Specifies assertion type. If the assertion method argument satisfies the condition,
  /// then the execution continues. Otherwise, execution is assumed to be halted
  /// </summary>
  public enum AssertionConditionType {
    /// <summary>
    /// Marked parameter should be evaluated to not null value
    /// </summary>
    IS_NOT_NULL = 3,
  }
}
