// Stand-in for Managed DirectX DirectSound (Microsoft.DirectX.DirectSound): there is no capture device here, so opening
// the default capture device fails with a DirectXException and nothing is recorded.
using System;
using Microsoft.DirectX;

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
        public Capture() { throw new DirectXException("No sound capture device is present."); }
        public void Dispose() { }
    }

    public class CaptureBuffer : IDisposable
    {
        public CaptureBuffer(CaptureBufferDescription description, Capture device)
        {
            if (device == null) throw new DirectXException("No sound capture device is present.");
        }
        public bool Disposed { get; private set; }
        public bool Capturing { get; private set; }
        public void Start(bool looping) { Capturing = true; }
        public void Stop() { Capturing = false; }
        public void GetCurrentPosition(out int capturePosition, out int readPosition) { capturePosition = 0; readPosition = 0; }
        public object Read(int offset, Type returnedDataType, LockFlag flags, params int[] ranks) { return new byte[0]; }
        public void Dispose() { Disposed = true; Capturing = false; }
    }

    public class Notify : IDisposable
    {
        public Notify(CaptureBuffer buffer) { }
        public void SetNotificationPositions(BufferPositionNotify[] positions, int count) { }
        public void Dispose() { }
    }
}
