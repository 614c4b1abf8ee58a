/*
 * Runs an action on each element of a sequence in order. The non-generic overload casts each
 * element to T, so an element of another type throws InvalidCastException partway through the
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
  public static class ExtensionMethods
  {
    public static void Each<T>(this IEnumerable<T> enumerable, Action<T> action)
    {
      foreach (T element in enumerable)
      {
        action(element);
      }
    }

    public static void Each<T>(this IEnumerable enumerable, Action<T> action)
    {
      foreach (T element in enumerable)
      {
        action(element);
      }
    }
  }
}
