/*
 * Public-field data holder with no behavior; ColumnStructComparer orders instances by displayText
 * alone.
 */
#region Using Directives


#endregion

namespace ZenlaDex.ColumnSelector {
    public class ColumnStruct {

        public string attributeClass;
        public string attributeName;
        public string displayText;
        public int ordinal;
        public bool isSelected;
        public string LRConstant;
    }
}
