// Stand-in for the SpeechMagic audio recorder and its microphone (COM coclass SmAudioClass of SMAUDIOLib).
// Mono creates a [ComImport] class through ole32's CoCreateInstance and no SpeechMagic is installed here, so
// SmAudioClass is this plain class with the members the digital/offline recorder and the SpeechMagic layer
// call. It records silence: Record starts the clock, Stop adds the elapsed time as silent 16-bit PCM
// samples at the cursor; files are plain WAV files; Play runs the cursor to the end. The microphone's LED
// state is kept, and PressButton lets a test press a microphone button (raises ControlDevice).
using System;
using System.IO;

namespace SMAUDIOLib
{
    public class SmAudioClass
    {
        private const int SamplesPerMillisecond = 16;
        private byte[] samples = new byte[0];
        private byte[] deleted;
        private int deletedAt;
        private DateTime recordStart;
        private SmXAudioState state = SmXAudioState.smxNoSoundFile;
        private bool controlDeviceActive;

        public event _DSmAudioEvents_StateEventHandler State;
        public event _DSmAudioEvents_SoundLengthEventHandler SoundLengthChanged;
        public event _DSmAudioEvents_SoundPositionEventHandler SoundPositionChanged;
        public event _DSmAudioEvents_ControlDeviceEventHandler ControlDevice;

        public SmXAudioFormat AudioFormat { get; set; }
        public SmXRecordMode RecordMode { get; set; }
        public SmXAudioLEDState LEDState { get; set; }
        public event _DSmAudioEvents_VolumeEventHandler Volume;
        public int VORLevel { get; set; }
        public string FileName { get; private set; }
        public SmXAudioState CurrentState { get { return state; } }

        /// <summary>Length of the sound in milliseconds.</summary>
        public int SoundLength { get { return samples.Length / 2 / SamplesPerMillisecond; } }

        private int position;
        /// <summary>Cursor in milliseconds.</summary>
        public int SoundPosition
        {
            get { return position; }
            set { position = Math.Max(0, Math.Min(value, SoundLength)); if (SoundPositionChanged != null) SoundPositionChanged(position); }
        }

        public void ActivateControlDevice() { controlDeviceActive = true; }
        public void DeactivateControlDevice() { controlDeviceActive = false; }

        /// <summary>Presses a button of the microphone; the event reaches subscribers while the device is active.</summary>
        public void PressButton(SmXAudioControlDeviceEvent button, SmXAudioControlDevice source)
        {
            if (controlDeviceActive && ControlDevice != null) ControlDevice(button, source);
        }

        public void NewFile() { samples = new byte[0]; FileName = null; position = 0; SetState(SmXAudioState.smxStop); }

        public void OpenFile(string fileName)
        {
            byte[] all = File.ReadAllBytes(fileName);
            samples = new byte[Math.Max(0, all.Length - 44)];
            Array.Copy(all, 44, samples, 0, samples.Length);
            FileName = fileName;
            position = 0;
            SetState(SmXAudioState.smxStop);
        }

        public void SaveFile() { SaveFileAs(FileName); }

        public void SaveFileAs(string newFileName)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(newFileName)))
            {
                w.Write(new[] { 'R', 'I', 'F', 'F' }); w.Write(36 + samples.Length);
                w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' }); w.Write(16);
                w.Write((short)1); w.Write((short)1); w.Write(SamplesPerMillisecond * 1000); w.Write(SamplesPerMillisecond * 2000);
                w.Write((short)2); w.Write((short)16);
                w.Write(new[] { 'd', 'a', 't', 'a' }); w.Write(samples.Length); w.Write(samples);
            }
            FileName = newFileName;
        }

        public void CloseFile() { samples = new byte[0]; FileName = null; position = 0; SetState(SmXAudioState.smxNoSoundFile); }

        public void Record() { recordStart = DateTime.Now; SetState(SmXAudioState.smxRecord); }
        public void RecordPause() { StopRecording(); SetState(SmXAudioState.smxRecordPause); }
        public void Play() { SetState(SmXAudioState.smxPlayback); SoundPosition = SoundLength; SetState(SmXAudioState.smxStop); }
        public void FastForward() { SoundPosition = SoundLength; }
        public void FastRewind() { SoundPosition = 0; }
        public void Stop() { StopRecording(); SetState(SmXAudioState.smxStop); }

        public void DeleteFromTo(int from, int to)
        {
            int a = Math.Max(0, from) * SamplesPerMillisecond * 2, b = Math.Min(to, SoundLength) * SamplesPerMillisecond * 2;
            if (b <= a) return;
            deleted = new byte[b - a]; Array.Copy(samples, a, deleted, 0, deleted.Length); deletedAt = a;
            byte[] rest = new byte[samples.Length - deleted.Length];
            Array.Copy(samples, 0, rest, 0, a); Array.Copy(samples, b, rest, a, samples.Length - b);
            samples = rest;
            LengthChanged();
        }

        public void UndoLastDelete()
        {
            if (deleted == null) return;
            Insert(deletedAt, deleted);
            deleted = null;
        }

        private void StopRecording()
        {
            if (state != SmXAudioState.smxRecord) return;
            int ms = (int)(DateTime.Now - recordStart).TotalMilliseconds;
            byte[] silence = new byte[ms * SamplesPerMillisecond * 2];
            int at = position * SamplesPerMillisecond * 2;
            if (RecordMode == SmXRecordMode.smxOverwrite && at < samples.Length) Array.Resize(ref samples, at);
            Insert(at, silence);
            position += ms;
        }

        private void Insert(int at, byte[] data)
        {
            byte[] all = new byte[samples.Length + data.Length];
            Array.Copy(samples, 0, all, 0, at); Array.Copy(data, 0, all, at, data.Length); Array.Copy(samples, at, all, at + data.Length, samples.Length - at);
            samples = all;
            LengthChanged();
        }

        private void LengthChanged() { if (SoundLengthChanged != null) SoundLengthChanged(SoundLength); }

        private void SetState(SmXAudioState newState) { state = newState; if (State != null) State(newState); }
    }
}
