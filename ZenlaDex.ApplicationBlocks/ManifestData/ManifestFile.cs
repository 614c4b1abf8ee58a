using System.Xml.Serialization;

namespace ZenlaDex.ApplicationBlocks.ApplicationUpdater.ManifestData
{
    /// <summary>
    /// One file of the version folder: its path relative to that folder (with '/'), its size and
    /// its SHA-256 hash in base64.
    /// </summary>
    public class ManifestFile
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("size")]
        public long Size { get; set; }

        [XmlAttribute("hash")]
        public string Hash { get; set; }
    }
}
