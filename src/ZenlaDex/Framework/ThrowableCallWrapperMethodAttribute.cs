using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Marks a method (or the delegate type of one) that is meant to be run through ThrowableCallWrapper.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Delegate)]
    public sealed class ThrowableCallWrapperMethodAttribute : Attribute
    {
    }
}
