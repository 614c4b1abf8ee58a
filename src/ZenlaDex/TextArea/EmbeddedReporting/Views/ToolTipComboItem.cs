namespace ZenlaDex.TextArea.EmbeddedReporting.Views
{
    /// <summary>
    /// An item of a combo box bound through DisplayMember/ValueMember, with the tool tip shown for it
    /// (the abnormal flags: description shown, code as tool tip, key as value). A ComboItem, as the finish reporting
    /// dialog walks its flag list's items to preselect a report's flag.
    /// </summary>
    public class ToolTipComboItem : ZenlaDex.Framework.ComboItem
    {
        public ToolTipComboItem(string displayMember, string toolTip, string valueMember) : base(displayMember, valueMember)
        {
            ToolTip = toolTip;
        }

        public string ToolTip { get; private set; }
    }
}
