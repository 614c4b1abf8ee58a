using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Annotation to define a REST update operation (HTTP POST).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RestUpdateAttribute : RestBaseAttribute
    {
        /// <summary>
        /// Type of the posted object; null takes the method's declaring type.
        /// </summary>
        public Type DataType { get; set; }
    }
}
