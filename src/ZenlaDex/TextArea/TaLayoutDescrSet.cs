using System;
using System.Collections;
using System.Xml;
using log4net;
using ZenlaDex.Client.Core;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.TextArea
{

	/// <summary>
	/// A set of TaLayoutDescrs, one for each UseContext.
	/// </summary>
	public class TaLayoutDescrSet
	{
		#region Fields

		/// <summary>
		/// XML name of root node when saving configuration differences.
		/// </summary>
		internal const string c_XmlNodeName_LayoutDescrSet = "LayoutDescrSet";
		/// <summary>
		/// XML name of node containing a Layout Description when saving configuration differences.
		/// </summary>
		internal const string c_XmlNodeName_LayoutDescr = "LayoutDescr";
		/// <summary>
		/// Name of "usecontext" attribute used when saving configuration differences.
		/// </summary>
		internal const string c_XmlAttrName_usecontext = "usecontext";
		#endregion Fields

		#region Initialization/Clean-Up
		/// <summary>
		/// Creates an empty TaLayoutDescrSet.
		/// </summary>
		public TaLayoutDescrSet()
		{
			// Keys are TaUseContexts values, with All as the fallback; values are TaLayoutDescr
			// instances held by reference.
			_layouts = new Hashtable();
		}
		#endregion Initialization/Clean-Up

		#region Properties
		/// <summary>
		/// Is true if the configuration was changed after loading from server.
		/// </summary>
		public bool Changed
		{
			get{ return _changedSinceLastReadFromStorage; }
		}
		#endregion Properties

		#region Methods

		#region Exposed Department

		/// <summary>
		/// Creates a new TaLayoutDescrSet which is equal to this one.
		/// </summary>
		public TaLayoutDescrSet Clone()
		{
			TaLayoutDescrSet clone = new TaLayoutDescrSet();
			TaLayoutDescr old;
			foreach( System.Collections.DictionaryEntry kvp in _layouts)
			{
				old = (TaLayoutDescr)kvp.Value;
				// Each layout is cloned so that edits to the copy never reach the layouts of this
				// set.
				old = old.Clone();
				clone.SetLayoutDescrAsReadFromStorage((TaUseContexts)kvp.Key, old);
			}
			return clone;
		}
		
		/// <summary>
		/// This function returns the TaLayoutDescr for the TaUseContext passed,
		/// If the UseContext is unknown to this TaLayoutDescrSet,
		/// it will return null.
		/// </summary>
		public TaLayoutDescr GetLayoutDescr(TaUseContexts uc)
		{
			TaLayoutDescr result = null;
			switch(uc)
			{
				case TaUseContexts.PlannedStudies:
				case TaUseContexts.PerformedStudies:
				case TaUseContexts.PreliminaryReportedStudies:
				case TaUseContexts.ReportedStudies:
					// A specific entry wins over All. Without either, null is returned, so callers
					// must check for null.
					if(_layouts.Contains(uc))
					{
						result = (TaLayoutDescr)_layouts[uc];	// return the layout for this specific UseContexts 
					}
					else if(_layouts.Contains(TaUseContexts.All))
					{
						result = (TaLayoutDescr)_layouts[TaUseContexts.All];	// return the layout for All UseContexts
					}
					else
					{
						result = null;	// no layout available
					}
					break;
				case TaUseContexts.All:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				case TaUseContexts.Unknown:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				default:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
			}
			return result;
		}

		/// <summary>
		/// This function allows you to replace the TaLayoutDescr for any TaUseContexts value.
		/// </summary>
		public void SetLayoutDescr(TaUseContexts uc, TaLayoutDescr layoutDescr)
		{
			// The layout is stored by reference; later edits to the passed object change this set
			// directly.
			_changedSinceLastReadFromStorage = true;
			SetLayoutDescrAsReadFromStorage(uc, layoutDescr);
		}

		/// <summary>
		/// Update the information about the panels visibility on all LayoutDescr of this set.
		/// This method must be called when a given LayoutDescr is changed in order to keep
		///  the visibility of the textarea panels in the TextArea layout coherent.		
		/// </summary>
		public void UpdateVisiblePanelSettings(TaUseContexts uc, TaLayoutDescr layoutDescr)
		{
			IDictionaryEnumerator layoutDescrSetEnum = _layouts.GetEnumerator();
			while(layoutDescrSetEnum.MoveNext())
			{
				// Every other stored layout, including the All fallback, gets the five visibility
				// flags copied from the given layout. Heights and splitters are left alone.
				if(uc!=(TaUseContexts)layoutDescrSetEnum.Key)
				{
					TaLayoutDescr anLayoutDescr = (TaLayoutDescr)layoutDescrSetEnum.Value;
					anLayoutDescr.PostStudyVisible = layoutDescr.PostStudyVisible;
					anLayoutDescr.PreStudyVisible = layoutDescr.PreStudyVisible;
					anLayoutDescr.StudyHighLightsVisible = layoutDescr.StudyHighLightsVisible;
					anLayoutDescr.StudyListVisible = layoutDescr.StudyListVisible;
					anLayoutDescr.StudyVisible = layoutDescr.StudyVisible;
				}
			}
		}

		#endregion Exposed Depart.

		#region Save/Load for File based configuration
		/// <summary>
		/// This routine will load the TaLayoutDescrSet from an Xml string.
		/// </summary>
		public void LoadFromXmlString(String xmlConfigString)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.LoadXml(xmlConfigString);
			}
			catch (XmlException e)
			{
				// The whole XML string is logged, then the method returns with the existing
				// layouts unchanged.
				log.Error("LoadFromXmlString(): could not create document from xml: " + xmlConfigString, e);
				return;
			}

			if( xmlDoc.DocumentElement != null )
			{
				XmlNode aNode;
				XmlNode rootNode = xmlDoc.DocumentElement;
				XmlNodeList childNodeList= rootNode.SelectNodes(c_XmlNodeName_LayoutDescr);
				foreach(XmlNode layoutDescrNode in childNodeList)
				{
					aNode = layoutDescrNode.Attributes[c_XmlAttrName_usecontext];
					TaUseContexts uc = TaUseContexts.Unknown;

					if( aNode != null )
					{
						try
						{
							uc = (TaUseContexts)Enum.Parse( typeof(TaUseContexts), aNode.Value, true);
						}
						catch
						{
							uc = TaUseContexts.Unknown;
						}
					}

					// Entries with a missing or unknown usecontext are skipped without logging.
					if( uc != TaUseContexts.Unknown )
					{
						bool parseXmlSuccess = false;
						TaLayoutDescr taLayoutDescr = new TaLayoutDescr ();
						try
						{
							// A layout that fails to load is logged and dropped; the other entries
							// still load.
							taLayoutDescr.LoadFromXmlNode( layoutDescrNode );
							parseXmlSuccess = true;
						}
						catch (Exception e)
						{
							log.Error( "Exception occured while parsing Xml configuration string for the TextArea's layout description.", e);
						}
						//only if the Xml is valid should we accept the configuration, 
						//otherwise it will crash the client later on.
						if(parseXmlSuccess)
						{
							SetLayoutDescrAsReadFromStorage( uc, taLayoutDescr );
						}
					}
				}
			}
		}

		/// <summary>
		/// This routine will save the TaLayoutDescrSet in its current configuration into an XmlString.
		/// </summary>
		public string SaveToXmlString(bool unflagChanged)
		{
			XmlDocument doc = new XmlDocument();
			// SaveToxmlNode already clears the flag when unflagChanged is true, so the clearing
			// below repeats it.
			XmlNode root = SaveToxmlNode(doc, unflagChanged);
			if( unflagChanged )
				_changedSinceLastReadFromStorage = false;

			return root.OuterXml;
		}
		#endregion Save/Load for File based configuration

		#region Save/Load for Server based configuration
		/// <summary>
		/// Creates an XmlElement node that can be written to configServer.
		/// </summary>
		public XmlNode SaveToxmlNode(XmlDocument doc, bool unflagChanged)
		{
			XmlElement root = doc.CreateElement(c_XmlNodeName_LayoutDescrSet); // <LayoutDescrSet>
			TaUseContexts uc;
			TaLayoutDescr layoutDescr;
			XmlElement node;
			foreach(System.Collections.DictionaryEntry kvp in _layouts)
			{
				uc = (TaUseContexts)kvp.Key;
				layoutDescr = (TaLayoutDescr)kvp.Value;
				node = layoutDescr.SaveToXmlNode(doc);
				node.SetAttribute( c_XmlAttrName_usecontext, uc.ToString());
				root.AppendChild( node );	// <LayoutDescr>
			}
			if( unflagChanged )
				_changedSinceLastReadFromStorage = false;

			return root;
		}
		#endregion Save/Load for Server based configuration

		/// <summary>
		/// Method normalizes the layouts stored in this class, whose usecontexts are different
		/// from the given one.
		/// </summary>
		/// <param name="currentLayout">Current given Layout based on a UseContext.</param>
		/// <param name="selectedLayout">Selected TextAreaLayout.</param>
		public void NormalizeLayouts(TaLayoutDescr currentLayout, TextAreaLayout.TextAreaLayouts selectedLayout)
		{

			// A null layout leaves every stored layout unchanged.
			if(currentLayout == null)
				return;

			int listHeight = currentLayout.HeightStudyList;
			int splitLeft = currentLayout.SplitterLeft;
			int splitTop = currentLayout.SplitterTop;
			int postHeight = currentLayout.HeightPostStudy;
			int stHighHeight = currentLayout.HeightStudyHighLights;

			// The given layout is updated too when it is stored in this set. Its values were read
			// above first, so it keeps them.
			IDictionaryEnumerator layoutDescrSetEnum = _layouts.GetEnumerator();
			while(layoutDescrSetEnum.MoveNext())
			{
				TaLayoutDescr anLayoutDesc = (TaLayoutDescr)layoutDescrSetEnum.Value;
				anLayoutDesc.HeightStudyList = listHeight;
				anLayoutDesc.SplitterTop = splitTop;
				anLayoutDesc.SplitterLeft = splitLeft;

				// Post-study height is shared only for layouts Four and Five, and highlights
				// height only for Six. Other layouts share just the list height and splitters.
				switch(selectedLayout)
				{
					case TextAreaLayout.TextAreaLayouts.Four:
					case TextAreaLayout.TextAreaLayouts.Five:
						anLayoutDesc.HeightPostStudy = postHeight;
						break;
					case TextAreaLayout.TextAreaLayouts.Six:
						anLayoutDesc.HeightStudyHighLights = stHighHeight;
						break;
				}
			}
		}

		#region private helper functions
		private void SetLayoutDescrAsReadFromStorage(TaUseContexts uc, TaLayoutDescr layoutDescr)
		{
			switch(uc)
			{
				case TaUseContexts.PlannedStudies:
				case TaUseContexts.PerformedStudies:
				case TaUseContexts.PreliminaryReportedStudies:
				case TaUseContexts.ReportedStudies:
				case TaUseContexts.All:
					_layouts[uc] = layoutDescr;
					break;
				case TaUseContexts.Unknown:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
				default:
					throw new ArgumentOutOfRangeException("TaUseContexts uc", uc, "This is not a valid value.");
			}
		}
		#endregion private helper functions

		#endregion Methods

		#region Fields
		/// <summary>
		/// This logger is looked up by name, not by type.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.TaLayoutDescrSet");
		private Hashtable _layouts;
		private bool _changedSinceLastReadFromStorage;
		#endregion Fields
	}
}
