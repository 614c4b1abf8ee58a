namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for Item.
	/// </summary>
	public interface IItem
	{
		/// <summary>
		/// The key and description are objects, not strings.
		/// </summary>
		object Key
		{
			get;
		}

		object Description
		{
			get;
		}
	}
}
