// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of the
// teaching file browser's cut/copy and paste of an item: an item moved to another folder, and an item copied into a
// folder as a new item (numbered by the server, last in the folder), which the server keeps in data/teachingfiles.xml.
using System.Data;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class TeachingFileServiceHandler
	{
		public bool MoveFolderItem(TeachingFileData folderItemToUpdate, GlobalFolderId originalParentFolderId, GlobalFolderId newParentFolderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow item = ItemOf(all, (long)folderItemToUpdate.DALTALIA_FOLDER_ITEM.Rows[0]["ITEM_REF"]);
				if (item == null || (string)item["FOLDER_REF"] != originalParentFolderId.FolderRef)
					return false;
				item["FOLDER_REF"] = newParentFolderId.FolderRef;
				item["ITEM_ORDINAL"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Count(r => (string)r["FOLDER_REF"] == newParentFolderId.FolderRef) + 1L;
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return true;
			}
		}

		public TeachingFileData CopyFolderItem(long originalItemRef, GlobalFolderId newFolderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow original = ItemOf(all, originalItemRef);
				if (original == null)
					throw new System.ArgumentException("No such item: " + originalItemRef);
				var copy = new TeachingFileData();
				copy.DALTALIA_FOLDER_ITEM.ImportRow(original);
				DataRow item = copy.DALTALIA_FOLDER_ITEM.Rows[0];
				item["ITEM_REF"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Max(r => (long)r["ITEM_REF"]) + 1;
				item["FOLDER_REF"] = newFolderId.FolderRef;
				item["ITEM_ORDINAL"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Count(r => (string)r["FOLDER_REF"] == newFolderId.FolderRef) + 1L;
				all.DALTALIA_FOLDER_ITEM.ImportRow(item);
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				copy.AcceptChanges();
				return copy;
			}
		}

		private static DataRow ItemOf(TeachingFileData all, long itemRef)
		{
			return all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().FirstOrDefault(r => (long)r["ITEM_REF"] == itemRef);
		}
	}
}
