using System.IO;

namespace ZenlaDex.IO
{
	/// <summary>
	/// SharpZipLib's zip input stream handing out this namespace's ZipEntry.
	/// </summary>
	public class ZipInputStream : ICSharpCode.SharpZipLib.Zip.ZipInputStream
	{
		public ZipInputStream(Stream baseInputStream)
			: base(baseInputStream)
		{
		}

		/// <summary>
		/// The next entry of the archive, or null after the last one.
		/// </summary>
		public new ZipEntry GetNextEntry()
		{
			ICSharpCode.SharpZipLib.Zip.ZipEntry entry = base.GetNextEntry();
			return entry == null ? null : new ZipEntry(entry);
		}
	}
}
