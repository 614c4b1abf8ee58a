/*
 * Defines a callback type that takes only the sender object and returns nothing.
 */
using System;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Handlers get no event arguments, so any further data must come from the sender.
    /// </summary>
    public delegate void EmptyCacheHandler(Object sender);
}
