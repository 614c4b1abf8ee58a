/*
 * Writes minimal DICOM Part 10 files for disc tests and builds a DICOMDIR over them. WriteImage
 * gathers the dataset and the file meta group into separate byte lists through Element. It then
 * writes the 128-byte preamble, "DICM", the meta group's length element, the meta group and the
 * dataset. WriteDicomdir reaches the client's internal DICOMDIR writer by reflection and runs it
 * over a folder of such files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Client.Tests.Export
{
    /// <summary>
    /// Small DICOM Part 10 files (explicit VR little endian, no pixel data) for a disc's folder, and the DICOMDIR
    /// the export dialog's own DICOMDIR writer (CreateDicomdir, over the native DICOMDIR creator) makes of them.
    /// </summary>
    internal static class DicomFiles
    {
        public static void WriteImage(string path, string patientId, string patientName, string studyUid, string accession,
            string seriesUid, string modality, string sopInstanceUid)
        {
            const string SecondaryCapture = "1.2.840.10008.5.1.4.1.1.7";
            var data = new List<byte>();
            Element(data, 0x0008, 0x0016, "UI", SecondaryCapture);
            Element(data, 0x0008, 0x0018, "UI", sopInstanceUid);
            Element(data, 0x0008, 0x0020, "DA", "20260102");
            Element(data, 0x0008, 0x0030, "TM", "101500");
            Element(data, 0x0008, 0x0050, "SH", accession);
            Element(data, 0x0008, 0x0060, "CS", modality);
            Element(data, 0x0008, 0x1030, "LO", "CHEST");
            Element(data, 0x0010, 0x0010, "PN", patientName);
            Element(data, 0x0010, 0x0020, "LO", patientId);
            Element(data, 0x0020, 0x000D, "UI", studyUid);
            Element(data, 0x0020, 0x000E, "UI", seriesUid);
            Element(data, 0x0020, 0x0010, "SH", "1");
            Element(data, 0x0020, 0x0011, "IS", "1");
            Element(data, 0x0020, 0x0013, "IS", "1");

            // The meta group is built apart from the dataset because its byte count must be known
            // before it is written.
            var meta = new List<byte>();
            Element(meta, 0x0002, 0x0002, "UI", SecondaryCapture);
            Element(meta, 0x0002, 0x0003, "UI", sopInstanceUid);
            Element(meta, 0x0002, 0x0010, "UI", "1.2.840.10008.1.2.1");
            Element(meta, 0x0002, 0x0012, "UI", "1.2.826.0.1.3680043.2.9");

            // 128 zero bytes of preamble, then the "DICM" prefix.
            var file = new List<byte>(new byte[128]);
            file.AddRange(Encoding.ASCII.GetBytes("DICM"));
            // Element 0002,0000 with VR UL and a length of 4, written by hand because its value is
            // a 4-byte integer rather than the text that Element writes.
            file.AddRange(new byte[] { 0x02, 0x00, 0x00, 0x00, (byte)'U', (byte)'L', 4, 0 });
            file.AddRange(BitConverter.GetBytes((uint)meta.Count));
            file.AddRange(meta);
            file.AddRange(data);
            // Creates the missing parent folders, so a path deep inside a disc folder can be
            // written in one call.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, file.ToArray());
        }

        /// <summary>
        /// Writes one explicit VR little endian element with a 2-byte length field, the form every
        /// VR used here takes. The length is cast to ushort, so values longer than 65535 bytes are
        /// not representable.
        /// </summary>
        private static void Element(List<byte> to, ushort group, ushort element, string vr, string value)
        {
            byte[] text = Encoding.ASCII.GetBytes(value);
            // Values must have even length, so an odd length is rounded up. "CHEST" has 5 bytes
            // and becomes 6 with a trailing space; an odd-length UID is padded with a zero byte
            // instead.
            int length = text.Length + (text.Length % 2);
            to.AddRange(BitConverter.GetBytes(group));
            to.AddRange(BitConverter.GetBytes(element));
            to.AddRange(Encoding.ASCII.GetBytes(vr));
            to.AddRange(BitConverter.GetBytes((ushort)length));
            to.AddRange(text);
            if (length > text.Length)
                to.Add(vr == "UI" ? (byte)0 : (byte)' ');
        }

        /// <summary>
        /// Writes DICOMDIR and README.TXT into the folder, as the export dialog does for a disc (the writer is internal to the client).
        /// </summary>
        public static int WriteDicomdir(string folder)
        {
            // The third argument true makes GetType throw if the type is absent, and the true
            // below lets Activator use a non-public constructor.
            Type creator = typeof(ZenlaDex.LocalCDQuery.DicomDirQuery).Assembly.GetType("ZenlaDex.CDDlg.CreateDicomdir", true);
            object writer = Activator.CreateInstance(creator, true);
            return (int)creator.GetMethod("CreateDicomdirFiles").Invoke(writer, new object[] { folder });
        }
    }
}
