// Stand-in for the application server's media export service (MediaExportService.asmx), the operations of
// the client's proxy MediaExportWebService that the burn jobs call: preparing a local burn job (the
// studies' objects of the DICOM store split into volumes of the media's capacity, each a zip of its DICOM files and
// its export database MVF.MDB, written from the client's own schema), the job list, the volumes' download
// (ImagePixelDataService, get_object of a volume's file) and the jobs' removal once a local burn has written them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;

namespace AppServer
{
	public class MediaExportServiceHandler
	{
		private class Job
		{
			public long Ref;
			public MediaExportPrepareVolumesParameters Request;
			public string Identifier;
			public List<string> Volumes = new List<string>();
		}

		private readonly DataStore data;
		private readonly string store;
		private readonly string volumes;
		private readonly List<Job> jobs = new List<Job>();

		/// <summary>
		/// References of the burn jobs that the client has had removed, in the order they came.
		/// </summary>
		public List<long> RemovedBurnJobs { get; private set; }

		public MediaExportServiceHandler(DataStore data, string dataFolder = null)
		{
			this.data = data;
			RemovedBurnJobs = new List<long>();
			if (dataFolder != null)
			{
				store = Path.Combine(dataFolder, "dicomstore");
				volumes = Path.Combine(dataFolder, "mediaexport");
			}
		}

		public bool RemoveBurnJobs(long[] burnJobRefs)
		{
			lock (RemovedBurnJobs)
			{
				RemovedBurnJobs.AddRange(burnJobRefs);
				jobs.RemoveAll(j => burnJobRefs.Contains(j.Ref));
			}
			return true;
		}

		/// <summary>
		/// A job of the stored objects of the studies asked for, in volumes of at most the media's capacity; false
		/// (no job) when none of the studies has an object here.
		/// </summary>
		public bool PrepareVolumes(MediaExportPrepareVolumesParameters request)
		{
			var uids = new HashSet<string>(request.ItemIdentifiers.Where(i => i.GlobalStudyId != null).Select(i => i.GlobalStudyId.StudyUid));
			var objects = (store != null && Directory.Exists(store) ? Directory.GetFiles(store, "*.dcm") : new string[0])
				.Select(f => new { File = f, Tags = ReadDataSet(File.ReadAllBytes(f)) })
				.Where(o => uids.Contains(Tag(o.Tags, 0x0020000D))).ToList();
			if (objects.Count == 0)
				return false;

			var job = new Job { Request = request, Identifier = Tag(objects[0].Tags, 0x00100010) };
			lock (RemovedBurnJobs)
			{
				job.Ref = jobs.Count == 0 ? 1 : jobs.Max(j => j.Ref) + 1;
				jobs.Add(job);
			}
			var volume = new List<string>();
			long sizeInKb = 0;
			foreach (var o in objects)
			{
				long kb = (new FileInfo(o.File).Length + 1023) / 1024;
				if (volume.Count > 0 && request.MediaCapacityInKb > 0 && sizeInKb + kb > request.MediaCapacityInKb)
				{
					job.Volumes.Add(WriteVolume(job, volume));
					volume.Clear();
					sizeInKb = 0;
				}
				volume.Add(o.File);
				sizeInKb += kb;
			}
			job.Volumes.Add(WriteVolume(job, volume));
			return true;
		}

		public MediaExportEntity GetMediaExportEntity()
		{
			var entity = new MediaExportEntity();
			MediaExportData set = entity.MediaExportData;
			lock (RemovedBurnJobs)
			{
				foreach (Job job in jobs)
				{
					MediaExportPrepareVolumesParameters r = job.Request;
					MediaExportData.ZENLADEX_BURN_JOBRow row = set.ZENLADEX_BURN_JOB.AddZENLADEX_BURN_JOBRow(job.Ref, "PREPARED", job.Identifier,
						r.LogoFilename, null, r.IncludeViewer ? "T" : "F", r.IncludeReports ? "T" : "F", r.SiteName, r.DepartmentName,
						r.TechnicalContact, r.TechnicalPhoneEmail, r.ClinicalContact, r.ClinicalPhoneEmail);
					row["help_message"] = (object)r.HelpMessage ?? DBNull.Value;
					row["media_capacity"] = r.MediaCapacityInKb;
					row["language_name"] = r.LanguageName ?? "english";
					foreach (string zip in job.Volumes)
						set.ZENLADEX_BURN_VOLUME.AddZENLADEX_BURN_VOLUMERow(row, Path.GetFileNameWithoutExtension(zip), zip,
							(int)new FileInfo(zip).Length, "", 1);
				}
			}
			return entity;
		}

		/// <summary>
		/// The pixel data service's get_object of a volume: the bytes of the zip the request names, if it is one of
		/// the jobs' volumes.
		/// </summary>
		public byte[] Volume(HttpListenerRequest request, NameValueCollection headers)
		{
			headers["Request-Status-Code"] = "0";
			string file = XDocument.Load(request.InputStream).Descendants().Where(e => e.Name.LocalName == "file_name").Select(e => e.Value).FirstOrDefault();
			lock (RemovedBurnJobs)
			{
				if (!jobs.Any(j => j.Volumes.Contains(file)))
					return new byte[0];
			}
			return File.ReadAllBytes(file);
		}

		/// <summary>
		/// The volume's zip: DICOM/ with its objects named by their ordinal (8 hex digits) and MVF.MDB with their
		/// studies, series and objects.
		/// </summary>
		private string WriteVolume(Job job, List<string> files)
		{
			string name = "J" + job.Ref + "V" + (job.Volumes.Count + 1);
			string folder = Path.Combine(volumes, name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(Path.Combine(folder, "DICOM"));
			string schema;
			using (var reader = new StreamReader(typeof(ZenlaDex.CDDlg.CDBurnUtilities).Assembly.GetManifestResourceStream("ZenlaDex.CDDlg.MVF.sql")))
				schema = reader.ReadToEnd();
			using (var db = new SqliteConnection("Data Source=" + Path.Combine(folder, "MVF.MDB") + ";Pooling=False"))
			{
				db.Open();
				Execute(db, schema);
				var studies = new Dictionary<string, long>();
				var series = new Dictionary<string, long>();
				for (int i = 0; i < files.Count; i++)
				{
					Dictionary<uint, string> tags = ReadDataSet(File.ReadAllBytes(files[i]));
					long ordinal = i + 1;
					File.Copy(files[i], Path.Combine(folder, "DICOM", ordinal.ToString("X8")));
					string studyUid = Tag(tags, 0x0020000D), seriesUid = Tag(tags, 0x0020000E);
					if (!studies.ContainsKey(studyUid))
					{
						studies[studyUid] = studies.Count + 1;
						int date;
						int.TryParse(Tag(tags, 0x00080020), out date);
						Execute(db, "insert into dosr_study (study_ref, study_uid, global_patient_id, patient_id, patient_name, patient_sex, " +
							"patient_birth_date, accession_number, study_date, study_time, modality, study_description) values " +
							"(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
							studies[studyUid], studyUid, Tag(tags, 0x00100020), Tag(tags, 0x00100020), Tag(tags, 0x00100010), Tag(tags, 0x00100040),
							Tag(tags, 0x00100030), Tag(tags, 0x00080050), date, Tag(tags, 0x00080030), Tag(tags, 0x00080060), Tag(tags, 0x00081030));
						Execute(db, "insert into dosr_study_location (study_ref) values (@p0)", studies[studyUid]);
					}
					if (!series.ContainsKey(seriesUid))
					{
						series[seriesUid] = series.Count + 1;
						Execute(db, "insert into dosr_series (series_ref, study_ref, series_uid, series_number) values (@p0, @p1, @p2, @p3)",
							series[seriesUid], studies[studyUid], seriesUid, Tag(tags, 0x00200011));
					}
					int imageNumber;
					Execute(db, "insert into dosr_object (object_ref, series_ref, sop_instance_uid, image_number) values (@p0, @p1, @p2, @p3)",
						ordinal, series[seriesUid], Tag(tags, 0x00080018), int.TryParse(Tag(tags, 0x00200013), out imageNumber) ? (object)imageNumber : DBNull.Value);
					Execute(db, "insert into osr_location (object_ref, ordinal) values (@p0, @p1)", ordinal, ordinal);
				}
			}
			string zip = folder + ".zip";
			new FastZip().CreateZip(zip, folder, true, null);
			Directory.Delete(folder, true);
			return zip;
		}

		private static void Execute(SqliteConnection db, string sql, params object[] values)
		{
			using (SqliteCommand command = db.CreateCommand())
			{
				command.CommandText = sql;
				for (int i = 0; i < values.Length; i++)
					command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
				command.ExecuteNonQuery();
			}
		}

		private static string Tag(Dictionary<uint, string> tags, uint tag)
		{
			string value;
			return tags.TryGetValue(tag, out value) ? value : "";
		}

		/// <summary>
		/// The text values of a DICOM Part 10 file's top-level elements (explicit or implicit VR little endian), up to
		/// the first element of undefined length.
		/// </summary>
		private static Dictionary<uint, string> ReadDataSet(byte[] dicom)
		{
			var tags = new Dictionary<uint, string>();
			bool implicitVr = false;
			for (int pos = 132; pos + 8 <= dicom.Length; )
			{
				ushort group = BitConverter.ToUInt16(dicom, pos);
				bool explicitVr = group == 2 || !implicitVr;
				string vr = explicitVr ? Encoding.ASCII.GetString(dicom, pos + 4, 2) : "";
				bool longLength = vr == "OB" || vr == "OW" || vr == "OF" || vr == "SQ" || vr == "UN" || vr == "UT";
				long length = !explicitVr || longLength ? BitConverter.ToUInt32(dicom, pos + (explicitVr ? 8 : 4)) : BitConverter.ToUInt16(dicom, pos + 6);
				int value = pos + (explicitVr && !longLength ? 8 : explicitVr ? 12 : 8);
				if (length == 0xFFFFFFFF || value + length > dicom.Length)
					break;
				uint tag = ((uint)group << 16) | BitConverter.ToUInt16(dicom, pos + 2);
				tags[tag] = Encoding.ASCII.GetString(dicom, value, (int)length).TrimEnd('\0', ' ');
				if (tag == 0x00020010)
					implicitVr = tags[tag] == "1.2.840.10008.1.2";
				pos = value + (int)length;
			}
			return tags;
		}
	}
}
