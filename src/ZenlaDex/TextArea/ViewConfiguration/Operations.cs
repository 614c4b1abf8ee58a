/*
 * Lists four operations; @add and @remove are named add and remove.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public enum Operations
    {
        @add,
        @remove,
        select,
        highlight
    }
}
