/*
 * Serializable holder for values describing where and how a file's pixel data is laid out. Each
 * property reads and writes its own private field with no checks or derived values, and the
 * XmlElement names fix how each value appears in XML.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data.Http
{
    /// <summary>
    /// Bean class that will contain information about the file necessary for showing a study from the buffer
    /// </summary>
    [Serializable]
    public class HeaderInfo
    {
        /// <summary>
        /// XmlSerializer needs this constructor; it builds the object this way and then sets the
        /// properties, so fields start as null, false or 0.
        /// </summary>
        public HeaderInfo()
        {
        }

        /// <summary>
        /// Parameters are assigned in a different order than they are declared, but each argument
        /// lands in its matching field.
        /// </summary>
        public HeaderInfo(string transferSyntax, bool isBigEndian8BitOWVr, int pixelDataOffset, int numberOfFrames,
            int pixelDataEnum, bool isEncapsulated, int frameBytesForRaw)
        {
            this.frameBytesForRaw = frameBytesForRaw;
            this.isBigEndian8bitOWvr = isBigEndian8BitOWVr;
            this.pixelDataOffset = pixelDataOffset;
            this.isEncapsulated = isEncapsulated;
            this.numberOfFrames = numberOfFrames;
            this.pixelDataEnum = pixelDataEnum;
            this.transferSyntax = transferSyntax;
        }

        /// <summary>
        /// Element names are part of the XML form: renaming a property leaves its element
        /// unchanged, while editing the string breaks reading XML written under the old name.
        /// </summary>
        [XmlElement("transfer_syntax")]
        public string TransferSyntax
        {
            get { return this.transferSyntax; }
            set { this.transferSyntax = value; }
        }

        [XmlElement("is_big_endian_8bit_OW_vr")]
        public bool IsBigEndian8bitOWvr
        {
            get { return this.isBigEndian8bitOWvr; }
            set { this.isBigEndian8bitOWvr = value; }
        }

        [XmlElement("pixel_data_offset")]
        public int PixelDataOffset
        {
            get { return this.pixelDataOffset; }
            set { this.pixelDataOffset = value; }
        }

        [XmlElement("number_of_frames")]
        public int NumberOfFrames
        {
            get { return this.numberOfFrames; }
            set { this.numberOfFrames = value; }
        }


        [XmlElement("pixel_data_enum")]
        public int PixelDataEnum
        {
            get { return this.pixelDataEnum; }
            set { this.pixelDataEnum = value; }
        }

        [XmlElement("is_encapsulated")]
        public bool IsEncapsulated
        {
            get { return this.isEncapsulated; }
            set { this.isEncapsulated = value; }
        }

        [XmlElement("frame_bytes_for_raw")]
        public int FrameBytesForRaw
        {
            get { return this.frameBytesForRaw; }
            set { this.frameBytesForRaw = value; }
        }

        /// <summary>
        /// Plain backing fields with no range checks, so negative offsets or frame counts are
        /// stored as given.
        /// </summary>
        private string transferSyntax;
        private bool isBigEndian8bitOWvr;
        private int pixelDataOffset;
        private int numberOfFrames;
        private int pixelDataEnum;
        private bool isEncapsulated;
        private int frameBytesForRaw;
    }
}
