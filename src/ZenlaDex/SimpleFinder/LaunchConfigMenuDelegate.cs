using System.Windows.Forms;

namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// Raised when a right click on a finder item in use asks for the configuration menu.
  /// </summary>
  public delegate void LaunchConfigMenuDelegate(object sender, MouseEventArgs e);
}
