/*
 * Maps one dependency element: a targets collection followed by an action. Initialize builds both
 * on the mapped node, and RemapChildNodes binds them again in the same order. The type attribute
 * is read through the DependencyType enum by name.
 */
using System;
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// One "dependencies:dependency" element: its targets and the action done on them.
	/// </summary>
	public class XmlDependency : XmlNodeToCollectionItemMapper
	{
		private XmlTargetCollection _targets;
		private XmlAction _action;

		public XmlDependency() : base("dependencies:dependency", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlDependency(XmlNode xmlNode) : base(xmlNode)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			_targets = new XmlTargetCollection(MappedNode, null);
			// The targets collection is passed as the action's previous node, so the targets must
			// be created before the action.
			_action = new XmlAction(MappedNode, _targets);
		}

		protected internal override void RemapChildNodes()
		{
			_targets.MapChildNode(MappedNode, null);
			_action.MapChildNode(MappedNode, _targets);
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return new XmlDependency(importedNode);
		}

		/// <summary>
		/// A missing or unknown type reads as Uninitialized.
		/// </summary>
		public DependencyType Type
		{
			get
			{
				string type = GetAttribute("type");
				// Enum.IsDefined is checked first so that Enum.Parse never sees an unknown name;
				// the match is case-sensitive.
				if (type == null || !Enum.IsDefined(typeof(DependencyType), type))
				{
					return DependencyType.Uninitialized;
				}
				return (DependencyType)Enum.Parse(typeof(DependencyType), type);
			}
			set { SetAttribute("type", value.ToString()); }
		}

		public XmlTargetCollection Targets
		{
			get { return _targets; }
		}

		public XmlAction Action
		{
			get { return _action; }
		}
	}
}
