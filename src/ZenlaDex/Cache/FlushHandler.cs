/*
 * Parameterless signature for a flush operation that returns nothing.
 */
namespace ZenlaDex.Cache
{
    internal delegate void FlushHandler();
}
