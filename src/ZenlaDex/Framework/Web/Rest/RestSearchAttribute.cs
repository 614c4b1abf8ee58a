/*
 * Marks a method for REST search, with the second constructor setting its Route.
 */
using System;

namespace ZenlaDex.Framework.Web.Rest
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class RestSearchAttribute : RestBaseAttribute
  {
    public RestSearchAttribute()
    {
    }

    public RestSearchAttribute(string route)
    {
      Route = route;
    }
  }
}
