using System.IO;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Stream helpers of the image display.
    /// </summary>
    internal static class StreamHelper
    {
        /// <summary>
        /// Copies the rest of the source to the destination in blocks of the given length; returns the bytes copied.
        /// </summary>
        public static int CopyStream(Stream source, Stream destination, int blockLength)
        {
            byte[] buffer = new byte[blockLength > 0 ? blockLength : 81920];
            int copied = 0;
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, read);
                copied += read;
            }
            return copied;
        }
    }
}
