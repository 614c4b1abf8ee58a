using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.ApplicationBlocks.ApplicationUpdater.ManifestData
{
    /// <summary>
    /// The server manifest: the version on offer, where its files are, how the manifest is
    /// validated, what runs after the update, and the files with their hashes. The signature covers
    /// everything else in the manifest.
    /// </summary>
    [XmlRoot("ServerManifest")]
    public class ServerManifest
    {
        public string Version { get; set; }
        public string UpdateLocation { get; set; }
        public string ValidatorAssembly { get; set; }
        public string ValidatorClass { get; set; }
        public bool UsePostProcessor { get; set; }
        public string PostProcessorAssembly { get; set; }
        public string PostProcessorClass { get; set; }

        [XmlArray("Files")]
        [XmlArrayItem("File")]
        public List<ManifestFile> Files { get; set; }

        public string Signature { get; set; }
    }
}
