/*
 * Stand-in for user32.dll (Windows window manager). Only what the client calls on its jobs' paths, with the
 * plain answer of a desktop that has no such native window:
 *   GetComboBoxInfo(hwnd, info): FALSE - Mono's combo boxes have no native edit window, so the finder sets no
 *   balloon hint on one (its own "no edit window" branch).
 */
int GetComboBoxInfo(void *hwnd, void *info)
{
    (void)hwnd;
    (void)info;
    return 0;
}
