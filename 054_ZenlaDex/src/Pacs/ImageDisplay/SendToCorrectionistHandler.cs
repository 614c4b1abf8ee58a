using ZenlaDex.Framework.Clinical.UI.Windows.Toolbars;

namespace ZenlaDex.Pacs.ImageDisplay
{


}
