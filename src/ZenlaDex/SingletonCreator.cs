namespace ZenlaDex
{
    using System;

    /// <summary>
    /// Creates the instance held by a Singleton.
    /// </summary>
    public delegate Object SingletonCreator();
}
