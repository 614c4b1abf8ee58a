/*
 * Argument checks that throw when a value is unusable. AgainstNull throws ArgumentNullException;
 * the other checks throw ArgumentException with a message built from the parameter name and, for
 * the property checks, the property name. The JetBrains attributes let code analysis treat a
 * checked value as non-null once the call returns.
 */
using System;
using JetBrains.Annotations;

namespace ZenlaDex
{
    public static class Guard
    {
        [AssertionMethod]
        public static void AgainstNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] object argumentValue, [InvokerParameterName] string parameterName)
        {
            if (argumentValue == null)
                throw new ArgumentNullException(parameterName);
        }

        public static void AgainstEmpty(string argumentValue, [InvokerParameterName] string parameterName)
        {
            // Only the empty string fails here; null passes, so pair this check with AgainstNull
            // when null is also invalid.
            if (argumentValue == string.Empty)
                throw new ArgumentException(parameterName + " is empty", parameterName);
        }

        [AssertionMethod]
        public static void AgainstNullProperty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] object argumentPropertyValue, [InvokerParameterName] string parameterName, string propertyName)
        {
            if (argumentPropertyValue == null)
                throw new ArgumentException(parameterName + "." + propertyName + " is null", parameterName);
        }

        public static void AgainstEmptyProperty(string argumentPropertyValue, [InvokerParameterName] string parameterName, string propertyName)
        {
            if (argumentPropertyValue == string.Empty)
                throw new ArgumentException(parameterName + "." + propertyName + " is empty", parameterName);
        }

    }
}
