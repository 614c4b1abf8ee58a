/*
 * Base class for a speech-dictation layer. It declares the abstract operations a concrete engine
 * binding must supply, such as user and context setup, the document lifecycle, transport controls,
 * recognizer switching and offline jobs, and it implements the shared parts. Recognized commands
 * enter through HandlePhilipsSpeechCommand, which routes them by grammar name either to Word
 * formatting on the current dictation document or to the registered observers. Subclasses fill in
 * the observer list, the corrupt latch and the user and context fields, and the notify methods
 * read them. Sound settings are stored under the name of wave-in device 0 through UserPreferences,
 * and they are re-applied to the native mixer only when that device name still matches the stored
 * one.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using ZenlaDex.Framework;
using Microsoft.Office.Interop.Word;
using IAudioObserver=Interactive.IAudioObserver;
using IObserver=Interactive.IObserver;
using System.IO;

namespace Interactive
{
    /// <summary>
    /// Nothing in this class creates the observers list. A subclass must assign it before
    /// RegisterObserver or any NotifyObservers method runs, or those calls throw
    /// NullReferenceException.
    /// </summary>
    public abstract class AbstractPhilipsLayer : IPhilipsLayer, ISubject
    {
        #region members

        #region constants

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(AbstractPhilipsLayer));
        /// <summary>
        /// These grammar names are compared in HandlePhilipsSpeechCommand. Formatting, custom,
        /// navigation and recognition must match exactly. GrammarStandardText is matched only as a
        /// prefix, so any grammar name that starts with it is handled as standard text.
        /// </summary>
        protected const string GrammarFormatting = "Impax_Formatting";
        protected const string GrammarStandardText = "Impax_StandardText";
        protected const string GrammarCustom = "Impax_CustomAction";
        protected const string GrammarNavigation = "Impax_Navigation";
        protected const string GrammarRecognition = "Impax_Recognition";
        /// <summary>
        /// The IsCorrupt setter shows this text as the dialog message, and TitleErrorDialog
        /// supplies the caption.
        /// </summary>
        const string TitleMessageBoxError = "There's a problem with the Philips Interactive server, all dictations will continue in typed mode.";
        protected static string TitleErrorDialog = "Philips Interactive";
        protected const string IsolatedFileName = "Impax_Embedded_Reporting.ini";
        
        protected const string InteractiveDictation = "InteractiveDictation";
        protected const string InteractiveStandardReport = "InteractiveStandardReport";
        

        #endregion

        /// <summary>
        /// This is a one-way latch. Once it is true, both corrupt setters ignore every later
        /// assignment, including false, and nothing in this class resets it.
        /// </summary>
        protected bool isCorrupt;
        protected ArrayList observers;
        /// <summary>
        /// Only NotifyObserversBadQuality reads this flag. While it is true, bad-quality
        /// notifications are dropped.
        /// </summary>
        protected bool audioWizardHandling;
        /// <summary>
        /// UserName exposes this value, and SetUserForOfflineOnly overwrites it.
        /// </summary>
        protected string myUser;
        /// <summary>
        /// ContextName exposes this value read-only. This class never assigns it.
        /// </summary>
        protected string MyContext;  
        /// <summary>
        /// DocCount exposes this value read-only. This class never changes it.
        /// </summary>
        protected int docCount;
        /// <summary>
        /// Both TriggerAtLevelValue and ThresholdAudioQuality write this field, unchanged and
        /// without a range check.
        /// </summary>
        protected int triggerAtLevelValue;
        /// <summary>
        /// The TempLocation setter guarantees that this field names a directory that existed when
        /// it was set.
        /// </summary>
        protected string tempLocation;
        /// <summary>
        /// SetUserForOfflineOnly sets this to true, and no code in this class clears it.
        /// </summary>
        protected bool offlineOnly;

        /// <summary>
        /// HandleWordCommand formats the selection of this document's Application. It must be
        /// non-null before a formatting command arrives, or that command throws
        /// NullReferenceException.
        /// </summary>
        protected Document currentDictationWordDoc;
        protected Document currentStandardReportWordDoc;

        /// <summary>
        /// SetUserForOfflineOnly resets this to 0.
        /// </summary>
        protected int vorLevelOffline;



        #endregion

        #region interface

        /// <summary>
        /// The temporary document name
        /// Used to determine which document will not be submitted to interactive.
        /// </summary>
        public abstract string TempDocumentName { get; }

        public abstract void DisposeInstance();
    	public abstract bool InitUserIndependent();
        /// <summary>True when no SpeechMagic engine works behind the layer; speech is then switched off.</summary>
        public abstract bool IsIdle { get; }
    	public abstract bool InitUserDependent(string user, string context,
                                             List<string> basicGrammars, List<string> standardTextGrammars);
        public abstract bool ActivateDepartmentGrammarFile(string departmentCode);
    	public abstract bool ReInitUserDependent(string newContext);
    	/// <summary>
    	/// The document is passed by ref, so an implementation can replace the caller's Document
    	/// reference.
    	/// </summary>
    	public abstract bool NewDictationDocument(ref Document wordDoc, bool corruptOnError);
    	public abstract bool OpenDictationDocument(ref Document wordDoc, string srrFile, string wavFile);
    	public abstract bool SaveDictationDocument(string srrFileName, string wavFileName);
    	public abstract bool SaveWordDocumentDictation(string wordFileName);
    	public abstract bool CloseDictationDocument();
    	public abstract bool NewStandardReportDocument(ref Document wordDoc, bool corruptOnError);
    	public abstract bool OpenStandardReportDocument(ref Document wordDoc, string srrFile, string wavFile);
    	public abstract bool SaveStandardReportDocument(string srrFileName, string wavFileName);
    	public abstract bool SaveWordDocumentStandardReport(string wordFileName);
    	public abstract bool CloseStandardReportDocument();
    	public abstract bool Record();
    	public abstract bool Stop();
    	public abstract bool Play();
    	public abstract bool FastForward();
    	public abstract bool FastRewind();
    	public abstract bool InsertAutotextFromFile(string autoTextName, string fileName);
    	/// <summary>
    	/// HandleWordCommand calls this for semantic value 12.
    	/// </summary>
    	public abstract void ScratchThat();
    	/// <summary>
    	/// HandleWordCommand calls this for semantic value 11.
    	/// </summary>
    	public abstract void DeleteSelection(); 
    	public abstract int RetrieveSoundVolume();
    	public abstract void UninitSynchronization();
    	public abstract bool SyncUser(string user, bool checkRemoveContexts, bool failOnError);
    	public abstract string[] QueryContextsUserServer(string user, bool doInit);
    	/// <summary>
    	/// GetFirstAvailableUserContext calls this and uses only the first element of the result.
    	/// </summary>
    	public abstract string[] QueryContextsUserClient(string user);
        /// <summary>
        /// This method is to query the local client without validating with the Interactive Service. For cases when client is running with no connection to the server.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
    	public abstract string[] QueryContextsUserClientNoInteractive(string user);
    	public abstract int QueryContextLanguageClient(string context);
    	public abstract bool UserContextAlreadyLocal(string user, string context);
    	/// <summary>
    	/// NotifyObserversAudioWizardResults reads this value and passes it to every observer.
    	/// </summary>
    	public abstract int SilenceDetectionLevel { get; set; }
    	protected abstract void SmDetach();
    	public abstract int AudioFileLength();
    	public abstract void StartAudioWizard();
    	public abstract void SetLedState(ControlState state, RecordMode recordMode);
    	public abstract void ActivateControlDevice();
    	public abstract void DeactivateControlDevice();
    	public abstract void SetUserResolution(int resolution);
    	public abstract bool CloseDictationRecognizer();
    	public abstract bool CloseSpellingRecognizer();
    	public abstract bool SwitchRecognizer();
    	public abstract bool IsInDictationMode { get; }
    	public abstract bool ExportText();
    	public abstract bool SubmitOfflineJob(int dictationKey, byte[] wave, int priority, bool useContextAdaptation,
                                            bool useAcousticAdaptation, string smUserName, string smContext);
    	public abstract bool DeleteDictationInPhilips(int dictationKey);
    	/// <summary>
    	/// HandlePhilipsSpeechCommand calls this for GrammarRecognition and passes the unboxed
    	/// semantic value.
    	/// </summary>
    	protected abstract void HandleSwitchingRecognizer(int recognizerType);

        /// <summary>
        /// NotifyObserversNavigationCommand calls this with "previous" for id 0 and "next" for id
        /// 1.
        /// </summary>
        public abstract void HandleNavigation(string navigation);

    	public abstract bool SubmitDictationForAdaptation(object wordBlob, object srrBlob, object wavBlob,
                                                        object dictationName, object accousticAdaptation,
                                                        object contextAdaptation, int priority, out int result);

    	public abstract string SpeechMagicVersion { get; }

        public abstract string RecordingDevice { get; }


        ///<summary>
        ///Should be called if there's no access to the Philips DLL. 
        ///</summary>
        public abstract void QueueInsertAutoText(int autoTextId);

        // retrieves the interactive language id for the currently selected report section
        public abstract int GetCurrentActiveInteractiveLanguageId();

        public abstract string[] GeneratePhonetics(string spokenLike);

        public abstract bool SetInteractiveReportToInactive();

        public abstract bool SetInteractiveReportToActive();

        public abstract bool InsertFillInFieldInStandardReport(FillInFieldType fillInFieldType, string value);

        public abstract bool DeleteFillInFieldInStandardReport();

        public abstract bool RemoveAllLocalProfiles();

        
        #endregion


        #region Structures
        /// <summary>
        /// Instances of this class are passed to SMSetAudioMixerSettings. The layout is Sequential,
        /// so the native side reads the fields in declaration order, and reordering or adding
        /// fields changes what it receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		public class SMAUDIOINFO
		{
			/// <summary>
			/// This field holds the marshalled size of the class. It is computed per instance from
			/// nine 4-byte int fields, so it comes to 36.
			/// </summary>
			public readonly int dwSize = Marshal.SizeOf(typeof(SMAUDIOINFO));
			public int dwSilenceDetectionLevel;
			public int dwOutVolumeMaster;
			public int dwOutVolumeChannel;
			public int dwInVolumeMaster;
			public int dwInVolumeChannel;
			public int dwMicPlacement;
			public int dwVersion;
			public int lReserved;
		}

        /// <remarks> http://msdn.microsoft.com/library/default.asp?url=/library/en-us/multimed/mmstruc_56lf.asp </remarks>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        public struct WAVEINCAPS
        {
            /// <summary>
            /// Field order and sizes follow the winmm WAVEINCAPS layout.
            /// GetDevCapsRecordingDefaultDevice passes Marshal.SizeOf of this struct as the buffer
            /// size, so every field change also changes that size.
            /// </summary>
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            /// <summary>
            /// The device name is marshalled inline as a fixed 32-character buffer. With
            /// CharSet.Auto it is read as wide characters. SaveSoundSettings stores this name as
            /// the key for the settings, and LoadSoundSettings compares against it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string szPname;
            public uint dwFormats;
            public short wChannels;
            public short wReserved;

            /// <summary>
            /// Returns a single pipe-separated line with every field and the device name in quotes.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    "wMid:{0}|wPid:{1}|vDriverVersion:{2}|'szPname:{3}'|dwFormats:{4}|wChannels:{5}|wReserved:{6}",
                    wMid, wPid, vDriverVersion, szPname, dwFormats, wChannels, wReserved);
            }
        }
        #endregion

        #region DllImport

        /// <summary>
        /// LoadSoundSettings treats a return of 0 as success and any other value as failure.
        /// </summary>
        [DllImport("SMAUDWD.dll")]
        public static extern int SMSetAudioMixerSettings([In, MarshalAs(UnmanagedType.LPStruct)] SMAUDIOINFO pstAudioInfo, int lReserved);

        /// <summary>
        /// This returns an MMRESULT, where 0 means success. GetDevCapsRecordingDefaultDevice checks
        /// only the return value and never reads the last Win32 error.
        /// </summary>
        [DllImport("winmm.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint waveInGetDevCaps(int hwo, ref WAVEINCAPS pwic, int cbwic);
        #endregion

        #region properties
        /// <summary>
        /// Set's the triggerAtLevelValue value corresponding to the sound quality in percent. 
        /// Should be called when creating (not opening) a new dictation document but after calling InitUserDependant).
        /// </summary>
        public int TriggerAtLevelValue
        {
            // Write-only. The value is stored unchanged, with no percent range check.
            set
            {
                triggerAtLevelValue = value;

            }
        }

        /// <summary>
        /// Returns the doc count value.
        /// </summary>
        public int DocCount
        {
            get
            {
                return this.docCount;
            }
        }

        /// <summary>
        /// Assigning this property changes which document HandleWordCommand formats.
        /// </summary>
        public Document CurrentDictationWordDoc
        {
            get {
                return currentDictationWordDoc;
            }
            set
            {
                currentDictationWordDoc = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.myUser;
            }
        }

        public string ContextName
        {
            get
            {
                return this.MyContext;
            }
        }

        /// <summary>
        /// Sets the level to trigger the warning (Thresholds Window) in percent.
        /// Should be used when creating a new document. Not when opening one. (Not in NewDictationDocument but in CreateNewDictation)
        /// </summary>
        public int ThresholdAudioQuality
        {
            // Forwards to TriggerAtLevelValue, so both properties write the same field.
            set
            {
                TriggerAtLevelValue = value;
            }
        }

        /// <summary>
        /// Get/Set the inter process communication corrupt-value. 
        /// </summary>
        /// <value>nonmeaningful value</value>
        public bool IsCorrupt
        {
            get
            {
                return isCorrupt;
            }
            // After isCorrupt becomes true, every later assignment returns here, so the notify,
            // log and dialog steps run at most once per instance. Assigning false while not
            // corrupt leaves the field false and does nothing else.
            set
            {
                if (isCorrupt)
                {
                    
                    return; // show a message box only once..
                }

           
                isCorrupt = value;

                if (isCorrupt)
                {
                    // Observers are told first, then the caller is logged, then the dialog is
                    // shown.
                    NotifyObserversError();
                    
                    StackTrace t = new StackTrace();
                    // Frame 0 is this setter and frame 1 is the code that assigned the property,
                    // so the log names the method that reported the failure.
                    System.Reflection.MethodBase m = t.GetFrame(1).GetMethod(); // get calling method..
                    string errorDescr = String.Format("There's a problem with Philips Interactive Type : {0} Method : {1}", m.ReflectedType, m.Name);
                    Log.Error(errorDescr); // log it..
                    
                    // The dialog is shown with a null owner and only an OK button.
                    GenericDialog.Show(null, TitleMessageBoxError,
                                                     TitleErrorDialog,
                                                     GenericDialog.GenericDialogButtons.OK,
                                                     MessageBoxIcon.Error, true);
                }



            }
        }

        /// <summary>
        /// Get/Set the inter process communication corrupt-value. No warning will be shown
        /// </summary>
        /// <value>nonmeaningful value</value>
        public bool IsCorruptWithNoWarning
        {
            // This uses the same latch and logging as IsCorrupt but shows no dialog. The two
            // setters share isCorrupt, so if this one sets true first, a later IsCorrupt = true
            // returns early and its dialog never appears.
            set
            {
                if (isCorrupt)
                {

                    return; // show a message box only once..
                }


                isCorrupt = value;

                if (isCorrupt)
                {
                    NotifyObserversError();
                   
                    StackTrace t = new StackTrace();
                    System.Reflection.MethodBase m = t.GetFrame(1).GetMethod(); // get calling method..
                    string errorDescr = String.Format("There's a problem with Philips Interactive Type : {0} Method : {1}", m.ReflectedType, m.Name);
                    Log.Error(errorDescr); // log it..
                   
                }
            }
        }

        /// <summary>
        /// Set's the tempDirectory.
        /// </summary>
        /// <value>possibly value of the temp directory</value>
        public string TempLocation
        {
            // A null value throws ArgumentNullException, and an existing directory is stored as
            // given. For a missing directory the setter falls back to Path.GetTempPath(). For
            // example, a path that does not exist stores the system temp path with no error, and
            // DirectoryNotFoundException is thrown only if that temp path is missing too.
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                if (!Directory.Exists(value))
                {
                    string SystemTempDirectory = System.IO.Path.GetTempPath();
                    if (Directory.Exists(SystemTempDirectory))
                    {
                        tempLocation = SystemTempDirectory;
                    }
                    else
                    {
                        throw new DirectoryNotFoundException();
                    }
                }
                else
                {
                    tempLocation = value;
                }
            }
        }

        #endregion

        #region IPhilipsLayer members
        /// <summary>
        /// sets the User Name that is used for offline mode only
        /// </summary>
        /// <param name="user"></param>
        public void SetUserForOfflineOnly(string user)
        {
            // This switches the instance to offline-only mode for the given user and restarts the
            // offline silence level at 0.
            offlineOnly = true;
            vorLevelOffline = 0;
            myUser = user;
        }

        #endregion

        #region methodes


        /// <summary>
        /// Entry point for recognized speech commands. The grammar selects the handler, and
        /// semanticAttributeValue carries the command id. Every handled branch unboxes with (int),
        /// so a boxed non-int throws InvalidCastException and a null value throws
        /// NullReferenceException. A null grammar reaches the default branch and throws in
        /// StartsWith. A grammar name that matches nothing is ignored after logging.
        /// </summary>
        protected void HandlePhilipsSpeechCommand(string grammar, object semanticAttributeValue)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.HandlePhilipsSpeechCommand(string grammar, object semanticAttributeValue)"));

            switch (grammar)
            {
                case GrammarFormatting: //Formatting
                    // Formatting and editing ids are handled locally on the current dictation
                    // document.
                    HandleWordCommand((int) semanticAttributeValue);
                    break;
                case GrammarCustom: // Custom Actions
                    NotifyObserversCustomCommand((int) semanticAttributeValue);
                    break;
                case GrammarNavigation:
                    NotifyObserversNavigationCommand((int)semanticAttributeValue);
                    break;
                case GrammarRecognition:
                    HandleSwitchingRecognizer((int) semanticAttributeValue);
                    break;
                default: //Standard Text
                    // This is a prefix test, so a name made of GrammarStandardText plus any suffix
                    // also lands here.
                    if (grammar.StartsWith(GrammarStandardText))
                    {
                        NotifyObserversStandardText((int) semanticAttributeValue);
                    }
                    break;
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.HandlePhilipsSpeechCommand(string grammar, object semanticAttributeValue)"));
        }

        /// <summary>
        /// Handles the InteractiveSpeechMagic formatting or editing commands
        /// </summary>
        /// <param name="semanticValue"></param>
        protected void HandleWordCommand(int semanticValue)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.HandleWordCommand(Int32 semanticValue)"));
            // Cases 1, 2 and 4 write the value 9999998 to Bold, Italic and AllCaps. Case 3
            // computes the new underline value itself. Values not listed here change nothing and
            // reach the exit log.
            switch (semanticValue)
            {
                case 1: //Bold
                    this.currentDictationWordDoc.Application.Selection.Font.Bold = 9999998;
                    break;
                case 2: //Italic
                    this.currentDictationWordDoc.Application.Selection.Font.Italic = 9999998;
                    break;
                case 3: //Underline
                    // The current underline is read and flipped between none and single. Any other
                    // style, such as double, counts as not none and becomes none. None becomes
                    // single.
                    this.currentDictationWordDoc.Application.Selection.Font.Underline =
                        (this.currentDictationWordDoc.Application.Selection.Font.Underline !=
                         Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone)
                            ?
                                Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone
                            :
                                Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineSingle;
                    break;
                case 4: //AllCaps
                    this.currentDictationWordDoc.Application.Selection.Font.AllCaps = 9999998;
                    break;
                // Cases 11 and 12 hand the work to the subclass and return at once, so the exit
                // log is skipped for them.
                case 11: //Delete Selection
                    DeleteSelection();
                    return;
                case 12: //Scratch
                    ScratchThat();
                    return;
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.HandleWordCommand(Int32 semanticValue)"));
        }

        /// <summary>
        /// Returns true only when the client query gives at least one entry and the first one is
        /// non-empty. Only element 0 is checked, so a result of {"", "B"} gives false. Exceptions
        /// from the subclass query are logged and become false, and firstAvailableContext stays
        /// null whenever false is returned.
        /// </summary>
        public bool GetFirstAvailableUserContext(string speechUser, out string firstAvailableContext)
        {
            firstAvailableContext = null;
            const string method = "bool AbstractPhilipsLayer.GetFirstAvailableUserContext(string speechUser, out string firstAvailableContext)";

            try
            {
                string[] userContexts = QueryContextsUserClient(speechUser);

                if (userContexts != null && userContexts.Length > 0 && (! string.IsNullOrEmpty(userContexts[0])))
                {
                    firstAvailableContext = userContexts[0];
                    return true;
                }

            }
            catch (Exception ex)
            {
                Log.Error(method, ex);
            }
            return false;
        }

		#endregion


        #region Client specific preferences - sound settings

        /// <summary>
        /// This value is read from and written to the per-user preference store under the section
        /// and key shown. A missing element reads as an empty string.
        /// </summary>
        private static string StickyRecordingDevice
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralRecordingDevice", true);
                string retrievedValue = xml != null ? xml.InnerText : string.Empty;

                Log.Debug(string.Format("Retrieved Recording device value from ADAM: {0}", retrievedValue));
                
                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing Recording device value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralRecordingDevice", value, true);
            }
        }

        /// <summary>
        /// A missing element reads as 0. Non-numeric or empty text makes Convert.ToInt32 throw
        /// FormatException, and nothing in this class catches it, so the exception reaches the
        /// caller of LoadSoundSettings.
        /// </summary>
        private static int StickySilenceDetectionLevel
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralSilenceDetectionLevel", true);
                int retrievedValue = xml != null ? Convert.ToInt32(xml.InnerText) : 0;

                Log.Debug(string.Format("Retrieved VOR level value from ADAM: {0}", retrievedValue));

                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing VOR level value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralSilenceDetectionLevel", value.ToString(), true);
            }
        }

        /// <summary>
        /// Same read and write pattern as StickySilenceDetectionLevel, under its own key. A missing
        /// element reads as 0.
        /// </summary>
        private static int StickyInVolumeChannel
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralInVolumeChannel", true);
                int retrievedValue = xml != null ? Convert.ToInt32(xml.InnerText) : 0;

                Log.Debug(string.Format("Retrieved In Volume Channel value from ADAM: {0}", retrievedValue));

                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing In Volume Channel value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralInVolumeChannel", value.ToString(), true);
            }
        }

        /// <summary>
        /// Same pattern as the other sticky levels, under its own key. A missing element reads as
        /// 0.
        /// </summary>
        private static int StickyInVolumeMaster
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralInVolumeMaster", true);
                int retrievedValue = xml != null ? Convert.ToInt32(xml.InnerText) : 0;

                Log.Debug(string.Format("Retrieved In Volume Master value from ADAM: {0}", retrievedValue));

                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing In Volume Master value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralInVolumeMaster", value.ToString(), true);
            }
        }

        /// <summary>
        /// Same pattern as the other sticky levels, under its own key. A missing element reads as
        /// 0.
        /// </summary>
        private static int StickyOutVolumeChannel
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralOutVolumeChannel", true);
                int retrievedValue = xml != null ? Convert.ToInt32(xml.InnerText) : 0;

                Log.Debug(string.Format("Retrieved Out Volume Channel value from ADAM: {0}", retrievedValue));

                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing Out Volume Channel value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralOutVolumeChannel", value.ToString(), true);
            }
        }

        /// <summary>
        /// Same pattern as the other sticky levels, under its own key. A missing element reads as
        /// 0.
        /// </summary>
        private static int StickyOutVolumeMaster
        {
            get
            {
                XmlElement xml = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralOutVolumeMaster", true);
                int retrievedValue = xml != null ? Convert.ToInt32(xml.InnerText) : 0;

                Log.Debug(string.Format("Retrieved Out Volume Master value from ADAM: {0}", retrievedValue));

                return retrievedValue;
            }
            set
            {
                Log.Debug(string.Format("Storing Out Volume Master value in ADAM: {0}", value));
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "SpeechGeneralOutVolumeMaster", value.ToString(), true);
            }
        }

        /// <summary>
        /// Stores the five levels together with the name of wave-in device 0, so LoadSoundSettings
        /// can later tell whether they belong to the device now present. If the device query fails,
        /// nothing is written and earlier stored values stay as they were. The parameters come in
        /// the same order as those of LoadSoundSettings.
        /// </summary>
        public void SaveSoundSettings( int silenceDetectionLevel, int outVolumeMaster, int outVolumeChannel, int inVolumeChannel, int inVolumeMaster )
        {
            AbstractPhilipsLayer.WAVEINCAPS wOut;
            bool success = GetDevCapsRecordingDefaultDevice(out wOut);
            if (!success)
            {
                Log.Error("Cannot save the settings in ADAM since retrieving the default recording device failed");
                return;
            }


            string deviceName = wOut.szPname;
            
            Log.Debug(string.Format("Save the settings in ADAM for default recording device {0}", deviceName));
            
            // LoadSoundSettings compares the current device name against the name stored here.
            AbstractPhilipsLayer.StickyRecordingDevice = deviceName;
            AbstractPhilipsLayer.StickyInVolumeChannel = inVolumeChannel;
            AbstractPhilipsLayer.StickyInVolumeMaster = inVolumeMaster;
            AbstractPhilipsLayer.StickyOutVolumeChannel = outVolumeChannel;
            AbstractPhilipsLayer.StickyOutVolumeMaster = outVolumeMaster;
            AbstractPhilipsLayer.StickySilenceDetectionLevel = silenceDetectionLevel;
        }

        /// <summary>
        /// Returns true only when three things hold: device 0 is found, its name equals the stored
        /// name (ordinal, case-sensitive), and the native mixer accepts the stored volumes. For
        /// example, with "Mic A" stored and "Mic A" present, the mixer is called. With "Mic B"
        /// present, the method returns false with all outputs 0 and makes no mixer call. Every
        /// false path leaves all five outputs at 0.
        /// </summary>
        public bool LoadSoundSettings( out int silenceDetectionLevel, out int outVolumeMaster, out int outVolumeChannel, out int inVolumeChannel, out int inVolumeMaster )
        {
            // Default values - if Set as sticky or !=0 failed
            silenceDetectionLevel = 0;
            outVolumeMaster = 0;
            outVolumeChannel = 0;
            inVolumeChannel = 0;
            inVolumeMaster = 0;

            AbstractPhilipsLayer.WAVEINCAPS wOut;
            bool success = GetDevCapsRecordingDefaultDevice(out wOut);
            if (!success)
            {
                Log.Error("Cannot Load the settings in ADAM since retrieving the default recording device failed");
                return false;
            }


            string deviceName = wOut.szPname;

            Log.Debug(string.Format("Load the settings in ADAM for default recording device {0}", deviceName));


            string stickyDevice = AbstractPhilipsLayer.StickyRecordingDevice;

            if (deviceName.Equals(stickyDevice))
            {
                int result;

                SMAUDIOINFO stAudio = new SMAUDIOINFO();
                // Each chained assignment reads the stored value once and writes it both to the
                // mixer struct and to the matching out parameter.
                stAudio.dwOutVolumeMaster = outVolumeMaster = AbstractPhilipsLayer.StickyOutVolumeMaster;
                stAudio.dwOutVolumeChannel = outVolumeChannel = AbstractPhilipsLayer.StickyOutVolumeChannel;
                stAudio.dwInVolumeChannel = inVolumeChannel = AbstractPhilipsLayer.StickyInVolumeChannel;
                stAudio.dwInVolumeMaster = inVolumeMaster = AbstractPhilipsLayer.StickyInVolumeMaster;
                // These two fields are set to the same fixed values on every call and are not
                // taken from storage.
                stAudio.dwMicPlacement = 100;
                stAudio.dwVersion = 0x2;

                // The silence level goes only to the caller. dwSilenceDetectionLevel in the struct
                // stays 0 when it is sent to the mixer.
                silenceDetectionLevel = AbstractPhilipsLayer.StickySilenceDetectionLevel;
                
                result = AbstractPhilipsLayer.SMSetAudioMixerSettings(stAudio, 0);
                // A nonzero result means the mixer rejected the settings. The outputs filled above
                // are reset to 0, so false never comes with partly filled values.
                if (result != 0)
                {
                    silenceDetectionLevel = 0;
                    outVolumeMaster = 0;
                    outVolumeChannel = 0;
                    inVolumeChannel = 0;
                    inVolumeMaster = 0;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region ISubject

        /// <summary>
        /// Duplicates are ignored through Contains, which uses Equals, so each registered observer
        /// gets one call per event.
        /// </summary>
        public void RegisterObserver(IObserver observer)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.RegisterObserver(IObserver observer)"));
            if (!observers.Contains(observer))
                observers.Add(observer);
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.RegisterObserver(IObserver observer)"));
        }

        /// <summary>
        /// Removing an observer that is not registered does nothing.
        /// </summary>
        public void UnregisterObserver(IObserver observer)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.UnregisterObserver(IObserver observer)"));
            if (observers.Contains(observer))
                observers.Remove(observer);
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.UnregisterObserver(IObserver observer)"));
        }

        /// <summary>
        /// Both corrupt setters call this. The ArrayList is iterated directly, so an observer that
        /// registers or unregisters inside its callback makes the enumerator throw
        /// InvalidOperationException. An exception from one observer also stops the remaining ones
        /// from being notified. The same holds for every notify method below.
        /// </summary>
        public void NotifyObserversError()
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversError()"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverError();
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversError()"));
        }

        /// <summary>
        /// HandlePhilipsSpeechCommand calls this for standard-text grammars and passes the command
        /// id on unchanged.
        /// </summary>
        public void NotifyObserversStandardText(int semanticValue)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversStandardText(int semanticValue)"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverStandardText(semanticValue);
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversStandardText(int semanticValue)"));
        }

        /// <summary>
        /// HandlePhilipsSpeechCommand calls this for GrammarCustom and passes the id on unchanged.
        /// </summary>
        public void NotifyObserversCustomCommand(int id)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversCustomCommand(int id)"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverCustomCommand(id);
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversCustomCommand(int id)"));
        }

        /// <summary>
        /// The new state string is passed to every observer as given.
        /// </summary>
        public void NotifyObserversStateChanged(string newState)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversStateChanged(string newState)"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverStateChanged(newState);
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversStateChanged(string newState)"));
        }

        /// <summary>
        /// While audioWizardHandling is true, this method only logs its entry and exit.
        /// </summary>
        public void NotifyObserversBadQuality()
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversBadQuality()"));
            if (!audioWizardHandling)
            {
                foreach (IObserver observer in observers)
                {
                    observer.UpdateObserverBadQuality();
                }
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversBadQuality()"));
        }

        /// <summary>
        /// The abstract SilenceDetectionLevel is read once per observer, so each observer receives
        /// the subclass's value at the moment it is called.
        /// </summary>
        public void NotifyObserversAudioWizardResults()
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversAudioWizardResults()"));

            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverAudioWizardResults(SilenceDetectionLevel);
            }

            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversAudioWizardResults()"));
        }

        public void NotifyObserversAudioWizardFailed()
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversAudioWizardFailed()"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverAudioWizardFailed();
            }
            Log.Debug(string.Format("Exiting method {0}",
                "AbstractPhilipsLayer.NotifyObserversAudioWizardFailed()"));
        }

        /// <summary>
        /// Only observers that also implement IAudioObserver receive control-device events. Plain
        /// IObserver instances are skipped.
        /// </summary>
        public void NotifyObserversAudioControlDevice(string controlDeviceEvent)
        {
            Log.Debug(string.Format("Entering method {0}",
                              "AbstractPhilipsLayer.NotifyObserversAudioControlDevice(string controlDeviceEvent)"));
            foreach (IObserver observer in observers)
            {
                if (observer is IAudioObserver)
                {
                    ((IAudioObserver)observer).UpdateObserverAudioControlDevice(controlDeviceEvent);
                }
            }
            Log.Debug(string.Format("Exiting method {0}",
                              "AbstractPhilipsLayer.NotifyObserversAudioControlDevice(string controlDeviceEvent)"));
        }

        public void NotifyObserversRecognitionModeChanged()
        {
            Log.Debug(string.Format("Entering method {0}",
                              "AbstractPhilipsLayer.NotifyObserversRecognitionModeChanged()"));
            foreach (IObserver observer in observers)
            {
                observer.UpdateObserverRecognitionModeChanged();
            }
            Log.Debug(string.Format("Exiting method {0}",
                              "AbstractPhilipsLayer.NotifyObserversRecognitionModeChanged()"));
        }
         /// <summary>
         /// Ids 0 and 1 are handled inside the layer as "previous" and "next" and never reach the
         /// observers. Every other id, including negatives, goes to all observers; for example, id
         /// 2 is passed to each one. The finally block keeps the exit log on the early returns.
         /// </summary>
         public void NotifyObserversNavigationCommand(int id)
        {
            Log.Debug(string.Format("Entering method {0}",
                "AbstractPhilipsLayer.NotifyObserversNavigationCommand(int id)"));

            try
            {
                if (id == 0)
                {
                    HandleNavigation("previous");
                    return;
                }
                if (id == 1)
                {
                    HandleNavigation("next");
                    return;
                }

                foreach (IObserver observer in observers)
                {
                    observer.UpdateObserverNavigationCommand(id);
                }

            }
            finally
            {
                Log.Debug(string.Format("Exiting method {0}",
                    "AbstractPhilipsLayer.NotifyObserversNavigationCommand(int id)"));
            }
        }
        #endregion



	    #region Philips related

        /// <summary>
        /// Get the Enviromentvariable System variable for Philips. Environment.GetEnvironmentVariable()
        /// </summary>
        /// <returns>
        /// </returns>
        protected string GetSpeechMagicSystemRoot()
        {
            // Returns the SMSYSTEMROOT environment variable. If the variable is unset, the result
            // is null, because GetEnvironmentVariable returns null and overwrites the initial
            // string.Empty. string.Empty is returned only when the lookup throws.
            string systemRoot = string.Empty;
            try
            {
                systemRoot = Environment.GetEnvironmentVariable("SMSYSTEMROOT");                
            }
            catch (Exception ex)
            {
                Log.Error("PhilipsSpeechFactory51.GetSpeechMagicServerName: ", ex);
            }
            return systemRoot;
        }

        /// <summary>
        /// Retrieves the capabilities of the default recording device.
        /// </summary>
        public static bool GetDevCapsRecordingDefaultDevice(out AbstractPhilipsLayer.WAVEINCAPS waveInCaps)
        {
            waveInCaps = new WAVEINCAPS();
            // This always queries device id 0. Any nonzero MMRESULT, such as when no input device
            // exists, gives false, and callers then must not rely on the struct's contents.
            uint error = AbstractPhilipsLayer.waveInGetDevCaps(0, ref waveInCaps, Marshal.SizeOf(typeof(WAVEINCAPS)));
            if (error != 0)
            {
                Log.Error("Could not retrieve the default Wave In Device");
                return false;
            }
            else
            {
                Log.Debug("Default Wave In Device retrieved");
                return true;
            }
        }
        #endregion

       
    }
}
