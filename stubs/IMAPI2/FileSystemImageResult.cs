// Stand-in for the IMAPI2FS file system image result (Windows' Image Mastering API v2): its stream names the
// folders to put on the disc rather than holding image bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop {
	public class FileSystemImageResult : IFileSystemImageResult {
		private readonly FileSystemImageStream stream;

		internal FileSystemImageResult(IEnumerable<KeyValuePair<string, bool>> trees) {
			stream = new FileSystemImageStream(trees);
		}

		public IStream ImageStream {
			get { return stream; }
		}
	}

	/// <summary>
	/// The "image": the folders to copy, and their total size in bytes.
	/// </summary>
	public class FileSystemImageStream : IStream {
		internal readonly List<KeyValuePair<string, bool>> Trees;
		internal readonly long Size;

		internal FileSystemImageStream(IEnumerable<KeyValuePair<string, bool>> trees) {
			Trees = new List<KeyValuePair<string, bool>>(trees);
			foreach (KeyValuePair<string, bool> tree in Trees) {
				foreach (string file in Directory.GetFiles(tree.Key, "*", SearchOption.AllDirectories)) {
					Size += new FileInfo(file).Length;
				}
			}
		}

		public void Stat(out STATSTG pstatstg, int grfStatFlag) {
			pstatstg = new STATSTG();
			pstatstg.type = 2; // STGTY_STREAM
			pstatstg.cbSize = Size;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead) { throw new NotSupportedException(); }
		public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
		public void SetSize(long libNewSize) { throw new NotSupportedException(); }
		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Commit(int grfCommitFlags) { }
		public void Revert() { }
		public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
	}
}
