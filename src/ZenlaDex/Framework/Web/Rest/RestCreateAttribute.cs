using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Annotation to define a REST create operation (HTTP PUT); the method returns the new id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RestCreateAttribute : RestBaseAttribute
    {
        /// <summary>
        /// Type of the posted object; null takes the type of the method's first parameter.
        /// </summary>
        public Type Type { get; set; }
    }
}
