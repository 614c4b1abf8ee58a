/*
 * Declares the dictation component contract. It covers showing an existing dictation or starting a
 * new one, then recording, standby, playback and winding. It also switches between record, stop
 * and standby states and finishes with the dictation and report bodies handed back to the caller.
 * Field navigation, prefix and suffix retrieval and subscribing or unsubscribing an interactive
 * observer complete it.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting
{
    using Clinical.Data;
    using Clinical.Data.Report;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
    using ZenlaDex.Framework;

    /// <summary>
    /// A separate internal interface that holds only a read-write IsDictationVisible flag.
    /// </summary>
    interface IIsDictationVisible
    {
        bool IsDictationVisible { get; set; }
    }

    /// <summary>
    /// Interface for dictation component
    /// </summary>
    public interface IReportDicationEditControl
    {
        void DisplayExistingDictation(DictationBody[] dictationBodies, int reportKey, int patientKey);

        void InitializeExistingDictation();

        /// <summary>
        /// Initializes the dictation component to enable recording
        /// </summary>
        /// <param name="corruptOnError">sets dictation to corrupt</param>
        /// <returns>false on error acquiring license or other error</returns>
        bool InitializeNewDictation(bool corruptOnError);

        void RecordDictation();

        /// <summary>
        /// This overload takes a RecordEvent, beside the parameterless RecordDictation; the standby
        /// pair below follows the same pattern with RecordStandbyEvent.
        /// </summary>
        void RecordDictation(RecordEvent @event);

        void RecordStandbyDictation();

        void RecordStandbyDictation(RecordStandbyEvent recordStandbyEvent);

        void StopDictation();

        void PlayDictation();

        void FastForwardDictation();

        void FastRewindDictation();

        void EnterRecordState();

        void EnterStopState();

        void EnterRecordStandbyState();

        /// <summary>
        /// dictationBodies and reportBody are ref parameters, so an implementation can replace the
        /// caller's array and body; the second overload adds only an out resultCode.
        /// </summary>
        void FinishDictation(bool getDictation, bool adaptAccoustic, bool isSignOff, ref DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint);

        void FinishDictation(bool getDictation, bool adaptAccoustic, bool isSignOff, ref DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint, out int resultCode);

        void RetrieveSoundVolume(out int volume);

        void ForceCorrupt();

        bool DictationEmpty { get; }

        void SwitchRecognizer();

        bool RemoveInteractiveMetaData();

        void NavigateNextField();
        void NavigatePreviousField();
        void GetPrefixAndSuffix(out int currentLanguageId, out string prefix, out string prefixPhonetics, out string suffix, out string suffixPhonetics);
        void UnsubscribeObserverInteractive();
        void SubscribeObserverInteractive();
    }
}
