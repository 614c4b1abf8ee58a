/*
 * Wraps a speech recognition engine behind one lazily created, lock-guarded singleton, and runs in
 * a dummy mode when the matching engine version is missing. The call order is InitUserIndependent
 * (session, editor, dictation recognizer, audio device), then SetUserResolution and
 * InitUserDependent (user, context and grammars), then the New/Open/Save/Close document calls
 * around Record, Stop, Play and winding. Profile synchronization builds a fresh sync client and
 * server on each use, and offline jobs go through the SmApi61 P/Invoke layer on a handle attached
 * on first use. The shared IsCorrupt flag makes most later operations return false once any engine
 * step has failed. Dispose tears down in order: documents, recognizers, session, then sync
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ZenlaDex.Framework;
using Microsoft.Office.Interop.Word;
using Philips.PSP.SmIa;
using Philips.PSP.SmIaCore;
using Philips.PSP.SmIaDataSynchronization;
using Philips.PSP.SmIaDiskCacheManager;
using Philips.PSP.SmIaDocumentConverter;
using Philips.PSP.SmIaOnlineSyncClient;
using Philips.PSP.SmIaOnlineSyncServer;
using IOnlineSyncServer=Philips.PSP.SmIaOnlineSyncServer.IOnlineSyncServer;
using Resolution=Philips.PSP.SmIa.Resolution;
using SMAUDIOLib;
using SMXAUDWIZLib;
// The SmApi P/Invokes (062) under the name this layer uses.
using SmApi61 = Interactive.SmApi7;

namespace Interactive
{
    /// <summary>
    /// Singleton adapter over the speech engine session, recognizers, documents, audio device and
    /// profile sync. Most public operations return false rather than throw once IsCorrupt is set or
    /// when versionIA is InteractiveVersion.IaNone, so callers must check the bool
    /// result.
    /// </summary>
    public sealed class PhilipsSpeechFactory61 : AbstractPhilipsLayer, IDisposable
    {
        /// <summary>
        /// Poll interval in milliseconds for the wait loops in the recognizer close methods, in
        /// Stop and in the recognizer switch. Because it is a public const, other assemblies
        /// compile its value into their own code.
        /// </summary>
        public const int PollingIntervalMs = 150;
        /// <summary>
        /// Together with the next constant, a wizard result that audioWizard_AudioWizardComplete
        /// accepts like SmXaudWizardErrorSuccessful, so the wizard's sound settings are still
        /// saved.
        /// </summary>
        private const int AudioWizardPlaybackVolumeInvalid = -2147211259;
        private const int AudioWizardCaptureVolumeInvalid = -2147211253;
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof (PhilipsSpeechFactory61));
        /// <summary>
        /// Lock object for creating and reading the singleton in Instance and HasInstance.
        /// </summary>
        private static readonly object Padlock = new object();
        /// <summary>
        /// The single adapter. Dispose sets it back to null, so the next Instance access builds a
        /// new object and checks the installed engine version again.
        /// </summary>
        private static PhilipsSpeechFactory61 instance;
        /// <summary>
        /// Built on the first StartAudioWizard call, which also hooks its completion event at that
        /// point, so the handler is subscribed once. RecordingDevice returns an empty string while
        /// this is null. Dispose releases it.
        /// </summary>
        private SmAudioWizardClass audioWizard;
        /// <summary>
        /// Audio device object created by InitUserIndependent. SetLedState, ActivateControlDevice
        /// and DeactivateControlDevice use it with no null check, so calling them earlier throws
        /// NullReferenceException.
        /// </summary>
        private SmAudioClass smAudio;
        /// <summary>
        /// Set at the end of Dispose so that the finalizer does not run the teardown a second time.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Gets the instance of the PhilipsSpeechFactory
        /// </summary>
        /// <value>The instance.</value>
        public static PhilipsSpeechFactory61 Instance
        {
            get
            {
                lock (Padlock)
                {
                    // The null-coalescing assignment runs inside the lock, so two threads asking
                    // for the first time both get the same object.
                    return instance ?? (instance = new PhilipsSpeechFactory61());
                }
            }
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        /// <summary>
        /// True while an instance exists (made by Instance, cleared by Dispose).
        /// </summary>
        public static bool HasInstance
        {
            // Lets callers test for an adapter without creating one, which reading Instance would
            // do.
            get { lock (Padlock) { return instance != null; } }
        }

        /// <summary>
        /// Works with the Interactive engine only when SpeechMagic 6.1 is installed; otherwise as the
        /// dummy version, which touches no engine object.
        /// </summary>
        private PhilipsSpeechFactory61()
        {
            // Decided once per instance because the field is readonly. Any installed version other
            // than 6.1 gives IaNone, which turns IsIdle on and makes the engine-facing methods
            // skip their work.
            versionIA = CheckInteractive.VersionSpeechInstalled() == InteractiveVersion.IaSpeech61
                            ? InteractiveVersion.IaSpeech61
                            : InteractiveVersion.IaNone;
            observers = new ArrayList();
        }

        /// <summary>
        /// True for the dummy version: no Interactive engine is installed.
        /// </summary>
        public override bool IsIdle
        {
            get { return versionIA == InteractiveVersion.IaNone; }
        }

        /// <summary>
        /// Opens the user-independent part of the engine: the Interactive session with its editor and dictation recognizer, and
        /// the SpeechMagic recorder with the microphone's control device.
        /// </summary>
        public override bool InitUserIndependent()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.InitUserIndependent()"));
            try
            {
                // In dummy mode there is nothing to open, and returning true lets startup go on as
                // if it had succeeded.
                if (versionIA == InteractiveVersion.IaNone)
                {
                    return true;
                }
                // The editor and dictation recognizer are created only together with the session,
                // so a second call after success creates nothing new. CreateComponent takes the
                // interface GUID by reference, which is why each GUID is first put into a local.
                if (session == null)
                {
                    session = new SessionClass();
                    var guidEditor = typeof(Philips.PSP.SmIa.Editor.IEditor).GUID;
                    editor = (Philips.PSP.SmIa.Editor.IEditor)session.CreateComponent(ref guidEditor);
                    var guidDictationRecognizer = typeof(IDictationRecognizer).GUID;
                    dictationRecognizer = (DictationRecognizer)session.CreateComponent(ref guidDictationRecognizer);
                }
                // Creating the audio object only once also keeps the ControlDevice handler from
                // being subscribed twice.
                if (smAudio == null)
                {
                    smAudio = new SmAudioClass();
                    smAudio.ControlDevice += smAudio_ControlDevice;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any COM failure here marks the adapter corrupt, and from then on the guarded
                // methods return false without touching the engine.
                Log.Error("PhilipsSpeechFactory61.InitUserIndependent()", e);
                IsCorrupt = true;
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.InitUserIndependent()"));
            }
        }

        /// <summary>
        /// Starts the SpeechMagic audio wizard on all its pages; its result comes back in
        /// audioWizard_AudioWizardComplete.
        /// </summary>
        public override void StartAudioWizard()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.StartAudioWizard()"));
            try
            {
                if (audioWizard == null)
                {
                    audioWizard = new SmAudioWizardClass();
                    audioWizard.AudioWizardComplete += audioWizard_AudioWizardComplete;
                }
                // While this flag is true, RetrieveSoundVolume returns 0 instead of reading the
                // session's signal level. The completion handler clears it again.
                audioWizardHandling = true;
                audioWizard.StartAudioWizard(SmXAudioWizardPages.smxaudwdAll);
                // ShowDialog runs a modal message loop, so this call does not return until
                // audioWizard_AudioWizardComplete closes the form. The wizard's completion event
                // arrives while that loop is running.
                ShowTransparentForm();
            }
            catch (Exception e)
            {
                Log.Error("PhilipsSpeechFactory61.StartAudioWizard()", e);
                // If the wizard cannot be created or started, the flag is cleared again and
                // observers hear of the failure at once, because no completion event will follow.
                audioWizardHandling = false;
                NotifyObserversAudioWizardFailed();
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.StartAudioWizard()"));
            }
        }

        /// <summary>
        /// Disposes the current singleton if there is one. Dispose itself clears instance, so a
        /// later Instance call builds a new adapter.
        /// </summary>
        public override void DisposeInstance()
        {
            if (instance != null)
            {
                instance.Dispose();
            }
        }

        /// <summary>
        /// Set only by SetUserResolution. InitUserDependent, the sync calls and SubmitOfflineJob
        /// copy it into the input channel they describe.
        /// </summary>
        private Resolution myResolution;
        /// <summary>
        /// The context's language as read from the local disk cache in InitUserDependent. Its
        /// numeric value selects grammar files, and the spelling recognizer, phonetic transcription
        /// and GetCurrentActiveInteractiveLanguageId also use it.
        /// </summary>
        private LanguageId myLanguageId;
        /// <summary>
        /// Both grammar lists are stored only after a successful InitUserDependent and are reused
        /// by ReInitUserDependent. Every failure path resets them to empty lists.
        /// </summary>
        private List<string> basicGrammars;
        private List<string> standardTextGrammars;
        /// <summary>
        /// Cache of the user's server-side contexts, filled by SyncUser. Once it is set,
        /// QueryContextsUserServer returns it no matter which user is asked for.
        /// </summary>
        private string[] contextsServer;
        /// <summary>
        /// Cache of the contexts found through the SmApi61 enumeration. It is filled only when at
        /// least one context was found.
        /// </summary>
        private string[] contextsOffline;

        private readonly InteractiveVersion versionIA;
        /// <summary>
        /// Static count of signal-quality warnings. Record resets it, and
        /// PhilipsSpeechFactoryOnWarning resets it after notifying observers.
        /// </summary>
        private static int Treshold;
        /// <summary>
        /// Handle from SMAttach. Zero means not attached. The offline job and context methods
        /// attach on first use, and SmDetach sets it back to zero.
        /// </summary>
        private int hSpeechMagic;

        /// <summary>
        /// The recognizer last made active on the session. It keeps its default enum value until
        /// InitUserDependent sets DictationRecognizer, and SetLedState tests for that default.
        /// </summary>
        private TypeActiveRecognizer typeActiveRecognizer;
        private ISession session;
        private Philips.PSP.SmIa.Editor.IEditor editor;
        private DictationRecognizer dictationRecognizer;
        private SpellingRecognizer spellingRecognizer;
        /// <summary>
        /// The text document and the interactive document wrapping it are created as a pair by
        /// NewDictationDocument and released as a pair by CloseDictationDocument. The two standard
        /// report fields below follow the same pattern.
        /// </summary>
        private Philips.PSP.SmIa.Editor.TextInterface.ITextDocument textDocumentDictation;
        private Philips.PSP.SmIa.IStandardDocument interactiveDocumentDictation;
        private Philips.PSP.SmIa.Editor.TextInterface.ITextDocument textDocumentStandardReport;
        private Philips.PSP.SmIa.IStandardDocument interactiveDocumentStandardReport;
        /// <summary>
        /// The sync client and server are replaced on every InitSynchronization call and released
        /// by UninitSynchronization or Dispose.
        /// </summary>
        private OnlineSyncClient onlineSyncClient;
        private OnlineSyncServer onlineSyncServer;
        /// <summary>
        /// Grammar paths whose language digits match myLanguageId. InitSpellingRecognizer reads
        /// them later to choose its single grammar.
        /// </summary>
        private ArrayList relevantGrammars;
        /// <summary>
        /// Passed by reference to the dictation recognizer's Open2 and kept, because
        /// InitSpellingRecognizer passes the same channel to the spelling recognizer.
        /// </summary>
        private SInputChannel myInputChannel;
        /// <summary>
        /// Names of active standard-text grammars that are longer than the bare prefix, collected
        /// at InitUserDependent. ActivateDepartmentGrammarFile checks it for the requested
        /// department grammar.
        /// </summary>
        private ArrayList languageSpecificStandardTextGrammarList;
        /// <summary>
        /// Temporary identifier of the current dictation document with its braces and dashes
        /// removed. TempDocumentName exposes it.
        /// </summary>
        private string iaDictationDocumentName;
        private string iaStandardReportDocumentName;
        private System.Windows.Forms.Form transparentForm;
        /// <summary>
        /// The recognizer type that HandleSwitchingRecognizer hands to the SwitchToRecognizerThread
        /// worker thread.
        /// </summary>
        private TypeActiveRecognizer switchToRecognizerType;

        private void ShowTransparentForm()
        {
            // A one-pixel borderless form at the screen origin. Its transparency key equals its
            // back colour, so nothing of it is visible, and it stays out of the taskbar. Its only
            // job is to host the modal loop while the wizard runs.
            transparentForm = new System.Windows.Forms.Form();
            transparentForm.Size = new System.Drawing.Size(1, 1);
            transparentForm.Location = new System.Drawing.Point(0, 0);
            transparentForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            transparentForm.ControlBox = false;
            transparentForm.TransparencyKey = transparentForm.BackColor;
            transparentForm.Opacity = 1d;
            transparentForm.ShowInTaskbar = false;
            // Blocks here until audioWizard_AudioWizardComplete calls Close.
            transparentForm.ShowDialog();
            // Disposed once its modal loop has ended: under Mono a modal form disposed inside its own loop ends that loop
            // with a quit message, which a dialog opened meanwhile (the report options of the resumed report) takes.
            transparentForm.Dispose();
        }

        ~PhilipsSpeechFactory61()
        {
            // Dispose does not suppress finalization, so this runs even after an explicit Dispose.
            // The isDisposed check stops a second teardown.
            if (!isDisposed)
            {
                Dispose();
            }
        }

        public override string TempDocumentName
        {
            // Null until the first successful NewDictationDocument. Afterwards it keeps the last
            // name even when the document has been closed.
            get { return iaDictationDocumentName; }
        }

        private void PhilipsSpeechFactoryOnNonVocalCommand(int commandIdentifier)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactoryOnNonVocalCommand(int commandIdentifier)"));
            try
            {
                // Sends a queued non-vocal command to HandlePhilipsSpeechCommand under the bare
                // standard-text grammar name, with the integer identifier as its semantic value.
                HandlePhilipsSpeechCommand("Impax_StandardText", commandIdentifier);
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactoryOnNonVocalCommand(int commandIdentifier)"));
            }
        }

        /// <summary>
        /// Initializes the user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="context">The context.</param>
        /// <param name="basicGrammars">The basic grammars.</param>
        /// <param name="standardTextGrammars">Paths to the grammars</param>
        /// <returns></returns>
        public override bool InitUserDependent(string user, string context, List<string> basicGrammars, List<string> standardTextGrammars)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod());
            // Only basicGrammars gets a null check. A null standardTextGrammars throws
            // NullReferenceException in the second loop below.
            if (basicGrammars == null)
            {
                throw new ArgumentNullException("basicGrammars");
            }
            // Every grammar path has to exist before any engine work starts. The first missing
            // file throws FileNotFoundException, and this happens even in dummy mode because these
            // checks run before the version test.
            foreach (var grammar in basicGrammars)
            {
                if (!File.Exists(grammar))
                {
                    Log.Error(string.Format("Method '{0}' basic grammar file could not be located.",
                                            MethodInfo.GetCurrentMethod().Name));
                    throw new FileNotFoundException();
                }
            }
            foreach (var grammar in standardTextGrammars)
            {
                if (!File.Exists(grammar))
                {
                    Log.Error(string.Format("Method '{0}' standard text grammar file could not be located.",
                                            MethodInfo.GetCurrentMethod().Name));
                    throw new FileNotFoundException();
                }
            }

            // A corrupt adapter or the dummy version skips everything and ends at the final return
            // false. Note that InitUserIndependent returns true in dummy mode while this method
            // returns false.
            if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
            {

                DiskCacheManager dataQuery2 = null;
                try
                {
                    // A local cache manager used only for these queries. It is released in the
                    // catch on failure and in the finally otherwise.
                    dataQuery2 = new DiskCacheManagerClass();
                    myLanguageId = dataQuery2.QueryConTextLanguage(context);
                    // The language's numeric value as text is what the file-name match below
                    // compares against.
                    int languageNUmber = Convert.ToInt32(myLanguageId);
                    var inputChannelsOriginal = dataQuery2.QueryInputChannels(user, myLanguageId);
                    // The channel check applies only when the user already has input channels for
                    // this language. In that case the broadband microphone channel at myResolution
                    // has to be among them (ArrayList.Contains uses Equals), or the method returns
                    // false. That return neither marks the adapter corrupt nor stores the user,
                    // and the finally still releases the cache manager.
                    if (inputChannelsOriginal != null && inputChannelsOriginal.Length > 0)
                    {
                        var inputChannels = new ArrayList(inputChannelsOriginal);
                        var myInputChannelLocal = new SInputChannel
                                                       {
                                                           bw = Bandwidth.BROAD,
                                                           type = InputChannelId.MICROPHONE,
                                                           res = myResolution
                                                       };
                        if (!inputChannels.Contains(myInputChannelLocal))
                            return false;
                    }

                    // Keeps a grammar when the characters right after the last "grammar" in its
                    // path equal the language number. For language 9, the path ...grammar9R.sgf
                    // gives the one-character substring "9" and is kept. For language 12, two
                    // characters are compared. A path too short for the substring throws, and that
                    // path is logged and skipped.
                    ArrayList allGrammars = new ArrayList(basicGrammars);
                    allGrammars.AddRange(standardTextGrammars);
                    relevantGrammars = new ArrayList();
                    foreach (string gram in allGrammars)
                    {
                        try
                        {
                            string curLangNr =
                                gram.Substring(gram.LastIndexOf("grammar") + "grammar".Length,
                                               languageNUmber.ToString().Length);
                            if (0 == curLangNr.CompareTo(languageNUmber.ToString()))
                            {
                                relevantGrammars.Add(gram);
                            }
                        }
                        catch (Exception grammarException)
                        {
                            Log.Error("PhilipsSpeechFactory61.InitUserDependent(string user, string context, String[] basicGrammars)", grammarException);
                        }
                    }

                    string[] allowedGrammars;
                    // With no matching grammar, an empty array is passed so the recognizer opens
                    // without extra grammars.
                    if (relevantGrammars.Count > 0)
                    {
                        allowedGrammars = (string[])relevantGrammars.ToArray(typeof(string));
                    }
                    else
                    {
                        allowedGrammars = new string[0];
                    }

                    // Broadband microphone at the stored resolution. It is kept in a field because
                    // InitSpellingRecognizer opens the spelling recognizer on the same channel.
                    myInputChannel = new SInputChannel
                                         {
                                             bw = Bandwidth.BROAD,
                                             res = myResolution,
                                             type = InputChannelId.MICROPHONE
                                         };
                    // Open2 reports per-grammar load problems as returned error records rather
                    // than exceptions. They are only logged, and initialization carries on with
                    // whatever grammars did load.
                    SGrammarErrorInfo[] errorsRecOpen = dictationRecognizer.Open2(user, ref myInputChannel, myLanguageId, context, ref allowedGrammars);
                    if (errorsRecOpen != null)
                    {
                        foreach (SGrammarErrorInfo errorInfo in errorsRecOpen)
                        {
                            Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, "Failed grammar file: " + errorInfo.grammarFile + ". Error: " + errorInfo.errorMessage));
                        }
                    }
                    // Reads which grammars are active now that the recognizer is open with the
                    // allowed files.
                    String[] activeGrammars = dictationRecognizer.GrammarContainer.GetGrammars(GrammarQueryType.ACTIVE);

                    if (languageSpecificStandardTextGrammarList != null)
                    {
                        languageSpecificStandardTextGrammarList.Clear();
                    }
                    // The old list is emptied and then replaced, so each initialization starts
                    // from a fresh list.
                    languageSpecificStandardTextGrammarList = new ArrayList();
                    if (activeGrammars != null)
                    {
                        foreach (string grammarEntry in activeGrammars)
                        {
                            // Only names strictly longer than the standard-text prefix count, so
                            // the bare generic grammar stays out of the list and stays active.
                            if (grammarEntry.StartsWith("Impax_StandardText") && grammarEntry.Length > "Impax_StandardText".Length)
                            {
                                languageSpecificStandardTextGrammarList.Add(grammarEntry);      // Collect all language-specific standard text grammars
                            }
                        }
                    }

                    SGrammarErrorInfo[] activateStandardTextGrammarsError = null;
                    // Deactivates every language-specific standard-text grammar right after
                    // opening. ActivateDepartmentGrammarFile later turns on the one needed.
                    String[] gramNames = (string[])languageSpecificStandardTextGrammarList.ToArray(typeof(string));
                    if (gramNames != null)
                    {
                        activateStandardTextGrammarsError = dictationRecognizer.GrammarContainer.ActivateGrammars(false, ref gramNames);
                    }
                    if (activateStandardTextGrammarsError != null)
                    {
                        foreach (SGrammarErrorInfo errorInfo in activateStandardTextGrammarsError)
                        {
                            Log.Error("" + string.Format("{0}: Could not deactivate {1}, {2}", "PhilipsSpeechFactory61.InitUserDependent(string user, string context, String[] basicGrammars)", errorInfo.grammarName, errorInfo.errorMessage));
                        }
                    }
                }
                catch (Exception e)
                {
                    // ReleaseComObject returns the remaining count, so looping until zero drops
                    // every runtime reference to the cache manager. On failure this happens here;
                    // otherwise the finally block does it.
                    if (dataQuery2 != null)
                    {
                        do
                        { }
                        while (Marshal.ReleaseComObject(dataQuery2) > 0);
                        dataQuery2 = null;
                    }
                    Log.Error(string.Format("Method '{0}', exception: {1}", MethodInfo.GetCurrentMethod().Name, e));
                    // The failure path forgets user, context and grammar lists so that
                    // ReInitUserDependent cannot reuse a half-initialized setup.
                    IsCorrupt = true;
                    myUser = null;
                    MyContext = null;
                    this.basicGrammars = new List<string>();
                    this.standardTextGrammars = new List<string>();
                    return false;
                }
                finally
                {
                    if (dataQuery2 != null)
                    {
                        while (Marshal.ReleaseComObject(dataQuery2) > 0) ;
                    }
                }
                // Leaving offline-only mode sends SilenceDetectionLevel reads and writes to the
                // session's VOR level from now on.
                offlineOnly = false;
                // These values are stored only once the recognizer has opened. ReInitUserDependent
                // depends on them.
                myUser = user;
                MyContext = context;
                this.basicGrammars = basicGrammars;
                this.standardTextGrammars = standardTextGrammars;

                try
                {
                    // The newly opened recognizer becomes the session's active one. If that fails,
                    // the adapter turns corrupt but keeps the stored user and grammars.
                    session.ActiveRecognizer = dictationRecognizer;
                    typeActiveRecognizer = TypeActiveRecognizer.DictationRecognizer;
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to SetActiveRecognizer. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    IsCorrupt = true;
                    return false;
                }

                Log.Debug(string.Format("Exiting {0}",
                                        "PhilipsSpeechFactory61.InitUserDependent(string user, string context, String[] basicGrammars)"));
                return true;
            }
            Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
            return false;
        }

        /// <summary>
        /// Enables one department-specific standard text grammar for the dictation recognizer, and disables all other department-specific standard text grammars,
        /// as stated by Philips CR IMIPIMPLAY-1010.
        /// Activating one specific does NOT deactivate all other grammars that are loaded into the dictation recognizer but not part of the standard text grammars
        /// as defined by naming convention (format 'Impax_StandardText<Root><LanguageId><DepartmentCode>')
        /// </summary>
        /// <param name="departmentCode"></param>
        /// <returns>true on success, otherwise false</returns>
        public override bool ActivateDepartmentGrammarFile(string departmentCode)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.ActivateDepartmentGrammarFile(string departmentCode)"));
            // Grammar changes are made only while the session is idle (NoDictation). In any other
            // state the method returns false and changes nothing.
            if (IsCorrupt || session.State != SessionState.NoDictation)
            {
                return false;
            }

            try
            {
                String grammarForNoDepartment = string.Empty;
                bool grammarForNoDepartmentExists = false;
                bool grammarForRequestedDepartmentExists = false;
                List<string> standardTextGrammarList = new List<string>();      // Contains every standard text grammar (generic and specific)

                // Uses the loaded grammars rather than only the active ones, so that every
                // standard-text grammar is switched off below, active or not.
                String[] activeGrammars = dictationRecognizer.GrammarContainer.GetGrammars(GrammarQueryType.LOADED);
                if (activeGrammars != null)
                {
                    foreach (string grammarEntry in activeGrammars)
                    {
                        // Sorts each standard-text grammar: the one exactly as long as the prefix
                        // is the generic one, and the one equal to the prefix plus an underscore
                        // and departmentCode is the requested one. For department code D1, the
                        // name ending in _D1 matches.
                        if (grammarEntry.StartsWith("Impax_StandardText"))
                        {
                            standardTextGrammarList.Add(grammarEntry);      // Collect all standard text grammars

                            if (grammarEntry.Length == "Impax_StandardText".Length)
                            {
                                grammarForNoDepartment = grammarEntry;
                                grammarForNoDepartmentExists = true;
                            }
                            if (grammarEntry.CompareTo("Impax_StandardText" + "_" + departmentCode) == 0)
                            {
                                grammarForRequestedDepartmentExists = true;
                            }
                        }
                    }

                    // The whole standard-text set, generic grammar included, is deactivated first.
                    // Only the grammars chosen below come back on.
                    String[] grammarNames = standardTextGrammarList.ToArray();
                    // Deactivate all grammars loaded in the dictation recognizer.
                    SGrammarErrorInfo[] errors = dictationRecognizer.GrammarContainer.ActivateGrammars(false, ref grammarNames);        // grammarNames also returned
                    if (errors != null)
                    {
                        foreach (SGrammarErrorInfo errorInfo in errors)
                        {
                            Log.Error(string.Format("{0}: {1}, {2}", "PhilipsSpeechFactory61.ActivateDepartmentGrammarFile(string departmentCode)", errorInfo.grammarName, errorInfo.errorMessage));
                        }
                    }
                }

                // Also accepts the department grammar when it was among the specific grammars
                // recorded at InitUserDependent. If that list was never built, this line throws
                // and the catch marks the adapter corrupt.
                if (languageSpecificStandardTextGrammarList.Contains("Impax_StandardText" + "_" + departmentCode))
                {
                    grammarForRequestedDepartmentExists = true;
                }

                // Counts zero, one or two grammars to re-enable. With zero, the method still
                // returns true, and all standard-text grammars stay off.
                int numberOfGrammarsToActivate = 0;
                if (grammarForNoDepartmentExists)
                {
                    numberOfGrammarsToActivate += 1;
                }
                if (grammarForRequestedDepartmentExists)
                {
                    numberOfGrammarsToActivate += 1;
                }
                if (numberOfGrammarsToActivate == 0)
                {
                    return true;
                }

                // Array layout by case. With both grammars found, index 0 is the generic one and
                // index 1 the department one. With only the generic one, it fills the single slot.
                // With only the department one, that name fills it.
                string[] grammarsToActivate = new string[numberOfGrammarsToActivate];
                if (grammarForNoDepartmentExists)
                {
                    if (grammarForRequestedDepartmentExists)
                    {
                        grammarsToActivate[0] = grammarForNoDepartment;
                        grammarsToActivate[1] = "Impax_StandardText" + "_" + departmentCode;
                    }
                    else
                    {
                        grammarsToActivate[0] = grammarForNoDepartment;
                    }
                }
                else
                {
                    grammarsToActivate[0] = "Impax_StandardText" + "_" + departmentCode;       // At this point, grammarForRequestedDepartmentExists is true
                }

                // Switches the chosen grammars back on. Errors for single grammars are logged, and
                // the method still reports success.
                SGrammarErrorInfo[] errorsActivation = dictationRecognizer.GrammarContainer.ActivateGrammars(true, ref grammarsToActivate);        // grammarNames also returned

                if (errorsActivation != null)
                {
                    foreach (SGrammarErrorInfo errorInfo in errorsActivation)
                    {
                        Log.Error(string.Format("{0}: {1}, {2}", "PhilipsSpeechFactory61.ActivateDepartmentGrammarFile(string departmentCode)", errorInfo.grammarName, errorInfo.errorMessage));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception in the grammar calls disables the whole adapter, not just this
                // request.
                IsCorrupt = true;
                Log.Error(string.Format("{0} Failed to close recognizers", "PhilipsSpeechFactory61.ActivateDepartmentGrammarFile(string departmentCode)"), e);
                return false;
            }
        }

        /// <summary>
        /// Allows a user to switch the context mid session
        /// </summary>
        /// <param name="newContext"></param>
        /// <returns></returns>
        public override bool ReInitUserDependent(string newContext)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod());
            // Both recognizers must close before a new one is opened. CloseSpellingRecognizer
            // returns true when no spelling recognizer was ever created. Either close returns
            // false on a corrupt adapter, so this path does not recover one.
            if (CloseDictationRecognizer())
                if (CloseSpellingRecognizer())
                {
                    try
                    {
                        // The close above released the old recognizer and set the field to null,
                        // so a new COM component is needed before opening it for the new context.
                        var guidDictationRecognizer = typeof(IDictationRecognizer).GUID;
                        dictationRecognizer =
                            (DictationRecognizer)session.CreateComponent(ref guidDictationRecognizer);
                        // The corrupt flag is cleared so that InitUserDependent's guard lets the
                        // reopen through. InitUserDependent sets the flag again if it fails.
                        IsCorrupt = false;
                        // Reopens with the stored user and grammar lists. Only the context
                        // changes. The spelling recognizer is not rebuilt here, and the switch
                        // methods create it again on demand.
                        if (InitUserDependent(myUser, newContext, basicGrammars, standardTextGrammars))
                        {
                            MyContext = newContext;
                            return true;
                        }
                        else
                        {
                            // The failed reopen leaves no usable user, so the stored user, context
                            // and grammar lists are cleared.
                            myUser = null;
                            MyContext = null;
                            basicGrammars = new List<string>();
                            standardTextGrammars = new List<string>();
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to create new TextDocument", MethodInfo.GetCurrentMethod().Name), e);
                        IsCorrupt = true;
                        return false;
                    }
                    finally
                    {
                        Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
                    }
                }
            return false;
        }

        /// <summary>
        /// Creates a new dictation document and switches to the Dictation recognizer to start recording.
        /// </summary>
        /// <returns></returns>
        public override bool NewDictationDocument(ref Document wordDoc, bool corruptOnError)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod() + "(" + MethodInfo.GetCurrentMethod().GetParameters().ToString() + ")");
            // The null check and the assignment to currentDictationWordDoc happen even when the
            // adapter is corrupt or in dummy mode.
            if (wordDoc == null)
            {
                throw new ArgumentNullException("WordDoc");
            }
            currentDictationWordDoc = wordDoc;
            if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
            {
                object wordobject = wordDoc;
                try
                {
                    Log.Debug(string.Format("Before editor.NewDocument(\"{0}\", Wordobject, null)", "InteractiveDictation"));
                    // The editor registers the Word document under the fixed name
                    // "InteractiveDictation". CloseDictationDocument removes it again under the
                    // same name.
                    textDocumentDictation = editor.NewDocument("InteractiveDictation", wordobject, null);
                    Log.Debug(string.Format("After editor.NewDocument(\"{0}\", Wordobject, null)", "InteractiveDictation"));
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to create new TextDocument. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    // The caller decides whether a failure here disables the adapter.
                    // OpenDictationDocument passes true.
                    IsCorrupt = corruptOnError;
                    return false;
                }

                try
                {
                    Log.Debug("Before textDocumentDictation.VisualisationGuard.AutotextHighlightColor");
                    // Turns off autotext highlighting. A failure affects only the display, so it
                    // is logged and the method carries on.
                    textDocumentDictation.VisualisationGuard.AutotextHighlightColor = 0;
                    Log.Debug("After textDocumentDictation.VisualisationGuard.AutotextHighlightColor");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to set the highlight to nothing. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    //also only visuals
                }

                try
                {
                    Log.Debug("Before Guid guidDocument = typeof (IStandardDocument).GUID");
                    var guidDocument = typeof (IStandardDocument).GUID;
                    // The interactive document component is opened over the editor's text
                    // document, with tempLocation for its working files.
                    interactiveDocumentDictation =
                        (IStandardDocument) session.CreateComponent(ref guidDocument);
                    interactiveDocumentDictation.Open(textDocumentDictation, tempLocation);
                    Log.Debug("After ((IDocument) interactiveDocumentDictation).Open(textDocumentDictation, tempLocation)");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to create and open the interactive document. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    IsCorrupt = corruptOnError;
                    return false;
                }

                try
                {
                    Log.Debug("Before session.ActiveDocument = (IDocument) interactiveDocumentDictation;");
                    // Record, Play, Stop and winding act on the session's active document, so the
                    // new document has to become active.
                    session.ActiveDocument = interactiveDocumentDictation;
                    Log.Debug("After session.ActiveDocument = (IDocument) interactiveDocumentDictation;");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to set active document. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    IsCorrupt = corruptOnError;
                    return false;
                }

                try
                {
                    Log.Debug("Before string TempIdentifier = ((IDocument) interactiveDocumentDictation).TemporaryDocumentIdentifier;");
                    // Removes every brace and dash, one at a time, from the temporary identifier.
                    // For example, {1A2B-3C4D} becomes 1A2B3C4D.
                    string TempIdentifier =
                        ((IDocument) interactiveDocumentDictation).TemporaryDocumentIdentifier;
                    var formatter = new StringBuilder(TempIdentifier);
                    var position = formatter.ToString().IndexOfAny(new[] {'{', '}', '-'});
                    while (position > -1)
                    {
                        formatter.Remove(position,1);
                        position = formatter.ToString().IndexOfAny(new[] {'{', '}', '-'});
                    }

                    iaDictationDocumentName = formatter.ToString();
                    Log.Debug("After iaDictationDocumentName = formatter.ToString();");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to GetIADocumentTempIdentifier. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    IsCorrupt = corruptOnError;
                    return false;
                }

                // Success returns here without the "Exiting" debug line that the other paths
                // write.
                return true;
            }
            Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
            return false;
        }

        /// <summary>
        /// Opens the dictation document.
        /// </summary>
        /// <param name="wordDoc">The word doc.</param>
        /// <param name="srrFile">The SRR file.</param>
        /// <param name="wavFile">The WAV file.</param>
        /// <returns></returns>
        public override bool OpenDictationDocument(ref Document wordDoc, string srrFile, string wavFile)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.OpenDocument(ref Microsoft.Office.Interop.Word.Document wordDoc, string srrFile, string wavFile)"));
            try
            {
                // Creates and activates a new dictation document first, with corruptOnError true,
                // then loads the saved recognition data into it.
                if (NewDictationDocument(ref wordDoc, true))
                {
                    CurrentDictationWordDoc = wordDoc; //do it here, once the document is opened the currentdocument is available.

                    // Both files are checked after the document has been created and made active.
                    // A missing file throws FileNotFoundException out of this method, and the
                    // caller still has an open document to close.
                    if (!File.Exists(srrFile))
                    {
                        Log.Error(string.Format("Method '{0}' failed to find Srr IA document.",
                                                MethodInfo.GetCurrentMethod().Name));
                        throw new FileNotFoundException("Srr IA document not found");
                    }
                    if (!File.Exists(wavFile))
                    {
                        Log.Error(string.Format("Method '{0}' failed to find Wave IA document.",
                                                MethodInfo.GetCurrentMethod().Name));
                        throw new FileNotFoundException("Wave IA document not found");
                    }

                    if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                    {
                        try
                        {
                            // Loads the saved recognition result and its audio into the
                            // interactive document. A failure marks the adapter corrupt.
                            interactiveDocumentDictation.Load(srrFile, wavFile);
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed to load SRR and WAV files. '{1}'.",
                                                    MethodInfo.GetCurrentMethod().Name, e));
                            IsCorrupt = true;
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.OpenDocument(ref Microsoft.Office.Interop.Word.Document wordDoc, string srrFile, string wavFile)"));
            }
        }

        /// <summary>
        /// should save the word doc with the given filename
        ///</summary>
        public override bool SaveWordDocumentDictation(string wordFileName)
        {
            try
            {
                // When a template is attached, its Word Saved flag is set so that it counts as
                // unchanged before the document is saved.
                object attached = currentDictationWordDoc.AttachedTemplate;
                if(attached!=null)
                {
                    var template = (Template) attached;
                    template.Saved = true;
                }

                // Saves through the editor's text document rather than through Word directly,
                // passing no extra options.
                textDocumentDictation.Save(wordFileName, null);

                return true;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed to save document. '{1}'.",
                                        MethodInfo.GetCurrentMethod().Name, e));
                // Shows the inner exception message to the user, or the exception's own message
                // when there is no inner exception.
                GenericDialog.Show(null, e.InnerException != null ? e.InnerException.Message : e.Message, AbstractPhilipsLayer.TitleErrorDialog, true);
                // The dialog is shown for every failure. When the inner message starts with "Error
                // accessing the document", an IOException is thrown and the adapter is not marked
                // corrupt. Every other error marks it corrupt and returns false.
                if (e.InnerException != null && e.InnerException.Message.StartsWith("Error accessing the document"))
                {
                    throw new IOException();
                }
                IsCorrupt = true;
                return false;
            }
        }

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="srrFileName">Name of the SRR file.</param>
        /// <param name="wavFileName">Name of the wav file.</param>
        /// <returns></returns>
        public override bool SaveDictationDocument(string srrFileName, string wavFileName)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SaveDocument(string srrFileName, string wavFileName)"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    // The document is locked for the save and unlocked afterwards. If the save
                    // throws, the error handler unlocks it.
                    try
                    {
                        ((IDocument) interactiveDocumentDictation).Locked = true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to lock document. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return false;
                    }

                    try
                    {
                        // Writes the recognition data to srrFileName and the audio to wavFileName
                        // while the document is locked.
                        interactiveDocumentDictation.Save(srrFileName, wavFileName);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to save document. '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        try
                        {
                            ((IDocument) interactiveDocumentDictation).Locked = false;
                        }
                        catch (Exception unlockException)
                        {
                            Log.Error(string.Format("Method '{0}' failed to unlock document. '{1}'.",
                                                    MethodInfo.GetCurrentMethod().Name, unlockException));
                        }
                        // Same failure rules as SaveWordDocumentDictation: dialog first, then
                        // IOException for the document-access message and corruption for anything
                        // else.
                        GenericDialog.Show(null, e.InnerException != null ? e.InnerException.Message : e.Message, AbstractPhilipsLayer.TitleErrorDialog, true);
                        if (e.InnerException != null && e.InnerException.Message.StartsWith("Error accessing the document"))
                        {
                            throw new IOException();
                        }
                        IsCorrupt = true;
                        return false;
                    }

                    try
                    {
                        ((IDocument) interactiveDocumentDictation).Locked = false;
                    }
                    catch (Exception e)
                    {
                        // Even when the save succeeded, failing to unlock returns false and
                        // disables the adapter.
                        Log.Error(string.Format("Method '{0}' failed to unlock document. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return false;
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SaveDocument(string srrFileName, string wavFileName)"));
            }
        }

        /// <summary>
        /// Closes the dictation document
        /// </summary>
        /// <returns></returns>
        public override bool CloseDictationDocument()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.CloseDictationDocument()"));
            try
            {
                // The Word document reference is dropped first, even when the adapter is corrupt
                // or in dummy mode.
                CurrentDictationWordDoc = null;
                // Stays true unless the interactive document's Close throws. It decides the return
                // value and whether the editor entry gets removed.
                bool docClosed = true;

                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    // With no open document this just returns false, and the adapter is not marked
                    // corrupt.
                    if (interactiveDocumentDictation == null)
                    {
                        Log.Error(string.Format("Method '{0}' failed. Can not do any action on a non existing IA document.", MethodInfo.GetCurrentMethod().Name));
                        return false;
                    }

                    try
                    {
                        // Busy-waits with Sleep(0), which only gives up the time slice, until the
                        // session is idle. There is no timeout, so a session that never becomes
                        // idle keeps the caller here.
                        while (session.State != SessionState.NoDictation)
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to retrieve the session state:'{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return false;
                    }

                    try
                    {
                        // The document is detached from the session before it may be closed.
                        session.ActiveDocument = null;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to set the active document to nothing: '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return false;
                    }

                    try
                    {
                        bool docCanBeClosed = false;
                        while (!docCanBeClosed)
                        {
                            // If the session still reports this document as active after it was
                            // set to null, the close is abandoned and the adapter is marked
                            // corrupt.
                            if (interactiveDocumentDictation.Equals(session.ActiveDocument))
                            {
                                Log.Error(string.Format("Method '{0}' failed. The document is still active in the session.", MethodInfo.GetCurrentMethod().Name));
                                IsCorrupt = true;
                                return false;
                            }

                            // Each pass ends the wait once the session is idle, or fails once it
                            // reports NotConnected. Any other state loops again after yielding.
                            if (session.State == SessionState.NoDictation)
                            {
                                docCanBeClosed = true;
                            }

                            if (session.State == SessionState.NotConnected)
                            {
                                Log.Error(string.Format("Method '{0}' failed. The session is invalid.", MethodInfo.GetCurrentMethod().Name));
                                IsCorrupt = true;
                                return false;
                            }
                            System.Threading.Thread.Sleep(0);
                        }

                        try
                        {
                            // A Close failure is recorded but does not stop cleanup. The COM
                            // references are released and the fields cleared in either case, and
                            // the method then returns false.
                            interactiveDocumentDictation.Close();
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed. The document can't be closed. {1}", MethodInfo.GetCurrentMethod().Name, e));
                            IsCorrupt = true;
                            docClosed = false;
                        }

                        while (Marshal.ReleaseComObject(interactiveDocumentDictation) > 0) ;

                        // The loop above has released every reference to the interactive document.
                        // The editor entry is removed only when Close succeeded, and a failure to
                        // remove it is only logged.
                        if (docClosed)
                        {
                            try
                            {
                                editor.RemoveDocument("InteractiveDictation");
                            }
                            catch (Exception e)
                            {
                                Log.Error(string.Format("Method '{0}' failed. The document id can't be removed from the editor. {1}",
                                                        MethodInfo.GetCurrentMethod().Name, e));
                            }
                        }

                        // Releases all references to the editor's text document as well. The
                        // finally below clears both fields on every outcome, including the
                        // rethrown exception.
                        if (textDocumentDictation != null)
                        {
                            while (Marshal.ReleaseComObject(textDocumentDictation) > 0) ;
                        }

                        return docClosed;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        // Unexpected exceptions are rethrown to the caller after logging. Dispose
                        // catches them when it calls this method.
                        throw;
                    }
                    finally
                    {
                        interactiveDocumentDictation = null;
                        textDocumentDictation = null;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.CloseDictationDocument()"));
            }
        }

        /// <summary>
        /// Creates a new IA document and opens it
        /// </summary>
        /// <returns></returns>
        public override bool NewStandardReportDocument(ref Document wordDoc, bool corruptOnError)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod() + "(" + MethodInfo.GetCurrentMethod().GetParameters().ToString() + ")");
            if (wordDoc == null)
            {
                throw new ArgumentNullException("WordDoc");
            }
            // Same creation sequence as NewDictationDocument under the name
            // "InteractiveStandardReport". Unlike the dictation version, no failure here changes
            // IsCorrupt, whatever corruptOnError says.
            currentStandardReportWordDoc = wordDoc;
            if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
            {
                object wordobject = wordDoc;
                try
                {
                    Log.Debug(string.Format("Before editor.NewDocument(\"{0}\", Wordobject, null)", "InteractiveStandardReport"));
                    textDocumentStandardReport = editor.NewDocument("InteractiveStandardReport", wordobject, null);
                    Log.Debug(
                        string.Format("After editor.NewDocument(\"{0}\", Wordobject, null)",
                                      "InteractiveStandardReport"));
                }
                catch (Exception e)
                {
                    Log.Error(
                        string.Format("Method '{0}' failed to create new TextDocument. {1}",
                                      MethodInfo.GetCurrentMethod().Name, e));
                    return false;
                }

                try
                {
                    Log.Debug("Before textDocumentStandardReport.VisualisationGuard.AutotextHighlightColor");
                    textDocumentStandardReport.VisualisationGuard.AutotextHighlightColor = 0;
                    Log.Debug("After textDocumentDictation.VisualisationGuard.AutotextHighlightColor");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to set the highlight to nothing. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    //its only for visuals, a dictionary word
                }

                try
                {
                    Log.Debug("Before Guid guidDocument = typeof (IStandardDocument).GUID");
                    var guidDocument = typeof (IStandardDocument).GUID;
                    interactiveDocumentStandardReport =
                        (IStandardDocument) session.CreateComponent(ref guidDocument);
                    interactiveDocumentStandardReport.Open(textDocumentStandardReport, tempLocation);
                    Log.Debug("After ((IDocument) interactiveDocumentStandardReport).Open(textDocumentStandardReport, tempLocation)");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to create and open the interactive document. {1}",
                                            MethodInfo.GetCurrentMethod().Name, e));
                    return false;
                }

                try
                {
                    Log.Debug("Before session.ActiveDocument = (IDocument) interactiveDocumentStandardReport;");
                    // Making the report active replaces the dictation document as the session's
                    // active document. SetInteractiveReportToActive later makes the dictation
                    // document active again.
                    session.ActiveDocument = interactiveDocumentStandardReport;
                    Log.Debug("After session.ActiveDocument = (IDocument) interactiveDocumentStandardReport;");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to set active document. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    return false;
                }

                try
                {
                    Log.Debug("Before string TempIdentifier = ((IDocument) interactiveDocumentStandardReport).TemporaryDocumentIdentifier;");
                    string TempIdentifier =
                        ((IDocument) interactiveDocumentStandardReport).TemporaryDocumentIdentifier;
                    // Strips braces and dashes from the identifier, as for the dictation document.
                    var formatter = new StringBuilder(TempIdentifier);
                    int position = formatter.ToString().IndexOfAny(new[] {'{', '}', '-'});
                    while (position > -1)
                    {
                        formatter.Remove(position, 1);
                        position = formatter.ToString().IndexOfAny(new[] {'{', '}', '-'});
                    }

                    iaStandardReportDocumentName = formatter.ToString();

                    Log.Debug("After iaStandardReportDocumentName = formatter.ToString();");
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to GetIADocumentTempIdentifier. {1}", MethodInfo.GetCurrentMethod().Name, e));
                    return false;
                }

                return true;
            }
            Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
            return false;
        }

        public override bool OpenStandardReportDocument(ref Document wordDoc, string srrFile, string wavFile)
        {
            // Standard report documents can only be created new. Loading or saving their
            // recognition and audio files throws NotSupportedException.
            throw new NotSupportedException();
        }

        public override bool SaveStandardReportDocument(string srrFileName, string wavFileName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// should save the word doc with the given filename
        ///</summary>
        public override bool SaveWordDocumentStandardReport(string wordFileName)
        {
            try
            {
                // Saves the report through the editor. Failures are logged and return false
                // without a dialog and without marking the adapter corrupt.
                textDocumentStandardReport.Save(wordFileName, null);

                return true;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed to save document. '{1}'.",
                                        MethodInfo.GetCurrentMethod().Name, e));
                // The document-access message is turned into an IOException here as well.
                if (e.InnerException.Message.StartsWith("Error accessing the document"))
                {
                    throw new IOException();
                }
                return false;
            }
        }

        /// <summary>
        /// Closes the document.
        /// </summary>
        /// <returns></returns>
        public override bool CloseStandardReportDocument()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.CloseStandardReportDocument()"));
            try
            {
                // Follows the dictation close sequence, but no failure in this method sets
                // IsCorrupt.
                currentStandardReportWordDoc = null;
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    if (interactiveDocumentStandardReport == null)
                    {
                        Log.Error(string.Format("Method '{0}' failed. Can not do any action on a non existing IA document.",
                                                MethodInfo.GetCurrentMethod().Name));
                        return false;
                    }

                    #region wait for state

                    try
                    {
                        // Waits with Sleep(0) until the session is idle.
                        // SessionIsInSpecifiedStates writes an error log entry for every pass in
                        // which the state does not match.
                        while (!SessionIsInSpecifiedStates(SessionState.NoDictation))
                        {
                            System.Threading.Thread.Sleep(0);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to retrieve the session state:'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    #endregion

                    try
                    {
                        // Detaches the session's active document only when it is this report. An
                        // active dictation document is left alone.
                        if (session.ActiveDocument == interactiveDocumentStandardReport)
                        {
                            session.ActiveDocument = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to set the active document to nothing: '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    try
                    {
                        bool docCanBeClosed = false;
                        while (!docCanBeClosed)
                        {
                            if (interactiveDocumentStandardReport.Equals(session.ActiveDocument))
                            {
                                Log.Error(
                                    string.Format(
                                        "Method '{0}' failed. The document is still active in the session.",
                                        MethodInfo.GetCurrentMethod().Name));
                                return false;
                            }

                            SessionState[] sessionStates = new SessionState[1];
                            sessionStates[0] = SessionState.NoDictation;
                            // Stops waiting once the session is idle. Otherwise a second check,
                            // against a one-element array holding the enum's default value, ends
                            // the close with false when it matches.
                            if (SessionIsInSpecifiedStates(sessionStates))
                            {
                                docCanBeClosed = true;
                            }
                            else
                            {
                                SessionState[] sessionStates2 = new SessionState[1];
                                if (SessionIsInSpecifiedStates(sessionStates2))
                                {
                                    Log.Error(string.Format("Method '{0}' failed. The session is invalid.",
                                                            MethodInfo.GetCurrentMethod().Name));
                                    return false;
                                }
                            }
                            System.Threading.Thread.Sleep(0);
                        }

                        #region destroying references

                        // A Close failure is only logged. The method still releases the
                        // references, removes the editor entry and returns true.
                        try
                        {
                            ((IDocument) interactiveDocumentStandardReport).Close();
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed. The document can't be closed. {1}",
                                                    MethodInfo.GetCurrentMethod().Name, e));
                        }

                        while (Marshal.ReleaseComObject(interactiveDocumentStandardReport) > 0) ;
                        //Ref-counted COM interfaces are automatically released when CLR objects are garbage collected, but you can force a release by calling the ReleaseComObject method.

                        try
                        {
                            // The editor entry is always removed here, whether or not Close
                            // succeeded.
                            editor.RemoveDocument("InteractiveStandardReport");
                        }
                        catch (Exception e)
                        {
                            Log.Error(
                                string.Format(
                                    "Method '{0}' failed. The document id can't be removed from the editor. {1}",
                                    MethodInfo.GetCurrentMethod().Name, e));
                        }

                        if (textDocumentStandardReport != null)
                        {
                            while (Marshal.ReleaseComObject(textDocumentStandardReport) > 0) ;
                        }

                        #endregion

                        // The finally clears both report fields on success, on early returns and
                        // on the rethrown exception.
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        throw;
                    }
                    finally
                    {
                        interactiveDocumentStandardReport = null;
                        textDocumentStandardReport = null;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.CloseStandardReportDocument()"));
            }
        }

        /// <summary>
        /// Closes the dictation recognizer.
        /// </summary>
        /// <returns></returns>
        public override bool CloseDictationRecognizer()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.CloseDictationRecognizer()"));
            try
            {
                // Returns false without touching anything on a corrupt adapter or in dummy mode.
                // Dispose copes with this and releases the remaining objects itself.
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    try
                    {
                        // Polls every 150 ms until the session is idle. There is no timeout.
                        while (session.State != SessionState.NoDictation)
                            System.Threading.Thread.Sleep(PollingIntervalMs);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    try
                    {
                        // Detaches whichever recognizer is active, dictation or spelling, before
                        // this one is closed.
                        session.ActiveRecognizer = null;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    try
                    {
                        bool readyToClose = false;
                        while (!readyToClose)
                        {
                            // Nothing to close when the recognizer is already gone, so the method
                            // reports success.
                            if (dictationRecognizer == null)
                            {
                                return true;
                            }
                            if (session.State == SessionState.NoDictation)
                            {
                                readyToClose = true;
                            }
                            // A disconnected session is turned into an exception, which the catch
                            // below reports as false.
                            if (session.State == SessionState.NotConnected)
                            {
                                throw new Exception("Session has invalid state");
                            }
                            System.Threading.Thread.Sleep(PollingIntervalMs);
                        }

                        #region destroying references

                        try
                        {
                            // If Close throws, the method returns false before the release loop.
                            // The finally still clears the field.
                            dictationRecognizer.Close();
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed to close the recognizer because exception :'{1}'.",
                                                    MethodInfo.GetCurrentMethod().Name, e));
                            return false;
                        }
                        while (Marshal.ReleaseComObject(dictationRecognizer) > 0) ;

                        #endregion

                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    finally
                    {
                        // After any attempt that got past the guard, the field is null, so a later
                        // InitUserDependent or ReInitUserDependent has to create a new recognizer.
                        dictationRecognizer = null;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.CloseDictationRecognizer()"));
            }
        }

        public override bool CloseSpellingRecognizer()
        {
            // Same wait, detach, close and release sequence as CloseDictationRecognizer, applied
            // to the spelling recognizer. With no spelling recognizer it returns true after the
            // state wait.
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.CloseSpellingRecognizer()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    try
                    {
                        while (session.State != SessionState.NoDictation)
                            System.Threading.Thread.Sleep(PollingIntervalMs);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    try
                    {
                        session.ActiveRecognizer = null;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }

                    try
                    {
                        bool readyToClose = false;
                        while (!readyToClose)
                        {
                            if (spellingRecognizer == null)
                            {
                                return true;
                            }
                            if (session.State == SessionState.NoDictation)
                            {
                                readyToClose = true;
                            }
                            if (session.State == SessionState.NotConnected)
                            {
                                throw new Exception("Session has invalid state");
                            }
                            System.Threading.Thread.Sleep(PollingIntervalMs);
                        }

                        #region destroying references

                        try
                        {
                            spellingRecognizer.Close();
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed to close the recognizer because exception :'{1}'.",
                                                    MethodInfo.GetCurrentMethod().Name, e));
                            return false;
                        }
                        while (Marshal.ReleaseComObject(spellingRecognizer) > 0) ;

                        #endregion

                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    finally
                    {
                        spellingRecognizer = null;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.CloseSpellingRecognizer()"));
            }
        }

        /// <summary>
        /// starts the IA recognizer for dictation
        ///</summary>
        public override bool Record()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.Record()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    #region calling the .Record() method
                    try
                    {
                        SessionState[] sessionStates = new SessionState[1];
                        sessionStates[0] = SessionState.NoDictation;
                        // Recording may start only from the idle state. In any other state the
                        // method returns false.
                        if (SessionIsInSpecifiedStates(sessionStates))
                        {
                            // Without an active document nothing is recorded, yet the method still
                            // returns true. Starting a recording resets the warning counter that
                            // PhilipsSpeechFactoryOnWarning uses.
                            if (session.ActiveDocument != null)
                            {
                                session.Record();
                                Treshold = 0;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    return true;
                    #endregion
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.Record()"));
            }
        }

        /// <summary>
        /// stops the IA recognizer from doing dictation
        /// </summary>
        /// <returns></returns>
        public override bool Stop()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.Stop()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    // Stopping an idle session re-announces the NoDictation state to observers, so
                    // their view catches up, and returns false.
                    if (session.State == SessionState.NoDictation)
                    {
                        NotifyObserversStateChanged(SessionState.NoDictation.ToString());
                        return false;
                    }

                    #region calling the .Stop() method
                    try
                    {
                        SessionState[] sessionStates = new SessionState[2];
                        sessionStates[0] = SessionState.Playback;
                        sessionStates[1] = SessionState.Dictation;
                        // Stop is accepted only during playback or dictation. For example, during
                        // KeepingUp it returns false.
                        if (SessionIsInSpecifiedStates(sessionStates))
                        {
                            if (session.ActiveDocument != null)
                            {
                                session.Stop();
                            }
                        }
                        else
                        {
                            return false;
                        }

                        while (dictationRecognizer.UnprocessedAudioLength > 0) System.Threading.Thread.Sleep(PollingIntervalMs);
                        // The loop above waits, polling every 150 ms, until the dictation
                        // recognizer has processed all recorded audio, so true means recognition
                        // has caught up.
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    #endregion
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.Stop()"));
            }
        }

        /// <summary>
        /// Plays this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Play()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.Play()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    #region calling the .Play() method
                    try
                    {
                        SessionState[] sessionStates = new SessionState[1];
                        sessionStates[0] = SessionState.NoDictation;
                        // Same idle-state rule as Record: true even when there is no active
                        // document to play.
                        if (SessionIsInSpecifiedStates(sessionStates))
                        {
                            if (session.ActiveDocument != null)
                            {
                                session.Play();
                            }

                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    return true;
                    #endregion
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.Play()"));
            }
        }

        /// <summary>
        /// Plays the audio in faster mode.
        /// </summary>
        /// <returns></returns>
        public override bool FastForward()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.FastForward()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    #region calling the .FastForward() method
                    try
                    {
                        SessionState[] sessionStates = new SessionState[1];
                        sessionStates[0] = SessionState.NoDictation;
                        // Winding follows the Play rules: idle session required, no active
                        // document is not a failure.
                        if (SessionIsInSpecifiedStates(sessionStates))
                        {
                            if (session.ActiveDocument != null)
                            {
                                session.FastForward();
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    return true;
                    #endregion
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.FastForward()"));
            }
        }

        /// <summary>
        /// Plays the audio in rewind mode.
        /// </summary>
        /// <returns></returns>
        public override bool FastRewind()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.FastRewind()"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    #region calling the .FastRewind() method
                    try
                    {
                        SessionState[] sessionStates = new SessionState[1];
                        sessionStates[0] = SessionState.NoDictation;
                        // Same rules as FastForward, winding backward.
                        if (SessionIsInSpecifiedStates(sessionStates))
                        {
                            if (session.ActiveDocument != null)
                            {
                                session.FastRewind();
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    return true;
                    #endregion
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.FastRewind()"));
            }
        }

        /// <summary>
        /// Handles the navigation.
        /// </summary>
        /// <param name="navigation">The navigation op to the command menu options.</param>
        public override void HandleNavigation(string navigation)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.HandleNavigation(string navigation)"));
            try
            {
                bool gotoNextPreviousToken = true;
                Philips.PSP.SmIa.Editor.TextInterface.IArea area = null;
                try
                {
                    // "previous" and "next" move to the neighbouring jump point in the dictation
                    // text. Any other string is taken as a jump point's display name.
                    switch (navigation)
                    {
                        case "previous":
                            area = textDocumentDictation.GetNextArea(Philips.PSP.SmIa.Editor.TextInterface.AreaType.JumpPoint,
                                                                     Philips.PSP.SmIa.Editor.TextInterface.Direction.Backward);
                            break;
                        case "next":
                            area = textDocumentDictation.GetNextArea(Philips.PSP.SmIa.Editor.TextInterface.AreaType.JumpPoint,
                                                                     Philips.PSP.SmIa.Editor.TextInterface.Direction.Forward);
                            break;
                        default:
                            gotoNextPreviousToken = false;
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A failed jump point search ends navigation quietly after logging.
                    Log.Error("PhilipsSpeechFactory61.HandleNavigation(string navigation)", e);
                    return;
                }

                if (!gotoNextPreviousToken)
                {
                    try
                    {
                        // Looks for the area whose SmIaDisplayName attribute equals the given
                        // text. This is the attribute that InsertFillInFieldInStandardReport
                        // writes.
                        area = textDocumentDictation.FindAreaByAttribute("SmIaDisplayName", navigation);
                    }
                    catch (Exception e)
                    {
                        area = null;
                        Log.Error("PhilipsSpeechFactory61.HandleNavigation(string navigation)", e);
                    }
                }

                // Only jump points are entered. Other area types, or no match, leave the cursor
                // where it is.
                if (area != null && area is Philips.PSP.SmIa.Editor.TextInterface.IJumpPointArea)
                {
                    ((Philips.PSP.SmIa.Editor.TextInterface.IJumpPointArea) area).GoTo();
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.HandleNavigation(string navigation)"));
            }
        }

        public override bool SubmitDictationForAdaptation(object wordBlob, object srrBlob, object wavBlob,
                                                          object dictationName, object accousticAdaptation,
                                                          object contextAdaptation, int priority, out int result)
        {
            Log.Debug(string.Format("Entering"));
            // result stays 0 on success and becomes -1 when registration or synchronization fails.
            result = 0;
            // Convert.ToBoolean turns null into false. Without acoustic adaptation nothing is
            // submitted and the method reports success.
            bool myAccoustic = Convert.ToBoolean(accousticAdaptation);
            bool myContext = Convert.ToBoolean(contextAdaptation);
            if (!myAccoustic)
                return true;

            try
            {
                //copy the blobs to the local disk
                string wordLocalPath = Path.Combine(tempLocation, Guid.NewGuid().ToString());
                // Each blob goes to its own GUID-named file without extension under tempLocation.
                // The casts throw InvalidCastException when a blob is not a byte array, and only
                // the finally runs then.
                using (var wordFile = new FileStream(wordLocalPath, FileMode.Create))
                {
                    wordFile.Write((Byte[]) wordBlob, 0, ((Byte[]) wordBlob).Length);
                    wordFile.Close();
                }

                string srrLocalPath = Path.Combine(tempLocation, Guid.NewGuid().ToString());
                using (var srrFile = new FileStream(srrLocalPath, FileMode.Create))
                {
                    srrFile.Write((Byte[]) srrBlob, 0, ((Byte[]) srrBlob).Length);
                    srrFile.Close();
                }

                string wavLocalPath = Path.Combine(tempLocation, Guid.NewGuid().ToString());
                using (var wavFile = new FileStream(wavLocalPath, FileMode.Create))
                {
                    wavFile.Write((Byte[]) wavBlob, 0, ((Byte[]) wavBlob).Length);
                    wavFile.Close();
                }

                //make sure the sync thing is created
                InitSynchronization(false);
                // The line above rebuilds the sync client and server for every submission, with
                // failOnError false so that a failure there does not disable the adapter. The
                // context flag chooses between acoustic adaptation alone and acoustic plus
                // linguistic adaptation.
                var type = myContext
                               ? AdaptationType.AcousticLinguistic
                               : AdaptationType.Acoustic;
                // Registers the three local files under the dictation name with the chosen
                // adaptation type.
                try
                {
                    //enqueue the job
                    onlineSyncClient.RegisterAdaptationData((string) dictationName, type,
                                                            srrLocalPath, wavLocalPath,
                                                            wordLocalPath, null);
                }
                catch (COMException ee)
                {
                    // Per the inline label, this COM error counts as success, and the forced
                    // synchronization below is skipped.
                    if (ee.ErrorCode == -2147217635) //already in queue.
                        return true;
                    Log.Error("Exception while registering adaptationdata: \n", ee);
                    result = -1;
                    return false;
                }
                catch (Exception e)
                {
                    Log.Error("Exception while registering adaptationdata: \n", e);
                    result = -1;
                    return false;
                }

                //force a synchronize, otherwise it is depending on settings in the registry.
                try
                {
                    //force a synchronization 
                    onlineSyncClient.SynchronizeAdaptationData((string) dictationName, 0);
                }
                catch (Exception e)
                {
                    // After a failed forced sync, the registered data is deleted again by
                    // dictation name. An exception from that deletion is not caught here and
                    // propagates.
                    Log.Error("Exception while synchronizing adaptationdata: \n", e);
                    // remove from queue otherwise the profiles in Impax can not be removed.
                    onlineSyncClient.DeleteAdaptationData((string) dictationName);
                    result = -1;
                    return false;
                }

                return true;
            }
            finally
            {
                Log.Debug(string.Format("Exiting"));
            }
        }

        protected override void HandleSwitchingRecognizer(int recognizerType)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.HandleSwitchingRecognizer(int recognizerType)"));
            try
            {
                // Enum.ToObject accepts any integer, so values outside the enum reach the switch
                // unchanged.
                var newRecognizerType = (TypeActiveRecognizer) Enum.ToObject(typeof (TypeActiveRecognizer), recognizerType);

                // A request for the recognizer already active does nothing. Undefined values go on
                // to the switching logic.
                switch (newRecognizerType)
                {
                    case TypeActiveRecognizer.DictationRecognizer:
                        if (typeActiveRecognizer == TypeActiveRecognizer.DictationRecognizer)
                        {
                            return;
                        }
                        break;
                    case TypeActiveRecognizer.SpellingRecognizer:
                        if (typeActiveRecognizer == TypeActiveRecognizer.SpellingRecognizer)
                        {
                            return;
                        }
                        break;
                }

                // Switching happens only while dictating. In any other state the request is
                // silently dropped.
                if (SessionIsInSpecifiedStates(SessionState.Dictation))
                {
                    session.Stop();
                    while (dictationRecognizer.UnprocessedAudioLength > 0) System.Threading.Thread.Sleep(PollingIntervalMs);
                    // Dictation has just been stopped and its audio backlog drained. The target is
                    // stored in a field because the worker thread started next reads it, and that
                    // thread does the actual switch after the KeepingUp wait.
                    switchToRecognizerType = newRecognizerType;
                    var newThreadSwtiching = new Thread(SwitchToRecognizerThread);
                    newThreadSwtiching.Start();
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.HandleSwitchingRecognizer(int recognizerType)"));
            }
        }

        private void SwitchToRecognizerThread()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SwitchToRecognizerThread()"));
            try
            {
                while (SessionIsInSpecifiedStates(SessionState.KeepingUp)) System.Threading.Thread.Sleep(PollingIntervalMs);

                // After the loop above waits out KeepingUp, the spelling recognizer is built on
                // first use from the grammars and input channel kept by InitUserDependent.
                if (spellingRecognizer == null)
                {
                    InitSpellingRecognizer();
                }

                try
                {
                    switch (switchToRecognizerType)
                    {
                        case TypeActiveRecognizer.DictationRecognizer:
                            session.ActiveRecognizer = dictationRecognizer;
                            typeActiveRecognizer = TypeActiveRecognizer.DictationRecognizer;
                            break;
                        case TypeActiveRecognizer.SpellingRecognizer:
                            session.ActiveRecognizer = spellingRecognizer;
                            typeActiveRecognizer = TypeActiveRecognizer.SpellingRecognizer;
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A failed switch is shown to the user in a dialog from this background
                    // thread. Recording may still resume below.
                    GenericDialog.Show(null, e.ToString(), AbstractPhilipsLayer.TitleErrorDialog, true);
                }

                // Only once the session is idle are observers told about the new mode and
                // recording restarted, so dictation goes on in the other recognizer without the
                // user starting it.
                if (SessionIsInSpecifiedStates(SessionState.NoDictation))
                {
                    NotifyObserversRecognitionModeChanged();
                    session.Record();
                }
            }
            catch (Exception threadException)
            {
                // Without this catch, an exception on the worker thread would be unhandled and
                // would end the process.
                Log.Error("PhilipsSpeechFactory61.SwitchToRecognizerThread()", threadException);
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SwitchToRecognizerThread()"));
            }
        }

        /// <summary>
        /// Inserts an Autotext snippage into the dictation document
        /// </summary>
        /// <param name="autoTextName">Name of the auto text.</param>
        /// <param name="fileName"></param>
        /// <returns>true on success, otherwise false</returns>
        public override bool InsertAutotextFromFile(string autoTextName, string fileName)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.InsertAutotextFromFile(string autoTextName, string fileName, bool speechCommand)"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    try
                    {
                        // Inserts the named autotext from the file into the dictation document,
                        // passing no extra options. Failures return false without marking the
                        // adapter corrupt.
                        interactiveDocumentDictation.InsertAutotext(autoTextName, fileName, null);

                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.InsertAutotextFromFile(string autoTextName, string fileName, bool speechCommand)"));
            }
        }

        /// <summary>
        /// Deletes the previously inserted text.
        /// </summary>
        public override void ScratchThat()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.ScratchThat()"));
            try
            {
                // No state guard here. Without a dictation document, the NullReferenceException
                // reaches the caller.
                interactiveDocumentDictation.ScratchThat();

            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.ScratchThat()"));
            }
        }

        /// <summary>
        /// Deletes highlighted text.
        /// </summary>
        public override void DeleteSelection()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.DeleteSelection()"));
            try
            {
                // No state guard here either. Exceptions reach the caller.
                interactiveDocumentDictation.DeleteSelection();
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.DeleteSelection()"));
            }
        }

        public override int RetrieveSoundVolume()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.RetrieveSoundVolume()"));
            try
            {
                // Reports 0 while the audio wizard owns the device, on a corrupt adapter, in dummy
                // mode, or when reading the level fails.
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone && audioWizardHandling == false)
                {
                    int level;
                    try
                    {
                        level = session.SignalLevel;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                        level = 0;
                    }
                    return level;
                }
                return 0;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.RetrieveSoundVolume()"));
            }
        }

        #region PhilipsSpeechFactory Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.Dispose()"));
            try
            {
                // Detaches the offline job handle first. That handle can exist in dummy mode too,
                // because the SmApi61 methods do not check versionIA.
                SmDetach();


                // The audio objects are released in both modes because they do not depend on the
                // engine version.
                if (smAudio != null)
                {
                    while (Marshal.ReleaseComObject(smAudio) > 0) ;
                    smAudio = null;
                }
                if (audioWizard != null)
                {
                    while (Marshal.ReleaseComObject(audioWizard) > 0) ;
                    audioWizard = null;
                }

                if (versionIA != InteractiveVersion.IaNone)
                {
                    // Documents are closed before the recognizers and the recognizers before the
                    // session. Each step is wrapped so that one failure does not stop the rest. On
                    // a corrupt adapter these close methods return false without releasing
                    // anything, and the code below releases what is left.
                    if (interactiveDocumentDictation != null)
                    {
                        try
                        {
                            CloseDictationDocument();
                        }
                        catch (Exception e)
                        {
                            Log.Error("PhilipsSpeechFactory61.Dispose()", e);
                        }
                    }
                    if (interactiveDocumentStandardReport != null)
                    {
                        try
                        {
                            CloseStandardReportDocument();
                        }
                        catch (Exception e)
                        {
                            Log.Error("PhilipsSpeechFactory61.Dispose()", e);
                        }
                    }
                    if (dictationRecognizer != null)
                    {
                        try
                        {
                            CloseDictationRecognizer();
                        }
                        catch (Exception e)
                        {
                            Log.Error("PhilipsSpeechFactory61.Dispose()", e);
                        }
                    }
                    if (spellingRecognizer != null)
                    {
                        try
                        {
                            CloseSpellingRecognizer();
                        }
                        catch (Exception e)
                        {
                            Log.Error("PhilipsSpeechFactory61.Dispose()", e);
                        }
                    }
                    // The editor reference is only dropped, not released through ReleaseComObject.
                    // The session closed below is its owner.
                    if (editor != null)
                    {
                        editor = null;
                    }
                    // Still set only when a document close did not reach its own finally, for
                    // example on a corrupt adapter.
                    if (textDocumentDictation != null)
                    {
                        while (Marshal.ReleaseComObject(textDocumentDictation) > 0) ;
                        textDocumentDictation = null;
                    }
                    if (textDocumentStandardReport != null)
                    {
                        while (Marshal.ReleaseComObject(textDocumentStandardReport) > 0) ;
                        textDocumentStandardReport = null;
                    }
                    if (session != null)
                    {
                        try
                        {
                            // A failure to close the session is only logged. Its references are
                            // released anyway.
                            session.Close();
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed to close the session. '{1}'.",
                                                    MethodInfo.GetCurrentMethod().Name, e));
                        }
                        while (Marshal.ReleaseComObject(session) > 0) ;
                        session = null;
                    }
                    if (onlineSyncClient != null)
                    {
                        while (Marshal.ReleaseComObject(onlineSyncClient) > 0) ;
                        onlineSyncClient = null;
                    }
                    if (onlineSyncServer != null)
                    {
                        while (Marshal.ReleaseComObject(onlineSyncServer) > 0) ;
                        onlineSyncServer = null;
                    }
                }

                // Clearing instance means the next Instance call builds a new adapter. isDisposed
                // stops the finalizer from running this again.
                isDisposed = true;
                instance = null;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.Dispose()"));
            }
        }

        /// <summary>
        /// Releases earlier sync client and server objects and builds new ones each call.
        /// failOnError decides whether a failure disables the adapter
        /// through IsCorruptWithNoWarning.
        /// </summary>
        private bool InitSynchronization(bool failOnError)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.InitSynchronization(bool failOnError)"));
            try
            {
                // Returns false without touching the existing sync objects on a corrupt adapter or
                // in dummy mode.
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    // Drops any earlier client and server so that every call starts from a fresh
                    // pair.
                    UninitSynchronization();

                    #region making the server and client objects

                    try
                    {
                        onlineSyncClient = new OnlineSyncClient();
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to create the client. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        if (onlineSyncClient != null)
                        {
                            while (Marshal.ReleaseComObject(onlineSyncClient) > 0) ;
                        }
                        onlineSyncClient = null;
                        if (failOnError)
                        {
                            // With failOnError, a failure disables the adapter through
                            // IsCorruptWithNoWarning. Without it, only false is returned.
                            IsCorruptWithNoWarning = true;
                        }
                        return false;
                    }

                    try
                    {
                        // If the server cannot be created, the client created above stays assigned
                        // until the next UninitSynchronization or Dispose.
                        onlineSyncServer = new OnlineSyncServer();
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to create the server. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        if (onlineSyncServer != null)
                        {
                            while (Marshal.ReleaseComObject(onlineSyncServer) > 0) ;
                        }
                        onlineSyncServer = null;
                        if (failOnError)
                        {
                            IsCorruptWithNoWarning = true;
                        }
                        return false;
                    }

                    #endregion

                    #region opening the client and server

                    try
                    {
                        // Order is open client, open server, connect client to server. Connect
                        // needs both sides open. Any failure returns false and leaves the objects
                        // assigned.
                        onlineSyncClient.Open();
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to open the client. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        if (failOnError)
                        {
                            IsCorruptWithNoWarning = true;
                        }
                        return false;
                    }

                    try
                    {
                        onlineSyncServer.Open();
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to open the server. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        if (failOnError)
                        {
                            IsCorruptWithNoWarning = true;
                        }
                        return false;
                    }
                    try
                    {
                        onlineSyncClient.Connect(onlineSyncServer);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to connect to the server. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        if (failOnError)
                        {
                            IsCorruptWithNoWarning = true;
                        }
                        return false;
                    }

                    #endregion
                    return true;
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.InitSynchronization(bool failOnError)"));
            }
        }

        /// <summary>
        /// Uninitializes on-line syncing.
        /// </summary>
        public override void UninitSynchronization()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.UninitSynchronization()"));
            try
            {
                // Each object is released in its own try so that a failure on the client still
                // lets the server be released. The finally nulls both fields in every case.
                try
                {
                    if (onlineSyncClient != null)
                    {
                        while (Marshal.ReleaseComObject(onlineSyncClient) > 0) ;
                        onlineSyncClient = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to release the sync client. '{1}'.",
                                            MethodInfo.GetCurrentMethod().Name, e));
                }
                try
                {
                    if (onlineSyncServer != null)
                    {
                        while (Marshal.ReleaseComObject(onlineSyncServer) > 0) ;
                        onlineSyncServer = null;
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error objOnlineSyncServer", e);
                }
                finally
                {
                    onlineSyncClient = null;
                    onlineSyncServer = null;
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.UninitSynchronization()"));
            }
        }

        /// <summary>
        /// Synchronizations the needed.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        private bool SynchronizationNeeded(string user, string context)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod() + "(" + MethodInfo.GetCurrentMethod().GetParameters().ToString() + ")");
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    bool syncNeeded = false;
                    LanguageId languageId;
                    try
                    {
                        // The language comes from the sync server here. InitUserDependent asks the
                        // local disk cache instead.
                        languageId = onlineSyncServer.QueryConTextLanguage(context);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        // Failures return false, so SyncUser simply skips synchronizing that
                        // context.
                        return false;
                    }
                    try
                    {
                        Log.Debug("SynchronizeNeeded - Start");
                        // This local hides the myInputChannel field, so whatever GetSyncInfo
                        // writes back through ref never reaches the field.
                        var myInputChannel = new SInputChannel
                                                 {
                                                     bw = Bandwidth.BROAD,
                                                     res = myResolution,
                                                     type = InputChannelId.MICROPHONE
                                                 };
                        var infos = onlineSyncClient.GetSyncInfo((int)AbstractMedcomHandler.hl7Observer.CurrentContextId, user, ref myInputChannel, languageId, context, 0);
                        // Any entry whose statusFlags is not 1 makes synchronization needed. For
                        // example, flags 1 and 3 give true. A null or empty result gives false.
                        if (infos != null && infos.Length > 0)
                        {
                            foreach (var info in infos)
                            {
                                switch (info.statusFlags)
                                {
                                    case 1:
                                        Log.Debug(string.Format("Synchronize not needed for context '{0}'.", context));
                                        break;
                                    default:
                                        Log.Debug(string.Format("Synchronize needed for context '{0}', '{1}'.", context,
                                                                info.dataType.ToString()));
                                        syncNeeded = true;
                                        break;
                                }
                            }
                        }
                        Log.Debug("SynchronizeNeeded - End");
                        return syncNeeded;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to check if synchronization is needed. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Synchronizes the specified user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="context">The context.</param>
        /// <returns>true if synchronization successful</returns>
        private bool Synchronize(string user, string context)
        {
            Log.Debug("Entering " + MethodInfo.GetCurrentMethod() + "(" + MethodInfo.GetCurrentMethod().GetParameters().ToString() + ")");
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    LanguageId languageId;
                    try
                    {
                        // Like SynchronizationNeeded, this takes the language from the server and
                        // builds a local broadband microphone channel. Any failure is logged and
                        // returns false.
                        languageId = onlineSyncServer.QueryConTextLanguage(context);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                    try
                    {
                        Log.Debug(string.Format("Synching user {0} with context {1}.", user, context));
                        var myInputChannel = new SInputChannel
                                                 {
                                                     bw = Bandwidth.BROAD,
                                                     res = myResolution,
                                                     type = InputChannelId.MICROPHONE
                                                 };
                        onlineSyncClient.Synchronize((int)AbstractMedcomHandler.hl7Observer.CurrentContextId, user, ref myInputChannel, languageId, context, 0);
                        Log.Debug(string.Format("user succesfully synced"));
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed exception '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        return false;
                    }
                }
                return false;
            }
            finally
            {
                Log.Debug("Exiting " + MethodInfo.GetCurrentMethod());
            }
        }

        public override bool SyncUser(string user, bool checkRemoveContexts, bool failOnError)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SyncUser(string user, bool failOnError)"));
            try
            {
                Log.Error(string.Format("Syncing speech profile for user {0}", user));
                // Opens a fresh sync pair, which stays open after this method returns. failOnError
                // decides whether a failure disables the adapter.
                if (InitSynchronization(failOnError))
                {
                    // QueryContextsUserServer returns the cached contextsServer once set, so later
                    // calls for a different user get the first user's list. A null result ends
                    // the sync with false.
                    contextsServer = QueryContextsUserServer(user, false);
                    if (contextsServer == null)
                    {
                        return false;
                    }
                    // Deletes local contexts that the server no longer lists. For example, local A
                    // and B with server A removes B from the local cache.
                    if (checkRemoveContexts)
                    {
                        var contextsLocal = QueryContextsUserClient(user);
                        if (contextsLocal != null)
                        {
                            var serverContextsAL = new ArrayList(contextsServer);
                            foreach (string context in contextsLocal)
                            {
                                if (!serverContextsAL.Contains(context))
                                {
                                    RemoveLocalUserContext(user, context);
                                }
                            }
                        }
                    }

                    // Synchronizes each server context that needs it. A failed Synchronize is not
                    // reported, so true means the pass ran, not that every context synchronized.
                    foreach (string context in contextsServer)
                    {
                        if (SynchronizationNeeded(user, context))
                        {
                            Synchronize(user, context);
                        }
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SyncUser(string user, bool failOnError)"));
            }
        }

        /// <summary>
        /// Deletes a users conTexts on the local machine
        /// </summary>
        public void RemoveLocalUserContext(string user, string context)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.RemoveLocalUserContext(string user, string context)"));
            try
            {
                DiskCacheManager objDiskCacheManager = null;
                // Failures are only logged and never thrown. The cache manager is released on
                // every path.
                try
                {
                    objDiskCacheManager = new DiskCacheManagerClass();
                    objDiskCacheManager.DeleteUserConTextData(user, context);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to remove a local user's contexts. '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                }
                finally
                {
                    if (objDiskCacheManager != null)
                    {
                        while (Marshal.ReleaseComObject(objDiskCacheManager) > 0) ;
                    }
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.RemoveLocalUserContext(string user, string context)"));
            }
        }

        /// <summary>
        /// Queries contexts that belong to a user
        /// </summary>
        /// <returns>true if successfull (user context found), false if contexts can not be retrieved.</returns>
        public override bool UserContextAlreadyLocal(string user, string context)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.UserContextAlreadyLocal(string user, string context)"));

            bool result = false;
            DiskCacheManager objDiskCacheManager = null;
            try
            {
                objDiskCacheManager = new Philips.PSP.SmIaDiskCacheManager.DiskCacheManagerClass();
                // LanguageId.UNKNOWN asks for the user's contexts in every language.
                var pvntoutConTexts = objDiskCacheManager.QueryConTexts(user, LanguageId.UNKNOWN);
                if (pvntoutConTexts != null)
                {
                    var list = new ArrayList(pvntoutConTexts);
                    // Exact, case-sensitive match of the context name through Equals.
                    result = list.Contains(context);
                }
                return result;
            }
            catch (COMException e)
            {
                // The code that the inline comment labels as having no entries is logged only at
                // debug level. Every error path falls through to return false.
                if (e.ErrorCode.CompareTo(-2147217646) == 0) //No entries found for user.
                {
                    Log.Debug("PhilipsSpeechFactory61.UserContextAlreadyLocal(string user, string context) User not found on local machine", e);
                }
                else
                {
                    Log.Error(
                        string.Format("Method '{0}' failed to query the user's contexts. '{1}'.",
                                      MethodInfo.GetCurrentMethod().Name, e));
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed to query the user's contexts. '{1}'.",
                                        MethodInfo.GetCurrentMethod().Name, e));
            }
            finally
            {
                if (objDiskCacheManager != null)
                {
                    while (Marshal.ReleaseComObject(objDiskCacheManager) > 0) ;
                }
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.UserContextAlreadyLocal(string user, string context)"));
            }
            return false;
        }

        /// <summary>
        /// Queries context that belong to a user
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>The infos</returns>
        public override string[] QueryContextsUserServer(string user, bool doInit)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.QueryContextsUserServer(string user, bool doInit)"));
            try
            {
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    // The cache check comes before doInit, so once SyncUser has filled
                    // contextsServer, even doInit true queries nothing.
                    if (contextsServer != null)
                    {
                        return contextsServer;
                    }
                    string[] pvntoutConTexts;
                    // With doInit, a temporary sync pair is opened, queried and released again. A
                    // query failure returns null and leaves that pair open until the next
                    // InitSynchronization or UninitSynchronization.
                    if (doInit)
                    {
                        if (InitSynchronization(true))
                        {
                            try
                            {
                                pvntoutConTexts = onlineSyncServer.QueryConTexts(user, LanguageId.UNKNOWN);
                            }
                            catch (Exception e)
                            {
                                Log.Error(string.Format("Method '{0}' failed exception '{1}'.",
                                                        MethodInfo.GetCurrentMethod().Name, e));
                                return null;
                            }
                            UninitSynchronization();
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // Without doInit, the sync server must already be open, as SyncUser leaves
                        // it. A null server throws inside the try and gives null.
                        try
                        {
                            pvntoutConTexts = onlineSyncServer.QueryConTexts(user, LanguageId.UNKNOWN);
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                            return null;
                        }
                    }
                    return pvntoutConTexts;
                }
                return null;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.QueryContextsUserServer(string user, bool doInit)"));
            }
        }

        /// <summary>
        /// Queries contexts that belong to a user
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>The infos</returns>
        public override string[] QueryContextsUserClient(string user)
        {
            // Unlike most methods, this one has no IsCorrupt or versionIA guard. A failure to
            // create the cache manager or to query it gives null, and the finally of the query
            // releases the manager.
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.QueryContextsUserClient(string user)"));
            try
            {
                DiskCacheManager objDiskCacheManager;
                try
                {
                    objDiskCacheManager = new Philips.PSP.SmIaDiskCacheManager.DiskCacheManagerClass();
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to create the diskCacheManager. '{1}'.",
                                            MethodInfo.GetCurrentMethod().Name, e));
                    return null;
                }
                string[] pvntoutConTexts;
                try
                {
                    pvntoutConTexts = objDiskCacheManager.QueryConTexts(user, LanguageId.UNKNOWN);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed to query the user's contexts. '{1}'.",
                                            MethodInfo.GetCurrentMethod().Name, e));
                    return null;
                }
                finally
                {
                    while (Marshal.ReleaseComObject(objDiskCacheManager) > 0) ;
                }
                return pvntoutConTexts;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.QueryContextsUserClient(string user)"));
            }
        }

        /// <summary>
        /// Queries the context language on the client
        /// </summary>
        /// <param name="context">The context name.</param>
        /// <returns></returns>
        public override int QueryContextLanguageClient(string context)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.QueryContextLanguageClient(string context)"));
            try
            {
                // Returns -1 for every failure. Failing to create the cache manager or to query it
                // also marks the adapter corrupt, while a FormatException in the conversion does
                // not.
                if (!IsCorrupt && versionIA != InteractiveVersion.IaNone)
                {
                    LanguageId pvntLanguageId;
                    DiskCacheManager objDiskCacheManager;
                    try
                    {
                        objDiskCacheManager = new DiskCacheManagerClass();
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to create diskCacheManager. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return -1;
                    }
                    try
                    {
                        pvntLanguageId = objDiskCacheManager.QueryConTextLanguage(context);
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to retrieve the context's language. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return -1;
                    }
                    try
                    {
                        return Convert.ToInt32(pvntLanguageId);
                    }
                    catch (FormatException)
                    {
                        return -1;
                    }
                    catch (Exception e)
                    {
                        Log.Error(string.Format("Method '{0}' failed to convert the language. '{1}'.",
                                                MethodInfo.GetCurrentMethod().Name, e));
                        IsCorrupt = true;
                        return -1;
                    }
                    finally
                    {
                        while (Marshal.ReleaseComObject(objDiskCacheManager) > 0) ;
                    }
                }
                return -1;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.QueryContextLanguageClient(string context)"));
            }
        }

        /// <summary>
        /// Gets the audio level.
        /// </summary>
        /// <value>The audio level.</value>
        public override int SilenceDetectionLevel
        {
            get
            {
                try
                {
                    // In offline-only mode the level lives in vorLevelOffline. Otherwise it is the
                    // session's VOR level. Reads give 0 with no session and -1 when the read
                    // fails.
                    if (offlineOnly)
                    {
                        return vorLevelOffline;
                    }
                    if (session != null)
                    {
                        return session.VORLevel;
                    }
                    return 0;
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                    return -1;
                }
            }
            set
            {
                try
                {
                    // With no session and offline-only off, the value is dropped. Write failures
                    // are only logged.
                    if (offlineOnly)
                    {
                        vorLevelOffline = value;
                    }
                    else if (session != null)
                    {
                        session.VORLevel = value;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                }
            }
        }

        /// <summary>
        /// Deletes the loader.
        /// </summary>
        protected override void SmDetach()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SmDetach()"));
            try
            {
                // The handle is zeroed even when SMDetach fails, so the next SmApi61 call attaches
                // again.
                if (hSpeechMagic != 0)
                {
                    SmApi61.SmApiReturnResult error = SmApi61.SMDetach(hSpeechMagic, 0 /* reserved */);
                    if (error != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        Log.Error(string.Format("{0}, SmDetach failed with exception: {1}",
                                                "PhilipsSpeechFactory61.SmDetach()", error));
                    }
                }
                hSpeechMagic = 0;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SmDetach()"));
            }
        }

        /// <summary>
        /// Audios the file length.
        /// </summary>
        /// <returns></returns>
        public override int AudioFileLength()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.AudioFileLength()"));
            try
            {
                // Gives 0 on any failure, including when no dictation document is open.
                return interactiveDocumentDictation.AudioFileLength;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed to retrieve the audio length from the interactive document. {1}",
                                        MethodInfo.GetCurrentMethod().Name, e));
                return 0;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.AudioFileLength()"));
            }
        }

        private void PhilipsSpeechFactoryOnCommand(string grammar, string symbol, string commandText, double confidence, ref SSemanticAttribute[] semanticAttributes, ref string[] textNonterminalTexts, ICommandManipulation commandManipulator)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnCommand(string grammar, string symbol, string commandText, double confidence, ref SSemanticAttribute[] semanticAttributes, ref string[] textNonterminalTexts, ICommandManipulation commandManipulator)"));
            try
            {
                object semanticValue = null;
                // Only the first semantic attribute's value, or null when there is none, reaches
                // HandlePhilipsSpeechCommand. The other arguments are not passed on.
                if(semanticAttributes.Length>0)
                {
                    semanticValue = semanticAttributes[0].value;
                }
                HandlePhilipsSpeechCommand(grammar, semanticValue);
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnCommand(string grammar, string symbol, string commandText, double confidence, ref SSemanticAttribute[] semanticAttributes, ref string[] textNonterminalTexts, ICommandManipulation commandManipulator)"));
            }
        }

        private void PhilipsSpeechFactoryOnWarning(int errorCode)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnWarning(int errorCode)"));
            // The cast accepts any integer. Codes not listed below change neither the counter nor
            // anything else.
            var audioErrorCode = (AudioError) errorCode;
            try
            {
                switch (audioErrorCode)
                {
                    case AudioError.AudioNoSignal:
                    case AudioError.AudioBadSignal:
                    case AudioError.AudioLowSignalQuality:
                    case AudioError.AudioTooQuiet:
                        // Each of the four signal-quality warnings raises the static counter by
                        // one.
                        Treshold = Treshold + 1;
                        break;
                    case AudioError.AudioMulitpleErrors:
                        // ignore error
                        break;
                }

                // Once the counter passes triggerAtLevelValue, it is reset and observers hear of
                // bad quality. For example, with a trigger level of 3, the fourth such warning
                // since the last reset notifies.
                if (Treshold > triggerAtLevelValue)
                {
                    Treshold = 0;
                    NotifyObserversBadQuality();
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnWarning(int errorCode)"));
            }
        }

        private void PhilipsSpeechFactoryOnStateChanged(SessionState newState)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnStateChanged(SessionState newState)"));
            try
            {
                // Observers receive the state's enum name as a string. Their exceptions are logged
                // and swallowed here.
                NotifyObserversStateChanged(newState.ToString());
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Method '{0}' failed because exception :'{1}'.", MethodInfo.GetCurrentMethod().Name, e));
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.PhilipsSpeechFactoryOnStateChanged(SessionState newState)"));
            }
        }

        public bool SessionIsInSpecifiedStates(params SessionState[] preconditions)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SessionIsInSpecifiedStates(params SessionState[] preconditions)"));
            try
            {
                bool oneOfExpectedStatesIsValid = false;
                SessionState curstat;
                try
                {
                    // The state is read once for the whole check. If reading it throws, the result
                    // is false.
                    curstat = session.State;
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Method '{0}' failed exception '{1}'.", MethodInfo.GetCurrentMethod().Name, e));
                    return false;
                }
                // True when the current state equals any of the given states. An empty list always
                // gives false.
                foreach (SessionState sessionState in preconditions)
                {
                    if (curstat.Equals(sessionState))
                    {
                        oneOfExpectedStatesIsValid = true;
                        break;
                    }
                }
                if (!oneOfExpectedStatesIsValid)
                {
                    // On no match, the expected states are joined for the log and the trailing
                    // separator is trimmed. For example, Playback and Dictation give "Playback,
                    // Dictation". The caller's name is taken from the stack frame one level up.
                    string reasons = "";
                    foreach (SessionState sessionState in preconditions)
                    {
                        reasons = reasons + sessionState.ToString() + ", ";
                    }
                    reasons = reasons.Trim(", ".ToCharArray());
                    var stackTrace = new StackTrace();
                    MethodBase method = stackTrace.GetFrame(1).GetMethod();
                    Log.Error("IAState not in following states : " + reasons + " for method: " + method.ReflectedType.Name + "." +
                              method.Name);
                }
                return oneOfExpectedStatesIsValid;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SessionIsInSpecifiedStates(params SessionState[] preconditions)"));
            }
        }

        private void smAudio_ControlDevice(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.smAudio_ControlDevice(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource)"));
            try
            {
                // Forwards the device event's enum name to observers as a string.
                NotifyObserversAudioControlDevice(ControlDeviceEvent.ToString());
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.smAudio_ControlDevice(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource)"));
            }
        }

        /// <summary>
        /// Sets the state of the LED of an Element-ID controlled device
        /// through SmAudio usage.
        /// </summary>
        /// <param name="state">is the state of the Control Feedback processing</param>
        public override void SetLedState(ControlState state, RecordMode recordMode)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SetLedState(ControlState state)"));
            try
            {
                switch (state)
                {
                    case ControlState.Record:
                        // The command LEDs are used when typeActiveRecognizer differs from the
                        // enum's default value and is not DictationRecognizer. Otherwise the
                        // record mode picks between the new-dictation and insert LEDs, and other
                        // modes leave the LED as it is.
                        if (typeActiveRecognizer != default(TypeActiveRecognizer) && !IsInDictationMode)
                        {
                            smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_CmdRecording;
                        }
                        else
                        {
                            if (recordMode == RecordMode.Overwrite || recordMode == RecordMode.Overwrite)
                            {
                                smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_DictRecordingNewDictation;
                            }
                            else if (recordMode == RecordMode.Insert)
                            {
                                smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_DictRecordingInsert;
                            }
                        }
                        break;
                    case ControlState.Play:
                        // Same choice for playback: command LED, or new-dictation or insert
                        // playback LED by record mode.
                        if (typeActiveRecognizer != default(TypeActiveRecognizer) && !IsInDictationMode)
                        {
                            smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_CmdPlaying;
                        }
                        else
                        {
                            if (recordMode == RecordMode.Overwrite || recordMode == RecordMode.Overwrite)
                            {
                                smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_DictPlayingNewDictation;
                            }
                            else if (recordMode == RecordMode.Insert)
                            {
                                smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_DictPlayingInsert;
                            }
                        }
                        break;
                    default:
                        // Any other control state turns the device LED to idle.
                        smAudio.LEDState = SmXAudioLEDState.SmXaudLEDstate_Idle;
                        break;
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SetLedState(ControlState state)"));
            }
        }

        /// <summary>
        /// Activates the control device.
        /// </summary>
        public override void ActivateControlDevice()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.ActivateControlDevice()"));
            try
            {
                // smAudio comes from InitUserIndependent. Before that, this call throws
                // NullReferenceException.
                smAudio.ActivateControlDevice();
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.ActivateControlDevice()"));
            }
        }

        /// <summary>
        /// Deactivates the control device.
        /// </summary>
        public override void DeactivateControlDevice()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.DeactivateControlDevice()"));
            try
            {
                // Same dependency on InitUserIndependent as ActivateControlDevice.
                smAudio.DeactivateControlDevice();
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.DeactivateControlDevice()"));
            }
        }

        /// <summary>
        /// Audios the wizard_ audio wizard complete.
        /// events
        /// </summary>
        /// <param name="result">The result.</param>
        private void audioWizard_AudioWizardComplete(SmXAudioWizardError result)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.audioWizard_AudioWizardComplete(SmXAudioWizardError Result)"));
            try
            {
                // Closing the form ends the modal loop in StartAudioWizard, which then disposes
                // the form.
                transparentForm.Close();


                // Success and the two volume-invalid results all save the wizard's volumes and
                // silence detection level through the base class.
                if (result == SmXAudioWizardError.SmXaudWizardErrorSuccessful || (int) result == AudioWizardPlaybackVolumeInvalid || (int) result == AudioWizardCaptureVolumeInvalid)
                {
                    base.SaveSoundSettings(audioWizard.SilenceDetectionLevel, audioWizard.OutVolumeMaster,
                                           audioWizard.OutVolumeChannel, audioWizard.InVolumeChannel,
                                           audioWizard.InVolumeMaster);
                    // Only a positive silence detection level is applied and reported as a result.
                    // Zero or less counts as failure, although the settings were already saved.
                    if (audioWizard.SilenceDetectionLevel > 0)
                    {
                        SilenceDetectionLevel = audioWizard.SilenceDetectionLevel;
                        NotifyObserversAudioWizardResults();
                    }
                    else
                    {
                        NotifyObserversAudioWizardFailed();
                    }
                }
                else
                {
                    NotifyObserversAudioWizardFailed();
                }
                // Lets RetrieveSoundVolume read the live signal level again.
                audioWizardHandling = false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.audioWizard_AudioWizardComplete(SmXAudioWizardError Result)"));
            }
        }

        /// <summary>
        /// Setsthe user resolution.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        public override void SetUserResolution(int resolution) //call this before InitUser(...)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SetUserResolution(int resolution)"));
            try
            {
                // 1 maps to HIGH and 2 to ADVANCED. Any other value, 3 for example, sets UNKNOWN
                // and marks the adapter corrupt, which blocks the later engine calls.
                switch (resolution)
                {
                    case 1:
                        myResolution = Resolution.HIGH;
                        break;
                    case 2:
                        myResolution = Resolution.ADVANCED;
                        break;
                    default:
                        myResolution = Resolution.UNKNOWN;
                        IsCorrupt = true;
                        break;
                }
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SetUserResolution(int resolution)"));
            }
        }

        /// <summary>
        /// Initializes the spelling recognizer.
        /// </summary>
        private void InitSpellingRecognizer()
        {
            // Opens a spelling recognizer for the stored user and language on the same input
            // channel as the dictation recognizer. No exception is caught here, so callers must
            // handle failures.
            var guidspellrecog = typeof (ISpellingRecognizer).GUID;
            spellingRecognizer = (SpellingRecognizer) session.CreateComponent(ref guidspellrecog);
            string[] allowedGrammars = null;
            // Picks the first relevant grammar whose path ends in the language number followed by
            // R.sgf. For language 9, that is a path ending in 9R.sgf. At most one grammar is used.
            if (relevantGrammars != null && relevantGrammars.Count > 0)
            {
                IEnumerator enu = relevantGrammars.GetEnumerator();
                while (enu.MoveNext())
                {
                    string gramm = (string) enu.Current;
                    var langNr = Convert.ToInt32(myLanguageId);
                    if (gramm.EndsWith(langNr + "R.sgf"))
                    {
                        allowedGrammars = new[] {(string) enu.Current};
                        break;
                    }
                }
            }
            else
            {
                allowedGrammars = new string[0];
            }
            // When no grammar matches, the recognizer opens with an empty list.
            if(allowedGrammars == null) allowedGrammars = new string[0];

            spellingRecognizer.Open2(myUser, ref myInputChannel, myLanguageId, ref allowedGrammars);
        }

        /// <summary>
        /// Switches between the Recognizers.
        /// </summary>
        public override bool SwitchRecognizer()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.SwitchRecognizer()"));
            try
            {
                // Waits a single 800 ms when the session is busy. If it is still not idle
                // afterwards, the method returns false.
                if (session.State == SessionState.KeepingUp || session.State == SessionState.Dictation)
                {
                    Thread.Sleep(800);
                }

                if (session.State == SessionState.NoDictation)
                {
                    if (spellingRecognizer == null)
                    {
                        InitSpellingRecognizer();
                    }
                    // Toggles between the two recognizers. When the target recognizer is missing,
                    // nothing changes but true is still returned. An unset recognizer type gives
                    // false. Unlike HandleSwitchingRecognizer, this call neither restarts
                    // recording nor notifies observers.
                    if (typeActiveRecognizer == TypeActiveRecognizer.DictationRecognizer)
                    {
                        if (spellingRecognizer != null)
                        {
                            session.ActiveRecognizer = spellingRecognizer;
                            typeActiveRecognizer = TypeActiveRecognizer.SpellingRecognizer;
                        }
                    }
                    else if (typeActiveRecognizer == TypeActiveRecognizer.SpellingRecognizer)
                    {
                        if (dictationRecognizer != null)
                        {
                            session.ActiveRecognizer = dictationRecognizer;
                            typeActiveRecognizer = TypeActiveRecognizer.DictationRecognizer;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Error("PhilipsSpeechFactory61.SwitchRecognizer()", e);
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.SwitchRecognizer()"));
            }
        }

        public override bool IsInDictationMode
        {
            get
            {
                try
                {
                    // True only while the dictation recognizer is the active one. Spelling mode,
                    // or the state before any initialization, gives false.
                    if (typeActiveRecognizer == TypeActiveRecognizer.DictationRecognizer)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Log.Error("get_IsInDictationMode", e);
                }
                return false;
            }
        }

        public override string SpeechMagicVersion
        {
            // A fixed version string, independent of what is installed.
            get { return "6.1"; }
        }

        public override string RecordingDevice
        {
            get
            {
                try
                {
                    // Never returns null. An empty string stands for no wizard yet, an empty
                    // device name or a read failure.
                    if (audioWizard == null)
                    {
                        return string.Empty;
                    }

                    string device = audioWizard.RecordingDevice;

                    if(string.IsNullOrEmpty(device)) return  string.Empty;
                    return device;
                }
                catch (Exception e)
                {
                    Log.Error("PhilipsSpeechFactory61.get_RecordingDevice()", e);
                    return string.Empty;
                }
            }
        }

        public override void QueueInsertAutoText(int autoTextId)
        {
            // Queues the autotext identifier as a non-vocal command only while dictating with an
            // active recognizer. In any other state the request is silently ignored.
            if (session.State == SessionState.Dictation && session.ActiveRecognizer != null)
            {
                session.QueueNonVocalCommand(autoTextId);
            }
        }

        public override int GetCurrentActiveInteractiveLanguageId()
        {
            try
            {
                // The numeric value of the language stored by InitUserDependent.
                // LanguageId.UNKNOWN is returned only when the conversion throws.
                return Convert.ToInt32(myLanguageId);
            }
            catch (Exception e)
            {
                Log.Error("int GetCurrentActiveInteractiveLanguageId()", e);
                return (int) LanguageId.UNKNOWN;
            }
        }

        public override string[] GeneratePhonetics(string spokenLike)
        {
            PhoneticTranscriptionQuality quality;
            IPhoneticTranscriber phoneticTranscriber = null;
            try
            {
                phoneticTranscriber = (IPhoneticTranscriber) new PhoneticTranscriberClass();
                // Opens the transcriber for the current language and context. The quality estimate
                // is not used.
                phoneticTranscriber.OpenWithConText(myLanguageId, MyContext);
                string[] alternatives = phoneticTranscriber.Transcribe(spokenLike, out quality);
                int counter = 25;
                // Releases the transcriber at most 24 times: counter is decremented before each
                // test, so 25 becomes 24 on the first pass.
                while (--counter > 0 && Marshal.ReleaseComObject(phoneticTranscriber) > 0)
                {
                }
                return alternatives;
            }
            catch (Exception e)
            {
                Log.Error("string[] GeneratePhonetics(string spokenLike)", e);
                if (phoneticTranscriber != null)
                {
                    while (Marshal.ReleaseComObject(phoneticTranscriber) > 0) ;
                }
            }
            // Any failure returns an empty array rather than null.
            return new string[0];
        }

        public override bool SetInteractiveReportToInactive()
        {
            try
            {
                SessionState[] sessionStates = new SessionState[1];
                sessionStates[0] = SessionState.NoDictation;
                // Only allowed while the session is idle. It detaches whichever document is
                // active, and with none active it still returns true.
                if (!SessionIsInSpecifiedStates(sessionStates))
                {
                    return false;
                }
                if (session.ActiveDocument != null)
                {
                    session.ActiveDocument = null;
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error("bool PhilipsSpeechFactory61::SetInteractiveReportToInactive()", e);
                return false;
            }
        }

        public override bool SetInteractiveReportToActive()
        {
            try
            {
                SessionState[] sessionStates = new SessionState[1];
                sessionStates[0] = SessionState.NoDictation;
                if (!SessionIsInSpecifiedStates(sessionStates))
                {
                    return false;
                }
                // Reattaches the dictation document, never the standard report. With no dictation
                // document open it does nothing and returns true.
                if (interactiveDocumentDictation != null)
                {
                    session.ActiveDocument = interactiveDocumentDictation;
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error("bool PhilipsSpeechFactory61::SetInteractiveReportToInactive()", e);
                return false;
            }
        }

        public override bool InsertFillInFieldInStandardReport(FillInFieldType fillInFieldType, string value)
        {
            try
            {
                Philips.PSP.SmIa.Editor.TextInterface.ISplitInfo splitInfo;
                Philips.PSP.SmIa.Editor.TextInterface.IDeletionInfo deletionInfo;
                switch (fillInFieldType)
                {
                    // Only named fill-in fields are supported. Any other type returns false.
                    case FillInFieldType.NamedFillInField:
                        Philips.PSP.SmIa.Editor.TextInterface.IArea area =
                            textDocumentStandardReport.InsertArea(Philips.PSP.SmIa.Editor.TextInterface.AreaType.JumpPoint, out splitInfo,
                                                                  out deletionInfo);
                        if (area != null)
                        {
                            try
                            {
                                // An empty value leaves the jump point unnamed. An error while
                                // naming is only logged, and the insertion still counts as
                                // success.
                                if (!value.Equals(string.Empty))
                                {
                                    area["SmIaDisplayName"] = value; //new names like Impax_Body
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Error("bool PhilipsSpeechFactory61::InsertFillInFieldInStandardReport(FillInFieldType fillInFieldType, string value)", e);
                            }
                            return true;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error("bool PhilipsSpeechFactory61::InsertFillInFieldInStandardReport(FillInFieldType fillInFieldType, string value)", e);
            }
            return false;
        }

        public override bool DeleteFillInFieldInStandardReport()
        {
            try
            {
                // Deletes every jump point in the current selection by its Id. An empty selection
                // still returns true.
                Philips.PSP.SmIa.Editor.TextInterface.IAreaCollection areas =
                    textDocumentStandardReport.GetSelection(Philips.PSP.SmIa.Editor.TextInterface.AreaType.JumpPoint);
                if (areas != null)
                {
                    IEnumerator enu = areas.GetEnumerator();
                    if (enu != null)
                    {
                        while (enu.MoveNext())
                        {
                            textDocumentStandardReport.DeleteArea(((Philips.PSP.SmIa.Editor.TextInterface.IArea) enu.Current).Id,
                                                                  true);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error("bool PhilipsSpeechFactory61::DeleteFillInFieldInStandardReport()", e);
            }
            return false;
        }

        public override bool RemoveAllLocalProfiles()
        {
            string[] ppszMovedSoundFiles;
            string[] ppszMovedUGIContexts;
            SInputChannel[] ppInputChannelAlignmentNeeded;
            IDiskCacheManager objDiskCacheManager = null;
            try
            {
                objDiskCacheManager = new DiskCacheManagerClass();
                LanguageId[] ppvntoutLanguageIds;
                try
                {
                    // Deletes every language first and then every user from the local cache. The
                    // moved-file and alignment out values are discarded. The first failure stops
                    // the sweep and returns false, and the finally always releases the cache
                    // manager.
                    ppvntoutLanguageIds = objDiskCacheManager.QueryAllLanguages();
                    foreach (var languageId in ppvntoutLanguageIds)
                    {
                        objDiskCacheManager.DeleteLanguageCompletely(languageId, out ppszMovedSoundFiles,
                                                                     out ppszMovedUGIContexts);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return false;
                }

                string[] ppvntoutUsers;
                try
                {
                    ppvntoutUsers = objDiskCacheManager.QueryAllUsers();
                    foreach (var user in ppvntoutUsers)
                    {
                        objDiskCacheManager.DeleteUserCompletely(user, out ppszMovedUGIContexts,
                                                                 out ppInputChannelAlignmentNeeded);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return false;
                }
                return true;
            }
            finally
            {
                if (objDiskCacheManager != null)
                {
                    while (Marshal.ReleaseComObject(objDiskCacheManager) > 0) ;
                }
            }
        }

        /// <summary>
        /// export the current content from the dictation document in a txt file
        /// </summary>
        public override bool ExportText()
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.ExportText()"));
            DocumentConverter docConv = null;
            try
            {
                // Exports the dictation document's current text through a document converter that
                // is released again on every path.
                docConv = new DocumentConverterClass();
                docConv.ExportText(textDocumentDictation);
            }
            catch (Exception e)
            {
                Log.Error("PhilipsSpeechFactory61.ExportText()", e);
                return false;
            }
            finally
            {
                if (docConv != null)
                {
                    while (Marshal.ReleaseComObject(docConv) > 0) ;
                }


                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.ExportText()"));
            }

            return true;
        }

        /// <summary>
        /// Submit the offline job from the in Impax provided byte array, using a locally assigned dictation key to track the job.
        /// </summary>
        /// <param name="dictationKey">the dictation key, which is a primary key in the Impax database model (has to be unique).</param>
        /// <param name="wave">the byte array holding the wave audio encoded file.</param>
        /// <param name="dictationPriority"> </param>
        /// <param name="useContextAdaptation"> </param>
        /// <param name="useAcousticAdaptation"> </param>
        /// <param name="smUserName"> </param>
        /// <param name="smContext"> </param>
        /// <returns>true, if queueing the job was successful, otherwise false.</returns>
        public override bool SubmitOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext)"));

            try
            {
                // The job name comes from the key, for example key 42 gives Dictation42.
                // DeleteDictationInPhilips builds the same name to find the job.
                string jobname = "Dictation" + dictationKey;

                string fullQualifiedFileNameWaveFile;
                try
                {
                    // The audio is written to a new GUID-named .wav file under tempLocation. Only
                    // an IOException is handled here. Other write errors reach the outer catch,
                    // which also returns false.
                    fullQualifiedFileNameWaveFile = Path.Combine(tempLocation, string.Format("{0}.wav", Guid.NewGuid()));
                    using (FileStream fileStreamWave = File.OpenWrite(fullQualifiedFileNameWaveFile))
                    {
                        fileStreamWave.Write(wave, 0, wave.Length);
                        fileStreamWave.Close();
                    }
                }
                catch (IOException e)
                {
                    Log.Error("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) Failed to write wave file to ", e);
                    return false;
                }

                if (hSpeechMagic == 0)
                {
                    // Attaches on first use with fixed host and client names. The handle is kept
                    // for later calls until SmDetach.
                    var error = SmApi61.SMAttach("HOST_IMPAX", 100, null, "IMPAX", out hSpeechMagic, 0);
                    if (error != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        Log.Error(string.Format("{0}, SmAttach failed with exception: {1}", "PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext)", error));
                        return false;
                    }
                }

                // Get info and remove job if it exists.
                var jobInfoExisting = new SmApi61.SMJOBINFO3 {stInputChannel = new SmApi61.SMINPUTCHANNEL2()};
                // Sets dwSize to the structure's marshalled size before the lookup call.
                jobInfoExisting.dwSize = Marshal.SizeOf(jobInfoExisting);

                SmApi61.SmApiReturnResult smErr = SmApi61.SMGetJobInfo(hSpeechMagic, jobname, jobInfoExisting, 0 /* reserved */);

                bool jobAlreadyRegistered;

                // A found job is replaced, a missing job is new, and any other lookup result
                // throws into the outer catch, which returns false.
                switch (smErr)
                {
                    case SmApi61.SmApiReturnResult.SM_OK:
                        jobAlreadyRegistered = true;
                        break;
                    case SmApi61.SmApiReturnResult.SMAPI_ERR_JOB_NOT_FOUND:
                        jobAlreadyRegistered = false;
                        break;
                    default:
                        throw new Exception("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) Unexpected Error during Job Check.");
                }

                if (jobAlreadyRegistered)
                {
                    // Removes the existing job of the same name so that a resubmission replaces it
                    // instead of colliding.
                    if (SmApi61.SMRemoveJob(hSpeechMagic, jobname, 0 /* reserved */) != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        throw new Exception("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) Could not remove existing job from the SpeechMagic.");
                    }
                }

                // The new job waits for recognition with the given priority, author and context,
                // and points at the written wave file with bMoveSoundFile set. The context
                // adaptation flag sets three fields together. The input channel is a broadband
                // microphone with unknown language.
                var jobInfo = new SmApi61.SMJOBINFO3
                                  {
                                      enJobStatus = SmApi61.SMJOBSTATUS.SMJOB_RECOGNITION_PENDING,
                                      lPriority = dictationPriority,
                                      szJobName = jobname,
                                      szAuthor = smUserName,
                                      szConText = smContext,
                                      szJobDescription = "Offline Dictation created in Impax",
                                      szSpeechFile = fullQualifiedFileNameWaveFile,
                                      bMoveSoundFile = true,
                                      lUserDefined1 = 0,
                                      lUserDefined2 = 0,
                                      lReserved = 0,
                                      bUseForAcousticAdaptation = useAcousticAdaptation,
                                      bAdaptLM = useContextAdaptation,
                                      bDetectUWs = useContextAdaptation,
                                      bDetectUGIs = useContextAdaptation,
                                      stInputChannel = new SmApi61.SMINPUTCHANNEL2
                                                           {
                                                               enInputChannelType = SmApi61.SMINPUTCHANNEL.SM_ICT_MICROPHONE,
                                                               enLanguageId = SmApi61.SMLANGUAGEID.SM_LANGUAGE_ID_UNKNOWN,
                                                               enBandWidth = SmApi61.SMBANDWIDTH.SM_BANDWIDTH_BROAD
                                                           }
                                  };
                // Maps the stored resolution to the job's input channel. UNKNOWN, or anything
                // unset, maps to the unknown resolution.
                switch (myResolution)
                {
                    case Resolution.ADVANCED:
                        jobInfo.stInputChannel.enResolution = SmApi61.SMRESOLUTION.SM_RESOLUTION_ADVANCED;
                        break;
                    case Resolution.HIGH:
                        jobInfo.stInputChannel.enResolution = SmApi61.SMRESOLUTION.SM_RESOLUTION_HIGH;
                        break;
                    default:
                        jobInfo.stInputChannel.enResolution = SmApi61.SMRESOLUTION.SM_RESOLUTION_UNKNOWN;
                        break;
                }
                jobInfo.stInputChannel.lReserved = 0;
                // The size is computed again after all fields are set, right before the job is
                // queued.
                jobInfo.dwSize = Marshal.SizeOf(jobInfo);

                smErr = SmApi61.SMQueueJob(hSpeechMagic, "", jobInfo, null /* no iwords  */, IntPtr.Zero, 0 /* reserved */);

                // Only SM_OK counts as queued. Any other result is logged and returns false, and
                // the wave file written above is left where it is.
                if (smErr == SmApi61.SmApiReturnResult.SM_OK)
                {
                    Log.Debug("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) " + jobname + ": Succeeded importing the job for offline recognition.");
                    return true;
                }
                else
                {
                    Log.Error("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) " + jobname + ": Failed to import the job for offline recognition.");
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error("PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext) Failed to queue offline job into Philips", e);
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.QueueOfflineJob(int dictationKey, byte[] wave, int dictationPriority, bool useContextAdaptation, bool useAcousticAdaptation, string smUserName, string smContext)"));
            }
        }

        /// <summary>
        /// Query context profiles of a particular user from the local SM-profilemanager
        /// which means only storages on that host the server is runnung are evaluated
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>The infos</returns>
        public override string[] QueryContextsUserClientNoInteractive(string user)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.QueryContextsUserClientNoInteractive(string user)"));
            // attach speech magic, if not done yet.
            try
            {
                // Returns the cache whichever user is asked for. Only a run that found at least
                // one context fills it.
                if (contextsOffline != null)
                {
                    return contextsOffline;
                }

                if (hSpeechMagic == 0)
                {
                    SmApi61.SmApiReturnResult error = SmApi61.SMAttach("HOST_IMPAX", 100, null, "IMPAX",
                                                        out hSpeechMagic, 0);
                    if (error != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        Log.Error(string.Format("{0}, SmAttach failed with exception: {1}",
                                                "PhilipsSpeechFactory61.QueryContextsUserClientNoInteractive(string user)",
                                                error));
                        return null;
                    }
                }

                bool firstContext = true;
                int conTextValue;

                SmApi61.SmApiReturnResult enError = SmApi61.SmApiReturnResult.SM_OK;

                // 127 zero characters converted to ANSI occupy 128 bytes including the terminator,
                // matching the buffer size of 128 passed below.
                string strContextName = new String('\0', 128 /* max size */ - 1);
                IntPtr szContextName = Marshal.StringToHGlobalAnsi(strContextName);

                // loop through all context of all languages and read the ones for 'user'.
                ArrayList contextsList = null;
                while (enError == SmApi61.SmApiReturnResult.SM_OK)
                {
                    // Passes 1 while firstContext is true and 2 on later calls. The loop runs
                    // until the call stops returning SM_OK.
                    enError = SmApi61.SMGetConTextName(hSpeechMagic, user, szContextName, 128, firstContext ? 1 : 2, out conTextValue, 0);
                    if (enError == SmApi61.SmApiReturnResult.SM_OK)
                    {
                        string context = null;
                        if (firstContext)
                        {
                            contextsList = new ArrayList();
                            firstContext = false;
                        }

                        try
                        {
                            context = Marshal.PtrToStringAnsi(szContextName);
                        }
                        catch (Exception e)
                        {
                            Log.Error("PhilipsSpeechFactory61.QueryContextsUserClientNoInteractive(string user)", e);
                        }

                        // Empty names and names that could not be read are skipped.
                        if (contextsList != null && context != null && context.Length > 0)
                        {
                            contextsList.Add(context);
                        }
                    }
                }

                Marshal.FreeHGlobal(szContextName);

                // SMAPI_ERR_RETRIEVAL_FINISHED is the normal end of the enumeration. If no context
                // was found, contextsOffline stays null, null is returned, and the next call
                // queries again.
                if (enError == SmApi61.SmApiReturnResult.SMAPI_ERR_RETRIEVAL_FINISHED)
                {
                    if (contextsList != null)
                    {
                        contextsOffline = (String[]) contextsList.ToArray(typeof (string));
                    }

                    return contextsOffline;
                }

                // Any other end result gives null, and the cache is left unchanged.
                Log.Error("PhilipsSpeechFactory61.QueryContextsUserClientNoInteractive(string user)" + enError);
                return null;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.QueryContextsUserClientNoInteractive(string user)"));
            }
        }

        /// <summary>
        /// Delete the offline job in speech, using a locally assigned dictation key to track the job.
        /// </summary>
        /// <param name="dictationKey">the dictation key, which is a primary key in the Impax database model (has to be unique).</param>
        /// <returns>true, if the job was successfully removed from speech, otherwise false.</returns>
        public override bool DeleteDictationInPhilips(int dictationKey)
        {
            Log.Debug(string.Format("Entering {0}", "PhilipsSpeechFactory61.DeleteDictationInPhilips(int dictationKey)"));

            try
            {
                // An attach failure is thrown and turned into false by the catch below.
                if (hSpeechMagic == 0)
                {
                    SmApi61.SmApiReturnResult error = SmApi61.SMAttach("HOST_IMPAX", 100, null, "IMPAX",
                                                        out hSpeechMagic, 0);
                    if (error != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        throw new Exception(string.Format("SmAttach failed with exception: {0}", error));
                    }
                }

                // Get info and remove job if it exists.
                var jobname = "Dictation" + dictationKey;
                var jobInfoExisting = new SmApi61.SMJOBINFO3 {stInputChannel = new SmApi61.SMINPUTCHANNEL2()};
                jobInfoExisting.dwSize = Marshal.SizeOf(jobInfoExisting);
                SmApi61.SmApiReturnResult smErr = SmApi61.SMGetJobInfo(hSpeechMagic, jobname, jobInfoExisting,
                                                  0 /* reserved */);
                bool jobAlreadyRegistered;
                // A missing job is not an error. The method still returns true after nothing was
                // removed.
                switch (smErr)
                {
                    case SmApi61.SmApiReturnResult.SM_OK:
                        jobAlreadyRegistered = true;
                        break;
                    case SmApi61.SmApiReturnResult.SMAPI_ERR_JOB_NOT_FOUND:
                        jobAlreadyRegistered = false;
                        break;
                    default:
                        throw new Exception("Unexpected Error during Job Check.");
                }
                if (jobAlreadyRegistered)
                {
                    if (SmApi61.SMRemoveJob(hSpeechMagic, jobname, 0 /* reserved */) != SmApi61.SmApiReturnResult.SM_OK)
                    {
                        throw new Exception("Could not remove existing job from the SpeechMagic.");
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error("PhilipsSpeechFactory61.DeleteDictationInPhilips(int dictationKey)", e);
                return false;
            }
            finally
            {
                Log.Debug(string.Format("Exiting {0}", "PhilipsSpeechFactory61.DeleteDictationInPhilips(int dictationKey)"));
            }
        }

        internal class WndZOrder
        {
            /// <summary>
            /// Window z-order handle values as used with the Win32 SetWindowPos call. The last two
            /// are -1 and -2 written as unsigned values.
            /// </summary>
            public const uint HWND_TOP = 0;
            public const uint HWND_BOTTOM = 1;
            public const uint HWND_TOPMOST = 0xffffffff;
            public const uint HWND_NOTOPMOST = 0xfffffffe;
        }

        internal class WndPos
        {
            /// <summary>
            /// SetWindowPos flag bits. Each is a distinct power of two, so flags combine with
            /// bitwise OR.
            /// </summary>
            public static ushort SWP_NOSIZE = 0x0001;
            public static ushort SWP_NOMOVE = 0x0002;
            public static ushort SWP_NOZORDER = 0x0004;
            public static ushort SWP_NOREDRAW = 0x0008;
            public static ushort SWP_NOACTIVATE = 0x0010;
            public static ushort SWP_FRAMECHANGED = 0x0020;
            public static ushort SWP_SHOWWINDOW = 0x0040;
            public static ushort SWP_HIDEWINDOW = 0x0080;
            public static ushort SWP_NOCOPYBITS = 0x0100;
            public static ushort SWP_NOOWNERZORDER = 0x0200;
            public static ushort SWP_NOSENDCHANGING = 0x0400;
        }

        #endregion
    }
}
