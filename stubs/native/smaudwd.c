/*
 * Stand-in for SMAUDWD.dll (the SpeechMagic audio wizard's library), with the function the speech layer calls when it
 * puts back the levels the audio wizard kept for the station's microphone (AbstractPhilipsLayer.LoadSoundSettings).
 * The microphone here (stubs/DirectX: it hears silence) has no mixer to set, so the levels are taken as they are.
 * Mono finds this as libsmaudwd.so beside the exe (App.config maps "SMAUDWD.dll").
 */

#define SM_OK 0

/* SMAUDIOINFO: its size first, then the levels. */
typedef struct { int dwSize, dwSilenceDetectionLevel, dwOutVolumeMaster, dwOutVolumeChannel, dwInVolumeMaster,
                 dwInVolumeChannel, dwMicPlacement, dwVersion, lReserved; } SMAUDIOINFO;

int SMSetAudioMixerSettings(const SMAUDIOINFO *info, int reserved)
{
    return SM_OK;
}
