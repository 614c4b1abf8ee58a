/*
 * Builds an XML Schema in memory for tabular results: a root OQLResponse element marked as an
 * msdata DataSet, holding a choice with one element per distinct table id, each a sequence of
 * xs:string elements, one per attribute id. AddTable can be called repeatedly; the table id list
 * and per-table attribute id lists track what the schema already holds, so repeats are skipped and
 * new attributes are appended to the table's existing sequence. Xml serializes the schema as it
 * stands.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Collections;

namespace Quatenex.FentaRa.FormGenerator.Xml.Tabular
{
	/// <summary>
	/// Class to create a Xml Schema based on records and fields.
	/// </summary>
	public class XmlTabularXsd
	{
		private const string xmlMsDataURI = "urn:schemas-microsoft-com:xml-msdata";
		private const string xmlSchemaURI = "http://www.w3.org/2001/XMLSchema";

		private XmlSchema _tabularSchema;
		/// <summary>
		/// The choice under the root's complex type; every table element is added here, and it is
		/// the only place where an existing table's sequence can be found again.
		/// </summary>
		private XmlSchemaChoice _xmlOQLChoiceType;
		private ArrayList _tableIdsUsed =  new ArrayList();
		/// <summary>
		/// Maps each table id to an ArrayList of its attribute ids; TableDefined creates the entry
		/// together with the table id, so both collections hold the same tables.
		/// </summary>
		private Hashtable _attributeIdsUsed = new Hashtable();


		/// <summary>
		/// Default constructor.
		/// </summary>
		public XmlTabularXsd()
		{
			// Create Schema
			_tabularSchema = new XmlSchema();
			_tabularSchema.Namespaces.Add("msdata", xmlMsDataURI);

			// Generate Schema Ellements.
			_tabularSchema.Id = "OQLResponse";
			// The document only serves as a factory for the attribute; attached as an unhandled
			// attribute, it is written on the root element as IsDataSet="true" in the msdata
			// namespace.
			XmlDocument doc = new XmlDocument();
			XmlAttribute[] attributeArray = new XmlAttribute[1];
			attributeArray[0] = doc.CreateAttribute("IsDataSet", xmlMsDataURI);
            attributeArray[0].Value = "true";

			XmlSchemaElement schemaElement = new XmlSchemaElement();
			schemaElement.Name="OQLResponse";
			schemaElement.UnhandledAttributes = attributeArray;
			_tabularSchema.Items.Add(schemaElement);


			XmlSchemaComplexType complexType = new XmlSchemaComplexType();
			schemaElement.SchemaType = complexType;

			_xmlOQLChoiceType = new XmlSchemaChoice();
			complexType.Particle = _xmlOQLChoiceType;
		}


		/// <summary>
		/// Add a table to the Schema.
		/// </summary>
		public void AddTable(XmlTabularRecord record)
		{
			// Get the reference to the XmlSchemaSequence for sequence type.
			XmlSchemaSequence xmlTableTypeSequence = null;

			string tableId = record.TableId;
			// Only the first record of a table creates its element, complex type and sequence; for
			// later records the sequence stays null here.
			if(!IsTableDefined(tableId))
			{
				TableDefined(tableId);
			
				XmlSchemaElement schemaElement = new XmlSchemaElement();
				schemaElement.Name = tableId;
				_xmlOQLChoiceType.Items.Add(schemaElement);

				XmlSchemaComplexType complexType = new XmlSchemaComplexType();
				schemaElement.SchemaType = complexType;

				xmlTableTypeSequence = new XmlSchemaSequence();
				complexType.Particle = xmlTableTypeSequence;
			}

			// Add Attributes if necessary
			foreach(XmlTabularRecordAttribute attribute in record.Attributes)
			{
				if(!IsAttributeDefined(tableId, attribute.Id))
				{
					if(xmlTableTypeSequence == null)
					{
						// Locate the corresponding XmlTableTypeSequence
						xmlTableTypeSequence = GetCorrespondingXmlTypeSequence(tableId);
					}

					// Marking the id before adding it means an id repeated within one record is
					// added once, e.g. attributes A, B, A give the elements A and B.
					AttributeDefined(tableId, attribute.Id);
					AddAttribute(xmlTableTypeSequence, attribute);
				}
			}
		}


		/// <summary>
		/// Xml of the complete schema.
		/// </summary>
		public string Xml
		{
			get
			{
				StringWriter stringWriter = new StringWriter();
				_tabularSchema.Write(stringWriter, XmlTabularNamespaceManager.Instance);
				string schemaStr = stringWriter.ToString();

				// Skip the xml header and noise characaters. Better for debugging.
				Regex rex = new Regex (@"\r\n[ ]*");
                // Removes each CRLF together with the spaces indenting the next line, so "<a>\r\n
                // <b/>" becomes "<a><b/>".
                schemaStr = rex.Replace(schemaStr, "");

				// Drops everything up to and including the first '>', e.g. "<?xml
				// version=...?><xs:schema ...>" leaves "<xs:schema ...>".
				return schemaStr.Substring(schemaStr.IndexOf(">") + 1);
			}
		}


		private bool IsTableDefined(string tableId)
		{
			return _tableIdsUsed.Contains(tableId);
		}

		private void TableDefined(string tableId)
		{
			_tableIdsUsed.Add(tableId);
			ArrayList attributeArray = new ArrayList();
			_attributeIdsUsed.Add(tableId, attributeArray);
		}

		private bool IsAttributeDefined(string tableId, string attributeId)
		{
			ArrayList attributeIds = (ArrayList)_attributeIdsUsed[tableId];
			return attributeIds != null && attributeIds.Contains(attributeId);
		}

		private XmlSchemaSequence GetCorrespondingXmlTypeSequence(string tableId)
		{
			bool done = false;

			for(int i=0; !done && i < _xmlOQLChoiceType.Items.Count; i++)
			{
				XmlSchemaElement element = (XmlSchemaElement)_xmlOQLChoiceType.Items[i];
				if(element.Name == tableId)
				{
					XmlSchemaComplexType complexType = (XmlSchemaComplexType)element.SchemaType;
					XmlSchemaSequence sequence = (XmlSchemaSequence)complexType.Particle;
						
					return sequence;
				}
			}

			return null;
		}

		private void AttributeDefined(string tableId, string attributeId)
		{
			ArrayList attributeIds = (ArrayList)_attributeIdsUsed[tableId];
			if(attributeIds != null)
			{
				attributeIds.Add(attributeId);
			}
		}

		private void AddAttribute(XmlSchemaSequence xmlTableTypeSequence, XmlTabularRecordAttribute attribute)
		{
			XmlSchemaElement schemaElement = new XmlSchemaElement();
			string dataType = "string";

			schemaElement.Name = attribute.Id;
			schemaElement.SchemaTypeName = new XmlQualifiedName(dataType, xmlSchemaURI);	

			xmlTableTypeSequence.Items.Add(schemaElement);
		}
	}
}
