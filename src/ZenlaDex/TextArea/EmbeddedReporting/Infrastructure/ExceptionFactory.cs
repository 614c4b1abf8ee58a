/*
 * Creates exceptions of a type chosen by the caller, with no message, with a message, or with a
 * message and an inner exception.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    using System;

    internal static class ExceptionFactory<T> where T : Exception, new()
    {
        public static T CreateNew()
        {
            return new T();
        }

        /// <summary>
        /// Activator picks the constructor of T that matches the arguments and throws
        /// MissingMethodException if T has none.
        /// </summary>
        public static T CreateNew(string message)
        {
            return (T)Activator.CreateInstance(typeof(T), message);
        }

        public static T CreateNew(string message, Exception innerException)
        {
            return (T)Activator.CreateInstance(typeof(T), message, innerException);
        }
    }
}
