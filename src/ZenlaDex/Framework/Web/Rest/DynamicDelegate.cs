/*
 * Builds a fast invoker for a method found by reflection. ConstructDelegate emits IL that unpacks
 * an object array into the method's typed parameters, calls the method and returns its result as
 * object.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace ZenlaDex.Framework.Web.Rest
{
    public class DynamicDelegate
    {
        public static RestDynamicDelegate ConstructDelegate(MethodInfo method)
        {
            DynamicMethod dynam = new DynamicMethod(method.Name + "_Delegate", typeof(object), new Type[] { typeof(Object[]) });
            ILGenerator il = dynam.GetILGenerator();
            int paramIndex = 0;
            // Each argument is read from the array by position. Reference types are cast and value
            // types unboxed, so an element of the wrong type throws when the delegate runs.
            foreach (ParameterInfo param in method.GetParameters()) {
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldc_I4, paramIndex++);
                il.Emit(OpCodes.Ldelem_Ref);
                if (param.ParameterType.IsClass) {
                    il.Emit(OpCodes.Castclass, param.ParameterType);
                } else {
                    il.Emit(OpCodes.Unbox_Any, param.ParameterType);
                }
            }
            il.EmitCall(OpCodes.Call, method, null);
            // typeof(void) counts as a value type, hence the nested check. Void methods return
            // null, value-type results are boxed, and references pass through unchanged.
            if (method.ReturnType.IsValueType) {
                if (method.ReturnType.Equals(typeof(void))) {
                    il.Emit(OpCodes.Ldnull);
                } else {
                    il.Emit(OpCodes.Box, method.ReturnType);
                }
            }
            il.Emit(OpCodes.Ret);
            return (RestDynamicDelegate)dynam.CreateDelegate(typeof(RestDynamicDelegate));
        }
    }
}
