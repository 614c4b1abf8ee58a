namespace Quatenex.FentaRa.Data.Model.Interfaces
{
	/// <summary>
	/// Something whose properties can be read by name.
	/// </summary>
	public interface IPropertyReaderCollection
	{
	}
}
