using System;

namespace ZenlaDex.Framework.Rest.Linq
{
  /// <summary>
  /// Marks the property an entity read through a context gets that context in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class RestContextAttribute : Attribute
  {
    public RestContextAttribute(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
  }
}
