using System.Collections;

namespace Quatenex.FentaRa.FormGenerator.Data
{
	/// <summary>
	/// A list of IAreaDataSection items (for example the sections that hold required fields).
	/// </summary>
	public class AreaDataSectionArrayList : ArrayList
	{
	}
}
