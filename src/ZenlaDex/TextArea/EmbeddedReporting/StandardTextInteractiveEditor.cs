/*
 * Lets a user edit a standard report text in an embedded Word control and adds speech and fill-in
 * field features on top of the base editor, all through the FacadeInteractive singleton.
 * Initialize fills the field list, builds the dictation buttons and tooltips, creates an unarmed
 * volume timer and registers the form as an observer. SetReport or SetText then opens an
 * interactive document, and interactiveInitialized gates most speech and field actions until that
 * succeeds. The engine reports its state as strings to UpdateObserverStateChanged, which switches
 * the buttons, arms or stops the volume poll and updates the shared speech controller. Saving
 * writes the Word document to a temp file, reads it back as bytes, builds or updates a
 * StandardReport by edit mode, pushes it to the report cache and closes the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using ZenlaDex.Clinical.Data;
using Report = ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.SpeechControl;
using ZenlaDex.TextArea.Views;

using Interactive;

using Microsoft.Office.Interop.Word;

using DictationBody = ZenlaDex.Clinical.Data.DictationBody;
using StandardReport = ZenlaDex.Clinical.Data.StandardReport;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Implements IObserver so the interactive facade can push engine events here, and
    /// IReportDicationEditControl so it can be driven like a dictation control; many of those
    /// interface members have empty bodies in this class.
    /// </summary>
    public class StandardTextInteractiveEditor : StandardTextEditor, IObserver, IReportDicationEditControl
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(StandardTextInteractiveEditor));

        /// <summary>
        /// Records which playback request came last, so that the next "sstPlaying" event can be
        /// mapped to Play, FastRewind or FastForward on the speech controller.
        /// </summary>
        internal enum PlayMode
        {
            Rewind = -1,
            Play = 0,
            Wind = 1
        }

        /// <summary>
        /// Used with Control.Invoke to re-run PollVolume on the UI thread with the same timer state
        /// object.
        /// </summary>
        public delegate void MethodInvokerTakesObject(object obj);

        /// <summary>
        /// Used with Control.Invoke to re-run UpdateObserverStateChanged on the UI thread with the
        /// same state string.
        /// </summary>
        public delegate void MethodInvokerTakesString(string message);

        private CustomToolTip ttTip;
        /// <summary>
        /// A thread-pool timer whose callback is PollVolume; it is created in Initialize and
        /// disposed and set to null in Dispose.
        /// </summary>
        private System.Threading.Timer volumeTimer;
        /// <summary>
        /// One-shot request: RecordStandbyDictation and SwitchRecognizer set it, the next "sstIdle"
        /// consumes it, and StopDictation clears it.
        /// </summary>
        private bool useRecordStandby;
        private PlayMode currentPlayMode = PlayMode.Play;
        /// <summary>
        /// Re-entrance guard for PollVolume, 0 when free and 1 while an update runs; it is static,
        /// so every instance of this editor shares it.
        /// </summary>
        private static int SyncPoint = 0;
        /// <summary>
        /// Read from the view registry on every access rather than cached, so it always reflects
        /// the view's current controller.
        /// </summary>
        private SpeechController speechController { get { return ViewRegistry.Instance.EmbeddedReportingView.SpeechController; } }
        /// <summary>
        /// True only after the facade has opened an interactive document for the current Word
        /// document; record, stop, play, wind, insert, delete and the interactive save all check
        /// it.
        /// </summary>
        private bool interactiveInitialized;
        /// <summary>
        /// Set true on "sstRecording" and false on idle or an unknown state; PollVolume shows the
        /// engine volume only while it is true and 0 otherwise.
        /// </summary>
        private bool Recording { get; set; }
        /// <summary>
        /// Disposed in Dispose only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton generatePhonetics;
        private ComboBox fillinFieldChoice;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton insertButton;
        protected Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton deleteButton;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton record;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton stop;
        private Interactive.IASpeechSoundBar iaSpeechSoundBar;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton play;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton forward;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton rewind;

        /// <summary>
        /// InitializeComponent runs first; the base class is then expected to have created
        /// voiceCommandField, since its validation handlers are attached right after.
        /// </summary>
        public StandardTextInteractiveEditor()
        {
            InitializeComponent();

            voiceCommandField.Validating += new CancelEventHandler(this.voiceCommandField_Validating);
            voiceCommandField.Validated += new EventHandler(this.voiceCommandField_Validated);
        }

        /// <summary>
        /// WinForms raises Validated only after a Validating handler that did not cancel, so an
        /// empty error string here removes the icon once the text is acceptable.
        /// </summary>
        private void voiceCommandField_Validated(object sender, EventArgs e)
        {
            errorProvider.SetError(voiceCommandField, "");
        }

        private void voiceCommandField_Validating(object sender, CancelEventArgs e)
        {
            // The voice command may hold only ASCII letters and spaces. An empty string passes,
            // because the pattern looks only for a forbidden character.
            if (!IsAlphaOrSpace(voiceCommandField.Text))
            {
                // Cancelling keeps focus in the field until the text is corrected; the error text
                // is cleared in the Validated handler.
                e.Cancel = true;
                // Selecting the whole text lets the user overwrite the bad input at once; the
                // message comes from the language resources.
                voiceCommandField.Select(0, voiceCommandField.Text.Length);
                errorProvider.SetError(voiceCommandField, LR.GetString("LR_VIEW_ERROR_ONE_OR_MORE_INVALID_CHARS"));
            }
        }

        /// <summary>
        /// If the base Initialize fails, none of the interactive setup runs: the field list stays
        /// with its placeholder, no timer is created and the form is not registered as an observer.
        /// </summary>
        public override bool Initialize(StandardReportEditMode standardReportEditMode, TypedOrOnlineController typedOrOnlineController, string location)
        {
            // The flag stays false until SetReport or SetText opens an interactive document, so
            // every speech and field action is a no-op before then.
            interactiveInitialized = false;
            bool result = base.Initialize(standardReportEditMode, typedOrOnlineController, location);
            if (result)
            {
                // Items are appended to the designer's "..." entry and never cleared, so each call
                // adds the field names again after the existing ones.
                FillFillinFieldCombo();
                // Index 0 is the "..." placeholder added by the designer, so the list is never
                // empty here.
                fillinFieldChoice.SelectedIndex = 0;
                // Also creates the tooltip object; see SetupInteractiveGui.
                SetupInteractiveGui();

                TimerCallback callback = new TimerCallback(PollVolume);
                // The timer is created without a due time, so it never fires until a
                // "sstRecording" state change arms it at 250 ms intervals.
                volumeTimer = new System.Threading.Timer(callback);

                // From here until Dispose unregisters it, the facade can call the UpdateObserver
                // methods of this instance, possibly on another thread.
                FacadeInteractive.Instance().RegisterObserver(this);
                // Clears the static re-entrance guard, which could have been left at 1 by an
                // earlier editor's failed poll.
                StandardTextInteractiveEditor.SyncPoint = 0;
            }
            return result;
        }

        /// <summary>
        /// The voice command text is passed as is; the result lands in phoneticField, which
        /// SaveStandardReport stores as the report's Phonetic value.
        /// </summary>
        private void GeneratePhoneticsClick(object sender, EventArgs e)
        {
            // The phonetic alternatives are joined with ";", e.g. two variants "a" and "b" give
            // "a;b".
            phoneticField.Text = string.Join(";", FacadeInteractive.Instance().GeneratePhonetics(voiceCommandField.Text));
        }

        /// <summary>
        /// Builds the names offered by the insert-field combo from the model's fill-in field list,
        /// but only when interactive use is switched on.
        /// </summary>
        private void FillFillinFieldCombo()
        {
            try
            {
                // Only entries that are IANavigationField add their names to the list; any failure
                // is logged, and the list keeps only the placeholder and whatever was added before
                // it failed.
                if (ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive
                    && ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.FillInFieldsList != null)
                {
                    // A non-generic enumerator is used, so any list element that is not an
                    // IANavigationField is skipped without notice.
                    IEnumerator fieldItr = ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.FillInFieldsList.GetEnumerator();
                    while (fieldItr.MoveNext())
                    {
                        if (fieldItr.Current is IANavigationField)
                        {
                            fillinFieldChoice.Items.Add(((IANavigationField)fieldItr.Current).Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// The pattern matches any character outside a to z, A to Z and space; "Chest CT" has no
        /// match and passes, "Chest-CT" matches "-" and fails, and a letter such as "ö" also fails.
        /// A new Regex is built on each call.
        /// </summary>
        private bool IsAlphaOrSpace(string strToCheck)
        {
            Regex objAlphaPattern = new Regex("[^a-zA-Z ]");
            return !objAlphaPattern.IsMatch(strToCheck);
        }

        /// <summary>
        /// Returns true only when the base accepted the report and the facade opened an interactive
        /// document on it; the Document is passed by ref, so the facade may hand back a different
        /// object.
        /// </summary>
        public override bool SetReport(StandardReport stdr)
        {
            if (base.SetReport(stdr))
            {
                // The "as" cast gives null when the Word control has no Document open, and the
                // facade call is then skipped.
                Document newDocument = standardTextWordControl.ActiveDocument as Document;
                if (newDocument != null)
                {
                    // If the Word control has no active Document, the flag keeps its earlier value
                    // and is returned as such.
                    interactiveInitialized = FacadeInteractive.Instance().NewStandardReportDocument(ref newDocument, false);
                }
                return interactiveInitialized;
            }
            return false;
        }

        /// <summary>
        /// Same sequence as SetReport, for plain text instead of a stored report.
        /// </summary>
        public override bool SetText(string textToSet)
        {
            if (base.SetText(textToSet))
            {
                Document newDocument = standardTextWordControl.ActiveDocument as Document;
                if (newDocument != null)
                {
                    interactiveInitialized = FacadeInteractive.Instance().NewStandardReportDocument(ref newDocument, false);
                }

                return interactiveInitialized;
            }

            return false;
        }

        /// <summary>
        /// Runs before the base cancel handler so the facade is done with the Word document before
        /// the base closes the editor.
        /// </summary>
        protected override void cancelButton_Click(object sender, EventArgs e)
        {
            // The interactive document is closed only when it was opened, before the base cancel
            // runs.
            if (interactiveInitialized)
            {
                FacadeInteractive.Instance().CloseStandardReportDocument();
            }
            base.cancelButton_Click(sender, e);
        }

        /// <summary>
        /// Inserts a named fill-in field at the Word cursor through the facade; the type passed is
        /// always NamedFillInField.
        /// </summary>
        private void InsertButtonClick(object sender, EventArgs e)
        {
            if (interactiveInitialized)
            {
                // The "..." placeholder stands for no named field, so an empty name is passed in
                // its place.
                string fillinFieldName = fillinFieldChoice.SelectedItem.ToString().Equals("...")
                    ? string.Empty
                    : fillinFieldChoice.SelectedItem.ToString();
                // The combo uses DropDownList style and Initialize selects index 0, so
                // SelectedItem is expected to be set whenever this runs.
                FacadeInteractive.Instance().InsertFillInFieldInStandardReport(FillInFieldType.NamedFillInField, fillinFieldName ?? string.Empty);
            }
        }

        /// <summary>
        /// The facade decides which fill-in field is removed; this handler only passes the request
        /// on when an interactive document is open.
        /// </summary>
        private void DeleteButtonClick(object sender, EventArgs e)
        {
            if (interactiveInitialized)
            {
                FacadeInteractive.Instance().DeleteFillInFieldInStandardReport();
            }
        }

        /// <summary>
        /// The transport buttons call the same public methods that outside callers use through
        /// IReportDicationEditControl, so both paths share the gating and beep rules.
        /// </summary>
        private void RecordClick(object sender, EventArgs e)
        {
            RecordDictation();
        }

        private void StopClick(object sender, EventArgs e)
        {
            StopDictation();
        }

        private void PlayClick(object sender, EventArgs e)
        {
            PlayDictation();
        }

        private void rewind_Click(object sender, EventArgs e)
        {
            FastRewindDictation();
        }

        private void forward_Click(object sender, EventArgs e)
        {
            FastForwardDictation();
        }

        /// <summary>
        /// Timer callback that copies the current input volume to the sound bar; the designer sets
        /// the bar's range to 0 to 100.
        /// </summary>
        private void PollVolume(object stateInfo)
        {
            // The timer fires on a thread-pool thread, so the call is marshalled onto the UI
            // thread before the meter is touched. Invoke blocks the timer thread until the UI
            // thread has run the update.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvokerTakesObject(this.PollVolume), new object[] { stateInfo });
            }
            else
            {
                // A compare-exchange of 0 to 1 acts as a non-blocking guard: a tick that arrives
                // while an earlier one is still updating the meter is logged and dropped rather
                // than queued. The guard is static, so it is shared by every open editor.
                int previousSyncPoint = Interlocked.CompareExchange(ref StandardTextInteractiveEditor.SyncPoint, 1, 0);
                // Only the caller that saw 0 and wrote 1 updates the meter; a caller that saw 1
                // goes to the debug log instead.
                if (0 == previousSyncPoint)
                {
                    // Reads the volume from the facade on each tick, but only while Recording is
                    // true.
                    iaSpeechSoundBar.Value = this.Recording ? FacadeInteractive.Instance().RetrieveSoundVolume() : 0;
                    // Resetting to 0 reopens the guard; if RetrieveSoundVolume throws first, the
                    // guard stays at 1 and every later tick is dropped until Initialize resets it.
                    StandardTextInteractiveEditor.SyncPoint = 0;
                }
                else
                {
                    Log.Debug(string.Format("{0}: {1}", "private void StandardTextInteractiveEditor.PollVolume(Object stateInfo)", "prevented re-entrance"));
                }
            }
        }

        /// <summary>
        /// The interactive path always ends with the form closed, whether it returns true, returns
        /// false after a failed cache update, or returns false after an exception.
        /// </summary>
        protected override bool SaveStandardReport()
        {

            if (interactiveInitialized)
            {
                try
                {
                    byte[] reportBytes = null;
                    switch (standardReportEditMode)
                    {
                        case StandardReportEditMode.New:
                        case StandardReportEditMode.Edit:
                        case StandardReportEditMode.Copy:
                            // Document bytes are read for New always, and for Edit or Copy only
                            // when oriStdr exists and is not a group; otherwise reportBytes stays
                            // null and the saved Text is null.
                            if (standardReportEditMode == StandardReportEditMode.New || (oriStdr != null && !oriStdr.IsGroup))
                            {
                                // Fix problem updating a standard report and losing the interactive metadata.
                                // First write the document to a file in the Temp folder and read that back in
                                // a byte array
                                String fileName = System.IO.Path.Combine(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.TempPath, Guid.NewGuid() + ".DOC");
                                // Each template of the Word application is marked saved on its
                                // own; a failure on one template is logged and the loop goes on
                                // with the next.
                                IEnumerator templates = standardTextWordControl.WordApplication.Templates.GetEnumerator();
                                while (templates.MoveNext())
                                {
                                    try
                                    {
                                        Template aTemplate = (Template)templates.Current;
                                        // avoid a dialog box popup if template is corrupt!
                                        aTemplate.Saved = true;
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Error(e);
                                    }

                                }

                                // The file must be written before the document is closed and the
                                // Word control deactivated; the file is then opened read-only with
                                // FileShare.Read.
                                FacadeInteractive.Instance().SaveWordDocumentStandardReport(fileName);
                                // Closing the interactive document and deactivating the Word
                                // control come after the save, and they run before the file is
                                // opened for reading.
                                FacadeInteractive.Instance().CloseStandardReportDocument();
                                standardTextWordControl.DeActivate();

                                using (FileStream stm = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    // The array is sized from the stream length, cast to int, and
                                    // filled with a single Read call.
                                    reportBytes = new byte[stm.Length];
                                    stm.Read(reportBytes, 0, (int)stm.Length);
                                    stm.Close();
                                }
                                // Failing to delete the temp file is only logged; the report bytes
                                // are already in memory, so the save goes on.
                                try
                                {
                                    if (File.Exists(fileName))
                                    {
                                        File.Delete(fileName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.Error(e);
                                }
                            }
                            break;
                    }

                    // New and Copy build a fresh report; NewFolder builds a group with no text;
                    // Edit overwrites fields on the existing reportToSave and leaves its Parent
                    // and IsGroup as they were.
                    switch (standardReportEditMode)
                    {
                        case StandardReportEditMode.New:
                        case StandardReportEditMode.Copy:
                            // New and Copy produce the same kind of record; Parent comes from the
                            // parent field and the text is the bytes read above.
                            reportToSave = new StandardReport
                            {
                                IsGroup = false,
                                Code = codeField.Text,
                                DataType = "W",
                                Name = nameField.Text,
                                Parent = parent,
                                Text = reportBytes,
                                Phonetic = phoneticField.Text,
                                LanguageId = CurrentLanguageId,
                                Spoken = voiceCommandField.Text
                            };
                            break;
                        // NewFolder has no case in the first switch, so no document is written or
                        // read and the group gets no text.
                        case StandardReportEditMode.NewFolder:
                            reportToSave = new StandardReport
                            {
                                IsGroup = true,
                                Code = codeField.Text,
                                DataType = "W",
                                Name = nameField.Text,
                                Text = null,
                                Parent = parent,
                                Phonetic = phoneticField.Text,
                                LanguageId = CurrentLanguageId,
                                Spoken = voiceCommandField.Text
                            };
                            break;
                        // Edit updates the existing reportToSave in place; if it is null, the
                        // NullReferenceException is caught below, logged, and the save returns
                        // false.
                        case StandardReportEditMode.Edit:
                            reportToSave.Text = reportBytes;
                            reportToSave.Code = codeField.Text;
                            reportToSave.Name = nameField.Text;
                            reportToSave.Spoken = voiceCommandField.Text;
                            reportToSave.Phonetic = phoneticField.Text;
                            reportToSave.LanguageId = CurrentLanguageId;
                            break;
                    }

                    //In case the cache update is not successful, only close Form1, 
                    //to only give the impression to the user, the Standard Report window was closed
                    if (!TaskData.Instance.UpdateStandardReportCache(reportToSave))
                    {
                        // DoEvents lets pending window messages run so the close takes effect
                        // before false is returned.
                        Close();
                        System.Windows.Forms.Application.DoEvents();
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the interactive save path is logged with its message and
                    // ends in a closed form and a false result.
                    Log.Error("Error in StandardTexteditor", e);
                    Close();
                    return false;
                }
                // Reached only when the cache accepted the report.
                Close();
                return true;
            }
            // Without an interactive document, saving falls back to the base editor's behaviour.
            return base.SaveStandardReport();
        }

        /// <summary>
        /// Bad-quality, standard-text and custom-command notifications are ignored; only state
        /// changes affect this editor.
        /// </summary>
        public void UpdateObserverBadQuality()
        {
        }

        public void UpdateObserverStandardText(int semanticValue)
        {
        }

        public void UpdateObserverCustomCommand(int id)
        {
        }

        /// <summary>
        /// Observer callbacks can come from the speech engine's thread, so the handler re-invokes
        /// itself on the UI thread before changing controls or timers.
        /// </summary>
        public void UpdateObserverStateChanged(string newState)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvokerTakesString(this.UpdateObserverStateChanged), new object[] { newState });
            }
            else
            {
                // State names are compared as exact, case-sensitive strings; anything not listed
                // falls to the default branch.
                switch (newState)
                {
                    case "sstRecording":
                        Recording = true;
                        // Disables every editing button except Stop, and OK and Cancel as well, so
                        // the form cannot be saved or cancelled during recording.
                        SetGuiButtons(false);
                        // The volume meter is polled only while recording: this arms the timer at
                        // 0 ms, then every 250 ms.
                        volumeTimer.Change(0, 250);
                        speechController.State = ControlState.Record;
                        break;
                    case "sstPlaying":
                        // A new playback clears any Stopping flag left from an earlier stop
                        // request.
                        speechController.Stopping = false;
                        switch (currentPlayMode)
                        {
                            case PlayMode.Play:
                                speechController.State = ControlState.Play;
                                break;
                            case PlayMode.Rewind:
                                speechController.State = ControlState.FastRewind;
                                break;
                            case PlayMode.Wind:
                                speechController.State = ControlState.FastForward;
                                break;
                        }

                        // Play mode goes back to Play once used, so a later "sstPlaying" event
                        // that has no fast wind or rewind before it shows as normal playback.
                        currentPlayMode = PlayMode.Play;
                        break;
                    case "sstIdle":
                        Recording = false;
                        SetGuiButtons(true);
                        // A period of -1 means the timer fires once more immediately and then
                        // stops; the meter is also zeroed here because that final poll sees
                        // Recording false.
                        volumeTimer.Change(0, -1);
                        // The meter is cleared at once instead of waiting for the last timer tick.
                        iaSpeechSoundBar.Value = 0;
                        speechController.Stopping = false;
                        // A standby request is used once: it sets the controller to Standby on the
                        // next idle and is then cleared.
                        if (useRecordStandby)
                        {
                            useRecordStandby = false;
                            speechController.State = ControlState.RecordStandby;
                        }
                        else
                        {
                            speechController.State = ControlState.Stop;
                        }

                        // A state machine that is waiting for speech to stop is told the engine is
                        // now idle, so its pending event can go ahead.
                        if (ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState is EventPendingWhilePhilipsIsStoppingState)
                        {
                            // The event is sent only when the typed-or-online controller's current
                            // state is the pending-while-stopping state; other states get no idle
                            // notice from here.
                            ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState.PhilipsIdle(new PhilipsIdleEvent(this, null));
                        }

                        // Also clears the volume shown by the embedded reporting view, which is
                        // separate from this form's sound bar.
                        ViewRegistry.Instance.EmbeddedReportingView.SpeechVolume = 0;

                        break;
                    case "sstStopping":
                        // Only the flag changes; buttons and timer stay as they are until the
                        // engine reports idle.
                        speechController.Stopping = true;
                        break;
                    case "sstInvalid":
                        speechController.Stopping = false;
                        // The buttons and timer are left as they were; only the controller shows
                        // the invalid state.
                        speechController.State = ControlState.Invalid;
                        break;
                    // An unknown state is treated as busy: all editing buttons are disabled and
                    // the meter timer runs, but Recording is false, so the meter shows 0.
                    default:
                        // The timer is armed at 250 ms, but every poll shows 0 because Recording
                        // is false here.
                        Recording = false;
                        SetGuiButtons(false);
                        volumeTimer.Change(0, 250);
                        break;
                }
            }

        }

        /// <summary>
        /// Stop is the only button whose state is the reverse of the others; every other button, OK
        /// and Cancel included, is enabled only while idle.
        /// </summary>
        private void SetGuiButtons(bool enable)
        {
            // OK and Cancel follow the same flag as the transport buttons.
            cancelButton.Enabled = enable;
            okButton.Enabled = enable;

            stop.Enabled = !enable;
            record.Enabled = enable;
            play.Enabled = enable;
            forward.Enabled = enable;
            rewind.Enabled = enable;

            generatePhonetics.Enabled = enable;
            insertButton.Enabled = enable;
            deleteButton.Enabled = enable;
        }

        /// <summary>
        /// Error, audio wizard, recognition mode and navigation notifications are not handled by
        /// this editor.
        /// </summary>
        public void UpdateObserverError()
        {
        }

        public void UpdateObserverAudioWizardResults(int silenceDetectionLevel)
        {
        }

        public void UpdateObserverAudioWizardFailed()
        {
        }

        public void UpdateObserverRecognitionModeChanged()
        {
        }

        public void UpdateObserverNavigationCommand(int id)
        {
        }

        /// <summary>
        /// The existing-dictation methods do nothing here; InitializeNewDictation always reports
        /// success, whatever corruptOnError is.
        /// </summary>
        public void DisplayExistingDictation(DictationBody[] dictationBodies, int reportKey, int patientKey)
        {
        }

        public void InitializeExistingDictation()
        {
        }

        public bool InitializeNewDictation(bool corruptOnError)
        {
            return true;
        }

        /// <summary>
        /// The beep plays before Record is called, and the meter gets one reading at once; steady
        /// polling starts only when the engine reports "sstRecording".
        /// </summary>
        public void RecordDictation()
        {
            if (interactiveInitialized)
            {
                if (TaskData.Instance.RisParameters.PlayBeep)
                {
                    Sounds.PlayAsterisk();
                }
                FacadeInteractive.Instance().Record();
                iaSpeechSoundBar.Value = FacadeInteractive.Instance().RetrieveSoundVolume();
            }
        }

        /// <summary>
        /// Same as RecordDictation, except the beep is skipped when the event asks for it.
        /// </summary>
        public void RecordDictation(RecordEvent @event)
        {
            if (interactiveInitialized)
            {
                if (TaskData.Instance.RisParameters.PlayBeep && !@event.SkipBeep)
                {
                    Sounds.PlayAsterisk();
                }
                FacadeInteractive.Instance().Record();
                iaSpeechSoundBar.Value = FacadeInteractive.Instance().RetrieveSoundVolume();
            }
        }

        /// <summary>
        /// Unlike StopDictation, this does not check interactiveInitialized before asking the
        /// facade to stop.
        /// </summary>
        public void RecordStandbyDictation()
        {
            useRecordStandby = true;
            // Standby goes through Stop; the standby state itself is set when the engine reports
            // "sstIdle". The beep plays only when Stop returns true.
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }

        public void RecordStandbyDictation(RecordStandbyEvent recordStandbyEvent)
        {
            // Same as the parameterless overload, with the beep also suppressed when the event
            // sets SkipBeep.
            useRecordStandby = true;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep && !recordStandbyEvent.SkipBeep)
            {
                Sounds.PlayExclamation();
            }
        }

        public void StopDictation()
        {
            if (interactiveInitialized)
            {
                // An explicit stop cancels any standby request that is pending, so the next idle
                // becomes plain Idle.
                useRecordStandby = false;
                // The beep depends on both Stop returning true and the PlayBeep setting.
                if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
                {
                    Sounds.PlayExclamation();
                }
            }
        }

        public void PlayDictation()
        {
            if (interactiveInitialized)
            {
                currentPlayMode = PlayMode.Play;
                // The mode is reset to Play here too, so a wind or rewind chosen earlier but not
                // yet reported does not affect this playback.
                FacadeInteractive.Instance().Play();
            }
        }

        public void FastForwardDictation()
        {
            if (interactiveInitialized)
            {
                // The mode is set before stopping so that the "sstPlaying" event that follows is
                // shown as fast winding.
                currentPlayMode = PlayMode.Wind;
                if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
                {
                    Sounds.PlayExclamation();
                }
                // FastForward is requested whatever Stop returned; Stop's result only decides
                // whether the beep plays.
                FacadeInteractive.Instance().FastForward();
            }
        }

        public void FastRewindDictation()
        {
            if (interactiveInitialized)
            {
                currentPlayMode = PlayMode.Rewind;
                // Same order as FastForwardDictation: set the mode, stop with an optional beep,
                // then start rewinding.
                if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
                {
                    Sounds.PlayExclamation();
                }
                FacadeInteractive.Instance().FastRewind();
            }
        }

        /// <summary>
        /// These state entry methods do nothing; the controller state is set from engine events in
        /// UpdateObserverStateChanged instead.
        /// </summary>
        public void EnterRecordState()
        {
        }

        public void EnterStopState()
        {
        }

        public void EnterRecordStandbyState()
        {
        }

        /// <summary>
        /// This overload does nothing and leaves both ref arguments unchanged.
        /// </summary>
        public void FinishDictation(bool getDictation, bool adaptAccoustic, bool isSignOff, ref DictationBody[] dictationBodies, ref Report.ReportDetailsContainerReportBody reportBody, bool forPrint)
        {
        }

        public void FinishDictation(bool getDictation, bool adaptAccoustic, bool isSignOff, ref DictationBody[] dictationBodies, ref Report.ReportDetailsContainerReportBody reportBody, bool forPrint, out int resultCode)
        {
            // int.MinValue is returned because this editor produces no dictation result.
            resultCode = int.MinValue;
        }

        public void RetrieveSoundVolume(out int volume)
        {
            // Passes the facade value through directly, without checking interactiveInitialized or
            // Recording.
            volume = FacadeInteractive.Instance().RetrieveSoundVolume();
        }

        /// <summary>
        /// Does nothing in this editor.
        /// </summary>
        public void ForceCorrupt()
        {
        }

        /// <summary>
        /// Asks the facade on every read and does not check interactiveInitialized; any non-zero
        /// length counts as not empty.
        /// </summary>
        public bool DictationEmpty
        {
            get
            {
                // An audio length of exactly zero counts as empty.
                if (FacadeInteractive.Instance().AudioFileLength() == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public void SwitchRecognizer()
        {
            // A failed switch is only written to the debug log; the method goes on in either case.
            if (!FacadeInteractive.Instance().SwitchRecognizer())
            {
                Log.Debug("StandardTextInteractiveEditorController::SwitchRecognizer failed to switch recognizer");
            }
            // A standby state is kept across the recognizer switch by re-arming the standby
            // request before the idle state is simulated.
            if (speechController.State == ControlState.RecordStandby)
            {
                useRecordStandby = true;
            }
            // The idle transition is raised here directly, so the buttons, timer and controller
            // are reset even if the switch failed.
            UpdateObserverStateChanged("sstIdle");
        }

        public bool RemoveInteractiveMetaData()
        {
            // Returns the facade's ExportText result as is.
            return FacadeInteractive.Instance().ExportText();
        }

        /// <summary>
        /// Field navigation does nothing in this editor.
        /// </summary>
        public void NavigateNextField()
        {
        }

        public void NavigatePreviousField()
        {
        }

        public void GetPrefixAndSuffix(out int currentLanguageId, out string prefix, out string prefixPhonetics, out string suffix, out string suffixPhonetics)
        {
            // Only the language id comes from the facade; the four prefix and suffix values are
            // always empty strings.
            currentLanguageId = FacadeInteractive.Instance().GetCurrentActiveInteractiveLanguageId();
            prefix = string.Empty;
            prefixPhonetics = string.Empty;
            suffix = string.Empty;
            suffixPhonetics = string.Empty;
        }

        /// <summary>
        /// Both methods are empty; registration is done in Initialize and removal in Dispose.
        /// </summary>
        public void UnsubscribeObserverInteractive()
        {
        }

        public void SubscribeObserverInteractive()
        {
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The observer is unregistered first, so no state callback can reach controls that are
            // being disposed.
            FacadeInteractive.Instance().UnregisterObserver(this);
            // Timer and tooltip are disposed whatever disposing is, and setting them to null makes
            // a later Dispose call skip them.
            if (volumeTimer != null)
            {
                volumeTimer.Dispose();
                volumeTimer = null;
            }
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (ttTip != null)
            {
                ttTip.Dispose();
                ttTip = null;
            }
            // The base class disposes its own controls last, after this class has released its
            // resources.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Adds the ten interactive controls to panelStandardEditor; each SetChildIndex call with 0
        /// moves that control to the front of the z-order, so the last call puts codeField on top.
        /// The sound bar is anchored top-right with range 0 to 100, and the field combo is a
        /// DropDownList with the "..." entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.generatePhonetics = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.insertButton = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.deleteButton = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.fillinFieldChoice = new System.Windows.Forms.ComboBox();
            this.record = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.stop = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.iaSpeechSoundBar = new Interactive.IASpeechSoundBar();
            this.play = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.rewind = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.forward = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.panelStandardEditor.SuspendLayout();
            this.panelWordContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panelStandardEditor
            // 
            this.panelStandardEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.panelStandardEditor.Controls.Add(this.iaSpeechSoundBar);
            this.panelStandardEditor.Controls.Add(this.generatePhonetics);
            this.panelStandardEditor.Controls.Add(this.deleteButton);
            this.panelStandardEditor.Controls.Add(this.insertButton);
            this.panelStandardEditor.Controls.Add(this.fillinFieldChoice);
            this.panelStandardEditor.Controls.Add(this.forward);
            this.panelStandardEditor.Controls.Add(this.stop);
            this.panelStandardEditor.Controls.Add(this.record);
            this.panelStandardEditor.Controls.Add(this.play);
            this.panelStandardEditor.Controls.Add(this.rewind);
            this.panelStandardEditor.Size = new System.Drawing.Size(869, 606);
            this.panelStandardEditor.Controls.SetChildIndex(this.rewind, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.play, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.record, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.stop, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.forward, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.fillinFieldChoice, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.insertButton, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.deleteButton, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.txtSuffix, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.voiceCommandField, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.generatePhonetics, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.locationInsertion, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.nameField, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.iaSpeechSoundBar, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.txtPrefix, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.panelWordContainer, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.phoneticField, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.voiceCommand, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.phonetic, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.name, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.location, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.code, 0);
            this.panelStandardEditor.Controls.SetChildIndex(this.codeField, 0);
            // 
            // panelWordContainer
            // 
            this.panelWordContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.panelWordContainer.Size = new System.Drawing.Size(863, 315);
            // 
            // standardTextWordControl
            // 
            this.standardTextWordControl.Size = new System.Drawing.Size(863, 315);
            // 
            // txtSuffix
            // 
            this.txtSuffix.Location = new System.Drawing.Point(505, 86);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(725, 624);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(807, 624);
            // 
            // generatePhonetics
            // 
            this.generatePhonetics.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.generatePhonetics.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.generatePhonetics.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.generatePhonetics.Location = new System.Drawing.Point(383, 129);
            this.generatePhonetics.Name = "generatePhonetics";
            this.generatePhonetics.Size = new System.Drawing.Size(75, 23);
            this.generatePhonetics.TabIndex = 5;
            this.generatePhonetics.Text = "Generate";
            this.generatePhonetics.UseVisualStyleBackColor = false;
            this.generatePhonetics.Click += new System.EventHandler(this.GeneratePhoneticsClick);
            // 
            // insertButton
            // 
            this.insertButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.insertButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.insertButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.insertButton.Location = new System.Drawing.Point(3, 531);
            this.insertButton.Name = "insertButton";
            this.insertButton.Size = new System.Drawing.Size(97, 33);
            this.insertButton.TabIndex = 7;
            this.insertButton.Text = "Insert field";
            this.insertButton.UseVisualStyleBackColor = false;
            this.insertButton.Click += new System.EventHandler(this.InsertButtonClick);
            // 
            // deleteButton
            // 
            this.deleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.deleteButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.deleteButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.deleteButton.Location = new System.Drawing.Point(3, 570);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(97, 33);
            this.deleteButton.TabIndex = 9;
            this.deleteButton.Text = "Delete field";
            this.deleteButton.UseVisualStyleBackColor = false;
            this.deleteButton.Click += new System.EventHandler(this.DeleteButtonClick);
            // 
            // fillinFieldChoice
            // 
            this.fillinFieldChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fillinFieldChoice.FormattingEnabled = true;
            this.fillinFieldChoice.Items.AddRange(new object[] {
            "..."});
            this.fillinFieldChoice.Location = new System.Drawing.Point(116, 531);
            this.fillinFieldChoice.Name = "fillinFieldChoice";
            this.fillinFieldChoice.Size = new System.Drawing.Size(189, 25);
            this.fillinFieldChoice.TabIndex = 8;
            // 
            // record
            // 
            this.record.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.record.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.record.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.record.Location = new System.Drawing.Point(459, 528);
            this.record.Name = "record";
            this.record.Size = new System.Drawing.Size(33, 28);
            this.record.TabIndex = 12;
            this.record.UseVisualStyleBackColor = true;
            this.record.Click += new System.EventHandler(this.RecordClick);
            // 
            // stop
            // 
            this.stop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.stop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.stop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.stop.Location = new System.Drawing.Point(500, 528);
            this.stop.Name = "stop";
            this.stop.Size = new System.Drawing.Size(33, 28);
            this.stop.TabIndex = 13;
            this.stop.UseVisualStyleBackColor = true;
            this.stop.Click += new System.EventHandler(this.StopClick);
            // 
            // iaSpeechSoundBar
            // 
            this.iaSpeechSoundBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iaSpeechSoundBar.Location = new System.Drawing.Point(699, 0);
            this.iaSpeechSoundBar.Maximum = 100;
            this.iaSpeechSoundBar.Minimum = 0;
            this.iaSpeechSoundBar.Name = "iaSpeechSoundBar";
            this.iaSpeechSoundBar.ProgressBarMaxColor = System.Drawing.Color.DarkRed;
            this.iaSpeechSoundBar.ProgressBarMinColor = System.Drawing.Color.ForestGreen;
            this.iaSpeechSoundBar.Size = new System.Drawing.Size(167, 24);
            this.iaSpeechSoundBar.TabIndex = 15;
            this.iaSpeechSoundBar.Value = 0;
            // 
            // play
            // 
            this.play.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.play.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.play.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.play.Location = new System.Drawing.Point(541, 528);
            this.play.Name = "play";
            this.play.Size = new System.Drawing.Size(33, 28);
            this.play.TabIndex = 14;
            this.play.UseVisualStyleBackColor = true;
            this.play.Click += new System.EventHandler(this.PlayClick);
            // 
            // rewind
            // 
            this.rewind.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rewind.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rewind.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.rewind.Location = new System.Drawing.Point(582, 528);
            this.rewind.Name = "rewind";
            this.rewind.Size = new System.Drawing.Size(33, 28);
            this.rewind.TabIndex = 15;
            this.rewind.UseVisualStyleBackColor = true;
            this.rewind.Click += new System.EventHandler(this.rewind_Click);
            // 
            // forward
            // 
            this.forward.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.forward.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.forward.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.forward.Location = new System.Drawing.Point(622, 528);
            this.forward.Name = "forward";
            this.forward.Size = new System.Drawing.Size(33, 28);
            this.forward.TabIndex = 16;
            this.forward.UseVisualStyleBackColor = true;
            this.forward.Click += new System.EventHandler(this.forward_Click);
            // 
            // StandardTextInteractiveEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 659);
            this.Name = "StandardTextInteractiveEditor";
            this.panelStandardEditor.ResumeLayout(false);
            this.panelStandardEditor.PerformLayout();
            this.panelWordContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region The rest
        /// <summary>
        /// Tooltips take each control's Handle, which creates the window handle if it does not
        /// exist yet; the images use cyan as the transparent colour.
        /// </summary>
        private void SetupInteractiveGui()
        {
            // Images are loaded by file name from the graphics resources; the resource strings for
            // the tooltips come from the language resources.
            record.Image = ImpaxGraphics.GetBitmap("BMP_record.bmp", Color.Cyan);
            stop.Image = ImpaxGraphics.GetBitmap("BMP_stop.bmp", Color.Cyan);
            play.Image = ImpaxGraphics.GetBitmap("bmp_play.bmp", Color.Cyan);
            rewind.Image = ImpaxGraphics.GetBitmap("BMP_rewind.bmp", Color.Cyan);
            forward.Image = ImpaxGraphics.GetBitmap("BMP_forward.bmp", Color.Cyan);

            // A new tooltip is made on each Initialize call and stored in ttTip, which Dispose
            // releases.
            ttTip = new CustomToolTip(ToolTipType.Normal);

            ttTip.SetBalloonText(iaSpeechSoundBar, iaSpeechSoundBar.Handle, LR.GetString("LR_VOLUME_INDICATOR"));
            ttTip.SetBalloonText(record, record.Handle, LR.GetString("LR_RECORD"));
            ttTip.SetBalloonText(stop, stop.Handle, LR.GetString("LR_STOP"));
            ttTip.SetBalloonText(play, play.Handle, LR.GetString("LR_PLAY"));
            ttTip.SetBalloonText(rewind, rewind.Handle, LR.GetString("LR_FAST_REWIND"));
            ttTip.SetBalloonText(forward, forward.Handle, LR.GetString("LR_FAST_FORWARD"));
        }

        #endregion
    }
}
