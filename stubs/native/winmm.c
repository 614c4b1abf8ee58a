/*
 * Stand-in for winmm.dll (Windows multimedia: wave audio devices and the mixer), with the functions that the
 * client's jobs call. There is no sound card here.
 * Mono finds this as libwinmm.so beside the exe for DllImport("winmm.dll").
 */

/* 051 SystemSoundController.DeviceAvailable: the number of wave-out devices; none here, so the voice recorder
 * shows itself unavailable (its own "no audio device" branch) and comments are written as text. */
unsigned int waveOutGetNumDevs(void)
{
    return 0;
}
