namespace ZenlaDex.Data
{
    /// <summary>
    /// Each member carries a fixed number set explicitly.
    /// </summary>
    public enum FunctionCount
    {
        User = 296,
        Study = 168,
        Teaching = 8,

        // No count: no member above means it
        None = 297
    }
}
