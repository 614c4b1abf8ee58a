using System;

namespace ZenlaDex.Framework.Web.Rest
{
    /// <summary>
    /// Annotation to define a REST retrieve operation.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RestRetrieveAttribute : RestBaseAttribute
    {
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public RestRetrieveAttribute()
            : base()
        {
        }

        /// <summary>
        /// Constructor with route specified.
        /// </summary>
        /// <param name="route">Route template.</param>
        public RestRetrieveAttribute( string route )
            : base()
        {
            // The route template is stored on the base attribute; the parameterless constructor
            // leaves Route unset.
            Route = route;
        }

        /// <summary>
        /// Type for return values.
        /// </summary>
        public Type DataType
        {
            // Return type the retrieve operation declares for its results.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the result should be chunked or not.
        /// </summary>
        public bool Chunked
        {
            // Whether the handler streams the result in chunks rather than as one response.
            get;
            set;
        }
    }
}
