// Stand-in for Managed DirectX AudioVideoPlayback (Microsoft.DirectX.AudioVideoPlayback.Audio): there is no sound output
// here; an Audio reads the length of its WAV file and runs a silent clock that raises Ending when the length is reached.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    [Flags]
    public enum StateFlags { Stopped = 0, Paused = 1, Running = 2 }

    public class Audio : IDisposable
    {
        private readonly Stopwatch clock = new Stopwatch();
        private double startPosition;
        private Timer endTimer;

        public Audio(string fileName)
        {
            if (!File.Exists(fileName)) throw new DirectXException("File not found: " + fileName);
            // Only a RIFF WAV file gets a length here. Any other file, or a WAV whose data chunk
            // comes before its fmt chunk, gets Duration 0 and ends as soon as it is played, while
            // the real Audio plays other formats too.
            Duration = ReadWaveDuration(fileName);
        }

        public event EventHandler Ending;
        public bool Disposed { get; private set; }
        public StateFlags State { get; private set; }
        public double Duration { get; }
        /// <summary>
        /// Volume is stored here but changes nothing, as no sound is played.
        /// </summary>
        public int Volume { get; set; }

        public double CurrentPosition
        {
            get { return Math.Min(Duration, startPosition + clock.Elapsed.TotalSeconds); }
            set { startPosition = Math.Max(0, Math.Min(Duration, value)); if (clock.IsRunning) clock.Restart(); else clock.Reset(); if (State == StateFlags.Running) ScheduleEnd(); }
        }

        public void Play()
        {
            if (State == StateFlags.Running) return;
            State = StateFlags.Running;
            clock.Start();
            ScheduleEnd();
        }

        public void Pause()
        {
            startPosition = CurrentPosition; clock.Reset();
            State = StateFlags.Paused;
            endTimer?.Dispose(); endTimer = null;
        }

        public void Stop()
        {
            startPosition = 0; clock.Reset();
            State = StateFlags.Stopped;
            endTimer?.Dispose(); endTimer = null;
        }

        public void Dispose() { Stop(); Disposed = true; }

        private void ScheduleEnd()
        {
            endTimer?.Dispose();
            double remaining = Math.Max(0, Duration - CurrentPosition);
            endTimer = new Timer(_ => { if (State != StateFlags.Running) return; startPosition = Duration; clock.Reset(); State = StateFlags.Stopped; Ending?.Invoke(this, EventArgs.Empty); },
                null, (int)(remaining * 1000), Timeout.Infinite);
        }

        private static double ReadWaveDuration(string fileName)
        {
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (reader.BaseStream.Length < 44 || new string(reader.ReadChars(4)) != "RIFF") return 0;
                reader.BaseStream.Position = 12;
                int bytesPerSecond = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ") { long p = reader.BaseStream.Position; reader.BaseStream.Position = p + 8; bytesPerSecond = reader.ReadInt32(); reader.BaseStream.Position = p + size; }
                    else if (id == "data") return bytesPerSecond > 0 ? size / (double)bytesPerSecond : 0;
                    else reader.BaseStream.Position += size;
                }
                return 0;
            }
        }
    }
}
