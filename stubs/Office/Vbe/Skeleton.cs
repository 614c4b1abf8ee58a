namespace Microsoft.Vbe.Interop
{
    public partial class VBProject { }
    public partial class VBComponents { }
    public partial class VBComponent { }
    public partial class CodeModule { }
}
