/*
 * Declares COM interop types for an audio component: a table of dispatch ids, enums for LED blink
 * state, LED color and record mode, a dispatch-only event interface, and one delegate per event
 * method. The event interface is called through IDispatch, so each method is matched by its DispId
 * number and not by its name. Each delegate repeats the parameter list of the event method with
 * the same name, so a handler can be attached per event. The delegates are hidden from COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;


namespace SMAUDIOLib
{
    // SmXISmAudioDispIds
    public enum SmXISmAudioDispIds
    {
        /// <summary>
        /// Values are plain integers tied to no attribute here. The FUNC and PROP prefixes split
        /// methods from properties, not number ranges, since FUNC ids 42, 49, 51 and 62 sit among
        /// PROP ids.
        /// </summary>
        DISPID_FUNC_AUD_INITIALIZE = 1,
        DISPID_FUNC_AUD_DEINITIALIZE = 2,
        DISPID_FUNC_AUD_ACTIVATECONTROLDEVICE = 3,
        DISPID_FUNC_AUD_DEACTIVATECONTROLDEVICE = 4,
        DISPID_FUNC_AUD_NEWFILE = 5,
        DISPID_FUNC_AUD_OPENFILE = 6,
        DISPID_FUNC_AUD_SAVEFILE = 7,
        DISPID_FUNC_AUD_SAVEFILEAS = 8,
        DISPID_FUNC_AUD_CLOSEFILE = 9,
        DISPID_FUNC_AUD_PLAY = 10,
        DISPID_FUNC_AUD_PLAYFROMTO = 11,
        /// <summary>
        /// No member has the value 12, so code must not assume the ids run without gaps from 1 to
        /// 62.
        /// </summary>
        DISPID_FUNC_AUD_PLAYLIST = 13,
        DISPID_FUNC_AUD_STOP = 14,
        DISPID_FUNC_AUD_RECORD = 15,
        DISPID_FUNC_AUD_FASTFORWARD = 16,
        DISPID_FUNC_AUD_FASTREWIND = 17,
        DISPID_FUNC_AUD_DELETEFROMTO = 18,
        DISPID_FUNC_AUD_UNDOLASTDELETE = 19,
        DISPID_PROP_AUD_AUDIOFEEDBACK = 20,
        DISPID_PROP_AUD_AUDIOFORMAT = 21,
        DISPID_PROP_AUD_AUTOBACKSPACEINTERVAL = 22,
        DISPID_PROP_AUD_DEFAULTCONTROLDEVICEHANDLING = 23,
        DISPID_PROP_AUD_EOSTIME = 24,
        DISPID_PROP_AUD_FILEMODIFIED = 25,
        DISPID_PROP_AUD_FILENAME = 26,
        DISPID_PROP_AUD_GLOBALPLAYBACKSPEED = 27,
        DISPID_PROP_AUD_GLOBALTONE = 28,
        DISPID_PROP_AUD_GLOBALWAVEVOLUME = 29,
        DISPID_PROP_AUD_ISMCORRECTION = 30,
        DISPID_PROP_AUD_LASTERROR = 31,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALAUDIO = 32,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALPOSLEN = 33,
        DISPID_PROP_AUD_OPENTEMPCOPY = 34,
        DISPID_PROP_AUD_RECORDMODE = 35,
        DISPID_PROP_AUD_SOUNDLENGTH = 36,
        DISPID_PROP_AUD_SOUNDPOSITION = 37,
        DISPID_PROP_AUD_STATE = 38,
        DISPID_PROP_AUD_VORLEVEL = 39,
        DISPID_PROP_AUD_WINDINGSPEED = 40,
        DISPID_PROP_AUD_ISSOMETHINGTOUNDO = 41,
        DISPID_FUNC_AUD_WINDFROMTO = 42,
        DISPID_PROP_AUD_DOWNLOADLENGTH = 43,
        DISPID_PROP_AUD_ISDOWNLOADCOMPLETE = 44,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALDOWNLOADLEN = 45,
        DISPID_PROP_AUD_OPENREADONLY = 46,
        DISPID_PROP_AUD_ISRESOURCEAVAILABLE = 47,
        DISPID_PROP_AUD_GLOBALFOOTCONTROLSERIALPORT = 48,
        DISPID_FUNC_AUD_RECORDPAUSE = 49,
        DISPID_PROP_AUD_LEDSTATE = 50,
        DISPID_FUNC_AUD_RECORDSPOKENINSTRUCTION = 51,
        DISPID_PROP_AUD_SPOKENINSTRUCTIONLIST = 52,
        DISPID_PROP_AUD_NEWFILETYPE = 53,
        DISPID_PROP_AUD_CUSTOMAUDIOFORMAT = 54,
        DISPID_PROP_AUD_HANDSFREEMODE = 55,
        DISPID_PROP_AUD_ACRECSTDINDICATION = 56,
        DISPID_PROP_AUD_RECSTDAFTERNEW = 57,
        DISPID_PROP_AUD_CONTROLDEVICEBUTTONS = 58,
        DISPID_PROP_AUD_PASSWORD = 59,
        DISPID_PROP_AUD_FILEENCRYPTED = 60,
        DISPID_PROP_AUD_DEVICESETTINGS = 61,
        DISPID_FUNC_AUD_SETLED = 62
    }

    // SmXLEDBlinkFrequency
    [Guid("B55AA140-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXLEDBlinkFrequency
    {
        smxaudLEDOff = 0,
        smxaudLEDBlinkSlow = 1,
        smxaudLEDBlinkFast = 2,
        smxaudLEDOn = 3,
        /// <summary>
        /// Its value stands apart from the 0 to 3 run of the other members, so code that checks for
        /// 0 to 3 would not accept it.
        /// </summary>
        smxaudLEDAllOff = 101
    }

    // SmXLEDColor
    [Guid("B55AA13F-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXLEDColor
    {
        /// <summary>
        /// Zero is green, so a default or uninitialized SmXLEDColor reads as green.
        /// </summary>
        smxaudColorGreen = 0,
        smxaudColorRed = 1,
        smxaudColorBlue = 2
    }

    // SmXRecordMode
    [Guid("B55AA143-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXRecordMode
    {
        /// <summary>
        /// Numbering starts at 1, so default(SmXRecordMode) is 0 and names no member.
        /// </summary>
        smxInsert = 1,
        smxOverwrite = 2,

        // Names the text area uses for the same record modes
        smRECORD_INSERT = smxInsert,
        /// <summary>
        /// Each alias shares its value with an smx name, so Enum.GetValues yields four entries for
        /// two distinct values, and ToString on 1 or 2 may return either name.
        /// </summary>
        smRECORD_OVERWRITE = smxOverwrite
    }

    // _DSmAudioEvents
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("B55AA132-EF20-4BFB-9550-6051D317C0D6")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSmAudioEvents
    {
        /// <summary>
        /// Dispatch calls arrive by number, so changing any DispId here breaks the binding of that
        /// event even if the method name stays the same.
        /// </summary>
        [DispId(1)]
        void ControlDevice(
            SmXAudioControlDeviceEvent ControlDeviceEvent,
            SmXAudioControlDevice ControlSource);

        [DispId(2)]
        void EOS();

        [DispId(3)]
        void Error(
            SmXAudioError Error);

        [DispId(4)]
        void RecordMode(
            SmXRecordMode NewRecordMode);

        [DispId(5)]
        void SoundLength(
            int NewLength);

        [DispId(6)]
        void SoundPosition(
            int NewPosition);

        [DispId(7)]
        void State(
            SmXAudioState NewState);

        [DispId(8)]
        void Volume(
            int NewLevel);

        [DispId(9)]
        void DownloadLength(
            int NewLength);

        [DispId(10)]
        void SpokenInstruction();

        /// <summary>
        /// The barcode text arrives as a BSTR marshalled in only, so changes made to the string
        /// inside the handler are not passed back.
        /// </summary>
        [DispId(11)]
        void Barcode(
            [In, MarshalAs(UnmanagedType.BStr)] string BarcodeString);
    }

    // _DSmAudioEvents_ControlDeviceEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ControlDeviceEventHandler(
        SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);

    // _DSmAudioEvents_EOSEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_EOSEventHandler();

    // _DSmAudioEvents_ErrorEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ErrorEventHandler(
        SmXAudioError Error);

    // _DSmAudioEvents_RecordModeEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_RecordModeEventHandler(
        SmXRecordMode NewRecordMode);

    // _DSmAudioEvents_SoundLengthEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundLengthEventHandler(
        int NewLength);

    // _DSmAudioEvents_SoundPositionEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundPositionEventHandler(
        int NewPosition);

    // _DSmAudioEvents_StateEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_StateEventHandler(
        SmXAudioState NewState);

    // _DSmAudioEvents_VolumeEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_VolumeEventHandler(
        int NewLevel);

    // _DSmAudioEvents_DownloadLengthEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_DownloadLengthEventHandler(
        int NewLength);

    // _DSmAudioEvents_SpokenInstructionEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SpokenInstructionEventHandler();

    // _DSmAudioEvents_BarcodeEventHandler
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_BarcodeEventHandler(
        [In, MarshalAs(UnmanagedType.BStr)] string BarcodeString);
}
