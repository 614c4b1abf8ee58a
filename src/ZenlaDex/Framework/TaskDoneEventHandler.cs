/*
 * Event handler signature for task-done notifications, taking a sender and EventArgs.
 */
using System;

namespace ZenlaDex.Framework
{
    public delegate void TaskDoneEventHandler(Object sender, EventArgs ea);
}
