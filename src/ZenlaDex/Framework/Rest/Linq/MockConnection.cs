/*
 * Serves canned data in place of a real connection: GetEntity hands back the object passed to
 * CreateMockData, GetEntities loads XML from fixed local files chosen by type, GetXmlDocument
 * returns null, and create, update and delete throw NotImplementedException.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace ZenlaDex.Framework.Rest.Linq
{
  public class MockConnection : DataProviderBase
  {
    public ILinqPersistentObject TestData { get; private set; }

    /// <summary>
    /// Protected, so outside code gets instances through CreateMockData.
    /// </summary>
    protected MockConnection()
    {
    }

    #region Methods (7)

    // Public Methods (6) 

    public static MockConnection CreateMockData(ILinqPersistentObject data)
    {
      return new MockConnection { TestData = data, ServerUrl = new Uri("asdf", UriKind.Relative) };
    }

    public override XmlDocument GetXmlDocument(string location, ref string etag)
    {
      return null;
    }
    /// <summary>
    /// Whatever eTag arrives, it leaves as "123", and the same TestData object returns for every
    /// URI and type.
    /// </summary>
    public override ILinqPersistentObject GetEntity(Uri entityUri, ref string eTag, Type objectType)
    {
      if(eTag != "123")
        eTag = "123";
      return TestData;
    }

    public override XElement GetEntities(Uri entityUri, ref string eTag, Type objectType)
    {
      // Only the simple type Name is checked: "Profile" loads the profiles file, any other type
      // the license file.
      if (objectType.Name == "Profile")
        return XElement.Load(@"D:\Profiles\jdoe\My Documents\Visual Studio 2008\Projects\LinqToRest\UnitTests\TestData\ProfilesData.xml");
      else
        return XElement.Load(@"D:\Profiles\jdoe\My Documents\Visual Studio 2008\Projects\LinqToRest\UnitTests\TestData\LicenseData.xml");
    }

    public override void UpdateEntity(ILinqPersistentObject obj)
    {
      throw new NotImplementedException("UpdateEntity is not yet implemented for MockConnection");
    }

    public override void DeleteEntity(ILinqPersistentObject obj)
    {
      throw new NotImplementedException("DeleteEntity is not yet implemented for MockConnection");
    }

    public override string CreateEntity(ILinqPersistentObject obj)
    {
      throw new NotImplementedException("CreateEntity is not yet implemented for MockConnection");
    }

    #endregion Methods
  }
}
