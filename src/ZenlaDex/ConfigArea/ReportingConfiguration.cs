/*
 * Holds reporting preferences as plain properties and converts them to and from XML. ToXml writes
 * one element per setting, using the constant names below, the ToString text of numbers and flags,
 * and the reporting method's Name. LoadXml looks for a ReportingPreferences element anywhere in
 * the given text and copies each child it finds into the matching property, resolving the method
 * name through ReportingMethods. Settings whose elements are absent mostly keep their current
 * values, so loading into a new instance starts from the field defaults. DefaultSync,
 * DisplayAfterBeginDict and ShowCorrectionRemark instead become true when their element is
 * missing.
 */
using System;
using log4net;
using System.Xml;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Reporting Configuration class.Class handles Xml which stores reporting 
	/// preferences for user or group.
	/// </summary>
	public class ReportingConfiguration
	{
		/// <summary>
		/// LoadXml reads only the children of an element with this name, found at any depth in the
		/// text.
		/// </summary>
		private const string ROOT_XML_NODE_NAME = "ReportingPreferences";
		private const string REPORTING_METHOD = "ReportingMethod";
		private const string VA_CHARS_TO_STRIP = "StripVAChars";
		private const string REPORTING_DATABASE_NAME = "ReportingDatabase";
		private const string SINGLE_CLICK_DICTATE = "SingleClickDictate";
		private const string QDSPEECH = "QdSpeech";
        private const string WORD_INTEGRATION = "WordIntegration";
		private const string SPEECH_INTERACTIVE = "SpeechInterActive";
		private const string RIS_THIRD_PARTY_DICTATION = "RisThirdPartyDictation";
		private const string RIS_THIRD_PARTY_ANALOG = "RisThirdPartyAnalog";
		private const string RIS_THIRD_PARTY_SERIAL = "RisThirdPartySerial";
		private const string RIS_THIRD_PARTY_ANALOG_SINGLE_CLICK = "RisThirdPartyAnalogSingleClick";
		private const string USE_BACKGROUND_REPORTING = "UseBackgroundReporting";
		private const string SHOW_CORRECTION_REMARK = "ShowCorrectionRemark";
		/// <summary>
		/// The sync and focus element names are the strings shown here, and ToXml and LoadXml share
		/// them. Changing one changes the stored format, and text already stored under the old name
		/// would no longer be read.
		/// </summary>
		private const string DICTATION_LOAD_METHOD = "chkDictSync";
		private const string NAVIGATION_LOAD_METHOD = "chkTalkSync";
		private const string DEFAULT_LOAD_METHOD = "chkDefault";
		private const string AfterLogin_FOCUS = "chkFocusOption1";
		private const string AfterBeginDict_FOCUS = "chkFocusOption2";
		private const string AfterEndDict_FOCUS = "chkFocusOption3";
		private const string AfterOpeningStudy_FOCUS = "chkFocusOption4";
		/// <summary>
		/// Starts true, unlike every other flag, so a new instance shows the correction remark
		/// until it is set otherwise.
		/// </summary>
		private bool showCorrectionRemark = true;
		#region public members

		/// <summary>
		/// Method Property.Reporting Method.
		/// </summary>
		public IReportingMethod Method
		{
			get { return _method; }
			set { _method = value; }
		}

		/// <summary>
		/// StripVAChar Property.
		/// </summary>
		public int StripVAChars
		{
			// No range check is made here; LoadXml stores 0 when the stored text is not a valid
			// Int32.
			get { return _stripVAChars; }
			set { _stripVAChars = value; }
		}

		/// <summary>
		/// ReportingDatabase Property.
		/// </summary>
		public String ReportingDatabase
		{
			get { return _reportingDatabase; }
			set { _reportingDatabase = value; }
		}

		/// <summary>
		/// DisplayAfterOpeningStudy checkbox property.
		/// </summary>
		public bool DisplayAfterOpeningStudy
		{
			get { return displayAfterOpeningStudy; }
			set { displayAfterOpeningStudy = value; }

		}

		/// <summary>
		/// DisplayAfterEndDict checkbox property.
		/// </summary>
		public bool DisplayAfterEndDict
		{
			get { return displayAfterEndDict; }
			set { displayAfterEndDict = value; }

		}
		/// <summary>
		/// DisplayAfterBeginDict checkbox property.
		/// </summary>
		public bool DisplayAfterBeginDict
		{
			get { return displayAfterBeginDict; }
			set { displayAfterBeginDict = value; }

		}

		/// <summary>
		/// DisplayAfterLogin checkbox property.
		/// </summary>
		public bool DisplayAfterLogin
		{
			get { return displayAfterLogin; }
			set { displayAfterLogin = value; }

		}

		/// <summary>
		/// DefaultSync checkbox property.
		/// </summary>
		public bool DefaultSync
		{
			// LoadXml sets this true when its element is missing, while TalkSync and DictSync keep
			// their values in that case.
			get { return _defaultSync; }
			set { _defaultSync = value; }

		}

		/// <summary>
		/// DictSync checkbox property.
		/// </summary>
		public bool DictSync
		{
			get { return dictSync; }
			set { dictSync = value; }

		}
		/// <summary>
		/// TalkSync checkbox property.
		/// </summary>
		public bool TalkSync
		{
			get { return talkSync; }
			set { talkSync = value; }

		}

		/// <summary>
		/// SingleClickDicate checkbox property.
		/// </summary>
		public bool SingleClickDicate
		{
			get { return _singleClickDicate; }
			set { _singleClickDicate = value; }

		}

		/// <summary>
		/// QdSpeech checkbox property.
		/// </summary>
		public bool QdSpeech
		{
			get { return _qdSpeech; }
			set { _qdSpeech = value; }

		}

		/// <summary>
		/// RisThirdPartyDictation checkbox property.
		/// </summary>
		public bool RisThirdPartyDictation
		{
			get { return _risThirdPartyDictation; }
			set { _risThirdPartyDictation = value; }

		}
		/// <summary>
		/// RisThirdPartyAnalog checkbox property.
		/// </summary>
		public bool RisThirdPartyAnalog
		{
			get { return _risThirdPartyAnalog; }
			set { _risThirdPartyAnalog = value; }
		}

		/// <summary>
		/// RisThirdPartySerial checkbox property.
		/// </summary>
		public bool RisThirdPartySerial
		{
			get { return _risThirdPartySerial; }
			set { _risThirdPartySerial = value; }
		}

        /// <summary>
        /// RisThirdPartyAnalogSingleClick checkbox property.
        /// </summary>
        public bool RisThirdPartyAnalogSingleClick
        {
            get { return _risThirdPartyAnalogSingleClick; }
            set { _risThirdPartyAnalogSingleClick = value; }

        }

	    /// <summary>
		///  WordIntegration checkbox property.
		/// </summary>
        public bool WordIntegration
        {
            get { return _wordIntegration; }
            set { _wordIntegration = value; }

        }
        
        /// <summary>
		/// SpeechInterActive checkbox property.
		/// </summary>
		public bool SpeechInterActive
		{
			get { return _speechInterActive; }
			set { _speechInterActive = value; }

		}
		/// <summary>
		/// UseBackgroundReporting checkbox property.
		/// </summary>
		public bool UseBackgroundReporting
		{
			get { return _useBackgroundReporting; }
			set { _useBackgroundReporting = value; }
		}

		/// <summary>
		/// ShowCorrectionRemark checkbox property.
		/// </summary>
		public bool ShowCorrectionRemark
		{
			get { return showCorrectionRemark; }
			set { showCorrectionRemark = value; }
		}
		/// <summary>
		/// Method to create an XML string that details the values stored in this object
		/// </summary>
		/// <returns>An XML string containing details of the data in this object</returns>
		public string ToXml()
		{
			// Elements are written one after another in a fixed order. LoadXml finds each one by
			// name, so this order does not have to match the order used there.
			System.IO.StringWriter writer = new System.IO.StringWriter();
			XmlTextWriter xmlWriter = new XmlTextWriter(writer);

			// With no method set the element is left out, and LoadXml then keeps whatever method
			// the target instance already has.
			if (_method != null)
			{
				xmlWriter.WriteStartElement(REPORTING_METHOD);
				xmlWriter.WriteString(_method.Name);
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteStartElement(ReportingConfiguration.VA_CHARS_TO_STRIP);
			xmlWriter.WriteString(_stripVAChars.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(DEFAULT_LOAD_METHOD);
			// Flags are written as "True" or "False", which Convert.ToBoolean reads back in
			// LoadXml.
			xmlWriter.WriteString(_defaultSync.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(NAVIGATION_LOAD_METHOD);
			xmlWriter.WriteString(talkSync.ToString());
			xmlWriter.WriteEndElement();
			
			xmlWriter.WriteStartElement(AfterLogin_FOCUS);
			xmlWriter.WriteString(displayAfterLogin.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(AfterBeginDict_FOCUS);
			xmlWriter.WriteString(displayAfterBeginDict.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(AfterEndDict_FOCUS);
			xmlWriter.WriteString(displayAfterEndDict.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(AfterOpeningStudy_FOCUS);
			xmlWriter.WriteString(displayAfterOpeningStudy.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(DICTATION_LOAD_METHOD);
			xmlWriter.WriteString(dictSync.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.REPORTING_DATABASE_NAME);
			// A null database name is written as an element with no text, which LoadXml reads back
			// as an empty string rather than null.
			xmlWriter.WriteString(ReportingDatabase);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.SINGLE_CLICK_DICTATE);
			xmlWriter.WriteString(_singleClickDicate.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.QDSPEECH);
			xmlWriter.WriteString(_qdSpeech.ToString());
			xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement(ReportingConfiguration.WORD_INTEGRATION);
            xmlWriter.WriteString(_wordIntegration.ToString());
            xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.SPEECH_INTERACTIVE);
			xmlWriter.WriteString(_speechInterActive.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.USE_BACKGROUND_REPORTING);
			xmlWriter.WriteString(_useBackgroundReporting.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.RIS_THIRD_PARTY_DICTATION);
			xmlWriter.WriteString(_risThirdPartyDictation.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.RIS_THIRD_PARTY_ANALOG);
			xmlWriter.WriteString(_risThirdPartyAnalog.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.RIS_THIRD_PARTY_ANALOG_SINGLE_CLICK);
			xmlWriter.WriteString(_risThirdPartyAnalogSingleClick.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(ReportingConfiguration.RIS_THIRD_PARTY_SERIAL);
			xmlWriter.WriteString(_risThirdPartySerial.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement(SHOW_CORRECTION_REMARK);
			xmlWriter.WriteString(ShowCorrectionRemark.ToString());
			xmlWriter.WriteEndElement();
			return writer.ToString();
		}

		/// <summary>
		/// Loads the reporting configuration info from the given XML 
		/// into the appropriate fields.
		///  </summary>
		/// <param name="xml"></param>
		public void LoadXml(string xml)
		{
			// Null or empty input changes nothing, so every property keeps its current value.
			if (xml == null || xml.Length == 0)
			{
				return;
			}

			XmlDocument xmldoc = new XmlDocument();
			// No resolver is set, so DTDs or external entities named in the text are not fetched
			// during loading.
			xmldoc.XmlResolver = null;

			try
			{
				xmldoc.LoadXml(xml);
			}
			catch (Exception exception)
			{
				// A parse failure is only logged. The document then stays empty, the root lookup
				// below finds nothing, and the method returns with no field changed.
				_log.Debug("Error creating a Reporting configuration object from: " + xml, exception);
			}

			XmlNode reportingNode = xmldoc.SelectSingleNode("//" + ROOT_XML_NODE_NAME);

			if (reportingNode == null)
			{
				return ;
			}

			//loading the data from the XML into the class instance now.
			XmlNode node = reportingNode.SelectSingleNode(REPORTING_METHOD);

			if (node != null)
			{
				// An unknown name is logged and the current Method is kept rather than cleared to
				// null.
				IReportingMethod method = ReportingMethods.GetMethod(node.InnerText);
				if (method == null)
				{
					_log.Debug("Method " + node.InnerText + " not found in valid reporting methods.");
				}
				else
				{
					Method = method;
				}
			}

			node = reportingNode.SelectSingleNode(VA_CHARS_TO_STRIP);
			if (node != null)
			{
				try
				{
					// Any conversion failure sets 0 instead of keeping the previous value. Both
					// "abc" and a value beyond Int32 range such as "3000000000" give 0.
					StripVAChars = Convert.ToInt32(node.InnerText);
				}
				catch (Exception)
				{
					StripVAChars = 0;
				}
			}

			node = reportingNode.SelectSingleNode(REPORTING_DATABASE_NAME);
			if ( node != null )
			{
				try
				{
					// The text is taken as it stands, so an empty element gives an empty string.
					ReportingDatabase = node.InnerText ;
				}
				catch (InvalidCastException)
				{
					ReportingDatabase =  "" ;
				}
			}


			node = reportingNode.SelectSingleNode(SINGLE_CLICK_DICTATE);
			if ( node != null )
			{
				try
				{
					// Convert.ToBoolean accepts "True" or "False" in any case. Other text raises
					// FormatException and the flag falls back to false. Most flags below follow
					// this pattern, and when their element is missing they keep their current
					// value.
					SingleClickDicate = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					SingleClickDicate = false;
				}
			}

			node = reportingNode.SelectSingleNode(QDSPEECH);
			if ( node != null )
			{
				try
				{
					QdSpeech = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					QdSpeech = false ;
				}
			}

		    node = reportingNode.SelectSingleNode(WORD_INTEGRATION);
            if (node != null)
            {
                try
                {
                    WordIntegration = Convert.ToBoolean(node.InnerText);
                }
                catch (FormatException)
                {
                    WordIntegration = false;
                }
            }

			// Unlike most flags, a missing element sets DefaultSync to true, while invalid text
			// still gives false.
			node = reportingNode.SelectSingleNode(DEFAULT_LOAD_METHOD);
			if ( node != null )
			{
				try
				{
					DefaultSync = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DefaultSync = false ;
				}
			}
			else DefaultSync = true;


			node = reportingNode.SelectSingleNode(NAVIGATION_LOAD_METHOD);
			if ( node != null )
			{
				try
				{
					TalkSync = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					TalkSync = false ;
				}
			}

			node = reportingNode.SelectSingleNode(AfterLogin_FOCUS);
			if ( node != null )
			{
				try
				{
					DisplayAfterLogin = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DisplayAfterLogin = false ;
				}
			}

			// A missing element sets true here as well. Text without chkFocusOption2 leaves
			// DisplayAfterBeginDict true, while a value of "yes" gives false.
			node = reportingNode.SelectSingleNode(AfterBeginDict_FOCUS);
			if ( node != null )
			{
				try
				{
					DisplayAfterBeginDict = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DisplayAfterBeginDict = false ;
				}
			}
			else 
			{
				DisplayAfterBeginDict = true ;
			}

			node = reportingNode.SelectSingleNode(AfterEndDict_FOCUS);
			if ( node != null )
			{
				try
				{
					DisplayAfterEndDict = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DisplayAfterEndDict = false ;
				}
			}

			node = reportingNode.SelectSingleNode(AfterOpeningStudy_FOCUS);
			if ( node != null )
			{
				try
				{
					DisplayAfterOpeningStudy = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DisplayAfterOpeningStudy = false ;
				}
			}
	

			node = reportingNode.SelectSingleNode(DICTATION_LOAD_METHOD);
			if ( node != null )
			{
				try
				{
					DictSync = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					DictSync = false ;
				}
			}
			
			node = reportingNode.SelectSingleNode(SPEECH_INTERACTIVE);
			if ( node != null )
			{
				try
				{
					SpeechInterActive = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					SpeechInterActive = false;
				}
			}

			// Invalid text falls back to true here, not false. If the element is missing, the
			// element named UseBackgroundSignoff is read the same way instead, and if both are
			// missing the value is unchanged.
			node = reportingNode.SelectSingleNode(USE_BACKGROUND_REPORTING);
			if ( node != null )
			{
				try
				{
					UseBackgroundReporting = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					UseBackgroundReporting = true;
				}
			}
			else
			{
				// the old way 'UseBackgroundSignoff'
				node = reportingNode.SelectSingleNode("UseBackgroundSignoff");
				if ( node != null )
				{
					try
					{
						UseBackgroundReporting = Convert.ToBoolean( node.InnerText ) ;
					}
					catch (FormatException)
					{
						UseBackgroundReporting = true;
					}
				}
			}

			node = reportingNode.SelectSingleNode(RIS_THIRD_PARTY_DICTATION);
			if ( node != null )
			{
				try
				{
					RisThirdPartyDictation = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					RisThirdPartyDictation = false;
				}
			}

			node = reportingNode.SelectSingleNode(RIS_THIRD_PARTY_ANALOG);
			if ( node != null )
			{
				try
				{
					RisThirdPartyAnalog = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					RisThirdPartyAnalog = false ;
				}
			}

			node = reportingNode.SelectSingleNode(RIS_THIRD_PARTY_ANALOG_SINGLE_CLICK);
			if ( node != null )
			{
				try
				{
					RisThirdPartyAnalogSingleClick = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					RisThirdPartyAnalogSingleClick =false ;
				}
			}
			
			node = reportingNode.SelectSingleNode(RIS_THIRD_PARTY_SERIAL);
			if ( node != null )
			{
				try
				{
					RisThirdPartySerial = Convert.ToBoolean( node.InnerText ) ;
				}
				catch (FormatException)
				{
					RisThirdPartySerial = false;
				}
			}

			// The two fallbacks differ: a missing element sets true and invalid text sets false.
			node = reportingNode.SelectSingleNode(SHOW_CORRECTION_REMARK);
			if (node != null)
			{
				try
				{
					ShowCorrectionRemark = Convert.ToBoolean(node.InnerText);
				}
				catch (FormatException)
				{
					ShowCorrectionRemark = false;
				}
			}
			else
				ShowCorrectionRemark = true;

		}
		#endregion //public members


		#region Private Data

		private static readonly ILog _log = LogManager.GetLogger(typeof(ReportingConfiguration));

		/// <summary>
		/// Written by Name in ToXml, and replaced in LoadXml only by a name that ReportingMethods
		/// recognises.
		/// </summary>
		private IReportingMethod _method;
		private int _stripVAChars;
		private string _reportingDatabase;
		private bool _singleClickDicate;
		private bool _qdSpeech;
        private bool _wordIntegration;
		private bool _speechInterActive;
		private bool _useBackgroundReporting;
		private bool _risThirdPartyDictation;
		private bool _risThirdPartyAnalog;
		private bool _risThirdPartySerial;
		private bool _risThirdPartyAnalogSingleClick;
		private bool displayAfterBeginDict;
		private bool displayAfterEndDict;
		private bool displayAfterOpeningStudy;
		private bool displayAfterLogin;
		private bool _defaultSync;
		private bool dictSync;
		private bool talkSync;
		/// <summary>
		/// The constructor sets nothing. A new instance has Method null, StripVAChars 0,
		/// ReportingDatabase null and every flag false except ShowCorrectionRemark, and LoadXml
		/// overwrites only the settings it finds or defaults explicitly.
		/// </summary>
		public ReportingConfiguration()
		{

		}
		#endregion //private Data
	}
}
