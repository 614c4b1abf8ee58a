/*
 * Maps the optional "tablelayout:columns" element and its "tablelayout:column" children as
 * XmlColumn items, found by index or by column name. The element is shown only while at least one
 * column exists; Add, Clear and Remove re-evaluate that after changing the list.
 */
using System;
using System.Collections.Generic;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.TableLayout
{
	public class XmlColumnCollection : XmlOptionalNodeToCollectionMapper
	{
		#region Construction

		internal XmlColumnCollection(XmlNode xmlParentNode, XmlBaseNode previousNode) 
		: base(xmlParentNode, "tablelayout:columns", "tablelayout:column", previousNode, XmlFormMessageNamespaceManager.Instance)
		{}

		#endregion

		#region Properties

		public XmlColumn this[int index] 
		{
			get { return base[index] as XmlColumn; }
		}

		public XmlColumn this[string columnName]
		{
			get 
			{
				// Returns the first column with an exactly equal name, or null; XmlColumn turns a
				// missing name into "", so Equals has a string to work on, and a null argument
				// matches nothing.
				foreach (XmlColumn column in this.InnerList)
				{
					if (column.ColumnName.Equals(columnName))
					{
						return column;
					}
				}

				return null;
			}
		}

		#endregion
		
		#region Operations

		public int Add(XmlColumn xmlColumn)
		{
			int returnValue = base.Add(xmlColumn);
			this.AdaptMappedNodeVisibility();
			return returnValue;
		}
		
		public void Clear()
		{
			base.Clear();	
			this.AdaptMappedNodeVisibility();
		}

		public void Remove(XmlColumn xmlColumn)
		{
			base.Remove(xmlColumn);
			this.AdaptMappedNodeVisibility();
		}

		#endregion

		#region Overrides of XmlBaseCollectionMapper

		protected internal override void RemapChildNodes()
		{}

		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			return new XmlColumn(innerNode);
		}

		protected override bool HideMappedNode()
		{
			return this.Count == 0;
		}

		#endregion

	}
}
