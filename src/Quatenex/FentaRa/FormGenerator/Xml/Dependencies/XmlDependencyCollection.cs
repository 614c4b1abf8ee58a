/*
 * Maps the optional "dependencies:dependencies" element and its "dependencies:dependency" children
 * as a list of XmlDependency items. The element is shown only while the list is non-empty:
 * HideMappedNode tests Count, and each of Add, Clear and Remove re-runs AdaptMappedNodeVisibility
 * after changing the list.
 */
using System.Collections.Generic;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	public class XmlDependencyCollection : XmlOptionalNodeToCollectionMapper
	{
		#region Construction

		internal XmlDependencyCollection(XmlNode xmlParentNode, XmlBaseNode previousNode) 
		: base(xmlParentNode, "dependencies:dependencies", "dependencies:dependency", previousNode, XmlFormMessageNamespaceManager.Instance)
		{}

		#endregion

		#region Properties

		public XmlDependency this[int index] 
		{
			// Returns null, not an exception, when the item at the index is not an XmlDependency.
			get { return base[index] as XmlDependency; }
		}

		#endregion
				
		#region Operations

		public int Add(XmlDependency xmlDependency)
		{
			int returnValue = base.Add(xmlDependency);
			this.AdaptMappedNodeVisibility();
			return returnValue;
		}
		
		public void Clear()
		{
			base.Clear();	
			this.AdaptMappedNodeVisibility();
		}
		
		public void Remove(XmlDependency xmlDependency)
		{
			base.Remove(xmlDependency);
			this.AdaptMappedNodeVisibility();
		}
		
		#endregion
		
		#region Overrides of XmlBaseCollectionMapper

		protected internal override void RemapChildNodes()
		{}
		
		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			// Children are wrapped without a reference back to this collection.
			return new XmlDependency(innerNode);
		}

		protected override bool HideMappedNode()
		{
			return this.Count == 0;
		}

		#endregion

	}
}
