/*
 * Declares a menu that is filled item by item, moved, shown, hidden and cleared.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IMenu
    {
        void AppendItem(string itemText, int menuId, string itemToolTip, string bitmapIdentifer);
        void Move(int x, int y);
        void ClearMenu();
        void Show();
        void Hide();
    }
}
