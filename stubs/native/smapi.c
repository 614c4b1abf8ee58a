/*
 * Stand-in for SmApi.dll (the API of the SpeechMagic speech recognition system), with the functions that the client's
 * offline dictation calls (SmApi7). The SpeechMagic system is the folder the SMSystemRoot environment variable names:
 * a speech user's contexts are the folders USERS/<user>/<context> under it; a job queued for recognition is
 * JOBS/<job name>.JOB (its author, context, priority and status, one "key=value" a line) with its sound file
 * JOBS/<job name>.WAV. Mono finds this as libsmapi.so beside the exe (App.config maps "SmApi.dll" in either case).
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define SM_OK 0
#define SMAPI_ERR_FILEIO 39012
#define SMAPI_ERR_INVALID_HANDLE 39020
#define SMAPI_ERR_INVALID_STRUCTSIZE 39026
#define SMAPI_ERR_JOB_NOT_FOUND 39030
#define SMAPI_ERR_NO_BUFFER 39035
#define SMAPI_ERR_RETRIEVAL_FINISHED 39044
#define SMAPI_ERR_USER_NOT_FOUND 39048
#define SMAPI_ERR_WKST_NOT_CONFIGURED 39049
#define SM_GET_FIRST 1
#define HANDLE 1

/* The layouts of the client's marshalled structs (SmApi7: ANSI strings in place, Boolean as a 4-byte BOOL). */
typedef struct { int dwSize, enLanguageId, enInputChannelType, enBandWidth, enResolution;
                 char szLanguage[128], szInputChannelType[128], szBandWidth[128], szResolution[128], szDescription[1024];
                 int lReserved; } SMINPUTCHANNEL2;
typedef struct { int dwSize; char szJobName[128], szAuthor[16], szConText[128]; SMINPUTCHANNEL2 stInputChannel;
                 int enJobStatus, lPriority; char szSpeechFile[256];
                 int bMoveSoundFile, bUseForAcousticAdaptation, bDetectUWs, bDetectUGIs, bAdaptLM;
                 char szJobDescription[256], szUserDefined1[128], szUserDefined2[64]; int lUserDefined1, lUserDefined2;
                 char szQueuingHost[64]; int enJobWorkflowInfo, lSpeechFileLen, lCreationTime, lCorrectionTime;
                 double dRealtimeFac, dPerplexity, dErrorRateCharBased;
                 int lErrorRateCharBasedNumChars, lNrUnknownWords, lNumberOfUnknownGrammarItems, lNrRecWords, lNrCorrWords,
                     lRcgNumChars, lCorrNumChars;
                 double dExpectedErrorRate, dCorrEffort, dWrongSpeakerRatio;
                 int lRecognitionInitStart, lRecognitionInitStop, lRecStartTime, lRecStopTime, lAcousticAdaptStart,
                     lAcousticAdaptStop, lCalcPerfValuesStart, lCalcPerfValuesStop, lCalcExpectedErrorRateStart,
                     lCalcExpectedErrorRateStop, lRcgAttempts, lLastRcgError, lReserved, lVBSurrogate; } SMJOBINFO3;

/* The path under the SpeechMagic system's folder; 0 when the station has none. */
static int SystemPath(char *path, size_t size, const char *format, const char *a, const char *b)
{
    const char *root = getenv("SMSystemRoot");
    char tail[1024];
    struct stat st;
    if (root == NULL || stat(root, &st) != 0 || !S_ISDIR(st.st_mode))
        return 0;
    snprintf(tail, sizeof tail, format, a, b);
    snprintf(path, size, "%s/%s", root, tail);
    return 1;
}

/* Attached to the SpeechMagic system of the station (refused where the station has none). */
int SMAttach(const char *host, int hostType, const char *logFile, const char *application, int *handle, int reserved)
{
    char path[4096];
    if (!SystemPath(path, sizeof path, "%s%s", "", ""))
        return SMAPI_ERR_WKST_NOT_CONFIGURED;
    *handle = HANDLE;
    return SM_OK;
}

int SMDetach(int handle, int reserved)
{
    return handle == HANDLE ? SM_OK : SMAPI_ERR_INVALID_HANDLE;
}

/* The speech user's contexts one by one (SM_GET_FIRST: from the first; else the next), in name order; remaining: those after it. */
int SMGetConTextName(int handle, const char *user, char *context, int size, int mode, int *remaining, int reserved)
{
    static char names[64][128];
    static int count, next;
    char path[4096];
    if (handle != HANDLE)
        return SMAPI_ERR_INVALID_HANDLE;
    if (mode == SM_GET_FIRST)
    {
        struct dirent **entries;
        int n, i;
        if (!SystemPath(path, sizeof path, "USERS/%s%s", user, "") || (n = scandir(path, &entries, NULL, alphasort)) < 0)
            return SMAPI_ERR_USER_NOT_FOUND;
        count = next = 0;
        for (i = 0; i < n; i++)
        {
            if (entries[i]->d_name[0] != '.' && count < 64)
                snprintf(names[count++], sizeof names[0], "%s", entries[i]->d_name);
            free(entries[i]);
        }
        free(entries);
    }
    if (next >= count)
        return SMAPI_ERR_RETRIEVAL_FINISHED;
    if ((int)strlen(names[next]) >= size)
        return SMAPI_ERR_NO_BUFFER;
    strcpy(context, names[next++]);
    *remaining = count - next;
    return SM_OK;
}

/* The job's file (.JOB) or its sound (.WAV). */
static int JobPath(char *path, size_t size, const char *job, const char *extension)
{
    return SystemPath(path, size, "JOBS/%s%s", job, extension);
}

/* The queued job: its author, context, priority, status and sound file. */
int SMGetJobInfo(int handle, const char *job, SMJOBINFO3 *info, int reserved)
{
    char path[4096], line[512];
    FILE *file;
    if (handle != HANDLE)
        return SMAPI_ERR_INVALID_HANDLE;
    if (info->dwSize != sizeof(SMJOBINFO3))
        return SMAPI_ERR_INVALID_STRUCTSIZE;
    if (!JobPath(path, sizeof path, job, ".JOB") || (file = fopen(path, "r")) == NULL)
        return SMAPI_ERR_JOB_NOT_FOUND;
    snprintf(info->szJobName, sizeof info->szJobName, "%s", job);
    while (fgets(line, sizeof line, file) != NULL)
    {
        line[strcspn(line, "\n")] = 0;
        if (strncmp(line, "Author=", 7) == 0)
            snprintf(info->szAuthor, sizeof info->szAuthor, "%s", line + 7);
        else if (strncmp(line, "Context=", 8) == 0)
            snprintf(info->szConText, sizeof info->szConText, "%s", line + 8);
        else if (strncmp(line, "Priority=", 9) == 0)
            info->lPriority = atoi(line + 9);
        else if (strncmp(line, "Status=", 7) == 0)
            info->enJobStatus = atoi(line + 7);
    }
    fclose(file);
    JobPath(info->szSpeechFile, sizeof info->szSpeechFile, job, ".WAV");
    return SM_OK;
}

/* The job and its sound removed from the queue. */
int SMRemoveJob(int handle, const char *job, int reserved)
{
    char path[4096];
    if (handle != HANDLE)
        return SMAPI_ERR_INVALID_HANDLE;
    if (!JobPath(path, sizeof path, job, ".JOB") || unlink(path) != 0)
        return SMAPI_ERR_JOB_NOT_FOUND;
    JobPath(path, sizeof path, job, ".WAV");
    unlink(path);
    return SM_OK;
}

/* A job queued for recognition (its name given, else the one in the job): its sound moved (or copied) into the queue. */
int SMQueueJob(int handle, const char *name, const SMJOBINFO3 *info, void *callback, void *userDefined, int reserved)
{
    char path[4096], sound[4096], buffer[8192];
    const char *job = name != NULL && name[0] != 0 ? name : info->szJobName;
    size_t n;
    FILE *in, *out;
    if (handle != HANDLE)
        return SMAPI_ERR_INVALID_HANDLE;
    if (info->dwSize != sizeof(SMJOBINFO3))
        return SMAPI_ERR_INVALID_STRUCTSIZE;
    if (!JobPath(path, sizeof path, "", "") || (mkdir(path, 0777) != 0 && access(path, W_OK) != 0))
        return SMAPI_ERR_FILEIO;
    JobPath(sound, sizeof sound, job, ".WAV");
    if (!info->bMoveSoundFile || rename(info->szSpeechFile, sound) != 0)
    {
        if ((in = fopen(info->szSpeechFile, "rb")) == NULL)
            return SMAPI_ERR_FILEIO;
        if ((out = fopen(sound, "wb")) == NULL)
        {
            fclose(in);
            return SMAPI_ERR_FILEIO;
        }
        while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
            fwrite(buffer, 1, n, out);
        fclose(in);
        fclose(out);
        if (info->bMoveSoundFile)
            unlink(info->szSpeechFile);
    }
    JobPath(path, sizeof path, job, ".JOB");
    if ((out = fopen(path, "w")) == NULL)
        return SMAPI_ERR_FILEIO;
    fprintf(out, "Author=%s\nContext=%s\nPriority=%d\nStatus=%d\n", info->szAuthor, info->szConText, info->lPriority, info->enJobStatus);
    fclose(out);
    return SM_OK;
}
