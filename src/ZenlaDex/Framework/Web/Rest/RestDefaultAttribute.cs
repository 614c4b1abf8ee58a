using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Default value of a route parameter of the method's routes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RestDefaultAttribute : Attribute
    {
        public RestDefaultAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
