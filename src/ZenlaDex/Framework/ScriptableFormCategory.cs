/*
 * Categories for scriptable forms; None is 0 and therefore the default.
 */
namespace ZenlaDex.Framework
{
    public enum ScriptableFormCategory
    {
        None,
        Error,
        Warning,
        Info
    }
}
