/*
 * Maps the required qforms:error-code element onto a string property whose getter and setter read
 * and replace the element's inner text as is, with no conversion and nothing to remap.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public class XmlRuntimeErrorCode : XmlRequiredNodeToPropertyMapper
	{
		internal XmlRuntimeErrorCode(XmlNode parentNode, XmlBaseNode previousNode)
			: base(parentNode, "qforms:error-code", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
		}

		#region Public Properties

		internal string Value
		{
			get
			{				
				return MappedNode.InnerText;
			}
			set
			{
				MappedNode.InnerText = value;
			}
		}
		
		#endregion

		#region Overrides

		protected internal override void RemapChildNodes()
		{
		}

		#endregion

	}
}
