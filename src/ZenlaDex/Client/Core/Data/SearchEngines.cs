namespace ZenlaDex.Client.Core.Data
{
    /// <summary>
    /// The web search engines of a web search tab, in the order of
    /// SearchConfiguration.SearchEngineDisplayNames; Custom uses the configured URL. Ignore marks
    /// a tab that runs no engine search.
    /// </summary>
    public enum SearchEngines
    {
        Google,
        NEJM,
        JAMA,
        SearchingRadiology,
        ESR,
        SearchingPediatrics,
        YottaLook,
        RadiologySearchNet,
        Custom,
        Ignore
    }
}
