/*
 * A callback interface that receives the chosen item as an int.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IMenuCommand
    {
        void ItemSelected(int item);
    }
}
