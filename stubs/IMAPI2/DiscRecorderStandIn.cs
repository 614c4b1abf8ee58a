// Stand-in for the optical drive behind the IMAPI2 disc recorder (Windows' Image Mastering API v2, a device
// this machine does not have): one recorder whose "disc" is a folder. Each disc written goes into a new folder
// disc-NNNN under the recorder's folder (the system temp folder's IMAPI2DiscRecorder).
using System;
using System.IO;

namespace IMAPI2.Interop {
	internal static class DiscRecorderStandIn {
		/// <summary>
		/// The unique ID the disc master lists for the one recorder.
		/// </summary>
		internal const string RecorderUniqueId = "IMAPI2-STAND-IN-RECORDER";

		/// <summary>
		/// Folder that stands for the drive; its path (with a trailing separator) is the volume path.
		/// </summary>
		internal static string RecorderFolder {
			get { return Path.Combine(Path.GetTempPath(), "IMAPI2DiscRecorder"); }
		}

		internal static string VolumePath {
			get { return RecorderFolder + Path.DirectorySeparatorChar; }
		}

		/// <summary>
		/// A new, empty folder for the next disc.
		/// </summary>
		internal static DirectoryInfo NextDiscFolder() {
			Directory.CreateDirectory(RecorderFolder);
			for (int i = 1; ; i++) {
				string folder = Path.Combine(RecorderFolder, "disc-" + i.ToString("0000"));
				if (!Directory.Exists(folder)) {
					return Directory.CreateDirectory(folder);
				}
			}
		}
	}
}
