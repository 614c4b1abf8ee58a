using System.Collections.Generic;
using System.Xml;

namespace ZenlaDex.Tree
{
	/// <summary>
	/// An XML node seen as a tree node: its value, its parent (null for the node the walk started
	/// from) and its descendants.
	/// </summary>
	public class XmlNodeWrapper
	{
		public XmlNode Value { get; set; }

		public XmlNodeWrapper Parent { get; set; }

		/// <summary>
		/// This node and all nodes below it, parents before their children, in document order.
		/// The list is taken before it is returned, so callers may change the nodes while walking it.
		/// </summary>
		public IEnumerable<XmlNodeWrapper> GetDescendantsAndSelf()
		{
			List<XmlNodeWrapper> nodes = new List<XmlNodeWrapper>();
			Collect(this, nodes);
			return nodes;
		}

		private static void Collect(XmlNodeWrapper node, List<XmlNodeWrapper> nodes)
		{
			nodes.Add(node);
			if (node.Value == null)
				return;

			foreach (XmlNode child in node.Value.ChildNodes)
			{
				Collect(new XmlNodeWrapper { Value = child, Parent = node }, nodes);
			}
		}
	}
}
