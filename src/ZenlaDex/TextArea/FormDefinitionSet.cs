using System;
using System.Collections;
using System.Xml;
using System.Text;
using System.Globalization;
using System.IO;
using ZenlaDex.Client.Core;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// A set of Form Definitions for one specific view.
	/// </summary>
	public class FormDefinitionSet
	{
		#region Fields

		/// <summary>
		/// XML name of root node when saving configuration differences.
		/// </summary>
		internal const string c_XmlNodeName_View = "View";
		/// <summary>
		/// XML name of node containing a Form Definition when saving configuration differences.
		/// </summary>
		internal const string c_XmlNodeName_FormDefinition = "FormDefinition";
		/// <summary>
		/// Name of "usecontext" attribute used when saving configuration differences.
		/// </summary>
		internal const string c_XmlAttrName_usecontext = "usecontext";
		/// <summary>
		/// Name of "id" attribute used when saving configuration differences.
		/// </summary>
		internal const string c_XmlAttrName_id = "id";
		/// <summary>
		/// Name of "changed on" attribute used when saving configuration differences.
		/// </summary>
		internal const string c_XmlAttrName_changedOn = "changedOn";
		/// <summary>
		/// Name of "culture info" attribute used when saving configuration differences.
		/// </summary>
		internal const string c_XmlAttrName_cultureInfo = "cultureInfo";

		/// <summary>
		/// The view is fixed at construction and is written as the id attribute of the saved View
		/// node.
		/// </summary>
		private FormDefViews _view;
		/// <summary>
		/// Keys are TaUseContexts values, including All as a fallback entry; values are form
		/// definition XML strings. Unknown is never stored.
		/// </summary>
		private Hashtable _formDefs;
		private bool _changedSinceLastReadFromStorage;
		/// <summary>
		/// When false, _lastChangedOn is ignored: it is not saved, and IsMoreRecentThen returns
		/// false.
		/// </summary>
		private bool _lastChangedOnSpecified;
		private DateTime _lastChangedOn;
		#endregion Fields

		#region Initialization/Clean-Up
		/// <summary>
		/// Creates an empty FormDefinitionSet.
		/// </summary>
		internal FormDefinitionSet(FormDefViews whichView)
		{
			_view = whichView;
			_formDefs = new Hashtable();
		}
		#endregion Initialization/Clean-Up

		#region Properties
		/// <summary>
		/// Is true if the configuration was changed after loading from configServer.
		/// </summary>
		public bool Changed
		{
			get{ return _changedSinceLastReadFromStorage; }
		}

		/// <summary>
		/// The view for which this FormDefinitionSet can be used.
		/// </summary>
		public FormDefViews View
		{
			get{ return _view; }
		}
		#endregion Properties

		#region Methods

		#region Exposed Department
		/// <summary>
		/// Creates a new FormDefinitionSet which is equal to this one.
		/// </summary>
		public FormDefinitionSet Clone()
		{
			// Copying goes through the storage setter, so the clone starts with Changed false and
			// no change date.
			FormDefinitionSet clone = new FormDefinitionSet(_view);
			foreach( System.Collections.DictionaryEntry kvp in _formDefs)
			{
				clone.SetFormDefinitionAsReadFromStorage((TaUseContexts)kvp.Key, (string)kvp.Value);
			}
			return clone;
		}

		/// <summary>
		/// Removes all form-definitions from this set.
		/// This will cause the GetFormDefinition Method always to return a Blank Form Definition.
		/// </summary>
		public void Clear()
		{
			_formDefs.Clear();
			// Clearing does not count as a change, so a cleared set is not reported as needing a
			// save.
			_changedSinceLastReadFromStorage = false;
		}

		/// <summary>
		/// This function always returns a FormDefinition.
		/// If there is no definition for a given UseContexts,
		/// it will return an empty string.
		/// </summary>
		public string GetFormDefinition(TaUseContexts uc)
		{
			string result = "";
			switch(uc)
			{
				case TaUseContexts.PlannedStudies:
				case TaUseContexts.PerformedStudies:
				case TaUseContexts.PreliminaryReportedStudies:
				case TaUseContexts.ReportedStudies:
					// An entry for the specific context wins over the All entry. Without either,
					// an empty string is returned rather than null, so callers can call Equals on
					// the result.
					if(_formDefs.Contains(uc))
					{
						result = (string)_formDefs[uc];	// return a normal Form For this specific UseContexts 
					}
					else if(_formDefs.Contains(TaUseContexts.All))
					{
						result = (string)_formDefs[TaUseContexts.All];	// return the definition for All UseContexts
					}
					else
					{
						result = "";	// return a blank FormDefinition
					}
					break;
				case TaUseContexts.All:
					// All is only a storage key for the fallback and cannot be asked for directly.
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				case TaUseContexts.Unknown:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				default:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
			}
			return result;
		}

		/// <summary>
		/// This function allows you to define the formDefintion for any combination of UseContexts.
		/// </summary>
		public void SetFormDefinitions(UseContextsCollection ucs, string formDefinition)
		{
			// The change date is taken from local time and later saved together with the current
			// culture name so it can be parsed back.
			_changedSinceLastReadFromStorage = true;
			_lastChangedOnSpecified = true;
			_lastChangedOn = System.DateTime.Now;
			// The same string is stored under every context in the collection; passing All sets
			// only the fallback entry.
			foreach(TaUseContexts uc in ucs)
			{
				SetFormDefinitionAsReadFromStorage(uc, formDefinition);
			}
		}

		/// <summary>
		/// This method is used to replace all of the Form Definitions with the ones
		/// from the External configuration.
		/// Unless copyChangedFlagAndDate is true, the Changed property will report false afterwards.
		/// This way this configuration will not be saved when
		/// the client is gracefully terminated later on.
		/// </summary>
		public void CopyFormDefinitionsFrom(FormDefinitionSet fdsTocopyFrom, bool copyChangedFlagAndDate)
		{
			if (copyChangedFlagAndDate)
			{
				// This copies the other set's flag and date so a newer local change can still be
				// detected and saved.
				_changedSinceLastReadFromStorage = fdsTocopyFrom.Changed;
				_lastChangedOnSpecified = fdsTocopyFrom.LastChangedOnSpecified;
				_lastChangedOn = fdsTocopyFrom.LastChangedOn;
			}
			else
			{
				// _lastChangedOn keeps its old value here, but it is ignored while
				// _lastChangedOnSpecified is false.
				_changedSinceLastReadFromStorage = false;
				_lastChangedOnSpecified = false;
			}
			// Every entry is replaced, so a context missing from the source loses its entry here
			// as well.
			_formDefs.Clear();
			foreach(System.Collections.DictionaryEntry kvp in fdsTocopyFrom._formDefs)
			{
				SetFormDefinitionAsReadFromStorage((TaUseContexts)kvp.Key, (string)kvp.Value);
			}
		}

		/// <summary>
		/// Returns a UseContextsCollection that contains all UseContexts for which the given UseContext (uc) has the same FormDefinition.
		/// For example, for uc=Planned, if the Planned and Performed FormDefinitions are identical but different from all other,
		/// this method will return a UseContextsCollection with Planned and Performed in it.
		/// </summary>
		/// <param name="uc"></param>
		/// <returns>UseContextsCollection</returns>
		public UseContextsCollection GetUseContextsWithIdenticalFormDef(TaUseContexts uc)
		{
			UseContextsCollection ucs = new UseContextsCollection();
			// Comparison uses the resolved definitions, so contexts that fall back to the same All
			// entry count as identical. Passing All or Unknown throws.
			string fd = GetFormDefinition(uc);

			string thisfd = GetFormDefinition(TaUseContexts.PlannedStudies);
			if (thisfd.Equals(fd))
			{
				ucs.Add(TaUseContexts.PlannedStudies);
			}

			thisfd = GetFormDefinition(TaUseContexts.PerformedStudies);
			if (thisfd.Equals(fd))
			{
				ucs.Add(TaUseContexts.PerformedStudies);
			}

			thisfd = GetFormDefinition(TaUseContexts.PreliminaryReportedStudies);
			if (thisfd.Equals(fd))
			{
				ucs.Add(TaUseContexts.PreliminaryReportedStudies);
			}

			thisfd = GetFormDefinition(TaUseContexts.ReportedStudies);
			if (thisfd.Equals(fd))
			{
				ucs.Add(TaUseContexts.ReportedStudies);
			}
			return ucs;
		}

		/// <summary>
		/// Compares between two UseContexts and returns a boolean that indicates if the formdefinitions are equal.
		/// </summary>
		/// <param name="uc1"></param>
		/// <param name="uc2"></param>
		/// <returns>Boolean</returns>
		public bool FormDefinitionsAreEqual(TaUseContexts uc1, TaUseContexts uc2)
		{
			string t1 = GetFormDefinition(uc1);
			string t2 = GetFormDefinition(uc2);
			return t1.Equals(t2);
		}
		#endregion Exposed Depart.

		#region Save/Load for File based configuration
		/// <summary>
		/// This routine will load the view from an Xml string.
		/// </summary>
		public void LoadFromXmlString(String xmlString)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external entities and DTDs are not fetched while loading.
				doc.XmlResolver = null;
				doc.LoadXml(xmlString);
				XmlNode viewNode = doc.DocumentElement;
				if( viewNode != null )
				{
					// Any parse or load failure is swallowed and leaves the set as it was. Entries
					// that loaded before a failure are kept.
					LoadFromXmlNode(viewNode);
				}
			}
			catch { /* ignore */ }
		}

		/// <summary>
		/// This routine will save the view in its configuration into an XmlString.
		/// </summary>
		public String SaveToXmlString(Boolean unflagChanged)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement group = SaveToXmlNode(doc, unflagChanged);
			return group.OuterXml;
		}
		/// <summary>
		/// Returns a boolean indicating that this View is more recent then the DateTime given as a parameter.
		/// </summary>
		public bool IsMoreRecentThen(DateTime date)
		{
			if (LastChangedOnSpecified == false)
			{
				return false;
			}
			// This is a strict comparison, so an equal date is not counted as more recent.
			int d = System.DateTime.Compare(_lastChangedOn, date);
			return (d > 0);
		}

		/// <summary>
		/// Returns true if the LastChangedOn property is specified.
		/// </summary>
		protected bool LastChangedOnSpecified
		{
			get{ return _lastChangedOnSpecified; }
		}
		/// <summary>
		/// Value for date of when this FormDefinitionSet was last changed.
		/// Use "LastChangedOnSpecified" to read if this value is actually used, or otherwise ignored.
		/// </summary>
		protected DateTime LastChangedOn
		{
			get{ return _lastChangedOn; }
		}
		#endregion Save/Load for File based configuration

		#region Save/Load for Server based configuration
		/// <summary>
		/// Populates this instance from the given XmlNode node and its Child Nodes.
		/// </summary>
		/// <param name="viewNode"></param>
		internal void LoadFromXmlNode(XmlNode viewNode)
		{
			XmlNode aNode;
			XmlNode cnode;

			#region test if the date is good
			aNode = viewNode.Attributes[c_XmlAttrName_changedOn];
      cnode = viewNode.Attributes[c_XmlAttrName_cultureInfo];

			// The date only counts if both attributes are present and it parses with the saved
			// culture. A missing cultureInfo raises NullReferenceException inside the try, which
			// also leaves the date unspecified.
			_lastChangedOnSpecified = false;
			if( aNode != null )
			{
				try
				{
					string date = aNode.Value;
          _lastChangedOn =
              Convert.ToDateTime(date, new CultureInfo(cnode.Value.ToString()));
					_lastChangedOnSpecified = true;
				}
				catch
				{
					_lastChangedOnSpecified = false;
				}

			}
			#endregion test if the date is good

			XmlNodeList childNodeList= viewNode.SelectNodes(c_XmlNodeName_FormDefinition);
			foreach( XmlNode formDefNode in childNodeList)
			{
				aNode = formDefNode.Attributes[c_XmlAttrName_usecontext];
				TaUseContexts uc = TaUseContexts.Unknown;
				if( aNode != null )
				{
					try
					{
						// Parsing ignores case, so "plannedstudies" also matches. Unparseable
						// names are skipped rather than raising an error.
						uc = (TaUseContexts)Enum.Parse( typeof(TaUseContexts), aNode.Value, true);
					}
					catch
					{
						uc = TaUseContexts.Unknown;
					}
				}

				if( uc != TaUseContexts.Unknown )
				{
					string fdCode = formDefNode.InnerXml;
					// Only the first 20 characters are checked for an escaped "<". A definition
					// stored as entity-escaped text is unescaped before validation.
					if(fdCode.Substring(0, Math.Min(20, fdCode.Length)).IndexOf("&lt;")>=0)
					{
						fdCode = DecodeXmlEntityReferences(fdCode);
					}

					bool parseXmlSuccess = false;
					try
					{	
						//use new XmlReader Class to avoid invalid/hacked xml file to crash XPTO:	4385855
						StringReader rr = new StringReader(fdCode);
						XmlReaderSettings settings = new XmlReaderSettings();
						settings.ValidationType = ValidationType.None;
						XmlReader reader = XmlTextReader.Create(rr, settings);
						// The whole string is read only to prove it is well formed; the nodes
						// themselves are thrown away.
						while (reader.Read()) {}
						reader.Close();
						parseXmlSuccess = true;
					}
					catch
					{
						parseXmlSuccess = false;
					}

					//only if the Xml is valid should we accept the configuration, 
					//otherwise it will crash the client later on.
					if(parseXmlSuccess)
					{
						SetFormDefinitionAsReadFromStorage( uc, fdCode );
					}
				}
			}
		}

		/// <summary>
		/// Creates and returns an XmlElement node that contains all the data from this instance.
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		internal XmlElement SaveToXmlNode(XmlDocument doc, bool unflagChanged)
		{
			XmlElement viewNode = doc.CreateElement(c_XmlNodeName_View); // <View>
			viewNode.SetAttribute( c_XmlAttrName_id, _view.ToString());

			string dateTimeString;
			if(_lastChangedOnSpecified)
			{
				// The date is written in the current culture's default format, and that culture
				// name is saved next to it so LoadFromXmlNode can parse it.
				dateTimeString = _lastChangedOn.ToString();
				viewNode.SetAttribute(c_XmlAttrName_changedOn, dateTimeString);
				viewNode.SetAttribute(c_XmlAttrName_cultureInfo, System.Globalization.CultureInfo.CurrentCulture.ToString());
			}
			foreach(System.Collections.DictionaryEntry kvp in _formDefs)
			{
				TaUseContexts uc = (TaUseContexts)kvp.Key;
				string formDefinitionString = (string)kvp.Value;
				XmlElement aNode = doc.CreateElement(c_XmlNodeName_FormDefinition);	// <FormDefinition>
				aNode.SetAttribute( c_XmlAttrName_usecontext, uc.ToString());
				viewNode.AppendChild( aNode );
				// The child is appended before InnerXml is set. Setting InnerXml parses the
				// string, so a definition that is not valid XML throws here.
				aNode.InnerXml = formDefinitionString;
			}
			if( unflagChanged )
				_changedSinceLastReadFromStorage = false;
			
			return viewNode;
		}
		#endregion Save/Load for Server based configuration

		#region private helper functions
		/// <summary>
		/// This is the only writer of _formDefs. It does not touch the changed flag or date;
		/// callers that mean a user change set those themselves.
		/// </summary>
		private void SetFormDefinitionAsReadFromStorage(TaUseContexts uc, String formDefinition)
		{
			switch(uc)
			{
				case TaUseContexts.PlannedStudies:
				case TaUseContexts.PerformedStudies:
				case TaUseContexts.PreliminaryReportedStudies:
				case TaUseContexts.ReportedStudies:
				case TaUseContexts.All:
					_formDefs[uc] = formDefinition;
					break;
				case TaUseContexts.Unknown:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				default:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
			}
		}

		/// <summary>
		/// This function will decode the encoded string.
		/// The format of encodedString must be xml entity reference encoded,
		/// like the example here: [ &lt; ] represents char [ &amp;lt; ].
		/// </summary>
		private string DecodeXmlEntityReferences(string encodedString)
		{
			StringBuilder sb = new StringBuilder(encodedString);
			sb.Replace("&lt;","<");
			sb.Replace("&gt;",">");
			// "&amp;" is replaced after "&lt;" and "&gt;". So "&amp;lt;" becomes the literal
			// "&lt;" and is not decoded a second time to "<".
			sb.Replace("&amp;","&");
			sb.Replace("&quot;","\"");
			sb.Replace("&apos;","'");
			return sb.ToString();
		}
		#endregion private helper functions

		#endregion Methods

		#region Logging
		private static readonly ILog log = LogManager.GetLogger(typeof(FormDefinitionSet));
		#endregion Logging
	}
}
