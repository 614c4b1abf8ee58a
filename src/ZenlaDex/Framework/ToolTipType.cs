/*
 * Tooltip styles: Normal, which is 0 and the default, or Balloon.
 */
namespace ZenlaDex.Framework
{
    public enum ToolTipType
    {
        Normal,
        Balloon,
    }
}
