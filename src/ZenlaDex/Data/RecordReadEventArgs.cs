using System;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Event data of RecordReadEventHandler.
    /// </summary>
    public class RecordReadEventArgs : EventArgs
    {
    }
}
