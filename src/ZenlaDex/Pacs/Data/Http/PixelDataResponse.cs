/*
 * Maps an XML reply onto objects that XmlSerializer can fill. The dicom_response root holds a
 * common block of status fields and a header_info element. Each property binds to the child
 * element named in its XmlElement attribute, and elements missing from the reply leave their
 * fields at default values.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Pacs.Data.Http
{
	/// <summary>
	/// Both the element name and the namespace must match the reply's root element, or
	/// deserialization throws.
	/// </summary>
	[XmlRoot(ElementName = "dicom_response", Namespace = "http://www.imaging-vendor.example/hc")]
	public class PixelDataResponse
	{
		private ResponseCommon common;
		private HeaderInfo headerInfo;

		[XmlElement("common")]
		public ResponseCommon Common
		{
			get { return common; }
			set { common = value; }
		}

		[XmlElement("header_info")]
		public HeaderInfo HeaderInfo
		{
			get { return headerInfo; }
			set { headerInfo = value; }
		}

		[Serializable]
		public class ResponseCommon
		{
			private string action;
			/// <summary>
			/// The file_handle text must parse as a 64-bit integer, or deserialization fails.
			/// </summary>
			private long fileHandle;
			private int successCode;
			private string errorString;
			private string headerCompression;

			[XmlElement("action")]
			public string Action
			{
				get { return action; }
				set { action = value; }
			}

			[XmlElement("file_handle")]
			public long FileHandle
			{
				get { return fileHandle; }
				set { fileHandle = value; }
			}

			[XmlElement("success_code")]
			public int SuccessCode
			{
				get { return successCode; }
				set { successCode = value; }
			}

			[XmlElement("error_string")]
			public string ErrorString
			{
				get { return errorString; }
				set { errorString = value; }
			}

			[XmlElement("header_compression")]
			public string HeaderCompression
			{
				get { return headerCompression; }
				set { headerCompression = value; }
			}
		}
	}
}
