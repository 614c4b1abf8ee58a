/*
 * Pulls the MemberInfo out of a lambda such as x => x.Name or x => x.Get() without naming the
 * member by string. GetMemberInfo accepts only a call or member-access body; anything else throws.
 * That includes a converted result, as when a value-type member is returned through a lambda typed
 * to object. The typed wrappers use as, so asking Property for a field or method yields null
 * instead of failing.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
  public static class TypedReflection
  {
    public static PropertyInfo Property<T, ReturnValueType>(Expression<Func<T, ReturnValueType>> expression)
    {
      return GetMemberInfo(expression) as PropertyInfo;
    }

    public static FieldInfo Field<T, ReturnValueType>(Expression<Func<T, ReturnValueType>> expression)
    {
      return GetMemberInfo(expression) as FieldInfo;
    }

    public static MethodInfo Method<T, ReturnValueType>(Expression<Func<T, ReturnValueType>> expression)
    {
      return GetMemberInfo(expression) as MethodInfo;
    }

    private static MemberInfo GetMemberInfo(Expression memberInfoExpression)
    {
      Expression body = ((LambdaExpression)memberInfoExpression).Body;

      switch (body.NodeType)
      {
        case ExpressionType.Call:
          return ((MethodCallExpression)body).Method;
        case ExpressionType.MemberAccess:
          return ((MemberExpression)body).Member;
        default:
          throw ExceptionFactory<ArgumentException>.CreateNew("Unsupported NodeType");
      }
    }
  }
}
