// Stand-in for the RIS information service's study updates (RisInfoService), as a new report's options change the
// performing physician (PROTOCOL.SAMEAUTHORANDDONEBY) or invoicing physician (PROTOCOL.SAMEREVIEWERINVOICINGPHYS) of
// its studies: kept on the study in data/studies.xml (PerformingPhysician, InvoicingPhysician: physician keys of data/ris.xml);
// the text of a code (a study's protocol status, Code of data/ris.xml).
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class RisInfoServiceHandler
	{
		/// <summary>
		/// Keeps the properties named of each study (by its RIS key): its performing and invoicing physicians.
		/// </summary>
		public bool UpdateStudiesPartially(StudyInfo[] Studies, StudyProperty[] UpdatedProperties)
		{
			lock (data.SyncRoot)
			{
				foreach (StudyInfo study in Studies)
				{
					XElement kept = data["studies"].Root.Elements("Study").Single(s => (string)s.Attribute("RisStudyKey") == study.ID.IdText);
					if (UpdatedProperties.Contains(StudyProperty.PerformingPhysician))
						kept.SetAttributeValue("PerformingPhysician", study.PerformingPhysician.Id);
					if (UpdatedProperties.Contains(StudyProperty.InvoicingPhysician))
						kept.SetAttributeValue("InvoicingPhysician", study.InvoicingPhysician.Id);
				}
				data.Save("studies");
			}
			return true;
		}

		/// <summary>
		/// The text the RIS gives a code of the search type (a Code of data/ris.xml, as a protocol's status); null for one it does not know.
		/// </summary>
		public string TranslateCode(string code, string searchType)
		{
			return Ris.Elements("Code").Where(c => (string)c.Attribute("Code") == code && (string)c.Attribute("SearchType") == searchType)
				.Select(c => (string)c.Attribute("Text")).FirstOrDefault();
		}
	}
}
