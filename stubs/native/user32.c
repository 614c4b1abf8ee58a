/*
 * Stand-in for user32.dll (the Windows desktop's window manager), with the functions that the client's jobs
 * call. What only a Windows desktop has gets a plain answer.
 * Mono finds this as libuser32.so beside the exe for DllImport("user32") / DllImport("user32.dll").
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>

/* ImpaxClient: no "not responding" ghost windows to turn off here. */
void DisableProcessWindowsGhosting(void)
{
}

/* GuiUtilities.GetGDIObjects: the count of GDI / USER objects of a process; there are none here. */
int GetGuiResources(void *process, int flags)
{
    return 0;
}

/*
 * Win32Window.GetComboBoxInfo: FALSE - Mono's combo boxes have no native edit window, so the finder sets no
 * balloon hint on one (its own "no edit window" branch).
 */
int GetComboBoxInfo(void *hwnd, void *info)
{
    (void)hwnd;
    (void)info;
    return 0;
}

/*
 * GuiUtilities.FreezePainting: WM_SETREDRAW to stop and restart a control's drawing while it is rebuilt; Mono's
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
 * VoxarSession (Voxar 3D's main window): whether a handle is a window, a visible one, and bringing it to the top.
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
 * WinWordBackgroundReportingService.RestartWord (the background service's Word, found by its caption to be made a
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
 * Win32Window.FlashWindow (a chat window that wants the user's attention): there is no task bar or caption to
 * flash here; FALSE, as for a window that was not active before the call.
 */
int FlashWindowEx(void *flashInfo)
{
    (void)flashInfo;
    return 0;
}

/*
 * ConfigAreaHelper.IsVerticalScrollBarVisible / IsHorizontalScrollBarVisible: a window's style (GWL_STYLE), read
 * for its scroll bar bits. Mono's controls have no native window whose style could be read: no style bits (0), so no
 * scroll bar is counted.
 */
int GetWindowLong(void *hwnd, int index)
{
    (void)hwnd;
    (void)index;
    return 0;
}

/*
 * WorklistTray (the drag cursor made from a tray item's picture): frees the icon handle Bitmap.GetHicon gave. Mono's
 * icon handle is libgdiplus's, not a desktop icon: nothing to free here, TRUE.
 */
int DestroyIcon(void *icon)
{
    (void)icon;
    return 1;
}

/* A function of libgdiplus (Mono's System.Drawing, loaded already) or of the gdi32 stand-in built beside this file. */
static void *gdiplus(const char *name)
{
    static void *library;
    if (!library)
        library = dlopen("libgdiplus.so.0", RTLD_LAZY);
    return library ? dlsym(library, name) : NULL;
}

static void *gdi32(const char *name)
{
    static void *library;
    Dl_info self;
    char path[4096];
    char *slash;
    if (library)
        return dlsym(library, name);
    if (!dladdr((void *)gdi32, &self) || strlen(self.dli_fname) + sizeof "libgdi32.so" > sizeof path)
        return NULL;
    strcpy(path, self.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, "libgdi32.so");
    library = dlopen(path, RTLD_LAZY);
    return library ? dlsym(library, name) : NULL;
}

/*
 * RondListItem: draws an item's caption through the DC of its Graphics, in the font and text colour the gdi32
 * stand-in keeps for it. Mono's HDC is libgdiplus's graphics object and its HFONT the font object, so the text is drawn
 * by libgdiplus, transparently (the label has painted its background), with the formats the caller asks for:
 * DT_SINGLELINE (no wrap), DT_VCENTER (centred vertically) and DT_END_ELLIPSIS. The height of the text comes back
 * (with DT_VCENTER the offset of its bottom from the top), 0 when nothing could be drawn.
 */
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { float x, y, width, height; } RECTF;

int DrawTextW(void *hdc, const unsigned short *text, int count, RECT *rect, unsigned int format)
{
    int (*createFormat)(int, int, void **) = gdiplus("GdipCreateStringFormat");
    int (*lineAlign)(void *, int) = gdiplus("GdipSetStringFormatLineAlign");
    int (*trimming)(void *, int) = gdiplus("GdipSetStringFormatTrimming");
    int (*createBrush)(unsigned int, void **) = gdiplus("GdipCreateSolidFill");
    int (*drawString)(void *, const unsigned short *, int, void *, const RECTF *, void *, void *) = gdiplus("GdipDrawString");
    int (*fontHeight)(void *, void *, float *) = gdiplus("GdipGetFontHeight");
    int (*deleteBrush)(void *) = gdiplus("GdipDeleteBrush");
    int (*deleteFormat)(void *) = gdiplus("GdipDeleteStringFormat");
    unsigned int (*textColor)(void *) = gdi32("GetTextColor");
    void *(*currentObject)(void *, unsigned int) = gdi32("GetCurrentObject");
    RECTF layout = { rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top };
    void *font, *stringFormat = NULL, *brush = NULL;
    unsigned int color;
    float height = 0;
    int drawn;

    if (!createFormat || !lineAlign || !trimming || !createBrush || !drawString || !fontHeight || !deleteBrush
        || !deleteFormat || !textColor || !currentObject || !(font = currentObject(hdc, 6 /* OBJ_FONT */)))
        return 0;
    color = textColor(hdc);
    /* StringFormatFlagsNoWrap, StringAlignmentCenter, StringTrimmingEllipsisCharacter; COLORREF to opaque ARGB. */
    drawn = createFormat((format & 0x20) ? 0x1000 : 0, 0, &stringFormat) == 0
        && ((format & 0x24) != 0x24 || lineAlign(stringFormat, 1) == 0)
        && (!(format & 0x8000) || trimming(stringFormat, 3) == 0)
        && createBrush(0xFF000000 | (color & 0xFF) << 16 | (color & 0xFF00) | (color >> 16 & 0xFF), &brush) == 0
        && drawString(hdc, text, count, font, &layout, stringFormat, brush) == 0
        && fontHeight(font, hdc, &height) == 0;
    if (brush)
        deleteBrush(brush);
    if (stringFormat)
        deleteFormat(stringFormat);
    if (!drawn)
        return 0;
    return (format & 0x24) == 0x24 ? (int)(layout.height + height) / 2 : (int)height;
}
