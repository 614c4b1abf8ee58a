using System;
using System.IO;

using ICSharpCode.SharpZipLib.GZip;

namespace ZenlaDex.IO {

	/// <summary>
	/// GZipOutputStream extension class.
	/// Extends Sharpziplib namespace GZipOutputStream implementing the IDisposable interface.
	/// </summary>
	/// <exception cref="ArgumentNullException">If output stream null</exception>
	/// <exception cref="ArgumentOutOfRangeException">If buffer size is out of range</exception>
	public class GZipOutputStream : ICSharpCode.SharpZipLib.GZip.GZipOutputStream, IDisposable {

		/// <summary>
		/// Constructor with output stream .
		/// </summary>
		/// <param name="baseOutputStream"></param>
		public GZipOutputStream(Stream baseOutputStream)
			:	this(baseOutputStream, 4096) { }

		/// <summary>
		/// Constructor with amount of buffer count .
		/// </summary>
		/// <param name="baseOutputStream"></param>
		/// <param name="size"></param>
		public GZipOutputStream(Stream baseOutputStream, Int32 size)
			:	base(baseOutputStream, size) {}

		/// <summary>
		/// GZip Output Stream dispose function .
		/// </summary>
		public void Dispose() {
			// Finish writes the remaining compressed data and the gzip trailer so the archive is
			// complete; it does not close the underlying stream, which stays with the caller.
			Finish();
		}
	}
}
