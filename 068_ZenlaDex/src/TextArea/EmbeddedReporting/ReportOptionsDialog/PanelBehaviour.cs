namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// What the report panel does when reporting starts or ends (a report option kept as a sticky user
    /// preference by its name): maximize it, minimize it, or leave it as it is.
    /// </summary>
    public enum PanelBehaviour
    {
        LeavePanel,
        MaximizePanel,
        MinimizePanel
    }
}
