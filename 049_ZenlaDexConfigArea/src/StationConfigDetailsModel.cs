using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class StationConfigDetailsModel : BaseModel
    {
    }
}
