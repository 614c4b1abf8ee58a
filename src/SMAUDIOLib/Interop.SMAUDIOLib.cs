/*
 * Declares the managed view of a COM audio control library: enums for states, errors, formats,
 * devices and LED settings, a fixed-layout wave-format struct, tables of dispatch IDs, an event
 * dispinterface and one delegate per event. The component raises events through _DSmAudioEvents by
 * dispatch ID, so each DispId there must equal the matching value in SmXDSmAudioEventDispIds, and
 * it does for all eleven events. Each delegate repeats one event's parameter list so a handler of
 * that type can serve the event. Enum values cross the COM boundary as their underlying integers,
 * so the numbers here must not change, and several enums add alias names that share a value with
 * an existing member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SMAUDIOLib
{
    /// <summary>
    /// The Guid attributes on these enums record their type-library identity only; they have no
    /// effect on the member values.
    /// </summary>
    [Guid("F7D5B258-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioControlDevice
    {
        smxaudSpeechMike = 1,
        smxaudFootControl = 2
    }

    /// <summary>
    /// Presses and releases come in pairs: each press is odd and its release is the next even
    /// number, running from 1 to 0x38 (56) with no gap. For example, 0x21 (33) is the jog-dial-up
    /// press and 0x22 (34) its release, so value % 2 == 1 marks a press. Hex and decimal literals
    /// are mixed, but the sequence stays continuous.
    /// </summary>
    [Guid("F7D5B259-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioControlDeviceEvent
    {
        // Fields
        smxaudStopPressed = 1,
        smxaudStopReleased = 2,
        smxaudPlayPressed = 3,
        smxaudPlayReleased = 4,
        smxaudRecordPressed = 5,
        smxaudRecordReleased = 6,
        smxaudInsertPressed = 7,
        smxaudInsertReleased = 8,
        smxaudEOLPressed = 9,
        smxaudEOLReleased = 10,
        smxaudFastRewindPressed = 11,
        smxaudFastRewindReleased = 12,
        smxaudFastForwardPressed = 13,
        smxaudFastForwardReleased = 14,
        smxaudPriorityPressed = 15,
        smxaudPriorityReleased = 0x10,
        smxaudCommandPressed = 0x11,
        smxaudCommandReleased = 0x12,
        smxaudPlayStopTogglePressed = 0x13,
        smxaudPlayStopToggleReleased = 20,
        smxaudTriggerPressed = 0x15,
        smxaudTriggerReleased = 0x16,
        smxaudDirectStopPressed = 0x17,
        smxaudDirectStopReleased = 0x18,
        smxaudDirectPlayPressed = 0x19,
        smxaudDirectPlayReleased = 0x1a,
        smxaudDirectRecordPressed = 0x1b,
        smxaudDirectRecordReleased = 0x1c,
        smxaudDLSPressed = 0x1d,
        smxaudDLSReleased = 30,
        smxaudDELPressed = 0x1f,
        smxaudDELReleased = 0x20,
        smxaudJogDialUpPressed = 0x21,
        smxaudJogdialUpReleased = 0x22,
        smxaudJogDialDownPressed = 0x23,
        smxaudJogDialDownReleased = 0x24,
        smxaudJogDialPressed = 0x25,
        smxaudJogDialReleased = 0x26,
        smxaudInsertRecordPressed = 0x27,
        smxaudInsertRecordReleased = 40,
        smxaudInstructionPressed = 0x29,
        smxaudInstructionReleased = 0x2a,
        smxaudFunction1Pressed = 0x2b,
        smxaudFunction1Released = 0x2c,
        smxaudFunction2Pressed = 0x2d,
        smxaudFunction2Released = 0x2e,
        smxaudFunction3Pressed = 0x2f,
        smxaudFunction3Released = 0x30,
        smxaudFunction4Pressed = 0x31,
        smxaudFunction4Released = 50,
        smxaudSmart1Pressed = 0x33,
        smxaudSmart1Released = 0x34,
        smxaudSmart2Pressed = 0x35,
        smxaudSmart2Released = 0x36,
        smxaudFunPressed = 0x37,
        smxaudFunReleased = 0x38
    }

    /// <summary>
    /// The negative values are HRESULT failure codes, since the sign bit is the HRESULT severity
    /// bit, so they compare directly with an int HRESULT or COMException.HResult. smxaudOK and
    /// smxaudFALSE equal the standard success codes S_OK (0) and S_FALSE (1), and any value of 0 or
    /// more counts as success under the usual HRESULT rule.
    /// </summary>
    [Guid("F7D5B256-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioError
    {
        // Fields
        smxaudOK = 0,
        smxaudPOINTER = -2147467261,
        smxaudNOTIMPL = -2147467263,
        smxaudINVALIDARG = -2147024809,
        smxaudFAIL = -2147467259,
        smxaudNotInitialized = -2147218943,
        smxaudIncorrectState = -2147218942,
        smxaudCouldNotStartPlayback = -2147218941,
        smxaudCouldNotCreateNewSoundFile = -2147218940,
        smxaudCouldNotOpenSoundFile = -2147218939,
        smxaudCouldNotSaveSoundFile = -2147218938,
        smxaudNoSoundCard = -2147218937,
        smxaudOutOfMemory = -2147217944,
        smxaudFileNotFound = -2147217943,
        smxaudOutOfRange = -2147217942,
        smxaudInvalidFile = -2147217941,
        smxaudWaveOutputDevicesInUse = -2147217940,
        smxaudWaveInputDevicesInUse = -2147217939,
        smxaudWaveInputDevicesUnsuitable = -2147217938,
        smxaudWaveOutputDevicesUnsuitable = -2147217937,
        smxaudNothingToUndo = -2147217936,
        smxaudFileExists = -2147217935,
        smxaudPathNotFound = -2147217934,
        smxaudFileReadOnly = -2147217933,
        smxaudFileInUse = -2147217932,
        smxaudUnsupportedFileFormat = -2147217931,
        smxaudUnsupportedWaveFormat = -2147217930,
        smxaudDriveWriteProtected = -2147217929,
        smxaudMCIUnspecific = -2147217928,
        smxaudDriverNotInstalled = -2147217927,
        smxaudInternal = -2147216946,
        smxaudUnexpected = -2147216945,
        smxaudDiskspaceWarning = -2147218934,
        smxaudOutOfDiskspace = -2147218936,
        smxaudRealtimeViolation = -2147218935,
        smxaudFailureStop = -2147218932,
        smxaudIncorrectUsage = -2147218930,
        smxaudNoMoreData = -2147218929,
        smxaudSpokenInstructionsNotSupported = -2147218928,
        smxaudNoLicense = -2147218927,
        smxaudNoAudioCodec = -2147218926,
        smxaudWindowsMediaNotInstalled = -2147218925,
        smxaudInvalidPassword = -2147218924,
        smxaudNotSupported = -2147218923,
        smxaudFALSE = 1
    }

    /// <summary>
    /// Values 0 to 3 choose a default or custom format rather than naming a concrete one; the
    /// concrete formats run from 100 to 115.
    /// </summary>
    [Guid("F7D5B257-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioFormat
    {
        // Fields
        smxUnspecified = 0,
        smxZentevikDefault = 1,
        smxSystemDefault = 2,
        smxCustomAudioFormat = 3,
        smxCELPFB = 100,
        smxCELP = 101,
        smxLPCBB = 102,
        smxPCM16Bit16kHzMono = 103,
        smxPCM16Bit11025HzMono = 104,
        smxPCM16Bit8kHzMono = 105,
        smxPCM16Bit22050HzMono = 106,
        smxCELP8kHzMono = 107,
        smxSTANDARDPLAY = 108,
        smxLONGPLAYmobile = 109,
        smxGSM610_11025HzMono = 110,
        smxGSM610_8kHzMono = 111,
        smxIMAADPCM4Bit8kHzMono = 112,
        smxCCITTALaw8Bit8kHzMono = 113,
        smxCCITTuLaw8Bit8kHzMono = 114,
        smxQUALITYPLAY = 115,
        // The name the digital recorder (068) uses.
        smAudioType16BitsPCM = smxPCM16Bit16kHzMono
    }

    /// <summary>
    /// Several alias names share a value, and three of them equal smxaudPlay, so a value read back
    /// cannot tell command playback from either kind of dictation playback. Enum.ToString and the
    /// debugger may show any one of the names that share a value.
    /// </summary>
    [Guid("F7D5B25D-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioLEDState
    {
        // Fields
        smxaudDefault = 0,
        smxaudStop = 1,
        smxaudPlay = 2,
        smxaudFastForward = 3,
        smxaudFastRewind = 4,
        smxaudRecordInsert = 5,
        smxaudRecordOverwrite = 6,
        smxaudRecordPauseInsert = 7,
        smxaudRecordPauseOverwrite = 8,
        smxaudCmd = 9,
        smxaudCmdPause = 10,
        // The names the SpeechMagic layer (061) uses.
        SmXaudLEDstate_Idle = smxaudDefault,
        SmXaudLEDstate_CmdRecording = smxaudCmd,
        SmXaudLEDstate_CmdPlaying = smxaudPlay,
        SmXaudLEDstate_DictRecordingNewDictation = smxaudRecordOverwrite,
        SmXaudLEDstate_DictRecordingInsert = smxaudRecordInsert,
        SmXaudLEDstate_DictPlayingNewDictation = smxaudPlay,
        SmXaudLEDstate_DictPlayingInsert = smxaudPlay
    }

    /// <summary>
    /// The small values run from 0 to 0x15 with 4 and 5 unused; the larger values from
    /// smxaudDPM9220 onward must be kept exactly as listed.
    /// </summary>
    [Guid("F7D5B25C-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioResource
    {
        // Fields
        smxaudPSPMCIAudioDriver = 0,
        smxaudPSPMCIControlDriver = 1,
        smxaudAudioInputDevice = 2,
        smxaudAudioOutputDevice = 3,
        smxaudSpeechMikePro = 6,
        smxaudSpeechMikeProUSB = 7,
        smxaudFootControlUSBAdapter = 8,
        smxaudSpeechMikeClassicUSBInternational = 9,
        smxaudSpeechMikeClassicUSBAmerican = 10,
        smxaudSpeechMikeClassicInternational = 11,
        smxaudSpeechMikeClassicAmerican = 12,
        smxaudVECFootControlUSB = 13,
        smxaudDVIFootControlUSB = 14,
        smxaudSpeechMikeProUSBBarcode = 15,
        smxaudSpeechMikeClassicUSBBarcodeInternational = 0x10,
        smxaudSpeechMikeClassicUSBBarcodeAmerican = 0x11,
        smxaudFootControlUSB = 0x12,
        smxaudDPM2 = 0x13,
        smxaudSpeechMikeII = 20,
        smxaudControlDevice = 0x15,
        smxaudDPM9220 = 604244241,
        smxaudDPM9250 = 606210321,
        smxaudDPM9350_00 = 612763921,
        smxaudDPM9350_52 = 612829457,
        smxaudDPM9400_00 = 616040721,
        smxaudDPM9400_52 = 616106257,
        smxaudDTS9750 = 638978321,
        smxaudDPM9450_00 = 619317521,
        smxaudDPM9450_52 = 619383057,
        smxaudDPM9360_00 = 613419281,
        smxaudDPM9360_52 = 613484817,
        smxaudDPM9850_00 = 645531921,
        smxaudDPM9850_52 = 645597457,
        smxaudDPM5610_00 = 367659281,
        smxaudDPM5610_52 = 367724817,
        smxaudSPM2_5260 = 344721681,
        smxaudSPM2_5262 = 344852753,
        smxaudSPM2_5270 = 345377041,
        smxaudSPM2_5272 = 345508113,
        smxaudSPM2_5274 = 345639185,
        smxaudSPM2_5276 = 345770257,
        smxaudSPM2_5280 = 346032401,
        smxaudSPM2_5282 = 346163473,
        smxaudSPM2_5284 = 346294545,
        smxaudDPM3_9500 = 622594321,
        smxaudDPM3_9520 = 623905041,
        smxaudDPM3_9600 = 629147921,
        smxaudDPM3_9620 = 630458641,
        smxaudDPM3_9370 = 614074641
    }

    /// <summary>
    /// No member has the value 0, so default(SmXAudioState) or an unset field is not a named state.
    /// The lower-case aliases share values with the smx names, which also affects which name
    /// ToString returns.
    /// </summary>
    [Guid("F7D5B254-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioState
    {
        // Fields
        smxStop = 1,
        smxPlayback = 2,
        smxFastForward = 3,
        smxFastRewind = 4,
        smxRecord = 5,
        smxNoSoundFile = 6,
        smxVORStop = 7,
        smxRecordPause = 8,
        smxRecordSpokenInstruction = 9,
        // The names the digital recorder (068) uses.
        stop = smxStop,
        play = smxPlayback,
        fast_forward = smxFastForward,
        fast_rewind = smxFastRewind,
        record = smxRecord,
        record_standby = smxRecordPause
    }

    /// <summary>
    /// Mirrors the WAVEFORMATEX header fields in order, followed by a fixed 100-byte inline buffer
    /// for format-specific extra data. With Pack = 4 the fields sit at offsets 0, 2, 4, 8, 12, 14
    /// and 16, with cbExtra at 18. The marshaled size is 120 bytes: 118 rounded up to a multiple of
    /// 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4), Guid("F7D5B501-AE31-11D4-88B0-0008C7691C18")]
    public struct SmXAudioWAVEFORMATEX
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        /// <summary>
        /// As in WAVEFORMATEX, cbSize gives the number of extra-data bytes that follow the header;
        /// here those bytes live in cbExtra, so the data only fits when cbSize is 100 or less.
        /// </summary>
        public short cbSize;
        /// <summary>
        /// Allocate cbExtra with exactly 100 elements, matching SizeConst, because ByValArray
        /// copies a fixed-length block inline rather than passing a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] cbExtra;
    }

    /// <summary>
    /// Dispatch IDs of the events, numbered 1 to 11. Each equals the DispId on the method of
    /// _DSmAudioEvents with the same name; for example, DISPID_EVENT_AUD_STATE is 7 and State
    /// carries DispId(7).
    /// </summary>
    public enum SmXDSmAudioEventDispIds
    {
        DISPID_EVENT_AUD_DOWNLOADLENGTH = 9,
        DISPID_EVENT_AUD_BARCODE = 11,
        DISPID_EVENT_AUD_VOLUME = 8,
        DISPID_EVENT_AUD_SPOKENINSTRUCTION = 10,
        DISPID_EVENT_AUD_STATE = 7,
        DISPID_EVENT_AUD_SOUNDPOSITION = 6,
        DISPID_EVENT_AUD_SOUNDLENGTH = 5,
        DISPID_EVENT_AUD_RECORDMODE = 4,
        DISPID_EVENT_AUD_ERROR = 3,
        DISPID_EVENT_AUD_EOS = 2,
        DISPID_EVENT_AUD_CONTROLDEVICE = 1
    }

    [Guid("F7D5B503-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXDeviceSettings
    {
        // Fields
        smxaudBarcodeString = 1,
        smxaudControlDirectMode = 2
    }

    [Guid("F7D5B500-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXFileType
    {
        // Fields
        smxaudDictation = 0,
        smxaudSpecialInstruction = 1
    }

    /// <summary>
    /// Dispatch IDs of the component's methods (FUNC) and properties (PROP), in the range 1 to 0x3e
    /// (62), with no member using 12. The members are listed out of numeric order, so check by
    /// value for clashes when adding one.
    /// </summary>
    public enum SmXISmAudioDispIds
    {
        DISPID_FUNC_AUD_DEINITIALIZE = 2,
        DISPID_FUNC_AUD_INITIALIZE = 1,
        DISPID_FUNC_AUD_OPENFILE = 6,
        DISPID_FUNC_AUD_NEWFILE = 5,
        DISPID_FUNC_AUD_DEACTIVATECONTROLDEVICE = 4,
        DISPID_FUNC_AUD_ACTIVATECONTROLDEVICE = 3,
        DISPID_PROP_AUD_AUDIOFORMAT = 0x15,
        DISPID_PROP_AUD_AUDIOFEEDBACK = 20,
        DISPID_FUNC_AUD_UNDOLASTDELETE = 0x13,
        DISPID_FUNC_AUD_DELETEFROMTO = 0x12,
        DISPID_FUNC_AUD_FASTREWIND = 0x11,
        DISPID_FUNC_AUD_FASTFORWARD = 0x10,
        DISPID_FUNC_AUD_RECORD = 15,
        DISPID_FUNC_AUD_STOP = 14,
        DISPID_FUNC_AUD_PLAYLIST = 13,
        DISPID_FUNC_AUD_PLAYFROMTO = 11,
        DISPID_FUNC_AUD_PLAY = 10,
        DISPID_FUNC_AUD_CLOSEFILE = 9,
        DISPID_FUNC_AUD_SAVEFILEAS = 8,
        DISPID_FUNC_AUD_SAVEFILE = 7,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALPOSLEN = 0x21,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALAUDIO = 0x20,
        DISPID_PROP_AUD_LASTERROR = 0x1f,
        DISPID_PROP_AUD_ISMCORRECTION = 30,
        DISPID_PROP_AUD_GLOBALWAVEVOLUME = 0x1d,
        DISPID_PROP_AUD_GLOBALTONE = 0x1c,
        DISPID_PROP_AUD_GLOBALPLAYBACKSPEED = 0x1b,
        DISPID_PROP_AUD_FILENAME = 0x1a,
        DISPID_PROP_AUD_FILEMODIFIED = 0x19,
        DISPID_PROP_AUD_EOSTIME = 0x18,
        DISPID_PROP_AUD_DEFAULTCONTROLDEVICEHANDLING = 0x17,
        DISPID_PROP_AUD_AUTOBACKSPACEINTERVAL = 0x16,
        DISPID_PROP_AUD_VORLEVEL = 0x27,
        DISPID_PROP_AUD_STATE = 0x26,
        DISPID_PROP_AUD_SOUNDPOSITION = 0x25,
        DISPID_PROP_AUD_SOUNDLENGTH = 0x24,
        DISPID_PROP_AUD_RECORDMODE = 0x23,
        DISPID_PROP_AUD_OPENTEMPCOPY = 0x22,
        DISPID_PROP_AUD_WINDINGSPEED = 40,
        DISPID_PROP_AUD_ISSOMETHINGTOUNDO = 0x29,
        DISPID_FUNC_AUD_WINDFROMTO = 0x2a,
        DISPID_PROP_AUD_DOWNLOADLENGTH = 0x2b,
        DISPID_PROP_AUD_ISDOWNLOADCOMPLETE = 0x2c,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALDOWNLOADLEN = 0x2d,
        DISPID_PROP_AUD_OPENREADONLY = 0x2e,
        DISPID_PROP_AUD_ISRESOURCEAVAILABLE = 0x2f,
        DISPID_PROP_AUD_GLOBALFOOTCONTROLSERIALPORT = 0x30,
        DISPID_FUNC_AUD_RECORDPAUSE = 0x31,
        DISPID_PROP_AUD_LEDSTATE = 50,
        DISPID_FUNC_AUD_RECORDSPOKENINSTRUCTION = 0x33,
        DISPID_PROP_AUD_SPOKENINSTRUCTIONLIST = 0x34,
        DISPID_PROP_AUD_NEWFILETYPE = 0x35,
        DISPID_PROP_AUD_CUSTOMAUDIOFORMAT = 0x36,
        DISPID_PROP_AUD_HANDSFREEMODE = 0x37,
        DISPID_PROP_AUD_ACRECSTDINDICATION = 0x38,
        DISPID_PROP_AUD_RECSTDAFTERNEW = 0x39,
        DISPID_PROP_AUD_CONTROLDEVICEBUTTONS = 0x3a,
        DISPID_PROP_AUD_PASSWORD = 0x3b,
        DISPID_PROP_AUD_FILEENCRYPTED = 60,
        DISPID_PROP_AUD_DEVICESETTINGS = 0x3d,
        DISPID_FUNC_AUD_SETLED = 0x3e
    }

    /// <summary>
    /// smxaudLEDAllOff (0x65, which is 101) lies outside the 0 to 3 range used by the blink levels.
    /// </summary>
    [Guid("F7D5B505-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXLEDBlinkFrequency
    {
        // Fields
        smxaudLEDOff = 0,
        smxaudLEDBlinkSlow = 1,
        smxaudLEDBlinkFast = 2,
        smxaudLEDOn = 3,
        smxaudLEDAllOff = 0x65
    }

    [Guid("F7D5B504-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXLEDColor
    {
        // Fields
        smxaudColorGreen = 0,
        smxaudColorRed = 1,
        smxaudColorBlue = 2
    }

    /// <summary>
    /// As in SmXAudioState, no member here is 0, so a default value names no record mode.
    /// </summary>
    [Guid("F7D5B255-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXRecordMode
    {
        // Fields
        smxInsert = 1,
        smxOverwrite = 2,
        // The names the digital recorder (068) uses.
        smRECORD_INSERT = smxInsert,
        smRECORD_OVERWRITE = smxOverwrite
    }

    /// <summary>
    /// An IDispatch-only sink: calls arrive by DISPID rather than by vtable slot, so the order of
    /// the declarations does not matter, but every DispId must keep its value.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("F7D5B251-AE31-11D4-88B0-0008C7691C18")]
    public interface _DSmAudioEvents
    {
        /// <summary>
        /// Both arguments arrive as the integer values of their enums; ControlSource holds one of
        /// the two SmXAudioControlDevice values for the button event.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ControlDevice(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void EOS();
        /// <summary>
        /// The argument is one of the SmXAudioError codes, so it can be compared against the
        /// HRESULT values listed there.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Error(SmXAudioError Error);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void RecordMode(SmXRecordMode NewRecordMode);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SoundLength(int NewLength);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SoundPosition(int NewPosition);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void State(SmXAudioState NewState);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Volume(int NewLevel);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DownloadLength(int NewLength);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SpokenInstruction();
        /// <summary>
        /// The barcode text arrives as a BSTR and is marshaled in as a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        void Barcode([MarshalAs(UnmanagedType.BStr), In] string BarcodeString);
    }

    /// <summary>
    /// Each delegate below repeats the parameters of the event method with the same suffix (this
    /// one matches Barcode), and ComVisible(false) keeps the delegates out of any exported type
    /// library.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_BarcodeEventHandler([MarshalAs(UnmanagedType.BStr), In] string BarcodeString);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ControlDeviceEventHandler(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_DownloadLengthEventHandler(int NewLength);

    /// <summary>
    /// Takes no arguments, matching the EOS event; the SpokenInstruction delegate has the same
    /// shape.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_EOSEventHandler();

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ErrorEventHandler(SmXAudioError Error);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_RecordModeEventHandler(SmXRecordMode NewRecordMode);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundLengthEventHandler(int NewLength);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundPositionEventHandler(int NewPosition);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SpokenInstructionEventHandler();

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_StateEventHandler(SmXAudioState NewState);

    /// <summary>
    /// Matches the Volume event, which passes the new level as a plain int.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_VolumeEventHandler(int NewLevel);
}
