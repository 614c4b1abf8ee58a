using Quatenex.Pacs.Sound;

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// Joins the mixer and wave-out calls into one dependency so the sound controller can be given
    /// a single object, or a test double, for both.
    /// </summary>
    public partial interface IWindowsMultimedia : IMixerDevice, IWaveDevice
    {
    }
}
