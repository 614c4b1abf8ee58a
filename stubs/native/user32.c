/*
 * Stand-in for user32.dll (the Windows desktop's window manager), with the functions that the client's jobs
 * call. What only a Windows desktop has gets a plain answer.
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

/*
 * 051 Win32Window.GetComboBoxInfo: FALSE - Mono's combo boxes have no native edit window, so the finder sets no
 * balloon hint on one (its own "no edit window" branch).
 */
int GetComboBoxInfo(void *hwnd, void *info)
{
    (void)hwnd;
    (void)info;
    return 0;
}

/*
 * 051 GuiUtilities.FreezePainting: WM_SETREDRAW to stop and restart a control's drawing while it is rebuilt; Mono's
 * controls have no native window to tell, so nothing is done and 0 (the message's result) comes back.
 */
long SendMessage(void *hwnd, unsigned int msg, void *wparam, void *lparam)
{
    (void)hwnd;
    (void)msg;
    (void)wparam;
    (void)lparam;
    return 0;
}

/*
 * 054 VoxarSession (Voxar 3D's main window): whether a handle is a window, a visible one, and bringing it to the top.
 * Another program's windows are not known here (Mono gives no process a main window handle): no window, FALSE.
 */
int IsWindow(int hwnd)
{
    (void)hwnd;
    return 0;
}

int IsWindowVisible(int hwnd)
{
    (void)hwnd;
    return 0;
}

int BringWindowToTop(int hwnd)
{
    (void)hwnd;
    return 0;
}

/*
 * 068 WinWordBackgroundReportingService.RestartWord (the background service's Word, found by its caption to be made a
 * child of the client's window): Word's stand-in has no window on this desktop, so none is found (NULL), none is
 * re-parented, and a window that is not there belongs to no thread or process (0).
 */
void *FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    return 0;
}

void *SetParent(void *child, void *newParent)
{
    (void)child;
    (void)newParent;
    return 0;
}

unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *processId)
{
    (void)hwnd;
    if (processId)
        *processId = 0;
    return 0;
}

/*
 * 051 Win32Window.FlashWindow (a chat window that wants the user's attention): there is no task bar or caption to
 * flash here; FALSE, as for a window that was not active before the call.
 */
int FlashWindowEx(void *flashInfo)
{
    (void)flashInfo;
    return 0;
}

/*
 * 049 ConfigAreaHelper.IsVerticalScrollBarVisible / IsHorizontalScrollBarVisible: a window's style (GWL_STYLE), read
 * for its scroll bar bits. Mono's controls have no native window whose style could be read: no style bits (0), so no
 * scroll bar is counted.
 */
int GetWindowLong(void *hwnd, int index)
{
    (void)hwnd;
    (void)index;
    return 0;
}
