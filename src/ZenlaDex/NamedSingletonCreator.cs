/*
 * Factory signature that creates an object for a given name.
 */
namespace ZenlaDex
{
	public delegate object NamedSingletonCreator(string name);
}
