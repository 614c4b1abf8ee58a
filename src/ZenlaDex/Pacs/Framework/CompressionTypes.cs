/*
 * Compression types: Original is 0 and Web is 1.
 */
namespace ZenlaDex.Pacs.Framework
{
    public enum CompressionTypes
    {
        Original = 0,
        Web = 1,
    }
}
