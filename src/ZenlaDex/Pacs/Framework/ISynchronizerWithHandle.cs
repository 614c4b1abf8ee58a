using System.ComponentModel;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// A simple interface that exposes the original Microsoft .NET implementation of
    /// ISynchronizeInvoke plus an additional property to check whether the object has a valid
    /// handle or not. Useful when asynchronous threads run while our UI goes aways, e.g. application
    /// is shutdown or form is closed due to windows device switch. If an asynchronous event occurs
    /// in this period unhandled InvalidOperationExceptions may occur when using InvokeRequired or Invoke
    /// methods. Checking the value of IsHandleCreated prior to any asynchronous activity will prevent these exceptions.
    /// </summary>
    public interface ISynchronizerWithHandle : ISynchronizeInvoke
    {
        /// <summary>
        /// Read it in each asynchronous callback right before InvokeRequired or Invoke, not once at
        /// start-up, because the handle can go away while work runs.
        /// </summary>
        bool IsHandleCreated { get; }
    }
}
