namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// Data access class that reads and writes the blocks of ids a sequential id generator hands out.
    /// </summary>
    public interface IDbIdBlockDac
    {
    }
}
