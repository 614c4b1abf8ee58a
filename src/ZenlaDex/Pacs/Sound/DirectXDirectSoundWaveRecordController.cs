/*
 * Records audio from DirectSound's default capture device into a PCM WAVE file, either starting a
 * new 8 kHz, 8-bit mono file or writing into an existing one from CurrentPosition or from its end.
 * Record opens the file, writes or reads the header, builds a looping capture buffer split into
 * RECORD_NOTIFICATIONS equal segments and starts capture. A background thread wakes on each
 * segment-end signal and, holding captureLock, appends whole segments to the file while advancing
 * the byte counts and CurrentPosition. Stop takes the same lock, flushes the rest, rewrites the
 * size fields and closes the file; Dispose also ends the thread.
 */
namespace ZenlaDex.Pacs.Sound
{
    using System;
    using System.IO;
    using Microsoft.DirectX.DirectSound;
    using System.Threading;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using log4net;

    public class DirectXDirectSoundWaveRecordController : BaseWaveController
    {
         private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Sound.DirectXDirectSoundWaveRecordController");

        private const int RECORD_NOTIFICATIONS = 16; // 16 records 
        /// <summary>
        /// Format code read from the header at offset 20; VerifyRecordability accepts only 1, the
        /// WAVE code for PCM, and a new file writes 1.
        /// </summary>
        private short audioFormat = 1;
        private Notify applicationNotify;
        private Capture captureDevice;
        private CaptureBuffer captureBuffer;
        /// <summary>
        /// Bytes per capture segment; the buffer holds RECORD_NOTIFICATIONS of them, and every copy
        /// made while capturing is a multiple of this size.
        /// </summary>
        private int notifySize;
        private int captureBufferSize;
        private Thread notifyThread;
        private AutoResetEvent notificationEvent;
        private BufferPositionNotify[] positionNotifyBuffer = new BufferPositionNotify[RECORD_NOTIFICATIONS + 1];
        private BinaryWriter binaryWriter;
        private BinaryReader binaryReader;
        /// <summary>
        /// Next byte in the circular capture buffer not yet copied to the file; it wraps at
        /// captureBufferSize.
        /// </summary>
        private int nextCaptureOffset;
        private WaveFormat waveFormat;
        private int samplesPerSecond;
        private int startingOffset;
        /// <summary>
        /// Starts at 8000 so Duration divides by a nonzero value before any file has been read.
        /// </summary>
        private int bytesPerSecond = 8000;
        /// <summary>
        /// These count bytes of audio data, not samples: sampleCount is the end of what has been
        /// written, and startingSampleCount is the data length the file had when Record began.
        /// </summary>
        private int sampleCount, startingSampleCount;
        /// <summary>
        /// Offset of the data chunk's id in the file; the chunk's size field sits 4 bytes later and
        /// the audio starts 8 bytes later.
        /// </summary>
        private int dataChunkByte;
        private bool capturing;
        private bool newData;
        private short bitsPerSample;
        private short blockAlign;
        private short channels;
        private Stream waveDataStream;
        /// <summary>
        /// Length in bytes reported through Duration; while writing into an existing file it is
        /// kept at or above startingSampleCount.
        /// </summary>
        private int totalSampleCount;
        /// <summary>
        /// Serializes segment copies on the notify thread with Stop's final flush and header
        /// rewrite.
        /// </summary>
        private readonly object captureLock = new object();
        
        public DirectXDirectSoundWaveRecordController(string filename) : base(filename)
        {
            // The default is to write from CurrentPosition; set it to false before Record to
            // append after the existing data instead.
            AllowOverwrites = true;
            this.Initialize();
            // Checked once here and again after each Stop, so a file created by one recording is
            // reopened, not replaced, by the next.
            this.DetermineNewDataFlag();
        }

        #region Public Properties
        
        /// <summary>
        /// In seconds; a caller sets it to pick where an overwrite begins, and recording moves it
        /// forward as bytes are written.
        /// </summary>
        public override double CurrentPosition { get; set; }
        public override double Duration
        {
            get
            {   
                // Bytes divided by bytes per second; for example 16000 bytes at 8000 gives 2.0
                // seconds.
                return (totalSampleCount / (double)bytesPerSecond);
            }
        }
        public bool AllowOverwrites { private get; set; }

        #endregion
        
        #region Base Implementation
        public override void Dispose()
        {
            // Cleared first so the notify thread does not copy again once woken.
            capturing = false;

            if (notificationEvent != null)
            {
                // Wakes the notify thread from its endless wait so its loop sees that capturing is
                // false and ends; the Join below waits for that.
                notificationEvent.Set();
            }

            if (captureBuffer != null && !captureBuffer.Disposed && captureBuffer.Capturing)
            {
                // Only a recording still running is stopped, which flushes the last bytes and
                // finishes the header before the objects are released.
                this.Stop();
            }

            if (applicationNotify != null)
            {
                // Released before the event is closed below, since its notification positions hold
                // that event's raw handle.
                applicationNotify.Dispose();
            }

            this.positionNotifyBuffer = null;

            if (captureDevice != null)
            {
                captureDevice.Dispose();
            }

            if (captureBuffer != null)
            {
                captureBuffer.Dispose();
            }

            if (notificationEvent != null)
            {
                notificationEvent.Close();
                notificationEvent = null;
            }

            if (notifyThread != null && notifyThread.IsAlive)
            {
                notifyThread.Join();
            }

            if (binaryReader != null)
            {
                binaryReader.Close();
                binaryReader = null;
            }

            if (binaryWriter != null)
            {
                binaryWriter.Close();
                binaryWriter = null;
            }

            if (waveDataStream != null)
            {
                waveDataStream.Close();
                waveDataStream = null;
            }

            base.Dispose();
        }
        #endregion

        #region Public Methods
        
        public bool Record()
        {
            // If opening fails the stream stays null and the header step below leaves no writer,
            // so CreateCaptureBuffer returns false and so does Record.
            this.SetupDataStream();

            if (this.newData)
            {
                this.CreateRIFF();
            }
            else
            {
                this.OpenRIFF();
            }

            // Both checks run in this order, so the capture buffer and notify thread are set up
            // before the format is verified.
            if (this.CreateCaptureBuffer() && this.VerifyRecordability())
            {
                StartProgressUpdateTimer();
                // true makes the buffer loop, so capture keeps wrapping round the circular buffer
                // until CloseRIFF stops it.
                this.captureBuffer.Start(true);
                return true;
            }
            else
            {
                StopProgressUpdateTimer();
                if (this.waveDataStream != null)
                {
                    this.waveDataStream.Close();
                    this.waveDataStream = null;
                }
                this.binaryWriter = null;
                this.binaryReader = null;
                return false;
            }
        }

        public void Stop()
        {
            StopProgressUpdateTimer();
            // Holding the same lock as the notify thread keeps a segment copy from running between
            // the final flush and the header rewrite.
            lock (this.captureLock)
            {
                this.CloseRIFF();
            }
        }

        public bool VerifyRecordability()
        {
            bool recordable = true;

            if(this.audioFormat != 1)
                recordable = false;

            log.Debug("VerifyRecordability(): ReturnValue: '" + recordable + "'");

            return recordable;
        }
        
        #endregion //Public Methods
		
        #region Private Methods

        private void Initialize()
        {
            this.InitializeDirectSound();
        }

        private void InitializeWaveFormat()
        {
            log.DebugFormat("{0}bytesPerSecond: {1}, bitsPerSample: {2}, blockAlign: {3}, channels: {4}, samplesPerSecond: {5}", "InitializeWaveFormat: ", this.bytesPerSecond, this.bitsPerSample, this.blockAlign, this.channels, this.samplesPerSecond);
            
            this.waveFormat = new WaveFormat
            {
                AverageBytesPerSecond = bytesPerSecond,
                BitsPerSample = bitsPerSample,
                BlockAlign = blockAlign,
                Channels = channels,
                SamplesPerSecond = samplesPerSecond,
                FormatTag = WaveFormatTag.Pcm
            };
        }

        private void InitializeNotifications()
        {
            if (this.captureBuffer == null)
            {
                throw new InvalidOperationException("capture buffer is null");
            }

            // Create a thread to capture the buffer
            if (this.notifyThread == null)
            {
                // Create a notification event, for when the buffer reaches it's notify marker
                this.notificationEvent = new AutoResetEvent(false); // non-signaled

                // Created only on the first Record; later recordings reuse this thread and event,
                // which run until Dispose clears capturing.
                this.notifyThread = new Thread(this.WaitThread);
                this.notifyThread.Name = "Record Capture";
                this.capturing = true;
                this.notifyThread.Start();
            }

            for (int i = 0; i < RECORD_NOTIFICATIONS; i++)
            {
                // Each marker sits on the last byte of a segment; with notifySize 1024 the offsets
                // are 1023, 2047 and so on up to 16383.
                this.positionNotifyBuffer[i].Offset = this.notifySize * i + this.notifySize - 1;
                // All markers share one auto-reset event, so signals that arrive while the thread
                // is busy merge into one, and that one wake-up copies all whole segments ready at
                // that moment.
                this.positionNotifyBuffer[i].EventNotifyHandle = this.notificationEvent.SafeWaitHandle.DangerousGetHandle();
            }

            this.applicationNotify = new Notify(this.captureBuffer);
            this.applicationNotify.SetNotificationPositions(this.positionNotifyBuffer, RECORD_NOTIFICATIONS);

        }

        private void InitializeDirectSound()
        {
            this.captureBufferSize = 0;
            this.notifySize = 0;

            try
            {
                // On failure this only logs; captureDevice then stays null and is passed as such
                // to the CaptureBuffer constructor later.
                this.captureDevice = new Capture();
                log.Debug("InitializeDirectSound: Capturing with default system device");
            }
            catch (Exception e)
            {
                log.Error("InitializeDirectSound: " + e.Message, e);
            }
        }
        
        private void DetermineNewDataFlag()
        {
            this.newData = !File.Exists(this.Filename);
        }

        private void SetupDataStream()
        {
            try
            {
                FileMode fileMode;
                if (this.newData)
                {
                    fileMode = FileMode.Create;
                    this.waveDataStream = new FileStream(this.Filename, fileMode);
                }
                else
                {
                    fileMode = FileMode.Open;
                    // ReadWrite access lets the reader load the header and the writer later patch
                    // it and the audio through the same stream.
                    this.waveDataStream = new FileStream(this.Filename, fileMode, FileAccess.ReadWrite);
                }

                this.binaryReader = new BinaryReader(this.waveDataStream);
                
                if (!this.newData)
                {
                    this.LoadChunkData();
                }
            }
            catch (Exception e)
            {
                log.Error("SetupDataStream: " + e.Message, e);
            }
        }

        private bool CreateCaptureBuffer()
        {
            bool createdCaptureBuffer = true;
            try
            {
                // The writer exists only after CreateRIFF or OpenRIFF succeeded, so its absence
                // means the file could not be prepared.
                if (this.binaryWriter != null)
                {
                    CaptureBufferDescription dscbd = new CaptureBufferDescription();

                    if (this.applicationNotify != null)
                    {
                        this.applicationNotify.Dispose();
                        this.applicationNotify = null;
                    }

                    if (this.captureBuffer != null)
                    {
                        this.captureBuffer.Dispose();
                        this.captureBuffer = null;
                    }

                    if (waveFormat.Channels == 0)
                    {
                        createdCaptureBuffer = false;
                    }

                    // One eighth of a second per segment but at least 1024 bytes, trimmed to a
                    // whole block: at 8000 bytes per second 1000 rises to 1024 and the buffer is
                    // 16384 bytes; at 176400 with block align 4, 22050 trims to 22048.
                    this.notifySize = Math.Max(1024, this.waveFormat.AverageBytesPerSecond / 8);
                    this.notifySize -= this.notifySize % this.waveFormat.BlockAlign;
                    this.captureBufferSize = this.notifySize * RECORD_NOTIFICATIONS;
                    dscbd.BufferBytes = this.captureBufferSize;
                    this.waveFormat.FormatTag = WaveFormatTag.Pcm;
                    dscbd.Format = this.waveFormat;

                    this.captureBuffer = new CaptureBuffer(dscbd, captureDevice);

                    this.nextCaptureOffset = 0;

                    InitializeNotifications();
                }
                else
                {
                    log.Error("CreateCaptureBuffer: Aborting capture buffer creation. Invalid writer object.", new Exception("Aborting capture buffer creation. Invalid writer object."));
                    createdCaptureBuffer = false;
                }
            }
            catch (Exception e)
            {
                log.Error("CreateCaptureBuffer: Unable to create capture buffer: '" + e.Message + "'", e);
                createdCaptureBuffer = false;
            }

            return createdCaptureBuffer;
        }

        private int LocateDataChunkIDByte()
        {
            // Fallback used when no data id is found or there is no reader: 36 is where CreateRIFF
            // places it, after a 12-byte RIFF header and a 24-byte fmt chunk.
            int byteOffsetLocation = 36;
            if (this.binaryReader != null)
            {
                string currentChunkID;
                try
                {
                    // Checks every byte offset from the start for the four characters; the first
                    // hit wins, which for a file written by CreateRIFF is 36.
                    for(int dataCount = 0; dataCount < this.binaryReader.BaseStream.Length; dataCount++)
                    {
                        this.binaryReader.BaseStream.Position = dataCount;
                        currentChunkID = new string(binaryReader.ReadChars(4));
                        if (currentChunkID == "data")
                        {
                            byteOffsetLocation = dataCount;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("LocateDataChunkIDByte: Error locating data chunk byte: '" + e.Message + "'", e);
                }   
            }

            return byteOffsetLocation;
        }

        private void LoadChunkData()
        {
            if (this.binaryReader != null)
            {
                try
                {
                    this.dataChunkByte = this.LocateDataChunkIDByte();
                    // Fixed offsets of the fmt fields, matching the layout CreateRIFF writes:
                    // format at 20, channels 22, sample rate 24, bytes per second 28, block align
                    // 32, bits per sample 34.
                    this.binaryReader.BaseStream.Position = 20;
                    this.audioFormat = this.binaryReader.ReadInt16();
                    this.binaryReader.BaseStream.Position = 22;
                    this.channels = this.binaryReader.ReadInt16();
                    this.binaryReader.BaseStream.Position = 24;
                    this.samplesPerSecond = this.binaryReader.ReadInt32();
                    this.binaryReader.BaseStream.Position = 28;
                    this.bytesPerSecond = this.binaryReader.ReadInt32();
                    
                    if (this.bytesPerSecond <= 0)
                    {
                        // Thrown inside this try, so the catch below just logs it; the fields read
                        // after this point keep their earlier values.
                        throw new FileFormatException(new Uri(Filename), "bytesPerSecond should be positive, but was " + bytesPerSecond);
                    }
                    
                    this.binaryReader.BaseStream.Position = 32;
                    this.blockAlign = this.binaryReader.ReadInt16();
                    this.binaryReader.BaseStream.Position = 34;
                    this.bitsPerSample = this.binaryReader.ReadInt16();
                    this.binaryReader.BaseStream.Position = this.dataChunkByte + 4;
                    this.sampleCount = this.binaryReader.ReadInt32();
                    this.binaryReader.BaseStream.Seek(0, SeekOrigin.Begin);   
                }
                catch (Exception e)
                {
                    log.Error("LoadChunkData: Error loading file chunk data: '" + e.Message + "'", e);
                }
            }
        }

        private void OpenRIFF()
        {
            try
            {
                this.InitializeWaveFormat();
                this.totalSampleCount = this.sampleCount;
                if (AllowOverwrites)
                {
                    // Example at 8000 bytes per second: a CurrentPosition of 1.25 gives byte 10000
                    // of the data.
                    this.startingOffset = (int)(CurrentPosition * bytesPerSecond);
                }
                else
                {
                    this.startingOffset = this.sampleCount;

                }
                // Rounds down to a whole block, so 8001 with block align 2 becomes 8000; a block
                // align of 0 throws here, which is logged and leaves no writer.
                this.startingOffset -= this.startingOffset % this.blockAlign;
                // The original length is kept so the size CloseRIFF writes and Duration don't fall
                // below it when new audio ends before the old end.
                this.startingSampleCount = this.sampleCount;
                this.sampleCount = this.startingOffset;
                CurrentPosition = sampleCount / (double)bytesPerSecond;
                // After this writer is created it seeks past the 8 bytes of data id and size: with
                // the data chunk at 36 and a start of 10000 it lands on file byte 10044.
                this.binaryWriter = new BinaryWriter(waveDataStream);

                // Seek to the proper position in the binary writer
                this.binaryWriter.Seek(this.startingOffset + this.dataChunkByte + 8, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                log.Error("OpenRIFF: Error opening wave file: '" + e.Message + "'", e);
            }
        }

        private void CreateRIFF()
        {
            try
            {
                // New files use 8000 Hz, 8-bit mono PCM, so one byte is one sample and block align
                // is 1.
                this.bytesPerSecond = 8000;
                this.bitsPerSample = 8;
                this.blockAlign = 1;
                this.channels = 1;
                this.samplesPerSecond = 8000;
                this.InitializeWaveFormat();
                this.binaryWriter = new BinaryWriter(this.waveDataStream);

                char[] riff = new char[4] { 'R', 'I', 'F', 'F' };
                char[] wave = new char[4] { 'W', 'A', 'V', 'E' };
                char[] fmt_ = new char[4] { 'f', 'm', 't', ' ' };
                char[] data = new char[4] { 'd', 'a', 't', 'a' };

                this.audioFormat = 1;
                short sampleSize = (short)(this.waveFormat.BitsPerSample * this.waveFormat.Channels / 8);

                this.binaryWriter.Write(riff);
                this.binaryWriter.Write(0);
                this.binaryWriter.Write(wave);
                
                this.binaryWriter.Write(fmt_);
                // The int at offset 16 is the fmt chunk's size field; the format fields that
                // follow fill offsets 20 to 35, where LoadChunkData reads them back.
                this.binaryWriter.Write(RECORD_NOTIFICATIONS);
                this.binaryWriter.Write(this.audioFormat);
                this.binaryWriter.Write(this.waveFormat.Channels);
                this.binaryWriter.Write(this.waveFormat.SamplesPerSecond);
                this.binaryWriter.Write(this.waveFormat.AverageBytesPerSecond);
                this.binaryWriter.Write(sampleSize);
                this.binaryWriter.Write(this.waveFormat.BitsPerSample);
                
                // Records 36, the offset of the data id, which CloseRIFF uses to find both size
                // fields.
                this.dataChunkByte = (int)this.binaryWriter.BaseStream.Position;
                this.binaryWriter.Write(data);
                this.binaryWriter.Write(0);
            }
            catch (Exception e)
            {
                log.Error("CreateRIFF: Error creating wave file: '" + e.Message + "'", e);
            }
        }

        private void CloseRIFF()
        {
            if(this.captureBuffer != null && this.binaryWriter != null)
            {
                try
                {
                    // Stopping first makes Capturing false, so the copy that follows also takes
                    // the partial last segment instead of rounding it down.
                    this.captureBuffer.Stop();
                    this.RecordCapturedData(); // stop last few ms

                }
                catch(Exception e)
                {
                    log.Error("CloseRIFF(): Capture device may have been disconnected.\n", e);
                    // On failure the buffer is released and a localized warning dialog is shown;
                    // the header below is still finalized, so the file keeps the bytes already
                    // written.
                    this.captureBuffer.Dispose();
                    GenericDialog.Show(null, LanguageResources.LR.GetString("LR_VOICE_RECORDING_DEVICE_DISCONNECTED"), LanguageResources.LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning, true);
                }

                // insert section
                if (startingSampleCount > this.sampleCount)
                {
                    // An overwrite that ended before the old end keeps the old length: with 16000
                    // existing bytes and a start at 10000, recording 4000 gives 14000, so 16000 is
                    // kept, while recording 8000 gives 18000.
                    this.sampleCount = startingSampleCount;
                }

                // Write new size for RIFF chunk, and data chunk size 
                this.binaryWriter.Seek(4, SeekOrigin.Begin);
                // The RIFF size counts everything after its own 8 bytes: with the data id at 36
                // and 8000 audio bytes that is 8036, for a file of 8044 bytes.
                this.binaryWriter.Write(this.sampleCount + this.dataChunkByte);
                
                this.binaryWriter.Seek(this.dataChunkByte + 4, SeekOrigin.Begin);

                this.binaryWriter.Write(this.sampleCount);
                
                this.binaryWriter.Close();
                this.binaryWriter = null;
                this.waveDataStream.Close();
                this.waveDataStream = null;

                this.DetermineNewDataFlag();
            }
        }
        
        private void RecordCapturedData()
        {
            if (this.binaryWriter != null)
            {
                int readPos, capPos;

                // readPos marks how far captured data is ready to be read.
                this.captureBuffer.GetCurrentPosition(out capPos, out readPos);

                int lockSize = readPos - this.nextCaptureOffset; 
                
                // Handles wrap-around: with a 16384-byte buffer, nextCaptureOffset 15360 and
                // readPos 1100 give -14260, which becomes 2124.
                if (lockSize < 0)
                {
                    lockSize += this.captureBufferSize;
                }

                // While capturing, only whole blocks are copied, so 2024 becomes 1024 and 2952
                // becomes 2048. The remainder is read on a later call, or whole once capture stops.
                if (this.captureBuffer.Capturing)
                {
                    lockSize -= (lockSize % this.notifySize);
                }

                if (lockSize == 0)
                {
                    // Nothing complete to copy yet, or a wake-up after the data was already taken.
                    return;
                }

                byte[] capData = (byte[])this.captureBuffer.Read(this.nextCaptureOffset, typeof(byte), LockFlag.None, lockSize);
                this.binaryWriter.Write(capData, 0, capData.Length);
                this.sampleCount += capData.Length;

                this.totalSampleCount = this.sampleCount;

                CurrentPosition = this.sampleCount / (double)this.bytesPerSecond;
                this.nextCaptureOffset += capData.Length;
                // Example: 15360 + 2048 = 17408, which wraps to 1024 in a 16384-byte buffer.
                this.nextCaptureOffset %= this.captureBufferSize;
                // Keeps Duration at the file's original length while the new audio is still before
                // its old end.
                if (this.startingSampleCount > totalSampleCount)
                {
                    this.totalSampleCount = this.startingSampleCount;
                }
            }
            else
            {
                // Reached, for example, when a signal arrives after CloseRIFF dropped the writer;
                // it is only logged.
                log.Error("RecordCapturedData: Unabled to record captured data. Writer object is null.");
            }
        }

        private void WaitThread()
        {
            while (this.capturing && notificationEvent != null)
            {
                try
                {
                    this.notificationEvent.WaitOne(-1, true); // wait for event to be signaled 
                    
                    if (this.capturing)
                    {
                        lock (this.captureLock)
                        {
                            this.RecordCapturedData(); 
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("WaitThread: " + e.Message, e);
                }
            }
        }
        
        #endregion //Private Methods
    }
}
