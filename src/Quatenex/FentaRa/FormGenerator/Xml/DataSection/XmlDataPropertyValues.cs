/*
 * Keeps the value elements of one multi-value data property under an optional "data:values"
 * element. After Add and Clear it calls AdaptMappedNodeVisibility, which consults HideMappedNode,
 * so the element is shown only while at least one value exists.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// The values of a multi-value data property ("data:values"); the element is hidden while it
	/// holds no value.
	/// </summary>
	public class XmlDataPropertyValues : XmlOptionalNodeToCollectionMapper
	{
		private XmlDataProperty _dataProperty;

		internal XmlDataPropertyValues(XmlDataProperty dataProperty, XmlNode parentNode, XmlBaseNode previousNode)
			: base(parentNode, "data:values", "data:value", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
			_dataProperty = dataProperty;
		}

		public XmlDataPropertyValue this[int index]
		{
			get { return base[index] as XmlDataPropertyValue; }
		}

		public int Add(XmlDataPropertyValue xmlDataPropertyValue)
		{
			int returnValue = base.Add(xmlDataPropertyValue);
			// Visibility is adapted after the item is added, so Count is already 1 when the first
			// value arrives.
			this.AdaptMappedNodeVisibility();
			return returnValue;
		}

		public new void Clear()
		{
			base.Clear();
			this.AdaptMappedNodeVisibility();
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			return new XmlDataPropertyValue(innerNode);
		}

		protected override bool HideMappedNode()
		{
			// Example: after Clear, Count is 0 and the element is hidden; one Add makes it 1 and
			// shown.
			return this.Count == 0;
		}
	}
}
