/*
 * Stand-in for ole32.dll (COM), with the functions that the client's start path calls.
 * Mono finds this as libole32.so beside the exe for DllImport("ole32.dll").
 */

/* ImpaxClient.Main: no COM server libraries are loaded here, so none to free. */
void CoFreeUnusedLibraries(void)
{
}
