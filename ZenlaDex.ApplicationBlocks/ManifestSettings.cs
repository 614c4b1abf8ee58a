/*
 * Builds a signed server manifest as an XML document. Create copies the settings into a
 * ServerManifest, and AddFiles walks FolderPath to add each file's relative path, size and SHA-256
 * hash. The serializer then writes the manifest into the document, and RSAValidator signs the root
 * element before the Signature element is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.ManifestData;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Validators;

namespace ZenlaDex.ApplicationBlocks.ApplicationUpdater
{
    /// <summary>
    /// What a server manifest is made from; Create lists the files of FolderPath and signs the
    /// result with Key (the RSA private key XML).
    /// </summary>
    public class ManifestSettings
    {
        public string FolderPath { get; set; }
        public string UpdateLocation { get; set; }
        public string Version { get; set; }
        public string Key { get; set; }
        public string ValidatorAssembly { get; set; }
        public string ValidatorClass { get; set; }
        public bool UsePostProcessor { get; set; }
        public string PostProcessorAssembly { get; set; }
        public string PostProcessorClass { get; set; }

        public XmlDocument Create()
        {
            var manifest = new ServerManifest
            {
                Version = Version,
                UpdateLocation = UpdateLocation,
                ValidatorAssembly = ValidatorAssembly,
                ValidatorClass = ValidatorClass,
                UsePostProcessor = UsePostProcessor,
                PostProcessorAssembly = PostProcessorAssembly,
                PostProcessorClass = PostProcessorClass,
                Files = new List<ManifestFile>()
            };
            // The empty prefix gives root files bare names, while files in subfolders carry their
            // relative folder path.
            AddFiles(new DirectoryInfo(FolderPath), "", manifest.Files);

            var namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the default xsi and xsd
            // declarations off the root element.
            namespaces.Add("", "");
            var doc = new XmlDocument();
            // The writer must be disposed before the document is read, so that DocumentElement
            // holds the whole serialized manifest.
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(typeof(ServerManifest)).Serialize(writer, manifest, namespaces);
            }
            // The signature is computed while the root still has no Signature element, which
            // matches the bytes Validate gets after stripping it from a clone.
            XmlElement signature = doc.CreateElement("Signature");
            signature.InnerText = new RSAValidator().Sign(doc.DocumentElement, Key);
            doc.DocumentElement.AppendChild(signature);
            return doc;
        }

        private static void AddFiles(DirectoryInfo dir, string prefix, List<ManifestFile> files)
        {
            foreach (FileInfo file in dir.GetFiles())
            {
                using (var hash = SHA256.Create())
                using (FileStream stream = file.OpenRead())
                {
                    files.Add(new ManifestFile
                    {
                        Name = prefix + file.Name,
                        Size = file.Length,
                        Hash = Convert.ToBase64String(hash.ComputeHash(stream))
                    });
                }
            }
            // Each folder's own files are listed before the files of its subfolders.
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                // For example, FolderPath/x/y/b.dll is recorded as "x/y/b.dll".
                AddFiles(subDir, prefix + subDir.Name + "/", files);
            }
        }
    }
}
