namespace Microsoft.Office.Core
{
    public partial class CommandBars { }
    public partial class CommandBar { }
    public partial class CommandBarControl { }
    public partial class CommandBarControls { }
    public partial class CommandBarPopup { }
    public partial class DocumentProperties { }
    public partial class DocumentProperty { }
}
