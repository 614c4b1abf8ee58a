namespace Quatenex.FentaRa.Data.Model.Interfaces
{
	/// <summary>
	/// Something whose properties can be written by name.
	/// </summary>
	public interface IPropertyWriterCollection
	{
	}
}
