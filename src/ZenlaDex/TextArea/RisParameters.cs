/*
 * Fetches a fixed batch of configuration values from a remote parameter service in one call and
 * turns each raw string into a typed property. Topics and Items are parallel arrays in which index
 * i names one parameter. The service returns a string array in the same order, and GetRISParam
 * passes values[i] to the parse method written for that index. Callers construct an instance, call
 * Initialize, and only then read the properties, which until then hold their type defaults. Most
 * parse methods catch their own errors, so a malformed value affects only its own property, and
 * the speech flag is further checked against the local machine registry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Microsoft.Win32;

using log4net;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Properties have private setters and are written only by the parse methods below, so they
    /// reflect the last fetch. A property whose parse method receives null or fails often keeps its
    /// previous value, which on the first fetch is the C# default (false, 0 or null); the comments
    /// on each method say which properties fall back to an explicit value instead.
    /// </summary>
    public class RisParameters : RisParameterBase
    {
        #region Properties
        /// <summary>
        /// QdspeechInstalled
        /// </summary>
        public bool QdSpeechInstalled { get; private set; }
        
        /// <summary>
        /// SpeechInstalled
        /// </summary>
        public bool SpeechInstalled { get; private set; }

        /// <summary>
        /// OMS installed ?
        /// </summary>
        public bool OMSInstalled { get; private set; }

        /// <summary>
        /// True if the format of data stored in the RIS is RTF, 
        /// false if it is word.
        /// </summary>
        public bool StorageFormatIsRTF { get; private set; }

        /// <summary>
        /// Taken verbatim from values[4], the WORDPROCESSING/DOCPATH pair; it stays null if the
        /// service returns null there, and no check is made that the text is a usable path.
        /// </summary>
        public string TempPath { get; private set; }

        /// <summary>
        /// TEXTAREA.ISSAMEAUTHORANDDONEBY.
        /// </summary>
        public SameAuthorDoneBy SameAuthorDoneByParam { get; private set; }

        /// <summary>
        /// TEXTAREA.INSERTADDEDUM.
        /// </summary>
        public int InsertAddendum { get; private set; }

        /// <summary>
        /// TEXTAREA.TEXTDOCVAL.
        /// </summary>
        public string TextDocVal { get; private set; }

        /// <summary>
        /// TEXTAREA.TEXTDOCFORMAT.
        /// </summary>
        public int TextDocFormat { get; private set; }

        /// <summary>
        /// TEXTAREA.DICTPRIORITY.
        /// </summary>
        public int DictPriority { get; private set; }

        /// <summary>
        /// TEXTAREA.ALWAYSINSERTSTATUSLINE
        /// </summary>
        public InsertStatusLine StatusLineNeed { get; private set; }

        /// <summary>
        /// TEXTAREA.TEXT_REPORTVALSTATUS.
        /// </summary>
        public string StatusLineText { get; private set; }

        /// <summary>
        /// TEXTAREA.TEXT_ADDENDUMVALSTATUS.
        /// </summary>
        public string StatuslineAddendumText { get; private set; }

        /// <summary>
        /// TEXTAREA.MAPPINGRQEXTODICTPRIORITY.
        /// </summary>
        public Dictionary<int, int> ExamToDictationPriorityMapping { get; private set; }

        /// <summary>
        /// TEXTAREA.INTERACTIVE_AUDIOQUALITY
        /// </summary>
        public int ThresholdAudioQuality { get; private set; }

        /// <summary>
        /// TEXTAREA.ALLOWCHANGEEXAMSSELECTION
        /// </summary>
        public bool AllowExamReselection { get; private set; }

        /// <summary>
        /// TEXTAREA.DICT_INCLALLEXAMS
        /// </summary>
        public bool DictIncludeAllExams { get; private set; }

        /// <summary>
        /// TEXTAREA.ACOUST_ADAPT
        /// </summary>
        public bool UseAcoustAdapt { get; private set; }

        /// <summary>
        /// TEXTAREA.CONTEXT_ADAPT
        /// </summary>
        public bool UseContextAdapt { get; private set; }

        /// <summary>
        /// TEXTAREA.ADDENDUM
        /// </summary>
        public bool AddendumEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.PROXY_SIGNING
        /// </summary>
        public bool ProxySignOffEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.PROTECTDOCUMENT
        /// </summary>
        public bool ProtectDocument { get; private set; }

        /// <summary>
        /// TEXTAREA.DALMETRO_SHORTCUTS
        /// </summary>
        public int DalmetroShortcuts { get { return dalmetroShortcuts; } }
        
        /// <summary>
        /// TEXTAREA.PROTOCOLVIEWER_SHORTCUTS
        /// </summary>
        public int ProtocolViewerShortcuts { get { return protocolViewerShortcuts; } }

        /// <summary>
        /// TEXTAREA.ENABLE_DELETE
        /// </summary>
        public bool DeleteReportEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.ENABLE_UNVALIDATE
        /// </summary>
        public bool UnvalidateReportEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.DISABLE_SUBMINT_FOR_CORR
        /// </summary>
        public bool IASubmitEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.DISABLE_SUSPEND
        /// </summary>
        public bool SuspendEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.DISABLE_ONLINE
        /// </summary>
        public bool OnlineSpeechEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.OPEN_EOL_PRINT_TO
        /// </summary>
        public bool EOLPrintToDefault { get; private set; }

        /// <summary>
        /// TEXTAREA.PLAYBEEP: indierct recording feed back
        /// </summary>
        public bool PlayBeep { get; private set; }

        /// <summary>
        /// SPEECH.AUDIOFEEDBACK: dartiation mode recording feed back
        /// </summary>
        public bool AudioFeedBack { get; private set; }

        /// <summary>
        /// TEXTAREA.WINDINGSPEED
        /// </summary>
        public int WindingSpeed { get; private set; }

        /// <summary>
        /// TEXTAREA.OVERLOADUSER
        /// </summary>
        public bool UsePhysicianSpeechSettings { get; private set; }

        /// <summary>
        /// TEXTAREA.USEWATERMARK
        /// </summary>
        public bool UseWatermark { get; private set; }

        /// <summary>
        /// TEXTAREA.ENABLEPRELIMINARY
        /// </summary>
        public bool EnablePreliminary { get; private set; }

        /// <summary>
        /// TEXTAREA.AUTOPRELIMINARY
        /// </summary>
        public bool AutoPreliminary { get; private set; }

        /// <summary>
        /// TEXTAREA.DISABLE_DIGDIC
        /// </summary>
        public bool DigitalDictationEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.DISABLE_OFFLINE
        /// </summary>
        public bool OfflineDictationEnabled { get; private set; }

        /// <summary>
        /// TEXTAREA.USE_SERVER_MODE
        /// </summary>
        public bool UseServerMode { get; private set; }

        /// <summary>
        /// TEXTAREA.EXTENDED_SIGNOFF_AND_EDIT
        /// </summary>
        public bool ExtendedSignoffAndEditRights { get; private set; }

        /// <summary>
        /// TEXTAREA.USE_AUTOTEXT_PACKAGE
        /// </summary>
        public bool UseAutotextPackage { get; private set; }

        /// <summary>
        /// TEXTAREA.TWO_VALIDATION_BUTTONS
        /// </summary>
        public bool EnableTwoValidationButtons { get; private set; }

        /// <summary>
        /// TEXTAREA.QPLANNER_SHORTCUTS
        /// </summary>
        public int QplannerShortcuts { get { return qplannerShortcuts; } }

        /// <summary>
        /// TEXTAREA.QPORDER_SHORTCUTS
        /// </summary>
        public int QporderShortcuts { get { return qporderShortcuts; } }

        /// <summary>
        /// TEXTAREA.AUTOBACKSPACE
        /// </summary>
        public int AutoBackSpaceInterval { get; private set; }

        /// <summary>
        /// TEXTAREA.REVIEWERINVOICINGPHYS
        /// </summary>
        public SameReviewerBillingDoc SameReviewerInvoicingPhys { get; private set; }

        /// <summary>
        /// WORDPROCESSING.BEGINBOOKMARK
        /// </summary>
        public string BeginBookmark { get; private set; }

        /// <summary>
        /// WORDPROCESSING.ENDBOOKMARK
        /// </summary>
        public string EndBookmark { get; private set; }

        /// <summary>
        /// WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC
        /// </summary>
        public bool PatientAutotextDynamic { get; private set; }

        /// <summary>
        /// REPORTING.ABNORMALFLAG
        /// </summary>
        public AbnormalFlagMode AbnormalFlagMode { get; private set; }

        /// <summary>
        /// TEXTAREA.KEEP_STANDARD_TEXT_FORMAT
        /// </summary>
        public bool KeepStandardTextFormat { get; private set; }
        #endregion

        #region Private
        /// <summary>
        /// Static, so one logger serves every instance; routine progress and recoverable parse
        /// failures are written here, while failures caught by the outer catch blocks go through
        /// ExceptionLogger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("RisParameters");
        /// <summary>
        /// Number of available shortcuts in Quasar Order
        /// </summary>
        private int dalmetroShortcuts;

        /// <summary>
        /// Number of available shortcuts in Protocol Viewer
        /// </summary>
        private int protocolViewerShortcuts;

        /// <summary>
        /// Number of available shortcuts in Quasar Planner
        /// </summary>
        private int qplannerShortcuts;

        /// <summary>
        /// Number of available shortcuts in Quasar Order
        /// </summary>
        private int qporderShortcuts;

        /// <summary>
        /// WebServices instance
        /// </summary>
        private readonly WebServices services;

        /// <summary>
        /// Flags that determines if this instance has been initialized.
        /// </summary>
        private bool initialized;
        #endregion

        # region Parameters
        /// <summary>
        /// The raw parameter values last fetched from the RIS.
        /// </summary>
        public static string[] Values;

        /// <summary>
        /// Parallel to Items: Topics[i] and Items[i] together name the parameter whose raw value
        /// comes back as values[i] and is parsed by the matching call in GetRISParam. Adding a
        /// parameter means appending to both arrays at the same index and adding a parse call for
        /// that index; inserting in the middle would shift every later value onto the wrong parse
        /// method.
        /// </summary>
        public static string[] Topics = new string[]{
			"SPEECH",         // 0  Speech.Installed
			"TEXTAREA",       // 1  Textarea.QdspeechInt_Installed
			"QBRIDGE",        // 2  Qbridge.Installed
			"WORDPROCESSING", // 3  Textbrowser.StorageFormat
			"WORDPROCESSING", // 4  Textbrowser.DocPath
			"PROTOCOL",       // 5  SameAuthorAndDoneBy
			"LETTER",         // 6  InsertAddendum
			"LETTER",         // 7  Textbrowser.TEXT_DocVal
			"LETTER",         // 8  Textbrowser.TEXT_DocFormat
			"DICT_DEFAULT",   // 9  Speech.Dictation.Priority
			"LETTER",         // 10 STATUSLINE_TEXT
			"LETTER",         // 11 ATAYLSINSERT
			"LETTER",         // 12 STATUSLINE_ADD_TEXT
			"EXAMPRIORITY",   // 13 MAPPINGRQEXTODICTPRIORITY
			"SPEECH",         // 14 THRESHOLD_INTERACTIVE_AUDIO_QUALITY
			"WORDPROCESSING",  // 15 ALLOWCHANGEEXAMSSELECTION
			"SPEECH",         // 16 DICT_INCLALLEXAMS
			"RECOGNITION",    // 17 Recognition.UseAcoustAdapt
			"RECOGNITION",    // 18 Recognition.UseContextAdapt
			"LETTER",         // 19 Addendum
			"WORDPROCESSING", // 20 ProtectDocument
			"TEXTAREA",		// 21 DalmetroShortcuts
			"TEXTAREA",		// 22 ENABLE_DELETE
			"TEXTAREA",		// 23 ENABLE_UNVALIDATE
			"TEXTAREA",       // 24 DISABLE_SUSPEND
			"TEXTAREA",       // 25 DISABLE_SUBMIT_FOR_CORR
			"TEXTAREA",       // 26 DISABLE_ONLINE
			"TEXTAREA",       // 27 OPEN_EOL_PRINT_TO
			"REPORTING",      // 28 PROXY_SIGNING
			"SPEECH",         // 29 PLAYBEEP
			"SPEECHNOTE",     // 30 MONKEYCHATTER
			"SPEECHNOTE",     // 31 WINDINGSPEED
			"SPEECH",         // 32 OVERLOADUSER
			"LETTER",         // 33 USEWATERMARKS
			"LETTER",         // 34 PRELIMINARY
			"LETTER",         // 35 AUTOPRELIMINARY
			"TEXTAREA",       // 36 DISABLE_DIGDIC
			"TEXTAREA",       // 37 DISABLE_OFFLINE
			"RECOGNITION",    // 38 USE_SERVER_MODE
			"TEXTAREA",       // 39 EXTENDED_SIGNOFF_AND_EDIT
			"TEXTAREA",       // 40 TWO_VALIDATION_BUTTONS
			"WORDPROCESSING", // 41 USE_AUTOTEXT_PACKAGE
			"TEXTAREA",		// 42 QPLANNER_SHORTCUTS
			"TEXTAREA",		// 43 QPORDER_SHORTCUTS
			"SPEECHNOTE",     // 44 AUTOBACKSPACE
             "TEXTAREA",      // 45 PROTOCOLVIEWER_SHORTCUTS
			"PROTOCOL",       // 46 SAMEREVIEWERINVOICINGPHYS
			"WORDPROCESSING", // 47 BEGINBOOKMARK
			"WORDPROCESSING", // 48 ENDBOOKMARK
			"WORDPROCESSING", // 49 PATIENT_AUTOTEXT_DYNAMIC
			"REPORTING",      // 50 ABNORMAL_FLAG
			"TEXTAREA"			//51 KEEP_STANDARD_TEXT_FORMAT
        };

        /// <summary>
        /// Item names in the same order as Topics; both arrays have 52 entries, indices 0 through
        /// 51, and GetRISParam reads values up to index 51, so the service must return at least
        /// that many strings. Some item names repeat under different topics, as INSTALLED does at 0
        /// and 2, so the topic is needed to tell them apart.
        /// </summary>
        public static string[] Items = new string[]{ 
			"INSTALLED",   // 0 
			"QDSPEECHINT_INSTALLED", // 1 
			"INSTALLED", // 2 
			"STORAGEFORMAT",   // 3 
			"DOCPATH",    // 4 
			"SAMEAUTHORANDDONEBY", // 5 
			"ADDENDUM_INSERT", // 6 
			"TEXT_DOCVAL_INITIALS", // 7 
			"TEXT_DOCVAL_SIGNATURE", // 8 
			"PRIORITY", // 9 
			"TEXT_REPORTVALSTATUS", // 10 
			"ALWAYS_ADD_STATUS_LINE", // 11  
			"TEXT_ADDENDUMVALSTATUS", // 12 
			"MAPPINGRQEXTODICTPRIORITY", // 13 
			"INTERACTIVE_AUDIOQUALITY", // 14 
			"ALLOWCHANGEEXAMSSELECTION", // 15 
			"DICT_INCLALLEXAMS", // 16 
			"ACOUST_ADAPT", // 17 
			"CONTEXT_ADAPT", // 18 
			"ADDENDUM", // 19 
			"PROTECTDOCUMENT", // 20 
			"DALMETRO_SHORTCUTS", // 21 
			"ENABLE_DELETE", // 22 
			"ENABLE_UNVALIDATE", // 23 
			"DISABLE_SUSPEND", // 24 
			"DISABLE_SUBMIT_FOR_CORR", // 25 
			"DISABLE_ONLINE", // 26 
			"EOL_PRINT_TO_DEFAULT", // 27
			"PROXY_SIGNING", // 28 
			"PLAYBEEP", // 29
			"MONKEYCHATTER", // 30
			"WINDINGSPEED",  // 31
			"OVERLOADUSER", // 32 
			"USEWATERMARKS", // 33 
			"PRELIMINARY", // 34 
			"AUTOPRELIMINARY", // 35  
			"DISABLE_DIGDIC", // 36 
			"DISABLE_OFFLINE", // 37 
			"USE_SERVER_MODE", // 38 
			"EXTENDED_SIGNOFF_AND_EDIT", // 39 
			"TWO_VALIDATION_BUTTONS", // 40 
			"USE_AUTOTEXT_PACKAGE", // 41 
			"QPLANNER_SHORTCUTS", // 42 
			"QPORDER_SHORTCUTS", // 43 
			"AUTOBACKSPACE", // 44 
			"PROTOCOLVIEWER_SHORTCUTS", // 45 
			"SAMEREVIEWERINVOICINGPHYS", // 46
			"BEGINBOOKMARK", // 47 
			"ENDBOOKMARK", // 48 
			"PATIENT_AUTOTEXT_DYNAMIC", // 49
			"ABNORMAL_FLAG",               // 50
			"KEEP_STANDARD_TEXT_FORMAT"    // 51 
        };
        #endregion

        #region RisParameter

        /// <summary>
        /// Constructs a new instance.
        /// Please note that this instance is no
        /// singleton!
        /// </summary>
        /// <param name="services">The webservices instance used to access
        /// the server functions.</param>
        public RisParameters(WebServices services)
        {
            // Only stores the services reference; nothing is fetched here, so every property keeps
            // its type default until Initialize runs, and a null services value surfaces only when
            // GetRISParam first uses it and its own catch logs the resulting exception.
            this.services = services;
        }


        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Calling this again re-fetches and re-parses every parameter except the two whose
            // parse methods return early once initialized is true, so those two keep the values
            // from the first run.
            try
            {
                log.Debug("Initialize(): fetching RIS parameters");
                // GetRISParam catches and logs its own exceptions, so control normally returns
                // here and the next line runs even when the fetch failed; this catch only sees
                // errors thrown outside that method's try block.
                GetRISParam();
                // Set after the first pass, so ParseKeepStandardTextFormat and
                // ParseEnableTwoValidationButtons parse on that pass and skip every later one.
                this.initialized = true;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "Initialize(): could not fetch RIS parameters", true, true);
            }
        }

        /// <summary>
        /// Makes the single service call and dispatches each returned string by index. If the
        /// returned array has fewer than 52 entries, the first missing index throws
        /// IndexOutOfRangeException, the outer catch logs it, and every parse call from that index
        /// on is skipped; properties parsed earlier in the same pass are already updated. If both
        /// service attempts fail, nothing is parsed and Values keeps whatever an earlier fetch
        /// stored.
        /// </summary>
        private void GetRISParam()
        {
            log.Info("GetRISParam(): getting ris param");
            // Everything inside, the service call and all 52 parse calls, shares this one catch,
            // so the first exception that escapes a call ends the whole batch at that point.
            try
            {
                string[] values;
                // The first failure is swallowed and the identical call is made once more; a
                // second failure is not caught here and falls through to the outer catch, which
                // logs it and skips all parsing.
                try
                {
                    // Topics, Items and the local machine name are sent in this one request, and
                    // the retry below reuses the same three arguments.
                    values = services.RisInfoService.GetParameterValues(
                            Topics, Items, Environment.MachineName);
                }
                catch
                {
                    // Accept one error, e.g. username or password was wrong => accept 1x errors
                    values = services.RisInfoService.GetParameterValues(
                        Topics, Items, Environment.MachineName);
                }

                // Stored before parsing, so it holds the raw strings even if a later parse step
                // fails; because the field is static, a fetch by any instance replaces what
                // earlier instances stored.
                Values = values;
                //Philips Audimax E/W speech Installed
                ParseSpeechInstalled(values[0]);
                // Each parse call is independent of the others; what matters is that the index it
                // reads matches the Topics/Items position of its parameter. Only an exception that
                // escapes a call, such as one from a short array, stops the calls that follow.
                ParseTextareaQdspeechint_installed(values[1]);
                ParseQbridgeInstalled(values[2]);
                ParseStorageFormat(values[3]);
                ParseTempPath(values[4]);
                ParseSameAuthorDoneBy(values[5]);
                ParseInsertAddendum(values[6]);
                ParseTextDocVal(values[7]);
                ParseTextDocFormat(values[8]);
                ParseDictationPriority(values[9]);
                ParseText_ReportValStatus(values[10]);
                ParseAllwaysAddStatusLine(values[11]);
                ParseText_AddendumValStatus(values[12]);
                ParseMappingRqexToDictPriority(values[13]);
                ParseInteractiveAudioQuality(values[14]);
                ParseReselectExams(values[15]);
                ParseDictIncludeAllExams(values[16]);
                ParseUseAcoustAdapt(values[17]);
                ParseUseContextAdapt(values[18]);
                ParseUseAddendum(values[19]);
                ParseProtectDocument(values[20]);
                ParseDalmetroShortcuts(values[21]);
                ParseDeleteEnabled(values[22]);
                ParseUnvalidateEnabled(values[23]);
                ParseDisableSuspend(values[24]);
                ParseDisableSubmitForCorrection(values[25]);
                ParseDisableOnline(values[26]);
                ParseEOLPrintToDefault(values[27]);
                ParseProxySigning(values[28]);
                ParsePlayBeep(values[29]);
                // Index 30 is the SPEECHNOTE/MONKEYCHATTER pair in Topics and Items, and its value
                // is what sets AudioFeedBack.
                ParseAudioFeedBack(values[30]);
                ParseWindingSpeed(values[31]);
                ParseUsePhysicianSpeechSettings(values[32]);
                ParseUseWatermark(values[33]);
                ParseEnablePreliminary(values[34]);
                ParseAutoPreliminary(values[35]);
                ParseDisableDigdic(values[36]);
                ParseDisableOffline(values[37]);
                ParseUseServerAdaptation(values[38]);
                ParseExtendedSignoffAndEditRights(values[39]);
                ParseEnableTwoValidationButtons(values[40]);
                ParseUseAtextgenPackage(values[41]);
                ParseQplannerShortcuts(values[42]);
                ParseQporderShortcuts(values[43]);
                ParseAutoBackSpace(values[44]);
                ParseProtocolViewerShortcuts(values[45]);
                ParseSameReviewerInvoicingPhysician(values[46]);
                ParseBeginBookmark(values[47]);
                ParseEndBookmark(values[48]);
                ParsePatientAutotextDynamic(values[49]);
                ParseAbnormalFlagMode(values[50]);
                // Index 51 is the last entry of both arrays; a new parameter would take index 52
                // here and in both arrays.
                ParseKeepStandardTextFormat(values[51]);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetRISParam(): could not get speech param", true, true);
            }

        }

        /// <summary>
        /// Unlike most parse methods here, this one is guarded by the initialized flag, so it takes
        /// effect only on the first fetch of an instance.
        /// </summary>
        private void ParseKeepStandardTextFormat(string stringvalue)
        {
            // Returns before parsing once initialized is true, leaving KeepStandardTextFormat at
            // its first-fetch value even though the fresh raw string is still stored in Values.
            if (this.initialized)
            {
                return;
            }

            try
            {
                // Null becomes an explicit false; any other string is judged by
                // ParamValueIsTrueAsBoolean from the base class.
                if (stringvalue != null)
                {
                    KeepStandardTextFormat = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    KeepStandardTextFormat = false;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseKeepStandardTextFormat(): could not get TEXTAREA.KEEP_STANDARD_TEXT_FORMAT param", true, true);
            }
        }

        /// <summary>
        /// Sets SpeechInstalled in two stages: the parameter value first, then, only if that gave
        /// true, a registry check on the local machine that can turn it back to false. A false or
        /// null parameter skips the registry entirely.
        /// </summary>
        private void ParseSpeechInstalled(string stringvalue)
        {
            log.Debug("RisParameters::ParseSpeechInstalled : parsing speech param");
            try
            {
                if (stringvalue != null)
                {
                   log.Debug("RisParameters::ParseSpeechInstalled : Check the parameter.");
                    // At this point only the parameter decides; the registry check below can still
                    // overrule a true.
                    SpeechInstalled = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    log.Info("RisParameters::ParseSpeechInstalled : No parameter found.");
                    SpeechInstalled = false;
                }

                // Registry lookups happen only on this branch. If opening or reading a key throws,
                // for example for lack of access, the outer catch logs it and SpeechInstalled
                // keeps the true set from the parameter.
                if (SpeechInstalled)
                {
                    log.Info("RisParameters::ParseSpeechInstalled : parameter Speech Installed value is true.");

                    // Check for SpeechMagic E/B
                    object executableObject = null;
                    bool spmagReg = false; // Registry Key available?

                    // check registry
                    using (RegistryKey spmRegKeyCurrent = Registry.LocalMachine.OpenSubKey(
                        @"Software\Philips Speech\Shared\DictationCore\1.0"))
                    {

                    // When the first key exists its Executable value is read and the fallback key
                    // is not consulted, even if that value turns out to be missing.
                    if (spmRegKeyCurrent != null)
                    {
                        executableObject = spmRegKeyCurrent
                            .GetValue("Executable");
                        spmagReg = true; // speechmagic installed
                    }
                    else
                    {
                        // Fallback key, opened only when the first key is absent; here the Version
                        // value is what is read.
                        using (RegistryKey spmRegKeyEarly = Registry.LocalMachine.OpenSubKey(
                            @"Software\Philips Speech\SpeechMagic\Backend"))
                        {
                            if (spmRegKeyEarly != null)
                            {
                                executableObject = spmRegKeyEarly.GetValue("Version");
                                spmagReg = true; // speechmagic installed
                            }
                        }
                    }
                    }


                    // The final result needs both a key to exist and the value read from it to be
                    // non-null with a non-empty string form. Example: key found but value missing
                    // gives executableObject null, so SpeechInstalled becomes false; key found
                    // with a non-empty value keeps it true.
                    if (spmagReg)
                    {
                        SpeechInstalled = (executableObject != null
                            && executableObject.ToString().Length > 0);
                    }
                    else
                    {
                        // No key at either location means the parameter's true is overruled.
                        SpeechInstalled = false;
                    }
                    if (SpeechInstalled)
                    {
                        log.Debug("RisParameters::ParseSpeechInstalled : Registry key found and confirms that SpeechMagic is installed.");
                    }
                    else
                    {
                        log.Info("RisParameters::ParseSpeechInstalled : Parameter is true, but Registry key was not found, no SpeechMagic installed.");
                    }

                }


            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "RisParameters::ParseSpeechInstalled : Could not get speech param", true, true);
            }
        }

        /// <summary>
        /// Uses its own fixed set of accepted strings instead of ParamValueIsTrueAsBoolean,
        /// compared exactly and case-sensitively.
        /// </summary>
        private void ParseTextareaQdspeechint_installed(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                   // Only J, Y, 1, j and y give true. Examples: "y" gives true, while "Yes",
                   // "TRUE", "0" and " Y" with a leading space all give false.
                   QdSpeechInstalled =
                        stringvalue.Equals("J") || stringvalue.Equals("Y")
                        || stringvalue.Equals("1") || stringvalue.Equals("j")
                        || stringvalue.Equals("y");
                }
                else
                {
                    QdSpeechInstalled = false;
                }

                if (QdSpeechInstalled)
                {
                    log.Info("GetQdSpeechParamCallback(): qdspeech is installed");
                }
                else
                {
                    log.Info("GetQdSpeechParamCallback(): qdspeech is not installed");
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetQdSpeechParamCallback(): could not get qdspeech param", true, true);
            }
        }

        /// <summary>
        /// Sets OMSInstalled from the QBRIDGE/INSTALLED pair at index 2, using an accepted set that
        /// differs from both the base-class helper and the one in
        /// ParseTextareaQdspeechint_installed.
        /// </summary>
        private void ParseQbridgeInstalled(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    // The comparison ignores case under the invariant culture and accepts only 2,
                    // TRUE or Y. Examples: "true" and "y" give true, but "1" or "J" give false.
                    OMSInstalled = (String.Compare(stringvalue, "2", true, CultureInfo.InvariantCulture) == 0) ||
                        (String.Compare(stringvalue, "TRUE", true, CultureInfo.InvariantCulture) == 0) ||
                        (String.Compare(stringvalue, "Y", true, CultureInfo.InvariantCulture) == 0);
                }
                else
                {
                    OMSInstalled = false;
                }

                if (OMSInstalled)
                {
                    log.Info("GetOmsParamCallback(): QBridge is installed");
                }
                else
                {
                    log.Info("GetOmsParamCallback(): QBridge is not installed");
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetOmsParamCallback(): could not handle OmsParam", true, true);
            }
        }

        /// <summary>
        /// A null value gives false, the same as any format other than RTF.
        /// </summary>
        private void ParseStorageFormat(string stringvalue)
        {
            log.Info("GetStorageFormatParamCallback(): getting storage format param");
            try
            {
                if (stringvalue != null)
                {
                    // Case-insensitive exact comparison: "rtf" and "RTF" give true, while "RTF "
                    // with a trailing space or any other text gives false.
                    StorageFormatIsRTF = (String.Compare(stringvalue, "RTF", true,
                        CultureInfo.InvariantCulture) == 0);
                }
                else
                {
                    StorageFormatIsRTF = false;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetStorageFormatParamCallback(): could not get storage format param", true, true);
            }
        }
        
        /// <summary>
        /// A null value leaves TempPath as it was, so on a repeated fetch a previously read path
        /// survives; an empty string is stored as it is.
        /// </summary>
        private void ParseTempPath(string stringvalue)
        {
            log.Info("GetTempPathParamCallback(): getting temp path param");
            try
            {
                if (stringvalue != null)
                {
                    TempPath = stringvalue;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetTempPathParamCallback(): could not get temp path param", true, true);
            }
        }
        
        /// <summary>
        /// Maps the codes 2 to 5 onto SameAuthorDoneBy members; every other value falls to
        /// DoNotChangeDoneBy.
        /// </summary>
        private void ParseSameAuthorDoneBy(string stringvalue)
        {
            log.Info("GetSameAuthorDoneByParamCallback(): getting same author param");
            try
            {
                // A C# switch on a null string matches no case and goes to default, so null gives
                // DoNotChangeDoneBy without an exception. Matching is exact: "1", "6" or " 2" also
                // give the default.
                switch (stringvalue)
                {
                    case "2":
                        SameAuthorDoneByParam = SameAuthorDoneBy.ChangeDoneByWithAuthorAfterConfirmation;
                        break;

                    case "3":
                        SameAuthorDoneByParam = SameAuthorDoneBy.AlwaysChangeDoneByWithAuthor;
                        break;

                    case "4":
                        SameAuthorDoneByParam = SameAuthorDoneBy.ChangeDoneByWithReviewerAfterConfirmation;
                        break;

                    case "5":
                        SameAuthorDoneByParam = SameAuthorDoneBy.AlwaysChangeDoneByWithReviewer;
                        break;

                    default:
                        SameAuthorDoneByParam = SameAuthorDoneBy.DoNotChangeDoneBy;
                        break;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetSameAuthorDoneByParamCallback(): could not get same author param", true, true);
            }
        }

        /// <summary>
        /// Unlike ParseSameAuthorDoneBy, this method does nothing at all on null, leaving
        /// SameReviewerInvoicingPhys at its previous or default value.
        /// </summary>
        private void ParseSameReviewerInvoicingPhysician(string stringvalue)
        {
            if (stringvalue != null)
            {
                SameReviewerInvoicingPhys = SameReviewerBillingDoc.DoNotChange;
                try
                {
                    switch (stringvalue)
                    {
                        case "2":
                            SameReviewerInvoicingPhys = SameReviewerBillingDoc.UserConfirmation;
                            break;
                        case "3":
                            SameReviewerInvoicingPhys = SameReviewerBillingDoc.ChangeWithoutWarning;
                            break;
                        // Both "1" and any unlisted string, such as "0" or "abc", give
                        // OnlyChangeInReportingDialog; only "2" and "3" select the other members.
                        case "1":
                        default:
                            SameReviewerInvoicingPhys = SameReviewerBillingDoc.OnlyChangeInReportingDialog;
                            break;
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "ParseSameReviewerInvoicingPhysician(): could not get param PROTOCOL.ReviewerInvoicingPhysician", true, true);
                }
            }
        }
        /// <summary>
        /// Accepts only 0 or 1; any other number is forced to 0, and null leaves the previous
        /// value.
        /// </summary>
        private void ParseInsertAddendum(string stringvalue)
        {
            log.Info("GetInsertAddendumCallback(): getting insert addendum param");
            try
            {
                if (stringvalue != null)
                {
                    try
                    {
                        // Convert.ToInt32 throws FormatException for non-numeric text, handled
                        // just below, but OverflowException for numbers outside the int range;
                        // that one reaches the outer catch and the property keeps its previous
                        // value.
                        this.InsertAddendum = Convert.ToInt32(stringvalue);
                        // Example: "1" stays 1, while "2" or "-1" become 0.
                        if (this.InsertAddendum > 1 || this.InsertAddendum < 0)
                        {
                            this.InsertAddendum = 0;
                        }
                    }
                    catch (FormatException fe)
                    {
                        log.Info(fe.Message);
                        this.InsertAddendum = 0;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetInsertAddendumCallback(): could not get insert addendum param", true, true);
            }
        }
        
        /// <summary>
        /// Stored verbatim; null leaves the previous value and an empty string is kept as empty.
        /// </summary>
        private void ParseTextDocVal(string stringvalue)
        {
            log.Info("GetTextDocValCallback(): getting text doc val param");
            try
            {
                if (stringvalue != null)
                {
                    this.TextDocVal = stringvalue;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetTextDocValCallback(): could not get text doc val param", true, true);
            }
        }

        /// <summary>
        /// Same pattern as ParseInsertAddendum, with the accepted range widened to 0 through 6.
        /// </summary>
        private void ParseTextDocFormat(string stringvalue)
        {
            log.Info("GetTextDocFormatCallback(): getting text doc format param");
            try
            {
                if (stringvalue != null)
                {
                    try
                    {
                        this.TextDocFormat = Convert.ToInt32(stringvalue);
                        // Example: "6" stays 6, "7" or "-1" become 0, and "x" becomes 0 through
                        // the FormatException branch.
                        if (this.TextDocFormat > 6 || this.TextDocFormat < 0)
                        {
                            this.TextDocFormat = 0;
                        }
                    }
                    catch (FormatException fe)
                    {
                        log.Info(fe.Message);
                        this.TextDocFormat = 0;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetTextDocFormatCallback(): could not get text doc format param", true, true);
            }
        }
        
        /// <summary>
        /// No range check and no fallback value: a parsable integer, including zero or a negative
        /// number, is taken as it is, and anything unparsable leaves DictPriority unchanged.
        /// </summary>
        private void ParseDictationPriority(string stringvalue)
        {
            log.Info("GetDictationPriorityCallback(): getting dictation priority param");
            try
            {
                if (stringvalue != null)
                {
					try
					{
	                    // int.Parse failures of any kind, format or overflow, are caught right
	                    // here and logged at Info level, so they never reach ExceptionLogger.
	                    this.DictPriority = int.Parse(stringvalue);
					}
					catch (Exception ex)
					{
						log.Info("GetDictationPriorityCallback: ", ex);
					}
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetDictationPriorityCallback(): could not get dictation priority param", true, true);
            }
        }
        
        /// <summary>
        /// Stored verbatim; null leaves the previous status line text.
        /// </summary>
        private void ParseText_ReportValStatus(string stringvalue)
        {
            log.Info("ParseText_ReportValStatus(): getting dictation priority param");
            try
            {
                if (stringvalue != null)
                {
                    this.StatusLineText = stringvalue;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseText_ReportValStatus(): could not get TEXT_REPORTVALSTATUS param", true, true);
            }
        }
        
        /// <summary>
        /// Turns a boolean parameter into the two-valued InsertStatusLine setting.
        /// </summary>
        private void ParseAllwaysAddStatusLine(string stringvalue)
        {
            log.Info("GetDictationPriorityCallback(): getting dictation priority param");
            try
            {
                if (stringvalue != null)
                {
                    // True gives Always and any other non-null value gives ValidationChange; null
                    // skips the assignment, so on the first fetch StatusLineNeed keeps the enum's
                    // default value.
                    this.StatusLineNeed = ParamValueIsTrueAsBoolean(stringvalue) ? InsertStatusLine.Always : InsertStatusLine.ValidationChange;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetDictationPriorityCallback(): could not get ALWAYS_ADD_STATUS_LINE param", true, true);
            }
        }
        
        /// <summary>
        /// Same verbatim pattern as ParseText_ReportValStatus, writing StatuslineAddendumText.
        /// </summary>
        private void ParseText_AddendumValStatus(string stringvalue)
        {
            log.Info("GetText_AddendumValStatusCallback(): getting Text Addendum Val Status param");
            try
            {
                if (stringvalue != null)
                {
                    this.StatuslineAddendumText = stringvalue;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetText_AddendumValStatusCallback(): could not get text addendum param", true, true);
            }
        }
        
        /// <summary>
        /// MAPPINGRQEXTODICTPRIORITY
        /// E.g., MAPPINGRQEXTODICTPRIORITY=LU-900,CT-800,US-800,DX-600,MG-600
        /// Every exam has a priority with the highest value 900 and the lowest value being 600. 
        /// If you do not want an exam to have a certain priority, then leave it out (do not allocate a dummy priority).
        /// The priority allocation is based on the examcodes of the exams. 
        /// If an exam fits more than one of your allocated priorities, then the "middle value" on the left of the equalsign 
        /// will be chosen. 
        /// In the above example an exam with the examcodes LUOPT and LUREC for instance, 
        /// then the middle value between 90 and 48 is 70, so, the exam will get a priority of 700
        /// </summary>
        /// <param name="stringvalue"></param>
        private void ParseMappingRqexToDictPriority(string stringvalue)
        {
            log.Info("ParseMappingRqexToDictPriority(): getting exam to dictation priority mapping param");
            try
            {
                // Null, empty or a single "-" all count as no mapping and produce an empty
                // dictionary rather than null, so readers can enumerate the property without a
                // null check once this method has run.
                if (!string.IsNullOrEmpty(stringvalue) && stringvalue != "-")
                {
                    // KeyValueConverter receives "," and "-" as its separator arguments, with int
                    // requested for both key and value types; if it throws, the catch below still
                    // leaves an empty dictionary.
                    this.ExamToDictationPriorityMapping = KeyValueConverter.GetKeyValues<int, int>(",", "-", stringvalue);
                }
                else
                {
                    this.ExamToDictationPriorityMapping = new Dictionary<int, int>();
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseMappingRqexToDictPriority(): could not get dictation priority param", true, true);
                // Reset to an empty dictionary after logging; the converter's result is assigned
                // only on success, so a failed conversion never leaves a partly filled or stale
                // mapping.
                this.ExamToDictationPriorityMapping = new Dictionary<int, int>();
            }
        }
        
        /// <summary>
        /// Every path through this method assigns a value, with 50 as the fallback for null,
        /// non-numeric, zero, negative or overflowing input.
        /// </summary>
        private void ParseInteractiveAudioQuality(string stringvalue)
        {
            log.Info("ParseInteractiveAudioQuality(): getting threshold Interactive Audio Quality param");
            try
            {
                if (stringvalue != null)
                {
                    try
                    {
                        this.ThresholdAudioQuality = Convert.ToInt32(stringvalue);
                        // Example: "75" stays 75, while "0" or "-10" become 50; there is no upper
                        // bound, so "500" is kept.
                        if (this.ThresholdAudioQuality <= 0)
                        {
                            this.ThresholdAudioQuality = 50;
                        }
                    }
                    catch (FormatException fe)
                    {
                        log.Info(fe.Message);
                        this.ThresholdAudioQuality = 50;
                    }
                }
                else
                {
                    this.ThresholdAudioQuality = 50; //Default
                }
            }
            catch (Exception e)
            {
                // Reached mainly by OverflowException from Convert.ToInt32, which the inner catch
                // does not handle; the fallback is set before logging.
                this.ThresholdAudioQuality = 50;
                ExceptionLogger.LogException(e, "ParseInteractiveAudioQuality(): could not get INTERACTIVE_AUDIOQUALITY param", true, true);
            }
        }
        
        /// <summary>
        /// Like several boolean parsers below, null skips the assignment and keeps the previous
        /// value, and any other string goes through ParamValueIsTrueAsBoolean.
        /// </summary>
        private void ParseReselectExams(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.AllowExamReselection = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseReselectExams(): could not get ALLOWCHANGEEXAMSSELECTION param", true, true);
            }
        }
        
        private void ParseDictIncludeAllExams(string stringvalue)
        {
            log.Info("ParseDictIncludeAllExams(): getting Dict Include All Exams param");
            try
            {
                if (stringvalue != null)
                {
                    this.DictIncludeAllExams = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDictIncludeAllExams(): could not get DictIncludeAllExams param", true, true);
            }
        }
        
        /// <summary>
        /// Null keeps the previous UseAcoustAdapt value; there is no explicit fallback.
        /// </summary>
        private void ParseUseAcoustAdapt(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    UseAcoustAdapt = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseAcoustAdapt(): could not get ACOUST_ADAPT param", true, true);
            }
        }
        
        /// <summary>
        /// Null keeps the previous UseContextAdapt value, matching ParseUseAcoustAdapt.
        /// </summary>
        private void ParseUseContextAdapt(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    UseContextAdapt = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseContextAdapt(): could not get CONTEXT_ADAPT param", true, true);
            }
        }
        
        /// <summary>
        /// Null keeps the previous AddendumEnabled value.
        /// </summary>
        private void ParseUseAddendum(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.AddendumEnabled = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseAddendum(): could not get Addendum param", true, true);
                // Set after logging, so a conversion failure never leaves AddendumEnabled true
                // from an earlier fetch; unlike the other boolean parsers, this one has an
                // explicit failure value.
                this.AddendumEnabled = false;
            }
        }
        
        /// <summary>
        /// Follows the null-keeps-previous boolean pattern for ProtectDocument.
        /// </summary>
        private void ParseProtectDocument(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.ProtectDocument = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseProtectDocument(): could not get PROXY_SIGNING param", true, true);
            }
        }

        /// <summary>
        /// Parses an optional count in which null, empty, the literal text null in any letter case,
        /// and non-numeric input all mean 0.
        /// </summary>
        private void ParseDalmetroShortcuts(string stringvalue)
        {
            // Always starts from 0, so every non-numeric outcome ends at 0 rather than at a value
            // from an earlier fetch.
            this.dalmetroShortcuts = 0;
            try
            {
                // An empty string is treated the same as null and skips parsing, keeping the 0 set
                // above.
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    // Compares while ignoring case under the current culture, so "null", "NULL"
                    // and "Null" are all treated as no value.
                    if (string.Compare(stringvalue, "null", true) != 0)
                    {
                        // int.TryParse writes straight into the backing field and sets it to 0
                        // when parsing fails, so "abc" gives 0 and a log line; "12" gives 12, and
                        // negative numbers such as "-3" are accepted unchanged.
                        if (!int.TryParse(stringvalue, out this.dalmetroShortcuts))
                        {
                            log.Info("ParseDalmetroShortcuts: Unable to convert to int: '" + stringvalue + "'");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDalmetroShortcuts(): could not get TEXTAREA.DALMETRO_SHORTCUTS param", true, true);
            }
        }

        private void ParseProtocolViewerShortcuts(string stringvalue)
        {
           // The same reset-then-parse rules as ParseDalmetroShortcuts apply: null, empty, "null" or
           // non-numeric text gives 0.
           protocolViewerShortcuts = 0;
            try
            {
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    if (string.Compare(stringvalue, "null", true) != 0)
                    {
                        if (!int.TryParse(stringvalue, out this.protocolViewerShortcuts))
                        {
                            log.Info("ParseProtocolViewerShortcuts: Unable to convert to int: '" + stringvalue + "'");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseProtocolViewerShortcuts(): could not get TEXTAREA.PROTOCOLVIEWER_SHORTCUTS param", true, true);
            }
        }

        /// <summary>
        /// Null keeps the previous DeleteReportEnabled value; there is no explicit default.
        /// </summary>
        private void ParseDeleteEnabled(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.DeleteReportEnabled = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDeleteEnabled(): could not get ENABLE_DELETE param", true, true);
            }
        }
        
        /// <summary>
        /// Null keeps the previous UnvalidateReportEnabled value; there is no explicit default.
        /// </summary>
        private void ParseUnvalidateEnabled(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.UnvalidateReportEnabled = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUnvalidateEnabled(): could not get ENABLE_UNVALIDATE param", true, true);
            }
        }
        
        /// <summary>
        /// The parameter says whether suspend is disabled, so the property stores the inverse and
        /// defaults to enabled when the value is null.
        /// </summary>
        private void ParseDisableSuspend(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    // Example: a value that ParamValueIsTrueAsBoolean accepts as true gives
                    // SuspendEnabled false; any value it rejects gives true.
                    this.SuspendEnabled = !ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.SuspendEnabled = true; //set a default
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDisableSuspend(): could not get DISABLE_SUSPEND param", true, true);
            }
        }

        /// <summary>
        /// Same inverted pattern as ParseDisableSuspend, feeding IASubmitEnabled from the
        /// DISABLE_SUBMIT_FOR_CORR item at index 25.
        /// </summary>
        private void ParseDisableSubmitForCorrection(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.IASubmitEnabled = !ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.IASubmitEnabled = true; //set a default

                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDisableSubmitForCorrection(): could not get DISABLE_SUBMINT_FOR_CORR param", true, true);
            }
        }

        /// <summary>
        /// Also inverted: OnlineSpeechEnabled is true unless the DISABLE_ONLINE value reads as
        /// true, and it is true on null.
        /// </summary>
        private void ParseDisableOnline(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.OnlineSpeechEnabled = !ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.OnlineSpeechEnabled = true; //set a default
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDisableOnline(): could not get DISABLE_ONLINE param", true, true);
            }
        }

        /// <summary>
        /// Unlike the plain boolean parsers, null forces EOLPrintToDefault to false instead of
        /// keeping the previous value.
        /// </summary>
        private void ParseEOLPrintToDefault(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.EOLPrintToDefault = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.EOLPrintToDefault = false; //set a default
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseEOLPrintToDefault(): could not get EOL_PRINT_TO_DEFAULT param", true, true);
            }
        }

        /// <summary>
        /// Null keeps the previous ProxySignOffEnabled value.
        /// </summary>
        private void ParseProxySigning(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.ProxySignOffEnabled = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseProxySigning(): could not get PROXY_SIGNING param", true, true);
            }
        }

        /// <summary>
        /// PlayBeep follows the null-keeps-previous pattern and reads the SPEECH/PLAYBEEP pair at
        /// index 29.
        /// </summary>
        private void ParsePlayBeep(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.PlayBeep = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParsePlayBeep(): could not get PLAYBEEP param", true, true);
            }

        }

        /// <summary>
        /// Null keeps the previous AudioFeedBack value.
        /// </summary>
        private void ParseAudioFeedBack(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.AudioFeedBack = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseAudioFeedBack(): could not get AUDIOFEEDBACK param", true, true);
            }
        }

        /// <summary>
        /// Every path assigns WindingSpeed, with 5 as the fallback for null, non-numeric or
        /// overflowing input.
        /// </summary>
        private void ParseWindingSpeed(string stringvalue)
        {
            log.Info("ParseWindingSpeed(): getting threshold Interactive Audio Quality param");
            try
            {
                if (stringvalue != null)
                {
                    try
                    {
                        // No range check follows, unlike ParseInteractiveAudioQuality: "0" gives 0
                        // and "-2" gives -2.
                        this.WindingSpeed = Convert.ToInt32(stringvalue);
                    }
                    catch (FormatException fe)
                    {
                        log.Info(fe.Message);
                        this.WindingSpeed = 5;
                    }
                }
                else
                {
                    this.WindingSpeed = 5; //Default
                }
            }
            catch (Exception e)
            {
                // Reached mainly by OverflowException, which the inner FormatException catch lets
                // through; the fallback is set before logging.
                this.WindingSpeed = 5;
                ExceptionLogger.LogException(e, "ParseWindingSpeed(): could not get winding speed param", true, true);
            }
        }

        /// <summary>
        /// Null keeps the previous UsePhysicianSpeechSettings value.
        /// </summary>
        private void ParseUsePhysicianSpeechSettings(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.UsePhysicianSpeechSettings = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUsePhysicianSpeechSettings(): could not get SPEECH.OVERLOADUSER param", true, true);
            }
        }

        /// <summary>
        /// Null keeps the previous UseWatermark value.
        /// </summary>
        private void ParseUseWatermark(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.UseWatermark = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseWatermark(): could not get USEWATERMARK param", true, true);
            }
        }

        /// <summary>
        /// Null keeps the previous EnablePreliminary value.
        /// </summary>
        private void ParseEnablePreliminary(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.EnablePreliminary = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseEnablePreliminary(): could not get ENABLEPRELIMINARY param", true, true);
            }
        }

        /// <summary>
        /// Parsed on its own; nothing in this class makes AutoPreliminary depend on
        /// EnablePreliminary, so both can be true or either one alone.
        /// </summary>
        private void ParseAutoPreliminary(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.AutoPreliminary = ParamValueIsTrueAsBoolean(stringvalue);
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseAutoPreliminary(): could not get AUTOPRELIMINARY param", true, true);
            }
        }

        /// <summary>
        /// Inverted like the other Disable parsers: DigitalDictationEnabled is true on null and
        /// false only when the value reads as true.
        /// </summary>
        private void ParseDisableDigdic(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.DigitalDictationEnabled = !ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.DigitalDictationEnabled = true; //set a default
                }


            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDisableDigdic(): could not get DISABLE_DIGDIC param", true, true);
            }
        }

        /// <summary>
        /// Same inverted pattern for OfflineDictationEnabled, which is true on null.
        /// </summary>
        private void ParseDisableOffline(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.OfflineDictationEnabled = !ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.OfflineDictationEnabled = true; //set a default
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseDisableOffline(): could not get DISABLE_OFFLINE param", true, true);
            }
        }

        /// <summary>
        /// Null forces UseServerMode to false rather than keeping the previous value; the item read
        /// is RECOGNITION/USE_SERVER_MODE at index 38.
        /// </summary>
        private void ParseUseServerAdaptation(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.UseServerMode = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.UseServerMode = false;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseServerAdaptation(): could not get RECOGNITION.USE_SERVER_MODE param", true, true);
            }
        }

        /// <summary>
        /// Null forces ExtendedSignoffAndEditRights to false rather than keeping the previous
        /// value.
        /// </summary>
        private void ParseExtendedSignoffAndEditRights(string stringvalue)
        {
            try
            {
                if (stringvalue != null)
                {
                    this.ExtendedSignoffAndEditRights = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.ExtendedSignoffAndEditRights = false;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseExtendedSignoffAndEditRights(): could not get TEXTAREA.EXTENDED_SIGNOFF_AND_EDIT param", true, true);
            }
        }

        /// <summary>
        /// Guarded by initialized like ParseKeepStandardTextFormat, so EnableTwoValidationButtons
        /// is fixed by the first fetch and a later Initialize call leaves it unchanged.
        /// </summary>
        private void ParseEnableTwoValidationButtons(string stringvalue)
        {
            if (this.initialized)
            {
                return;
            }

            try
            {
                if (stringvalue != null)
                {
                    this.EnableTwoValidationButtons = ParamValueIsTrueAsBoolean(stringvalue);
                }
                else
                {
                    this.EnableTwoValidationButtons = false;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseEnableTwoValidationButtons(): could not get TEXTAREA.TWO_VALIDATION_BUTTONS param", true, true);
            }
        }

        private void ParseUseAtextgenPackage(string stringvalue)
        {
            try
            {
                // The && short-circuits, so null gives false without calling
                // ParamValueIsTrueAsBoolean; a repeated fetch therefore cannot leave a stale true
                // when the value is missing.
                this.UseAutotextPackage = stringvalue != null && ParamValueIsTrueAsBoolean(stringvalue);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseUseAtextgenPackage(): could not get WORDPROCESSING.USE_ATEXTGEN_PACKAGE param", true, true);
            }
        }

        /// <summary>
        /// Reads the value of TEXTAREA.QPLANNER_SHORTCUTS.
        /// Expects either a null value, an empty string or
        /// a string that may be parsed to an int value.
        /// </summary>
        private void ParseQplannerShortcuts(string stringvalue)
        {
            // Reset first, so null, empty, "null" in any case, or text that int.TryParse rejects
            // all leave 0; "4" gives 4.
            qplannerShortcuts = 0;
            try
            {
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    if (string.Compare(stringvalue, "null", true) != 0)
                    {
                        if (!int.TryParse(stringvalue, out this.qplannerShortcuts))
                        {
                            log.Info("ParseQplannerShortcuts: Unable to convert to int: '" + stringvalue + "'");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseQplannerShortcuts(): could not get TEXTAREA.QPLANNER_SHORTCUTS param", true, true);
            }
        }

        /// <summary>
        /// Reads the value of TEXTAREA.QPORDER_SHORTCUTS.
        /// Expects either a null value, an empty string or
        /// a string that may be parsed to an int value.
        /// </summary>
        private void ParseQporderShortcuts(string stringvalue)
        {
            // Same reset-then-TryParse rules as ParseQplannerShortcuts, writing qporderShortcuts.
            qporderShortcuts = 0;
            try
            {
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    if (string.Compare(stringvalue, "null", true) != 0)
                    {
                        if (!int.TryParse(stringvalue, out this.qporderShortcuts))
                        {
                            log.Info("ParseQorderShortcuts: Unable to convert to int: '" + stringvalue + "'");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseQorderShortcuts(): could not get TEXTAREA.QPORDER_SHORTCUTS param", true, true);
            }
        }

		private void ParseAutoBackSpace(string stringvalue)
		{
            // Reset to 0 before parsing, so null or empty input gives 0 rather than a value from
            // an earlier fetch.
            AutoBackSpaceInterval = 0;
			try
			{
				// Whitespace-only text passes this check and then fails conversion, which the
				// inner catch turns into 0.
				if (!string.IsNullOrEmpty(stringvalue))
				{
					try
					{
						// Any conversion error, format or overflow, is caught right here and gives
						// 0; "250" gives 250, and negative numbers are kept as they are.
						this.AutoBackSpaceInterval = Convert.ToInt32(stringvalue);
					}
					catch (Exception e)
					{
						log.Info("ParseAutoBackSpace: ", e);
						AutoBackSpaceInterval = 0;
					}
				}
			}
			catch (Exception e)
			{
				ExceptionLogger.LogException(e, "ParseAutoBackSpace(): could not get SPEECHNOTE.AUTOBACKSPACE param", true, true);
			}
		}

        /// <summary>
        /// Reads the value of WORDPROCESSING.BEGINBOOKMARK.
        /// </summary>
        /// <param name="stringvalue">The value of WORDPROCESSING.BEGINBOOKMARK</param>
        private void ParseBeginBookmark(string stringvalue)
        {
            // No try block: the default "BODY" is set first and replaced by any non-empty value,
            // so null or empty gives "BODY" and "X" gives "X".
            this.BeginBookmark = "BODY";
            if (!string.IsNullOrEmpty(stringvalue))
            {
                this.BeginBookmark = stringvalue;
            }
        }

        /// <summary>
        /// Reads the value of WORDPROCESSING.ENDBOOKMARK.
        /// </summary>
        /// <param name="stringvalue">The value of WORDPROCESSING.ENDBOOKMARK</param>
        private void ParseEndBookmark(string stringvalue)
        {
            // Same pattern as ParseBeginBookmark, but the fallback is an empty string, so
            // EndBookmark is never null after this runs.
            this.EndBookmark = string.Empty;
            if (!string.IsNullOrEmpty(stringvalue))
            {
                this.EndBookmark = stringvalue;
            }
        }

        /// <summary>
        /// Reads the value of WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC.
        /// </summary>
        /// <param name="stringvalue">The value of WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC</param>
        private void ParsePatientAutotextDynamic(string stringvalue)
        {
            // Reset to false first, so null or empty input gives false; only a non-empty value
            // that ParamValueIsTrueAsBoolean accepts gives true.
            this.PatientAutotextDynamic = false;
            try
            {
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    this.PatientAutotextDynamic = ParamValueIsTrueAsBoolean(stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParsePatientAutotextDynamic: could not get WORDPROCESSING.PATIENT_AUTOTEXT_DYNAMIC param", true, true);
            }
        }

        private void ParseAbnormalFlagMode(string stringvalue)
        {
            // Set before parsing, so null, empty or any failure below leaves Disabled rather than
            // a mode from an earlier fetch.
            this.AbnormalFlagMode = AbnormalFlagMode.Disabled;
            try
            {
                if (!string.IsNullOrEmpty(stringvalue))
                {
                    // Enum.Parse is case-sensitive here and accepts member names or numeric
                    // strings; a name in different letter case, or one that is not a member,
                    // throws ArgumentException, which is logged, and the mode stays Disabled.
                    this.AbnormalFlagMode = (AbnormalFlagMode)Enum.Parse(typeof(AbnormalFlagMode), stringvalue);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ParseAbnormalFlagMode: could not get REPORTING.ABNORMAL_FLAG param, AbnormalFlagMode will be set to Disabled.", true, true);
            }
        }
        #endregion


    }
}
