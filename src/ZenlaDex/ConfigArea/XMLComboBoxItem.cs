/*
 * A ComboBoxItem that also carries an XML string. The inherited Equals and GetHashCode still
 * compare only the display and database values, so XMLString plays no part in equality.
 */
namespace ZenlaDex.ConfigArea
{
    public class XMLComboBoxItem : ComboBoxItem
    {
        public XMLComboBoxItem(string theDisplayValue,
            string theDatabaseValue,
            string theXMLString) 
            : base(theDisplayValue, theDatabaseValue)
        {
            xmlString = theXMLString;
        }
        #region Properties
        public string XMLString
        {
            get { return xmlString; }
            set { xmlString = value; }
        }
        #endregion
        private string xmlString;
    }
}
