using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Creates free-standing nodes for mapping classes that are built before they are added to a
	/// document.
	/// </summary>
	public class XmlUtility
	{
		private XmlUtility()
		{
		}

		/// <summary>
		/// The node belongs to a new document of its own and is not attached to it.
		/// </summary>
		public static XmlNode CreateNode(string elementTag, XmlNamespaceManager xmlNamespaceManager)
		{
			return XmlManipulationHelper.CreateElement(new XmlDocument(), elementTag, xmlNamespaceManager);
		}
	}
}
