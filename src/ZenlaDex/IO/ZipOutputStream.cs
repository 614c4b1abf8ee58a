/*
 * Re-implements IDisposable, so a using block calls only Finish to complete the zip archive
 * instead of the base stream's own disposal.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace ZenlaDex.IO
{
	/// <summary>
	/// Summary description for ZipOutputStream.
	/// </summary>
	public class ZipOutputStream : ICSharpCode.SharpZipLib.Zip.ZipOutputStream, IDisposable
	{
		public ZipOutputStream(Stream baseOutputStream)
			: base(baseOutputStream)
		{
		}

		public void Dispose()
		{
			Finish();
		}
	}
}
