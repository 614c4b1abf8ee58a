namespace ZenlaDex.Framework
{
}
