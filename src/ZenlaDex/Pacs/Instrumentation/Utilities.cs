/*
 * Declares an empty Utilities class in the instrumentation namespace.
 */
namespace ZenlaDex.Pacs.Instrumentation
{
    public class Utilities
    {
    }
}
