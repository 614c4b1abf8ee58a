namespace Quatenex.FentaRa.FormGenerator.Data
{
	/// <summary>
	/// The data of one area of a form, as attached to an area data provider.
	/// </summary>
	public interface IAreaDataSection
	{
	}
}
