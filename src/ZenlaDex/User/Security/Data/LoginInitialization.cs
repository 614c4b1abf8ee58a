/*
 * Holds the login data that is exchanged as XML: a message, the domain list, service URLs,
 * certificate data, the version, the role-switching flag and the current time. The time is written
 * as a tick count attribute.
 */
namespace ZenlaDex.User.Security.Data
{
  using System;
  using System.Xml.Serialization;

  public class LoginInitialization
  {
    public string LoginMessage { get; set; }

    /// <summary>
    /// Serializes as a Domains element with one Domain child per string.
    /// </summary>
    [XmlArray("Domains")]
    [XmlArrayItem("Domain", typeof(string))]
    public string[] Domains { get; set; }

    [XmlElement(IsNullable = true)]
    public Service[] EnterpriseUrls { get; set; }

    /// <summary>
    /// Excluded from XML; CurrentTimeTicks carries the value, and the DateTime Kind is lost because
    /// ticks are rebuilt as Unspecified.
    /// </summary>
    [XmlIgnore]
    public DateTime CurrentTime
    {
      get { return new DateTime(CurrentTimeTicks); }
      set { CurrentTimeTicks = value.Ticks; }
    }
    [XmlAttribute]
    public long CurrentTimeTicks { get; set; }

    #region Licensing check

    [XmlElement(IsNullable = true)]
    public CertificateData[] CertificateData { get; set; }

    [XmlElement("FriendlyName")]
    public string FriendlyName { get; set; }

    #endregion

    /// <summary>
    /// The version of the software.
    /// </summary>
    [XmlElement("SoftwareVersion")]
    public string SoftwareVersion { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether role switching is enabled.
    /// </summary>
    [XmlElement("IsRoleSwitchingEnabled")]
    public bool IsRoleSwitchingEnabled { get; set; }

  }

}
