/*
 * Teaching file item with a string folder reference and an item name.
 */
namespace ZenlaDex.Pacs.Framework
{
    public interface ITeachingFileItem
    {
        string FolderRef { get; set; }
        string ItemName { get; set; }
    }
}
