/*
 * Stand-in for kernel32.dll (Windows base services), with the functions that the client's start path calls.
 * Mono finds this as libkernel32.so beside the exe for DllImport("kernel32.dll").
 */
#include <dlfcn.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

/* ImpaxClient.PreloadOpenSsl: loads a library by name; a handle, or 0 when there is no such library here. */
void *LoadLibrary(const char *name)
{
    return dlopen(name, RTLD_NOW | RTLD_GLOBAL);
}

/* LocationsView: the kind of a drive (a root from Directory.GetLogicalDrives, a mount point here): 5 (CD-ROM) for a
   mounted disc file system (iso9660, udf, or a disc image mounted by fuseiso where the kernel has no iso9660), 3 (fixed)
   for any other mount point, 1 (no root directory) otherwise. */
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
            kind = strcmp(type, "iso9660") == 0 || strcmp(type, "udf") == 0 || strcmp(type, "fuse.fuseiso") == 0 ? 5 : 3;
    fclose(mounts);
    return kind;
}

/* Win32Com.Available (the station's COM ports, probed at login): opens an existing file or device by name with the
   access asked (GENERIC_READ 0x80000000, GENERIC_WRITE 0x40000000); its handle, or -1 (INVALID_HANDLE_VALUE). */
intptr_t CreateFile(const char *name, unsigned access, unsigned share, void *security, unsigned disposition, unsigned flags, void *template)
{
    int reading = (access & 0x80000000u) != 0, writing = (access & 0x40000000u) != 0;
    return open(name, reading && writing ? O_RDWR : writing ? O_WRONLY : O_RDONLY);
}

/* A handle of CreateFile closed: nonzero when closed. */
int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}
