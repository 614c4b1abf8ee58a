// Stand-in for the IMAPI2FS file system image COM class (Windows' Image Mastering API v2): instead of an ISO/UDF
// image it keeps the folders added to its root; the stand-in writer copies them onto the disc folder.
using System.Collections.Generic;

namespace IMAPI2.Interop {
	public class MsftFileSystemImageClass : IFileSystemImage, IFsiDirectoryItem {
		private readonly List<KeyValuePair<string, bool>> trees = new List<KeyValuePair<string, bool>>();

		public IFsiDirectoryItem Root {
			get { return this; }
		}

		public FsiFileSystems FileSystemsToCreate { get; set; }

		public void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value) {
		}

		public void AddTree(string sourceDirectory, bool includeBaseDirectory) {
			if (!System.IO.Directory.Exists(sourceDirectory)) {
				throw new System.IO.DirectoryNotFoundException(sourceDirectory);
			}
			trees.Add(new KeyValuePair<string, bool>(sourceDirectory, includeBaseDirectory));
		}

		public IFileSystemImageResult CreateResultImage() {
			return new FileSystemImageResult(trees);
		}
	}
}
