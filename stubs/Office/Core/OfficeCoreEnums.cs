// Stand-in for the enumerations of the Office shared library (Microsoft.Office.Core) that the reporting code
// names; values as in Office's type library, only the members the code uses.
namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoDocProperties { msoPropertyTypeNumber = 1, msoPropertyTypeBoolean = 2, msoPropertyTypeDate = 3, msoPropertyTypeString = 4 }
    public enum MsoPictureColorType { msoPictureMixed = -2, msoPictureAutomatic = 1, msoPictureWatermark = 4 }
    public enum MsoShapeType { msoPicture = 13, msoTextEffect = 15 }
}
