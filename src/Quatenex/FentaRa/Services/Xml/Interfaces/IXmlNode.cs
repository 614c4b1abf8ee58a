namespace Quatenex.FentaRa.Services.Xml.Interfaces
{
	/// <summary>
	/// This interface groups all the dom framework classes relevant for the (de)serialization businesslogic.
	/// </summary>
	public interface IXmlNode
	{
		/// <summary>
		/// The node serialized as XML text.
		/// </summary>
		string Xml {get;}
	}	
}
