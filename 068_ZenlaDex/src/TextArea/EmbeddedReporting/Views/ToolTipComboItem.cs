namespace ZenlaDex.TextArea.EmbeddedReporting.Views
{
    /// <summary>
    /// An item of a combo box bound through DisplayMember/ValueMember, with the tool tip shown for it
    /// (the abnormal flags: description shown, code as tool tip, key as value).
    /// </summary>
    public class ToolTipComboItem
    {
        public ToolTipComboItem(string displayMember, string toolTip, string valueMember)
        {
            DisplayMember = displayMember;
            ToolTip = toolTip;
            ValueMember = valueMember;
        }

        public string DisplayMember { get; private set; }

        public string ToolTip { get; private set; }

        public string ValueMember { get; private set; }

        public override string ToString()
        {
            return DisplayMember;
        }
    }
}
