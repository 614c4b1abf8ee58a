namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    using System;
    using System.Diagnostics;
    using System.Reflection;


    /// <summary>
    /// Static argument checks that log an error against the calling type and then throw; the
    /// private constructor blocks creating instances.
    /// </summary>
    internal class ArgumentValidation
    {
        private ArgumentValidation()
        {
        }

        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> if the value is null.
        /// </summary>
        /// <param name="fieldName">Name of the field being checked.</param>
        /// <param name="value">The value.</param>
        public static void ThrowIfNull(string fieldName, object value)
        {
            if (value == null)
            {
                // Frame 1 is the method that called ThrowIfNull, so its name and class go into the
                // message; this only holds while the check is called directly.
                StackTrace stackTrace = new StackTrace();
                MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
                string errorMessage = string.Format("The argument '{0}' of the method '{1}' of class '{2}' can not be null.", fieldName, methodBase.Name, methodBase.DeclaringType.Name);
                LogError(errorMessage);
                // The message is logged first, so it reaches the log even when the caller catches
                // the exception.
                throw ExceptionFactory<ArgumentNullException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the string value is null or empty.
        /// </summary>
        /// <param name="fieldName">Name of the field being checked.</param>
        /// <param name="value">The value.</param>
        public static void ThrowIfNullOrEmpty(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                StackTrace stackTrace = new StackTrace();
                MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
                string errorMessage = string.Format("The argument '{0}' of the method '{1}' of class '{2}' can not be null or empty.", fieldName, methodBase.Name, methodBase.DeclaringType.Name);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the value == 0.
        /// </summary>
        /// <param name="fieldName">Name of the field being checked.</param>
        /// <param name="value">The value.</param>
        public static void ThrowIfZero(string fieldName, int value)
        {
            // Unlike the null checks, these messages name only the field, not the calling method.
            if (value == 0)
            {
                string errorMessage = string.Format("{0} can not be 0.", fieldName);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the value == false.
        /// </summary>
        /// <param name="fieldName">Name of the field being checked.</param>
        /// <param name="value">The value.</param>
        public static void ThrowIfFalse(string fieldName, bool value)
        {
            if (!value)
            {
                string errorMessage = string.Format("{0} can not be 'false'.", fieldName);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the value == true.
        /// </summary>
        /// <param name="fieldName">Name of the field being checked.</param>
        /// <param name="value">The value.</param>
        public static void ThrowIfTrue(string fieldName, bool value)
        {
            if (value)
            {
                string errorMessage = string.Format("{0} can not be 'true'.", fieldName);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the value is the same
        /// as the specified test value.
        /// </summary>
        /// <typeparam name="T">Type of the items in the comparison.</typeparam>
        /// <param name="fieldName">Name of the field being tested.</param>
        /// <param name="value">The test value.</param>
        /// <param name="test">The value to test against.</param>
        public static void ThrowIfAreEqual<T>(string fieldName, T value, T test)
        {
            // value must not be null for a reference type, or this throws NullReferenceException
            // instead of ArgumentException.
            if (value.Equals(test))
            {
                string errorMessage = string.Format("{0} cannot be equal to test value.", fieldName);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> if the value is not the same
        /// as the specified expected value.
        /// </summary>
        /// <typeparam name="T">Type of the items in the comparison.</typeparam>
        /// <param name="fieldName">Name of the field being tested.</param>
        /// <param name="value">The test value.</param>
        /// <param name="expected">The value to expect.</param>
        public static void ThrowIfAreNotEqual<T>(string fieldName, T value, T expected)
        {
            if (!value.Equals(expected))
            {
                string errorMessage = string.Format("{0} is not equal to expected value.", fieldName);
                LogError(errorMessage);
                throw ExceptionFactory<ArgumentException>.CreateNew(errorMessage);
            }
        }

        /// <summary>
        /// Log an error to the log.
        /// </summary>
        /// <param name="errorMessage">Message indicating what went wrong.</param>
        private static void LogError(string errorMessage)
        {
            // Frame 0 is LogError, frame 1 the ThrowIf method and frame 2 its caller, so the log
            // entry is filed under the caller's type. Adding another helper level in between would
            // move it to the wrong type.
            StackTrace stackTrace = new StackTrace();
            Type type = stackTrace.GetFrame(2).GetMethod().ReflectedType;
            log4net.ILog log = log4net.LogManager.GetLogger(type);
            log.Error(errorMessage);
        }
    }
}
