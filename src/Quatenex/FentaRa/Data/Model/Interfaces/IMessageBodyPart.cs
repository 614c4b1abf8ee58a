namespace Quatenex.FentaRa.Data.Model.Interfaces
{
	/// <summary>
	/// A part of a form message (a section of it).
	/// </summary>
	public interface IMessageBodyPart
	{
	}
}
