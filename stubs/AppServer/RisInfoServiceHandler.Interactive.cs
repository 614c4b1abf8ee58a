// Stand-in for the RIS information service's operations of the interactive editor (RisInfoService), which a
// SpeechMagic Interactive station's report editor loads at its set-up: the grammars (Grammar of data/ris.xml: language,
// type code, a department's, the grammar's text), the custom actions (macros M, formatting F) and fill-in fields, the
// navigation commands' prefix and suffix per language; and a standard report a spoken standard text names by its key.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class RisInfoServiceHandler
	{
		public IAGrammar[] GetInteractiveAllGrammars()
		{
			return Ris.Elements("Grammar").Select(g => new IAGrammar
			{
				InteractiveLanguage = Language(g),
				TypeCode = (string)g.Attribute("TypeCode"),
				IsDepartment = g.Attribute("Department") != null,
				DepartmentKey = (int?)g.Attribute("Department") ?? 0,
				GrammarBlob = Encoding.UTF8.GetBytes((string)g.Attribute("Text"))
			}).ToArray();
		}

		public bool GetInteractiveDataLists(out IADataLists IAListItems)
		{
			IAListItems = new IADataLists
			{
				AllCustomActions = Ris.Elements("CustomAction").Select(a => new IACustomAction { Key = (int)a.Attribute("Key"), Name = (string)a.Attribute("Name"), Type = (string)a.Attribute("Type") }).ToArray(),
				AllNavigationFields = Ris.Elements("NavigationField").Select(f => new IANavigationField { Key = (int)f.Attribute("Key"), Name = (string)f.Attribute("Name") }).ToArray()
			};
			return true;
		}

		public bool GetPrefixSuffixList(out IANavigationCommandList iaNavigationCommandList)
		{
			iaNavigationCommandList = new IANavigationCommandList
			{
				NavigationCommands = Ris.Elements("NavigationCommand").Select(c => new IANavigationCommand
				{
					InteractiveLanguage = Language(c),
					Prefix = (string)c.Attribute("Prefix"),
					Suffix = (string)c.Attribute("Suffix"),
					PrefixPhonetics = (string)c.Attribute("PrefixPhonetics"),
					SuffixPhonetics = (string)c.Attribute("SuffixPhonetics")
				}).ToArray()
			};
			return true;
		}

		/// <summary>
		/// The standard report of the key; none for a key the RIS does not know.
		/// </summary>
		public StandardReport[] GetStandardReport(string StandardReportID)
		{
			StandardReport report = GetStandardReportByKey(int.Parse(StandardReportID));
			return report == null ? null : new[] { report };
		}

		private static IALanguage Language(XElement element)
		{
			return new IALanguage { Id = (int)element.Attribute("Language"), Language = (string)element.Attribute("LanguageName") };
		}
	}
}
