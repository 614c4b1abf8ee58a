/*
 * Stand-in for winmm.dll (Windows multimedia: wave audio devices and the mixer), with the functions that the
 * client's jobs call. The sound card here is one wave device whose mixer has a speaker line with a volume fader;
 * recording goes through DirectSound (stubs/DirectX/DirectSound.cs: a microphone that hears silence).
 * Mono finds this as libwinmm.so beside the exe for DllImport("winmm.dll").
 */

#include <string.h>

#define MMSYSERR_NOERROR 0
#define SPEAKER_LINE 1
#define VOLUME_CONTROL 1

/* The layouts of the client's marshalled structs (IWindowsMultimedia.Mixer.cs), as far as they are read here. */
typedef struct { int cbStruct, dwDestination, dwSource, dwLineID; } MIXERLINE;
typedef struct { int cbStruct, dwLineID, dwControl, cControls, cbmxctrl; void *pamxctrl; } MIXERLINECONTROLS;
typedef struct { int cbStruct, dwControlID, cChannels, item, cbDetails; void *paDetails; } MIXERCONTROLDETAILS;
typedef struct { int cbStruct, dwControlID, dwControlType, fdwControl, cMultipleItems; char szShortName[16], szName[64];
                 int lMinimum, lMaximum; } MIXERCONTROL;

static int volume = 0xC000;

/* SystemSoundController.DeviceAvailable: the number of wave-out devices. */
unsigned int waveOutGetNumDevs(void)
{
    return 1;
}

/* AbstractPhilipsLayer.GetDevCapsRecordingDefaultDevice: the one wave-in device (the microphone), whose name the
 * speech layer keeps the audio wizard's levels under. szPname is ANSI or UTF-16 as the caller's struct size says. */
int waveInGetDevCaps(int uDeviceID, unsigned char *caps, int cbwic)
{
    const char *name = "Microphone";
    int i, wide = cbwic >= 80;
    if (uDeviceID != 0)
        return 2; /* MMSYSERR_BADDEVICEID */
    memset(caps, 0, cbwic);
    for (i = 0; name[i]; i++)
        caps[8 + (wide ? 2 * i : i)] = name[i];
    return MMSYSERR_NOERROR;
}

int mixerOpen(int *phmx, int uMxId, int dwCallback, int dwInstance, int fdwOpen)
{
    *phmx = 1;
    return MMSYSERR_NOERROR;
}

int mixerClose(int hmx)
{
    return MMSYSERR_NOERROR;
}

int mixerGetLineInfoA(int hmxobj, MIXERLINE *line, int fdwInfo)
{
    line->dwLineID = SPEAKER_LINE;
    return MMSYSERR_NOERROR;
}

int mixerGetLineControlsA(int hmxobj, MIXERLINECONTROLS *controls, int fdwControls)
{
    MIXERCONTROL *control = (MIXERCONTROL *)controls->pamxctrl;
    control->cbStruct = controls->cbmxctrl;
    control->dwControlID = VOLUME_CONTROL;
    control->dwControlType = controls->dwControl;
    strcpy(control->szShortName, "Volume");
    strcpy(control->szName, "Speaker Volume");
    control->lMinimum = 0;
    control->lMaximum = 0xFFFF;
    return MMSYSERR_NOERROR;
}

int mixerGetControlDetailsA(int hmxobj, MIXERCONTROLDETAILS *details, int fdwDetails)
{
    *(int *)details->paDetails = volume;
    return MMSYSERR_NOERROR;
}

int mixerSetControlDetails(int hmxobj, MIXERCONTROLDETAILS *details, int fdwDetails)
{
    volume = *(int *)details->paDetails;
    return MMSYSERR_NOERROR;
}
