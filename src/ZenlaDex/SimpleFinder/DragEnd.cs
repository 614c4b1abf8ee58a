using System.Windows.Forms;

namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// Raised when the drag of a finder item ends, with the effect of the drop.
  /// </summary>
  public delegate void DragEnd(object sender, DragDropEffects result);
}
