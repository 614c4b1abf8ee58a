/*
 * Declares native entry points into a job-management library, along with the constants,
 * sequential-layout classes, callback delegate and enums those calls exchange. SMAttach hands back
 * an integer handle through an out parameter. That handle is the first argument of the
 * conflict-info, job and context calls, and SMDetach takes it back. Every import returns
 * SmApiReturnResult, so callers read success from the return code. Job data crosses the boundary
 * as SMJOBINFO3, whose fixed-size ANSI string buffers are sized from the *LEN constants.
 * SMQueueJob also takes an SMCALLBACKPROC delegate and an opaque user pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Interactive
{
    /// <summary>
    /// The class is internal, so its public imports, structures and enums are reachable only from
    /// within this assembly.
    /// </summary>
    internal class SmApi7
    {
        #region SMAPI_IMPORT

        /// <summary>
        /// CharSet.Ansi marshals every string argument as a narrow, null-terminated copy.
        /// phSpeechMagic is out, so whatever the caller holds there is not read on entry, and the
        /// native side supplies the handle the other imports expect.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMAttach(string pcszHostName, int lHostType, string pcszLogFile, string pcszAppDesc, out int phSpeechMagic, int lReserved);

        /// <summary>
        /// The StringBuilder is marshaled as a writable native buffer sized by its Capacity, and
        /// the callee's text is copied back into it after the call. conflictInfoBufferSize is out,
        /// so it only reports a value back and cannot tell the callee how large the buffer is.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMGetLastConflictInfo(int phSpeechMagic, System.Text.StringBuilder conflictInfo, out long conflictInfoBufferSize, int lReserved);

        /// <summary>
        /// Takes the handle by value and is the counterpart to SMAttach. The handle is a plain int,
        /// so nothing on the managed side marks it as released afterwards.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMDetach(int hSpeechMagic, int lReserved);

        /// <summary>
        /// The library name is written in a different case here. Windows resolves DLL names without
        /// regard to case, so this still loads the same module.
        /// </summary>
        [DllImport("smapi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMGetJobInfo(Int32 hSpeechMagic, String pcszJobName, [In, Out, MarshalAs(UnmanagedType.LPStruct)] SMJOBINFO3 pstJobinfo, Int32 lReserved);

        /// <summary>
        /// The job is addressed by name rather than by an SMJOBINFO3, and the new priority is an
        /// Int32 like SMJOBINFO3.lPriority.
        /// </summary>
        [DllImport("smapi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMChangeJobPriority(Int32 hSpeechMagic, String pcszJobName, Int32 lNewPriority, Int32 lReserved);

        /// <summary>
        /// Like SMChangeJobPriority, this identifies the job only by its name string.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMRemoveJob(int hSpeechMagic, string pcszJobName, int lReserved);

        /// <summary>
        /// pstJob carries [In] only, so any values the native side writes into it are not copied
        /// back, unlike the [In, Out] parameter of SMGetJobInfo. The delegate is turned into a
        /// native function pointer, and the runtime does not keep that delegate alive after the
        /// call returns. The caller therefore has to hold a reference to it for as long as
        /// notifications can arrive.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMQueueJob(Int32 hSpeechMagic, String pcszJobName, [In, MarshalAs(UnmanagedType.LPStruct)] SMJOBINFO3 pstJob, SMCALLBACKPROC lpfnCallback, IntPtr pUserDefined, Int32 lReserved);

        /// <summary>
        /// offlineContext is a raw IntPtr, so the caller allocates and frees that memory and states
        /// its size in lConTextBufferSize. plRemaining is out and reports a count back from the
        /// callee.
        /// </summary>
        [DllImport("SmApi.dll", CharSet = CharSet.Ansi)]
        public static extern SmApiReturnResult SMGetConTextName(int hSpeechMagic, string pcszUserName, IntPtr offlineContext, int lConTextBufferSize, int wAccessmode, out int plRemaining, int lReserved);

        #endregion SMAPI_IMPORT

        /// <summary>
        /// SM_DEFAULT and SM_SLIMHOST are values for the lHostType argument of SMAttach.
        /// </summary>
        public const Int32 SM_DEFAULT = 0;
        public const Int32 SM_SLIMHOST = 100;
        /// <summary>
        /// The *LEN constants give the number of characters a field holds, without its terminator.
        /// The marshaled buffers below are one larger, so 127 becomes 128 bytes.
        /// </summary>
        public const Int32 SM_JOBNAMELEN = 127;
        /// <summary>
        /// szAuthor marshals into 16 bytes. ByValTStr copies at most 15 characters and then writes
        /// the terminator, so a 20-character author name arrives cut to its first 15.
        /// </summary>
        public const Int32 SM_AUTHORNAMELEN = 15;
        public const Int32 SM_CONTEXTNAMELEN = 127;
        public const Int32 SM_DESCRIPTIONLEN = 255;
        public const Int32 SM_USERDEFINEDSTRINGLEN1 = 127;
        public const Int32 SM_USERDEFINEDSTRINGLEN2 = 63;
        public const Int32 SM_WORKSTATIONNAMELEN = 50;


        public const String SMAUDIO_INTEGRATOR_DEFAULT = "SM";
        public const Int32 SMAUDIO_SET_DEFAULT = 0;
        /// <summary>
        /// This is the value meant for SMAUDIOINFO.dwVersion.
        /// </summary>
        public const Int32 SMAUDIO_CURRENT_VERSION = 2;
        public const Int32 SMAUDIO_PLACEMENT_MICIN = 100;

        public const int SM_LANGUAGENAMELEN = 127;
        public const int SM_CHANNELNAMELEN = 127;
        public const int SM_BANDWIDTHNAMELEN = 127;
        public const int SM_RESOLUTIONNAMELEN = 127;
        /// <summary>
        /// Gives a 1024-byte szDescription, the largest single buffer in SMINPUTCHANNEL2 and the
        /// bulk of its 1560 bytes.
        /// </summary>
        public const int SM_CHANNELDESCRIPTIONLEN = 1023;

        /// <summary>
        /// Gives a 256-byte szSpeechFile. A path longer than 255 ANSI characters is truncated
        /// during marshaling rather than rejected.
        /// </summary>
        public const int SM_SOUNDFILENAMELEN = 255;

        /// <summary>
        /// Gives the 64-byte szQueuingHost buffer in SMJOBINFO3.
        /// </summary>
        public const int SM_HOSTNAMELEN = 63;

        public const Int32 SM_GET_FIRST = 1;
        public const Int32 SM_GET_NEXT = 2;

        #region Additional structures to import/export files

        /// <summary>
        /// As a class, an instance is marshaled as a pointer to its fields. pAdditionalInfo goes
        /// across as a bare pointer, so the caller owns whatever memory it refers to.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SMIMPORTSRDINFO
        {
            /// <summary>
            /// The size is computed from the managed layout, so it only matches native code while
            /// field order and types stay the same. Adding, removing or reordering a field changes
            /// the value sent to the library.
            /// </summary>
            public readonly Int32 dwSize = Marshal.SizeOf(typeof(SMIMPORTSRDINFO));
            /// <summary>
            /// Boolean in a sequential class marshals as a 4-byte Win32 BOOL by default. The native
            /// side has to expect that width for the offsets that follow to line up.
            /// </summary>
            public Boolean bImportRcgText;
            public Boolean bImportCorrectedText;
            /// <summary>
            /// IntPtr is 4 bytes in a 32-bit process and 8 bytes, 8-aligned, in a 64-bit one. The
            /// layout is then 4+4+4+4+4 = 20 bytes versus 4+4+4, 4 padding, 8, 4 and 4 trailing
            /// padding = 32 bytes, and dwSize follows whichever the process uses.
            /// </summary>
            public IntPtr pAdditionalInfo;
            public Boolean bImportSoundData;
        }
        #endregion Additional structures to import/export files

        #region structures

        /// <summary>
        /// Nine Int32 fields with no padding make dwSize 9 × 4 = 36 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SMAUDIOINFO
        {
            /// <summary>
            /// The size is sent with the structure. It only stays valid while these nine Int32
            /// fields keep their order and types.
            /// </summary>
            public readonly Int32 dwSize = Marshal.SizeOf(typeof(SMAUDIOINFO));
            public Int32 dwSilenceDetectionLevel;
            public Int32 dwOutVolumeMaster;
            public Int32 dwOutVolumeChannel;
            public Int32 dwInVolumeMaster;
            public Int32 dwInVolumeChannel;
            public Int32 dwMicPlacement;
            /// <summary>
            /// A new instance holds 0 here until it is assigned, since only dwSize has an
            /// initializer.
            /// </summary>
            public Int32 dwVersion;
            public Int32 lReserved;
        }

        /// <summary>
        /// Passed to SMQueueJob as input and to SMGetJobInfo as input and output. With
        /// SMGetJobInfo, the values the native side writes replace these fields on return.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SMJOBINFO3
        {
            /// <summary>
            /// Unlike the other structures, dwSize has no initializer here. Callers must set it to
            /// Marshal.SizeOf(typeof(SMJOBINFO3)) before passing an instance, or it is marshaled as
            /// 0.
            /// </summary>
            public Int32 dwSize;

            /// <summary>
            /// Each string field starts as spaces filling the whole buffer length. ByValTStr keeps
            /// SizeConst − 1 characters plus a terminator, so a fresh instance sends 127 spaces for
            /// szJobName rather than an empty name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_JOBNAMELEN + 1)]
            public string szJobName = new string(' ', SM_JOBNAMELEN + 1);

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_AUTHORNAMELEN + 1)]
            public string szAuthor = new string(' ', SM_AUTHORNAMELEN + 1);

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_CONTEXTNAMELEN + 1)]
            public string szConText = new string(' ', SM_CONTEXTNAMELEN + 1);
            
            /// <summary>
            /// This is a reference-type field inside a sequential class. The default marshaler
            /// cannot embed a class instance inline, so its layout differs from an inline copy of
            /// SMINPUTCHANNEL2, and the field stays null unless it is assigned.
            /// </summary>
            public SMINPUTCHANNEL2 stInputChannel;

            /// <summary>
            /// Enum fields marshal as their underlying Int32, 4 bytes each.
            /// </summary>
            public SMJOBSTATUS enJobStatus;
            public Int32 lPriority;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_SOUNDFILENAMELEN + 1)]
            public string szSpeechFile = new string(' ', SM_SOUNDFILENAMELEN + 1);

            /// <summary>
            /// These five Booleans marshal as 4-byte BOOLs, 20 bytes in all, so changing one to
            /// another type shifts every later offset.
            /// </summary>
            public Boolean bMoveSoundFile;
            public Boolean bUseForAcousticAdaptation;
            public Boolean bDetectUWs;
            public Boolean bDetectUGIs;
            public Boolean bAdaptLM;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_DESCRIPTIONLEN + 1)]
            public string szJobDescription = new string(' ', SM_DESCRIPTIONLEN + 1);

            /// <summary>
            /// The two user-defined buffers are 128 and 64 bytes, so they truncate at 127 and 63
            /// characters respectively.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_USERDEFINEDSTRINGLEN1 + 1)]
            public string szUserDefined1 = new string(' ', SM_USERDEFINEDSTRINGLEN1 + 1);

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_USERDEFINEDSTRINGLEN2 + 1)]
            public string szUserDefined2 = new string(' ', SM_USERDEFINEDSTRINGLEN2 + 1);

            public Int32 lUserDefined1;
            public Int32 lUserDefined2;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_HOSTNAMELEN + 1)]
            public string szQueuingHost = new string(' ', SM_HOSTNAMELEN + 1);
            
            /// <summary>
            /// Holds one of the SMJOBWORKFLOWINFO values, 0 through 4.
            /// </summary>
            public SMJOBWORKFLOWINFO enJobWorkflowInfo;

            public Int32 lSpeechFileLen;
            public Int32 lCreationTime;
            public Int32 lCorrectionTime;

            /// <summary>
            /// Doubles are aligned to 8 bytes under the default Pack. Any padding before this field
            /// depends on the total size of everything above it, including the embedded channel
            /// field.
            /// </summary>
            public Double dRealtimeFac;
            public Double dPerplexity;
            public Double dErrorRateCharBased;

            public Int32 lErrorRateCharBasedNumChars;
            public Int32 lNrUnknownWords;
            
            public Int32 lNumberOfUnknownGrammarItems;
            public Int32 lNrRecWords;
            public Int32 lNrCorrWords;
            public Int32 lRcgNumChars;
            public Int32 lCorrNumChars;
            /// <summary>
            /// The seven Int32 fields before this one take 28 bytes after an 8-aligned double. That
            /// leaves the offset 4 past a multiple of 8, so 4 bytes of padding come before
            /// dExpectedErrorRate.
            /// </summary>
            public Double dExpectedErrorRate;
            public Double dCorrEffort;
            public Double dWrongSpeakerRatio;

            /// <summary>
            /// The fourteen Int32 fields from here to lVBSurrogate take 56 bytes, a multiple of 8,
            /// so no trailing padding is added after the last double-aligned section.
            /// </summary>
            public Int32 lRecognitionInitStart;
            public Int32 lRecognitionInitStop;
            public Int32 lRecStartTime;
            public Int32 lRecStopTime;
            public Int32 lAcousticAdaptStart;
            public Int32 lAcousticAdaptStop;
            public Int32 lCalcPerfValuesStart;
            public Int32 lCalcPerfValuesStop;
            public Int32 lCalcExpectedErrorRateStart;
            public Int32 lCalcExpectedErrorRateStop;
            public Int32 lRcgAttempts;
            public Int32 lLastRcgError;
            public Int32 lReserved;
            public Int32 lVBSurrogate;
        }

        /// <summary>
        /// Every string field starts as spaces filling its buffer. An unset name is therefore sent
        /// as 127 spaces, or 1023 for szDescription, plus a terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SMINPUTCHANNEL2
        {
            /// <summary>
            /// The size covers the four enums as Int32 plus five inline ANSI buffers. With the
            /// sizes used here that comes to 4 + 16 + 128×4 + 1024 + 4 = 1560 bytes.
            /// </summary>
            public readonly Int32 dwSize = Marshal.SizeOf(typeof(SMINPUTCHANNEL2));
            /// <summary>
            /// The four enums carry numeric identifiers, while the string buffers that follow hold
            /// text fields of their own. Nothing in this class keeps the two in agreement.
            /// </summary>
            public SMLANGUAGEID enLanguageId;
            public SMINPUTCHANNEL enInputChannelType;
            public SMBANDWIDTH enBandWidth;
            public SMRESOLUTION enResolution;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_LANGUAGENAMELEN + 1)]
            public string szLanguage = new string(' ', SM_LANGUAGENAMELEN + 1);
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_CHANNELNAMELEN + 1)]
            public string szInputChannelType = new string(' ', SM_CHANNELNAMELEN + 1);
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_BANDWIDTHNAMELEN + 1)]
            public string szBandWidth = new string(' ', SM_BANDWIDTHNAMELEN + 1);
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_RESOLUTIONNAMELEN + 1)]
            public string szResolution = new string(' ', SM_RESOLUTIONNAMELEN + 1);
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SM_CHANNELDESCRIPTIONLEN + 1)]
            public string szDescription = new string(' ', SM_CHANNELDESCRIPTIONLEN + 1);
            public Int32 lReserved;
        }

        #endregion structures

        #region Delegate

        /// <summary>
        /// This is the signature used for SMQueueJob notifications. pUserDefined comes back exactly
        /// as it was passed when the job was queued.
        /// </summary>
        public delegate Int32 SMCALLBACKPROC(IntPtr pUserDefined, IntPtr wParam, IntPtr lParam);

        #endregion Delegate

        #region Enums

        public enum SMBANDWIDTH
        {
            /// <summary>
            /// With no explicit values, NARROW becomes 0 and BROAD becomes 1.
            /// </summary>
            SM_BANDWIDTH_UNKNOWN = -1,
            SM_BANDWIDTH_NARROW,
            SM_BANDWIDTH_BROAD,
        }

        /// <summary>
        /// Real channel types step by 100 from 0 to 400, and the negative values mark unknown or
        /// invalid input. A number outside this list still casts to the enum without error, and
        /// Enum.IsDefined is what tells it apart.
        /// </summary>
        public enum SMINPUTCHANNEL
        {
            SM_ICT_INVALID = -2,
            SM_ICT_UNKNOWN = -1,
            SM_ICT_MICROPHONE = 0,
            SM_ICT_TELEPHONE = 100,
            SM_ICT_MOBILE_INPUT = 200,
            SM_ICT_WIRELESS_DECT = 300,
            SM_ICT_WIRELESS_BLUETOOTH = 400,
        }

        /// <summary>
        /// Numeric order does not pair stages. SMJOB_ACOUST_ADAPTATION_PENDING is 8 while
        /// SMJOB_ACOUST_ADAPTATION_RUNNING is 17, so a range test on the numbers cannot group a
        /// stage's pending and running states.
        /// </summary>
        public enum SMJOBSTATUS
        {
            SMJOB_NO_STATUS = 0,
            SMJOB_RECOGNITION_PENDING = 1,
            SMJOB_RECOGNITION_RUNNING = 2,
            SMJOB_ONLINERCG_PENDING = 3,
            SMJOB_ONLINERCG_RUNNING = 4,
            SMJOB_CORRECTION_PENDING = 5,
            SMJOB_CORRECTION_RUNNING = 6,
            SMJOB_CORRECTION_EXPORTED = 7,
            SMJOB_ACOUST_ADAPTATION_PENDING = 8,
            SMJOB_UWLMERGE_PENDING = 9,
            SMJOB_UWLMERGE_RUNNING = 10,
            SMJOB_UWH_PENDING = 11,
            SMJOB_LMU_PENDING = 12,
            SMJOB_LMU_RUNNING = 13,
            SMJOB_PURGE_PENDING = 14,
            SMJOB_NOT_USEABLE = 15,
            SMJOB_UWDBU_PENDING = 16,
            SMJOB_ACOUST_ADAPTATION_RUNNING = 17,

            /// <summary>
            /// SMJOB_ALL is a selector for queries, not a status a single job can have.
            /// </summary>
            SMJOB_ALL = 100
        }

        public enum SMJOBSTATUSPROMOTION
        {
            /// <summary>
            /// These values start at 1000, so they never overlap the SMJOBSTATUS values.
            /// </summary>
            SMJOB_CORRECTION_DONE = 1000,
            SMJOB_NO_STATUS_PROMOTION = 1001,
        }

        /// <summary>
        /// The values are contiguous from 0 to 4, which makes a bounds check on the raw Int32
        /// straightforward.
        /// </summary>
        public enum SMJOBWORKFLOWINFO
        {
            SM_JOBWORKFLOWINFO_BATCH_RCG = 0,
            SM_JOBWORKFLOWINFO_ONLINE_RCG = 1,
            SM_JOBWORKFLOWINFO_DICTATION_ONLY = 2,
            SM_JOBWORKFLOWINFO_CONTEXT_TUNING = 3,
            SM_JOBWORKFLOWINFO_INTERACTIVE = 4,
        }

        /// <summary>
        /// The number 2 is skipped, with English UK at 0, German at 1 and English US at 3. From 3
        /// the values run unbroken to 58, and 1000 stands apart as the catch-all.
        /// </summary>
        public enum SMLANGUAGEID
        {
            SM_LANGUAGE_ID_UNKNOWN = -1,
            SM_LANGUAGE_ID_ENGLISH_UK = 0,
            SM_LANGUAGE_ID_GERMAN = 1,
            SM_LANGUAGE_ID_ENGLISH_US = 3,
            SM_LANGUAGE_ID_FRENCH = 4,
            SM_LANGUAGE_ID_DUTCH = 5,
            SM_LANGUAGE_ID_SWE = 6,
            SM_LANGUAGE_ID_JPN = 7,
            SM_LANGUAGE_ID_CHN = 8,
            SM_LANGUAGE_ID_AUT = 9,
            SM_LANGUAGE_ID_FLEMISH = 10,
            SM_LANGUAGE_ID_ES = 11,
            SM_LANGUAGE_ID_SP = 12,
            SM_LANGUAGE_ID_SA = 13,
            SM_LANGUAGE_ID_IT = 14,
            SM_LANGUAGE_ID_PT = 15,
            SM_LANGUAGE_ID_BR = 16,
            SM_LANGUAGE_ID_SK = 17,
            SM_LANGUAGE_ID_CA = 18,
            SM_LANGUAGE_ID_NO = 19,
            SM_LANGUAGE_ID_FI = 20,
            SM_LANGUAGE_ID_ND = 21,
            SM_LANGUAGE_ID_ON = 22,
            SM_LANGUAGE_ID_CH = 23,
            SM_LANGUAGE_ID_DK = 24,
            SM_LANGUAGE_ID_TR = 25,
            SM_LANGUAGE_ID_AU = 26,
            SM_LANGUAGE_ID_AR = 27,
            SM_LANGUAGE_ID_INT = 28,
            SM_LANGUAGE_ID_AF = 29,
            SM_LANGUAGE_ID_IS = 30,
            SM_LANGUAGE_ID_CS = 31,
            SM_LANGUAGE_ID_BE = 32,
            SM_LANGUAGE_ID_BN = 33,
            SM_LANGUAGE_ID_ET = 34,
            SM_LANGUAGE_ID_GK = 35,
            SM_LANGUAGE_ID_EU = 36,
            SM_LANGUAGE_ID_HI = 37,
            SM_LANGUAGE_ID_FB = 38,
            SM_LANGUAGE_ID_RO = 39,
            SM_LANGUAGE_ID_FY = 40,
            SM_LANGUAGE_ID_BG = 41,
            SM_LANGUAGE_ID_HR = 42,
            SM_LANGUAGE_ID_KO = 43,
            SM_LANGUAGE_ID_IW = 44,
            SM_LANGUAGE_ID_LT = 45,
            SM_LANGUAGE_ID_HU = 46,
            SM_LANGUAGE_ID_LV = 47,
            SM_LANGUAGE_ID_PL = 48,
            SM_LANGUAGE_ID_PA = 49,
            SM_LANGUAGE_ID_RU = 50,
            SM_LANGUAGE_ID_CE = 51,
            SM_LANGUAGE_ID_SE = 52,
            SM_LANGUAGE_ID_SL = 53,
            SM_LANGUAGE_ID_SQ = 54,
            SM_LANGUAGE_ID_SR = 55,
            SM_LANGUAGE_ID_UA = 56,
            SM_LANGUAGE_ID_FC = 57,
            SM_LANGUAGE_ID_FS = 58,

            SM_LANGUAGE_ID_OTHER = 1000
        }

        public enum SMRESOLUTION
        {
            SM_RESOLUTION_UNKNOWN = -1,
            /// <summary>
            /// With no explicit values, LOW becomes 0, HIGH 1 and ADVANCED 2.
            /// </summary>
            SM_RESOLUTION_LOW,
            SM_RESOLUTION_HIGH,
            SM_RESOLUTION_ADVANCED,
        }

        public enum SmApiReturnResult
        {
            /// <summary>
            /// This is the only negative code and lies outside the 39000 block, so a test such as
            /// result &gt;= 39000 does not catch it.
            /// </summary>
            SM_ERR_UNKNOWN = -1,
            /// <summary>
            /// Only SM_OK means success. The API errors form the contiguous range 39000 to 39079.
            /// </summary>
            SM_OK = 0,
            SMAPI_ERR_ALREADY_ATTACHED = 39000,
            SMAPI_ERR_CED_STARTUP_FAILED = 39001,
            SMAPI_ERR_CONTEXT_EXPORT = 39002,
            SMAPI_ERR_CONTEXT_IMPORT = 39003,
            SMAPI_ERR_CONTEXT_NOT_FOUND = 39004,
            SMAPI_ERR_DIRECTORY_NOT_EMPTY = 39005,
            SMAPI_ERR_DIRECTORY_NOT_FOUND = 39006,
            SMAPI_ERR_DISK_SPACE = 39007,
            SMAPI_ERR_DLL_LOAD = 39008,
            SMAPI_ERR_DRIVER_ALREADY_INSTALLED = 39009,
            SMAPI_ERR_DRIVER_INVALID = 39010,
            SMAPI_ERR_DRIVER_NOT_INSTALLED = 39011,
            SMAPI_ERR_FILEIO = 39012,
            SMAPI_ERR_FILE_NOT_EXISTS = 39013,
            SMAPI_ERR_IMPORTED_JOB = 39014,
            SMAPI_ERR_INCORRECT_STATUS = 39015,
            SMAPI_ERR_INSUFFICIENT_RIGHTS = 39016,
            SMAPI_ERR_INTERNAL = 39017,
            SMAPI_ERR_INVALID_API_USAGE = 39018,
            SMAPI_ERR_INVALID_CHARACTERS = 39019,
            SMAPI_ERR_INVALID_HANDLE = 39020,
            SMAPI_ERR_INVALID_HANDLE_USAGE = 39021,
            SMAPI_ERR_INVALID_JOBNAME = 39022,
            SMAPI_ERR_INVALID_PARAMETER = 39023,
            SMAPI_ERR_INVALID_PARAM_TYPE = 39024,
            SMAPI_ERR_INVALID_PASSWORD = 39025,
            SMAPI_ERR_INVALID_STRUCTSIZE = 39026,
            SMAPI_ERR_INVALID_USERCONTEXT = 39027,
            SMAPI_ERR_INVALID_VALUE_ID = 39028,
            SMAPI_ERR_JOB_IN_USE = 39029,
            SMAPI_ERR_JOB_NOT_FOUND = 39030,
            SMAPI_ERR_JOBS_EXIST = 39031,
            SMAPI_ERR_NONRECOVERABLE_ERROR = 39032,
            SMAPI_ERR_NOT_ATTACHED = 39033,
            SMAPI_ERR_NOT_IMPORTED_JOB = 39034,
            SMAPI_ERR_NO_BUFFER = 39035,
            SMAPI_ERR_NO_CED = 39036,
            SMAPI_ERR_NO_NAME = 39037,
            SMAPI_ERR_PROCESS_CONFLICT = 39038,
            SMAPI_ERR_RECOGNIZER_ALREADY_LOADED = 39039,
            SMAPI_ERR_RECOGNIZER_NOT_LOADED = 39040,
            SMAPI_ERR_RECOGNIZER_RCG_NOT_RUNNING = 39041,
            SMAPI_ERR_RECOGNIZER_RCG_RUNNING = 39042,
            SMAPI_ERR_RECOGNIZER_STILL_LOADED = 39043,
            SMAPI_ERR_RETRIEVAL_FINISHED = 39044,
            SMAPI_ERR_STRING_TOO_LONG = 39045,
            SMAPI_ERR_THREAD_MISMATCH = 39046,
            SMAPI_ERR_UNSUPPORTED_FORMAT = 39047,
            SMAPI_ERR_USER_NOT_FOUND = 39048,
            SMAPI_ERR_WKST_NOT_CONFIGURED = 39049,
            SMAPI_ERR_INSUFFICIENT_SOUNDQUALITY = 39050,
            SMAPI_ERR_FILE_OPEN = 39051,
            SMAPI_ERR_LANGUAGE_LOOKUP = 39052,
            SMAPI_ERR_CHANNEL_LOOKUP = 39053,
            SMAPI_ERR_UNSUPPORTED_SOUNDFILE_FORMAT = 39054,
            SMAPI_ERR_SOUNDFILE_CONVERSION = 39055,
            SMAPI_ERR_LIC = 39056,
            SMAPI_ERR_LIC_INVALID_KEY = 39057,
            SMAPI_ERR_LIC_KEY_IDENTICAL = 39058,
            SMAPI_ERR_LIC_LICENSE_NUMBER_INVALID = 39059,
            SMAPI_ERR_NOT_IMPACTING_USER_SETTINGS = 39060,
            SMAPI_ERR_RECOGNIZER_STOP = 39061,
            SMAPI_ERR_NO_CONTEXT_LICENSE_LEFT = 39062,
            SMAPI_ERR_NO_USER_LICENSE_LEFT = 39063,
            SMAPI_ERR_TOO_MANY_LMU_PENDING_JOBS = 39064,
            SMAPI_ERR_TOO_MANY_UWLMERGE_PENDING_JOBS = 39065,
            SMAPI_ERR_BLOCKED = 39066,
            SMAPI_ERR_UNSUPPORTED_CONTEXT_VERSION = 39067,
            SMAPI_ERR_UNSUPPORTED_SRD_VERSION = 39068,
            SMAPI_ERR_SRD_VERSIONS_IDENTICAL = 39069,
            SMAPI_ERR_TIMEOUT = 39070,
            SMAPI_ERR_USER_GENDER_CHANGE_NOT_ALLOWED = 39071,
            SMAPI_ERR_CONADA_STARTUP_FAILED = 39072,
            SMAPI_ERR_USERNAME_IN_USE = 39073,
            SMAPI_ERR_UNSUPPORTED_LP_VERSION = 39074,
            SMAPI_ERR_NAME_NOT_UNIQUE = 39075,
            SMAPI_ERR_INVALID_USERCHANNEL = 39076,
            SMAPI_ERR_WORKSTATION_UPDATE_PENDING = 39077,
            SMAPI_ERR_INCOMPATIBLE_LP = 39078,
            SMAPI_ERR_WARNING_MISSING_DATA = 39079
        }

        /// <summary>
        /// This is a separate type from SmApiReturnResult even though both have an SM_OK member
        /// equal to 0. Comparing a code of one type with a member of the other therefore needs a
        /// cast.
        /// </summary>
        public enum SmAudioWizardReturnResult
        {
            SM_OK = 0,
            SMAUDIO_ERR_NOT_PERSISTENT = 39200,
            /// <summary>
            /// Members without explicit values count up by one from 39200. This one is 39201,
            /// SMAUDIO_ERR_UNKNOWN is 39211 and the last member is 39214. Inserting or reordering a
            /// member shifts every value after it.
            /// </summary>
            SMAUDIO_ERR_SOUND_SYSTEM_NO_USEABLE,
            SMAUDIO_ERR_USER_ABORT,
            SMAUDIO_ERR_ERROR,
            SMAUDIO_ERR_AUDIO_BAD_USABLE,
            SMAUDIO_ERR_AUDIO_NOT_TESTED,
            SMAUDIO_ERR_NO_INPUT_SIGNAL,
            SMAUDIO_ERR_CALCULATION_CANCELED,
            SMAUDIO_ERR_DATA_NOT_USABLE,
            SMAUDIO_ERR_DISTORTION,
            SMAUDIO_ERR_BAD_USABLE_DISTORTION,
            SMAUDIO_ERR_UNKNOWN,
            SMAUDIO_ERR_AUDWIZ_ALREADY_RUNNING,
            SMAUDIO_ERR_NOT_PERSISTENT_INPUTCHANNEL,
            SMAUDIO_ERR_NOT_PERSISTENT_RECORDINGDEVICE
        }

        #endregion Enums
    }
}
