using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Regular expression a route parameter of the method's routes must match.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RestConstraintAttribute : Attribute
    {
        public RestConstraintAttribute(string name, string pattern)
        {
            Name = name;
            Pattern = pattern;
        }

        public string Name { get; private set; }

        public string Pattern { get; private set; }
    }
}
