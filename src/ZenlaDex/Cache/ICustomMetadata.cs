namespace ZenlaDex.Cache
{
    /// <summary>
    /// Data of the caller's own that is kept in the cache beside an item, such as the timestamp of
    /// the item's source.
    /// </summary>
    public interface ICustomMetadata
    {
    }
}
