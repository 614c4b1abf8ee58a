// Stand-in namespaces of outside libraries (C1 FlexGrid, Crownwood DotNetMagic/Magic, DirectX) that the client
// names in using directives but whose namespace holds no type the client calls.
namespace C1.Common { internal static class NamespaceAnchor { } }
namespace C1.Common.TokenEditing { internal static class NamespaceAnchor { } }
namespace Crownwood.DotNetMagic.Common { internal static class NamespaceAnchor { } }
namespace Crownwood.DotNetMagic.Controls { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Collections { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Common { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Controls { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Docking { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Win32 { internal static class NamespaceAnchor { } }
namespace DotNetMagic.Common { internal static class NamespaceAnchor { } }
namespace DotNetMagic.Controls { internal static class NamespaceAnchor { } }
namespace Microsoft.DirectX { internal static class NamespaceAnchor { } }
namespace Microsoft.DirectX.DirectInput { internal static class NamespaceAnchor { } }
namespace Microsoft.DirectX.DirectSound { internal static class NamespaceAnchor { } }
namespace Microsoft.DirectX.AudioVideoPlayback { internal static class NamespaceAnchor { } }
namespace C1.Win.C1FlexGrid { internal static class NamespaceAnchor { } }
namespace C1.Win.C1FlexGrid.Util { internal static class NamespaceAnchor { } }
namespace AxSHDocVw { internal static class NamespaceAnchor { } }
