using System;
using System.Collections.Generic;
using System.Xml;
using ZenlaDex.Xml.Serialization;
using System.Xml.Serialization;

namespace ZenlaDex.Client.Core.Data
{
    /// <summary>
    /// Both reading and writing through XmlString use this same namespace, so the two must stay in
    /// step.
    /// </summary>
    [XmlRootAttribute(Namespace = "http://tempuri.org/StationCustomData.xsd")]
    public class StationCustomData
    {
        #region Constructors
        /// <summary>
        /// Both lists start empty rather than null, so Clear and serialization work on a new
        /// instance.
        /// </summary>
        public StationCustomData()
        {
            StationCustom = new List<StationCustomEntity>();
            AvailableComPorts = new List<ComPortEntity>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Clears the station custom entries and the available COM ports.
        /// </summary>
        public void Clear()
        {
            StationCustom.Clear();
            AvailableComPorts.Clear();
        }
        #endregion

        #region Custom getters and setters
        /// <summary>
        /// Gets or sets the XML string.
        /// </summary>
        /// <value>The XML string.</value>
        [XmlIgnore]
        public string XmlString
        {
            // Serializes this instance as indented XML in the class namespace, with no XML
            // declaration. XmlIgnore keeps this property out of that output.
            get
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                string savedFavouriteSearchXml = SerializationHelper.ToQualifiedXml(this, string.Empty, "http://tempuri.org/StationCustomData.xsd", settings);
                return savedFavouriteSearchXml;
            }
            // Parses the text into a temporary instance and takes both of its lists. When the
            // parse yields null, it throws and this instance is left as it was.
            set
            {
                StationCustomData deserializeCustomData = SerializationHelper.FromXml<StationCustomData>(value);

                if (deserializeCustomData == null)
                {
                    throw new InvalidOperationException("Tried to deserialize incompatible XML");
                }

                AvailableComPorts = deserializeCustomData.AvailableComPorts;
                StationCustom = deserializeCustomData.StationCustom;
            }
        }

        [XmlElement("StationCustom")]
        public List<StationCustomEntity> StationCustom { get; set; }
        [XmlElement("AvailableComPorts")]
        public List<ComPortEntity> AvailableComPorts { get; set; }
        #endregion
    }
}
