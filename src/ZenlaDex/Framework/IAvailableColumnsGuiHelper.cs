/*
 * Declares helpers that turn XML into Query controls and back, and that build a single Query
 * control from an attribute, operator and value. They also fill a combo box with available
 * attribute columns.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkListConstraints;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Instrumentation;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Helper for building and (de)serializing query controls of available columns.
	/// </summary>
	public interface IAvailableColumnsGuiHelper
	{
		/// <summary>
		/// Besides the XML, deserializing needs the model that supplies attributes and the
		/// DicomWarningsToDisplay level also used by CreateQueryControl.
		/// </summary>
		Query[] DeserializeToQueryControls(IAvailableColumnsModel availableColumnsModel, string xml, DicomWarningsToDisplay dicomWarningLevel);

		string SerializeFromQueryControls(Query[] controls);

		Query CreateQueryControl(IAvailableColumnsModel availableColumnsModel, AttributeStruct attr, QueryOperator selectedOperator, object selectedValue, DicomWarningsToDisplay dicomWarningLevel, List<Query> queries);

		void AddAvailableColumns(ComboBox comboBox, List<AttributeStruct> availableColumns);
	}
}
