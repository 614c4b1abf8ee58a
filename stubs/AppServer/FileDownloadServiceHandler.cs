// Stand-in for the application server's file download service (FileDownloadService, plain POST of a
// file_download_request): the disc viewer package (type VIEWER) that the CD/DVD export dialog puts on a disc with
// the viewer. The package is the folder data/viewer zipped, its version the text of data/viewer.ver; a client that
// already has that version gets no package.
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace AppServer
{
	public class FileDownloadServiceHandler
	{
		private readonly string dataFolder;

		public FileDownloadServiceHandler(string dataFolder)
		{
			this.dataFolder = dataFolder;
		}

		public byte[] Download(HttpListenerRequest post, NameValueCollection headers)
		{
			XElement request = XDocument.Load(post.InputStream).Root;
			string type = (string)request.Elements().FirstOrDefault(e => e.Name.LocalName == "type");
			string version = (string)request.Elements().FirstOrDefault(e => e.Name.LocalName == "file_version");
			string package = Path.Combine(dataFolder, "viewer");
			if (type != "VIEWER" || !Directory.Exists(package))
			{
				headers["Request-Status-Code"] = "1";
				return System.Text.Encoding.UTF8.GetBytes("No " + type + " package here");
			}
			headers["Request-Status-Code"] = "0";
			string current = File.ReadAllText(Path.Combine(dataFolder, "viewer.ver")).Trim();
			if (current == version)
				return new byte[0];
			headers["Quatenex-Http-Attached-Viewer"] = current;
			using (var zip = new MemoryStream())
			{
				new FastZip().CreateZip(zip, package, true, null, null);
				return zip.ToArray();
			}
		}
	}
}
