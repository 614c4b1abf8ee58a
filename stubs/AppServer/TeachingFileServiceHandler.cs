// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of
// the client's proxy TeachingFileWebService that the teaching file browser calls: the user's default
// folders and their items, from data/teachingfiles.xml (the client's TeachingFileData in its XML); a folder's
// sub-folders and items; a study added to a folder as a new item, which the server keeps; key images sent to the
// LANRATIX teaching file (data/lanratixteachingfiles.xml); an item's details (from the study it names), its new name
// or comments, its deletion; a folder's lineage, a new, renamed, copied, moved or deleted folder; the banned stations
// (BANNED_STATION_DATA rows of data/teachingfiles.xml).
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
			return FoldersAndItems(data.ReadDataSet<TeachingFileData>("teachingfiles"), parentFolderId.FolderRef, new[] { parentFolderId.FolderRef });
		}

		/// <summary>
		/// The folder's lineage (the folder and its ancestors up to the browser's root), its sub-folders and its items.
		/// </summary>
		public TeachingFileData GetFamilyTree(GlobalFolderId folderId)
		{
			TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
			var lineage = new System.Collections.Generic.List<string>();
			for (DataRow row = FolderOf(all, folderId.FolderRef); row != null && !lineage.Contains((string)row["FOLDER_REF"]); row = FolderOf(all, row["PARENT_FOLDER_REF"] as string))
				lineage.Add((string)row["FOLDER_REF"]);
			return FoldersAndItems(all, folderId.FolderRef, lineage);
		}

		private static TeachingFileData FoldersAndItems(TeachingFileData all, string folder, System.Collections.Generic.IList<string> lineage)
		{
			foreach (DataRow row in all.DALTALIA_FOLDER.Rows.Cast<DataRow>().ToList())
				if (!lineage.Contains((string)row["FOLDER_REF"]) && (row["PARENT_FOLDER_REF"] as string) != folder)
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
				// its comments, empty, in the XML the client writes them in (the comments view edits no other)
				item["ITEM_COMMENTS"] = "<TEACHING_FILE><COMMENTS VALUE=\"\" /></TEACHING_FILE>";
				all.DALTALIA_FOLDER_ITEM.ImportRow(item);
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				folderItemToAdd.AcceptChanges();
				return folderItemToAdd;
			}
		}

		/// <summary>
		/// The item with the details of the study it names (its id with the user's rights, as the browser opens it).
		/// </summary>
		public TeachingFileData GetItemDetail(long itemRef)
		{
			var answer = new TeachingFileData();
			lock (data.SyncRoot)
			{
				DataRow stored = ItemOf(data.ReadDataSet<TeachingFileData>("teachingfiles"), itemRef);
				XElement study = stored == null ? null : data["studies"].Root.Elements("Study").FirstOrDefault(s => (long)s.Attribute("StudyRef") == (long)stored["OBJECT_REF"]);
				if (study == null)
					return answer;
				answer.DALTALIA_FOLDER_ITEM.ImportRow(stored);
				DataRow item = answer.DALTALIA_FOLDER_ITEM.Rows[0];
				string uid = (string)study.Attribute("study.study_instance_uid");
				item["GSID"] = ZenlaDex.Xml.Serialization.SerializationHelper.ToXml(new ZenlaDex.Clinical.Data.GlobalStudyId { StudyRef = (long)study.Attribute("StudyRef"), StudyUid = uid, ClusterId = "1", Capability = WorkListServiceHandler.StudyCapability() });
				item["STUDY_UID"] = uid;
				foreach (var detail in new[] { "PATIENT_NAME patient.patient_name", "PATIENT_ID patient.patient_id", "PATIENT_SEX patient.patient_sex", "PATIENT_BIRTH_DATE patient.patient_birth_date",
					"MODALITY study.modality", "BODY_PART study.body_part", "STATION_NAME study.station_name", "SPECIALTY study.specialty", "STUDY_DESCRIPTION study.study_description" }.Select(d => d.Split(' ')))
					if (study.Attribute(detail[1]) != null)
						item[detail[0]] = (string)study.Attribute(detail[1]);
				// the patient's age at the study in whole years, given in days (365 a year, as the browser shows it)
				System.DateTime born = Date((string)study.Attribute("patient.patient_birth_date")), studied = Date((string)study.Attribute("study.study_date"));
				item["PATIENT_AGE"] = ((studied.Year - born.Year - (born.AddYears(studied.Year - born.Year) > studied ? 1 : 0)) * 365).ToString();
			}
			answer.AcceptChanges();
			return answer;
		}

		private static System.DateTime Date(string date)
		{
			return System.DateTime.ParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Keeps the item's new name and comments (the comment text and its XML with the reference links).
		/// </summary>
		public bool UpdateFolderItem(TeachingFileData folderItemToUpdate, GlobalFolderId parentFolderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow sent = folderItemToUpdate.DALTALIA_FOLDER_ITEM.Rows[0], item = ItemOf(all, (long)sent["ITEM_REF"]);
				if (item == null)
					return false;
				foreach (string column in new[] { "ITEM_NAME", "ITEM_COMMENTS", "TF_COMMENT" })
					item[column] = sent[column];
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return true;
			}
		}

		public bool DeleteFolderItem(long folderItemRef, GlobalFolderId parentFolderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow item = ItemOf(all, folderItemRef);
				if (item == null)
					return false;
				item.Delete();
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return true;
			}
		}

		/// <summary>
		/// Adds the folder under the folder its row names, numbered by the server; answers its id with the user's rights.
		/// </summary>
		public GlobalFolderId AddFolder(TeachingFileData folderToAdd, GlobalFolderId parentFolderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow folder = folderToAdd.DALTALIA_FOLDER.Rows[0];
				folder["FOLDER_REF"] = NextFolderRef(all);
				folder["CLUSTER_ID"] = "1";
				all.DALTALIA_FOLDER.ImportRow(folder);
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return Signed(new GlobalFolderId { ClusterId = "1", FolderRef = (string)folder["FOLDER_REF"] });
			}
		}

		/// <summary>
		/// Keeps the folder's new name and comments.
		/// </summary>
		public GlobalFolderId UpdateFolder(TeachingFileData folderToUpdate)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow sent = folderToUpdate.DALTALIA_FOLDER.Rows[0], folder = FolderOf(all, (string)sent["FOLDER_REF"]);
				if (folder == null)
					return null;
				folder["FOLDER_NAME"] = sent["FOLDER_NAME"];
				folder["FOLDER_COMMENTS"] = sent["FOLDER_COMMENTS"];
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return Signed(new GlobalFolderId { ClusterId = folder["CLUSTER_ID"] as string, FolderRef = (string)folder["FOLDER_REF"] });
			}
		}

		/// <summary>
		/// Deletes the folder with its sub-folders and their items.
		/// </summary>
		public bool DeleteFolder(GlobalFolderId folderId)
		{
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				DataRow folder = FolderOf(all, folderId.FolderRef);
				if (folder == null)
					return false;
				var deleted = new System.Collections.Generic.List<string> { folderId.FolderRef };
				for (int i = 0; i < deleted.Count; i++)
					deleted.AddRange(all.DALTALIA_FOLDER.Rows.Cast<DataRow>().Where(r => (r["PARENT_FOLDER_REF"] as string) == deleted[i]).Select(r => (string)r["FOLDER_REF"]));
				foreach (DataRow row in all.DALTALIA_FOLDER.Rows.Cast<DataRow>().Concat(all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>()).ToList())
					if (deleted.Contains((string)row["FOLDER_REF"]))
						row.Delete();
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
				return true;
			}
		}

		/// <summary>
		/// Copies the folder the row names, with its sub-folders and items, under the new parent (each copy numbered by
		/// the server); answers the copy, its sub-folders and items.
		/// </summary>
		public TeachingFileData CopyFolder(TeachingFileData folderToAdd, GlobalFolderId newParentFolderId)
		{
			string copy;
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				copy = Copy(all, all.DALTALIA_FOLDER.Rows.Cast<DataRow>().ToList(), all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().ToList(), (string)folderToAdd.DALTALIA_FOLDER.Rows[0]["FOLDER_REF"], newParentFolderId.FolderRef);
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
			}
			return GetFoldersAndItems(new GlobalFolderId { ClusterId = "1", FolderRef = copy });
		}

		private static string Copy(TeachingFileData all, System.Collections.Generic.List<DataRow> folders, System.Collections.Generic.List<DataRow> items, string folderRef, string parentRef)
		{
			DataRow folder = all.DALTALIA_FOLDER.NewRow();
			folder.ItemArray = folders.First(r => (string)r["FOLDER_REF"] == folderRef).ItemArray;
			folder["FOLDER_REF"] = NextFolderRef(all);
			folder["PARENT_FOLDER_REF"] = parentRef;
			all.DALTALIA_FOLDER.Rows.Add(folder);
			foreach (DataRow original in items.Where(r => (string)r["FOLDER_REF"] == folderRef))
			{
				DataRow item = all.DALTALIA_FOLDER_ITEM.NewRow();
				item.ItemArray = original.ItemArray;
				item["ITEM_REF"] = all.DALTALIA_FOLDER_ITEM.Rows.Cast<DataRow>().Max(r => (long)r["ITEM_REF"]) + 1;
				item["FOLDER_REF"] = folder["FOLDER_REF"];
				all.DALTALIA_FOLDER_ITEM.Rows.Add(item);
			}
			foreach (DataRow child in folders.Where(r => (r["PARENT_FOLDER_REF"] as string) == folderRef))
				Copy(all, folders, items, (string)child["FOLDER_REF"], (string)folder["FOLDER_REF"]);
			return (string)folder["FOLDER_REF"];
		}

		/// <summary>
		/// Moves the folder the row names under the new parent; answers it, its sub-folders and items.
		/// </summary>
		public TeachingFileData MoveFolder(TeachingFileData folderToUpdate, GlobalFolderId originalParentFolderId, GlobalFolderId newParentFolderId)
		{
			string moved = (string)folderToUpdate.DALTALIA_FOLDER.Rows[0]["FOLDER_REF"];
			lock (data.SyncRoot)
			{
				TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
				FolderOf(all, moved)["PARENT_FOLDER_REF"] = newParentFolderId.FolderRef;
				all.AcceptChanges();
				data.WriteDataSet("teachingfiles", all);
			}
			return GetFoldersAndItems(new GlobalFolderId { ClusterId = "1", FolderRef = moved });
		}

		/// <summary>
		/// The stations whose studies may not go into a teaching file (BANNED_STATION_DATA of data/teachingfiles.xml).
		/// </summary>
		public TeachingFileData GetBannedStations()
		{
			TeachingFileData all = data.ReadDataSet<TeachingFileData>("teachingfiles");
			all.DALTALIA_FOLDER_ITEM.Clear();
			all.DALTALIA_FOLDER.Clear();
			all.AcceptChanges();
			return all;
		}

		private static DataRow FolderOf(TeachingFileData all, string folderRef)
		{
			return all.DALTALIA_FOLDER.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["FOLDER_REF"] == folderRef);
		}

		private static string NextFolderRef(TeachingFileData all)
		{
			return (all.DALTALIA_FOLDER.Rows.Cast<DataRow>().Select(r => long.Parse((string)r["FOLDER_REF"])).DefaultIfEmpty(0).Max() + 1).ToString();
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
