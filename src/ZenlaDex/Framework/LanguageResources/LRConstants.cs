using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework.LanguageResources
{
    /// <summary>
    /// Represents domain language resources such as list values, metadata
    /// strings for domain entities, validation strings etc.
    /// </summary>
    public class LRConstants : LRConstantsBase
    {
    }
}
