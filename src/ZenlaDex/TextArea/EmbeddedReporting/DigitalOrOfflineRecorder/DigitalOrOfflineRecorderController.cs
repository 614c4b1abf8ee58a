/*
 * Drives a dictation recorder: it builds the recorder's model and view, registers them and itself
 * in the shared DigitalOrOfflineRecorderContext singleton, and owns the SmAudioClass object that
 * records, plays and edits the wave. Public actions and SpeechMike control events are wrapped in
 * event objects and handed to context.CurrentState, while the internal SM* methods expose the
 * direct audio operations. Audio state, length and position events flow back the other way,
 * updating the model, the view and the current state. A dictation begins with StartNewDictation or
 * OpenDictation, both working on a GUID-named .wav file in the temp directory, and ends with
 * FinishAndGetWave, which returns the file's bytes and deletes it, or with CancelDictation.
 * SpeechMike must be assigned before the methods that use the device run, and StatusLabel before
 * StatusLabelState.
 */
using System.IO;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
using Interactive;
using log4net;
using System;
using SMAUDIOLib;

namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder {
    /// <summary>
    /// Class will handle the media player activities for the update.
    /// </summary>
    public class DigitalOrOfflineRecorderController : TextAreaBaseController {
        #region fields

        private static readonly ILog log = LogManager.GetLogger(typeof(DigitalOrOfflineRecorderController));
        private readonly DigitalOrOfflineRecorderModel model;
        private readonly DigitalOrOfflineRecorderView view;
        private readonly DigitalOrOfflineRecorderContext context;
        /// <summary>
        /// Set only through the SpeechMike property; stays null until then.
        /// </summary>
        private SpeechMike speechMike;
        private SpeechStatusLabel statusLabel;

        #endregion fields

        /// <summary>
        /// The recorder with its audio device, model (recordings in the RIS documents folder) and view, joined to the
        /// recorder's state context.
        /// </summary>
        public DigitalOrOfflineRecorderController() {
            // The context is a process-wide singleton, so building another controller repoints it
            // at the newest model, view and controller.
            context = DigitalOrOfflineRecorderContext.Instance;
            // The chained assignment stores one model instance both in the field and in the
            // context, so both see the same state.
            context.DigitalOrOfflineRecorderModel = model = new DigitalOrOfflineRecorderModel { TempDirectory = TaskData.Instance.RisParameters.TempPath };
            context.DigitalOrOfflineRecorderView = view = new DigitalOrOfflineRecorderView { DigitalOrOfflineModel = model, DIGITALOrOfflineController = this };
            context.DigitalOrOfflineRecorderController = this;
            // The audio object lives as long as the controller; its three events below keep the
            // model, view and state machine in step with the audio.
            SmAudio = new SmAudioClass();
            SmAudio.State += SMStateChangedEventHandler;
            SmAudio.SoundLengthChanged += SMLengthChangedEventHandler;
            SmAudio.SoundPositionChanged += SMPositionChangedEventHandler;
        }

        #region properties

        public SmAudioClass SmAudio { get; private set; }

        /// <summary>
        /// start a new dictation
        /// </summary>
        public void StartNewDictation() {
            try {
                // Any file still open from an earlier dictation is released before a new one is
                // set up.
                CloseFile();

                // The temp directory is created on demand, as the configured path may not exist
                // yet.
                if (!Directory.Exists(model.TempDirectory)) {
                    Directory.CreateDirectory(model.TempDirectory);
                }
                // A fresh GUID per dictation keeps the files of separate recordings apart, e.g.
                // TempDirectory\<guid>.wav.
                model.WaveFileName = Path.Combine(model.TempDirectory, string.Format("{0}.wav", Guid.NewGuid()));
                SmAudio.AudioFormat = SmXAudioFormat.smAudioType16BitsPCM;
                SmAudio.NewFile();
                model.ReadOnly = false;
                model.InsertMode = false;
                // Along with the two model flags above, this puts a new recording in overwrite
                // mode; SMResetInsertMode repeats the setting and also refreshes the toggle in the
                // view.
                SmAudio.RecordMode = SmXRecordMode.smRECORD_OVERWRITE;
                SMResetInsertMode();
                // -1 and 0 are the values CancelDictation and OpenDictation also use to clear the
                // selection marks.
                context.DigitalOrOfflineRecorderView.BeginSelection = -1;
                context.DigitalOrOfflineRecorderView.EndSelection = 0;
                context.DigitalOrOfflineRecorderModel.UndoDeletePossible = false;
                // A new recording enters WaveState, and the device is switched to Record with its
                // LEDs showing the current record mode.
                context.CurrentState = new WaveState(context);
                SpeechMikeState = ControlState.Record;
                // Removing before adding leaves exactly one subscription, even if a dictation is
                // started or opened repeatedly.
                speechMike.ControlEvent -= SpeechMikeEventHandles;
                speechMike.ControlEvent += SpeechMikeEventHandles;
            } catch (Exception ex) {
                log.Error("SmRecorderController.StartNewDictation()", ex);
            }
        }

        /// <summary>
        /// unwire the SpeechMike control event
        /// </summary>
        public void UnWireSpeechMikeControlEvent() {
            // Guards for the case where no SpeechMike was ever assigned.
            if (speechMike != null) {
                speechMike.ControlEvent -= SpeechMikeEventHandles;
            }
        }

        /// <summary>
        /// free any resources used by the player
        /// </summary>
        public void CloseFile() {
            try {
                // Only a file the audio object reports as open is closed; errors are logged so
                // callers can go on with their own cleanup.
                if (SmAudio.FileName != null) {
                    SmAudio.CloseFile();
                }
            } catch (Exception ex) {
                log.Error("SmRecorderController.CloseFile()", ex);
            }
        }

        /// <summary>
        /// Stops the audio unless already stopped, closes the file and resets the length, position,
        /// file name and selection, returning to NoWaveState.
        /// </summary>
        public void CancelDictation() {
            try {
                if (!(context.CurrentState is StoppedState)) {
                    SmAudio.Stop();
                }
                CloseFile();
                model.ClearModel();
                context.DigitalOrOfflineRecorderView.BeginSelection = -1;
                context.DigitalOrOfflineRecorderView.EndSelection = 0;
                context.DigitalOrOfflineRecorderModel.UndoDeletePossible = false;
                context.CurrentState = new NoWaveState(context);
            } catch (Exception ex) {
                log.Error("SmRecorderController.CancelDictation()", ex);
            }
        }

        /// <summary>
        /// Returns a DictationBody whose Value holds the whole wave file, or null when saving or
        /// reading fails.
        /// </summary>
        public DictationBody FinishAndGetWave() {
            // Format is set before the try, so even a failed result carries it.
            DictationBody dictationBody = new DictationBody {Format = DictationBodyFormat.StandaloneMP3};
            try {
                if (!(context.CurrentState is StoppedState)) {
                    SmAudio.Stop();
                }
                // Either branch should leave the audio at model.WaveFileName, which is read back
                // below; SaveFileAs names that path explicitly when the audio object has no file
                // name.
                if (!string.IsNullOrEmpty(SmAudio.FileName)) {
                    SmAudio.SaveFile();
                }
                else {
                    SmAudio.SaveFileAs(model.WaveFileName);
                }
                // The file is closed before it is opened for reading and deleted.
                CloseFile();
                byte[] waveFile = null;
                try {
                    // The array is sized to the file length and filled in one Read. An IOException
                    // here skips the delete and leaves Value null.
                    using (FileStream fileStream = File.OpenRead(model.WaveFileName)) {
                        waveFile = new byte[fileStream.Length];
                        fileStream.Read(waveFile, 0, waveFile.Length);
                        fileStream.Close();
                    }
                    // The temp file is removed once its bytes are held in memory.
                    File.Delete(model.WaveFileName);
                } catch (IOException ioEx) {
                    log.Error("Failed to read wave file from " + model.WaveFileName, ioEx);
                }
                dictationBody.Value = waveFile;
            } catch (Exception ex) {
                log.Error("SmRecorderController.FinishAndGetWave()", ex);
                dictationBody.Value = null;
            }
            return dictationBody;
        }

        /// <summary>
        /// Open a recording
        /// </summary>
        public void OpenDictation(byte[] wave) {
            // Writes the given bytes to a new GUID-named temp file, then opens that file in the
            // audio object for playback.
            try {
                CloseFile();
                if (!Directory.Exists(model.TempDirectory)) {
                    Directory.CreateDirectory(model.TempDirectory);
                }
                // The same naming as StartNewDictation, so a later FinishAndGetWave reads back and
                // deletes this file.
                model.WaveFileName = Path.Combine(model.TempDirectory, string.Format("{0}.wav", Guid.NewGuid()));
                try {
                    using (FileStream fileStream = File.OpenWrite(model.WaveFileName)) {
                        fileStream.Write(wave, 0, wave.Length);
                        fileStream.Close();
                    }
                } catch (IOException ioEx) {
                    log.Error("Failed to write wave file to " + model.WaveFileName, ioEx);
                }
                SmAudio.OpenFile(model.WaveFileName);
                // The device is put into Play, with LEDs showing the record mode current at this
                // point.
                speechMike.State = ControlState.Play;
                speechMike.setLedState(ControlState.Play, MapSmxRecordModeToRecordMode());
                // An opened dictation starts read-only; EditDictation clears the flag.
                model.ReadOnly = true;
                context.DigitalOrOfflineRecorderModel.WaveLength = SmAudio.SoundLength;
                context.DigitalOrOfflineRecorderView.BeginSelection = -1;
                context.DigitalOrOfflineRecorderView.EndSelection = 0;
                context.DigitalOrOfflineRecorderModel.UndoDeletePossible = false;
                // The position is set to the end, and the model is given the same value. For a
                // length of 12000 both end up at 12000, so playback or recording resumes after the
                // existing audio.
                SmAudio.SoundPosition = SmAudio.SoundLength;
                context.DigitalOrOfflineRecorderModel.WavePostion = context.DigitalOrOfflineRecorderModel.WaveLength;
                context.CurrentState = new WaveState(context);
                speechMike.ControlEvent -= SpeechMikeEventHandles;
                speechMike.ControlEvent += SpeechMikeEventHandles;
                SMResetInsertMode();
            } catch (Exception ex) {
                log.Error("SmRecorderController.OpenDictation(byte[] wave)", ex);
            }
        }

        /// <summary>
        /// Translates the audio object's record mode into the device's RecordMode; any mode other
        /// than insert or overwrite maps to None.
        /// </summary>
        private RecordMode MapSmxRecordModeToRecordMode() {
            switch (SmAudio.RecordMode) {
                case SmXRecordMode.smRECORD_INSERT:
                    return RecordMode.Insert;
                case SmXRecordMode.smRECORD_OVERWRITE:
                    return RecordMode.Overwrite;
                default:
                    return RecordMode.None;
            }
        }

        public void EditDictation() {
            try {
                // Makes an opened dictation editable in overwrite mode.
                model.ReadOnly = false;
                model.InsertMode = false;
                SmAudio.RecordMode = SmXRecordMode.smRECORD_OVERWRITE;
                // Stop goes first. CurrentState is read anew for the second call, so the standby
                // request reaches whatever state the stop produced.
                context.CurrentState.Stop(new StopEvent(this, null));
                context.CurrentState.RecordStandby(new RecordStandbyEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.EditDictation()", ex);
            }
        }

        /// <summary>
        /// Start recording
        /// </summary>
        public void Record() {
            // Like the other public actions below, this only wraps the request in an event
            // carrying this controller and passes it to the current state; failures are logged,
            // not thrown.
            try {
                context.CurrentState.Record(new RecordEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.Record()", ex);
            }
        }

        /// <summary>
        /// Move the sound position backward
        /// </summary>
        public void Rewind() {
            try {
                context.CurrentState.Rewind(new RewindEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.Rewind()", ex);
            }
        }

        /// <summary>
        /// Play the recored wave
        /// </summary>
        public void Play() {
            try {
                context.CurrentState.Play(new PlayEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.Play()", ex);
            }
        }

        /// <summary>
        /// Stop play and record
        /// </summary>
        public void Stop() {
            try {
                context.CurrentState.Stop(new StopEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.Stop()", ex);
            }
        }

        /// <summary>
        /// Move the sound position forward
        /// </summary>
        public void Forward() {
            try {
                context.CurrentState.FastForward(new FastForwardEvent(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.Forward()", ex);
            }
        }

        /// <summary>
        /// Forwards newPostionPercent unchanged in a PostionChangedEvent to the current state.
        /// </summary>
        public void SetPosition(int newPostionPercent) {
            try {
                context.CurrentState.PostionChanged(new PostionChangedEvent(this, null, newPostionPercent));
            } catch (Exception ex) {
                log.Error("SmRecorderController.SetPosition(int newPostionPercent)", ex);
            }
        }

        public DigitalOrOfflineRecorderView DIGITALOrOfflineRecorderView {
            get {
                return view;
            }
        }

        /// <summary>
        /// Write-only. Each assignment adds one more handler to the audio object's Volume event;
        /// none are removed here.
        /// </summary>
        public _DSmAudioEvents_VolumeEventHandler VolumeHandler {
            set {
                try {
                    SmAudio.Volume += value;
                } catch (Exception ex) {
                    log.Error("SmRecorderController.set_VolumeHandler", ex);
                }
            }
        }

        /// <summary>
        /// Must be set before StartNewDictation, OpenDictation, SMTogleInsertMode or
        /// SpeechMikeState, since each of them uses the device.
        /// </summary>
        public SpeechMike SpeechMike {
            set {
                try {
                    speechMike = value;
                } catch (Exception ex) {
                    log.Error("SmRecorderController.set_SpeechMike", ex);
                }
            }
        }

        public void ToggleInsertMode() {
            try {
                context.CurrentState.InsertModeChange(new InsertModeChangeArgument(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.ToggleInsertMode()", ex);
            }
        }

        public void MarkBegin() {
            try {
                context.CurrentState.MarkDigitalOrOfflineBegin(new MarkDigitalOrOfflineBeginArgument(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.MarkBegin()", ex);
            }
        }

        public void MarkEnd() {
            try {
                context.CurrentState.MarkDigitalOrOfflineEnd(new MarkDigitalOrOfflineEndArgument(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.MarkEnd()", ex);
            }
        }

        public void DeleteSelection() {
            try {
                context.CurrentState.DeleteDigitalOrOfflineEnd(new DeleteDigitalOrOfflineEndArgument(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.DeleteSelection()", ex);
            }
        }

        public void UndoDelete() {
            try {
                context.CurrentState.UndoDeleteDigitalOrOfflineEnd(new UndoDeleteDigitalOrOfflineEndArgument(this, null));
            } catch (Exception ex) {
                log.Error("SmRecorderController.UndoDelete()", ex);
            }
        }

        public SpeechStatusLabel StatusLabel {
            set {
                try {
                    statusLabel = value;
                } catch (Exception ex) {
                    log.Error("SmRecorderController.set_StatusLabel", ex);
                }
            }
        }

        /// <summary>
        /// Kept current by SMLengthChangedEventHandler.
        /// </summary>
        public int WaveLength {
            get {
                return model.WaveLength;
            }
        }

        #endregion properties

        #region controller methods

        internal void SMRecord() {
            try {
                // The beep before recording depends on the RIS PlayBeep parameter.
                if (TaskData.Instance.RisParameters.PlayBeep) {
                    Infrastructure.Sounds.PlayAsterisk();
                }

                // In overwrite mode with erase-to-end on, anything after the current position is
                // cut before recording. With length 10000 and position 4000, DeleteSelection(4000,
                // 10000) keeps the first 4000 units and recording carries on from there. In insert
                // mode, or at the end, nothing is cut.
                if (!context.DigitalOrOfflineRecorderModel.InsertMode && context.DigitalOrOfflineRecorderModel.EraseToEnd && context.DigitalOrOfflineRecorderModel.WavePostion < context.DigitalOrOfflineRecorderModel.WaveLength) {
                    DeleteSelection(context.DigitalOrOfflineRecorderModel.WavePostion, context.DigitalOrOfflineRecorderModel.WaveLength);
                }

                SmAudio.Record();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMRecord()", ex);
            }
        }

        internal void SMStop() {
            try {
                SmAudio.Stop();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMStop()", ex);
            }
        }

        internal void SMPlay() {
            try {
                SmAudio.Play();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMPlay()", ex);
            }
        }

        internal void SMForward() {
            try {
                SmAudio.FastForward();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMForward()", ex);
            }
        }

        internal void SMRewind() {
            try {
                SmAudio.FastRewind();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMRewind()", ex);
            }
        }

        internal void SMRecordStandBy() {
            try {
                SmAudio.RecordPause();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMRecordStandBy()", ex);
            }
        }

        /// <summary>
        /// Deletes the range in the audio object; from and to are in the same units as WavePostion
        /// and WaveLength.
        /// </summary>
        internal void DeleteSelection(int from, int to) {
            try {
                SmAudio.DeleteFromTo(from, to);
            } catch (Exception ex) {
                log.Error("SmRecorderController.DeleteSelection(int from, int to)", ex);
            }
        }

        internal void UndoLastDelete() {
            try {
                SmAudio.UndoLastDelete();
            } catch (Exception ex) {
                log.Error("SmRecorderController.UndoLastDelete()", ex);
            }
        }

        internal void SMPosition(int newPosition) {
            try {
                SmAudio.SoundPosition = newPosition;
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMPosition(int newPosition)", ex);
            }
        }

        /// <summary>
        /// Flips the model flag and sets the matching audio record mode. The device LEDs keep the
        /// current device state but show the new mode, and the view's toggle is refreshed.
        /// </summary>
        internal void SMTogleInsertMode() {
            try {
                model.InsertMode = !model.InsertMode;
                SmAudio.RecordMode = model.InsertMode ? SmXRecordMode.smRECORD_INSERT : SmXRecordMode.smRECORD_OVERWRITE;
                speechMike.setLedState(speechMike.State, MapSmxRecordModeToRecordMode());
                view.UpdateToggleMode();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMTogleInsertMode()", ex);
            }
        }

        /// <summary>
        /// Unlike the toggle, this leaves the device LEDs as they are; callers that need them
        /// updated set SpeechMikeState or call setLedState afterwards.
        /// </summary>
        internal void SMResetInsertMode() {
            try {
                model.InsertMode = false;
                SmAudio.RecordMode = SmXRecordMode.smRECORD_OVERWRITE;
                view.UpdateToggleMode();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMResetInsertMode()", ex);
            }
        }

        /// <summary>
        /// Sets the device state and its LEDs together, taking the LED mode from the audio object's
        /// current RecordMode.
        /// </summary>
        internal ControlState SpeechMikeState {
            set {
                try {
                    speechMike.State = value;
                    speechMike.setLedState(value, MapSmxRecordModeToRecordMode());
                } catch (Exception ex) {
                    log.Error("SmRecorderController.set_SpeechMikeState", ex);
                }
            }
        }

        /// <summary>
        /// Needs StatusLabel to have been assigned; otherwise the error is caught and logged.
        /// </summary>
        internal ControlState StatusLabelState {
            set {
                try {
                    statusLabel.State = value;
                } catch (Exception ex) {
                    log.Error("SmRecorderController.set_StatusLabelState", ex);
                }
            }
        }

        /// <summary>
        /// Writes the flag to the model and to the profile singleton, which GetEraseToEndState
        /// reads back.
        /// </summary>
        internal void SetEraseToEndState(bool enabled) {
            model.EraseToEnd = enabled;
            EmbeddedReportingProfile.Instance.EraseToEnd = enabled;
        }

        /// <summary>
        /// Loads the saved erase-to-end flag into the model and the view's checkbox, then has the
        /// view link the checkbox to its event.
        /// </summary>
        internal void GetEraseToEndState() {
            model.EraseToEnd = EmbeddedReportingProfile.Instance.EraseToEnd;
            view.EraseToEndCheckBoxChecked = model.EraseToEnd;
            view.LinkEraseToEndCheckBoxToEvent();
        }

        #endregion controller methods

        #region event handlers

        /// <summary>
        /// handle SmAudio StateChange event
        /// </summary>
        private void SMStateChangedEventHandler(SmXAudioState newState) {
            try {
                log.Debug("State changed " + newState);
                // The state object is told first, so the device state copied on the next line
                // reflects any change it made.
                context.CurrentState.DigitalOrOfflineStateChange(new DigitalOrOfflineStateChangeArgument(this, null, newState));
                // The panel's speech controller follows the recorder too: it passes on only the buttons its state allows.
                TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView.SpeechController.State = speechMike.State;
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMStateChangedEventHandler(SmXAudioState newState)", ex);
            }
        }

        /// <summary>
        /// update the wave length in the model and refresh player
        /// </summary>
        private void SMLengthChangedEventHandler(int newLength) {
            try {
                // The model length is updated before the view refresh, so the view reads the new
                // value.
                model.WaveLength = newLength;
                view.UpdateLength();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMLengthChangedEventHandler(int newLength)", ex);
            }
        }

        /// <summary>
        /// update the position in the model and refresh the player
        /// </summary>
        private void SMPositionChangedEventHandler(int newPosition) {
            try {
                // The model position is updated before the view refresh, so the view reads the new
                // value.
                model.WavePostion = newPosition;
                view.UpdatePosition();
            } catch (Exception ex) {
                log.Error("SmRecorderController.SMPositionChangedEventHandler(int newPosition)", ex);
            }
        }

        /// <summary>
        /// handle SpeechMike events
        /// </summary>
        private void SpeechMikeEventHandles(object o, ControlEventArgs e) {
            // Device buttons are ignored entirely while an online edit or inline addendum is under
            // way for a report whose original mode involves transcription.
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalDictationMode == DictationMode.DictateAndTranscribe ||
                EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalDictationMode == DictationMode.TranscribeOnly) {
                if (EmbeddedReportingContext.Instance.CurrentState is EditReportOnOnlineEnabledStationState ||
                    EmbeddedReportingContext.Instance.CurrentState is NewInlineAddendumOnOnlineEnabledStationState) {
                    return;
                }
            }

            try {
                if (e.Action == ControlAction.Play) {
                    context.CurrentState.Play(new PlayEvent(this, null));
                } else if (e.Action == ControlAction.Stop) {
                    context.CurrentState.Stop(new StopEvent(this, null));
                } else if (e.Action == ControlAction.Record) {
                    context.CurrentState.Record(new RecordEvent(this, null));
                } else if (e.Action == ControlAction.RecordStandby) {
                    context.CurrentState.RecordStandby(new RecordStandbyEvent(this, null));
                } else if (e.Action == ControlAction.FastForward) {
                    // TimeSpan(5000000) is 5,000,000 ticks of 100 ns, which is 0.5 s. A second
                    // forward press within that time jumps to the end (WaveLength) instead of
                    // winding. LastForwardPress is only updated on a slow press, so further quick
                    // presses keep jumping. For example, a press at 0 s winds and a press at 0.3 s
                    // jumps.
                    if ((DateTime.Now - model.LastForwardPress) < new TimeSpan(5000000)) {
                        context.CurrentState.PostionChanged(new PostionChangedEvent(this, null, context.DigitalOrOfflineRecorderModel.WaveLength));
                    } else {
                        model.LastForwardPress = DateTime.Now;
                        context.CurrentState.FastForward(new FastForwardEvent(this, null));
                    }
                } else if (e.Action == ControlAction.FastRewind) {
                    // Same half-second rule as forward: a quick second press jumps to position 0.
                    if ((DateTime.Now - model.LastRewindPress) < new TimeSpan(5000000)) {
                        context.CurrentState.PostionChanged(new PostionChangedEvent(this, null, 0));
                    } else {
                        model.LastRewindPress = DateTime.Now;
                        context.CurrentState.Rewind(new RewindEvent(this, null));
                    }
                } else if (e.Action == ControlAction.Override) {
                    // The device's override button runs the same handler as the view's override
                    // button.
                    view.overrideButtonClick_Event(this, null);
                }
            } catch (Exception ex) {
                log.Error("SmRecorderController.SpeechMikeEventHandles(object o, ControlEventArgs e)", ex);
            }
        }

        #endregion event handlers
    }
}
