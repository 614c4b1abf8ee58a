/*
 * Callback signatures for hiding popup menus, turning viewer keyboard interaction on or off with a
 * flag, and disabling or enabling mouse-move effects.
 */
using System.Windows.Forms;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void PopupMenuHideDelegate(object sender, PopupMenuHideEventArgs e);
    public delegate void SetViewerKeyboardInteractionEnabled(bool enabledFlag);
    public delegate void DisableMouseMoveEffect(object sender);
    public delegate void EnableMouseMoveEffect(object sender);
}
