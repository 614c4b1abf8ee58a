// Stand-in for the application server's DICOM store over HTTP (DicomScuService.asmx): the client (056 CD import)
// posts one DICOM Part 10 file per request and reads a DicomScuResponse back (Code 0: stored). The objects are kept
// in the data folder under dicomstore/, one file each, named after their SOP instance UID.
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace AppServer
{
	public class DicomScuServiceHandler
	{
		private static readonly XNamespace Hc = "http://www.quatenex.com/hc";
		private readonly string folder;

		public DicomScuServiceHandler(string dataFolder)
		{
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
			string uid = SopInstanceUid(dicom);
			if (uid != null)
			{
				Directory.CreateDirectory(folder);
				File.WriteAllBytes(Path.Combine(folder, uid + ".dcm"), dicom);
			}
			return new XElement(Hc + "DicomScuResponse",
				new XElement(Hc + "Code", uid == null ? 1 : 0),
				new XElement(Hc + "Description", uid == null ? "Not a DICOM file" : "Stored " + uid)).ToString();
		}

		/// <summary>
		/// The media storage SOP instance UID (0002,0003) of the file's meta header; null when the file has none.
		/// </summary>
		private static string SopInstanceUid(byte[] dicom)
		{
			if (dicom.Length < 132 || Encoding.ASCII.GetString(dicom, 128, 4) != "DICM")
				return null;
			for (int pos = 132; pos + 8 <= dicom.Length && BitConverter.ToUInt16(dicom, pos) == 2; )
			{
				string vr = Encoding.ASCII.GetString(dicom, pos + 4, 2);
				bool longLength = vr == "OB" || vr == "OW" || vr == "SQ" || vr == "UN" || vr == "UT";
				int length = longLength ? BitConverter.ToInt32(dicom, pos + 8) : BitConverter.ToUInt16(dicom, pos + 6);
				int value = pos + (longLength ? 12 : 8);
				if (BitConverter.ToUInt16(dicom, pos + 2) == 3)
					return Encoding.ASCII.GetString(dicom, value, length).TrimEnd('\0', ' ');
				pos = value + length;
			}
			return null;
		}
	}
}
