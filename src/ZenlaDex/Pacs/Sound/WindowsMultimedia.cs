/*
 * Wraps the Windows multimedia mixer and wave-out API behind IWindowsMultimedia, so callers can
 * depend on the interface instead of calling winmm.dll directly. Each public method passes its
 * arguments unchanged to a private P/Invoke declaration and returns the raw result. Under the
 * Windows API, a handle from mixerOpen is passed to the line-info, line-control and control-detail
 * calls and is later released with mixerClose.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// The Windows multimedia library (winmm.dll): mixer and wave-out calls.
    /// </summary>
    public class WindowsMultimedia : IWindowsMultimedia
    {
        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetControlDetailsA")]
        private static extern Int32 mixerGetControlDetailsA(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);

        [DllImport("winmm.dll", EntryPoint = "mixerClose")]
        private static extern Int32 mixerClose(Int32 hmx);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetLineControlsA")]
        private static extern Int32 mixerGetLineControlsA(Int32 hmxobj, ref MIXERLINECONTROLS pmxlc, Int32 fdwControls);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetLineInfoA")]
        private static extern Int32 mixerGetLineInfoA(Int32 hmxobj, ref MIXERLINE pmxl, Int32 fdwInfo);

        /// <summary>
        /// The mixer handle comes back through the out parameter. A zero return means success; any
        /// other value is an error code.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "mixerOpen")]
        private static extern Int32 mixerOpen(out Int32 phmx, Int32 uMxId, Int32 dwCallback, Int32 dwInstance, Int32 fdwOpen);

        [DllImport("winmm.dll", EntryPoint = "mixerSetControlDetails")]
        private static extern Int32 mixerSetControlDetails(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);

        /// <summary>
        /// Returns the number of wave output devices, or zero if none is present.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveOutGetNumDevs")]
        private static extern UInt32 waveOutGetNumDevs();

        /// <summary>
        /// Errors are not turned into exceptions, so callers must check each return code. Ref
        /// structs carry the values filled in by the native call back to the caller.
        /// </summary>
        public Int32 MixerGetControlDetailsA(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails)
        {
            return mixerGetControlDetailsA(hmxobj, ref pmxcd, fdwDetails);
        }

        public Int32 MixerClose(Int32 hmx)
        {
            return mixerClose(hmx);
        }

        public Int32 MixerGetLineControlsA(Int32 hmxobj, ref MIXERLINECONTROLS pmxlc, Int32 fdwControls)
        {
            return mixerGetLineControlsA(hmxobj, ref pmxlc, fdwControls);
        }

        public Int32 MixerGetLineInfoA(Int32 hmxobj, ref MIXERLINE pmxl, Int32 fdwInfo)
        {
            return mixerGetLineInfoA(hmxobj, ref pmxl, fdwInfo);
        }

        public Int32 MixerOpen(out Int32 phmx, Int32 uMxId, Int32 dwCallback, Int32 dwInstance, Int32 fdwOpen)
        {
            return mixerOpen(out phmx, uMxId, dwCallback, dwInstance, fdwOpen);
        }

        public Int32 MixerSetControlDetails(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails)
        {
            return mixerSetControlDetails(hmxobj, ref pmxcd, fdwDetails);
        }

        public UInt32 WaveOutGetNumDevs()
        {
            return waveOutGetNumDevs();
        }
    }
}
