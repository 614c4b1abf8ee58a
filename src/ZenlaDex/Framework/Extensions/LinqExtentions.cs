/*
 * Each runs the action on every item in enumeration order. The non-generic overload casts each
 * item to T, so an item of another type throws InvalidCastException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Framework.Extensions
{
    public static class LinqExtentions
    {
        public static void Each<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (T item in enumerable)
            {
                action(item);
            }
        }

        public static void Each<T>(this IEnumerable enumerable, Action<T> action)
        {
            foreach (T item in enumerable)
            {
                action(item);
            }
        }
    }
}
