// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of
// the client's proxy TeachingFileWebService (014) that the teaching file browser calls: the user's default
// folders and their items, from data/teachingfiles.xml (the client's TeachingFileData in its XML); a folder's
// sub-folders and items; a study added to a folder as a new item, which the server keeps; key images sent to the
// LANRATIX teaching file (data/lanratixteachingfiles.xml).
using System.Data;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class TeachingFileServiceHandler
	{
		private readonly DataStore data;

		public TeachingFileServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public TeachingFileData GetDefaultFoldersAndItems()
		{
			return Signed(data.ReadDataSet<TeachingFileData>("teachingfiles"));
		}

		/// <summary>
		/// The folder, its sub-folders and its items.
		/// </summary>
		public TeachingFileData GetFoldersAndItems(GlobalFolderId parentFolderId)
		{
			TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
			string folder = parentFolderId.FolderRef;
			foreach (DataRow row in all.DALTALIA_FOLDER.Rows.Cast<DataRow>().ToList())
				if ((string)row["FOLDER_REF"] != folder && (row["PARENT_FOLDER_REF"] as string) != folder)
					row.Delete();
			foreach (DataRow row in all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().ToList())
				if ((string)row["FOLDER_REF"] != folder)
					row.Delete();
			all.AcceptChanges();
			return Signed(all);
		}

		/// <summary>
		/// The folders answered with the user's rights on each signed into its id (GLOBAL_FOLDER_ID), as on studies.
		/// </summary>
		private static TeachingFileData Signed(TeachingFileData folders)
		{
			foreach (DataRow row in folders.DALTALIA_FOLDER.Rows)
				row["GLOBAL_FOLDER_ID"] = Signed(new GlobalFolderId { ClusterId = row["CLUSTER_ID"] as string, FolderRef = (string)row["FOLDER_REF"] }).ToString();
			folders.AcceptChanges();
			return folders;
		}

		/// <summary>
		/// The folder's id with the user's rights on it: every teaching function of the preferences.
		/// </summary>
		private static GlobalFolderId Signed(GlobalFolderId id)
		{
			id.Capability = WorkListServiceHandler.StudyCapability();
			return id;
		}

		/// <summary>
		/// Adds the item (a study, by its UID) to the folder the item names (else the folder id's): numbered by the server,
		/// last in the folder. Answers the added item.
		/// </summary>
		public TeachingFileData AddFolderItem(TeachingFileData folderItemToAdd, string originalStudyUID, GlobalFolderId parentFolderId)
		{
			lock (data.SyncRoot)
			{
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == originalStudyUID);
				if (study == null)
					throw new System.ArgumentException("No such study: " + originalStudyUID);
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow item = folderItemToAdd.DALTALIA_FOLDER_ITEM.Rows[0];
				item["ITEM_REF"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Select(r => (long)r["ITEM_REF"]).DefaultIfEmpty(0).Max() + 1;
				item["FOLDER_REF"] = item["FOLDER_REF"] as string ?? parentFolderId.FolderRef;
				item["ITEM_ORDINAL"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Count(r => (string)r["FOLDER_REF"] == (string)item["FOLDER_REF"]) + 1L;
				item["OBJECT_REF"] = (long)study.Attribute("StudyRef");
				item["ORIGINAL_REF"] = (long)study.Attribute("StudyRef");
				item["CLUSTER_ID"] = "1";
				all.DALTALIA_FOLDER_ITEM.ImportRow(item);
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				folderItemToAdd.AcceptChanges();
				return folderItemToAdd;
			}
		}

		/// <summary>
		/// Keeps the key images sent to the LANRATIX teaching file (one record per image, under the teaching file's
		/// reference) in data/lanratixteachingfiles.xml.
		/// </summary>
		public bool AddLANRATIXTeachingFile(System.Collections.Generic.List<LANRATIXTeachingFileInfo> tfInfoList)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["lanratixteachingfiles"].Root;
				foreach (LANRATIXTeachingFileInfo info in tfInfoList)
					root.Add(new XElement("Image", new XAttribute("TFRef", info.TFRef), new XAttribute("ObjectRef", info.ObjectRef), new XAttribute("FrameNumber", info.FrameNumber),
						new XAttribute("WinWidth", info.WinWidth ?? ""), new XAttribute("WinCenter", info.WinCenter ?? ""), new XAttribute("Rotation", info.Rotation)));
				data.Save("lanratixteachingfiles");
			}
			return true;
		}
	}
}
