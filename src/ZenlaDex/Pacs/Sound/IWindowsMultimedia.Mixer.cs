using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// Mirrors the Win32 mixer and waveOut calls; the Int32 results are MMRESULT codes, where 0
    /// means success.
    /// </summary>
    public partial interface IWindowsMultimedia
    {
        /// <summary>
        /// The A suffix marks the ANSI entry points, matching the default ANSI marshalling of the
        /// ByValTStr names in MIXERLINE.
        /// </summary>
        Int32 MixerGetControlDetailsA(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);
        Int32 MixerClose(Int32 hmx);
        Int32 MixerGetLineControlsA(Int32 hmxobj, ref MIXERLINECONTROLS pmxlc, Int32 fdwControls);
        Int32 MixerGetLineInfoA(Int32 hmxobj, ref MIXERLINE pmxl, Int32 fdwInfo);
        /// <summary>
        /// phmx receives the opened mixer handle; pass it to MixerClose when finished.
        /// </summary>
        Int32 MixerOpen(out Int32 phmx, Int32 uMxId, Int32 dwCallback, Int32 dwInstance, Int32 fdwOpen);
        Int32 MixerSetControlDetails(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);
        UInt32 WaveOutGetNumDevs();
    }

    #region Structures

    /// <summary>
    /// Sequential layout means field order and sizes must match the native struct; set cbStruct to
    /// Marshal.SizeOf of the struct before every call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MIXERCONTROLDETAILS
    {
        // MIXERCONTROLDETAILS
        public Int32 cbStruct;          //size of only this struct in bytes   // WORD
        public Int32 dwControlID;       //control id to get/set details on    // DWORD
        public Int32 cChannels;         //number of channels in paDetails array  // WORD
        public Int32 item;              //hwndOwner or cMultipleItems         //
        public Int32 cbDetails;         //size of _one_ details_XX struct     // see struct below
        /// <summary>
        /// Caller-allocated unmanaged buffer of at least cChannels times cbDetails bytes, e.g. 2
        /// channels of 4-byte details need 8 bytes.
        /// </summary>
        public IntPtr paDetails;        //pointer to array of details_XX structs  
    }


    // ----------------------------------------------------------------------------
    // MIXERLINE
    [StructLayout(LayoutKind.Sequential)]

    public struct MIXERLINE
    {
        public Int32 cbStruct;		//size of MIXERLINE structure
        public Int32 dwDestination;	//zero based destination index
        public Int32 dwSource;		//zero based source index (if source)
        public Int32 dwLineID;		//unique line id for mixer device
        public Int32 fdwLine;		//state/information about line
        public Int32 dwUser;		//driver specific information
        public Int32 dwComponentType;	//component type line connects to
        public Int32 cChannels;		//number of channels line supports
        public Int32 cConnections;	//number of connections (possible)
        public Int32 cControls;		//number of controls at this line
        /// <summary>
        /// The native side null-terminates names within these sizes, so at most 15 short-name
        /// characters come back.
        /// </summary>
        private const int MIXER_SHORT_NAME_CHARS = 16; 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
        public string szShortName;
        private const int MIXER_LONG_NAME_CHARS = 64; 
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
        public string szName;
        public Int32 dwType;         //MIXERLINE_TARGETTYPE_xxxx
        public Int32 dwDeviceID;     //target device ID of device type
        public Int32 wMid;           //target device manufacturer id
        public Int32 wPid;           //target device product id
        public Int32 vDriverVersion; //target device driver version
        private const int MAXPNAMELEN = 32;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXPNAMELEN)]
        public string szPname;      //target device product name
    }

    // ----------------------------------------------------------------------------
    // MIXERLINECONTROLS
    [StructLayout(LayoutKind.Sequential)]

    public struct MIXERLINECONTROLS
    {
        public Int32 cbStruct;      //size in bytes of MIXERLINECONTROLS
        public Int32 dwLineID;      //line id (from MIXERLINE.dwLineID)
                                       //MIXER_GETLINECONTROLSF_ONEBYID or    
        public Int32 dwControl;     //MIXER_GETLINECONTROLSF_ONEBYTYPE
        public Int32 cControls;     //count of controls pmxctrl points to
        public Int32 cbmxctrl;      //size in bytes of _one_ MIXERCONTROL
        /// <summary>
        /// Must point to cControls times cbmxctrl bytes of unmanaged memory, e.g. 3 controls need 3
        /// times cbmxctrl.
        /// </summary>
        public IntPtr pamxctrl;     //pointer to first MIXERCONTROL array
    }

    #endregion
}
