using System;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// Names the server whose cached enterprise mapping list expired.
    /// </summary>
    public class MappingListEventArgs : EventArgs
    {
        public string Server { get; set; }
    }
}
