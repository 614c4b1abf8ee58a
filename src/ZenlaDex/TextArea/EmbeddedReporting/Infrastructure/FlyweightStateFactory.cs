/*
 * Hands out one shared instance per application-state type. It builds the instance by reflection
 * on first use and keeps it only through a weak reference, so the garbage collector can reclaim it
 * and the next request builds a fresh one. The generic class is a typed shortcut over the
 * non-generic lookup, and all pool access happens under one static lock.
 */
using System;
using System.Collections.Generic;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    internal class FlyweightStateFactory
    {
        protected static readonly object SyncRoot = new object();
        protected static readonly Dictionary<Type, WeakReference> stateObjectPool = new Dictionary<Type, WeakReference>();

        public static ReportStates.AbstractApplicationState GetFlyweight(Type type, params object[] ctorArgs)
        {
            ArgumentValidation.ThrowIfNull("type", type);

            if (!typeof(ReportStates.AbstractApplicationState).IsAssignableFrom(type))
            {
                throw new ArgumentException("Provided type must derive from AbstractApplicationState");
            }

            lock (SyncRoot)
            {
                if (stateObjectPool.TryGetValue(type, out WeakReference target))
                {
                    if (target.IsAlive)
                    {
                        ReportStates.AbstractApplicationState instance = (ReportStates.AbstractApplicationState)target.Target;
                        // Target can be null even after IsAlive returned true if a collection
                        // happens in between. The instance created here then also gets
                        // OnActivateFromPool, unlike one created on a plain pool miss.
                        if (instance == null) instance = CreateAndRegisterNewT(type, ctorArgs);

                        if (instance is IPoolingActivatable)
                        {
                            (instance as IPoolingActivatable).OnActivateFromPool();
                        }
                        return instance;
                    }

                    return CreateAndRegisterNewT(type, ctorArgs);
                }
                return CreateAndRegisterNewT(type, ctorArgs);
            }
        }

        private static ReportStates.AbstractApplicationState CreateAndRegisterNewT(Type type, object[] ctorArgs)
        {
            // ctorArgs are used only here, so a reused instance keeps the arguments it was first
            // built with.
            ReportStates.AbstractApplicationState newStateObject = (ReportStates.AbstractApplicationState)Activator.CreateInstance(type, ctorArgs);
            stateObjectPool[type] = new WeakReference(newStateObject);
            return newStateObject;
        }
    }

    internal class FlyweightStateFactory<T> where T : ReportStates.AbstractApplicationState
    {
        public static T GetFlyweight(params object[] ctorArgs)
        {
            return (T)FlyweightStateFactory.GetFlyweight(typeof(T), ctorArgs);
        }
    }
}
