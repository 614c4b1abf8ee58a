using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class UserConfigNavigatorModel : BaseModel
    {
    }
}
