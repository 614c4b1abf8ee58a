using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class LRMappingsModel : BaseModel
    {
    }
}
