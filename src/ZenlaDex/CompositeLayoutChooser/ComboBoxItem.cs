/*
 * Pairs a text shown to the user with a separate value for storage; the constructor sets both and
 * the properties keep them writable.
 */
namespace ZenlaDex.CompositeLayoutChooser
{
	public class ComboBoxItem
	{
		private string displayValue;
		private string databaseValue;
		
		public ComboBoxItem(string theDisplayValue,string theDatabaseValue)
		{
			displayValue = theDisplayValue;
			databaseValue = theDatabaseValue;
		}

		public string DisplayValue
		{
			get { return displayValue; }
			set { displayValue = value; }
		}

		public string DatabaseValue
		{
			get { return databaseValue; }
			set { databaseValue = value; }
		}
	}
}
