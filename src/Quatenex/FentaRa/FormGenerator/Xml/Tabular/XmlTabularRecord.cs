using System.Collections;

namespace Quatenex.FentaRa.FormGenerator.Xml.Tabular
{
	/// <summary>
	/// One record of tabular data: the table it belongs to and its attributes (fields).
	/// </summary>
	public class XmlTabularRecord
	{
		private string _tableId;
		private ArrayList _attributes = new ArrayList();

		public XmlTabularRecord(string tableId)
		{
			_tableId = tableId;
		}

		public string TableId
		{
			get { return _tableId; }
			set { _tableId = value; }
		}

		/// <summary>
		/// The XmlTabularRecordAttribute items, in the order they were added.
		/// </summary>
		public ArrayList Attributes
		{
			get { return _attributes; }
		}

		public void AddAttribute(XmlTabularRecordAttribute attribute)
		{
			_attributes.Add(attribute);
		}
	}
}
