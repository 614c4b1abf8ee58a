namespace ZenlaDex.Framework
{
    /// <summary>
    /// One member for each kind of worklist controller; the Ris-prefixed members parallel the
    /// standard ones.
    /// </summary>
    public enum WorkListControllerTypes
    {
        AdvancedFinder,
        SimpleFinder,
        Scheduled,
        StandardInterpretation,
        StandardSignature,
        TeachingFile,
        User,
        PersonalCycle,
        RisStandardInterpretation,
        RisScheduled,
        RisUser,
        LocalCache
    }
}
