namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    /// Process-wide facts about the reporting helper programs: whether the post study view runs embedded
    /// reporting (set once when its report viewers are initialised).
    /// </summary>
    public static class UtilityProcessManager
    {
        public static bool IsEmbeddedReporting { get; set; }
    }
}
