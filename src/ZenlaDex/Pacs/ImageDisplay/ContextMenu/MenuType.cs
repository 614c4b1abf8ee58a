using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    /// <summary>
    /// The menu type definitions.
    /// </summary>
    internal enum MenuType { MainMenuItem, ScopeMenuItem, KeyImageItem, FeatureMenuItem }
}
