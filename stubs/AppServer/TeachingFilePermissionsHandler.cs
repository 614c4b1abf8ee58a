// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of the
// teaching file access dialog: the roles' access to folders (the client's <folder> documents: clusterid, folderid,
// permissions with their roles) in data/teachingfilepermissions.xml, which the server keeps, one per folder.
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class TeachingFileServiceHandler
	{
		public XmlNode GetFolderPermissions(GlobalFolderId globalFolderId, string ownerId)
		{
			var document = new XmlDocument();
			lock (data.SyncRoot)
				document.LoadXml(data["teachingfilepermissions"].Root.ToString());
			return document.DocumentElement;
		}

		public GlobalFolderId UpdateFolderPermissions(XmlNode xml, string ownerId)
		{
			XElement folder = XElement.Parse(xml.OuterXml).DescendantsAndSelf("folder").First();
			var id = new GlobalFolderId { ClusterId = (string)folder.Element("clusterid"), FolderRef = (string)folder.Element("folderid") };
			lock (data.SyncRoot)
			{
				XElement root = data["teachingfilepermissions"].Root;
				root.Elements("folder").Where(f => (string)f.Element("clusterid") == id.ClusterId && (string)f.Element("folderid") == id.FolderRef).Remove();
				root.Add(folder);
				data.Save("teachingfilepermissions");
			}
			return Signed(id);
		}
	}
}
