/*
 * Stand-in for user32.dll (the Windows desktop's window manager), with the functions that the client's start
 * and login path calls. What only a Windows desktop has gets a plain answer.
 * Mono finds this as libuser32.so beside the exe for DllImport("user32") / DllImport("user32.dll").
 */

/* 059 ImpaxClient: no "not responding" ghost windows to turn off here. */
void DisableProcessWindowsGhosting(void)
{
}

/* 051 GuiUtilities.GetGDIObjects: the count of GDI / USER objects of a process; there are none here. */
int GetGuiResources(void *process, int flags)
{
    return 0;
}
