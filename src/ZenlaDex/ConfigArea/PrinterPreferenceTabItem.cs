namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The tabs of the printer preset details, by index.
    /// </summary>
    public enum PrinterPreferenceTabItem
    {
        General = 0
    }
}
