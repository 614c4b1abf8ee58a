using System;
using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Collection item for an element that carries a name and a value (for example a property
	/// element). The value is the element's text unless a subclass maps it elsewhere.
	/// </summary>
	public abstract class XmlAttributeExtensionElementToValueMapper : XmlNodeToCollectionItemMapper
	{
		protected XmlAttributeExtensionElementToValueMapper(XmlNode xmlNode) : base(xmlNode)
		{
		}

		/// <summary>
		/// mustMapOnInit runs Initialize at once, for nodes that are built new rather than read.
		/// </summary>
		protected XmlAttributeExtensionElementToValueMapper(XmlNode xmlNode, bool mustMapOnInit) : base(xmlNode)
		{
			if (mustMapOnInit)
			{
				Initialize();
			}
		}

		public virtual string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}

		public virtual string Value
		{
			get { return MappedNode.InnerText; }
			set { MappedNode.InnerText = value; }
		}

		protected override void Initialize()
		{
		}

		protected internal override void RemapChildNodes()
		{
		}

		/// <summary>
		/// The copy is of the same concrete type, made through its (XmlNode) constructor.
		/// </summary>
		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return (XmlBaseNode)Activator.CreateInstance(GetType(), new object[] { importedNode });
		}
	}
}
