/*
 * Tests the manifest-creating program end to end, and the library's signing and validation
 * directly. The end-to-end tests build a throwaway installation-server folder with
 * InstallationServer. They run the executable through Run, with ALLUSERSPROFILE redirected so it
 * reads the test key pair, then inspect ServerManifest.xml or check that it is absent. The signing
 * tests skip the executable: they build a manifest in memory through SignedManifest and check
 * RSAValidator against Keys. Keys is the one key pair behind the key files on disk, the in-memory
 * signing and every validation, so all signature checks depend on that sharing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Validators;
using Xunit;

namespace Client.Tests.Deployment
{
    public class ManifestCreatorTests
    {
        /// <summary>
        /// One 1024-bit key pair for the whole class, so a manifest signed by the executable or in
        /// process validates against Keys.ToXmlString(false).
        /// </summary>
        private static readonly RSACryptoServiceProvider Keys = new RSACryptoServiceProvider(1024);

        /// <summary>An installation server's root folder (named with a space: -f takes the words up to the next flag as one folder):
        /// a version folder with two files and the post-processor assembly, and the key pair KeyGenerator leaves under %ALLUSERSPROFILE%.</summary>
        private static TempFolder InstallationServer()
        {
            var temp = new TempFolder();
            File.WriteAllText(temp.Combine("Client Installer", "6.0", "impax-client-main.exe"), "client");
            File.WriteAllText(temp.Combine("Client Installer", "6.0", "Help", "index.html"), "help");
            // The post-processor DLL sits in the root beside the 6.0 folder, not inside it;
            // WithoutThePostProcessorAssemblyNoManifestIsWritten deletes it from here.
            File.WriteAllText(temp.Combine("Client Installer", "Quatenex.Client.Updater.PostProcessor.dll"), "post-processor");
            // ToXmlString(true) includes the private parameters, while PublicKey.xml gets only the
            // public ones; both land under AllUsers, which Run makes the program's
            // ALLUSERSPROFILE.
            File.WriteAllText(temp.Combine("AllUsers", "Quatenex", "IMPAX Client Keys", "PrivateKey.xml"), Keys.ToXmlString(true));
            File.WriteAllText(temp.Combine("AllUsers", "Quatenex", "IMPAX Client Keys", "PublicKey.xml"), Keys.ToXmlString(false));
            return temp;
        }

        private static int Run(TempFolder server, string arguments, out string output)
        {
            // Run fills {0} with the unquoted root path and runs with the server folder as working
            // directory; for example "-v 6.0 -f {0}" becomes "-v 6.0 -f <server>/Client
            // Installer", which is why the folder name with a space matters.
            string exe = Path.Combine(DeploymentProgram.OutputFolder("ManifestCreator"), "ManifestCreator.exe");
            var environment = new Dictionary<string, string> { { "ALLUSERSPROFILE", Path.Combine(server.Path, "AllUsers") } };
            return DeploymentProgram.Run(exe, string.Format(arguments, Path.Combine(server.Path, "Client Installer")), server.Path, environment, out output);
        }

        [Fact]
        public void WritesASignedManifestOfTheVersionFolder()
        {
            using (TempFolder server = InstallationServer())
            {
                string output;
                Assert.Equal(0, Run(server, "-v 6.0 -f {0} -m installer.example", out output));

                string root = Path.Combine(server.Path, "Client Installer");
                var manifest = new XmlDocument();
                manifest.Load(Path.Combine(root, "ServerManifest.xml"));
                XmlElement element = manifest.DocumentElement;
                Assert.Equal("http://installer.example/ClientInstaller/6.0", element["UpdateLocation"].InnerText);
                Assert.Equal("PostProcessorLauncher.PostProcessor", element["PostProcessorClass"].InnerText);
                XmlElement[] files = element["Files"].ChildNodes.OfType<XmlElement>().ToArray();
                // Every listed name gets ".remove.xml" appended, and subfolder entries use forward
                // slashes; the arrays are compared in order, so the root file must come before
                // Help/index.html.
                Assert.Equal(new[] { "impax-client-main.exe.remove.xml", "Help/index.html.remove.xml" }, files.Select(f => f.GetAttribute("name")));
                using (var sha = SHA256.Create())
                {
                    // The hash is base64 SHA-256 of the .remove.xml file in the version folder, so
                    // the program must write that file beside the original; only the first entry
                    // is checked.
                    Assert.Equal(Convert.ToBase64String(sha.ComputeHash(File.ReadAllBytes(Path.Combine(root, "6.0", "impax-client-main.exe.remove.xml")))),
                        files[0].GetAttribute("hash"));
                }
                // Validation uses the PublicKey.xml the program leaves in the root, so the run
                // must also produce that file.
                Assert.True(new RSAValidator().Validate(element, File.ReadAllText(Path.Combine(root, "PublicKey.xml"))));
            }
        }

        /// <summary>
        /// Rejected argument sets: a version with no -v flag, no version at all, and a folder that
        /// does not exist. Each must exit with 255, print the message and write no manifest.
        /// </summary>
        [Theory]
        [InlineData("6.0 -f {0}", "Unknown arguments were passed in")]
        [InlineData("-f {0}", "Required version argument was not passed in")]
        [InlineData("-v 6.0 -f {0}/Missing", "was not found")]
        public void ArgumentsItCannotUseEndTheRunWithAMessage(string arguments, string message)
        {
            using (TempFolder server = InstallationServer())
            {
                string output;
                Assert.Equal(255, Run(server, arguments, out output));

                Assert.Contains(message, output);
                Assert.False(File.Exists(Path.Combine(server.Path, "Client Installer", "ServerManifest.xml")));
            }
        }

        [Fact]
        public void WithoutThePostProcessorAssemblyNoManifestIsWritten()
        {
            using (TempFolder server = InstallationServer())
            {
                File.Delete(Path.Combine(server.Path, "Client Installer", "Quatenex.Client.Updater.PostProcessor.dll"));

                string output;
                Assert.Equal(255, Run(server, "-v 6.0 -f {0} -m installer.example", out output));

                Assert.Contains("The PostProcessor Assembly file ( Quatenex.Client.Updater.PostProcessor.dll ) was not found", output);
                Assert.False(File.Exists(Path.Combine(server.Path, "Client Installer", "ServerManifest.xml")));
            }
        }

        /// <summary>
        /// Builds and signs a manifest in process with Keys' private key, using the same values the
        /// executable test expects; FolderPath here is the version folder itself, not the root that
        /// -f takes.
        /// </summary>
        private static XmlDocument SignedManifest(TempFolder server)
        {
            var settings = new ManifestSettings
            {
                FolderPath = Path.Combine(server.Path, "Client Installer", "6.0"),
                UpdateLocation = "http://installer.example/ClientInstaller/6.0",
                Version = "6.0",
                Key = Keys.ToXmlString(true),
                UsePostProcessor = true,
                PostProcessorAssembly = "Quatenex.Client.Updater.PostProcessor.dll",
                PostProcessorClass = "PostProcessorLauncher.PostProcessor"
            };
            return settings.Create();
        }

        [Theory]
        [InlineData("UpdateLocation", "http://elsewhere.example/ClientInstaller/6.0")]
        [InlineData("PostProcessorClass", "Other.PostProcessor")]
        [InlineData("Files", "")]
        public void AManifestChangedAfterSigningFailsTheValidator(string element, string value)
        {
            using (TempFolder server = InstallationServer())
            {
                XmlDocument manifest = SignedManifest(server);
                // Asserting success first makes sure the later failure comes from the edit and not
                // from a bad signature.
                Assert.True(new RSAValidator().Validate(manifest.DocumentElement, Keys.ToXmlString(false)));

                // Replacing the content of any one of these elements, including emptying the file
                // list, must break validation, so all three are covered by the signature.
                manifest.DocumentElement[element].InnerXml = value;

                Assert.False(new RSAValidator().Validate(manifest.DocumentElement, Keys.ToXmlString(false)));
            }
        }

        [Fact]
        public void AManifestWithoutSignatureOrSignedWithAnotherKeyFailsTheValidator()
        {
            using (TempFolder server = InstallationServer())
            {
                XmlDocument manifest = SignedManifest(server);
                // A freshly generated key has a different modulus, so the check fails; then
                // removing Signature must fail too, not pass because there is nothing to check.
                Assert.False(new RSAValidator().Validate(manifest.DocumentElement, new RSACryptoServiceProvider(1024).ToXmlString(false)));

                manifest.DocumentElement.RemoveChild(manifest.DocumentElement["Signature"]);

                Assert.False(new RSAValidator().Validate(manifest.DocumentElement, Keys.ToXmlString(false)));
            }
        }
    }
}
