using System;

namespace ZenlaDex.Framework.Rest.Linq
{
  /// <summary>
  /// The REST paths of a persistent class, relative to the service's location: the path of one
  /// entity (its id is appended) and the path that lists them all (the entity path when none is
  /// given).
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class RestPathAttribute : Attribute
  {
    public RestPathAttribute(string path)
      : this(path, path)
    {
    }

    public RestPathAttribute(string path, string listPath)
    {
      Path = path;
      ListPath = listPath;
    }

    public string Path { get; private set; }

    public string ListPath { get; private set; }
  }
}
