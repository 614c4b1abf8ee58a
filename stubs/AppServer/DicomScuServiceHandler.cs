// Stand-in for the application server's DICOM store over HTTP (DicomScuService.asmx): the client's CD import
// posts one DICOM Part 10 file per request and reads a DicomScuResponse back (Code 0: stored). The objects are kept
// in the data folder under dicomstore/, one file each, named after their SOP instance UID. A new object of a study
// of data/studies.xml is added to its objects, and its image count (study.num_images) follows: the server's messaging tells the clients.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace AppServer
{
	public class DicomScuServiceHandler
	{
		private static readonly XNamespace Hc = "http://www.quatenex.com/hc";
		private readonly DataStore data;
		private readonly string folder;

		public DicomScuServiceHandler(DataStore data, string dataFolder)
		{
			this.data = data;
			folder = Path.Combine(dataFolder, "dicomstore");
		}

		public string Store(Stream body)
		{
			byte[] dicom;
			using (var copy = new MemoryStream())
			{
				body.CopyTo(copy);
				dicom = copy.ToArray();
			}
			string uid = Value(dicom, 0x00020003);
			if (uid != null)
			{
				Directory.CreateDirectory(folder);
				string file = Path.Combine(folder, uid + ".dcm");
				bool added = !File.Exists(file);
				File.WriteAllBytes(file, dicom);
				if (added)
					AddObject(Value(dicom, 0x0020000D), new XElement("Object", new XAttribute("SeriesUid", Value(dicom, 0x0020000E) ?? ""),
						new XAttribute("SopInstanceUid", uid), new XAttribute("SopClassUid", Value(dicom, 0x00020002) ?? "")));
			}
			return new XElement(Hc + "DicomScuResponse",
				new XElement(Hc + "Code", uid == null ? 1 : 0),
				new XElement(Hc + "Description", uid == null ? "Not a DICOM file" : "Stored " + uid)).ToString();
		}

		/// <summary>
		/// One more object (with a new object ref) for the study of the data with this study instance UID (none for a
		/// study it does not hold); its image count follows.
		/// </summary>
		private void AddObject(string studyUid, XElement added)
		{
			lock (data.SyncRoot)
			{
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == studyUid);
				if (study == null)
					return;
				added.SetAttributeValue("ObjectRef", data["studies"].Root.Descendants("Object").Select(o => (long)o.Attribute("ObjectRef")).DefaultIfEmpty(0).Max() + 1);
				study.Add(added);
				StudyOpsServiceHandler.CountImages(study);
				data.Save("studies");
			}
		}

		/// <summary>
		/// The text of the element (group << 16 | element) in the file's meta header or, outside sequences, its data
		/// set (little endian, explicit VR or implicit VR as its transfer syntax says); null when the file has none.
		/// </summary>
		private static string Value(byte[] dicom, uint tag)
		{
			if (dicom.Length < 132 || Encoding.ASCII.GetString(dicom, 128, 4) != "DICM")
				return null;
			bool explicitVr = true;
			for (int pos = 132; pos + 8 <= dicom.Length; )
			{
				int length;
				int value = Header(dicom, pos, explicitVr, out length);
				uint found = Tag(dicom, pos);
				Func<string> text = () => length > 0 && value + length <= dicom.Length ? Encoding.ASCII.GetString(dicom, value, length).TrimEnd('\0', ' ') : "";
				if (found == tag)
					return text();
				if (found == 0x00020010)
					explicitVr = text() != "1.2.840.10008.1.2";
				pos = length == -1 ? SkipUndefined(dicom, value, explicitVr) : value + length;
			}
			return null;
		}

		/// <summary>
		/// The position after the delimiter that ends a value of undefined length (a sequence or an item) starting at pos.
		/// </summary>
		private static int SkipUndefined(byte[] dicom, int pos, bool explicitVr)
		{
			while (pos + 8 <= dicom.Length)
			{
				int length;
				int value = Header(dicom, pos, explicitVr, out length);
				uint tag = Tag(dicom, pos);
				if (tag == 0xFFFEE00D || tag == 0xFFFEE0DD)
					return value;
				pos = length == -1 ? SkipUndefined(dicom, value, explicitVr) : value + length;
			}
			return dicom.Length;
		}

		private static uint Tag(byte[] dicom, int pos)
		{
			return (uint)BitConverter.ToUInt16(dicom, pos) << 16 | BitConverter.ToUInt16(dicom, pos + 2);
		}

		/// <summary>
		/// The position of the element's value and its length (-1: undefined); items and delimiters carry no VR, the
		/// meta header always does.
		/// </summary>
		private static int Header(byte[] dicom, int pos, bool explicitVr, out int length)
		{
			ushort group = BitConverter.ToUInt16(dicom, pos);
			if (group == 0xFFFE || !(explicitVr || group == 2))
			{
				length = BitConverter.ToInt32(dicom, pos + 4);
				return pos + 8;
			}
			string vr = Encoding.ASCII.GetString(dicom, pos + 4, 2);
			bool longLength = vr == "OB" || vr == "OW" || vr == "OF" || vr == "SQ" || vr == "UN" || vr == "UT";
			length = longLength ? BitConverter.ToInt32(dicom, pos + 8) : BitConverter.ToUInt16(dicom, pos + 6);
			return pos + (longLength ? 12 : 8);
		}
	}
}
