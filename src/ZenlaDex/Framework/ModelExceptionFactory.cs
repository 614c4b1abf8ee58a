using System;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Wraps a failure met by a model in a ModelException carrying the user's message and the
    /// call that failed.
    /// </summary>
    public class ModelExceptionFactory
    {
        public ModelException Create(string message, Exception baseException)
        {
            return Create(message, baseException, null);
        }

        public ModelException Create(string message, Exception baseException, string method)
        {
            return new ModelException(message, baseException, method);
        }
    }
}
