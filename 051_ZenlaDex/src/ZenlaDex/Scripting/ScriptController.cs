using ZenlaDex.Framework;

namespace ZenlaDex.Scripting
{
    public class ScriptController : BaseController
    {
    }
}
