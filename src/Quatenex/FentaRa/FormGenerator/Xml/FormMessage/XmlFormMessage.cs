/*
 * Wraps a whole form message element and builds its two sections. Initialize finds or creates the
 * form definition element, then builds the data section with the definition section as its
 * previous node. RemapChildNodes runs Initialize again, so both section objects are replaced.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	/// <summary>
	/// A whole form message ("qforms:form-message"): the form definition section followed by the
	/// data section. Loading XML maps both sections again.
	/// </summary>
	public class XmlFormMessage : XmlRequiredNodeToLoadablePropertyMapper
	{
		private XmlFormDefinitionSection _definitionSection;
		private XmlFormDataSection _dataSection;

		public XmlFormMessage() : base("qforms:form-message", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			XmlNode definitionNode = MappedNode.SelectSingleNode("qforms:form-definition", XmlFormMessageNamespaceManager.Instance);
			if (definitionNode == null)
			{
				definitionNode = CreateElement(MappedNode.OwnerDocument, "qforms:form-definition", XmlFormMessageNamespaceManager.Instance);
				// Prepending places a newly created definition element ahead of any children
				// already in the message.
				MappedNode.PrependChild(definitionNode);
			}
			_definitionSection = new XmlFormDefinitionSection(this, definitionNode, false);
			_dataSection = new XmlFormDataSection(MappedNode, _definitionSection);
		}

		protected internal override void RemapChildNodes()
		{
			// New section objects are created here; references taken earlier still point to the
			// old ones.
			Initialize();
		}

		public XmlFormDefinitionSection DefinitionSection
		{
			get { return _definitionSection; }
		}

		public XmlFormDataSection DataSection
		{
			get { return _dataSection; }
		}
	}
}
