/*
 * Holds user search settings. SavedFavouriteSearch pairs a name with query data and compares two
 * searches by their name and by the XML of their queries. SearchConfiguration describes one search
 * tab and turns its SearchEngines value into a display name and a URL template by indexing two
 * parallel arrays. The list subclasses give typed collections of these objects.
 */
using System;
using System.Data;
using log4net;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Xml.Serialization;
using System.Collections.Generic;

namespace ZenlaDex.Client.Core.Data
{
	/// <summary>
	/// Summary description for SavedFavouriteSearch.
	/// </summary>
	[Serializable]
	public class SavedFavouriteSearch
	{
		/// <summary>
		/// Used only by Equals, to record a query that cannot be serialized.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.SavedFavouriteSearch");
		
		private string name;
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

        public SearchTypes SearchType { get; set; }
        
        public QueryContentData QueryContentData { get; set; }

		/// <summary>
		/// Throws ArgumentException when obj is not a SavedFavouriteSearch, null included.
		/// Otherwise two searches are equal when their names match exactly and their query data
		/// serializes to identical XML text. A serialization failure is logged and counts as not
		/// equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			SavedFavouriteSearch compareObj = obj as SavedFavouriteSearch;
			if (compareObj == null)
			{
				throw new ArgumentException("object to compare must be a SavedFavouriteSearch");
			}

			string thisQuery;
			string thatQuery;
			try
			{
				thisQuery = SerializationHelper.ToXml(this.QueryContentData);
				thatQuery = SerializationHelper.ToXml(compareObj.QueryContentData);
			}
			catch (Exception ex)
			{
				log.Error("Error serializing saved favourite searches", ex);
				return false;
			}
			return (name.Equals(compareObj.Name) && thisQuery.Equals(thatQuery));
		}

		/// <summary>
		/// Every instance returns the same hash, so hashed collections put them all in one bucket
		/// and rely entirely on Equals to tell them apart.
		/// </summary>
		public override int GetHashCode()
		{
			//For sanity check in case we are using SavedFavouriteSearch as a key in a HashList
			//Return the same hash for all instances to force an exact match
			return 1;
		}
	}

	/// <summary>
	/// Typed list of search tab configurations, marked serializable like its items.
	/// </summary>
	[Serializable]
	public class SearchConfigurations : System.Collections.Generic.List<SearchConfiguration>
	{
	}

	[Serializable]
	public class SearchConfiguration
	{
		private SearchEngines searchEngine;
		private string[] searchAttributes;
		private string[] ignoreWords;
		private string customUrl;
		private bool enabled;
		/// <summary>
		/// Hotkey and MaximizeOnHotkey are stored as given; nothing in this class checks them.
		/// </summary>
		private System.Windows.Forms.Keys hotkey;
		private bool maximizeOnHotkey;
		private string tabName;
		private Guid tabUid;
		private int tabIndex;
		private bool hideNavigation;
		private bool hideSearchEngines;
		private bool hideConfigureButton;
		private TabLoadOptions tabLoadOption;

        /// <summary>
        /// Index i holds the name for SearchEngines value i, so the order must match that enum. The
        /// last entry is a localized label read when the instance is created.
        /// </summary>
        private readonly string[] searchEngineDisplayNames = new string[] {"Google",
                "NEJM",
                "JAMA",
                "SearchingRadiology.com",
                "ESR",
                "SearchingPediatrics.com",
                "YottaLook",
                "Radiology Search.NET",
                ZenlaDex.LanguageResources.LR.GetString("LR_CUSTOM")};
      
        public string[] SearchEngineDisplayNames
        {
            get { return searchEngineDisplayNames; }
        }
        
        public SearchEngines SearchEngine
		{
			get
			{
				return searchEngine;
			}
			set
			{
				searchEngine = value;
			}
		}

        public string SearchEngineDisplayName
        {
            // Ignore (a new tab's engine, none chosen yet) has no name: empty, so no list item is selected.
            get { return (int)searchEngine < searchEngineDisplayNames.Length ? searchEngineDisplayNames[(int)searchEngine] : string.Empty; }
        }

        /// <summary>
        /// Same index order as the display names. Each template carries the [SEARCH_TERMS] token in
        /// its query, and the last entry is empty.
        /// </summary>
        private readonly string[] searchEngineUrls = new string[] { 
            "http://www.google.com/search?hl=en&q=[SEARCH_TERMS]&btnG=Google+Search", //Google
                "http://search.nejm.org/search?w=[SEARCH_TERMS]", //NEJM
                "http://jama.ama-assn.org/cgi/search?fulltext=[SEARCH_TERMS]&quicksearch_submit.x=0&quicksearch_submit.y=0", //JAMA
                "http://www.google.com/custom?cx=011395900027724474856%3A-fthocjmqru&q=[SEARCH_TERMS]&sa=Search&cof=GFNT%3A%23000000%3BGALT%3A%23008000%3BLH%3A11%3BCX%3ASearchingRadiology%252Ecom%3BVLC%3A%23663399%3BDIV%3A%23336699%3BFORID%3A0%3BT%3A%23000000%3BALC%3A%230000CC%3BLC%3A%230000CC%3BS%3Ahttp%3A%2F%2Fwww.searchingradiology.com%2F%3BL%3Ahttp%3A%2F%2Fwww.searchingradiology.com%2FSearchingRadiologyGoogleLogo.gif%3BGIMP%3A%23000000%3BLP%3A1%3BBGC%3A%23FFFFFF%3BAH%3Aleft&client=google-coop-np", //SearchingRadiology.com
                "http://www.myesr.org/cms/website.php?searchterm=[SEARCH_TERMS]&action=search&id=%2Fen%2Fsearch_results.htm", //ESR
                "http://www.google.com/cse?cx=011395900027724474856%3Afrm-_zid-3s&ie=UTF-8&q=[SEARCH_TERMS]&sa=Search&siteurl=www.searchingpediatrics.com%2F&loading=1", //SearchingPediatrics.com
                "http://www.yottalook.com/results_web.php?q=[SEARCH_TERMS]&hq=more:web", //YottaLook
                "http://www.radiologysearch.net/radiologysearching.cgi?q=[SEARCH_TERMS]&cx=000531006990207643792%3Apyj5uplji-q&sa.x=8&sa.y=8&sa=Search&Kd8LIo8=&s0sdfJg6d=&id=&search=&l=en&user_screen=&cof=FORID%3A9#1121", //Radiology Search.NET
                string.Empty
                                             };

        /// <summary>
        /// Example: the enum value 1 selects the second template; a value of 9 or more falls past
        /// the nine entries and gives an empty string.
        /// </summary>
        public string SearchEngineUrl
        {
            get { return (int)searchEngine < searchEngineUrls.Length ? searchEngineUrls[(int)searchEngine] : string.Empty; }
        }

		public string[] SearchAttributes
		{
			get
			{
				return searchAttributes;
			}
			set
			{
				searchAttributes = value;
			}
		}

		public string[] IgnoreWords
		{
			get
			{
				return ignoreWords;
			}
			set
			{
				ignoreWords = value;
			}
		}

		public string CustomUrl
		{
			get
			{
				return customUrl;
			}
			set
			{
				customUrl = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		public System.Windows.Forms.Keys Hotkey
		{
			get
			{
				return hotkey;
			}
			set
			{
				hotkey = value;
			}
		}

		public bool MaximizeOnHotkey
		{
			get
			{
				return maximizeOnHotkey;
			}
			set
			{
				maximizeOnHotkey = value;
			}
		}

		public string TabName
		{
			get
			{
				return tabName;
			}
			set
			{
				tabName = value;
			}
		}

		/// <summary>
		/// Stored as a Guid and exposed as text. Setting text that is not a GUID makes the Guid
		/// constructor throw, and the stored id is left unchanged.
		/// </summary>
		public string TabUid
		{
			get
			{
				return tabUid.ToString();
			}
			set
			{
				tabUid = new Guid(value);
			}
		}

		public int TabIndex
		{
			get
			{
				return tabIndex;
			}
			set
			{
				tabIndex = value;
			}
		}

		public bool HideNavigation
		{
			get
			{
				return hideNavigation;
			}
			set
			{
				hideNavigation = value;
			}
		}

		public bool HideSearchEngines
		{
			get
			{
				return hideSearchEngines;
			}
			set
			{
				hideSearchEngines = value;
			}
		}

		public bool HideConfigureButton
		{
			get
			{
				return hideConfigureButton;
			}
			set
			{
				hideConfigureButton = value;
			}
		}

		public TabLoadOptions TabLoadOption
		{
			get
			{
				return tabLoadOption;
			}
			set
			{
				tabLoadOption = value;
			}
		}

		/// <summary>
		/// Each new configuration gets a fresh tab id until TabUid is set, for example during
		/// deserialization.
		/// </summary>
		public SearchConfiguration()
		{
			tabUid = Guid.NewGuid();
			
			int searchEnginesCount = Enum.GetValues(typeof(SearchEngines)).Length;
		}
	}
	
	/// <summary>
	/// Typed list of LastUpdatedDataItem with no added behaviour.
	/// </summary>
	public class LastUpdatedDataItems : System.Collections.Generic.List<LastUpdatedDataItem>
	{
		public LastUpdatedDataItems()
		{
		}
	}
}
