/*
 * Extends the display/database value pair with an XML string, and supplies an IComparer that
 * orders such items by their database value.
 */
using System;
using System.Collections;

namespace ZenlaDex.CompositeLayoutChooser
{
	public class XMLComboBoxItem : ComboBoxItem
	{
		private string xmlString;

		public XMLComboBoxItem(string theDisplayValue,string theDatabaseValue,string theXMLData) :  base(theDisplayValue,theDatabaseValue)
		{
			xmlString = theXMLData;
		}

		public string XMLString
		{
			get { return xmlString; }
			set { xmlString = value; }
		}

	}

	// Sorts XMLComboBoxItem objects by their DatabaseValue, ignoring case.
	public class XMLComboBoxItemSorter : IComparer    
	{
		// Compare the DatabaseValue fileds of two objects.
		public int Compare(Object x, Object y)
		{
			XMLComboBoxItem itemX = x as XMLComboBoxItem;
			XMLComboBoxItem itemY = y as XMLComboBoxItem;
			// A negative, zero or positive result places x before, level with or after y, so "abc"
			// and "ABC" compare as equal.
			return string.Compare(itemX.DatabaseValue, itemY.DatabaseValue, true);
		}
	}
}
