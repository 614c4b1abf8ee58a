/*
 * Runs delegates on the GUI thread through the synchronizer held by TaskData.Instance.
 * RunsOnGuiThread reports whether the caller is already on that thread. Each execute method
 * rejects a null delegate, then hands it to the synchronizer's Invoke; the generic method casts
 * the returned object back to T.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.Diagnostics;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    public static class ThreadHelper
    {
        public delegate void VoidAndNoArgsDelegate();
        
        public delegate void SetTestResultDelegate(TestResult result);
        
        public static bool RunsOnGuiThread
        {
            // InvokeRequired is false when the calling thread already owns the synchronizer, so
            // this property is then true.
            get { return !TaskData.Instance.Synchronizer.InvokeRequired; }
        }

        public static void ExecuteOnGuiThread(Delegate @delegate, params object[] arguments)
        {
            ArgumentValidation.ThrowIfNull("@delegate", @delegate);

            TaskData.Instance.Synchronizer.Invoke(@delegate, arguments);
        }
        
        public static void ExecuteOnGuiThread(Action action)
        {
            ArgumentValidation.ThrowIfNull("action", action);

            TaskData.Instance.Synchronizer.Invoke(action, null);
        }

        public static T ExecuteFunctionOnGuiThread<T>(Func<T> function)
        {
            ArgumentValidation.ThrowIfNull("function", function);

            return (T)TaskData.Instance.Synchronizer.Invoke(function, null);
        }
    }
}
