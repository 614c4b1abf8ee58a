namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// A finder item that can be dragged between the slots of the simple finder while it is being customized.
  /// </summary>
  public interface IDragFinderItem
  {
    event DragStart OnDragStart;
    event DragEnd OnDragEnd;
    event LaunchConfigMenuDelegate OnLaunchConfigMenu;

    string Attribute { get; }
    int Ordinal { get; set; }
    bool Configuring { get; set; }
    bool MeetsConstraints { get; set; }
  }
}
