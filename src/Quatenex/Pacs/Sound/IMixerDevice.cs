/*
 * Mirrors the mixer calls as instance methods that pass handles as Int32, return an Int32 status
 * and pass the mixer structures by reference so the calls can fill them.
 */
using System;
using ZenlaDex.Pacs.Sound;

namespace Quatenex.Pacs.Sound
{
    /// <summary>
    /// The Windows mixer calls (winmm) the sound controller uses.
    /// </summary>
    public interface IMixerDevice
    {
        Int32 MixerGetControlDetailsA(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);
        Int32 MixerClose(Int32 hmx);
        Int32 MixerGetLineControlsA(Int32 hmxobj, ref MIXERLINECONTROLS pmxlc, Int32 fdwControls);
        Int32 MixerGetLineInfoA(Int32 hmxobj, ref MIXERLINE pmxl, Int32 fdwInfo);
        /// <summary>
        /// The handle opened here comes back through phmx, and it is the value later passed as
        /// hmxobj or to MixerClose.
        /// </summary>
        Int32 MixerOpen(out Int32 phmx, Int32 uMxId, Int32 dwCallback, Int32 dwInstance, Int32 fdwOpen);
        Int32 MixerSetControlDetails(Int32 hmxobj, ref MIXERCONTROLDETAILS pmxcd, Int32 fdwDetails);
    }
}
