/*
 * Reads and sets the system speaker volume through the Windows mixer API, reached via the injected
 * IWindowsMultimedia rather than direct imports. GetVolume and SetVolume each first check that a
 * wave-out device exists, then open mixer 0. They do their work through GetVolumeControl and
 * SetVolumeControl, and close the handle before returning. GetVolumeControl finds the speakers
 * destination line, looks up its volume control by type and reads its current value. SetVolume
 * clamps the request to that control's range, writes it, then reads it back to log any mismatch.
 */
using System.Runtime.InteropServices;
using log4net;

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// C#/WinApi wrapper around Windows mixer/wave stuff. 
    /// </summary>
    public class SystemSoundController
    {
        /// <summary>
        /// Variables
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(SystemSoundController));

        /// <summary>
        /// Set once in the constructor; every mixer and wave-out call goes through it, so none of
        /// the methods here call the Windows libraries directly.
        /// </summary>
        private readonly IWindowsMultimedia windowsMultimedia;

        /// <summary>
        /// Additional constants
        /// </summary>
        private const int MMSYSERR_NOERROR = 0;
        /// <summary>
        /// Query flags: find a line by its component type, find a single control on that line by
        /// its type, and read or write a control's plain value.
        /// </summary>
        private const int MIXER_GETLINEINFOF_COMPONENTTYPE = 0x00000003;
        private const int MIXER_GETCONTROLDETAILSF_VALUE = 0x00000000;
        private const int MIXER_GETLINECONTROLSF_ONEBYTYPE = 0x00000002;
        private const int MIXER_SETCONTROLDETAILSF_VALUE = 0x00000000;
        private const int MIXERLINE_COMPONENTTYPE_DST_FIRST = 0x00000000;
        /// <summary>
        /// Works out to 4, the speakers destination line that both volume methods target.
        /// </summary>
        private const int MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 4);
        private const int MIXERCONTROL_CT_CLASS_FADER = 0x50000000;
        private const int MIXERCONTROL_CT_UNITS_UNSIGNED = 0x00030000;
        private const int MIXERCONTROL_CONTROLTYPE_FADER = (MIXERCONTROL_CT_CLASS_FADER | MIXERCONTROL_CT_UNITS_UNSIGNED);
        /// <summary>
        /// The fader class ORed with unsigned units gives 0x50030000; adding one gives 0x50030001,
        /// the volume control type passed to the one-by-type lookup.
        /// </summary>
        private const int MIXERCONTROL_CONTROLTYPE_VOLUME = (MIXERCONTROL_CONTROLTYPE_FADER + 1);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="windowsMultimedia">reference to windows dlls</param>
        public SystemSoundController(IWindowsMultimedia windowsMultimedia)
        {
            // No null check is made; a null here surfaces as a NullReferenceException on the first
            // DeviceAvailable call.
            this.windowsMultimedia = windowsMultimedia;
        }

        /// <summary>
        /// gets volume
        /// </summary>
        public int GetVolume()
        {
            int mixerHandle;
            int currentVolume = 0;

            // With no device the method returns 0, the same value it returns when the mixer fails
            // to open.
            if (!DeviceAvailable())
            {
                log.Error("GetVolume: No audio device available, cannot get volume.");
                return currentVolume;
            }

            // initialize the mixer        
            MIXERCONTROL mixerControl = new MIXERCONTROL();
            mixerControl.dwControlID = 0;
            mixerControl.dwControlType = 0;
            mixerControl.fdwControl = 0;
            mixerControl.cMultipleItems = 0;
            mixerControl.szShortName = "";
            mixerControl.szName = "";
            mixerControl.lMaximum = 0;
            mixerControl.lMinimum = 0;
            mixerControl.reserved = 0;

            // Opens mixer device 0 with no callback; the handle is closed only on the success
            // branch, since a failed open leaves nothing to close.
            int error = windowsMultimedia.MixerOpen(out mixerHandle, 0, 0, 0, 0);
            if (error == MMSYSERR_NOERROR)
            {
                // The boolean result is ignored; if the lookup fails GetVolumeControl leaves
                // currentVolume at -1, so GetVolume returns -1 in that case rather than 0.
                GetVolumeControl(mixerHandle, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, MIXERCONTROL_CONTROLTYPE_VOLUME, out mixerControl, out currentVolume);
                windowsMultimedia.MixerClose(mixerHandle);
            }
            else
            {
                log.Error("GetVolume: Error opening mixer: '" + error);
            }

            return currentVolume;
        }

        /// <summary>
        /// sets volume
        /// </summary>
        public void SetVolume(int volume)
        {
            if (!DeviceAvailable())
            {
                log.Error("SetVolume: No audio device available, cannot set volume to " + volume);
                return;
            }

            log.Debug("SetVolume: Volume: " + volume);

            int mixerHandle;
            int error = windowsMultimedia.MixerOpen(out mixerHandle, 0, 0, 0, 0);
            if (error == MMSYSERR_NOERROR)
            {
                int currentVolume;

                MIXERCONTROL mixerControl;
                if (GetVolumeControl(mixerHandle, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, MIXERCONTROL_CONTROLTYPE_VOLUME, out mixerControl, out currentVolume))
                {
                    // Clamps to the driver's range, e.g. with 0..65535 a request of 70000 becomes
                    // 65535 and -5 becomes 0.
                    if (volume > mixerControl.lMaximum) volume = mixerControl.lMaximum;
                    if (volume < mixerControl.lMinimum) volume = mixerControl.lMinimum;

                    SetVolumeControl(mixerHandle, mixerControl, volume);

                    // Reads the value back after writing; a mismatch is only logged at debug level
                    // and is not reported to the caller.
                    GetVolumeControl(mixerHandle, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, MIXERCONTROL_CONTROLTYPE_VOLUME, out mixerControl, out currentVolume);
                    if (volume != currentVolume)
                    {
                        log.Debug("SetVolume: Volume not set: " + currentVolume);
                    }
                }
                // Closed whether or not the control lookup succeeded.
                windowsMultimedia.MixerClose(mixerHandle);
            }
            else
            {
                log.Error("SetVolume: Unable to open mixer: '" + error);
            }
        }

        public bool DeviceAvailable()
        {
            // Counts wave-out devices, not mixers; any nonzero count is treated as an available
            // device.
            uint numDevices = windowsMultimedia.WaveOutGetNumDevs();
            log.Debug("DeviceAvailable: The number of audio devices available is: " + numDevices);
            return (numDevices != 0);
        }

        /// <summary>
        /// Returns true once the control description is read, even if reading the value afterwards
        /// fails; in that case currentVolume stays -1 and the range in mixerControl is still
        /// usable.
        /// </summary>
        private bool GetVolumeControl(int mixerHandle, int componentType, int controlType, out MIXERCONTROL mixerControl, out int currentVolume)
        {
            MIXERLINECONTROLS mixerLineControls = new MIXERLINECONTROLS();
            MIXERLINE mixerLine = new MIXERLINE();
            MIXERCONTROLDETAILS mixerControlDetails = new MIXERCONTROLDETAILS();

            mixerControl = new MIXERCONTROL();
            bool test = false;
            currentVolume = -1;

            // get dwLineID  
            mixerLine.cbStruct = Marshal.SizeOf(mixerLine);
            mixerLine.dwComponentType = componentType;
            // Looks up the line by component type, which fills dwLineID for the control query.
            int error = windowsMultimedia.MixerGetLineInfoA(mixerHandle, ref mixerLine, MIXER_GETLINEINFOF_COMPONENTTYPE);
            if (error == MMSYSERR_NOERROR)
            {
                // get volume control                      
                mixerLineControls.pamxctrl = Marshal.AllocCoTaskMem(1 * 152);
                mixerLineControls.cbStruct = Marshal.SizeOf(mixerLineControls);
                mixerLineControls.dwLineID = mixerLine.dwLineID;
                mixerLineControls.dwControl = controlType;
                mixerLineControls.cControls = 1;
                mixerLineControls.cbmxctrl = 152;
                mixerControl.cbStruct = mixerLineControls.cbmxctrl;
                error = windowsMultimedia.MixerGetLineControlsA(mixerHandle, ref mixerLineControls, MIXER_GETLINECONTROLSF_ONEBYTYPE);
                if (error == MMSYSERR_NOERROR)
                {
                    // Copies the driver-filled buffer into a managed MIXERCONTROL, which supplies
                    // the control ID and the minimum and maximum used by SetVolume.
                    mixerControl = (MIXERCONTROL)Marshal.PtrToStructure(mixerLineControls.pamxctrl, typeof(MIXERCONTROL));
                    test = true;
                }
                else
                {
                    log.Error("GetVolumeControl: Unable to connect to line controls: '" + error);
                }
                // Freed before the early return, so the buffer is released on both branches.
                Marshal.FreeCoTaskMem(mixerLineControls.pamxctrl);
                if (!test)
                {
                    return false;
                }

                // This part runs only when the control lookup succeeded, so the control ID is the
                // one the driver returned.
                int sizeOfMixerControlDetails = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
                int sizeOfMixerControlDetails_Unsinged = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED));
                mixerControlDetails.cbStruct = sizeOfMixerControlDetails;
                mixerControlDetails.dwControlID = mixerControl.dwControlID;
                mixerControlDetails.paDetails = Marshal.AllocCoTaskMem(sizeOfMixerControlDetails_Unsinged);
                // One channel requests a single uniform value for the control rather than one
                // value per channel.
                mixerControlDetails.cChannels = 1;
                mixerControlDetails.item = 0;
                mixerControlDetails.cbDetails = sizeOfMixerControlDetails_Unsinged;
                // The value is only used when the driver reports success; otherwise currentVolume
                // stays -1.
                error = windowsMultimedia.MixerGetControlDetailsA(mixerHandle, ref mixerControlDetails, MIXER_GETCONTROLDETAILSF_VALUE);
                MIXERCONTROLDETAILS_UNSIGNED mixerControlDetails_Unsigned = (MIXERCONTROLDETAILS_UNSIGNED)Marshal.PtrToStructure(mixerControlDetails.paDetails, typeof(MIXERCONTROLDETAILS_UNSIGNED));
                Marshal.FreeCoTaskMem(mixerControlDetails.paDetails);
                if (error == MMSYSERR_NOERROR)
                {
                    currentVolume = mixerControlDetails_Unsigned.dwValue;
                }
                else
                {
                    log.Error("GetVolumeControl: Unable to read control value: '" + error);
                }
            }
            else
            {
                log.Error("GetVolumeControl: Unable to connect to default mixer: '" + error);
            }
            log.Debug("GetVolumeControl: Returned Volume: '" + currentVolume + "'");
            return test;
        }

        /// <summary>
        /// Builds a one-channel details structure, marshals the value into an unmanaged buffer,
        /// sends it and frees the buffer; a failure is only logged.
        /// </summary>
        private void SetVolumeControl(int mixerHandle, MIXERCONTROL mixerControl, int volume)
        {
            log.Debug("SetVolumeControl: Setting Volume To: '" + volume + "'");
            MIXERCONTROLDETAILS mixerControlDetails = new MIXERCONTROLDETAILS();
            MIXERCONTROLDETAILS_UNSIGNED mixerControlDetails_Unsigned = new MIXERCONTROLDETAILS_UNSIGNED();

            mixerControlDetails.item = 0;
            mixerControlDetails.dwControlID = mixerControl.dwControlID;
            mixerControlDetails.cbStruct = Marshal.SizeOf(mixerControlDetails);
            mixerControlDetails.cbDetails = Marshal.SizeOf(mixerControlDetails_Unsigned);
            mixerControlDetails.cChannels = 1;
            mixerControlDetails_Unsigned.dwValue = volume;
            mixerControlDetails.paDetails = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED)));
            // fDeleteOld is false because the freshly allocated buffer holds no earlier structure
            // to release.
            Marshal.StructureToPtr(mixerControlDetails_Unsigned, mixerControlDetails.paDetails, false);

            int error = windowsMultimedia.MixerSetControlDetails(mixerHandle, ref mixerControlDetails, MIXER_SETCONTROLDETAILSF_VALUE);
            Marshal.FreeCoTaskMem(mixerControlDetails.paDetails);
            if (error != MMSYSERR_NOERROR)
            {
                log.Error("SetVolumeControl: Unable to set control value: '" + error);
            }
        }

        /// <summary>
        /// One details entry holding a single 32-bit value, the size used for both reading and
        /// writing.
        /// </summary>
        private struct MIXERCONTROLDETAILS_UNSIGNED
        {
            public int dwValue;
        }

        /// <summary>
        /// Managed layout filled by PtrToStructure from the driver's buffer; the two names are
        /// fixed-length inline character arrays of 16 and 64.
        /// </summary>
        private struct MIXERCONTROL
        {
            const int MIXER_LONG_NAME_CHARS = 64;
            const int MIXER_SHORT_NAME_CHARS = 16;

            public int cbStruct;
            public int dwControlID;
            public int dwControlType;
            public int fdwControl;
            public int cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
            public string szName;
            public int lMinimum;
            public int lMaximum;
            [MarshalAs(UnmanagedType.U4)]
            public int reserved;
        }
    }
}
