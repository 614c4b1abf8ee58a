/*
 * Tag object for context-menu items holding the menu type, the item's original text and an
 * optional extra object.
 */
using System;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    class MenuItemTag
    {
        public MenuType mType;
        public String originalText = "";
        public Object extra;

        public MenuItemTag(MenuType type, String txt)
        {
            mType = type;
            originalText = txt;
        }

        public MenuItemTag(MenuType type, String txt, Object obj)
        {
            mType = type;
            originalText = txt;
            extra = obj;
        }
    }
}
