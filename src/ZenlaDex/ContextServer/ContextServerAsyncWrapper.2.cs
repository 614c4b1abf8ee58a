using ZenlaDex.Framework;

namespace ZenlaDex.ContextServer
{
}
