// Stand-in namespaces of outside libraries (ComponentOne C1.Common, Crownwood Magic docking/Win32, DotNetMagic) that the
// client names in using directives while calling no type in them.
namespace C1.Common { internal static class NamespaceAnchor { } }
namespace C1.Common.TokenEditing { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Docking { internal static class NamespaceAnchor { } }
namespace Crownwood.Magic.Win32 { internal static class NamespaceAnchor { } }
namespace DotNetMagic.Common { internal static class NamespaceAnchor { } }
namespace DotNetMagic.Controls { internal static class NamespaceAnchor { } }
