using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class CompositeLayoutEditorModel : BaseModel
    {
    }
}
