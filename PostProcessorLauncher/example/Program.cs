using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Interfaces;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.ManifestData;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.Validators;

// What the updater service does once an update's files are in: checks the server manifest's signature with the
// public key, then loads the post-processor the manifest names (its assembly, from the manifest's folder) and runs it.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("Example.exe ServerManifest.xml PublicKey.xml");
            return 1;
        }
        var document = new XmlDocument { XmlResolver = null };
        document.Load(args[0]);
        if (!new RSAValidator().Validate(document.DocumentElement, File.ReadAllText(args[1])))
        {
            Console.WriteLine("The manifest's signature is not valid: nothing is run");
            return 2;
        }
        var manifest = (ServerManifest)new XmlSerializer(typeof(ServerManifest)).Deserialize(new XmlNodeReader(document.DocumentElement));
        Console.WriteLine("Manifest of version {0}: {1} files", manifest.Version, manifest.Files.Count);
        if (!manifest.UsePostProcessor)
        {
            return 0;
        }
        string assembly = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), manifest.PostProcessorAssembly);
        var postProcessor = (IPostProcessor)Assembly.LoadFrom(assembly).CreateInstance(manifest.PostProcessorClass);
        Console.WriteLine("Running {0} from {1}", manifest.PostProcessorClass, assembly);
        postProcessor.Run();
        return 0;
    }
}
