using System.Xml.Serialization;

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Request to the file download service for a packaged file (Type "VIEWER" for the disc
    /// viewer); FileVersion is the version the client already has, so the server sends a package
    /// only when it has another one.
    /// </summary>
    [XmlRoot(ElementName = "file_download_request")]
    public class FileDownloadRequest
    {
        [XmlElement("type")]
        public string Type { get; set; }

        [XmlElement("file_version")]
        public string FileVersion { get; set; }
    }
}
