using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data.Http
{
    // custom underlying object used to unmarshal the dicom scu web service's response body
    [ XmlRoot( ElementName = "DicomScuResponse", Namespace = "http://www.quatenex.com/hc" ) ]
    public class DicomScuResponse
    {
        /// <summary>
        /// Maps the Code and Description elements of the response body, both in the root element's
        /// namespace, through the XmlSerializer.
        /// </summary>
        private Int32 code;
        private String description;

        [ XmlElement( "Code" ) ]
        public Int32 Code
        {
            get { return code; }
            set { code = value; }
        }

        [ XmlElement( "Description" ) ]
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
