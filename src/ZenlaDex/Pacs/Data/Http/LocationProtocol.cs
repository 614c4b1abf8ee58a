/*
 * Serializable holder for the values used in an HTTP multipart request: a cluster id, a numeric AE
 * reference, a file name and a file authorization string, each a plain get/set over a private
 * field.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data.Http
{
    /// <summary>
    /// Bean class containing attributes required for http multipart request.
    /// </summary>
    [Serializable]
    public class LocationProtocol
    {

        [XmlElement("cluster_id")]
        public string ClusterId
        {
            get { return this.clusterId; }
            set { this.clusterId = value; }
        }

        /// <summary>
        /// Stored as a 64-bit long, so ae_ref in XML must be a whole number within that range.
        /// </summary>
        [XmlElement("ae_ref")]
        public long AeRef
        {
            get { return this.aeRef; }
            set { this.aeRef = value; }
        }

        [XmlElement("file_name")]
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        [XmlElement("file_authorization")]
        public string FileAuthorization
        {
            get { return this.fileAuthorization; }
            set { this.fileAuthorization = value; }
        }


        private string clusterId;
        private long aeRef;
        private string fileName;
        private string fileAuthorization;
    }
}
