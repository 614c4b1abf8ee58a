/*
 * Parses two XML strings, a selection and a description, into separate XmlDocument instances that
 * callers read through get-only properties. A malformed string does not throw out of the
 * constructor; the parser's message is kept in ParsingError, so callers should check it before
 * using either document.
 */
using ZenlaDex.Framework;
using System.Xml;

namespace ZenlaDex.AVIDlg
{
    #region Begin AVIDlgModel class
    public class AVIDlgModel : BaseModel
    {
        #region Begin XML_Selection class member

        #region Begin Private variables
        XmlDocument xmlSelection;
        #endregion End Private variables

        #region Begin Public property
        public XmlDocument XmlSelection
        {
            get
            {
                return xmlSelection;
            }
        }
        #endregion End Public property

        #endregion End XML_Selection class member


        #region Begin XML_Description class member

        #region Begin Private variables
        XmlDocument xmlDescription;
        #endregion End Private variables

        #region Begin Public property
        public XmlDocument XmlDescription
        {
            get
            {
                return xmlDescription;
            }
        }
        #endregion End Public property

        #endregion End XML_Description class member


        #region InputterComponent
        // if incorrect input xml data, set it !
        string strParsingError = "";

        public string ParsingError
        {
            get
            {
                return strParsingError;
            }
        }

        #region " Constructor "
        public AVIDlgModel(string strXmlSelection, string strXmlDescription)
        {
            // Specify XML selection for AVIDlg
            xmlSelection = new XmlDocument();
            // With no resolver, loading the string cannot fetch external DTDs or entities
            // referenced by the markup.
            xmlSelection.XmlResolver = null;
            // Specify XML description for AVIDlg
            xmlDescription = new XmlDocument();
            xmlDescription.XmlResolver = null;
            
            try
            {
                // The selection is parsed first; if it fails, the description is never loaded and
                // stays an empty document.
                xmlSelection.LoadXml(strXmlSelection);
                xmlDescription.LoadXml(strXmlDescription);
            }
            catch (XmlException e)
            {
                // Only the first failure's message is kept, and ParsingError stays empty when both
                // strings parse.
                strParsingError = e.Message;
            }
        }
        #endregion
        #endregion

    }
    #endregion End AVIDlgModel class

}
