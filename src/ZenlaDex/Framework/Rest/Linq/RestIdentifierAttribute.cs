using System;

namespace ZenlaDex.Framework.Rest.Linq
{
  /// <summary>
  /// Marks the property holding an entity's id, and names the XML attribute it travels in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class RestIdentifierAttribute : Attribute
  {
    public RestIdentifierAttribute(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
  }
}
