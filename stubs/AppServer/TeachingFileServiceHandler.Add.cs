// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of the
// display's add to a teaching file by series or by image: the item names the study that holds the series or images
// (an Object of data/studies.xml) and is added as AddFolderItem adds a study, which the server keeps in
// data/teachingfiles.xml.
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class TeachingFileServiceHandler
	{
		public TeachingFileData AddSeriesToFolderItem(TeachingFileData folderItemToAdd, ArrayList seriesUIDs, GlobalFolderId parentFolderId)
		{
			return AddFolderItem(folderItemToAdd, StudyHolding("SeriesUid", seriesUIDs), parentFolderId);
		}

		public TeachingFileData AddImagesToFolderItem(TeachingFileData folderItemToAdd, ArrayList sopInstanceUIDs, GlobalFolderId parentFolderId)
		{
			return AddFolderItem(folderItemToAdd, StudyHolding("SopInstanceUid", sopInstanceUIDs), parentFolderId);
		}

		/// <summary>
		/// The UID of the study an Object of which has one of the UIDs under the attribute (null when none has).
		/// </summary>
		private string StudyHolding(string attribute, ArrayList uids)
		{
			lock (data.SyncRoot)
				return (string)data["studies"].Root.Elements("Study").FirstOrDefault(s => s.Elements("Object").Any(o => uids.Contains((string)o.Attribute(attribute))))
					?.Attribute("study.study_instance_uid");
		}
	}
}
