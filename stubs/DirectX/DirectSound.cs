// Stand-in for Managed DirectX DirectSound (Microsoft.DirectX.DirectSound): the default capture device is a microphone that
// hears silence. A started capture buffer is filled in real time (the format's bytes per second) with silent samples, loops
// round, and sets the notification events whose positions the capture passes.
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.DirectX.DirectSound
{
    public enum WaveFormatTag : short { Pcm = 1, IeeeFloat = 3 }
    [Flags]
    public enum LockFlag { None = 0, FromWriteCursor = 1, EntireBuffer = 2 }

    public struct WaveFormat
    {
        public WaveFormatTag FormatTag { get; set; }
        public short Channels { get; set; }
        public int SamplesPerSecond { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlign { get; set; }
        public short BitsPerSample { get; set; }
    }

    public struct BufferPositionNotify
    {
        public int Offset;
        public IntPtr EventNotifyHandle;
    }

    public class CaptureBufferDescription
    {
        public int BufferBytes { get; set; }
        public WaveFormat Format { get; set; }
    }

    public class Capture : IDisposable
    {
        public void Dispose() { }
    }

    public class CaptureBuffer : IDisposable
    {
        private readonly byte[] data;
        private readonly int bytesPerSecond;
        private readonly short blockAlign;
        private readonly byte silence;
        private readonly Stopwatch clock = new Stopwatch();
        private readonly object sync = new object();
        private Timer timer;
        private long captured;
        internal BufferPositionNotify[] Notifications = new BufferPositionNotify[0];

        public CaptureBuffer(CaptureBufferDescription description, Capture device)
        {
            if (device == null) throw new DirectXException("No sound capture device is present.");
            data = new byte[description.BufferBytes];
            bytesPerSecond = description.Format.AverageBytesPerSecond;
            blockAlign = Math.Max((short)1, description.Format.BlockAlign);
            // Silent PCM: the middle value for 8-bit (unsigned) samples, zero for wider (signed) ones.
            silence = description.Format.BitsPerSample == 8 ? (byte)0x80 : (byte)0;
        }
        public bool Disposed { get; private set; }
        public bool Capturing { get; private set; }

        /// <summary>Starts capturing round the buffer (the client always records looping).</summary>
        public void Start(bool looping)
        {
            lock (sync)
            {
                Capturing = true;
                clock.Start();
                timer = new Timer(_ => Listen(), null, 10, 10);
            }
        }

        public void Stop()
        {
            Listen();
            lock (sync)
            {
                Capturing = false;
                clock.Stop();
                if (timer != null) timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Both cursors get the same value here, whereas DirectSound's read cursor trails its
        /// capture cursor.
        /// </summary>
        public void GetCurrentPosition(out int capturePosition, out int readPosition)
        {
            lock (sync)
                capturePosition = readPosition = (int)(captured % data.Length);
        }

        /// <summary>
        /// The type and the flags are ignored: the result is always a byte array of ranks[0] bytes
        /// read from offset, wrapping at the end of the buffer.
        /// </summary>
        public object Read(int offset, Type returnedDataType, LockFlag flags, params int[] ranks)
        {
            var read = new byte[ranks[0]];
            lock (sync)
                for (int i = 0; i < read.Length; i++)
                    read[i] = data[(offset + i) % data.Length];
            return read;
        }

        public void Dispose() { Stop(); Disposed = true; }

        /// <summary>
        /// Writes the silence heard since the last call into the buffer and sets the events of the positions passed.
        /// </summary>
        private void Listen()
        {
            lock (sync)
            {
                if (!Capturing) return;
                long now = clock.ElapsedTicks * bytesPerSecond / Stopwatch.Frequency;
                now -= now % blockAlign;
                for (long at = captured; at < now; at++)
                {
                    data[at % data.Length] = silence;
                    foreach (BufferPositionNotify notify in Notifications)
                        if (at % data.Length == notify.Offset)
                            Set(notify.EventNotifyHandle);
                }
                captured = now;
            }
        }

        private static void Set(IntPtr handle)
        {
            using (var notified = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                SafeWaitHandle own = notified.SafeWaitHandle;
                notified.SafeWaitHandle = new SafeWaitHandle(handle, false);
                notified.Set();
                own.Dispose();
            }
        }
    }

    public class Notify : IDisposable
    {
        private readonly CaptureBuffer buffer;
        public Notify(CaptureBuffer buffer) { this.buffer = buffer; }
        /// <summary>
        /// DirectSound refuses new positions while the buffer is capturing; this stub takes them at
        /// any time.
        /// </summary>
        public void SetNotificationPositions(BufferPositionNotify[] positions, int count)
        {
            var set = new BufferPositionNotify[count];
            Array.Copy(positions, set, count);
            buffer.Notifications = set;
        }
        public void Dispose() { buffer.Notifications = new BufferPositionNotify[0]; }
    }
}
