namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// Raised when a finder item starts being dragged.
  /// </summary>
  public delegate void DragStart(object sender);
}
