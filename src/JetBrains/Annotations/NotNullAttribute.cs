using System;

// ReSharper disable once CheckNamespace
namespace JetBrains.Annotations {
  /// <summary>
  /// Indicates that the value of the marked element could never be <c>null</c>
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class NotNullAttribute : Attribute {}
}
