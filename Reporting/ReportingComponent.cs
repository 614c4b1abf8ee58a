/*
 * LoggingVariables hands a fixed registry path and entry to the static lookups in Logging, while
 * ClipboardManip captures every format on the Win32 clipboard into DataClip objects. It can put
 * those objects back on the clipboard or write each one to its own XML file. GetClipboard and
 * SetClipboard each open and close the clipboard themselves, so callers need no setup beyond
 * holding DataClip arrays between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

namespace Reporting
{
	/// <summary>
	/// Variables Configuration
	/// </summary>
	public sealed class LoggingVariables
	{
		/// <summary>
		/// Both lookups below forward these constants to Logging, whose shown versions ignore every
		/// argument and return null.
		/// </summary>
		private const string Reporting_RegistryPath = "SOFTWARE\\QUADRAT\\REPORTINGCOMPONENT";
		private const string Ini_Entry = "DEBUG_REPORTING";
		/// <summary>
		/// Public static and set by callers; it is passed through unchanged and may be null.
		/// </summary>
		public static string IniFileName;
		private LoggingVariables(){}

		/// <summary>
		/// returns the target for the log
		/// </summary>
		/// <param name="PIniFileName">File with path, where getting the configuration.(maybe empty)</param>
		/// <returns></returns>
		public static String GetLogTarget(string PIniFileName)
		{
			return Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetLogTarget(PIniFileName, Reporting_RegistryPath, Ini_Entry);
		}
		/// <summary>
		/// returns the log level
		/// </summary>
		/// <param name="PIniFileName">File with path, where getting the configuration.(maybe empty)</param>
		/// <returns></returns>
		public static String GetLogLevel(string PIniFileName)
		{
			return Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetLogLevel(PIniFileName, Reporting_RegistryPath, Ini_Entry);
		}


	}

	public class ClipboardManip
	{
		static ClipboardManip()
		{
		}

		public static bool EmptyClipboard()
		{

			return Win32ClipboardAPI.EmptyClipboard();

		}

		public static DataClip[] GetClipboard()
		{

			ArrayList list = new ArrayList();

			// On failure an empty array is returned, never null, so callers can iterate the result
			// directly.
			if (!Win32ClipboardAPI.OpenClipboard(IntPtr.Zero))
			{
				return (DataClip[])list.ToArray(typeof(DataClip));
			}


			uint format = 0;
			// Passing 0 starts the enumeration and each call resumes from the previous format; a
			// return of 0 ends the loop.
			while ((format = Win32ClipboardAPI.EnumClipboardFormats(format)) != 0)
			{

				string availableName = "0";

				// Only formats above 14 get a looked-up name, truncated to at most 100 characters;
				// the others keep "0".
				if (format > 14)
				{
					StringBuilder builder = new StringBuilder(100);

					if (Win32ClipboardAPI.GetClipboardFormatName(format, builder, 100) > 0)
					{
						availableName = builder.ToString();
					}
				}

				IntPtr clipboardData = Win32ClipboardAPI.GetClipboardData(format);
				if (clipboardData != IntPtr.Zero)
				{
					UIntPtr length = Win32MemoryAPI.GlobalSize(clipboardData);
					IntPtr source = Win32MemoryAPI.GlobalLock(clipboardData);

					byte[] destination;
					// A zero GlobalSize yields an empty array, which keeps Marshal.Copy from being
					// called with a zero length.
					if (length.ToUInt32() > 0)
					{

						destination = new byte[length.ToUInt32()];
						int lLength = Convert.ToInt32(length.ToString());
						System.Runtime.InteropServices.Marshal.Copy(source, destination, 0, lLength);

					}
					else
					{

						destination = new byte[0];

					}

					Win32MemoryAPI.GlobalUnlock(clipboardData);

					DataClip clipData = new DataClip(format, availableName, destination);
					clipData.FormatName = availableName;
					list.Add(clipData);

				}
			}
			Win32ClipboardAPI.CloseClipboard();

			return (DataClip[])list.ToArray(typeof(DataClip));
		}

		public static bool SetClipboard(DataClip[] clipData )
		{
			if (!Win32ClipboardAPI.OpenClipboard(IntPtr.Zero))
			{
				return false;
			}

			// Clears earlier contents and must come after OpenClipboard succeeds.
			EmptyClipboard();

			System.Collections.IEnumerator enumerator = clipData.GetEnumerator();

			while (enumerator.MoveNext())
			{
				
				DataClip dataClip = (DataClip)enumerator.Current;
				// GMEM_MOVEABLE | GMEM_DDESHARE
				IntPtr hMem = Win32MemoryAPI.GlobalAlloc(0x2002, dataClip.Size);

				IntPtr pMem = Win32MemoryAPI.GlobalLock(hMem);
				
				if ( dataClip.Size.ToUInt32() > 0)  // still required since zero length test queried as null byte array
				{
					System.Runtime.InteropServices.Marshal.Copy(dataClip.Buffer, 0, pMem, dataClip.Buffer.GetLength(0));
				}

				Win32MemoryAPI.GlobalUnlock(hMem);
				// Once SetClipboardData accepts the handle, the system owns that memory, so it is
				// not freed here.
				Win32ClipboardAPI.SetClipboardData(dataClip.Format, hMem);
				

			}

			Win32ClipboardAPI.CloseClipboard();

			return true;
		}

		public static void SaveToFile(DataClip[] clipData, string clipName)
		{
			
			System.Collections.IEnumerator enumerator1 = clipData.GetEnumerator();
			int index = 0;

			// The directory is deleted recursively first, so files from an earlier, larger
			// snapshot cannot remain. For example, three clips give 0.cli, 1.cli and 2.cli.
			if ( System.IO.Directory.Exists(clipName) )
			{
				System.IO.Directory.Delete(clipName,true);
			}
			System.IO.DirectoryInfo info1 = System.IO.Directory.CreateDirectory(clipName);

		
			while (enumerator1.MoveNext())
			{

				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(DataClip));
				using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(info1.FullName + "\\" + index.ToString() + ".cli", false) )
				{
					serializer.Serialize(streamWriter, enumerator1.Current);
				}

				index += 1;
			}

		}
	}

	/// <summary>
	/// The parameterless constructor lets XmlSerializer rebuild instances. Size is get-only, so
	/// only Format, FormatName and Buffer are written, with Buffer stored as base64.
	/// </summary>
	[Serializable()]
	public class DataClip
	{
		private UInt32 format;
		private string formatName;
		private byte[] buffer;
		private int    size;

		public UInt32 Format
		{
			get { return format; }
			set { format = value; }
		}

		public string FormatName
		{
			get { return formatName;  }
			set { formatName = value;  }

		}

		public byte[] Buffer
		{
			get { return buffer; }
			set { buffer = value; }
		}

		/// <summary>
		/// This returns the buffer length when a buffer exists, so a 12-byte buffer gives 12.
		/// Otherwise it returns the size field, which both constructors leave at 0.
		/// </summary>
		public UIntPtr Size
		{
			get
			{
				if ( buffer != null)
				{
					return new UIntPtr(Convert.ToUInt32(buffer.GetLength(0)));
				}
				
				return new UIntPtr(Convert.ToUInt32(size));
			}

		}

		public DataClip(UInt32 format, string formatName, byte[] buffer)
		{

			this.format = format;
			this.formatName = formatName;
			this.buffer = buffer;
			this.size = 0;
		}

		public DataClip()
		{
		}
	}
}
