namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Where an operation or permission applies: general (user, station) functions or study
    /// based ones. The operation data store the client functions and the web (study) functions
    /// as their own codes. Callers name the same kinds under several names; the aliases keep one
    /// value per kind.
    /// </summary>
    public enum FunctionType
    {
        None = 0,
        Client = 1,
        Web = 2,
        General = Client,
        StudyBased = Web,
        GeneralSection = General,
        GeneralStation = General,
        Navigator = General,
        USER = General,
        Study = StudyBased,
        STUDY = StudyBased
    }
}
