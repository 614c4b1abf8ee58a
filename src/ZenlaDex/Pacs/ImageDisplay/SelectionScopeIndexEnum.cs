namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The states of the selection scope feature, in the order of its states: one per scope the user can act on.
    /// </summary>
    public enum SelectionScopeIndexEnum
    {
        Image = 0,
        Series,
        Study,
        KeyImages,
        SelectedImages,
        NumberOfScopes
    }
}
