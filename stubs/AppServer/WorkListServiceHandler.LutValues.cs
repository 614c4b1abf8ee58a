// Stand-in for the application server's work list service (WorkListWebService.asmx): the window/level curves (LUTs) of
// DR images that the display's non-linear window/level tool offers, from data/luts.xml (one LUT element per curve: its
// name, the low and high end of its window as fractions of the pixel range, and its points as x,y pairs).
using System.Data;
using System.Xml.Linq;

namespace AppServer
{
	public partial class WorkListServiceHandler
	{
		/// <summary>
		/// The curves as one table of LUT_NAME, LUT_LOW, LUT_HIGH and LUT_DATA.
		/// </summary>
		public DataSet GetLUTValues()
		{
			var table = new DataTable("LUT");
			table.Columns.Add("LUT_NAME", typeof(string));
			table.Columns.Add("LUT_LOW", typeof(float));
			table.Columns.Add("LUT_HIGH", typeof(float));
			table.Columns.Add("LUT_DATA", typeof(string));
			lock (data.SyncRoot)
			{
				foreach (XElement lut in data["luts"].Root.Elements("LUT"))
					table.Rows.Add((string)lut.Attribute("name"), (float)lut.Attribute("low"), (float)lut.Attribute("high"), (string)lut.Attribute("data"));
			}
			var dataSet = new DataSet("LUTS");
			dataSet.Tables.Add(table);
			return dataSet;
		}
	}
}
