using ZenlaDex.Instrumentation;

namespace ZenlaDex.Framework
{
}
