using System.Windows.Forms;

namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// ComboBox that ignores mouse wheel messages.
	/// </summary>
  public class NoMouseWheelComboBox : ComboBox
  {
    // Magic number
    const int WM_MOUSEWHEEL = 0x20A;

    /// <summary>
    /// Wheel messages are swallowed before the base ComboBox sees them, so scrolling over the
    /// control never changes the selected item. Every other message is passed on unchanged.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      // Does the message contain
      // a mouse wheel notification.
      if (m.Msg == WM_MOUSEWHEEL)
      {
        // Ignore this message.
        m.Msg = 0;
        // Returning here skips base.WndProc, so clearing m.Msg has no effect on the default
        // handling.
        return;
      }
      // Allow the message to be execute as usual.
      base.WndProc(ref m);
    }
  }	
}
