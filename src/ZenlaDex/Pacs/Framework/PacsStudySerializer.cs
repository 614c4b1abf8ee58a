/*
 * Turns a list of PacsStudy objects into indented XML listing only their GlobalStudyId values, and
 * reads such XML back into a list of GlobalStudyId, not into studies. Both directions use an
 * XmlSerializer for List<GlobalStudyId>. Failures are logged and not rethrown: Serialize then
 * returns whatever text was written, and Deserialize returns null. The study list is fixed at
 * construction; the parameterless constructor leaves it null, and such an instance serializes to
 * an empty string and is only useful for Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Serializes a list of PACS studies as the list of their global study ids
    /// and deserializes such a list of global study ids.
    /// </summary>
    public class PacsStudySerializer
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.PacsStudySerializer");

        List<PacsStudy> studyList;

        public PacsStudySerializer()
            : this(null)
        {
        }

        public PacsStudySerializer(List<PacsStudy> studyList)
        {
            this.studyList = studyList;

        }

        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            // A null study list yields an empty string; an empty list still produces an XML
            // element with no entries.
            if (studyList != null)
            {
                XmlWriter writer = null;
                try
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // No XML declaration is written, so the text begins directly with the list's
                    // root element.
                    settings.OmitXmlDeclaration = true;
                    settings.Indent = true;

                    List<GlobalStudyId> svc = new List<GlobalStudyId>();
                    foreach ( PacsStudy pacsStudy in studyList)
                    {
                        // Only the global study id of each study is kept; no other study data
                        // reaches the XML.
                        svc.Add(pacsStudy.GlobalStudyId);
                    }

                    XmlSerializer ser = new XmlSerializer(typeof(List<GlobalStudyId>));
                    writer = XmlWriter.Create(sb, settings);

                    ser.Serialize(writer, svc);
                }
                catch (Exception e)
                {
                    log.Error("Serialize(): could not serialize study", e);
                }
                finally
                {
                    // Closing the writer flushes any buffered output into sb; this happens in
                    // finally, before sb.ToString() is read below.
                    if (writer != null)
                        writer.Close();
                }
            }
            return sb.ToString();
        }

        public List<GlobalStudyId> Deserialize( string serializedStudyList)
        {
            StringReader sr = null;
            XmlReader reader = null;
            List<GlobalStudyId> globalStudyList = null;
            
            try
            {
                // the XmlSerializer(Type) constructor reuses its generated assembly, which avoids
                // a memory leak, see :
                // http://support.microsoft.com/default.aspx?scid=kb;EN-US;886385
                XmlSerializer ser = new XmlSerializer(typeof(List<GlobalStudyId>));
                
                // A null input makes the StringReader constructor throw; that is caught below and
                // the method returns null.
                sr = new StringReader(serializedStudyList);
                // DTDs are refused and no resolver is set, so input that carries a DTD fails to
                // read (it is logged and null is returned) and no external resources are loaded.
                reader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                // CanDeserialize checks that the root element matches what the serializer expects
                // for the list type; XML with any other root gives null without throwing.
                if ( ser.CanDeserialize(reader) )
                    globalStudyList = ser.Deserialize(reader) as List<GlobalStudyId>;
                else
                    globalStudyList = null;
            }
            catch (Exception e)
            {
                log.Error("Deserialize(): could not deserialize", e);
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
                if (reader != null)
                    reader.Close();
            }
            // Null after a logged failure or when the root does not match; otherwise the ids in
            // document order.
            return globalStudyList;
        }
    }
}
