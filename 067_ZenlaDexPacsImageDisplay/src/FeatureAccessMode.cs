namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Zero is STUDY, so an uninitialized value means study-scoped access.
    /// </summary>
    public enum FeatureAccessMode : int
    {
        USER = 1,
        STUDY = 0,
        // Names the display uses: a restricted feature is the user's (checked against the user's rights); an
        // allowed/enabled one is not.
        Restricted = USER,
        Allowed = STUDY,
        ENABLED = STUDY
    };
}
