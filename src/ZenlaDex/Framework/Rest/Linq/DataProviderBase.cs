using System;
using System.Xml;
using System.Xml.Linq;

namespace ZenlaDex.Framework.Rest.Linq
{
  /// <summary>
  /// A source of persistent objects kept behind REST resource URIs: reads documents, one entity or
  /// a list of entities, and creates, updates and deletes entities. ServerUrl is the server the
  /// URIs belong to.
  /// </summary>
  public abstract class DataProviderBase
  {
    public Uri ServerUrl { get; set; }

    /// <summary>
    /// Reads the document at location; etag carries the revision known and comes back as the one read.
    /// </summary>
    public abstract XmlDocument GetXmlDocument(string location, ref string etag);

    public abstract ILinqPersistentObject GetEntity(Uri entityUri, ref string eTag, Type objectType);

    public abstract XElement GetEntities(Uri entityUri, ref string eTag, Type objectType);

    public abstract void UpdateEntity(ILinqPersistentObject obj);

    public abstract void DeleteEntity(ILinqPersistentObject obj);

    /// <summary>
    /// Stores a new entity and returns its id.
    /// </summary>
    public abstract string CreateEntity(ILinqPersistentObject obj);
  }
}
