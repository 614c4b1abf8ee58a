using System;

namespace Quatenex.Pacs.Sound
{
    /// <summary>
    /// The Windows wave-out calls (winmm) the sound controller uses.
    /// </summary>
    public interface IWaveDevice
    {
        UInt32 WaveOutGetNumDevs();
    }
}
