/*
 * Wraps one data-property XML element, exposing its attributes as typed properties and its child
 * value elements as an XmlDataPropertyValues collection. The public constructor builds a new
 * standalone element. The internal one wraps an existing node and keeps the owning
 * XmlDataProperties, which Key reads. Initialize writes defaults only for attributes that are
 * absent, so a fresh node reads back as empty path, String, Other and not multiple. Nodes loaded
 * from XML keep their stored values.
 */
using System;
using System.Text;
using System.Xml;

using Quatenex.FentaRa.FormGenerator.Data.Interfaces;
using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
using Quatenex.FentaRa.Services.Xml.Serializer;



namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	public class XmlDataProperty : XmlNodeToCollectionItemMapper
	{
		private XmlDataPropertyValues _dataPropertyValues;
		/// <summary>
		/// Owning collection, set only by the internal constructor; Key reads its data root, so Key
		/// needs an instance created through that constructor.
		/// </summary>
		private XmlDataProperties _propertiesCollection;

		public XmlDataProperty() : base("data:data-property", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlDataProperty(XmlDataProperties properties, XmlNode xmlNode) : base(xmlNode)
		{
			_propertiesCollection = properties;
			Initialize();
		}

		protected override void Initialize()
		{
			// The values collection wraps the same mapped node; RemapChildNodes re-points it when
			// the node changes.
			_dataPropertyValues = new XmlDataPropertyValues(this, MappedNode, null);
			
			//Ensuring good initialization
			if (DataPath == null)
			{
				//Sometines data-path is not defined
				DataPath = String.Empty;
			}
			
			//Setting default data type to string if this node is not created from updateing system
			if (GetAttribute("data-type") == null)
			{
				// Each default is written only when GetAttribute returns null, so existing
				// attribute values are never overwritten.
				DataPropertyDataType = DataTypeEnum.String;
			};

			//Setting default property type to Other if this node is not created from updateing system
			if (GetAttribute("property-type") == null)
			{
				PropertyType = DataPropertyTypeEnum.Other;
			};

			//Setting default value for is-multiple to false if this node is not created from updateing system
			if (GetAttribute("is-multiple") == null)
			{
				IsMultiple = false;
			};
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			// importedNode is the deep copy that Clone() imports into a new document; the copy
			// shares the same owning collection.
			return new XmlDataProperty(_propertiesCollection, importedNode);
		}

		protected internal override void RemapChildNodes()
		{
			_dataPropertyValues.MapChildNode(MappedNode, null);
		}

		public string DataPath
		{
			get { return GetAttribute("data-path"); }
			set { SetAttribute("data-path", value); }
		}

		public DataTypeEnum DataPropertyDataType
		{
			get { return DataTypeConvertor.ConvertToDataType(GetAttribute("data-type")); }
			set { SetAttribute("data-type", value.ToString()); }
		}

		public bool IsMultiple
		{
			get { return Convert.ToBoolean(GetAttribute("is-multiple")); }
			// Written lower-case as "true" or "false"; Convert.ToBoolean parses either case and
			// returns false for a null string.
			set {SetAttribute("is-multiple", value.ToString().ToLower()); }
		}

		public string SingleValue
		{
			get { return MappedNode.InnerText; }
			set 
			{
				// Only single-valued nodes accept a text value; the getter returns the whole
				// InnerText, which for multi-valued nodes includes the value children's text.
				if (IsMultiple)
				{
					throw new XmlException("Should set single value for multi-value property nodes");
				}
				MappedNode.InnerText = value;
			}
		}

		public string DisplayValue
		{
			get
			{
				// An explicit display-value attribute always wins over computed text.
				string value = GetAttribute("display-value");
				if (value != null)
				{
					return value;
				}

				if (!IsMultiple)
				{
					return SingleValue;
				}

				// Joins the values' display texts with "##", e.g. values A, B and C give
				// "A##B##C"; no values give an empty string.
				StringBuilder result = new StringBuilder();
				bool isFirstTime = true;
				foreach (XmlDataPropertyValue propertyValue in DataPropertyValues)
				{
					if (isFirstTime)
					{
						isFirstTime = false;					
					}
					else
					{
						result.Append("##");
					}
					result.Append(propertyValue.DisplayValue);
				}
				
				return result.ToString();
			}
			set { SetAttribute("display-value", value); }

		}
		
		public DataPropertyTypeEnum PropertyType
		{
			get
			{
				try
				{
					// A missing attribute makes Enum.Parse throw ArgumentNullException, a subclass
					// of ArgumentException, so both missing and unknown names fall back to Other.
					return (DataPropertyTypeEnum)Enum.Parse(typeof(DataPropertyTypeEnum), GetAttribute("property-type"));
				}
				catch (ArgumentException)
				{
					return DataPropertyTypeEnum.Other;
				}
			}
			set { SetAttribute("property-type", value.ToString()); }
		}

		public XmlDataPropertyValues DataPropertyValues
		{
			get
			{
				return _dataPropertyValues;
			}
		}
		
		public XmlDataPropertyKey Key
		{
			get
			{
				// A new key is built on each call from the owning data root's type, name and
				// read-only flag plus this node's DataPath.
				return new XmlDataPropertyKey(_propertiesCollection._dataRoot.Type, _propertiesCollection._dataRoot.Name, _propertiesCollection._dataRoot.ReadOnly, DataPath);
			}
		}
	}
}
