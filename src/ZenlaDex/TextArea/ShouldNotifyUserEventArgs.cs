/*
 * Event arguments carrying one exception, stored at construction and exposed read-only.
 */
namespace ZenlaDex.TextArea
{
    using System;

    public class ShouldNotifyUserEventArgs : EventArgs
    {
        private Exception _ex;

        public ShouldNotifyUserEventArgs(Exception ex)
        {
            _ex = ex;
        }

        public Exception Exception
        {
            get { return _ex; }
        }
    }
}
