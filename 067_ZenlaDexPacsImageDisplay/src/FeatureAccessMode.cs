namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Zero is STUDY, so an uninitialized value means study-scoped access.
    /// </summary>
    public enum FeatureAccessMode : int
    {
        USER = 1,
        STUDY = 0,

        // Access modes of the image area that no member above means
        Allowed = 2,
        ENABLED = Allowed,
        Restricted = 3
    };
}
