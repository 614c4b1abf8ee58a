using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class LicensingConfigModel : BaseModel
    {
    }
}
