/*
 * Lays out the reporting panel and turns the user's input into events for the reporting state
 * machine. Action creates each button, adds it to the action bar and wires its click to Send. Send
 * hands the event to the current state of EmbeddedReportingContext and logs it when the state
 * refuses. SpeechMike buttons reach Send the same way, through speechController_ControlEvent. The
 * controllers drive the panel through its properties, most of which read or write one control's
 * Enabled, Visible, Text or value. They put the editor and the standard texts in place with the
 * Assign methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.StandardText;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.SpeechControl;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
using ZenlaDex.TextArea.Views;
using Interactive;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The embedded reporting panel of the text area: the report editor (Word) with the standard texts beside
    /// it, and the bar of report actions above it. The controllers switch the actions on and off; pressing one
    /// sends its event to the current state of the reporting state machine.
    /// </summary>
    public class EmbeddedReportingView : UserControl
    {
        /// <summary>
        /// Used only by Send, to log the events that a state refuses.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(EmbeddedReportingView));

        /// <summary>
        /// Read only in the constructor, where it sets the starting visibility of the partial
        /// validation button.
        /// </summary>
        private readonly bool enableTwoValidationButtons;
        /// <summary>
        /// Kept so that PreliminaryButtonVisible can never show the check box while this flag is
        /// off.
        /// </summary>
        private readonly bool enablePreliminary;
        private readonly Action refreshShownReportInfo;

        private readonly FlowLayoutPanel actionBar = new FlowLayoutPanel();
        private readonly Panel editorPanel = new Panel();
        private readonly Panel standardTextPanel = new Panel();
        private readonly Panel borderPanel = new Panel();
        private readonly CooperButton newOrEditButton;
        private readonly CooperButton saveButton;
        private readonly CooperButton signButton;
        private readonly CooperButton fullyValidateButton;
        private readonly CooperButton partiallyValidateButton;
        private readonly CooperButton invalidateButton;
        private readonly CooperButton cancelButton;
        private readonly CooperButton deleteButton;
        private readonly CooperButton printButton;
        private readonly CooperButton eolButton;
        private readonly CooperButton submitCorrectionButton;
        private readonly CooperButton suspendDictationButton;
        private readonly CooperButton viewDictationButton;
        private readonly CooperButton sendBackButton;
        private readonly CooperButton reportAttributesButton;
        private readonly CooperButton reportRemarkButton;
        private readonly CooperButton previousButton;
        private readonly CooperButton nextButton;
        private readonly CooperButton audioWizardButton;
        private readonly CooperButton recordButton;
        private readonly CooperButton fontUpButton;
        private readonly CooperButton fontDownButton;
        /// <summary>
        /// Hidden from the start when enablePreliminary is false. PreliminaryButtonVisible keeps it
        /// that way.
        /// </summary>
        private readonly CheckBox preliminaryCheckBox = new CheckBox { Text = "Preliminary", AutoSize = true };
        private readonly CheckBox recognizerCheckBox = new CheckBox { Text = "Spelling", AutoSize = true, Appearance = Appearance.Button };
        private readonly ComboBox reviewerCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly ComboBox abnormalFlagCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        /// <summary>
        /// PriorityValue clamps every value it is given to this 0 to 9 range before the value
        /// reaches the control.
        /// </summary>
        private readonly NumericUpDown priorityUpDown = new NumericUpDown { Minimum = 0, Maximum = 9, Width = 45 };
        private readonly TextBox progressTextBox = new TextBox { ReadOnly = true, Width = 200 };
        private readonly Interactive.IASpeechSoundBar volumeIndicator = new Interactive.IASpeechSoundBar { Width = 100, Height = 20, Maximum = 100 };
        /// <summary>
        /// Docked above the editor. Its height of 24 leaves room for little more than the tab
        /// strip.
        /// </summary>
        private readonly TabControl reportViews = new TabControl { Height = 24 };
        private readonly Label speechStatusLabel = new Label { Name = "speechStatusLabel", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };

        /// <summary>
        /// Builds every control and then docks them. The three flags stay fixed for the life of the
        /// panel.
        /// </summary>
        public EmbeddedReportingView(bool enableTwoValidationButtons, bool enablePreliminary, Action refreshShownReportInfo)
        {
            this.enableTwoValidationButtons = enableTwoValidationButtons;
            this.enablePreliminary = enablePreliminary;
            this.refreshShownReportInfo = refreshShownReportInfo;

            // Each button gets its label and a handler. On every click, the handler builds a new
            // event object from the click's sender and arguments and passes it to Send. Send looks
            // up the state on each call, so the state that is current at click time handles the
            // event, not the state from construction time.
            newOrEditButton = Action("New report", (s, e) => Send(st => st.EditReport(new EditReportEvent(s, e))));
            saveButton = Action("Save", (s, e) => Send(st => st.SaveReport(new SaveReportEvent(s, e))));
            signButton = Action("Sign", (s, e) => Send(st => st.SignReport(new SignReportEvent(s, e))));
            fullyValidateButton = Action("Validate", (s, e) => Send(st => st.ValidateFully(new FullValidationEvent(s, e))));
            partiallyValidateButton = Action("Partially validate", (s, e) => Send(st => st.ValidatePartially(new PartialValidationEvent(s, e))));
            invalidateButton = Action("Invalidate", (s, e) => Send(st => st.UnvalidateReport(new UnvalidateReport(s, e))));
            cancelButton = Action("Cancel", (s, e) => Send(st => st.CancelReport(new CancelReportEvent(s, e))));
            deleteButton = Action("Delete", (s, e) => Send(st => st.DeleteReport(new DeleteReportEvent(s, e))));
            printButton = Action("Print", (s, e) => Send(st => st.PrintReport(new PrintReportEvent(s, e))));
            eolButton = Action("End of letter", (s, e) => Send(st => st.EndOfLetter(new EndOfLetterEvent(s, e))));
            submitCorrectionButton = Action("Submit", (s, e) => Send(st => st.SubmitForCorrection(new SubmitForCorrectionEvent(s, e))));
            suspendDictationButton = Action("Suspend", (s, e) => Send(st => st.Suspend(new SuspendEvent(s, e))));
            viewDictationButton = Action("View dictation", (s, e) => Send(st => st.ViewDictation(new ViewDictationEvent(s, e))));
            sendBackButton = Action("Send back", (s, e) => Send(st => st.SendBackReport(new SendBackReportEvent(s, e))));
            reportAttributesButton = Action("Attributes", (s, e) => Send(st => st.ChangeReportAttributes(new ReportAttributesEvent(s, e))));
            reportRemarkButton = Action("Remark", (s, e) => Send(st => st.ToggleReportRemark(new ToggleReportRemarkEvent(s, e))));
            previousButton = Action("<", (s, e) => Send(st => st.CyclePrevious(new CyclePreviousEvent(s, e))));
            nextButton = Action(">", (s, e) => Send(st => st.CycleNext(new CycleNextEvent(s, e))));
            audioWizardButton = Action("Audio wizard", (s, e) => Send(st => st.LaunchAudioWizard(new LaunchAudioWizardEvent(s, e))));
            recordButton = Action("Record", (s, e) => Send(st => st.Record(new RecordEvent(s, e))));
            // Both font buttons raise the same ChangeFont event. They differ only in the direction
            // the event carries.
            fontUpButton = Action("A+", (s, e) => Send(st => st.ChangeFont(new ChangeFontEvent(s, e, ChangeFontEvent.FontChange.IncreseFont))));
            fontDownButton = Action("A-", (s, e) => Send(st => st.ChangeFont(new ChangeFontEvent(s, e, ChangeFontEvent.FontChange.DecreaseFont))));
            // Hidden when the panel is built without the second validation action.
            partiallyValidateButton.Visible = enableTwoValidationButtons;
            preliminaryCheckBox.Visible = enablePreliminary;

            actionBar.Dock = DockStyle.Top;
            actionBar.AutoSize = true;
            // Adds the remaining inputs and indicators to the bar. The speech status label goes
            // last.
            actionBar.Controls.AddRange(new Control[] { previousButton, nextButton, preliminaryCheckBox, recognizerCheckBox, reviewerCombo, abnormalFlagCombo, priorityUpDown, progressTextBox, volumeIndicator, speechStatusLabel });
            standardTextPanel.Dock = DockStyle.Right;
            standardTextPanel.Width = 250;
            editorPanel.Dock = DockStyle.Fill;
            reportViews.Dock = DockStyle.Top;
            borderPanel.Dock = DockStyle.Fill;
            // The 3-pixel padding leaves a strip of the panel's own BackColor around its content.
            // BorderColor sets that colour, so the strip shows as the frame around the editor.
            borderPanel.Padding = new Padding(3);
            // WinForms lays out docked controls from the last one added to the first. The Fill
            // editor panel is added first, so it takes only the space that the tab strip above it
            // leaves.
            borderPanel.Controls.Add(editorPanel);
            borderPanel.Controls.Add(reportViews);
            // The same order rule applies here: the border panel is added before the right-hand
            // standard text panel and the top action bar, so it fills only the space they leave.
            Controls.Add(borderPanel);
            Controls.Add(standardTextPanel);
            Controls.Add(actionBar);
            // The speech controller is built here with its SpeechMike and a status label that
            // wraps speechStatusLabel. Its ControlEvent is attached to the public handler below,
            // so other code can detach and reattach that handler.
            SpeechController = new SpeechController();
            SpeechController.Mike = new SpeechMike();
            SpeechController.StatusLabel = new SpeechStatusLabel(speechStatusLabel);
            SpeechController.ControlEvent += speechController_ControlEvent;
        }

        /// <summary>The speech control of the panel: its SpeechMike, and its status label that shows the state of the
        /// dictation (recording, playing...) at the end of the action bar.</summary>
        public SpeechController SpeechController { get; private set; }

        /// <summary>
        /// Cleared while the controllers change many settings at once (and left so through an edit, or a study left by
        /// a cycle; the panel's layout is not held by it, so the panel follows its pane). Set again, it
        /// shows the report editor (Word's window), which a change of the watermark hides while the panel is not updated,
        /// unless the study has no report or dictation to show (NewMode).
        /// </summary>
        public bool UpdateUserInterface
        {
            get { return updateUserInterface; }
            set
            {
                // Only setting true reapplies the editor's visibility from NewMode. Setting false
                // changes nothing on screen; the flag is simply stored.
                updateUserInterface = value;
                if (value)
                    foreach (Control editor in editorPanel.Controls)
                        editor.Visible = !NewMode;
            }
        }
        /// <summary>
        /// Starts true, so the panel counts as updating until a controller clears it.
        /// </summary>
        private bool updateUserInterface = true;

        public bool InInit { get; set; }
        /// <summary>Set while the study has no report or dictation to show: the report editor is hidden, the panel left empty.</summary>
        public bool NewMode
        {
            get { return newMode; }
            set
            {
                // Applied at once, in both directions, to every control in the editor panel. An
                // editor assigned later keeps its own visibility until NewMode or
                // UpdateUserInterface is set again.
                newMode = value;
                foreach (Control editor in editorPanel.Controls)
                    editor.Visible = !value;
            }
        }
        private bool newMode;
        public bool PriorityInFront { get; set; }
        /// <summary>
        /// What the report area shows: in dictation mode the recorder of the digital or offline dictation (its record,
        /// stop and play buttons) in the report editor's place, else the report editor.
        /// </summary>
        public ReportDisplayMode ReportDisplayMode
        {
            get { return reportDisplayMode; }
            set
            {
                reportDisplayMode = value;
                // The recorder view comes from the view registry. When there is none, only the
                // editor panel is toggled, so dictation mode then shows an empty area.
                Control recorder = ViewRegistry.Instance.DigitalOrOfflineRecorderView;
                if (recorder != null)
                {
                    recorder.Dock = DockStyle.Fill;
                    // The recorder is docked to fill and brought to the front of the border panel,
                    // so it takes the editor panel's place instead of sharing the space with it.
                    borderPanel.Controls.Add(recorder);
                    recorder.BringToFront();
                    recorder.Visible = value == ReportDisplayMode.Dictation;
                }
                // Whenever a recorder exists, the editor panel is its opposite: one is visible and
                // the other is hidden.
                editorPanel.Visible = value != ReportDisplayMode.Dictation;
            }
        }
        private ReportDisplayMode reportDisplayMode;

        /// <summary>The colour of the frame around the editor (edit, dictation or spelling mode).</summary>
        public Color BorderColor
        {
            get { return borderPanel.BackColor; }
            set { borderPanel.BackColor = value; }
        }

        public string EditReportName { get { return newOrEditButton.Text; } set { newOrEditButton.Text = value; } }
        public bool NewOrEditReporButtonVisible { get { return newOrEditButton.Visible; } set { newOrEditButton.Visible = value; } }
        public bool EditReportEnabled { get { return newOrEditButton.Enabled; } set { newOrEditButton.Enabled = value; } }
        public bool SaveReportEnabled { get { return saveButton.Enabled; } set { saveButton.Enabled = value; } }
        public bool SignReportEnabled { get { return signButton.Enabled; } set { signButton.Enabled = value; } }
        public bool FullyValidateReportEnabled { get { return fullyValidateButton.Enabled; } set { fullyValidateButton.Enabled = value; } }
        public bool PartiallyValidateReportEnabled { get { return partiallyValidateButton.Enabled; } set { partiallyValidateButton.Enabled = value; } }
        public bool InvalidateReportEnabled { get { return invalidateButton.Enabled; } set { invalidateButton.Enabled = value; } }
        public bool InvalidateReportVisible { get { return invalidateButton.Visible; } set { invalidateButton.Visible = value; } }
        public bool CancelReportEnabled { get { return cancelButton.Enabled; } set { cancelButton.Enabled = value; } }
        public bool DeleteReportEnabled { get { return deleteButton.Enabled; } set { deleteButton.Enabled = value; } }
        public bool DeleteReportVisible { get { return deleteButton.Visible; } set { deleteButton.Visible = value; } }
        public bool PrintEnabled { get { return printButton.Enabled; } set { printButton.Enabled = value; } }
        public bool PrintVisible { get { return printButton.Visible; } set { printButton.Visible = value; } }
        public bool EOLEnabled { get { return eolButton.Enabled; } set { eolButton.Enabled = value; } }
        public bool SubmitCorrectionEnabled { get { return submitCorrectionButton.Enabled; } set { submitCorrectionButton.Enabled = value; } }
        public bool SubmitCorrectionVisible { get { return submitCorrectionButton.Visible; } set { submitCorrectionButton.Visible = value; } }
        public bool SuspendDictationEnabled { get { return suspendDictationButton.Enabled; } set { suspendDictationButton.Enabled = value; } }
        public bool SuspendDictationVisible { get { return suspendDictationButton.Visible; } set { suspendDictationButton.Visible = value; } }
        public bool ViewDictationEnabled { get { return viewDictationButton.Enabled; } set { viewDictationButton.Enabled = value; } }
        public bool ViewDictationVisible { get { return viewDictationButton.Visible; } set { viewDictationButton.Visible = value; } }
        /// <summary>
        /// This state lives only in the button's label. The getter returns true once the label
        /// stops being "View dictation", so the strings in the getter and the setter must match
        /// exactly.
        /// </summary>
        public bool ShowViewReportOrDictation { get { return viewDictationButton.Text != "View dictation"; } set { viewDictationButton.Text = value ? "View report" : "View dictation"; } }
        public bool SendBackButtonEnabled { get { return sendBackButton.Enabled; } set { sendBackButton.Enabled = value; } }
        public bool SendBackButtonVisible { get { return sendBackButton.Visible; } set { sendBackButton.Visible = value; } }
        public bool ReportAttributesEnabled { get { return reportAttributesButton.Enabled; } set { reportAttributesButton.Enabled = value; } }
        public bool ReportRemarkEnabled { get { return reportRemarkButton.Enabled; } set { reportRemarkButton.Enabled = value; } }
        /// <summary>Whether the report has a remark: the remark button then says so.</summary>
        public bool ReportRemark
        {
            get { return reportRemark; }
            // The flag is kept in its own field. The asterisk on the label is what the user sees.
            set { reportRemark = value; reportRemarkButton.Text = value ? "Remark *" : "Remark"; }
        }
        private bool reportRemark;
        public bool ReportRemarkVisible { get { return reportRemarkButton.Visible; } set { reportRemarkButton.Visible = value; } }
        public bool PreviousButtonEnabled { get { return previousButton.Enabled; } set { previousButton.Enabled = value; } }
        public bool PreviousButtonVisible { get { return previousButton.Visible; } set { previousButton.Visible = value; } }
        public bool NextButtonEnabled { get { return nextButton.Enabled; } set { nextButton.Enabled = value; } }
        public bool NextButtonVisible { get { return nextButton.Visible; } set { nextButton.Visible = value; } }
        public bool AudioWizardButtonEnabled { get { return audioWizardButton.Enabled; } set { audioWizardButton.Enabled = value; } }
        public bool RecordButtonEnabled { get { return recordButton.Enabled; } set { recordButton.Enabled = value; } }
        /// <summary>
        /// One value drives both font buttons. The getter reads only the A+ button, which matches
        /// the A- button whenever both are set through here.
        /// </summary>
        public bool FontButtonsEnabled { get { return fontUpButton.Enabled; } set { fontUpButton.Enabled = fontDownButton.Enabled = value; } }
        public bool FontButtonsVisible { get { return fontUpButton.Visible; } set { fontUpButton.Visible = fontDownButton.Visible = value; } }
        public bool PreliminaryButtonChecked { get { return preliminaryCheckBox.Checked; } set { preliminaryCheckBox.Checked = value; } }
        public bool PreliminaryButtonEnabled { get { return preliminaryCheckBox.Enabled; } set { preliminaryCheckBox.Enabled = value; } }
        /// <summary>
        /// Showing the check box needs both the given value and enablePreliminary, while hiding it
        /// always works. The getter reports the actual visibility, so after setting true with the
        /// flag off, it returns false.
        /// </summary>
        public bool PreliminaryButtonVisible { get { return preliminaryCheckBox.Visible; } set { preliminaryCheckBox.Visible = value && enablePreliminary; } }
        public bool RecognizerButtonChecked { get { return recognizerCheckBox.Checked; } set { recognizerCheckBox.Checked = value; } }
        /// <summary>
        /// Shows or hides the record button, the spelling toggle and the audio wizard button
        /// together. The getter reads only the record button.
        /// </summary>
        public bool SpeechGUIVisible { get { return recordButton.Visible; } set { recordButton.Visible = recognizerCheckBox.Visible = audioWizardButton.Visible = value; } }
        public bool AbnormalFlagComboVisible { get { return abnormalFlagCombo.Visible; } set { abnormalFlagCombo.Visible = value; } }
        public bool ChangReviewerEnabled { get { return reviewerCombo.Enabled; } set { reviewerCombo.Enabled = value; } }
        public bool PriorityEnabled { get { return priorityUpDown.Enabled; } set { priorityUpDown.Enabled = value; } }
        public bool PriorityVisible { get { return priorityUpDown.Visible; } set { priorityUpDown.Visible = value; } }
        /// <summary>
        /// Clamps the value into the control's 0 to 9 range, because NumericUpDown throws on a
        /// value outside that range. For example, 12 becomes 9, -3 becomes 0, and 4 stays 4.
        /// </summary>
        public int PriorityValue { get { return (int)priorityUpDown.Value; } set { priorityUpDown.Value = Math.Max(priorityUpDown.Minimum, Math.Min(priorityUpDown.Maximum, value)); } }
        public bool ProgressTextBoxVisible { get { return progressTextBox.Visible; } set { progressTextBox.Visible = value; } }
        public bool VolumeIndicatorVisible { get { return volumeIndicator.Visible; } set { volumeIndicator.Visible = value; } }
        /// <summary>The volume indicator follows the sound only while recording.</summary>
        public bool VolumeIndicatorActivated { get { return volumeIndicator.Enabled; } set { volumeIndicator.Enabled = value; } }
        public int SpeechVolume { get { return volumeIndicator.Value; } set { volumeIndicator.Value = value; } }
        public bool ReportViewsEnabled { get { return reportViews.Enabled; } set { reportViews.Enabled = value; } }
        public bool ReportViewsVisible { get { return reportViews.Visible; } set { reportViews.Visible = value; } }
        /// <summary>
        /// Docked to the right, so hiding the standard texts lets the editor's fill panel take
        /// their width.
        /// </summary>
        public bool StandardTextVisible { get { return standardTextPanel.Visible; } set { standardTextPanel.Visible = value; } }
        public bool SkipEOLDialogMenuChecked { get; set; }
        public bool SkipReportOptionsMenuChecked { get; set; }

        /// <summary>
        /// The abnormal flag chosen, named by its text in the list as the finish reporting dialog names it (empty when none:
        /// the list's first entry, "Set abnormal flag").
        /// </summary>
        public string SelectedAbnormalFlagValue
        {
            // Index 0 counts as "no flag", so the getter returns the empty string for that entry
            // and also for no selection (index -1). With index 2 selected, it returns that entry's
            // text.
            get { return abnormalFlagCombo.SelectedIndex > 0 ? abnormalFlagCombo.Text : string.Empty; }
            // A null or empty value selects entry 0 when the list has entries. Any other value is
            // looked up by its exact text, and a text that is not in the list gives -1, which
            // clears the selection. With an empty list, an empty value also reaches
            // FindStringExact and gives -1.
            set { abnormalFlagCombo.SelectedIndex = string.IsNullOrEmpty(value) && abnormalFlagCombo.Items.Count > 0 ? 0 : abnormalFlagCombo.FindStringExact(value ?? string.Empty); }
        }

        /// <summary>The abnormal flag list, which the controller fills with the RIS's flags.</summary>
        public ComboBox AbnormalFlagCombo { get { return abnormalFlagCombo; } }

        /// <summary>The key of the reviewer chosen.</summary>
        public int SelectedReportReviewerValue
        {
            // Returns 0 when nothing is selected or the selected value is not a boxed int, so 0
            // stands for "no reviewer".
            get { return reviewerCombo.SelectedValue is int ? (int)reviewerCombo.SelectedValue : 0; }
            set { reviewerCombo.SelectedValue = value; }
        }

        public void SetReviewer(int reviewerKey)
        {
            SelectedReportReviewerValue = reviewerKey;
        }

        /// <summary>Puts the report editor (the Word control) into the panel.</summary>
        public void AssignReportEditControl(WordReportEditControl reportEditControl)
        {
            // The panel holds one editor at a time. The old editor is removed, not disposed, and
            // the new one fills the panel. Its visibility is not matched to NewMode here.
            editorPanel.Controls.Clear();
            reportEditControl.Dock = DockStyle.Fill;
            editorPanel.Controls.Add(reportEditControl);
        }

        /// <summary>Puts the standard text tree beside the editor.</summary>
        public void AssignStandardTextControl(StandardTextControl standardTextControl)
        {
            // Works as for the editor: the previous standard text control is removed and the new
            // one fills the right-hand panel.
            standardTextPanel.Controls.Clear();
            standardTextControl.Dock = DockStyle.Fill;
            standardTextPanel.Controls.Add(standardTextControl);
        }

        /// <summary>Shows the position in the work list being cycled ("3/10"; empty outside a cycle).</summary>
        public void SetProgress(string progress)
        {
            progressTextBox.Text = progress;
        }

        /// <summary>Repaints the editor, so the Word window shows again after the panel was resized.</summary>
        public void ForceWordToRefresh()
        {
            // Refresh invalidates the panel and its children and repaints them at once, without
            // waiting for the next paint message.
            editorPanel.Refresh();
        }

        /// <summary>
        /// The SpeechMike buttons: each goes to the current state of the reporting state machine as its event.
        /// The report options and finish reporting dialogs detach this handler while they are open.
        /// </summary>
        public void speechController_ControlEvent(object sender, EmbeddedReporting.SpeechControl.ControlEventArgs e)
        {
            // Maps each SpeechMike action to the state method with the same meaning. EOL takes the
            // same EndOfLetter path as the End of letter button. Any action not listed here is
            // ignored.
            switch (e.Action)
            {
                case ControlAction.Record:
                    Send(st => st.Record(new RecordEvent(sender, e)));
                    break;
                case ControlAction.RecordStandby:
                    Send(st => st.RecordStandby(new RecordStandbyEvent(sender, e)));
                    break;
                case ControlAction.Stop:
                    Send(st => st.Stop(new StopEvent(sender, e)));
                    break;
                case ControlAction.Play:
                    Send(st => st.Play(new PlayEvent(sender, e)));
                    break;
                case ControlAction.FastRewind:
                    Send(st => st.Rewind(new RewindEvent(sender, e)));
                    break;
                case ControlAction.FastForward:
                    Send(st => st.FastForward(new FastForwardEvent(sender, e)));
                    break;
                case ControlAction.EOL:
                    Send(st => st.EndOfLetter(new EndOfLetterEvent(sender, e)));
                    break;
            }
        }

        public void SetFocusOnNewOrEditButton()
        {
            newOrEditButton.Focus();
        }

        public void SetFocusOnStopOrFontUpButton()
        {
            fontUpButton.Focus();
        }

        /// <summary>The submit button submits a digital dictation for typing, an online one for correction.</summary>
        public void UpdateDescriptionSubmitButton(bool inDigitalMode)
        {
            // Changes only the label. A click still sends SubmitForCorrection in both modes.
            submitCorrectionButton.Text = inDigitalMode ? "Submit for typing" : "Submit for correction";
        }

        private CooperButton Action(string text, EventHandler click)
        {
            // Each button is added to the action bar when it is created and gets its click handler
            // before Action returns it.
            CooperButton button = new CooperButton { Text = text, AutoSize = true };
            button.Click += click;
            actionBar.Controls.Add(button);
            return button;
        }

        /// <summary>Gives the event to the current state; a state that does not take it leaves it.</summary>
        private void Send(Action<AbstractApplicationState> send)
        {
            try
            {
                // The state is fetched on every call, so each event reaches the state that is
                // current when the event fires.
                send(EmbeddedReportingContext.Instance.CurrentState);
            }
            catch (StateCanNotHandleEventException e)
            {
                log.Info("EmbeddedReportingView: " + e.Message);
            }
        }
    }
}
