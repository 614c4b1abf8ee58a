using System;
using System.IO;

namespace ZenlaDex.IO
{
    /// <summary>
    /// A stream that passes everything to a primary stream and writes a copy of what is written
    /// to a slave stream. Reads and seeks go to the primary stream only.
    /// </summary>
    public class EchoStream : Stream
    {
        /// <summary>
        /// Which of the two streams this stream closes when it is closed.
        /// </summary>
        public enum StreamOwnership
        {
            OwnNone
        }

        private readonly Stream primaryStream;
        private readonly Stream slaveStream;
        private readonly StreamOwnership streamOwnership;

        public EchoStream(Stream primaryStream, Stream slaveStream, StreamOwnership streamOwnership)
        {
            this.primaryStream = primaryStream;
            this.slaveStream = slaveStream;
            this.streamOwnership = streamOwnership;
        }

        public Stream SlaveStream
        {
            get { return slaveStream; }
        }

        public override bool CanRead { get { return primaryStream.CanRead; } }
        public override bool CanSeek { get { return primaryStream.CanSeek; } }
        public override bool CanWrite { get { return primaryStream.CanWrite; } }
        public override long Length { get { return primaryStream.Length; } }

        public override long Position
        {
            get { return primaryStream.Position; }
            set { primaryStream.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return primaryStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return primaryStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            primaryStream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            primaryStream.Write(buffer, offset, count);
            slaveStream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            primaryStream.Flush();
            slaveStream.Flush();
        }

        /// <summary>
        /// Flushes both streams; with OwnNone neither is closed, so their owners can still use them.
        /// </summary>
        public override void Close()
        {
            Flush();
            base.Close();
        }
    }
}
