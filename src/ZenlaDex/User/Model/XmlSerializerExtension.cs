/*
 * Helpers that turn serializable objects and XmlDocument instances into LINQ to XML elements.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;

namespace ZenlaDex.User.Model
{
    internal static class XmlSerializerExtension
    {
        private static readonly ILog log;

        /// <summary>
        /// Passed to every Serialize call so the output carries none of the serializer's default
        /// xsi or xsd prefix declarations.
        /// </summary>
        private static readonly XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();

        static XmlSerializerExtension()
        {
            log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            // create an empty namespace
            xmlns.Add("", null);
        }

        public static XElement SerializeAsXElement(this XmlSerializer serializer, object o)
        {           
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                try
                {
                    serializer.Serialize(writer, o, xmlns);
                }
                catch (Exception e)
                {
                    // On failure the warning is logged and null is returned, so callers must
                    // handle a null element.
                    log.Warn("SerializeAsXElement: Unable to serialize object", e);
                    return null;
                }
                
            }

            // Root is null if nothing was written. Removing it detaches the element from the
            // temporary document, so the caller gets a parentless element that can be added
            // elsewhere.
            var xrv = doc.Root;
            if (xrv != null)
            {
                xrv.Remove();
            }

            return xrv;
        }

        public static XElement ToXElement(this XmlDocument xmlDocument)
        {
            return XElement.Load(new XmlNodeReader(xmlDocument));
        }
    }
}
