namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Raised by a mapped node before it changes its content, so its owner can make sure the node's
	/// parent is mapped.
	/// </summary>
	public delegate void XmlMappingHandler(object sender, System.EventArgs eventArgs);
}
