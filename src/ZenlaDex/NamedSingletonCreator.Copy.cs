using System;

namespace ZenlaDex
{
	/// <summary>
	/// Creates the instance held by a NamedSingleton for the given name.
	/// </summary>
	public delegate Object NamedSingletonCreator(string name);
}
