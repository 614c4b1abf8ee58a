using System;
using System.IO;

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Reads a volume (a zip file) from the pixel data service's response stream into the target
    /// stream, adding the bytes read to the progress and reporting it after each buffer.
    /// </summary>
    internal class MediaExportDataProtocol
    {
        private readonly Stream source;
        private readonly Stream target;
        private readonly ProgressUpdate notifier;
        private readonly DownloadProgressInfo progress;
        private readonly int bufferSize;

        public string ErrorString { get; private set; }

        public MediaExportDataProtocol(Stream source, Stream target, ProgressUpdate notifier, DownloadProgressInfo progress, int bufferSize)
        {
            this.source = source;
            this.target = target;
            this.notifier = notifier;
            this.progress = progress;
            this.bufferSize = bufferSize;
            ErrorString = string.Empty;
        }

        /// <summary>
        /// Returns false, with ErrorString set, when the stream ends before any data or a read
        /// fails.
        /// </summary>
        public bool ReadData()
        {
            byte[] buffer = new byte[bufferSize];
            long total = 0;
            try
            {
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    total += read;
                    progress.BytesDownloaded += read;
                    notifier.UpdateDownloadProgress(progress);
                }
            }
            catch (IOException e)
            {
                ErrorString = "ReadData: reading the volume failed after " + total + " bytes: " + e.Message;
                return false;
            }
            if (total == 0)
            {
                ErrorString = "ReadData: the response held no volume data";
                return false;
            }
            return true;
        }
    }
}
