using System.Windows.Forms;
using ZenlaDex.Framework.Clinical.Security.UserRightsManagement;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.ClientToolkit.UI.Windows;
using ZenlaDex.Clinical.Contracts;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    /// <summary>
    /// The menu type definitions.
    /// </summary>
    internal enum MenuType { MainMenuItem, ScopeMenuItem, KeyImageItem, FeatureMenuItem }
}
