/*
 * Prepares one version folder on an installation server and writes ServerManifest.xml describing
 * it. Main parses the command-line switches and fills in defaults, then makes the root folder the
 * current directory so the bare file names it checks and copies resolve there. It merges any
 * retargetable-module folders into the version folder and copies the config, script and redist
 * files in. It then renames every file in the version tree to end in .remove.xml, except the
 * post-processor and validator assemblies. Once both key files are found, it fills an instance
 * with the root folder, version, private key XML and update URL, and generateManifestFile passes
 * these to ManifestSettings and saves the result; -1 is returned as the exit code on any failure,
 * 0 on success.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Reflection;
using log4net;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater;
using ZenlaDex.ApplicationBlocks.ApplicationUpdater.ManifestData;

namespace ZenlaDex.PACS.Client.Updater
{
	public class ManifestCreator
	{
		/// <summary>
		/// The logger is named after the declaring type, found by reflection so the line needs no
		/// class name.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private const string ValidatorAssembly = "ZenlaDex.ApplicationBlocks.dll";
		private const string ValidatorClass = "ZenlaDex.ApplicationBlocks.ApplicationUpdater.Validators.RSAValidator";
		private const bool UsePostProcessor = true;
		private const string PostProcessorFile = "PostProcessor.exe";
		private const string OldPostProcessorFile = "Quatenex.Client.Updater.PostProcessor.dll";
		private const string PostProcessorClass = "PostProcessorLauncher.PostProcessor"; // the class in the post-processor assembly (001)

        /// <summary>
        /// This folder name is looked for both under the root folder and under the version folder;
        /// its contents are merged into the version folder and the folder is then deleted.
        /// </summary>
        private const string ModuleRetargetableFolder = "Module Retargetable Folder";

        /// <summary>
        /// %ALLUSERSPROFILE% is expanded once, when the type is initialized; the root element of
        /// this file becomes the manifest Key.
        /// </summary>
        private static readonly string PrivateKeyFile = Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Quatenex\IMPAX Client Keys\PrivateKey.xml");
        /// <summary>
        /// The public key is required and is copied into the root folder as PublicKey.xml.
        /// </summary>
        private static readonly string PublicKeyFile = Environment.ExpandEnvironmentVariables(@"%ALLUSERSPROFILE%\Quatenex\IMPAX Client Keys\PublicKey.xml");

        /// <summary>
        /// Both names are relative, so they resolve against the current directory, which Main sets
        /// to the root folder before using them.
        /// </summary>
        private const string postRunScriptFile = "postrun.vbs";
        private const string clientConfigFile = "ClientConfig.xml";

		public string UpdateLocation {get;set;}
		public string Folder { get; set; }
		public string Version { get; set; }
		public string Key { get;set; }
		public string PostProcessorAssembly {get;set;}
		/// <summary>
		/// Every property starts as an empty string rather than null, so unset values reach
		/// ManifestSettings as empty text.
		/// </summary>
		public ManifestCreator()
		{
			this.PostProcessorAssembly = "";
			this.Key="";
			this.Version = "";
			this.Folder = "";
			this.UpdateLocation="";
		}

		/// <summary>
		/// Debug messages go only to the log, while logInfo and logError also echo to the console.
		/// </summary>
		private static void logDebug(string message)
		{
			log.Debug(message);
		}

		private static void logInfo(string message)
		{
			log.Info(message);
			Console.WriteLine(message);
		}

		private static void logError(string message)
		{
            log.Error(message);
			Console.WriteLine(message);
		}

		private static int Main(string[] args)
		{
			logInfo("Creating manifest file. (This may take a few moments)...");
			logDebug("In Main() ");
			
			string folder = "";
			string version = "";
			string protocol = "";
			string vroot = "";
			string machineName = "";
			string currArg = "";

			// A switch sets currArg, and each later plain argument is added to that switch's
			// value. An argument that arrives before any switch is rejected.
			foreach (String arg in args)
			{
				// Handle the -h or --help argument first, since it doesn't
				// require a prefix.
				if(arg == "-h" || arg == "--help")
				{
					ShowHelp();
					return 0;
				}
				else if (arg == "-v" || arg == "-f" || arg == "-u" || arg == "-d" || arg == "-m")
				{
					currArg = arg;
				}
				else if (currArg == "-v")
				{
					// Pieces after -v are joined with nothing between them, so "-v 6.0 .0" gives
					// "6.0.0".
					version += arg;
				}
				else if (currArg == "-f")
				{
					// Each -f piece is followed by a space so a path split by the shell is
					// rebuilt: "-f C:\My Folder" gives "C:\My Folder ", and TrimEnd later drops
					// the final space.
					folder += arg + " ";
				}
				else if (currArg == "-u")
				{
					protocol += arg;
				}
				else if (currArg == "-d")
				{
					vroot += arg;
				}
				else if (currArg == "-m")
				{
					// Only the last value after -m is kept.
					machineName = arg;
				}
				else
				{
                    // Reached, for example, by a bare "6.0.0" with no -v before it.
                    logError("Unknown arguments were passed in");
					return -1;
				}
			}
			// The version is the only required switch; each of the others has a default below.
			if (version == "")
			{
				logError("Required version argument was not passed in");
				Console.WriteLine();
				ShowHelp();
				return -1;
			}
			if (folder == "")
			{
				string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				logDebug("No folder argument was passed in.  Defaulting to " + path);
				folder = path;
			}

			if (protocol == "")
			{
				logDebug("No URL protocol specified, defaulting to https");
				protocol = "http";
			}
			if (vroot == "")
			{
				logDebug("No virtual directory specified, defaulting to ClientInstaller");
				vroot = "ClientInstaller";
			}
			if (machineName == "")
			{
				// Asks DNS for the entry of the local host name and uses the full host name it
				// returns.
				machineName = Dns.GetHostEntry(Dns.GetHostName()).HostName;
				logDebug("No local machine name specified, using " + machineName);
			}
			// Removes the trailing space left by the -f joining above.
			folder = folder.TrimEnd();

			if (!Directory.Exists(folder))
			{
				logError("The folder specified ( " + folder + " ) was not found ");
				return -1;
			}

			// Make sure the folder is the current directory.
			Directory.SetCurrentDirectory(folder);

			// Make sure the post processor assemly is located in the folder specified.
			if (!File.Exists(OldPostProcessorFile))
			{
				logError("The PostProcessor Assembly file ( " + OldPostProcessorFile + " ) was not found ");
				return -1;
			}

			// Move Module Retargetable files if any to latest version folder
			DirectoryInfo destDir = new DirectoryInfo(Path.Combine(folder, version));

			// check for folder in ClientInstaller root
			DirectoryInfo srcDir = new DirectoryInfo(Path.Combine(folder, ModuleRetargetableFolder));
			// First pass: the module folder under the root folder, if present, is merged into the
			// version folder.
			RecursivelyMoveFiles(srcDir, destDir);

			// check for folder in version folder root
			srcDir = new DirectoryInfo(Path.Combine(Path.Combine(folder, version), ModuleRetargetableFolder));
			// Second pass: here the source sits inside the destination, so its files move up one
			// level before the source tree is deleted.
			RecursivelyMoveFiles(srcDir, destDir);

            // copy file to overwrite the one currently there (if exists).
            if (File.Exists(clientConfigFile))
            {
                // A failed copy is logged but does not stop the run.
                try
                {
                    File.Copy(clientConfigFile, Path.Combine(destDir.FullName, clientConfigFile), true);
                }
                catch (Exception e)
                {
                    logError("Could not copy ClientConfig file: " + e);
                }
            }
            // only copy the postrun script in if we find it.  Do not fail if we don't, since it's not required
            if (File.Exists(postRunScriptFile))
            {
                try
                {
                    File.Copy(postRunScriptFile, Path.Combine(destDir.FullName, postRunScriptFile), true);
                }
                catch (Exception e)
                {
                    logError("Could not copy postrun.vbs script: " + e);
                }
            }

            string sourceFile = "Managed-DirectX-SDK-Redist-Apr2006.exe";
            // A redist file that is missing is skipped without an error by CopyRedistFile.
            string sourcePath = Path.Combine(folder, "redist") + @"\" + sourceFile;
            string destPath = Path.Combine(folder, version) + @"\" + sourceFile;

            CopyRedistFile(sourcePath, destPath);

            sourceFile = "vcredist_x86.exe";
            sourcePath = Path.Combine(folder, "redist") + @"\" + sourceFile;
            destPath = Path.Combine(folder, version) + @"\" + sourceFile;

            CopyRedistFile(sourcePath, destPath);

            // This must run after the copies above, so the config, script and redist files just
            // placed in the version folder are renamed too. For example, vcredist_x86.exe becomes
            // vcredist_x86.exe.remove.xml.
            RenameIISFiles(new DirectoryInfo(Path.Combine(folder, version)));

			// The key check comes after the version folder has already been changed, so a missing
			// key leaves the moved and renamed files as they are.
			if (!File.Exists(PublicKeyFile))
			{
				logError("The public key specified ( " + PublicKeyFile + " ) was not found. Make sure to run KeyGenerator.exe before running the admin install. ");
				Console.WriteLine("Press any key to continue...");
				// Waits for Enter so the message stays readable before the process exits.
				Console.ReadLine();
				return -1;
			}
			try
			{
				// Overwrites any PublicKey.xml already in the root folder.
				File.Copy(PublicKeyFile, folder + @"\PublicKey.xml", true);
			}
			catch (Exception e)
			{
				Console.WriteLine("Could not copy public key file to virtual directory.  Error was " + e.Message);
				Console.ReadLine();
				return -1;
			}

			string keyString = "";
			if (!File.Exists(PrivateKeyFile))
			{
                logError("The private key specified ( " + PrivateKeyFile + " ) was not found. Make sure to run KeyGenerator.exe before running the admin install. ");
				Console.WriteLine("Press any key to continue...");
				Console.ReadLine();
				return -1;
			}
			XmlDocument doc = new XmlDocument();
			// With no resolver, no external DTDs or entities are fetched while the key file loads.
			doc.XmlResolver = null;
			doc.Load(PrivateKeyFile);
			if(doc.DocumentElement!=null)
				keyString = doc.DocumentElement.OuterXml;

			logDebug("Version is " + version + ";\n Folder is " + folder);

			ManifestCreator creator = new ManifestCreator();
			string fullVersionPath = protocol+"://"+machineName+"/"+vroot+"/"+version;
			creator.Folder=folder;
			creator.Version=version;
			creator.Key=keyString;
			// The post-processor is given as a bare file name, while generateManifestFile gives
			// the validator a full path under the root folder.
			creator.PostProcessorAssembly = OldPostProcessorFile;
			creator.UpdateLocation = fullVersionPath;

			// A nonzero result means the exception was already logged inside generateManifestFile.
			if (creator.generateManifestFile() != 0)
			{
				return -1;
			}
			return 0;
		}

        /// <summary>
        /// Overwrites the destination. A copy failure is logged and ignored, so the caller always
        /// continues.
        /// </summary>
        private static void CopyRedistFile(string source, string dest)
        {
            // if file does not exist, it was not in the Redist directory, and so can't be copied up.  This isn't an error. 
            if (File.Exists(source))
            {
                try
                {
                    File.Copy(source, dest, true);
                }
                catch (Exception e)
                {
                    logError("Could not copy '" + source + "'" + e);
                }
            }
        }

		private static void ShowHelp()
		{
			Console.WriteLine("Creates a manifest file for a given version of IMPAX on the Installation Server.");
			Console.WriteLine();
			Console.WriteLine("CreateManifest -v IMPAXVersion [-f RootInstallFolder]");
			Console.WriteLine("              [-u URLProtocol] [-d VirtualDirectory] [-m MachineName]");
			Console.WriteLine();
			Console.WriteLine("    IMPAXVersion       - The version to create the manifest for. (e.g. 6.0.0)");
			Console.WriteLine("    RootInstallFolder  - The root folder on the Installation server.");
			Console.WriteLine("                         (e.g. c:\\Inetpub\\wwwroot\\ClientInstaller)");
			Console.WriteLine("                         Defaults to folder that CreateManifest was run from.");
			Console.WriteLine("    URLProtocol        - The URL protocol the client will use to retrieve the");
			Console.WriteLine("                         updated files contained in the manifest. Defaults to");
			Console.WriteLine("                         http.");
			Console.WriteLine("    VirtualDirectory   - The name of the virtual directory for the");
			Console.WriteLine("                         Installation Server. Defaults to ClientInstaller.");
			Console.WriteLine("    MachineName        - The fully qualified name of the local machine.");
			Console.WriteLine("                         Defaults to the name in the network's DNS.");
			Console.WriteLine();
		}

        /// <summary>
        /// recursive routine to look for any modules defined in retargetable folder
        /// WARNING: This routine will delete the folder, and its contents.
        /// </summary>
        /// <param name="srcDir">DirectoryInfo object of the directory to look in, for modules.</param>
        /// <param name="destDir">DirectoryInfo object of the directory to move any found files to</param>
        private static void RecursivelyMoveFiles(DirectoryInfo srcDir, DirectoryInfo destDir)
        {
            // A missing source directory makes the call do nothing, which is why Main can call it
            // for both locations without checking.
            if (Directory.Exists(srcDir.FullName))
            {
                if (!Directory.Exists(destDir.FullName))
                {
                    destDir.Create();
                }
                // First copy all the files in the current folder over
                FileInfo[] files = srcDir.GetFiles();
                foreach( FileInfo file in files)
                {
                    // Overwrites files of the same name, so the source tree is merged into any
                    // existing destination.
                    file.CopyTo(Path.Combine(destDir.FullName, file.Name), true);
                }


                // Recursively call all the child directories
                DirectoryInfo[] childDirs = srcDir.GetDirectories();
                // Each child folder goes to the matching folder under destDir, which the recursive
                // call creates. Only after all files and subfolders are copied is the source
                // removed with Delete(true).
                foreach( DirectoryInfo childDir in childDirs)
                {
                    DirectoryInfo subSrcDir = new DirectoryInfo( Path.Combine(srcDir.FullName, childDir.Name));
                    DirectoryInfo subDestDir = new DirectoryInfo( Path.Combine(destDir.FullName, childDir.Name));
                    RecursivelyMoveFiles(subSrcDir, subDestDir);
                }

                // delete the source directory
                srcDir.Delete(true);
            }
        }

        /// <summary>
        /// Recursively renames the files of a folder and its subfolders to '.remove.xml',
        /// except the post processor and validator assemblies.
        /// </summary>
        private static void RenameIISFiles(DirectoryInfo dir)
        {
            FileInfo[] fi = dir.GetFiles();

            // Names are compared exactly and case-sensitively. Files already ending in .remove.xml
            // are skipped, so a second run does not produce .remove.xml.remove.xml.
            foreach (FileInfo fileinfo in fi)
            {
                // instead of matching, better to exclude only certain files 
                if ((fileinfo.Name != PostProcessorFile) && (fileinfo.Name != OldPostProcessorFile) && (fileinfo.Name != ValidatorAssembly) && (!fileinfo.Name.EndsWith(".remove.xml")))
                {
                    FileInfo newfileinfo = new FileInfo(fileinfo.FullName + ".remove.xml");

                    // FileInfo.MoveTo fails when the target exists, so an older renamed copy is
                    // deleted first.
                    if (newfileinfo.Exists)
                    {
                        newfileinfo.Delete();
                    }

                    fileinfo.MoveTo(newfileinfo.FullName);
                }
            }

            DirectoryInfo[] di = dir.GetDirectories();

            foreach (DirectoryInfo subdir in di)
            {
                // Subfolders are handled depth-first, after the files of the current folder.
                RenameIISFiles(subdir);
            }
        }

		private int generateManifestFile()
		{
			logDebug("In generateManifestFile()");
			try
			{
				ManifestSettings manifestInfo = new ManifestSettings();
				// Points at the version folder that Main prepared under the root folder.
				manifestInfo.FolderPath = this.Folder + "\\" + this.Version;
				manifestInfo.UpdateLocation = this.UpdateLocation;
				manifestInfo.Version = this.Version;
				manifestInfo.Key = this.Key;
				// The validator assembly is expected in the root folder, not in the version
				// folder.
				manifestInfo.ValidatorAssembly = this.Folder + "\\" + ValidatorAssembly;
				manifestInfo.ValidatorClass = ValidatorClass;
				manifestInfo.UsePostProcessor = UsePostProcessor;
				manifestInfo.PostProcessorAssembly = this.PostProcessorAssembly;
				manifestInfo.PostProcessorClass = PostProcessorClass;

				// The document built from these settings is saved to the root folder;
				// XmlDocument.Save overwrites an existing ServerManifest.xml.
				XmlDocument doc = manifestInfo.Create();

				doc.Save(this.Folder + "\\ServerManifest.xml");
				logInfo("Manifest file 'ServerManifest.xml' was created");
			}
			catch (Exception e)
			{
				// Only the exception message is shown; the caller sees just -1.
				logError("generateManifestFile() Caught exception: " + e.Message);
				return -1;
			}
			return 0;
		}
	}
}
