using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.ControlDefinition
{
	/// <summary>
	/// A control definition ("controls:control-definition"): the name of a kind of control, the
	/// component factory that implements it and the properties it takes.
	/// </summary>
	public class XmlControlDefinition : XmlRequiredNodeToLoadablePropertyMapper
	{
		private XmlControlPropertyDefinitionCollection _properties;

		public XmlControlDefinition() : base("controls:control-definition", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			_properties = new XmlControlPropertyDefinitionCollection(MappedNode, null);
		}

		protected internal override void RemapChildNodes()
		{
			_properties.MapChildNode(MappedNode, null);
		}

		public string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}

		/// <summary>
		/// "Type, Assembly" name of the component factory of the control.
		/// </summary>
		public string Implementation
		{
			get { return GetAttribute("implementation"); }
			set { SetAttribute("implementation", value); }
		}

		public XmlControlPropertyDefinitionCollection Properties
		{
			get { return _properties; }
		}
	}
}
