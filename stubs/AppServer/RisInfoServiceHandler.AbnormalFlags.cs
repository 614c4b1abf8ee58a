// Stand-in for the RIS information service's list of abnormal flags (RisInfoService.GetAbnormalFlags), which the
// finish reporting dialog offers for a report: the AbnormalFlag elements of data/ris.xml.
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public partial class RisInfoServiceHandler
	{
		public List<AbnormalFlag> GetAbnormalFlags()
		{
			return Ris.Elements("AbnormalFlag").Select(f => new AbnormalFlag { Key = (int)f.Attribute("Key"), Code = (string)f.Attribute("Code"), Description = (string)f.Attribute("Description") }).ToList();
		}
	}
}
