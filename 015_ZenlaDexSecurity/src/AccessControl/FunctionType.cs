namespace ZenlaDex.Security.AccessControl
{
    /// <summary>
    /// The kinds of security function (UserFunction, StudyFunction, TeachingFunction); the values
    /// run from 0 as FunctionNameList indexes its catalogues by them.
    /// </summary>
    public enum FunctionType
    {
        User,
        Study,
        Teaching
    }
}
