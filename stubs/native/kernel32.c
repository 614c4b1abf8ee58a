/*
 * Stand-in for kernel32.dll (Windows base services), with the functions that the client's start path calls.
 * Mono finds this as libkernel32.so beside the exe for DllImport("kernel32.dll").
 */
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

/* 059 ImpaxClient.PreloadOpenSsl: loads a library by name; a handle, or 0 when there is no such library here. */
void *LoadLibrary(const char *name)
{
    return dlopen(name, RTLD_NOW | RTLD_GLOBAL);
}

/* 072 LocationsView: the kind of a drive (a root from Directory.GetLogicalDrives, a mount point here): 5 (CD-ROM) for a
   mounted disc file system (iso9660, udf), 3 (fixed) for any other mount point, 1 (no root directory) otherwise. */
int GetDriveTypeA(const char *root)
{
    char want[4096], point[4096], type[64];
    int kind = 1;
    size_t length;
    FILE *mounts = fopen("/proc/mounts", "r");
    snprintf(want, sizeof want, "%s", root);
    length = strlen(want);
    if (length > 1 && want[length - 1] == '/')
        want[length - 1] = 0;
    if (mounts == NULL)
        return kind;
    while (kind == 1 && fscanf(mounts, "%*s %4095s %63s %*[^\n]", point, type) == 2)
        if (strcmp(point, want) == 0)
            kind = strcmp(type, "iso9660") == 0 || strcmp(type, "udf") == 0 ? 5 : 3;
    fclose(mounts);
    return kind;
}
