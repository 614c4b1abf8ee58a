using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Annotation to mark the assembly as containing rest annotations.
    /// </summary>
    [AttributeUsage( System.AttributeTargets.Assembly )]
    public sealed class RestAssemblyAttribute : Attribute
    {
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public RestAssemblyAttribute()
        {
        }
    }
}
