using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZenlaDex.Web
{
    /// <summary>
    /// Only Write and WriteByte are recorded. Reads, seeks and length changes pass straight to the
    /// wrapped stream.
    /// </summary>
    public class EavesdroppingStream : Stream
    {
        //This Stream facade will allow us to listen in on http requests
        //and therefore log the contents of each message.
        private Stream originalStream{ get; set; }
        private readonly List<byte> overheardBytes = new List<byte>();

        /// <summary>
        /// Returns the live list, not a copy, so it keeps growing with later writes and callers can
        /// alter it.
        /// </summary>
        public List<byte> GetOverHeardBytes()
        { return overheardBytes; }

        public EavesdroppingStream( Stream OriginalStream )
        {
            if( OriginalStream == null )
            {
                throw new ArgumentNullException( "OriginalStream" );
            }

            originalStream = OriginalStream;
        }

        public override void Flush()
        { originalStream.Flush(); }

        public override long Seek( long offset, SeekOrigin origin )
        { return originalStream.Seek( offset, origin ); }

        public override void SetLength( long value )
        { originalStream.SetLength( value ); }

        public override int Read( byte[] buffer, int offset, int count )
        { return originalStream.Read( buffer, offset, count ); }

        /// <summary>
        /// Bytes are recorded before delegating, so they stay recorded even if the wrapped write
        /// throws. An offset and count outside the buffer fail in GetRange before anything reaches
        /// the wrapped stream.
        /// </summary>
        public override void Write( byte[] buffer, int offset, int count )
        {
            // FxCop says to validate arguments if public / exposed
            if( buffer == null )
            { throw new ArgumentNullException( "buffer" ); }

            // eavesdrop on the goings on at the front gate.
            overheardBytes.AddRange( Enumerable.ToList( buffer ).GetRange( offset, count ) );

            // then delegate to the actual stream.
            originalStream.Write( buffer, offset, count );
        }

        public override void WriteByte( byte value )
        {
            overheardBytes.Add( value );

            // delegate to the actual stream.
            originalStream.WriteByte( value );
        }

        public override bool CanRead
        { get { return originalStream.CanRead; } }

        public override bool CanSeek
        { get { return originalStream.CanSeek; } }

        public override bool CanWrite
        { get { return originalStream.CanWrite; } }

        public override long Length
        { get { return originalStream.Length; } }

        public override long Position
        {
            get { return originalStream.Position; }
            set { originalStream.Position = value; }
        }
    }
}
