using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Event handler for dependency change event 
    /// Need to be in this project since it's used by cache item expiration interface
    /// </summary>
    [Serializable]
    public delegate void ItemDependencyChangeEventHandler(object sender, CacheEventArgs e);
}
