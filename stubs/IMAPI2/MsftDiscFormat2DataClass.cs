// Stand-in for the IMAPI2 data writer COM class (Windows' Image Mastering API v2): "burns" a file system image
// (the stand-in MsftFileSystemImageClass's folders) by copying its files into a new disc folder of the stand-in
// recorder, raising Update with the write steps and the sectors (2048 bytes each) written so far.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop {
	public class MsftDiscFormat2DataClass : MsftDiscFormat2Data {
		private const int SectorSize = 2048;

		public event DiscFormat2Data_EventsHandler Update;

		public bool IsRecorderSupported(IDiscRecorder2 recorder) {
			return recorder is MsftDiscRecorder2Class;
		}

		public bool IsCurrentMediaSupported(IDiscRecorder2 recorder) {
			return IsRecorderSupported(recorder);
		}

		/// <summary>
		/// Each disc is a new folder, so the media is always blank.
		/// </summary>
		public bool MediaPhysicallyBlank {
			get { return true; }
		}

		public IDiscRecorder2 Recorder { get; set; }

		public bool ForceMediaToBeClosed { get; set; }

		public IMAPI_MEDIA_PHYSICAL_TYPE CurrentPhysicalMediaType {
			get { return IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR; }
		}

		public IMAPI_FORMAT2_DATA_MEDIA_STATE CurrentMediaStatus {
			get { return IMAPI_FORMAT2_DATA_MEDIA_STATE.IMAPI_FORMAT2_DATA_MEDIA_STATE_BLANK; }
		}

		public string ClientName { get; set; }

		public void Write(IStream data) {
			FileSystemImageStream image = data as FileSystemImageStream;
			if (image == null || Recorder == null) {
				// E_INVALIDARG
				throw new COMException("The stand-in recorder writes only stand-in file system images", unchecked((int)0x80070057));
			}
			int sectorCount = (int)((image.Size + SectorSize - 1) / SectorSize);
			long written = 0;

			RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA, sectorCount, 0);
			RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE, sectorCount, 0);
			DirectoryInfo disc = DiscRecorderStandIn.NextDiscFolder();
			foreach (KeyValuePair<string, bool> tree in image.Trees) {
				DirectoryInfo source = new DirectoryInfo(tree.Key);
				string target = tree.Value ? Path.Combine(disc.FullName, source.Name) : disc.FullName;
				foreach (FileInfo file in source.GetFiles("*", SearchOption.AllDirectories)) {
					string destination = Path.Combine(target, file.FullName.Substring(source.FullName.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
					Directory.CreateDirectory(Path.GetDirectoryName(destination));
					file.CopyTo(destination, true);
					written += file.Length;
					RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA, sectorCount, (int)((written + SectorSize - 1) / SectorSize));
				}
			}
			RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION, sectorCount, sectorCount);
			RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED, sectorCount, sectorCount);
		}

		private void RaiseUpdate(IMAPI_FORMAT2_DATA_WRITE_ACTION action, int sectorCount, int lastWrittenLba) {
			DiscFormat2Data_EventsHandler handler = Update;
			if (handler != null) {
				handler(this, new DiscFormat2DataEventArgs(action, 0, sectorCount, lastWrittenLba));
			}
		}
	}
}
