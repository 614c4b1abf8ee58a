/*
 * Subclass of SharpZipLib's ZipEntry that adds no members; the internal constructor builds one
 * from an existing library entry.
 */
namespace ZenlaDex.IO
{
    using ICSharpCode.SharpZipLib.Zip;

    public class ZipEntry : ICSharpCode.SharpZipLib.Zip.ZipEntry
    {
        #region Constructors and Destructors

        public ZipEntry(string filename)
            : base(filename)
        {
        }

        internal ZipEntry(ICSharpCode.SharpZipLib.Zip.ZipEntry entry)
            : base(entry)
        {
        }

        #endregion
    }
}
