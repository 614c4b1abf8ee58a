/*
 * Holds connection settings that XmlSerializer maps to and from a connection element: location
 * URIs, credentials, retry, pool and cache settings, and a request hook used only at run time.
 */
using System;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;

namespace ZenlaDex.Data
{
  [XmlRoot("connection")]
  public class Connection
  {
    public delegate void CustomizeWebRequest(WebRequest request);

    [XmlArray("locations")]
    [XmlArrayItem("location", DataType="anyURI")]
    public List<Uri> Location { get; set; }
    
    [XmlAttribute("userid")]
    public string Userid { get; set; }
    
    [XmlAttribute("password")]
    public string Password { get; set; }
    
    [XmlAttribute("retry")]
    public int Retry { get; set; }
    
    [XmlAttribute("pool")]
    public int PooledConnections { get; set; }
    
    [XmlAttribute("poolName")]
    public string PoolName { get; set; }
    
    [XmlAttribute("cacheSize")]
    public int CacheSize{ get; set; }
    
    [XmlAttribute("disableXmlDiff")]
    public bool DisableXmlDiff { get; set; }

    /// <summary>
    /// Kept out of the XML because a delegate cannot be serialized, so it must be set in code after
    /// deserializing.
    /// </summary>
    [XmlIgnore]
    public CustomizeWebRequest RequestCustomizer { get; set; }

    [XmlIgnore]
    public bool IsLdap
    {
      // True when the first location's scheme is ldap or ldaps, or when PoolName is non-empty;
      // later locations are never inspected.
      get
      {
        bool isLdap = false;

        if (this.Location != null && this.Location.Count > 0)
        {
          if (this.Location[0].Scheme.Equals("ldap") || this.Location[0].Scheme.Equals("ldaps"))
          {
            isLdap = true;
          }
        }
        
        if (this.PoolName != null && this.PoolName.Length > 0)
        {
          isLdap = true;
        }

        return isLdap;
      }
    }
  }
}
