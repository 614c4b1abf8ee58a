/*
 * Parameterless factory signature that returns the created object.
 */
namespace ZenlaDex
{
    public delegate object SingletonCreator();
}
