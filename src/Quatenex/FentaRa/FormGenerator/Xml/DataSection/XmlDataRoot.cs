/*
 * Maps one data root element: its name, type and read-only attributes, and its data properties
 * collection, which Initialize builds on the mapped node and RemapChildNodes binds again.
 */
using System;
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// One "data:data-root" element of the data section: a named, typed set of data properties.
	/// </summary>
	public class XmlDataRoot : XmlNodeToCollectionItemMapper
	{
		private XmlDataProperties _dataProperties;

		public XmlDataRoot() : base("data:data-root", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlDataRoot(XmlNode xmlNode) : base(xmlNode)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			_dataProperties = new XmlDataProperties(this, MappedNode, null);
			// A missing name attribute is written as an empty string, so Name reads "" rather than
			// null from then on.
			if (Name == null)
			{
				Name = String.Empty;
			}
		}

		protected internal override void RemapChildNodes()
		{
			_dataProperties.MapChildNode(MappedNode, null);
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return new XmlDataRoot(importedNode);
		}

		public string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}

		/// <summary>
		/// A missing or unknown type reads as "other".
		/// </summary>
		public DataRootType Type
		{
			get
			{
				string type = GetAttribute("type");
				// Checking Enum.IsDefined first keeps Enum.Parse from throwing. The match is
				// case-sensitive, so "Other" in another case also reads as other.
				if (type == null || !Enum.IsDefined(typeof(DataRootType), type))
				{
					return DataRootType.other;
				}
				return (DataRootType)Enum.Parse(typeof(DataRootType), type);
			}
			set { SetAttribute("type", value.ToString()); }
		}

		public bool ReadOnly
		{
			// Convert.ToBoolean gives false for a null string, so a missing attribute reads as
			// false. Text other than "true" or "false" in any case throws FormatException. The
			// setter writes lower case.
			get { return Convert.ToBoolean(GetAttribute("read-only")); }
			set { SetAttribute("read-only", value.ToString().ToLower()); }
		}

		public XmlDataProperties DataProperties
		{
			get { return _dataProperties; }
		}
	}
}
