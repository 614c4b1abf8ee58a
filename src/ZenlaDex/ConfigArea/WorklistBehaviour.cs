/*
 * Holds worklist settings (keeping the list up to date, a polling value, including ronds, and
 * whether report sign-off needs authentication) as plain properties and converts them to and from
 * XML with XmlSerializer. ToXml returns an empty string when serialization fails, and
 * CreateFromXml returns null for empty input, input lacking the root element name, or a failed
 * deserialization, so callers must handle both results.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.Xml.Serialization;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// This class is used to set and save the worklist behaviours. 
    /// (1) Keep the worklist updated
    /// (2) The time interval of before worklist update
    /// (3) Whether the worklist includes ronds
    /// </summary>
    [XmlRootAttribute]
    public class WorklistBehaviour
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private bool keepUpToDate;
        /// <summary>
        /// Stored as given; no range check is made in this class.
        /// </summary>
        private int pollingFrequency;

        private bool includeRonds;

        private bool reportSignOffAuthenticationRequired;

        public bool KeepUpToDate
        {
            get
            {
                return keepUpToDate;
            }
            set
            {
                keepUpToDate = value;
            }
        }

        public int PollingFrequency
        {
            get
            {
                return pollingFrequency;
            }
            set
            {
                pollingFrequency = value;
            }
        }

        public bool IncludeRonds
        {
            get
            {
                return includeRonds;
            }
            set
            {
                includeRonds = value;
            }
        }

        public bool ReportSignOffAuthenticationRequired
        {
            get
            {
                return reportSignOffAuthenticationRequired;
            }
            set
            {
                reportSignOffAuthenticationRequired = value;
            }            
        }

        /// <summary>
        /// convert the object to an xml string
        /// </summary>
        public string ToXml()
        {
            try
            {
                // Built from the runtime type, so a derived type would serialize with its own
                // members.
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter writer = new XmlTextWriter(stringWriter);
                // Writing an empty raw string moves the writer out of its start state, so the
                // serializer does not emit an XML declaration.
                writer.WriteRaw("");
                serializer.Serialize(writer, this);
                return stringWriter.ToString();
            }
            catch (Exception ex)
            {
                log.Error("ToXml(): could not serialize", ex);
            }

            // Reached only after a logged serialization error.
            return "";
        }


        /// <summary>
        /// The function used to re-create the object from an xml string.
        /// </summary>
        public static WorklistBehaviour CreateFromXml(string xml)
        {
            // A cheap pre-check: any non-empty string containing the root name anywhere passes on
            // to full deserialization.
            if (string.IsNullOrEmpty(xml) == false &&
                xml.IndexOf("WorklistBehaviour") != -1)
            {
                try
                {
                    // The as cast gives null if the helper returns an object of another type.
                    return SerializationHelper.FromXml(typeof(WorklistBehaviour), xml) as WorklistBehaviour;
                }
                catch (Exception ex)
                {
                    log.Error("CreateFromXml(): could not deserialize", ex);
                }
            }
            
            return null;
        }
    }
}
