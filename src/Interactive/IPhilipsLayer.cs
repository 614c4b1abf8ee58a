/*
 * Declares the contract between the application and a speech layer that drives Word documents:
 * three enums that record the active recognizer, the recording mode and the detected version, one
 * interface for user setup, dictation and standard report documents, recording, synchronization
 * and sound settings, and one interface for notifying registered observers. Because these are
 * declarations only, any call order or shared state belongs to whatever class implements them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace Interactive
{
    /// <summary>
    /// None is the first member and so has the value 0, which means default(TypeActiveRecognizer)
    /// and any unassigned field of this type read as None.
    /// </summary>
    public enum TypeActiveRecognizer
    {
        None,
        DictationRecognizer,
        SpellingRecognizer,
    }

    /// <summary>
    /// None, Insert and Overwrite take the values 0, 1 and 2 in declaration order, so inserting a
    /// member before Overwrite would change its numeric value wherever it is stored as a number.
    /// </summary>
    public enum RecordMode
    {
        None, Insert, Overwrite,
    }

    /// <summary>
    /// IaNotDetermined is 0, so a fresh field reads as "not checked yet" and not as IaNone;
    /// IaException keeps a failed check apart from an installation that is absent.
    /// </summary>
    public enum InteractiveVersion
    {
       /// <summary>
       /// Not initialized yet.
       /// </summary>
       IaNotDetermined,

       /// <summary>
       /// There was a problem evaluating the version.
       /// </summary>
       IaException,

       /// <summary>
       /// Interactive is not installed.
       /// </summary>
       IaNone,

       /// <summary>
       /// Interactive 6.1
       /// </summary>
       IaSpeech61,

       /// <summary>
       /// Interactive 7
       /// </summary>
       IaSpeech7,
    }

    /// <summary>
    /// Many operations report success as a bool return value instead of a result object, and
    /// several also hand data back through out parameters.
    /// </summary>
    public interface IPhilipsLayer
    {
        string TempDocumentName { get; }

        /// <summary>
        /// This property and ThresholdAudioQuality have only setters, so callers cannot read the
        /// values back through this interface.
        /// </summary>
        int TriggerAtLevelValue
        {
            set;
        }

        int DocCount
        {
            get;
        }

        void DisposeInstance();

        string UserName
        {
            get;
        }

        string ContextName
        {
            get;
        }

        int ThresholdAudioQuality
        {
            set;
        }

        bool InitUserIndependent();
        void SetUserForOfflineOnly(string user);
        /// <summary>
        /// Each grammar list is passed as a list of names, kept apart from the user and context
        /// strings.
        /// </summary>
        bool InitUserDependent(string user, string context, List<string> basicGrammars, List<string> standardTextGrammars);
        bool ActivateDepartmentGrammarFile(string departmentCode);

        bool ReInitUserDependent(string newContext);

        // Dictation Pad-related functionality
        bool NewDictationDocument( ref Microsoft.Office.Interop.Word.Document wordDoc, bool corruptOnError );
        /// <summary>
        /// The srr and wav paths used here match the pair of paths that SaveDictationDocument
        /// takes.
        /// </summary>
        bool OpenDictationDocument( ref Microsoft.Office.Interop.Word.Document wordDoc, string srrFile, string wavFile ); 
        bool SaveDictationDocument( string srrFileName, string wavFileName );
        bool SaveWordDocumentDictation( string wordFileName );
        bool CloseDictationDocument();


        // Standard Report-related functionality
        bool NewStandardReportDocument(ref Microsoft.Office.Interop.Word.Document wordDoc, bool corruptOnError);
        bool OpenStandardReportDocument(ref Microsoft.Office.Interop.Word.Document wordDoc, string srrFile, string wavFile);
        bool SaveStandardReportDocument(string srrFileName, string wavFileName);
        bool SaveWordDocumentStandardReport(string wordFileName);
        bool CloseStandardReportDocument();


        // Recording control methods
        bool Record();
        bool Stop();
        bool Play();
        bool FastForward();
        bool FastRewind();

        bool InsertAutotextFromFile(string autoTextName, string fileName);

        // Low-level editing commands
        void ScratchThat();
        void DeleteSelection();
        int RetrieveSoundVolume();

        // Synchronization related methods
        void UninitSynchronization();
        bool SyncUser(string user, bool checkRemoveContexts, bool failOnError);

        /// <summary>
        /// The four lookups differ in where the contexts are read from; only the server query takes
        /// a doInit flag.
        /// </summary>
        string[] QueryContextsUserServer(string user, bool doInit);
        string[] QueryContextsUserClient(string user);
        string[] QueryContextsUserClientNoInteractive(string user);
        int QueryContextLanguageClient(string context);

        bool UserContextAlreadyLocal(string user, string context);

        int SilenceDetectionLevel
        {
            get;
            set;
        }

        /// <summary>
        /// IsCorrupt can be read and written, but IsCorruptWithNoWarning has only a setter.
        /// </summary>
        bool IsCorrupt
        {
            get;
            set;
        }

        bool IsCorruptWithNoWarning
        {
            set;
        }

        Microsoft.Office.Interop.Word.Document CurrentDictationWordDoc
        {
            get;
            set;
        }


        /// <summary>
        /// The four blob and name arguments are typed as object, and result is returned as an int
        /// alongside the bool return value.
        /// </summary>
        bool SubmitDictationForAdaptation(object wordBlob, object srrBlob, object wavBlob, object dictationName, object accousticAdaptation, object contextAdaptation, int priority, out int result);

        void SaveSoundSettings(int silenceDetectionLevel, int outVolumeMaster, int outVolumeChannel, int inVolumeChannel, int inVolumeMaster);
        /// <summary>
        /// The five out values are in the same order as the arguments to SaveSoundSettings. C#
        /// requires an implementation to assign every out parameter even when it returns false.
        /// </summary>
        bool LoadSoundSettings(out int silenceDetectionLevel, out int outVolumeMaster, out int outVolumeChannel, out int inVolumeChannel, out int inVolumeMaster);

        int AudioFileLength();
        void StartAudioWizard();

        void SetLedState(ControlState state, RecordMode recordMode);
        void ActivateControlDevice();

        void DeactivateControlDevice();

        void SetUserResolution(int resolution);

        bool CloseDictationRecognizer();

        bool CloseSpellingRecognizer();

        bool SwitchRecognizer();

        bool IsInDictationMode { get; }

        bool ExportText();



        /// <summary>
        /// The wave audio is passed as raw bytes; the same int dictation key identifies the job to
        /// DeleteDictationInPhilips.
        /// </summary>
        bool SubmitOfflineJob(int dictationKey, byte[] wave, int priority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext);
        void HandleNavigation(string navigation);
        string TempLocation { set; }
        bool DeleteDictationInPhilips(int dictationKey);
        bool GetFirstAvailableUserContext(string speechUser, out string firstAvailableContext);
        string SpeechMagicVersion { get; }
        string RecordingDevice { get; }
        void QueueInsertAutoText(int autoTextId);
        int GetCurrentActiveInteractiveLanguageId();
        string[] GeneratePhonetics(string spokenLike);

        bool SetInteractiveReportToInactive();
        bool SetInteractiveReportToActive();
        bool InsertFillInFieldInStandardReport( FillInFieldType fillInFieldType, string value );
        bool DeleteFillInFieldInStandardReport();
        bool RemoveAllLocalProfiles();
    }


    /// <summary>
    /// Observers are added and removed with the two registration methods, and each Notify method
    /// signals one kind of event, carrying an int ID, a semantic value or a string where the event
    /// needs one.
    /// </summary>
    public interface ISubject
    {
        // Observer methods
        void RegisterObserver(IObserver observer);
        void UnregisterObserver(IObserver observer);
        void NotifyObserversBadQuality();
        void NotifyObserversStandardText(int semanticValue);
        void NotifyObserversCustomCommand(int ID);
        void NotifyObserversStateChanged(string newState);
        void NotifyObserversError();
        void NotifyObserversAudioWizardResults();
        void NotifyObserversAudioWizardFailed();
        void NotifyObserversAudioControlDevice(string controlDeviceEvent);
        void NotifyObserversRecognitionModeChanged();
        void NotifyObserversNavigationCommand(int ID);
    }
}
