using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class UserConfigNavigatorView : BaseComponentView
    {
    }
}
