using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.Client.Core.Data
{
   /// <summary>
   ///  This class holds the station configuration data, serialised as XML.
   /// </summary>
   [XmlRoot( Namespace = "http://tempuri.org/StationConfig.xsd" )]
   public class StationConfig
   {
      #region ReadXml Methode
      /// <summary>
      /// Serialised as one repeated StationConfigData element per entry with no wrapping element,
      /// so entries appear directly under the root.
      /// </summary>
      [XmlElement( "StationConfigData" )]
      public List< StationConfigEntity > StationConfigData
      {
         // The setter is public so XmlSerializer can replace the list, and the XmlString setter
         // replaces it too, so callers must not keep a reference to the old list.
         get;
         set;
      }

      #endregion

      #region Constructor
      /// <summary>
      /// The list starts empty rather than null, so Clear and callers can use it before any XML is
      /// loaded.
      /// </summary>
      public StationConfig()
      {
         this.StationConfigData = new List< StationConfigEntity >();
      }
      #endregion

      #region Xml Methods
      /// <summary>
      /// the string representation of the resultset xml
      /// </summary>
      [XmlIgnore]
      public string XmlString
      {
         get
         {
            // The output is indented and has no XML declaration, so the string can be embedded
            // inside another XML document or stored as a plain text value.
            var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            // The empty prefix puts the root element in the default namespace, and it must match
            // the XmlRoot namespace or the XmlString setter will not read the text back.
            return SerializationHelper.ToQualifiedXml( this, string.Empty, "http://tempuri.org/StationConfig.xsd", settings );
         }
         // Only StationConfigData is copied from the parsed object, so any property added later
         // must also be copied here or it is lost on load.
         set
         {
            // de-serialize resultset from the supplied XML
            var xml = SerializationHelper.FromXml< StationConfig >( value );
            // A null result is treated as a format mismatch. The current list is left as it was
            // and the caller gets an exception instead of an empty configuration.
            if ( xml != null )
            {
               this.StationConfigData = xml.StationConfigData;
            }
            else
            {
               throw new System.InvalidOperationException("Tried to deserialize incompatible XML");
            }
         }
      }
      #endregion

      /// <summary>
      /// Empties the existing list in place, so anyone holding a reference to StationConfigData
      /// sees the change.
      /// </summary>
      public void Clear()
      {
         StationConfigData.Clear();
      }
   }

   /// <summary>
   /// The known related to the custom configurationen of a application.
   /// </summary>
   public class StationCustomEntity
   {
      /// <summary>
      /// Every field initialiser below is the default used when a value is never set. The string
      /// fields stay null and their getters supply the default instead.
      /// </summary>
      int monitorsTotal = 4;
      string description;
      bool serialTruncateIdentifiers = true;
      int serialMaxPatientIdLength = 7;
      int serialMaxStudyIdLength = 12;
      string jLCooperJog;
      string serialCOMPort;
      string serialBaudRate;
      string serialParity;
      string serialDataBits;
      string serialStopBit;
      string serialFieldToSend;
      string serialJustification;
      /// <summary>
      /// 32 is the character code of a space, so identifiers are padded with blanks unless this is
      /// changed.
      /// </summary>
      int serialPadCharCode = 32;
      /// <summary>
      /// Character codes are stored as ints, not chars. The defaults here are 'b', then '*' as the
      /// second start character, with '*' again as the end character.
      /// </summary>
      int serialStartMessageCharCode = (int) 'b';
      int serialSecondStartMessageCharCode = (int) '*';
      int serialEndMessageCharCode = (int) '*';
      /// <summary>
      /// A pause of 400 ms is used between consecutive serial messages unless this is configured.
      /// </summary>
      int serialMillisecondPauseBetweenMessages = 400;
      int ixleliaScreenLockFailsafePeriodSeconds = 2;
      string serialDefaultModalityAETitle;
      string serialInterfaceType;

      /// <summary>
      /// Gets or sets the description of application.
      /// </summary>
      public string Description
      {
         get
         {
            // A null description reads back as an empty string, so callers never see null. An
            // empty string that was explicitly set is returned unchanged.
            return !IsNull( description ) ? description : string.Empty ;
         }
         set
         {
            description = value;
         }
      }

      /// <summary> Gets or Sets the number of Monitors</summary>
      public int MonitorsTotal
      {
         get { return monitorsTotal; }
         set { monitorsTotal = value; }
      }

      /// <summary> Gets or Sets the the COM port used to connect to jLCooper</summary>
      public string JLCooperJog
      {
         get
         {
            // "None" is returned for an unset port. The getter cannot distinguish an explicit
            // "None" from a value that was never set.
            return !IsNull( jLCooperJog ) ? jLCooperJog : "None";
         }
         set
         {
            jLCooperJog = value;
         }
      }

      /// <summary> Gets or Sets the the COM port to use </summary>
      public string SerialCOMPort
      {
         get
         {
            return !IsNull( serialCOMPort ) ? serialCOMPort : "None";
         }
         set
         {
            serialCOMPort = value;
         }
      }

      /// <summary> Gets or Sets the the Baud Rate to use </summary>
      public string SerialBaudRate
      {
         get
         {
            // Serial settings are kept as strings, so the defaults "4800", "None", "8" and "1" are
            // returned as text and must be parsed by whoever opens the port.
            return !IsNull( serialBaudRate ) ? serialBaudRate : "4800";
         }

         set
         {
            serialBaudRate = value;
         }
      }

      /// <summary> Gets or Sets the the Parity Bit to use </summary>
      public string SerialParity
      {
         get
         {
            return !IsNull( serialParity ) ? serialParity : "None";
         }
         set
         {
            serialParity = value;
         }
      }

      /// <summary> Gets or Sets the the Data Bits to use </summary>
      public string SerialDataBits
      {
         get
         {
            return !IsNull(serialDataBits) ? serialDataBits : "8";
         }
         set
         {
            serialDataBits = value;
         }
      }

      /// <summary> Gets or Sets the the Parity Data Bits to use </summary>
      public string SerialStopBit
      {
         get
         {
            return !IsNull(serialStopBit) ? serialStopBit : "1";
         }
         set
         {
            serialStopBit = value;
         }
      }

      /// <summary> Gets or Sets the field to send through the serial port </summary>
      public string SerialFieldToSend
      {
         get
         {
            // With no value set, the accession number field is sent.
            return !IsNull( serialFieldToSend ) ? serialFieldToSend : "AccessionNumber";
         }
         set
         {
            serialFieldToSend = value;
         }
      }

      /// <summary> Gets or Sets the if the serial messages should be checked against perf modalities in worklist </summary>
      public bool SerialPerfModWorklistLookup { get; set; }

      /// <summary> Gets or Sets the if received serial message should be trimmed before parsing </summary>
      public bool SerialTrimIdentifiers { get; set; }

      /// <summary> Gets or Sets the if identifiers should be truncated </summary>
      public bool SerialTruncateIdentifiers
      {
         get { return serialTruncateIdentifiers; }
         set { serialTruncateIdentifiers = value; }
      }

      /// <summary> Gets or Sets the maximum allowed number of characters in a Patient ID </summary>
      public int SerialMaxPatientIdLength
      {
         // This limit applies only when SerialTruncateIdentifiers is true, which is its default.
         // An ID of 9 characters is cut to 7 by default.
         get { return serialMaxPatientIdLength; }
         set { serialMaxPatientIdLength = value; }
      }

      /// <summary> Gets or Sets the maximum allowed number of characters in a Study ID </summary>
      public int SerialMaxStudyIdLength
      {
         // The same rule applies to study IDs, with a default limit of 12 characters.
         get { return serialMaxStudyIdLength; }
         set { serialMaxStudyIdLength = value; }
      }

      /// <summary> Gets or Sets the identifier justification to use </summary>
      public string SerialJustification
      {
         get
         {
            // With the default "Right" justification and pad code 32, a short identifier is
            // presumably padded with spaces on the left, but the padding itself is done outside
            // this class.
            return !IsNull( serialJustification ) ? serialJustification : "Right";
         }
         set
         {
            serialJustification = value;
         }
      }

      /// <summary> Gets or Sets the padding character to use </summary>
      public int SerialPadCharCode
      {
         get { return serialPadCharCode; }
         set { serialPadCharCode = value; }
      }

      /// <summary> Gets or Sets the serial message start character to use </summary>
      public int SerialStartMessageCharCode
      {
         get { return serialStartMessageCharCode; }
         set { serialStartMessageCharCode = value; }
      }

      /// <summary> Gets or Sets the serial message second start character to use </summary>
      public int SerialSecondStartMessageCharCode
      {
         get { return serialSecondStartMessageCharCode; }
         set { serialSecondStartMessageCharCode = value; }
      }

      /// <summary> Gets or Sets the serial message end character to use </summary>
      public int SerialEndMessageCharCode
      {
         get { return serialEndMessageCharCode; }
         set { serialEndMessageCharCode = value; }
      }

      /// <summary> Gets or Sets the millisecond pause between serial messages </summary>
      public int SerialMillisecondPauseBetweenMessages
      {
         get { return serialMillisecondPauseBetweenMessages; }
         set { serialMillisecondPauseBetweenMessages = value; }
      }

      /// <summary> Gets or Sets the default modality aetitle to use </summary>
      public string SerialDefaultModalityAETitle
      {
         get
         {
            return !IsNull( serialDefaultModalityAETitle ) ? serialDefaultModalityAETitle : string.Empty ;
         }
         set
         {
            serialDefaultModalityAETitle = value;
         }
      }

      /// <summary> Gets or Sets the serial interface type to use </summary>
      public string SerialInterfaceType { get { return !IsNull( serialInterfaceType ) ? serialInterfaceType : "Lanier" ; } set {serialInterfaceType = value;} }

      /// <summary> Gets or Sets the number of seconds for the card pulled timeout </summary>
      public int IxleliaCardPulledTimeoutSeconds { get; set; }

      /// <summary> Gets or Sets the number of seconds for the screen lock failsafe period </summary>
      public int IxleliaScreenLockFailsafePeriodSeconds { get { return ixleliaScreenLockFailsafePeriodSeconds; }
                                                          // Defaults to 2 seconds.
                                                          // IxleliaCardPulledTimeoutSeconds has no initialiser,
                                                          // so it starts at 0.
                                                          set { ixleliaScreenLockFailsafePeriodSeconds = value; } }

      /// <summary> Checks if an object is null</summary>
      /// <param name="s">the value</param>
      private bool IsNull( object s ) { return s == null; }
   }

   /// <summary>
   /// The root element name must stay "LayoutDescr". SaveToXmlNode writes the same name by hand,
   /// and Deserialise reads that node with XmlSerializer.
   /// </summary>
   [XmlRoot( "LayoutDescr" )]
   public class TaLayoutDescr
   {
      private const string LayoutDescr = "LayoutDescr";

      #region Properties

      /// <summary>
      /// These are public fields rather than properties. XmlSerializer writes them under their
      /// field names, so renaming one breaks layouts that were saved earlier.
      /// </summary>
      public int SplitterTop = 100, SplitterLeft = 400;
      public int HeightStudyHighLights = 100, HeightStudyList = 200;
      public int HeightPreStudy = 100, HeightStudy = 100, HeightPostStudy = 100;
      public int KeyImagesWidth = 160;
      public bool StudyHighLightsVisible = true, StudyListVisible = true;
      public bool PreStudyVisible = true, StudyVisible = true, PostStudyVisible = true;

      #endregion

      #region Public Methods

      /// <summary>
      /// A shallow copy is enough because every field is an int or a bool.
      /// </summary>
      public TaLayoutDescr Clone()
      {
		  TaLayoutDescr result = (TaLayoutDescr)MemberwiseClone();
         return result;
      }

      public string SaveToXmlString()
      {
         var sb = Serialise( this );
         return sb.ToString();
      }

      public void LoadFromXmlString( string xmlConfigString )
      {
         var doc = new XmlDocument();
         // Setting XmlResolver to null stops the parser from fetching external DTDs or entities
         // while the layout string is loaded.
         doc.XmlResolver = null;
         doc.LoadXml( xmlConfigString );
         var descrNode = doc.DocumentElement;
         LoadFromXmlNode(descrNode);
      }

      /// <summary>
      /// layout comparison
      /// </summary>
      /// <param name="ld2">second layout descr</param>
      /// <returns>wether layouds are identical</returns>
      public bool HasEqualValuesAs(TaLayoutDescr ld2)
      {
         if (SplitterLeft != ld2.SplitterLeft)
            return false;
         if (SplitterTop != ld2.SplitterTop)
            return false;

         if (HeightStudyHighLights != ld2.HeightStudyHighLights)
            return false;
         if (HeightStudyList != ld2.HeightStudyList)
            return false;
         if (HeightPreStudy != ld2.HeightPreStudy)
            return false;
         if (HeightStudy != ld2.HeightStudy)
            return false;
         if (HeightPostStudy != ld2.HeightPostStudy)
            return false;

         if (KeyImagesWidth != ld2.KeyImagesWidth)
            return false;

         if (StudyHighLightsVisible != ld2.StudyHighLightsVisible)
            return false;
         if (StudyListVisible != ld2.StudyListVisible)
            return false;
         if (PreStudyVisible != ld2.PreStudyVisible)
            return false;
         if (StudyVisible != ld2.StudyVisible)
            return false;
         if (PostStudyVisible != ld2.PostStudyVisible)
            return false;

         return true;
      }

      /// <summary>
      /// restore settings from xml node
      /// </summary>
      /// <param name="layoutNode">xml node</param>
      public void LoadFromXmlNode( XmlNode layoutNode )
      {
         // A parse failure is thrown from Deserialise rather than returning null. Fields are then
         // copied one by one so this instance keeps its identity for anyone holding it.
         var ld = Deserialise( layoutNode );
         if ( ld != null )
         {
            SplitterLeft = ld.SplitterLeft;
            SplitterTop = ld.SplitterTop;

            HeightStudyHighLights = ld.HeightStudyHighLights;
            HeightStudyList = ld.HeightStudyList;
            HeightPreStudy = ld.HeightPreStudy;
            HeightStudy = ld.HeightStudy;
            HeightPostStudy = ld.HeightPostStudy;

            KeyImagesWidth = ld.KeyImagesWidth;

            StudyHighLightsVisible = ld.StudyHighLightsVisible;
            StudyListVisible = ld.StudyListVisible;
            PreStudyVisible = ld.PreStudyVisible;
            StudyVisible = ld.StudyVisible;
            PostStudyVisible = ld.PostStudyVisible;
         }
      }

      /// <summary>
      /// Save Settings to xml node
      /// </summary>
      /// <param name="doc">xmlDoc is root</param>
      /// <returns>xml node</returns>
      public XmlElement SaveToXmlNode( XmlDocument doc )
      {
         // Each value is written as a child element with the same name as its field, so the node
         // can be read back by LoadFromXmlNode through XmlSerializer.
         XmlElement result = doc.CreateElement( LayoutDescr );

         XmlNode node = doc.CreateElement( "SplitterLeft" );
         // Invariant culture keeps the numbers free of locale-specific formatting, so they parse
         // on any station.
         node.InnerText = SplitterLeft.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "SplitterTop" );
         node.InnerText = SplitterTop.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "HeightStudyHighLights" );
         node.InnerText = HeightStudyHighLights.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "HeightStudyList" );
         node.InnerText = HeightStudyList.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "HeightPreStudy" );
         node.InnerText = HeightPreStudy.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "HeightStudy" );
         node.InnerText = HeightStudy.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "HeightPostStudy" );
         node.InnerText = HeightPostStudy.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "KeyImagesWidth" );
         node.InnerText = KeyImagesWidth.ToString( System.Globalization.CultureInfo.InvariantCulture );
         result.AppendChild( node );

         node = doc.CreateElement( "StudyHighLightsVisible" );
         // bool.ToString gives "True" or "False". It is lowercased because XmlSerializer only
         // accepts the xs:boolean forms "true" and "false" when reading.
         node.InnerText = StudyHighLightsVisible.ToString( System.Globalization.CultureInfo.InvariantCulture ).ToLower();
         result.AppendChild( node );

         node = doc.CreateElement( "StudyListVisible" );
         node.InnerText = StudyListVisible.ToString( System.Globalization.CultureInfo.InvariantCulture ).ToLower();
         result.AppendChild( node );

         node = doc.CreateElement( "PreStudyVisible" );
         node.InnerText = PreStudyVisible.ToString( System.Globalization.CultureInfo.InvariantCulture ).ToLower();
         result.AppendChild( node );

         node = doc.CreateElement( "StudyVisible" );
         node.InnerText = StudyVisible.ToString( System.Globalization.CultureInfo.InvariantCulture ).ToLower();
         result.AppendChild( node );

         node = doc.CreateElement( "PostStudyVisible" );
         node.InnerText = PostStudyVisible.ToString( System.Globalization.CultureInfo.InvariantCulture ).ToLower();
         result.AppendChild( node );

         return result;
      }

      #endregion

      #region Private Methods

      private static TaLayoutDescr Deserialise( XmlNode layoutNode )
      {
         var xmlReader = new XmlNodeReader( layoutNode );
         var xmlSs = new XmlSerializer( typeof( TaLayoutDescr ) );
         try
         {
            // Any exception from Deserialize, for example a wrong root element, is passed on to
            // the caller unchanged.
            return (TaLayoutDescr)xmlSs.Deserialize( xmlReader );
         }
         catch ( System.Exception ) 
         {
            throw;
         }
      }

      private static System.Text.StringBuilder Serialise( TaLayoutDescr layoutToBeSerialised )
      {
         var sb = new System.Text.StringBuilder();
         // The StringWriter is UTF-16, so the XML declaration written into the string states
         // encoding utf-16.
         TextWriter tw = new StringWriter( sb );
         var xs = new XmlSerializer( typeof( TaLayoutDescr ) );
         try
         {
            xs.Serialize( tw, layoutToBeSerialised );
         }
         catch ( System.Exception ) 
         {
            throw;
         }
         return sb;
      }

      #endregion
   }

   /// <summary>
   /// This entity class encapsulate Port Number
   /// </summary>
   public class ComPortEntity
   {
      /// <summary>
      /// Gets or sets the PortNumber
      /// </summary>
      public int PortNumber { get; set; }
   }
}
