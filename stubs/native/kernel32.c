/*
 * Stand-in for kernel32.dll (Windows base services), with the functions that the client's start path calls.
 * Mono finds this as libkernel32.so beside the exe for DllImport("kernel32.dll").
 */
#include <dlfcn.h>

/* 059 ImpaxClient.PreloadOpenSsl: loads a library by name; a handle, or 0 when there is no such library here. */
void *LoadLibrary(const char *name)
{
    return dlopen(name, RTLD_NOW | RTLD_GLOBAL);
}
