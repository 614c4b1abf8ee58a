namespace ZenlaDex.Client.Core.Data
{
    /// <summary>
    /// When a web search tab runs its search. The configuration dialog and the text area name
    /// the same choices differently; those names are aliases of one value.
    /// </summary>
    public enum TabLoadOptions
    {
        /// <summary>On every study loaded (the dialog's "on study change").</summary>
        OnLoadStudy,
        /// <summary>When the user clicks the tab (the dialog's "on tab selection").</summary>
        OnClick,
        /// <summary>As soon as the tab is made (the dialog's "on start-up").</summary>
        OnShow,
        /// <summary>When another patient is loaded.</summary>
        OnLoadPatient,
        /// <summary>Go to the tab's home page rather than search.</summary>
        Home,
    }
}
