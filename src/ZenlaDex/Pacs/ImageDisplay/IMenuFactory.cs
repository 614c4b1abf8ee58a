/*
 * Creates menus bound to an IMenuCommand callback, and destroys them.
 */
using System.Windows;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IMenuFactory
    {
        IMenu CreateMenu(IMenuCommand callback);
        void DestroyMenu(IMenu menu);
    }
}
